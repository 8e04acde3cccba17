/*
 * Holds the user's wallpaper options as plain public fields. A new instance carries the defaults,
 * and SettingsPage builds a fresh one on every save.
 */
using System;

namespace TVWallpaper
{
    public class Settings
    {
        #region Variables

        public bool StartWithWindows;
        public bool FavoritesOnly;
        public Wallpaper.Style Style;
        public int Interval; // minutes, 0 for no rotation
        public string DefaultWallapaper;

        #endregion

        // The values LoadSettingsXML falls back to.
        public Settings()
        {
            StartWithWindows = false;
            FavoritesOnly = true;
            Style = Wallpaper.Style.Stretched;
            Interval = 0;
            DefaultWallapaper = "";
        }
    }
}
