// Stand-in for the Facebook C# SDK's login result (namespace Facebook), which no registry here
// serves: only what TVWallpaper's FacebookLoginDialog and MainForm.PostOnFacebook use. It reads the
// OAuth redirect URL: a fragment with access_token on success, or error and error_description.
using System;
using System.Collections.Generic;

namespace Facebook
{
    public class FacebookOAuthResult
    {
        public bool IsSuccess;
        public string AccessToken;
        public string ErrorDescription;

        public static FacebookOAuthResult Parse(Uri url)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string part in (url.Query.TrimStart('?') + "&" + url.Fragment.TrimStart('#')).Split('&'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0)
                    values[part.Substring(0, eq)] = Uri.UnescapeDataString(part.Substring(eq + 1).Replace('+', ' '));
            }

            FacebookOAuthResult result = new FacebookOAuthResult();
            result.IsSuccess = values.TryGetValue("access_token", out result.AccessToken);
            if (!result.IsSuccess)
                values.TryGetValue("error_description", out result.ErrorDescription);
            return result;
        }
    }
}
