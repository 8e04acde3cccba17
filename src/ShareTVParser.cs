using System;
using System.Net;
using System.IO;
using System.Threading;
using System.Web;

namespace TVWallpaper
{
    /// <summary>
    /// Fetches a page, takes the show name from its h1 elements and takes the href of the anchor
    /// whose text is "thetvdb".
    /// </summary>
    public class ShareTVParser
    {
        #region Variables
        
        /// <summary>
        /// This is never reset, so one instance's three retries are shared by all of its Parse
        /// calls.
        /// </summary>
        private int ErrorCounter = 3;

        public string ShowName;
        public string TvdbURL;
        public bool Worked;

        #endregion

        #region Main

        /// <summary>
        /// ThreadInterruptedException and ThreadAbortException leave Worked as it was. The runtime
        /// rethrows ThreadAbortException at the end of its catch block.
        /// </summary>
        public void Parse(string strURL)
        {
            // These are reset first, so a page lacking a heading or the link reports "-" rather
            // than the previous page's value.
            ShowName = "-";
            TvdbURL = "-";

            try
            {
                HtmlDocument document;

                // Create a request for the URL.
                WebRequest request = WebRequest.Create(strURL);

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

                ListAllHyperlinks(document.Nodes);

                Worked = true;
            }
            catch (WebException)
            {
                // Retries only while retries remain and Win32.IsConnectedToInternet returns true.
                // The nested call sets Worked itself.
                if ((ErrorCounter != 0) && Win32.IsConnectedToInternet())
                {
                    ErrorCounter--;
                    Parse(strURL);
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
        /// Recursively search the collection for the show name and the TheTVDB link
        /// </summary>
        /// <param name="nodes">The collection of nodes to search</param>
        public void ListAllHyperlinks(HtmlNodeCollection nodes)
        {
            foreach (HtmlNode node in nodes)
            {
                // if we are an element, check our name
                HtmlElement element = node as HtmlElement;

                if (element != null)
                {
                    // ToLower makes the match case-insensitive. Each later h1 or matching anchor
                    // overwrites the earlier one, so the last one in document order wins.
                    if (element.Name.ToLower() == "h1")
                    {
                        ShowName = element.Text;
                    }

                    if (element.Name.ToLower() == "a" && element.Text.ToLower() == "thetvdb")
                    {
                        TvdbURL = element.Attributes[element.Attributes.IndexOf("href")].Value;
                    }

                    // recurse on the child nodes
                    ListAllHyperlinks((node as HtmlElement).Nodes);
                }
            }
        }
        
        #endregion
    }
}
