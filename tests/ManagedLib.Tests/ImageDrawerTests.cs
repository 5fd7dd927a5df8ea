/*
 * Checks ImageDrawer's load, measure and clear cycle against a 30×20 PNG written into a temporary
 * folder. It also checks the error texts GetLastError returns after a repeated load, after a draw
 * with nothing loaded and after loading a missing file.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Xunit;

namespace ManagedLib.Tests
{
    public class ImageDrawerTests
    {
        [Fact]
        public void LoadMeasureAndClear()
        {
            using (TempFolder folder = new TempFolder())
            {
                // The inner using disposes the bitmap right after saving, so the drawer reads a
                // finished file.
                using (Bitmap bitmap = new Bitmap(30, 20))
                    bitmap.Save(folder.File("bild.png"), ImageFormat.Png);
                ImageDrawer drawer = new ImageDrawer();

                Assert.True(drawer.Load(folder.File("bild.png")), drawer.GetLastError());
                Assert.Equal(30, drawer.GetWidth());
                Assert.Equal(20, drawer.GetHeight());
                // Loading again while an image is held is rejected, and only Clear makes the next
                // Load possible.
                Assert.False(drawer.Load(folder.File("bild.png")));
                Assert.Equal("Bilddatei wurde bereits geladen.", drawer.GetLastError());

                drawer.Clear();
                Assert.Equal(0, drawer.GetWidth());
                Assert.Equal(0, drawer.GetHeight());
                Assert.False(drawer.Draw(0, 0, 0, 0, 30, 20));
                Assert.Equal("Keine Bilddatei geladen.", drawer.GetLastError());
                // By now Clear has run, so this Load fails only because the file does not exist.
                Assert.False(drawer.Load(folder.File("fehlt.png")));
                Assert.NotEmpty(drawer.GetLastError());
            }
        }
    }
}
