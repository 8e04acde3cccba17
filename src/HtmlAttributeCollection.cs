using System;
using System.Collections.Generic;
using System.Linq;

namespace TVWallpaper
{
    /// <summary>
    /// A collection of HtmlAttributes
    /// </summary>
    public class HtmlAttributeCollection : List<HtmlAttribute>
    {

        /// <summary>
        /// Back-reference to the owning element. It is set once, by an internal constructor, so
        /// only this library creates collections.
        /// </summary>
        private HtmlElement element;

        /// <summary>
        /// Creates a new HtmlAttributeCollection
        /// </summary>
        /// <param name="element">the element that parents this attribute collection</param>
        internal HtmlAttributeCollection(HtmlElement element)
        {
            this.element = element;
        }



        /// <summary>
        /// Checks if an attribute exists in the collection
        /// </summary>
        /// <param name="name">the name of the attribute</param>
        /// <returns>true of the collection contains the attribute, false if not</returns>
        public bool Contains(string name)
        {
            // Matches by name, unlike the inherited Contains, which compares HtmlAttribute
            // instances.
            return this.IndexOf(name) > -1;
        }


        /// <summary>
        /// Attemps to find an attribute with the specified name in the collection.
        /// </summary>
        /// <param name="name">the name of the attribute</param>
        /// <returns>the index of the attribute if it is in the collection, -1 if it is not</returns>
        public int IndexOf(string name)
        {
            for (int i = 0; i < this.Count; i++)
            {
                // Names compare case-insensitively using the invariant culture, so "HREF" finds
                // "href". With duplicate names, the first match wins.
                if (string.Compare(name, this[i].Name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    return i;
                }
            }

            return -1;
        }


        /// <summary>
        /// Attempts to retrive an attribute from the collection.
        /// </summary>
        /// <param name="name">the name of the attribute</param>
        /// <returns>an HtmlAttribute if the attribute exists in the collection, or null</returns>
        public HtmlAttribute this[string name]
        {
            get
            {
                int i = this.IndexOf(name);

                // A missing name yields null instead of an exception, so callers must check the
                // result.
                if (i > -1)
                {
                    return this[i];
                }

                return null;
            }
        }


        /// <summary>
        /// Gets the element that contains this attributcollection
        /// </summary>
        public HtmlElement HtmlElement
        {
            get { return element; }
        }

        
    }
}
