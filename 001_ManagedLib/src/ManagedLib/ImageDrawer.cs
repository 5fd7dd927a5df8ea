/*
 * Loads one image file and draws it, scaled, into a rectangle on a device context given as an
 * integer handle. Load works only once until Clear disposes the image; Draw and the size getters
 * then use it. Failed Load and Draw calls return false, keep the message for GetLastError and log
 * it.
 */
using System;
using System.Drawing;

namespace ManagedLib
{
    public class ImageDrawer
    {
        private string lastError = "";
        private Image image;

        public string GetLastError()
        {
            return lastError;
        }

        /// <summary>
        /// A refdc of 0 means no reference context is passed.
        /// </summary>
        internal static Graphics GetGrafics(int hdc, int refdc)
        {
            if (refdc == 0)
                return Graphics.FromHdc(new IntPtr(hdc));
            else
                return Graphics.FromHdc(new IntPtr(hdc), new IntPtr(refdc));
                
        }
        public bool Load(string imageFile)
        {
            try
            {
                // Each Load and Draw starts by clearing the previous error.
                lastError = "";

                // A second Load without Clear fails and keeps the image already loaded.
                if (image != null)
                    throw new Exception("Bilddatei wurde bereits geladen.");

                image = Image.FromFile(imageFile);
                return true;
            }
            catch (Exception ex)
            {
                lastError = ex.Message;
                Logger.WriteMessage("imagedrawer-load", lastError);
                return false;
            }
        }

        public void Clear()
        {
            if (image != null)
            {
                image.Dispose();
                image = null;
            }
        }

        public bool Draw(int hdc, int refdc, int x, int y, int width, int height)
        {
            try
            {
                lastError = "";

                if (image == null)
                    throw new Exception("Keine Bilddatei geladen.");

                using (Graphics gfx = GetGrafics(hdc, refdc))
                {
                    // The page unit is set to pixels, so x, y, width and height are in pixels, and
                    // the image is stretched to fill that rectangle.
                    gfx.PageUnit = GraphicsUnit.Pixel;
                    gfx.DrawImage(image, new Rectangle(x, y, width, height));
                }

                return true;
            }
            catch (Exception ex)
            {
                lastError = ex.Message;
                Logger.WriteMessage("imagedrawer-draw", lastError);
                return false;
            }
        }

        /// <summary>
        /// Returns 0 when no image is loaded, which is also what Clear leads to.
        /// </summary>
        public int GetWidth()
        {
            if (image != null)
                return image.Width;
            return 0;
        }

        public int GetHeight()
        {
            if (image != null)
                return image.Height;
            return 0;
        }
    }
}
