// Stand-in for Xamarin.Forms' visual elements on a headless platform: no renderer draws them, so layout-only
// attributes are not kept; animations set their end value at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class VisualElement : Element
    {
        /// <summary>
        /// These are plain properties that raise no PropertyChanged, whereas in Xamarin.Forms they
        /// are bindable and notify.
        /// </summary>
        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
        public double Opacity { get; set; } = 1;
        public double Scale { get; set; } = 1;
        public double TranslationX { get; set; }
        public double TranslationY { get; set; }
        public double WidthRequest { get; set; } = -1;
        public double HeightRequest { get; set; } = -1;
        public double Y { get; private set; }
        public double Width { get; private set; } = -1;
        public double Height { get; private set; } = -1;
        public Style Style { get; set; }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();

        // What the platform's layout pass does: gives the element its size.
        public void Layout(double width, double height)
        {
            // Unlike Xamarin.Forms' Layout(Rectangle), this sets only the size; Y stays 0.
            Width = width;
            Height = height;
            OnSizeAllocated(width, height);
        }

        protected virtual void OnSizeAllocated(double width, double height)
        {
        }
    }

    public static class ViewExtensions
    {
        /// <summary>
        /// Each of these returns true, which in Xamarin.Forms means the animation was cancelled.
        /// </summary>
        public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null)
        {
            view.Opacity = opacity;
            return Task.FromResult(true);
        }

        public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null)
        {
            view.Scale = scale;
            return Task.FromResult(true);
        }

        public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250, Easing easing = null)
        {
            view.TranslationX = x;
            view.TranslationY = y;
            return Task.FromResult(true);
        }
    }

    public class Easing
    {
        public static readonly Easing Linear = new Easing();
        public static readonly Easing CubicInOut = new Easing();
    }

    public class View : VisualElement
    {
        public View() => GestureRecognizers = new ElementCollection<GestureRecognizer>(this);
        public IList<GestureRecognizer> GestureRecognizers { get; }
    }

    public class GestureRecognizer : Element
    {
    }

    public class TapGestureRecognizer : GestureRecognizer
    {
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
    }

    [ContentProperty(nameof(Children))]
    public class Layout : View
    {
        public Layout() => Children = new ElementCollection<View>(this);
        public IList<View> Children { get; }
    }

    public class StackLayout : Layout { }
    public class Grid : Layout { }
    public class AbsoluteLayout : Layout { }

    [ContentProperty(nameof(Content))]
    public class ContentView : View
    {
        View content;
        public View Content { get => content; set => content = SetChild(content, value); }
    }

    public class Frame : ContentView { }
    public class ScrollView : ContentView { }
    public class BoxView : View { }

    public class Label : View
    {
        public string Text { get; set; }
    }

    public class Button : View
    {
        public string Text { get; set; }
        public event EventHandler Pressed;
        public event EventHandler Released;
        public void SendPressed() => Pressed?.Invoke(this, EventArgs.Empty);
        public void SendReleased() => Released?.Invoke(this, EventArgs.Empty);
    }

    public class Editor : View
    {
        string text;
        public string Text { get => text; set { text = value; OnPropertyChanged(); } }
        internal override bool BindsBothWays(string property) => property == nameof(Text);
    }

    public class Slider : View
    {
        double value;
        public double Maximum { get; set; } = 1;
        /// <summary>
        /// The value is not clamped to the slider's range as it is in Xamarin.Forms, and
        /// PropertyChanged is raised even when the value is unchanged.
        /// </summary>
        public double Value { get => value; set { this.value = value; OnPropertyChanged(); } }
        internal override bool BindsBothWays(string property) => property == nameof(Value);
    }

    public class ImageSource
    {
        internal Func<Stream> Stream;
        public static ImageSource FromStream(Func<Stream> stream) => new ImageSource { Stream = stream };
    }

    public class ResourceDictionary : Dictionary<string, object> { }

    [ContentProperty(nameof(Setters))]
    public class Style
    {
        public Type TargetType { get; set; }
        /// <summary>
        /// Setters are stored but never applied to an element, whereas a Xamarin.Forms Style sets
        /// the properties its setters name.
        /// </summary>
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    public class Setter
    {
        public string Property { get; set; }
        public string Value { get; set; }
    }

    public class DataTemplate
    {
        readonly Func<object> loadTemplate;
        public DataTemplate(Func<object> loadTemplate) => this.loadTemplate = loadTemplate;
        public object CreateContent() => loadTemplate();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) => Name = name;
        public string Name { get; }
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
    }
}
