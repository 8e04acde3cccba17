using System;

namespace TVWallpaper
{
    public class Ad
    {
        public string Title;
        public string Description;
        public string Link;
        // File name of the ad's picture in the data folder's Ads/Images.
        public string ImageLocation;

        public Ad(string title, string description, string link, string imageLocation)
        {
            Title = title;
            Description = description;
            Link = link;
            ImageLocation = imageLocation;
        }
    }
}
