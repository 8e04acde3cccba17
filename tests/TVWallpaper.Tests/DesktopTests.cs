/*
 * Exercises Wallpaper.Set and Get end to end. Before each test, a 640 by 360 solid SteelBlue PNG
 * is written and the recording library is pointed at a fresh record file. Each test then inspects
 * the path Get returns, the BMP that path names, or the registry values Set wrote. xUnit creates a
 * new instance per test, so the constructor and Dispose wrap every test with its own clean record
 * and picture.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace TVWallpaper.Tests
{
    /// <summary>
    /// Wallpaper against stubs/libuser32.so (LD_LIBRARY_PATH=stubs), which records the wallpaper's
    /// path in the file USER32_WALLPAPER_FILE names.
    /// </summary>
    public class DesktopTests : IDisposable
    {
        private readonly string record = Path.Combine(Path.GetTempPath(), "desktop-tests-wallpaper.txt");
        private readonly string picture = Path.Combine(Path.GetTempPath(), "desktop-tests-picture.png");

        public DesktopTests()
        {
            Environment.SetEnvironmentVariable("USER32_WALLPAPER_FILE", record);
            // With the record deleted first, Get sees nothing stored until a test calls Set.
            File.Delete(record);
            using (Bitmap b = new Bitmap(640, 360))
            {
                using (Graphics g = Graphics.FromImage(b))
                    g.Clear(Color.SteelBlue);
                b.Save(picture, ImageFormat.Png);
            }
        }

        public void Dispose()
        {
            File.Delete(record);
            File.Delete(picture);
        }

        [Fact]
        public void SetThenGetGivesTheBmpCopy()
        {
            Wallpaper.Set(picture, Wallpaper.Style.Stretched, true);

            string path = Wallpaper.Get();
            // Set hands Windows its temp BMP copy rather than the source, so the returned path
            // must name that copy in the temp folder.
            Assert.NotEqual(picture, path);
            // GetTempPath ends with a separator and GetDirectoryName drops it, so one is appended
            // before comparing.
            Assert.Equal(Path.GetTempPath(), Path.GetDirectoryName(path) + Path.DirectorySeparatorChar);
            using (Image img = Image.FromFile(path))
            {
                Assert.Equal(ImageFormat.Bmp, img.RawFormat);
                Assert.Equal(new Size(640, 360), img.Size);
            }
        }

        [Fact]
        public void GetWithNothingRecordedIsEmpty()
        {
            // The constructor has just deleted the record, so no wallpaper has been recorded yet.
            Assert.Equal("", Wallpaper.Get());
        }

        /// <summary>
        /// A solid colour makes the mark detectable: the registered copy must match the picture
        /// pixel for pixel, and the unregistered copy must differ somewhere.
        /// </summary>
        [Fact]
        public void OnlyTheUnregisteredCopyBearsTheMark()
        {
            Wallpaper.Set(picture, Wallpaper.Style.Fill, true);
            Assert.Equal(0, ChangedPixels(Wallpaper.Get()));

            Wallpaper.Set(picture, Wallpaper.Style.Fill, false);
            Assert.NotEqual(0, ChangedPixels(Wallpaper.Get()));
        }

        /// <summary>
        /// Two of the five styles, checked against the strings Set writes under the current user's
        /// Control Panel\Desktop key.
        /// </summary>
        [Theory]
        [InlineData(Wallpaper.Style.Tiled, "0", "1")]
        [InlineData(Wallpaper.Style.Fill, "10", "0")]
        public void StyleIsWrittenForWindows(Wallpaper.Style style, string wallpaperStyle, string tileWallpaper)
        {
            Wallpaper.Set(picture, style, true);

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop"))
            {
                Assert.Equal(wallpaperStyle, key.GetValue("WallpaperStyle"));
                Assert.Equal(tileWallpaper, key.GetValue("TileWallpaper"));
            }
        }

        // Pixels of the BMP copy that differ from the picture's one colour.
        private static int ChangedPixels(string path)
        {
            // Visits every pixel, 230,400 of them for 640 by 360, and compares ARGB values,
            // because Color equality also compares names and a colour read back by GetPixel
            // carries no name.
            int changed = 0;
            using (Bitmap b = new Bitmap(path))
                for (int x = 0; x < b.Width; x++)
                    for (int y = 0; y < b.Height; y++)
                        if (b.GetPixel(x, y).ToArgb() != Color.SteelBlue.ToArgb())
                            changed++;
            return changed;
        }
    }
}
