/*
 * Builds a GDI+ Region covering every pixel of a bitmap except those of the key color (255, 0,
 * 255). If the top-left pixel is not the key color, the whole bounds rectangle is returned without
 * scanning. Otherwise each row is scanned, and each horizontal run of non-key pixels is added as a
 * one-pixel-high rectangle.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace Telerik.WebControls.Design.Panelbar
{
    internal class BitmapToRegion
    {
        /// <summary>
        /// Private, so the class is used only through its static method.
        /// </summary>
        private BitmapToRegion()
        {
        }

        public static Region Convert(Bitmap bitmap)
        {
            if (bitmap == null)
                throw new ArgumentNullException("Bitmap", "Bitmap cannot be null!");

            Color transparencyKey = Color.FromArgb(0xff, 0, 0xff);
            
            GraphicsUnit pxUnit = GraphicsUnit.Pixel;
            RectangleF boundsF = bitmap.GetBounds(ref pxUnit);
                
            int height = (int)boundsF.Height;
            int width = (int)boundsF.Width;

            // The region copies the path's data, so the path is released on both returns.
            using (GraphicsPath path = new GraphicsPath())
            {
                if (!bitmap.GetPixel(0, 0).Equals(transparencyKey))
                {
                    path.AddRectangle(new Rectangle(0, 0, width, height));
                    return new Region(path);
                }
            

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        if (!(bitmap.GetPixel(x, y) == transparencyKey))
                        {
                            int left = x;
                            // The loop leaves x on the key pixel that ends the run (or at width),
                            // and the for step moves past it; for a row K A A K B this adds a
                            // rectangle at x=1 of width 2 and one at x=4 of width 1.
                            while (x < width && bitmap.GetPixel(x, y) != transparencyKey)
                            {
                                x++;
                            }
                            path.AddRectangle(new Rectangle(left, y, x - left, 1));
                        }
                    }
                }
                return new Region(path);
            }
        }
    }
}
