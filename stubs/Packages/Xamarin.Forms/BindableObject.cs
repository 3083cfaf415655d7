// Stand-in for Xamarin.Forms' BindableObject and Element: property change notification, a BindingContext
// that flows down the element tree, and the bindings that the XAML loader sets.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public class BindableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        readonly List<Binding> bindings = new List<Binding>();
        object bindingContext;
        bool bindingContextSet;

        public object BindingContext
        {
            get => bindingContext;
            set { bindingContextSet = value != null; SetBindingContext(value); }
        }

        internal void InheritBindingContext(object value)
        {
            if (!bindingContextSet)
                SetBindingContext(value);
        }

        void SetBindingContext(object value)
        {
            bindingContext = value;
            foreach (var binding in bindings)
                binding.Apply();
            OnBindingContextChanged();
        }

        protected virtual void OnBindingContextChanged()
        {
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Xamarin.Forms' SetBinding is public and takes a BindableProperty. This stub instead
        /// names the target property by string and looks it up with GetProperty.
        /// </summary>
        internal void SetBinding(string property, Binding binding)
        {
            bindings.Add(binding);
            binding.Attach(this, GetType().GetProperty(property));
        }

        // Editor.Text and Slider.Value bind both ways, as their BindableProperty's default mode does.
        internal virtual bool BindsBothWays(string property) => false;
    }

    public class Element : BindableObject
    {
        readonly List<Element> logicalChildren = new List<Element>();
        internal readonly Dictionary<string, object> NameScope = new Dictionary<string, object>();

        public IReadOnlyList<Element> LogicalChildren => logicalChildren;

        /// <summary>
        /// Unlike in Xamarin.Forms, no Parent is set here; the child only joins LogicalChildren and
        /// inherits the binding context.
        /// </summary>
        internal void AddLogicalChild(Element child)
        {
            if (child == null)
                return;
            logicalChildren.Add(child);
            child.InheritBindingContext(BindingContext);
        }

        internal T SetChild<T>(T old, T value) where T : Element
        {
            if (old != null)
                logicalChildren.Remove(old);
            AddLogicalChild(value);
            return value;
        }

        protected override void OnBindingContextChanged()
        {
            foreach (var child in logicalChildren)
                child.InheritBindingContext(BindingContext);
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) =>
            element.NameScope.TryGetValue(name, out var found) ? (T)found : default;
    }

    // Children that join the element tree as they are added.
    internal class ElementCollection<T> : System.Collections.ObjectModel.Collection<T> where T : Element
    {
        readonly Element owner;
        internal ElementCollection(Element owner) => this.owner = owner;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            owner.AddLogicalChild(item);
        }
    }
}
