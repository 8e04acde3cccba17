/*
 * Reads the RSS feed at the location held in the TVDB_RSS resource and returns the distinct series
 * IDs found in its items' links. It also stores the publish date of the last item that has one in
 * pubDate. ParseFeed walks rss, then channel, then each item, and passes each link to GetSeriesID.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace TVWallpaper
{
    public class ListingsRSS
    {
        /// <summary>
        /// When several rss or channel elements exist, the later one wins.
        /// </summary>
        private XmlNode nodeRss, nodeChannel, nodeItem;
        /// <summary>
        /// Reset to DateTime's default on each parse, so it stays at the default when no item has a
        /// non-empty pubDate.
        /// </summary>
        public DateTime pubDate;

        public List<String> ParseFeed()
        {
            XmlNodeList outerNodes, innerNodes;
            XmlTextReader xmlFeed = new XmlTextReader(Properties.Resources.TVDB_RSS);
            xmlFeed.DtdProcessing = DtdProcessing.Ignore;
            XmlDocument doc = new XmlDocument();
            List<String> listSeriesID = new List<String>();
            pubDate = new DateTime();

            // A missing rss or channel node, an item without a link or pubDate child, or an
            // unparseable date throws here; the catch below then returns the IDs gathered so far.
            try
            {
                doc.Load(xmlFeed);

                /* Main nodes */
                for (int i = 0; i < doc.ChildNodes.Count; i++)
                    if (doc.ChildNodes[i].Name == "rss") { nodeRss = doc.ChildNodes[i]; }

                for (int i = 0; i < nodeRss.ChildNodes.Count; i++)
                    if (nodeRss.ChildNodes[i].Name == "channel") { nodeChannel = nodeRss.ChildNodes[i]; }

                /* Sub nodes */
                for (int i = 0; i < nodeChannel.ChildNodes.Count; i++)
                {
                    if (nodeChannel.ChildNodes[i].Name == "item")
                    {
                        nodeItem = nodeChannel.ChildNodes[i];

                        /* Get SeriesID from item/link tag (e.g. ...&seriesid=75376) */
                        string id = GetSeriesID(nodeItem["link"].InnerText);

                        /* Add to listing */
                        if (id != "-1" && !listSeriesID.Contains(id))
                            listSeriesID.Add(id);

                        /* Publish Date */
                        string t = nodeItem["pubDate"].InnerText;
                        if(t!="")
                            pubDate = Convert.ToDateTime(t);
                    }
                }
            }
            catch (Exception)
            {
                /* Assume no listing today */
                return listSeriesID;
            }
            finally
            {
                xmlFeed.Close();
            }

            return listSeriesID;
        }

        /* Get SeriesID from item/link */
        public string GetSeriesID(string src)
        {
            string s = "-1";

            if (src.Contains("seriesid"))
            {
                // For "...&seriesid=75376&lid=7", skipping the 9 characters of "seriesid=" gives
                // "75376&lid=7", and cutting at the next "&" gives "75376".
                s = src.Substring(src.IndexOf("seriesid=") + 9);
                int end = s.IndexOf("&");
                if (end > -1)
                    s = s.Remove(end);
            }
            return s;
        }
    }
}
