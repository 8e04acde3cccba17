// Stand-in for TvdbLib, the TheTVDB client library the program names, which no package
// registry serves: only the data classes the program reads, filled by TvdbHandler.
using System.Collections.Generic;
using System.Drawing;

namespace TvdbLib.Data
{
    /// <summary>A series with every banner it has (fan-art included) and its fan-art alone</summary>
    public class TvdbSeries
    {
        public int Id { get; set; }
        public string SeriesName { get; set; }
        public List<TvdbBanner> Banners { get; set; }
        public List<Banner.TvdbFanartBanner> FanartBanners { get; set; }
    }

    /// <summary>A banner; its picture is at http://www.thetvdb.com/banners/BannerPath</summary>
    public class TvdbBanner
    {
        public int Id { get; set; }
        public string BannerPath { get; set; }
    }

    /// <summary>A series found by a search on its name</summary>
    public class TvdbSearchResult
    {
        public int Id { get; set; }
        public string SeriesName { get; set; }
    }
}

namespace TvdbLib.Data.Banner
{
    /// <summary>A fan-art banner with its size in pixels (X wide, Y high)</summary>
    public class TvdbFanartBanner : TvdbBanner
    {
        public Point Resolution { get; set; }
    }
}
