/*
 * Tests the program's HTML reader and the two ShareTV readers built on it. HtmlParserTests feed
 * markup through HtmlDocument.Create and compare the Html it writes back, which shows how tags,
 * attributes, void and raw-text elements and broken input are rebuilt. ListingsTests read a show
 * page and the week's listings from sharetv.org. They also check that an unreachable site leaves
 * the week empty and Worked false.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Xunit;

namespace TVWallpaper.Tests
{
    public class HtmlParserTests
    {
        private static HtmlDocument Read(string html)
        {
            // The markup is wrapped in a UTF-8 stream because Create takes a StreamReader, not a
            // string.
            return HtmlDocument.Create(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(html))));
        }

        /// <summary>
        /// Each case pairs input markup with the Html written back: unquoted values gain double
        /// quotes, single quotes stay, an end tag is written with its start tag's spelling, and
        /// ignored parts vanish.
        /// </summary>
        [Theory]
        // nesting and end tags give the markup back
        [InlineData("<div id=\"m\"><p class=\"a\">x<b>y</b></p>\n</div>", "<div id=\"m\"><p class=\"a\">x<b>y</b></p>\n</div>")]
        // attributes: bare, single-quoted, without a value
        [InlineData("<a href=/shows/x title='say \"hi\"' hidden>T</a>", "<a href=\"/shows/x\" title='say \"hi\"' hidden>T</a>")]
        // self-closing, and an element closed by its end tag
        [InlineData("<x/><p></p>", "<x /><p></p>")]
        // void tags hold no children
        [InlineData("<br>a<IMG src=i.png>b<hr>c", "<br>a<IMG src=\"i.png\">b<hr>c")]
        // a stray end tag is ignored; an end tag closes what it matches up the stack
        [InlineData("<div><p>a</span></DIV>b", "<div><p>a</p></div>b")]
        // doctype, comments and the content of script and style give no nodes
        [InlineData("<!DOCTYPE html><!-- <h1>no</h1> --><script>if (a<b) x=\"</p>\";</script><style>p{}</style><h1>T</h1>", "<script></script><style></style><h1>T</h1>")]
        public void ParsesTheTree(string html, string expected)
        {
            Assert.Equal(expected, Read(html).Html);
        }

        [Fact]
        public void ElementsHoldTheirChildrenAndAttributes()
        {
            // The & in the value stays literal, and the upper-case HREF is still found under href.
            HtmlDocument doc = Read("<ul><li><a HREF=\"u?a=1&id=2\">TheTVDB</a> <b>x</b></ul>");
            HtmlElement ul = (HtmlElement)doc.Nodes.Single();
            HtmlElement li = (HtmlElement)ul.Nodes.Single();
            HtmlElement a = (HtmlElement)li.Nodes[0];

            // Three nodes: the link, the space between, and b; the li has no end tag and is closed
            // by </ul>.
            Assert.Equal(3, li.Nodes.Count);
            Assert.Same(li, a.Parent);
            Assert.Equal("u?a=1&id=2", a.Attributes["href"].Value);
            Assert.Equal("TheTVDB", a.Text);
            Assert.True(li.Nodes[1].IsText());
        }

        /// <summary>
        /// Broken markup: an unclosed tag is closed at the end, an open quote runs to the end of
        /// input, a stray end tag or unfinished comment drops out, script text is discarded, and y=
        /// with nothing after it gets an empty quoted value.
        /// </summary>
        [Theory]
        [InlineData("a < b <", "a < b <")]
        [InlineData("<p a=\"x>b", "<p a=\"x>b\">")]
        [InlineData("<div", "<div>")]
        [InlineData("</ <!-- x", "")]
        [InlineData("<script>x", "<script>")]
        [InlineData("</p><p =x/ y=>", "<p =x y=\"\">")]
        public void UntidyInputDoesNotThrow(string html, string expected)
        {
            Assert.Equal(expected, Read(html).Html);
        }
    }

    /// <summary>
    /// Shares the StandIns collection with MainFormTests, so tests that change the sites or the
    /// process-wide proxy never run at the same time.
    /// </summary>
    [Collection("StandIns")]
    public class ListingsTests
    {
        [Fact]
        public void ShareTVParserReadsAShowPage()
        {
            ShareTVParser p = new ShareTVParser();
            p.Parse("http://sharetv.org/shows/harbor-lights");

            Assert.True(p.Worked);
            Assert.Equal("Harbor Lights", p.ShowName);
            Assert.Equal("http://thetvdb.com/?tab=series&id=80001&lid=7", p.TvdbURL);
        }

        [Fact]
        public void ListingsParserReadsTheWeek()
        {
            ShareTVListingsParser p = new ShareTVListingsParser();
            p.Parse();

            Assert.True(p.Worked);
            // Seven days starting today, each compared by date alone without its time of day.
            Assert.Equal(Enumerable.Range(0, 7).Select(i => DateTime.Today.AddDays(i)), p.days.Select(d => d.Date));
            Assert.Equal(new[] { "harbor-lights", "copper-ridge", "midnight-kitchen" }.Select(s => "http://sharetv.org/shows/" + s), p.days[0].listingShows);
            foreach (ListingsDay day in p.days)
            {
                Assert.NotEmpty(day.listingShows);
                // The id list runs parallel to the show links, with one blank entry per show.
                Assert.Equal(day.listingShows.Select(s => ""), day.listingShowsIDs);
                Assert.All(day.listingShows, s => Assert.StartsWith("http://sharetv.org/shows/", s));
            }
        }

        [Fact]
        public void ListingsParserFailsWhenShareTVCannotBeReached()
        {
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // Every request goes through a proxy at an unused local port, so sharetv.org cannot be
            // reached.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", 1);
            try
            {
                ShareTVListingsParser p = new ShareTVListingsParser();
                p.Parse();

                Assert.False(p.Worked);
                Assert.Empty(p.days);
            }
            finally
            {
                // The default proxy is process-wide, so it is restored even when an assert fails.
                WebRequest.DefaultWebProxy = proxy;
            }
        }
    }
}
