using System;
using System.Collections.Generic;
using TvdbLib;
using TvdbLib.Data;

namespace TVWallpaper
{
    public class TVDBController
    {
        #region Variables

        private TvdbHandler handler;

        #endregion

        #region Main

        /// <summary>
        /// Makes the handler for the API key and reads TheTVDB's mirror list through it
        /// </summary>
        /// <returns>false when TheTVDB can't be reached with the key</returns>
        public bool TryInitializeAPI(string apiKey)
        {
            try
            {
                handler = new TvdbHandler(apiKey);
                return handler.GetMirrors().Count > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the series with all its banners (fan-art included)
        /// </summary>
        public TvdbSeries LoadSeries(int id)
        {
            return handler.GetSeries(id);
        }

        /// <summary>
        /// The series whose names contain the name (empty when nothing matches)
        /// </summary>
        public List<TvdbSearchResult> SearchSeries(string name)
        {
            return handler.SearchSeries(name);
        }

        #endregion
    }
}
