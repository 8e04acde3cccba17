/*
 * Checks TVDBController and ListingsRSS against data served to the tests' collection fixture:
 * loading a series with its fan-art, failed initialization, searching by name and parsing the
 * listings feed.
 */
using System;
using System.Drawing;
using System.Linq;
using TvdbLib.Data;
using Xunit;

namespace TVWallpaper.Tests
{
    [Collection("StandIns")]
    public class TvdbTests
    {
        private static TVDBController Controller()
        {
            TVDBController tvdb = new TVDBController();
            // Every test gets a newly initialized controller, and initialization must succeed
            // before any lookup.
            Assert.True(tvdb.TryInitializeAPI(Properties.Resources.API_KEY));
            return tvdb;
        }

        [Fact]
        public void LoadSeries_GivesTheFanartWithItsResolutionsAndEveryBannerInBanners()
        {
            TvdbSeries series = Controller().LoadSeries(80001);

            Assert.Equal("Harbor Lights", series.SeriesName);
            Assert.Equal(new[] { 800011, 800012 }, series.FanartBanners.Select(b => b.Id));
            // Resolutions come in the same order as the fan-art IDs above.
            Assert.Equal(new[] { new Point(1920, 1080), new Point(1280, 720) }, series.FanartBanners.Select(b => b.Resolution));
            Assert.Equal("fanart/original/80001-1.jpg", series.FanartBanners[0].BannerPath);
            // the series' other banner is not fan-art, but GetSeriesTitle finds every banner in Banners
            Assert.Equal(new[] { 800010, 800011, 800012 }, series.Banners.Select(b => b.Id));
        }

        [Fact]
        public void TryInitializeAPI_FailsWhenTheMirrorListCannotBeRead()
        {
            // An unreadable mirror list makes initialization return false rather than throw.
            Assert.False(new TVDBController().TryInitializeAPI("NO_SUCH_KEY"));
        }

        [Theory]
        [InlineData("midnight KITCHEN", "80003 Midnight Kitchen")]
        [InlineData("ar", "80001 Harbor Lights|80004 Star Cadets")]
        [InlineData("No Such Show", "")]
        public void SearchSeries_GivesEveryShowWhoseNameHoldsTheText(string name, string expected)
        {
            // Each result is joined as "id name" with "|"; no match gives an empty string.
            Assert.Equal(expected, string.Join("|", Controller().SearchSeries(name).Select(r => r.Id + " " + r.SeriesName)));
        }

        [Fact]
        public void ParseFeed_GivesEachSeriesOnceAndTheLastPubDate()
        {
            ListingsRSS rss = new ListingsRSS();

            // Repeated items in the feed yield each series ID only once.
            Assert.Equal(new[] { "80004", "80001" }, rss.ParseFeed());
            // pubDate holds local time, so the expected UTC value is converted before comparing.
            Assert.Equal(new DateTime(2026, 12, 14, 20, 30, 0, DateTimeKind.Utc).ToLocalTime(), rss.pubDate);
        }
    }
}
