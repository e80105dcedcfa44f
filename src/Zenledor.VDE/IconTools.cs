/*
 * Builds new Icon objects by drawing source icons onto a fresh Bitmap and turning it back into an
 * icon through GetHicon, and adds resource icons to an ImageList keyed by resource name.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace Zenledor.VDE
{
    class IconTools
    {
        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr handle);
        /// <summary>
        /// Stacks the non-null icons in array order, each stretched to iconSize, so later icons
        /// paint over earlier ones; a null or empty array returns null.
        /// </summary>
        public static Icon CombineIcons(Icon[] icons, Size iconSize)
        {
            if (icons == null || icons.Length == 0)
                return null;
            Bitmap bm = new Bitmap(iconSize.Width, iconSize.Height);
            Graphics g = System.Drawing.Graphics.FromImage(bm);
            g.CompositingQuality = CompositingQuality.HighQuality;
            foreach (Icon icon in icons)
            {
                if (icon != null)
                    g.DrawImage(icon.ToBitmap(), new Rectangle(0, 0, iconSize.Width, iconSize.Height));
            }

            return Icon.FromHandle(bm.GetHicon());
        }

        public static Icon DisableIcon(Icon icon)
        {
            if (icon == null)
                return null;
            Bitmap bm = new Bitmap(icon.Size.Width, icon.Size.Height);
            Graphics g = System.Drawing.Graphics.FromImage(bm);
            g.CompositingQuality = CompositingQuality.HighQuality;
            // Draws the source grayed at the origin through ControlPaint, with black passed as the
            // background colour.
            ControlPaint.DrawImageDisabled(g, icon.ToBitmap(), 0, 0, Color.Black);

            IntPtr handle = bm.GetHicon();
            // Cloning gives the result its own icon data, so the temporary HICON can be destroyed
            // at once without invalidating the returned icon.
            Icon result = Icon.FromHandle(handle).Clone() as Icon;
            DestroyIcon(handle);
            return result;
        }

        public static Icon ColorIcon(Icon icon, float[][] newColorMatrix)
        {
            ColorMatrix matrix = new ColorMatrix(newColorMatrix);
            ImageAttributes attributes = new ImageAttributes();
            // With the colour key cleared, no colour is drawn as transparent; only the 5x5 matrix
            // changes the pixels.
            attributes.ClearColorKey();
            attributes.SetColorMatrix(matrix);

            if (icon == null)
                return null;
            Size iconSize = icon.Size;
            Bitmap bm = new Bitmap(icon.Size.Width, icon.Size.Height);
            Graphics g = System.Drawing.Graphics.FromImage(bm);
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.DrawImage(icon.ToBitmap(),
                new Rectangle(0, 0, iconSize.Width, iconSize.Height),
                0, 0, iconSize.Width, iconSize.Height, GraphicsUnit.Pixel, attributes);
            return Icon.FromHandle(bm.GetHicon());
        }
        public static Icon FulvousIcon(Icon icon)
        {
            // Each output R, G and B is the same weighted sum of the input channels plus that
            // channel's offset from the last row, and alpha passes through; a white pixel becomes
            // 0.8863, 0.7863, 0.6863.
            float[][] matrix = new float[][]{
                new float[] {0.2125f, 0.2125f, 0.2125f, 0, 0},
                new float[] {0.2577f, 0.2577f, 0.2577f, 0, 0},
                new float[] {0.0361f, 0.0361f, 0.0361f, 0, 0},
                new float[] {0,       0,       0,       1, 0},
                new float[] {0.38f, 0.28f, 0.18f, 0, 1} };
                

            return ColorIcon(icon, matrix);
        }

        public static void AddIconFromResources(ImageList imgList, string icoResName)
        {
            // The resource name is the image key, so an icon already present is not loaded again,
            // and a null from the loader adds nothing.
            if (!imgList.Images.ContainsKey(icoResName))
            {
                Icon img = ResourceLoaderGra.GetIcon(icoResName);
                if (img != null)
                    imgList.Images.Add(icoResName, img);
            }
        }

    }
}
