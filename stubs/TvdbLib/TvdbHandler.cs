// Stand-in for TvdbLib, the TheTVDB client library the program names, which no package
// registry serves: reads TheTVDB's XML API (http://www.thetvdb.com/api/) through WebClient,
// so the system's web proxy is honoured.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Xml;
using TvdbLib.Data;
using TvdbLib.Data.Banner;

namespace TvdbLib
{
    /// <summary>Reads the mirror list, series, their banners and searches from TheTVDB for one API key</summary>
    public class TvdbHandler
    {
        private const string ApiURL = "http://www.thetvdb.com/api/";
        private string apiKey;

        public TvdbHandler(string apiKey)
        {
            this.apiKey = apiKey;
        }

        /// <summary>The paths of TheTVDB's mirrors</summary>
        public List<string> GetMirrors()
        {
            List<string> mirrors = new List<string>();
            foreach (XmlNode node in Load(ApiURL + apiKey + "/mirrors.xml").SelectNodes("/Mirrors/Mirror"))
                mirrors.Add(node["mirrorpath"].InnerText);
            return mirrors;
        }

        /// <summary>The series with the given id, with all its banners</summary>
        public TvdbSeries GetSeries(int id)
        {
            string url = ApiURL + apiKey + "/series/" + id;
            XmlNode node = Load(url + "/en.xml").SelectSingleNode("/Data/Series");

            TvdbSeries series = new TvdbSeries();
            series.Id = Convert.ToInt32(node["id"].InnerText);
            series.SeriesName = node["SeriesName"].InnerText;
            series.Banners = new List<TvdbBanner>();
            series.FanartBanners = new List<TvdbFanartBanner>();

            foreach (XmlNode b in Load(url + "/banners.xml").SelectNodes("/Banners/Banner"))
            {
                TvdbBanner banner;
                if (b["BannerType"].InnerText == "fanart")
                {
                    // BannerType2 holds the size, e.g. 1920x1080
                    string[] size = b["BannerType2"].InnerText.Split('x');
                    TvdbFanartBanner fanart = new TvdbFanartBanner();
                    fanart.Resolution = new Point(Convert.ToInt32(size[0]), Convert.ToInt32(size[1]));
                    series.FanartBanners.Add(fanart);
                    banner = fanart;
                }
                else
                    banner = new TvdbBanner();

                banner.Id = Convert.ToInt32(b["id"].InnerText);
                banner.BannerPath = b["BannerPath"].InnerText;
                series.Banners.Add(banner);
            }

            return series;
        }

        /// <summary>The series whose names contain the given name</summary>
        public List<TvdbSearchResult> SearchSeries(string name)
        {
            List<TvdbSearchResult> results = new List<TvdbSearchResult>();
            foreach (XmlNode node in Load(ApiURL + "GetSeries.php?seriesname=" + Uri.EscapeDataString(name)).SelectNodes("/Data/Series"))
            {
                TvdbSearchResult result = new TvdbSearchResult();
                result.Id = Convert.ToInt32(node["seriesid"].InnerText);
                result.SeriesName = node["SeriesName"].InnerText;
                results.Add(result);
            }
            return results;
        }

        private XmlDocument Load(string url)
        {
            XmlDocument doc = new XmlDocument();
            using (WebClient client = new WebClient())
            using (Stream stream = client.OpenRead(url))
                doc.Load(stream);
            return doc;
        }
    }
}
