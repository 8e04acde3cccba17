using System;
using System.Linq;
using System.Text;

namespace TVWallpaper
{
    /// <summary>
    /// Represents the text between the tags of an Html document.
    /// </summary>
    public class HtmlText : HtmlNode
    {

        private string text;


        /// <summary>
        /// Create a new HtmlText.
        /// </summary>
        /// <param name="text">the text, as it is written in the document</param>
        public HtmlText(string text)
        {
            this.text = text;
        }


        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }


        /// <summary>
        /// Returns the html of the text, which is the text itself.
        /// </summary>
        public override string Html
        {
            get { return text; }
        }


        /// <summary>
        /// Returns a string representation of the object.
        /// </summary>
        /// <returns>the text</returns>
        public override string ToString()
        {
            return text;
        }
    }
}
