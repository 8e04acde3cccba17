// Stand-in for the Facebook C# SDK's Graph API client (namespace Facebook), which no registry here
// serves: only the Post that TVWallpaper's CustomFBMessage calls. Nothing goes to the network: it
// prints what would be posted and answers with a made-up id.
using System;
using System.Collections.Generic;

namespace Facebook
{
    public class FacebookClient
    {
        private string accessToken;

        public FacebookClient(string accessToken)
        {
            this.accessToken = accessToken;
        }

        public string Post(string path, IDictionary<string, object> parameters)
        {
            Console.WriteLine("Facebook POST " + path + " (access_token " + accessToken + ")");
            foreach (KeyValuePair<string, object> p in parameters)
                Console.WriteLine("  " + p.Key + "=" + p.Value);
            return DateTime.Now.Ticks.ToString();
        }
    }
}
