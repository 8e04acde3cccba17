using System;
using System.Collections.Generic;

namespace TVWallpaper
{
    public class ListingsDay
    {
        #region Variables

        public DateTime Date;

        // the ShareTV pages of the shows airing that day
        public List<string> listingShows = new List<string>();

        // the TheTVDB ids of those shows, at the same index; "" until known
        public List<string> listingShowsIDs = new List<string>();

        #endregion

        #region Main

        public void SetDate(DateTime date)
        {
            Date = date;
        }

        #endregion
    }
}
