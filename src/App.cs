/*
 * Builds the app's single page: a web view that fills the screen above a row of four tappable
 * icons for back, home, a saved-list page and forward. Each icon's tap command runs on the main
 * thread, plays a short shrink-and-restore animation, then calls one of the private handlers. All
 * handlers work on the shared Browser field. Back and forward move through its history. Home and
 * the list page first call isOnline, then either load an address or clear the view and show an
 * alert.
 */
using System;
using System.Net.NetworkInformation;
using Xamarin.Forms;

namespace DradeNo
{
    /// <summary>
    /// Application subclass whose constructor does all setup, including assigning MainPage; the
    /// lifecycle overrides have no code.
    /// </summary>
    public class App : Application
    {
        /// <summary>
        /// Created once in the constructor and never replaced; the handlers only read its history
        /// state or change its Source.
        /// </summary>
        WebView Browser;

        public App()
        {
            // FillAndExpand on both axes lets the web view take the vertical space the icon row
            // below it leaves in the vertical StackLayout.
            Browser = new WebView
            {
                Source = new UrlWebViewSource { Url = "https://app.fair-guide.example/" },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

            };

            var goBack = new Image
            {
                Source = "back.png",
                WidthRequest = 40,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
            };
            // The two ScaleTo calls are awaited in turn, so the handler runs only after a 40 ms
            // shrink to 95% and a 40 ms restore, about 80 ms after the tap; the command passes
            // null for sender and args, which the handlers ignore.
            goBack.GestureRecognizers.Add(new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = new Command((object obj) => Device.BeginInvokeOnMainThread(async () =>
                {
                    await goBack.ScaleTo(0.95, 40, Easing.CubicOut);
                    await goBack.ScaleTo(1, 40, Easing.CubicIn);
                    this.backButtonClicked(null, null);
                })
                )
            }
            );
            var goHome = new Image
            {
                Source = "home.png",
                WidthRequest = 40,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center
            };

            goHome.GestureRecognizers.Add(new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = new Command((object obj) => Device.BeginInvokeOnMainThread(async () =>
                {
                    await goHome.ScaleTo(0.95, 40, Easing.CubicOut);
                    await goHome.ScaleTo(1, 40, Easing.CubicIn);
                    this.homeButtonClicked(null, null);
                })
                )
            });
            var goFavoriten = new Image
            {
                Source = "merkliste2.png",
                WidthRequest = 32,
                HeightRequest = 32,
                VerticalOptions = LayoutOptions.Center
            };

            goFavoriten.GestureRecognizers.Add(new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = new Command((object obj) => Device.BeginInvokeOnMainThread(async () =>
                {
                    // This icon is smaller, 32 units, and each animation step lasts 32 ms instead
                    // of 40, so its handler fires about 64 ms after the tap.
                    await goFavoriten.ScaleTo(0.95, 32, Easing.CubicOut);
                    await goFavoriten.ScaleTo(1, 32, Easing.CubicIn);
                    this.favoritenButtonClicked(null, null);
                })
                )
            });

            var goForward = new Image
            {
                Source = "forward.png",
                WidthRequest = 40,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center
            };

            goForward.GestureRecognizers.Add(new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = new Command((object obj) => Device.BeginInvokeOnMainThread(async () => {
                    await goForward.ScaleTo(0.95, 40, Easing.CubicOut);
                    await goForward.ScaleTo(1, 40, Easing.CubicIn);
                    this.forwardButtonClicked(null, null);
                }))
            });



            // The root page of your application
            var rootPage = new ContentPage
            {
                Content = new StackLayout
                {
                   Padding = new Thickness(0, Device.OnPlatform(20, 0, 0), 0, Device.OnPlatform(20, 0, 0)),
                    Orientation = StackOrientation.Vertical,
                    BackgroundColor = Color.White,
                    Children = {
                        Browser,
                        //controls
                        new StackLayout {
                            HorizontalOptions = LayoutOptions.FillAndExpand, 
                            Orientation = StackOrientation.Horizontal,
                            BackgroundColor = Color.White,
                            Children = {
                                new StackLayout {HorizontalOptions = LayoutOptions.CenterAndExpand, Orientation = StackOrientation.Horizontal, Children = {goBack}},
                                new StackLayout {HorizontalOptions = LayoutOptions.CenterAndExpand, Orientation = StackOrientation.Horizontal,  Children = {goHome} },
                                new StackLayout {HorizontalOptions = LayoutOptions.CenterAndExpand,  Orientation = StackOrientation.Horizontal,  Children = {goFavoriten} },
                                new StackLayout {HorizontalOptions = LayoutOptions.CenterAndExpand,  Orientation = StackOrientation.Horizontal,  Children = {goForward} },

                            }
                        }
                    }
                }
            };
            // Hides the bar so the page shows only the web view and the icon row, while MainPage
            // is still a NavigationPage wrapping it.
            NavigationPage.SetHasNavigationBar(rootPage, false);
            MainPage = new NavigationPage(rootPage);
            // Connectivity is checked once at startup; when no network is reported the view gets
            // an empty source, and unlike the home and list handlers no alert is shown here.
            if (isOnline() == true)
            {
                Browser.Source = "https://app.fair-guide.example/";
            } else
            {
                Browser.Source = "";
            }

        }

        /// <summary>
        /// Lifecycle hooks with no code; startup work all happens in the constructor.
        /// </summary>
        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
        /// <summary>
        /// Checks CanGoBack first, so a tap while on the first page of the history has no effect.
        /// </summary>
        void backButtonClicked(Object sender, EventArgs e)
        {
            if (Browser.CanGoBack)
            {
                Browser.GoBack();
            }
        }
        /// <summary>
        /// Mirrors the back handler: no effect when there is no later page in the history.
        /// </summary>
        void forwardButtonClicked(Object sender, EventArgs e)
        {
            if (Browser.CanGoForward)
            {
                Browser.GoForward();
            }
        }
        /// <summary>
        /// async void because the tap command calls it without awaiting; when offline it clears the
        /// view, then awaits the alert shown through MainPage.
        /// </summary>
        private async void homeButtonClicked(Object sender, EventArgs e)
        {
            if (isOnline() == true)
            {
                Browser.Source = "https://app.fair-guide.example/";
            } else
            {
                Browser.Source = "";
                await MainPage.DisplayAlert("Bitte Internetverbindung herstellen", "Diese App arbeitet mit aktuellen Onlinedaten.\nDazu ist entweder eine WLAN - Verbindung\noder eine mobile Datenverbindung notwendig.", "OK");
                }
           
        }
        /// <summary>
        /// Same online check and offline alert as the home handler, but it loads the saved-list
        /// path on the same host.
        /// </summary>
        private async void favoritenButtonClicked(Object sender, EventArgs e)
        {
            if (isOnline() == true)
            {
                Browser.Source = "https://app.fair-guide.example/merkliste/";
            }
            else
            {
                Browser.Source = "";
                await MainPage.DisplayAlert("Bitte Internetverbindung herstellen", "Diese App arbeitet mit aktuellen Onlinedaten.\nDazu ist entweder eine WLAN - Verbindung\noder eine mobile Datenverbindung notwendig.", "OK");
            }
        }
        /// <summary>
        /// Returns the result of NetworkInterface.GetIsNetworkAvailable, which reports whether a
        /// network connection is available; it does not test whether the web address itself can be
        /// reached.
        /// </summary>
        private bool isOnline()
        {
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
