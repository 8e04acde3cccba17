using System;
using System.Linq;
using System.Text;

namespace TVWallpaper
{
    /// <summary>
    /// The base of every node of an Html document: an element or a piece of text.
    /// </summary>
    public abstract class HtmlNode
    {

        private HtmlElement parent;


        /// <summary>
        /// Gets the element that contains this node, or null for a top-level node.
        /// </summary>
        public HtmlElement Parent
        {
            get { return parent; }
            internal set { parent = value; }
        }


        /// <summary>
        /// Returns the html, from this node down.
        /// </summary>
        public abstract string Html
        {
            get;
        }


        /// <summary>
        /// Checks if this node is a text node.
        /// </summary>
        /// <returns>true if the node is an HtmlText, false if it is an element</returns>
        public bool IsText()
        {
            return this is HtmlText;
        }
    }
}
