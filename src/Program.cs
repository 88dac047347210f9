/*
 * A standalone utility that scales a logo PNG into a 256 by 256 PNG icon.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

class Program
{
    static void Main()
    {
        // Both paths are relative to the current working directory, and FromFile throws if the
        // source file is missing.
        string imagePath = @"Resources\heteroptera Logo s.png";
        string outputPath = @"icon.png";
        int size = 256;

        using (Image image = Image.FromFile(imagePath))
        using (Bitmap newImage = new Bitmap(size, size))
        {
            using (Graphics graphics = Graphics.FromImage(newImage))
            {
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;

                // The target is square, so a non-square source is stretched rather than kept at
                // its aspect ratio.
                graphics.DrawImage(image, 0, 0, size, size);
            }
            newImage.Save(outputPath, ImageFormat.Png);
        }
    }
}
