// Stand-in for Xamarin.Forms' XAML loader, for what these XAML files use: it creates the elements and applies
// the attributes that name a member of the stand-in type (others, such as fonts, colours and margins, only a
// renderer reads and are skipped), property elements, content properties, x:Name, x:Key resources,
// {StaticResource}, {Binding} with a path and Source={x:Reference}, and event handlers of the page.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions compilationOptions) => XamlCompilationOptions = compilationOptions;
        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }
    }

    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, string xaml)
        {
            new XamlLoader(view).Fill(view, XDocument.Parse(xaml, LoadOptions.SetLineInfo).Root);
            return view;
        }
    }

    internal class XamlLoader
    {
        const string X = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string Forms = "http://xamarin.com/schemas/2014/forms";
        readonly object root;
        readonly Dictionary<string, object> names;
        readonly List<ResourceDictionary> resources = new List<ResourceDictionary>();

        public XamlLoader(object root)
        {
            this.root = root;
            names = (root as Element)?.NameScope ?? new Dictionary<string, object>();
        }

        object Create(XElement element)
        {
            var type = ResolveType(element, element.Name);
            if (type == typeof(DataTemplate))
            {
                var content = element.Elements().Single();
                // Each CreateContent call builds a new tree, and its x:Name entries go into the
                // root's names. Xamarin.Forms instead gives each template instance its own name
                // scope.
                return new DataTemplate(() => Create(content));
            }
            var created = Activator.CreateInstance(type);
            Fill(created, element);
            return created;
        }

        public void Fill(object target, XElement element)
        {
            var type = target.GetType();
            var name = element.Attribute(XName.Get("Name", X));
            if (name != null)
                names[name.Value] = target;
            foreach (var child in element.Elements().Where(c => c.Name.LocalName.Contains('.')))
            {
                var property = type.GetProperty(child.Name.LocalName.Split('.')[1]);
                if (property != null)
                    Add(target, property, child.Elements());
            }
            foreach (var attribute in element.Attributes())
            {
                if (attribute.IsNamespaceDeclaration || attribute.Name.Namespace == X || attribute.Name.LocalName.Contains('.'))
                    continue;
                var property = type.GetProperty(attribute.Name.LocalName);
                var handler = type.GetEvent(attribute.Name.LocalName);
                // An attribute that names no writable property and no event is skipped silently,
                // where Xamarin.Forms' loader throws a XamlParseException.
                if (property != null && property.CanWrite)
                    SetValue(target, property, attribute.Value, element);
                else if (handler != null)
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, root,
                        root.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)));
            }
            var content = element.Elements().Where(c => !c.Name.LocalName.Contains('.')).ToList();
            var contentProperty = type.GetCustomAttribute<ContentPropertyAttribute>(true);
            if (content.Count > 0 && contentProperty != null)
                Add(target, type.GetProperty(contentProperty.Name), content);
        }

        void Add(object target, PropertyInfo property, IEnumerable<XElement> elements)
        {
            if (property.PropertyType == typeof(ResourceDictionary))
            {
                var dictionary = (ResourceDictionary)property.GetValue(target);
                resources.Add(dictionary);
                foreach (var element in elements.SelectMany(e => e.Name.LocalName == nameof(ResourceDictionary) ? e.Elements() : new[] { e }))
                    dictionary.Add(element.Attribute(XName.Get("Key", X)).Value, Create(element));
            }
            else if (property.GetValue(target) is IList list && !property.CanWrite)
            {
                foreach (var element in elements)
                    list.Add(Create(element));
            }
            else
                property.SetValue(target, Create(elements.Single()));
        }

        void SetValue(object target, PropertyInfo property, string text, XElement element)
        {
            // A value that starts with {} keeps those two characters here, whereas Xamarin.Forms
            // drops them and uses the rest as literal text.
            if (!text.StartsWith("{") || text.StartsWith("{}"))
            {
                property.SetValue(target, FromText(text, property.PropertyType, element));
                return;
            }
            var value = ProvideValue(text, element);
            if (value is Binding binding)
                ((BindableObject)target).SetBinding(property.Name, binding);
            else
                property.SetValue(target, value);
        }

        object FromText(string text, Type type, XElement element)
        {
            if (type == typeof(Type))
                return ResolveType(element, element.GetNamespaceOfPrefix(text.Split(':')[0]) + text.Split(':')[1]);
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            return Binding.To(text, type);
        }

        // {StaticResource key}, {x:Reference name}, {Binding path, Source=..., Path=...}
        object ProvideValue(string text, XElement element)
        {
            text = text.Trim();
            text = text.Substring(1, text.Length - 2).Trim();
            int space = text.IndexOf(' ');
            var kind = space < 0 ? text : text.Substring(0, space);
            var rest = space < 0 ? "" : text.Substring(space + 1).Trim();
            switch (kind)
            {
                case "StaticResource":
                    // Dictionaries are searched in the order the loader met them anywhere in the
                    // document, then the application's dictionary. Xamarin.Forms searches only the
                    // target's ancestors, innermost first.
                    foreach (var dictionary in resources.Concat(new[] { Application.Current?.Resources }).Where(d => d != null))
                        if (dictionary.TryGetValue(rest, out var resource))
                            return resource;
                    throw new XamlParseException("StaticResource not found for key " + rest);
                case "x:Reference":
                    return names[rest];
                case "Binding":
                    var binding = new Binding();
                    foreach (var argument in SplitArguments(rest))
                    {
                        int equals = argument.IndexOf('=');
                        var key = equals < 0 || argument.StartsWith("{") ? "Path" : argument.Substring(0, equals).Trim();
                        var value = key == "Path" && equals < 0 ? argument : argument.Substring(equals + 1).Trim();
                        // Only Path and Source are read. Other arguments that Xamarin.Forms
                        // honours, such as Converter or Mode, are ignored.
                        if (key == "Path")
                            binding.Path = value;
                        else if (key == "Source")
                            binding.Source = value.StartsWith("{") ? ProvideValue(value, element) : value;
                    }
                    return binding;
                default:
                    throw new XamlParseException("Markup extension not supported: " + kind);
            }
        }

        static IEnumerable<string> SplitArguments(string text)
        {
            int depth = 0, start = 0;
            for (int i = 0; i <= text.Length; i++)
            {
                if (i == text.Length || (text[i] == ',' && depth == 0))
                {
                    var argument = text.Substring(start, i - start).Trim();
                    if (argument.Length > 0)
                        yield return argument;
                    start = i + 1;
                }
                else if (text[i] == '{')
                    depth++;
                else if (text[i] == '}')
                    depth--;
            }
        }

        // The default namespace is Xamarin.Forms; clr-namespace:NAME;assembly=... names a CLR namespace in any loaded assembly.
        Type ResolveType(XElement element, XName name)
        {
            var ns = name.NamespaceName;
            // Namespaces that Xamarin.Forms maps through XmlnsDefinition URLs, and the x:
            // namespace's own types, are not found here and throw.
            var clr = ns == Forms ? "Xamarin.Forms" : ns.StartsWith("clr-namespace:") ? ns.Substring(14).Split(';')[0] : null;
            var type = clr == null ? null : AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(clr + "." + name.LocalName)).FirstOrDefault(t => t != null);
            return type ?? throw new XamlParseException($"Type {name.LocalName} not found in xmlns {ns} (line {((IXmlLineInfo)element).LineNumber})");
        }
    }
}
