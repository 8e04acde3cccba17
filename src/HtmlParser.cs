using System;
using System.Linq;
using System.Text;
using System.IO;

namespace TVWallpaper
{
    /// <summary>
    /// Reads html into a tree of HtmlElements and HtmlTexts.
    /// </summary>
    public static class HtmlParser
    {

        /* elements that are never closed, so they hold no child nodes */
        private static readonly string[] voidTags = { "br", "img", "meta", "input", "link", "hr" };

        /* elements whose content is not html, so it is skipped */
        private static readonly string[] rawTextTags = { "script", "style" };


        /// <summary>
        /// Parses html from a stream
        /// </summary>
        /// <param name="stream">a stream to read html from</param>
        /// <returns>the top-level nodes</returns>
        public static HtmlNodeCollection Parse(Stream stream)
        {
            return Parse(new StreamReader(stream));
        }


        /// <summary>
        /// Parses html from a StreamReader
        /// </summary>
        /// <param name="reader">a StreamReader to read html from</param>
        /// <returns>the top-level nodes</returns>
        public static HtmlNodeCollection Parse(StreamReader reader)
        {
            string html = reader.ReadToEnd();
            HtmlNodeCollection nodes = new HtmlNodeCollection(null);

            // the open element new nodes go into, null at the top level
            HtmlElement current = null;
            int i = 0;

            while (i < html.Length)
            {
                if (string.CompareOrdinal(html, i, "<!--", 0, 4) == 0)
                {
                    /* comment */
                    i = SkipPast(html, i + 4, "-->");
                }
                else if (string.CompareOrdinal(html, i, "<!", 0, 2) == 0 || string.CompareOrdinal(html, i, "<?", 0, 2) == 0)
                {
                    /* doctype or processing instruction */
                    i = SkipPast(html, i + 2, ">");
                }
                else if (string.CompareOrdinal(html, i, "</", 0, 2) == 0)
                {
                    /* end tag: closes the nearest open element of its name, a stray one is ignored */
                    int end = SkipPast(html, i + 2, ">");
                    string name = html.Substring(i + 2, end - i - 2).TrimEnd('>').Trim().Split(' ', '\t', '\r', '\n')[0];

                    for (HtmlElement element = current; element != null; element = element.Parent)
                    {
                        if (string.Compare(name, element.Name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                        {
                            element.IsExplicitlyTerminated = true;
                            current = element.Parent;
                            break;
                        }
                    }

                    i = end;
                }
                else if (IsTagStart(html, i))
                {
                    bool selfClosing;
                    HtmlElement element = ReadTag(html, ref i, out selfClosing);
                    string name = element.Name.ToLower();

                    (current == null ? nodes : current.Nodes).Add(element);

                    if (selfClosing)
                    {
                        element.IsTerminated = true;
                    }
                    else if (rawTextTags.Contains(name))
                    {
                        int end = html.IndexOf("</" + name, i, StringComparison.OrdinalIgnoreCase);

                        if (end == -1)
                        {
                            i = html.Length;
                        }
                        else
                        {
                            element.IsExplicitlyTerminated = true;
                            i = SkipPast(html, end, ">");
                        }
                    }
                    else if (!voidTags.Contains(name))
                    {
                        current = element;
                    }
                }
                else
                {
                    /* text, up to the next tag */
                    int next = html.IndexOf('<', i + 1);

                    while (next != -1 && !IsMarkup(html, next))
                    {
                        next = html.IndexOf('<', next + 1);
                    }

                    if (next == -1)
                    {
                        next = html.Length;
                    }

                    (current == null ? nodes : current.Nodes).Add(new HtmlText(html.Substring(i, next - i)));
                    i = next;
                }
            }

            return nodes;
        }


        /// <summary>
        /// Reads a start tag and its attributes.
        /// </summary>
        /// <param name="html">the html</param>
        /// <param name="i">the position of the tag's '&lt;', moved past the tag's end</param>
        /// <param name="selfClosing">set if the tag ends with '/>'</param>
        /// <returns>the new element</returns>
        private static HtmlElement ReadTag(string html, ref int i, out bool selfClosing)
        {
            int j = i + 1;
            int start = j;

            while (j < html.Length && !char.IsWhiteSpace(html[j]) && html[j] != '>' && html[j] != '/')
            {
                j++;
            }

            HtmlElement element = new HtmlElement(html.Substring(start, j - start));
            selfClosing = false;

            while (j < html.Length)
            {
                if (html[j] == '>')
                {
                    j++;
                    break;
                }
                else if (html[j] == '/' && j + 1 < html.Length && html[j + 1] == '>')
                {
                    selfClosing = true;
                    j += 2;
                    break;
                }
                else if (char.IsWhiteSpace(html[j]) || html[j] == '/')
                {
                    j++;
                }
                else
                {
                    /* attribute: name, name=value, name="value" or name='value' */
                    start = j;
                    j++;

                    while (j < html.Length && !char.IsWhiteSpace(html[j]) && html[j] != '=' && html[j] != '>' && html[j] != '/')
                    {
                        j++;
                    }

                    string name = html.Substring(start, j - start);
                    string value = null;
                    int k = SkipWhiteSpace(html, j);

                    if (k < html.Length && html[k] == '=')
                    {
                        k = SkipWhiteSpace(html, k + 1);

                        if (k < html.Length && (html[k] == '"' || html[k] == '\''))
                        {
                            int end = html.IndexOf(html[k], k + 1);

                            if (end == -1)
                            {
                                end = html.Length;
                            }

                            value = html.Substring(k + 1, end - k - 1);
                            j = Math.Min(end + 1, html.Length);
                        }
                        else
                        {
                            start = k;

                            while (k < html.Length && !char.IsWhiteSpace(html[k]) && html[k] != '>')
                            {
                                k++;
                            }

                            value = html.Substring(start, k - start);
                            j = k;
                        }
                    }

                    element.Attributes.Add(new HtmlAttribute(name, value));
                }
            }

            i = j;
            return element;
        }


        /// <summary>
        /// Checks if a start tag begins at a position: '&lt;' then a letter.
        /// </summary>
        private static bool IsTagStart(string html, int i)
        {
            return html[i] == '<' && i + 1 < html.Length && char.IsLetter(html[i + 1]);
        }


        /// <summary>
        /// Checks if a tag, an end tag, a comment or a doctype begins at a position.
        /// </summary>
        private static bool IsMarkup(string html, int i)
        {
            return IsTagStart(html, i) || (i + 1 < html.Length && "/!?".IndexOf(html[i + 1]) != -1);
        }


        /// <summary>
        /// Gets the position after the next occurrence of a marker, or the end of the html.
        /// </summary>
        private static int SkipPast(string html, int i, string marker)
        {
            int found = html.IndexOf(marker, Math.Min(i, html.Length), StringComparison.Ordinal);

            return (found == -1) ? html.Length : found + marker.Length;
        }


        /// <summary>
        /// Gets the position of the next character that is not white space.
        /// </summary>
        private static int SkipWhiteSpace(string html, int i)
        {
            while (i < html.Length && char.IsWhiteSpace(html[i]))
            {
                i++;
            }

            return i;
        }
    }
}
