using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.IO;
using System.Threading;

namespace TVWallpaper
{
    public class ShareTVListingsParser
    {
        #region Variables

        private const string ListingsURL = "http://sharetv.org/listings";

        private int ErrorCounter = 3;

        public List<ListingsDay> days = new List<ListingsDay>();
        public bool Worked;

        #endregion

        #region Main

        public void Parse()
        {
            days = new List<ListingsDay>();

            try
            {
                HtmlDocument document;

                // Create a request for the URL.
                WebRequest request = WebRequest.Create(ListingsURL);

                // Get the response.
                WebResponse response = request.GetResponse();

                // Open the response stream.
                Stream dataStream = response.GetResponseStream();

                // Read the content.
                try
                {
                    document = HtmlDocument.Create(dataStream);
                }
                finally
                {
                    // Cleanup the streams and the response, even when the read fails.
                    dataStream.Close();
                    response.Close();
                }

                ListAllDays(document.Nodes);

                Worked = true;
            }
            catch (WebException)
            {
                if ((ErrorCounter != 0) && Win32.IsConnectedToInternet())
                {
                    ErrorCounter--;
                    Parse();
                }
                else
                    Worked = false;
            }
            catch (ThreadInterruptedException)
            {
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception)
            {
                Worked = false;
            }
        }

        #endregion

        #region Support Methods

        /// <summary>
        /// Recursively search the collection for the date headings and the shows' links under each of them
        /// </summary>
        /// <param name="nodes">The collection of nodes to search</param>
        public void ListAllDays(HtmlNodeCollection nodes)
        {
            foreach (HtmlNode node in nodes)
            {
                // if we are an element, check our name
                HtmlElement element = node as HtmlElement;

                if (element != null)
                {
                    DateTime date;

                    // a date heading starts a new day
                    if (element.Name.ToLower() == "h2" && DateTime.TryParse(element.Text.Trim(), new CultureInfo("en-US"), DateTimeStyles.None, out date))
                    {
                        ListingsDay day = new ListingsDay();
                        day.SetDate(date);
                        days.Add(day);
                    }

                    // a show's link belongs to the last day, once
                    if (element.Name.ToLower() == "a" && element.Attributes["href"] != null && days.Count > 0)
                    {
                        string link = element.Attributes["href"].Value;
                        ListingsDay day = days[days.Count - 1];

                        if (link != null && link.Contains("/shows/") && !day.listingShows.Contains(link))
                        {
                            day.listingShows.Add(link);
                            day.listingShowsIDs.Add("");
                        }
                    }

                    // recurse on the child nodes
                    ListAllDays(element.Nodes);
                }
            }
        }

        #endregion
    }
}
