// Stand-in for Xamarin.Forms' XAML build step (XamlG): for each .xaml file with an x:Class it writes
// the partial class's x:Name fields and an InitializeComponent that loads the XAML at run time
// through the stand-in Xamarin.Forms.Xaml loader and then looks the named elements up.
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;

namespace XamlGenerator
{
    [Generator]
    public class XamlClassGenerator : IIncrementalGenerator
    {
        const string X = "http://schemas.microsoft.com/winfx/2009/xaml";

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider.Where(f => f.Path.EndsWith(".xaml"));
            context.RegisterSourceOutput(files, (output, file) =>
            {
                var xaml = file.GetText(output.CancellationToken)?.ToString();
                var root = XDocument.Parse(xaml).Root;
                var xclass = (string)root.Attribute(XName.Get("Class", X));
                if (xclass == null)
                    return;
                int dot = xclass.LastIndexOf('.');
                var code = new StringBuilder();
                code.AppendLine("namespace " + xclass.Substring(0, dot) + "\n{");
                code.AppendLine("    partial class " + xclass.Substring(dot + 1) + "\n    {");
                var named = root.Descendants()
                    .Where(e => e.Attribute(XName.Get("Name", X)) != null && !e.Ancestors().Any(a => a.Name.LocalName == "DataTemplate"))
                    .ToList();
                foreach (var e in named)
                    code.AppendLine("        private " + TypeName(e) + " " + e.Attribute(XName.Get("Name", X)).Value + ";");
                code.AppendLine("        private void InitializeComponent()\n        {");
                // The XAML text is inlined here, whereas XamlG's code loads it from the assembly's
                // embedded resource.
                code.AppendLine("            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, @\"" + xaml.Replace("\"", "\"\"") + "\");");
                foreach (var e in named)
                {
                    var name = e.Attribute(XName.Get("Name", X)).Value;
                    code.AppendLine("            " + name + " = global::Xamarin.Forms.NameScopeExtensions.FindByName<" + TypeName(e) + ">(this, \"" + name + "\");");
                }
                code.AppendLine("        }\n    }\n}");
                output.AddSource(xclass + ".xaml.g.cs", code.ToString());
            });
        }

        // The default namespace is Xamarin.Forms; a prefix names its CLR namespace as clr-namespace:NAME;assembly=...
        static string TypeName(XElement e)
        {
            var ns = e.Name.NamespaceName;
            var clr = ns.StartsWith("clr-namespace:") ? ns.Substring(14).Split(';')[0] : "Xamarin.Forms";
            return "global::" + clr + "." + e.Name.LocalName;
        }
    }
}
