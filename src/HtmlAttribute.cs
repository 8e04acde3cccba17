using System;
using System.Linq;
using System.Text;

namespace TVWallpaper
{
    /// <summary>
    /// Represents an attribute of an Html element ie: href="..."
    /// </summary>
    public class HtmlAttribute
    {

        private string name;
        private string value;


        /// <summary>
        /// Create a new HtmlAttribute.
        /// </summary>
        /// <param name="name">The name of the attribute</param>
        /// <param name="value">The value of the attribute, or null if it has none ie: &lt;input disabled></param>
        public HtmlAttribute(string name, string value)
        {
            this.name = name;
            this.value = value;
        }


        /// <summary>
        /// Gets or sets the name of the attribute.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }


        /// <summary>
        /// Gets or sets the value of the attribute.
        /// </summary>
        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }


        /// <summary>
        /// Returns the html of the attribute ie: name="value"
        /// </summary>
        public string Html
        {
            get
            {
                if (value == null)
                {
                    return name;
                }

                /* a value holding double quotes is written in single quotes */
                string quote = value.Contains("\"") ? "'" : "\"";

                return name + "=" + quote + value + quote;
            }
        }


        /// <summary>
        /// Returns a string representation of the object.
        /// </summary>
        /// <returns>a string representation of the object.</returns>
        public override string ToString()
        {
            return this.Html;
        }
    }
}
