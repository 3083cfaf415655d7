/*
 * Runs the app inside the test process against a local backend so the tests can drive real pages
 * and read their side effects. The backend starts once per process, and each test's constructor
 * points the app at it, captures console output and starts the app with no saved settings. Tests
 * then open pages through Shell routes and find elements by walking the logical tree. A tap runs a
 * page command directly, and polling helpers wait for asynchronous results. Console output,
 * environment variables and Shell.Current are process-wide, so tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers.Interfaces;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.EffectsView;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ArtificialIntelligence.Tests
{
    // Starts the app as the platform head does, pointed at the backend replacement on 127.0.0.1,
    // and reads what the phone shows outside the page from standard output.
    public abstract class Phone : IDisposable
    {
        /// <summary>
        /// Static and lazy, so one backend server serves every test in the process; port 0 lets the
        /// system pick a free port, and the first bound URL is what the app is given.
        /// </summary>
        static readonly Lazy<string> backend = new Lazy<string>(() =>
        {
            var server = Backend.BackendServer.Create(new[] { "--urls", "http://127.0.0.1:0" });
            server.StartAsync().Wait();
            return server.Urls.First();
        });

        /// <summary>
        /// Collects everything the app writes to the console during one test; Screen reads it back.
        /// </summary>
        readonly StringWriter screen = new StringWriter();
        /// <summary>
        /// Captured when the instance is created, so Dispose can restore the console that was
        /// active before this test.
        /// </summary>
        readonly TextWriter console = Console.Out;

        protected Phone()
        {
            // Set before the app starts so the backend address is already there when the app
            // starts.
            Environment.SetEnvironmentVariable("TEXTAI_BACKEND_URL", backend.Value);
            // Synchronized because the app can write from other threads while a test is reading.
            Console.SetOut(TextWriter.Synchronized(screen));
            // Deleting the saved storage file resets remembered choices, so defaults such as the
            // first language hold in every test.
            var storage = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TextAI", "securestorage");
            if (File.Exists(storage))
                File.Delete(storage);
            // Must come last, after the environment, console and storage are ready.
            Host.MainActivity.Start();
        }

        public void Dispose() => Console.SetOut(console);

        protected string Screen => screen.ToString();

        protected static Page CurrentPage => Shell.Current.CurrentPage;

        /// <summary>
        /// Navigates to the route named after the page type, then asserts the current page has that
        /// type and returns it typed.
        /// </summary>
        protected static async Task<T> Open<T>() where T : Page
        {
            await Shell.Current.GoToAsync(typeof(T).Name);
            return Assert.IsType<T>(CurrentPage);
        }

        /// <summary>
        /// Depth-first and pre-order over LogicalChildren; the starting element itself is not
        /// included.
        /// </summary>
        protected static IEnumerable<Element> Descendants(Element element) =>
            element.LogicalChildren.SelectMany(child => new[] { child }.Concat(Descendants(child)));

        /// <summary>
        /// Returns the chain from root to target, both included, or null when the target is not
        /// below the root.
        /// </summary>
        static IEnumerable<Element> PathTo(Element from, Element target) => from == target ? new[] { from }
            : from.LogicalChildren.Select(child => PathTo(child, target)).FirstOrDefault(path => path != null)?.Prepend(from);

        // Whether the element and all that hold it are visible.
        protected static bool Shown(Element page, Element element) =>
            PathTo(page, element).OfType<VisualElement>().All(e => e.IsVisible);

        /// <summary>
        /// Single throws when no element or more than one matches, so a test fails on an ambiguous
        /// match.
        /// </summary>
        protected static T Find<T>(Element page, Func<T, bool> match) where T : Element =>
            Descendants(page).OfType<T>().Single(match);

        // A tap on the element whose bound command is the page's named command: the renderer runs it with the element's parameter.
        protected static Task Tap(Page page, string command, string parameter = null)
        {
            // The command is read by reflection from the page property with that name, and is
            // later compared by reference.
            var bound = page.GetType().GetProperty(command).GetValue(page);
            // Each element is reduced to its command and parameter; effects views never carry a
            // parameter, so they match only a null parameter.
            var tapped = Descendants(page).Select(e => e switch
            {
                SfButton button => (button.Command, button.CommandParameter),
                SfEffectsView effects => (effects.TouchDownCommand, null),
                TapGestureRecognizer gesture => (gesture.Command, gesture.CommandParameter),
                _ => ((ICommand)null, (object)null),
            }).First(c => c.Item1 == bound && Equals(c.Item2, parameter));
            // The command is executed directly rather than through a renderer, and the matched
            // element's parameter is passed as a string.
            return bound is IAsyncCommand<string> withParameter
                ? withParameter.ExecuteAsync((string)tapped.Item2)
                : ((IAsyncCommand)bound).ExecuteAsync();
        }

        /// <summary>
        /// Polls every 100 ms; the default of 20 s gives 200 polls, and the final check turns a
        /// timeout into a failed assertion.
        /// </summary>
        protected static async Task Until(Func<bool> done, int seconds = 20)
        {
            for (var waited = 0; !done() && waited < seconds * 10; waited++)
                await Task.Delay(100);
            Assert.True(done());
        }

        protected static void Choose(Element page, string language)
        {
            // Assumes the page holds exactly one list view.
            var list = Find<Syncfusion.ListView.XForms.SfListView>(page, _ => true);
            // Selecting the item whose Lang equals the given name is what the page reacts to;
            // Single fails when no item or more than one item matches.
            list.SelectedItem = list.ItemsSource.Cast<artificialintelligence.Models.ModelLangCodes>().Single(l => l.Lang == language);
        }
    }
}
