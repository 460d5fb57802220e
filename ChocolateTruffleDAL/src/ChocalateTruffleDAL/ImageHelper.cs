/*
 * Resizes encoded image bytes to exactly the requested width and height with System.Drawing and
 * returns them as JPEG bytes. The image is stretched to fill the target without keeping its aspect
 * ratio, so an 800 by 600 image resized to 400 by 400 is squeezed more in width than in height.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace ChocalateTruffleDAL
{
    public static class ImageHelper
    {
        public static byte[] ResizeImage(byte[] imageBytes, int width, int height)
        {
            using (MemoryStream ms = new MemoryStream(imageBytes))
            {
                using (Image original = Image.FromStream(ms))
                {
                    using (Bitmap resized = new Bitmap(width, height))
                    {
                        using (Graphics graphics = Graphics.FromImage(resized))
                        {
                            graphics.DrawImage(original, 0, 0, width, height);
                        }

                        using (MemoryStream outputStream = new MemoryStream())
                        {
                            resized.Save(outputStream, ImageFormat.Jpeg);
                            return outputStream.ToArray();
                        }
                    }
                }
            }
        }
    }
}
