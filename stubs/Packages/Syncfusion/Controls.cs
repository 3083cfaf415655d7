// Stand-ins for Syncfusion's Xamarin.Forms controls (SfButton, SfBorder, SfGradientView, SfEffectsView, SfListView),
// headless: a user's tap reaches the app as the renderer would hand it on, by running the bound command.
using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfButton : ContentView
    {
        public string Text { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
    }
}

namespace Syncfusion.XForms.Border
{
    public class SfBorder : ContentView { }
}

namespace Syncfusion.XForms.Graphics
{
    public class SfGradientView : View { }
}

namespace Syncfusion.XForms.EffectsView
{
    public class SfEffectsView : ContentView
    {
        public ICommand TouchDownCommand { get; set; }
    }
}

namespace Syncfusion.ListView.XForms
{
    public class ItemSelectionChangedEventArgs : EventArgs { }

    public class SfListView : View
    {
        object selectedItem;
        public IEnumerable ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;

        // Choosing an item, as a tap on it does, raises SelectionChanged.
        public object SelectedItem
        {
            get => selectedItem;
            set { selectedItem = value; SelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs()); }
        }
    }
}
