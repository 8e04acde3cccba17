using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace TVWallpaper
{
    /// <summary>
    /// A collection of HtmlNodes: the child nodes of an element, or the top-level nodes of a document.
    /// </summary>
    public class HtmlNodeCollection : Collection<HtmlNode>
    {

        private HtmlElement parent;

        /// <summary>
        /// Creates a new HtmlNodeCollection
        /// </summary>
        /// <param name="parent">the element that parents the nodes of this collection, null for a document</param>
        internal HtmlNodeCollection(HtmlElement parent)
        {
            this.parent = parent;
        }


        /// <summary>
        /// Adds a node to the collection and makes the collection's element its parent.
        /// </summary>
        protected override void InsertItem(int index, HtmlNode node)
        {
            node.Parent = parent;
            base.InsertItem(index, node);
        }
    }
}
