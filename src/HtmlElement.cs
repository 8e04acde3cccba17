using System;
using System.Linq;
using System.Text;

namespace TVWallpaper
{
    /// <summary>
    /// Represents an Html element ie: link, table, p
    /// </summary>
    public class HtmlElement : HtmlNode
    {

        private string name;
        private HtmlNodeCollection nodes;
        private HtmlAttributeCollection attributes;
        private bool terminated;
        private bool explicitlyTerminated;


        /// <summary>
        /// Create a new HtmlElement.
        /// </summary>
        /// <param name="name">The name of the element</param>
        public HtmlElement(string name)
        {
            nodes = new HtmlNodeCollection(this);
            attributes = new HtmlAttributeCollection(this);
            this.name = name;
        }


        /// <summary>
        /// Gets or sets the name of the element.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }


        /// <summary>
        /// Gets the child nodes
        /// </summary>
        public HtmlNodeCollection Nodes
        {
            get
            {
                if (this.IsText())
                {
                    throw new InvalidOperationException("An HtmlText nodes does not have child nodes");
                }

                return nodes;
            }
        }


        /// <summary>
        /// Gets the element's attributes
        /// </summary>
        public HtmlAttributeCollection Attributes
        {
            get { return attributes; }
        }


        /// <summary>
        /// Gets or ses a value indicating whether the Element is terminated.
        /// </summary>
        /// <remarks>An element is terminated if it is terminated via the standard 'closing' syntax, or
        /// it is explicitly ended.</remarks>
        internal bool IsTerminated
        {
            // Reports terminated only for childless elements; once children exist it is false
            // whatever the flags say. The setter changes only the closing-syntax flag.
            get { return (this.Nodes.Count == 0 && (terminated || explicitlyTerminated)); }
            set { terminated = value; }
        }


        /// <summary>
        /// Gets or ses a value indicating whether the Element is explicitly terminated.
        /// </summary>
        /// <remarks>An element is explicitly terminated if it is terminated via a '&lt;/>' indicator</remarks>
        /// <example>
        /// <foo/>
        /// </example>
        internal bool IsExplicitlyTerminated
        {
            // Unlike IsTerminated, this is not gated on the child count.
            get { return explicitlyTerminated; }
            set { explicitlyTerminated = value; }
        }


        /// <summary>
        /// Returns a string representation of the object.
        /// </summary>
        /// <returns>a string representation of the object.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Emits only the opening tag with its attributes, never children or a closing tag.
            sb.Append("<" + name);

            foreach (HtmlAttribute attr in attributes)
            {
                sb.Append(" " + attr.ToString());
            }

            sb.Append(">");

            return sb.ToString();
        }


        /// <summary>
        /// Returns the innerText of the element.
        /// </summary>
        public string Text
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                // Collects only direct text children; text inside nested elements is left out,
                // e.g. <p>a<b>c</b></p> gives "a".
                foreach (HtmlNode node in nodes)
                {
                    if (node is HtmlText)
                    {
                        sb.Append(((HtmlText)node).Text);
                    }
                }

                return sb.ToString();
            }
        }


        /// <summary>
        /// Returns the html, from this element down.
        /// </summary>
        public override string Html
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // The closing form depends on state, in priority order. Children give a full
                // open/close pair. Explicit termination gives an empty pair, e.g. <foo></foo>.
                // Plain termination gives <foo />. Otherwise only the opening tag is written.
                sb.Append("<" + name);

                foreach (HtmlAttribute attr in attributes)
                {
                    sb.Append(" " + attr.Html);
                }

                /* some elements do not contain child nodes ie: <tag />
                 * so we need to check if there are child nodes before
                 * rendering node data */

                if (nodes.Count > 0)
                {
                    sb.Append(">");

                    foreach (HtmlNode node in nodes)
                    {
                        // Each child renders its own subtree, so output recurses down the whole
                        // tree.
                        sb.Append(node.Html);
                    }

                    sb.Append("</" + name + ">");
                }
                else if (explicitlyTerminated)
                {
                    /* explicitly terminated elements */
                    sb.Append("></" + name + ">");
                }
                else if (terminated)
                {
                    /* terminated elements */
                    sb.Append(" />");
                }
                else
                {
                    /* unterminated/unclosed elements */
                    sb.Append(">");
                }
                                
                return sb.ToString();
            }
        }
    }
}
