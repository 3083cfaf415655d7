// Stand-in for Xamarin.Forms' Binding: follows a property path from its Source (or the target's BindingContext),
// listens to INotifyPropertyChanged along the path, and for Editor.Text and Slider.Value writes back.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Xamarin.Forms
{
    /// <summary>
    /// Internal here, with only Path and Source, while Xamarin.Forms' Binding is public and also
    /// takes Mode, Converter and StringFormat; in this stub, whether a target writes back is
    /// decided by BindsBothWays on the target rather than by a mode set on the binding.
    /// </summary>
    internal class Binding
    {
        public string Path = "";
        public object Source;
        BindableObject target;
        PropertyInfo property;
        string[] parts;
        bool updating;
        readonly List<INotifyPropertyChanged> listened = new List<INotifyPropertyChanged>();

        public void Attach(BindableObject target, PropertyInfo property)
        {
            this.target = target;
            this.property = property;
            parts = Path.Length == 0 || Path == "." ? new string[0] : Path.Split('.');
            if (target.BindsBothWays(property.Name))
                target.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == property.Name && !updating)
                        WriteBack();
                };
            Apply();
        }

        public void Apply()
        {
            lock (listened)
            {
                foreach (var source in listened)
                    source.PropertyChanged -= SourceChanged;
                listened.Clear();
                var value = Source ?? target.BindingContext;
                if (value == null)
                    return;
                foreach (var part in parts)
                {
                    if (value == null)
                        return;
                    if (value is INotifyPropertyChanged notifying)
                    {
                        notifying.PropertyChanged += SourceChanged;
                        listened.Add(notifying);
                    }
                    value = value.GetType().GetProperty(part)?.GetValue(value);
                }
                updating = true;
                try { property.SetValue(target, To(value, property.PropertyType)); }
                finally { updating = false; }
            }
        }

        void SourceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || Array.IndexOf(parts, e.PropertyName) >= 0)
                Apply();
        }

        void WriteBack()
        {
            var owner = Source ?? target.BindingContext;
            for (int i = 0; i < parts.Length - 1 && owner != null; i++)
                owner = owner.GetType().GetProperty(parts[i])?.GetValue(owner);
            var sourceProperty = parts.Length == 0 ? null : owner?.GetType().GetProperty(parts[parts.Length - 1]);
            if (sourceProperty != null && sourceProperty.CanWrite)
                sourceProperty.SetValue(owner, To(property.GetValue(target), sourceProperty.PropertyType));
        }

        internal static object To(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
            if (type == typeof(string))
                return value.ToString();
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
