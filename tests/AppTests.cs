using System.IO;
using DradeNo.Stubs;
using Xunit;

// Forms keeps its state in statics (Device.PlatformServices, MessagingCenter).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DradeNo.Tests
{
    /// <summary>Loads the app through the stand-in platform, as the start does.</summary>
    public abstract class AppTest
    {
        protected const string StartPage = "https://app.fair-guide.example/";
        protected const string Favourites = "https://app.fair-guide.example/merkliste/";
        protected readonly StringWriter Shown = new StringWriter();
        protected readonly StandInPlatform Platform;

        protected AppTest() => Platform = new StandInPlatform(Shown);

        /// <summary>
        /// Fails the test when no shown tappable image has that file name, so a renamed or missing
        /// icon is caught rather than silently skipped.
        /// </summary>
        protected void Tap(string icon) => Assert.True(Platform.Tap(icon));
    }

    public class OnlineTests : AppTest
    {
        [Fact]
        public void StartOpensTheStartPageWithoutAlert()
        {
            Assert.Equal(StartPage, Platform.Address);
            Assert.Empty(Shown.ToString());
        }

        [Fact]
        public void FavouritesThenHomeOpenTheirPagesWithoutAlert()
        {
            Tap("merkliste2.png");
            Assert.Equal(Favourites, Platform.Address);
            Tap("home.png");
            Assert.Equal(StartPage, Platform.Address);
            Assert.Empty(Shown.ToString());
        }

        [Fact]
        public void BackAndForwardMoveThroughTheHistoryAndStopAtItsEnds()
        {
            // At the start the history holds one entry, so back must stay on the start page; after
            // the favourites are opened they are the newest entry, so forward must not move
            // either.
            Tap("back.png");
            Assert.Equal(StartPage, Platform.Address);
            Tap("merkliste2.png");
            Tap("forward.png");
            Assert.Equal(Favourites, Platform.Address);
            Tap("back.png");
            Assert.Equal(StartPage, Platform.Address);
            Tap("forward.png");
            Assert.Equal(Favourites, Platform.Address);
        }
    }

    [Trait("Network", "Offline")]
    public class OfflineTests : AppTest
    {
        [Fact]
        public void StartShowsTheBlankPageWithoutAlert()
        {
            Assert.Equal("", Platform.Address);
            Assert.Empty(Shown.ToString());
        }

        [Theory]
        [InlineData("home.png")]
        [InlineData("merkliste2.png")]
        public void IconKeepsThePageBlankAndAsksForAConnection(string icon)
        {
            Tap(icon);
            Assert.Equal("", Platform.Address);
            Assert.StartsWith("Alert: Bitte Internetverbindung herstellen", Shown.ToString());
            // The last line written holds the buttons, so OK must be the only one.
            Assert.EndsWith("[OK]" + System.Environment.NewLine, Shown.ToString());
        }
    }
}
