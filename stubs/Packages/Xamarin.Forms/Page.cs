// Stand-in for Xamarin.Forms' pages, Application and Shell on a headless platform. What a phone shows
// outside the page (an alert) is written as one line to standard output.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Page : VisualElement
    {
        bool isBusy;
        public bool IsBusy { get => isBusy; set { isBusy = value; OnPropertyChanged(); } }

        /// <summary>
        /// The returned task completes at once, whereas in Xamarin.Forms it completes only when the
        /// user dismisses the alert.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel)
        {
            Console.WriteLine($"[alert] {title} {message} [{cancel}]");
            return Task.CompletedTask;
        }

        protected virtual void OnDisappearing()
        {
        }

        internal void SendDisappearing() => OnDisappearing();
    }

    [ContentProperty(nameof(Content))]
    public class ContentPage : Page
    {
        View content;
        public View Content { get => content; set => content = SetChild(content, value); }
    }

    public class Application : Element
    {
        Page mainPage;
        public Application() => Current = this;
        public static Application Current { get; set; }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();

        public Page MainPage
        {
            get => mainPage;
            set { mainPage = value; if (value is Shell shell) Shell.Current = shell; }
        }
    }

    public static class Routing
    {
        internal static readonly Dictionary<string, Type> Routes = new Dictionary<string, Type>();
        public static void RegisterRoute(string route, Type type) => Routes[route] = type;
    }

    public interface INavigation
    {
        Task<Page> PopAsync();
    }

    public class ShellItem
    {
        internal Page Page;
        public static implicit operator ShellItem(ContentPage page) => new ShellItem { Page = page };
    }

    public class Shell : Page, INavigation
    {
        readonly List<Page> stack = new List<Page>();
        public static Shell Current { get; internal set; }
        public IList<ShellItem> Items { get; } = new List<ShellItem>();
        public INavigation Navigation => this;
        public Page CurrentPage => stack.Count > 0 ? stack[stack.Count - 1] : Items.Count > 0 ? Items[0].Page : null;

        // Goes to a registered route: a new page of that route is pushed on the stack and laid out.
        public Task GoToAsync(string route)
        {
            // Only an exact registered route matches here. A query string or a multi-segment path,
            // both of which Xamarin.Forms' Shell parses, throws instead.
            if (!Routing.Routes.TryGetValue(route, out var type))
                throw new ArgumentException("Unable to figure out route for: " + route);
            var page = (Page)Activator.CreateInstance(type);
            stack.Add(page);
            page.Layout(Width, Height);
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            if (stack.Count == 0)
                return Task.FromResult<Page>(null);
            var page = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            page.SendDisappearing();
            return Task.FromResult(page);
        }

        protected override void OnSizeAllocated(double width, double height) => CurrentPage?.Layout(width, height);
    }

    public static class DependencyService
    {
        static readonly Dictionary<Type, Type> implementations = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        {
            lock (instances)
            {
                implementations[typeof(T)] = typeof(TImpl);
                instances.Remove(typeof(T));
            }
        }

        public static T Get<T>() where T : class
        {
            lock (instances)
            {
                if (!instances.TryGetValue(typeof(T), out var instance) && implementations.TryGetValue(typeof(T), out var type))
                    instances[typeof(T)] = instance = Activator.CreateInstance(type);
                return (T)instance;
            }
        }
    }

    public static class Device
    {
        // Runs the callback on a timer until it returns false.
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            System.Threading.Timer timer = null;
            // The callback runs on a thread-pool thread, not on the UI thread that Xamarin.Forms
            // uses.
            timer = new System.Threading.Timer(_ =>
            {
                if (!callback())
                    timer.Dispose();
                else
                    timer.Change(interval, System.Threading.Timeout.InfiniteTimeSpan);
            }, null, interval, System.Threading.Timeout.InfiniteTimeSpan);
        }
    }
}
