/*
 * Scales an image to fit inside a maximum width and height while keeping its aspect ratio, and
 * returns a new Bitmap that the caller must dispose.
 */
using System;
using System.Drawing;

namespace SyviVel.Classi
{
    public static class ImageHelper
    {
        public static Image ResizeImage(Image originalImage, int maxWidth, int maxHeight)
        {
            double ratioX = (double)maxWidth / originalImage.Width;
            double ratioY = (double)maxHeight / originalImage.Height;
            // The smaller ratio wins, so both sides fit: 800x600 into 400x400 gives ratios 0.5 and
            // 0.667, hence 400x300. Sizes are truncated, and smaller images are enlarged.
            double ratio = Math.Min(ratioX, ratioY);

            int newWidth = (int)(originalImage.Width*ratio);
            int newHeight = (int)(originalImage.Height*ratio);

            Bitmap resizedImage = new Bitmap(newWidth, newHeight);
            using (Graphics g = Graphics.FromImage(resizedImage))
            {
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                g.DrawImage(originalImage, 0, 0, newWidth, newHeight);
            }
            return resizedImage;
        }
    }
}
