/*
 * Reads and sets the desktop wallpaper through user32's SystemParametersInfo. Set loads any
 * picture GDI+ can read, stamps a name mark on it when the caller is unregistered, and saves it as
 * one fixed BMP in the temp folder. It then writes the chosen style as two strings under the
 * current user's Control Panel\Desktop key, and only after that hands the BMP's path to Windows.
 * Get asks Windows for the path back, so after a Set it returns the temp BMP rather than the
 * source picture.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace TVWallpaper
{
    public class Wallpaper
    {
        #region Variables

        const int SPI_SETDESKWALLPAPER = 20;
        const int SPI_GETDESKWALLPAPER = 0x73;
        const int SPIF_UPDATEINIFILE = 0x01;
        const int SPIF_SENDWININICHANGE = 0x02;
        const int MAX_PATH = 260;

        /// <summary>
        /// Two overloads of the same entry point: a string passes a path in for setting, and a
        /// StringBuilder is filled by the call when reading a path out.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int SystemParametersInfo(int uAction, int uParam, StringBuilder lpvParam, int fuWinIni);

        /// <summary>
        /// In Set, each member maps to a pair of registry strings; a value outside these five
        /// writes neither and leaves the previous style in place.
        /// </summary>
        public enum Style
        {
            Tiled,
            Centered,
            Stretched,
            Fit,
            Fill
        }

        #endregion

        #region Main

        public static string Get()
        {
            // The builder's capacity is passed as the buffer size, so the call can write at most
            // MAX_PATH characters.
            StringBuilder wallpaper = new StringBuilder(MAX_PATH);
            SystemParametersInfo(SPI_GETDESKWALLPAPER, wallpaper.Capacity, wallpaper, 0);
            return wallpaper.ToString();
        }

        public static void Set(string path, Style style, bool registered)
        {
            // Older Windows only takes a BMP as wallpaper, so a BMP copy is set.
            string tempPath = Path.Combine(Path.GetTempPath(), "TVWallpaper.bmp");

            // Drawing and saving go through the Bitmap copy, which GDI+ makes in a 32-bit format
            // that Graphics.FromImage accepts even when the source is indexed-colour.
            using (Image img = Image.FromFile(path))
            using (Bitmap bmp = new Bitmap(img))
            {
                // The unregistered copy's mark: the program's name in the bottom right corner,
                // sized to the picture (a 24th of its height).
                if (!registered)
                {
                    // Example: a 360-pixel-high picture gives em = 15, so the text is 15 px high,
                    // sits 7.5 px in from the right and bottom edges, and its shadow is shifted
                    // 1.25 px.
                    float em = bmp.Height / 24f;
                    using (Graphics g = Graphics.FromImage(bmp))
                    using (Font font = new Font(FontFamily.GenericSansSerif, em, FontStyle.Bold, GraphicsUnit.Pixel))
                    {
                        string mark = "TV Wallpaper";
                        SizeF size = g.MeasureString(mark, font);
                        float x = bmp.Width - size.Width - em / 2;
                        float y = bmp.Height - size.Height - em / 2;
                        // The black copy is drawn first, shifted down and right by em/12, so the
                        // white copy drawn over it shows a drop shadow.
                        g.DrawString(mark, font, Brushes.Black, x + em / 12, y + em / 12);
                        g.DrawString(mark, font, Brushes.White, x, y);
                    }
                }

                // Every call overwrites the same temp BMP, and the usings release the source file
                // once it is saved.
                bmp.Save(tempPath, ImageFormat.Bmp);
            }

            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Control Panel\Desktop");
            // The registry is written before the wallpaper is set below, so Windows applies the
            // new picture with the new style.
            switch (style)
            {
                case Style.Tiled:
                    key.SetValue(@"WallpaperStyle", "0");
                    key.SetValue(@"TileWallpaper", "1");
                    break;
                case Style.Centered:
                    key.SetValue(@"WallpaperStyle", "0");
                    key.SetValue(@"TileWallpaper", "0");
                    break;
                case Style.Stretched:
                    key.SetValue(@"WallpaperStyle", "2");
                    key.SetValue(@"TileWallpaper", "0");
                    break;
                case Style.Fit:
                    key.SetValue(@"WallpaperStyle", "6");
                    key.SetValue(@"TileWallpaper", "0");
                    break;
                case Style.Fill:
                    key.SetValue(@"WallpaperStyle", "10");
                    key.SetValue(@"TileWallpaper", "0");
                    break;
            }
            key.Close();

            // UPDATEINIFILE stores the choice in the user profile and SENDWININICHANGE broadcasts
            // the change, so the desktop redraws at once.
            SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, tempPath, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE);
        }

        #endregion
    }
}
