/*
 * Tests the Facebook side of the program. FacebookLoginDialog must turn the browser's redirect
 * after login into a FacebookOAuthResult, and the Post button of CustomFBMessage must send a
 * non-empty message to the me/feed path. Private handlers and fields are reached by reflection.
 * The client writes each post to the console, and that output is what the post test checks.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TVWallpaper.Tests
{
    // Alone: it swaps Console.Out and closes the MessageBox it raises.
    [CollectionDefinition("Facebook", DisableParallelization = true)]
    public class FacebookCollection { }

    [Collection("Facebook")]
    public class FacebookTests
    {
        /// <summary>
        /// Binding flags for the private instance handler and field the tests reach.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// The success case carries the token in the fragment and the failure case carries the
        /// error in the query string, so both parts must be read; in the failure case each + must
        /// also become a space.
        /// </summary>
        [Theory]
        [InlineData("#access_token=TOKEN123&expires_in=0", true, "TOKEN123", null)]
        [InlineData("?error_reason=user_denied&error=access_denied&error_description=The+user+denied+your+request.", false, null, "The user denied your request.")]
        public void LoginRedirectSetsTheResult(string rest, bool success, string token, string description)
        {
            FacebookLoginDialog dialog = new FacebookLoginDialog("APP", "publish_stream");
            Uri url = new Uri("https://www.facebook.com/connect/login_success.html" + rest);
            // Calls the Navigated handler directly with the redirect URL, as the browser would
            // after login, so no page is loaded.
            typeof(FacebookLoginDialog).GetMethod("webBrowser1_Navigated", Private)
                .Invoke(dialog, new object[] { null, new WebBrowserNavigatedEventArgs(url) });

            Assert.NotNull(dialog.FacebookOAuthResult);
            Assert.Equal(success, dialog.FacebookOAuthResult.IsSuccess);
            Assert.Equal(token, dialog.FacebookOAuthResult.AccessToken);
            Assert.Equal(description, dialog.FacebookOAuthResult.ErrorDescription);
        }

        [Theory]
        [InlineData("Watching Harbor Lights tonight", true)]
        [InlineData("", false)]
        public void PostReachesTheClientOnlyWithAMessage(string text, bool posted)
        {
            CustomFBMessage form = new CustomFBMessage("TOKEN123");
            ((TextBox)typeof(CustomFBMessage).GetField("txtMessage", Private).GetValue(form)).Text = text;

            // Closes the MessageBox that answers the click.
            Timer closer = new Timer { Interval = 200 };
            // Each tick closes the first modal open form, so the reply to the click cannot block
            // the test.
            closer.Tick += (s, e) => { foreach (Form f in Application.OpenForms) if (f.Modal) { f.Close(); break; } };
            closer.Start();

            TextWriter stdout = Console.Out;
            StringWriter output = new StringWriter();
            // Redirecting Console.Out captures what the client prints, and the finally block
            // restores it even if the handler throws.
            Console.SetOut(output);
            try
            {
                typeof(CustomFBMessage).GetMethod("btnPost_Click", Private).Invoke(form, new object[] { null, EventArgs.Empty });
            }
            finally
            {
                Console.SetOut(stdout);
                closer.Dispose();
            }

            // me/feed and message= followed by the text appear only if the client's Post ran; with
            // an empty message, neither may appear.
            Assert.Equal(posted, output.ToString().Contains("me/feed"));
            Assert.Equal(posted, output.ToString().Contains("message=" + text));
        }
    }
}
