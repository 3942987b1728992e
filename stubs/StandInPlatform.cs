// Stand-in for Xamarin.Forms' phone platform (its Android and iOS renderers), which cannot run on
// these machines. It is not the app: it sets up Forms, loads App, acts as the WebView's renderer by
// keeping its history of addresses, taps the icons and shows alerts and the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DradeNo.Stubs
{
    public class StandInPlatform
    {
        readonly TextWriter output;
        readonly WebView browser;
        readonly List<string> history = new List<string>();
        int current = -1;

        public App App { get; }

        /// <summary>The address the WebView shows; "" is the blank page.</summary>
        public string Address => history[current];

        public StandInPlatform(TextWriter output)
        {
            this.output = output;
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            App = new App();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, ShowAlert, App.MainPage);
            App.MainPage.IsPlatformEnabled = true;
            browser = Elements(App.MainPage).OfType<WebView>().Single();
            Load();
            browser.PropertyChanged += (sender, e) => { if (e.PropertyName == WebView.SourceProperty.PropertyName) Load(); };
            ((IWebViewController)browser).GoBackRequested += (sender, e) => Move(-1);
            ((IWebViewController)browser).GoForwardRequested += (sender, e) => Move(1);
        }

        /// <summary>Taps the icon showing the named image file; false when there is none.</summary>
        public bool Tap(string name)
        {
            var icon = Icons().FirstOrDefault(image => IconName(image) == name);
            icon?.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(icon);
            return icon != null;
        }

        public string Screen() =>
            $"[{(Address == "" ? "blank page" : Address)}]{Environment.NewLine}{string.Join("  ", Icons().Select(IconName))}";

        /// <summary>
        /// Adds the new Source's address to the history at once and fetches nothing, so the
        /// WebView's Navigating and Navigated events never fire here; the Android and iOS renderers
        /// raise them while they load the page.
        /// </summary>
        void Load()
        {
            history.RemoveRange(current + 1, history.Count - current - 1);
            history.Add((browser.Source as UrlWebViewSource)?.Url ?? "");
            Move(1);
        }

        void Move(int step)
        {
            current += step;
            ((IWebViewController)browser).CanGoBack = current > 0;
            ((IWebViewController)browser).CanGoForward = current < history.Count - 1;
        }

        void ShowAlert(Page page, AlertArguments alert)
        {
            output.WriteLine($"Alert: {alert.Title}{Environment.NewLine}{alert.Message}");
            output.WriteLine(string.Join(" ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => $"[{b}]")));
            // Gives false to every alert at once, without any choice being made, whereas the
            // platforms show a dialog and give the result of the button the user taps.
            alert.SetResult(false);
        }

        IEnumerable<Image> Icons() =>
            Elements(App.MainPage).OfType<Image>().Where(image => image.GestureRecognizers.OfType<TapGestureRecognizer>().Any());

        static string IconName(Image image) => (image.Source as FileImageSource)?.File;

        static IEnumerable<Element> Elements(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Elements));

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => "StandIn";
            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
            /// <summary>
            /// Runs the action at once on the calling thread, whereas on Android and iOS it is
            /// posted to the main thread and runs later.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();
            public Ticker CreateTicker() => new AnimationsOffTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotSupportedException();
            public Color GetNamedColor(string name) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
        }

        /// <summary>As on a phone with animations turned off: each animation ends at once.</summary>
        class AnimationsOffTicker : Ticker
        {
            public override bool SystemEnabled => false;
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
