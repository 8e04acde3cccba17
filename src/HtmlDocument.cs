using System.Linq;
using System.Text;
using System.IO;

namespace TVWallpaper
{
    /// <summary>
    /// Represents an Html document.
    /// </summary>
    public class HtmlDocument
    {

        private HtmlNodeCollection nodes = new HtmlNodeCollection(null);

        /// <summary>
        /// Creates a new HtmlDocument
        /// </summary>
        /// <param name="stream">a stream to read html from</param>
        private HtmlDocument(Stream stream)
        {
            // Constructors are private, so Create is the only way to build a document. Parsing
            // happens immediately.
            nodes = HtmlParser.Parse(stream);
        }



        private HtmlDocument(StreamReader reader)
        {
            nodes = HtmlParser.Parse(reader);
        }


        /// <summary>
        /// Gets this documents nodes.
        /// </summary>
        public HtmlNodeCollection Nodes
        {
            get { return nodes; }
        }


        /// <summary>
        /// Creates a new HtmlDocument
        /// </summary>
        /// <param name="stream">an Open stream (usually a web response stream) </param>
        public static HtmlDocument Create(Stream stream)
        {
            return new HtmlDocument(stream);
        }


        /// <summary>
        /// Creates a new HtmlDocument
        /// </summary>
        /// <param name="reader">a StreamReader instance to read html from</param>
        public static HtmlDocument Create(StreamReader reader)
        {
            return new HtmlDocument(reader);
        }      


        /// <summary>
        /// Gets the full document's html.
        /// </summary>
        public string Html
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                // Concatenates the top-level nodes; each renders its own subtree, so the whole
                // parsed tree is emitted.
                foreach (HtmlNode node in this.Nodes)
                {
                    sb.Append(node.Html);
                }
                
                return sb.ToString();
            }
        }
    }

}
