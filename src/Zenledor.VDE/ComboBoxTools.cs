/*
 * Draws one owner-drawn combo box item as an icon at its left edge, shrunk to at most the item
 * height, followed by the item text and the focus rectangle.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Zenledor.VDE
{
    class ComboBoxTools
    {
        public static void ComboBoxDrawItemWithIcon(object sender, DrawItemEventArgs e, Icon ico)
        {
            e.DrawBackground();


            if (e.Index < 0)
                return;

            ComboBox combo = sender as ComboBox;
            int iconSize = ico.Width;
            if (iconSize > combo.ItemHeight)
                iconSize = combo.ItemHeight;
            int TopOffset;

            Rectangle Bounds = e.Bounds;
            // Vertical centring: bounds height 20 and icon 16 give offset 2; a negative offset is
            // clamped to 0.
            TopOffset = (Bounds.Height - iconSize) / 2;
            if (TopOffset < 0)
                TopOffset = 0;

            e.Graphics.DrawIcon(ico, new Rectangle(e.Bounds.X, e.Bounds.Y + TopOffset, iconSize, iconSize));


            Rectangle r = e.Bounds;
            // Shifting right by the icon width and then clipping to the item makes the text start
            // after the icon and still end at the item's right edge.
            r.Offset(iconSize, 0);
            r.Intersect(e.Bounds);

            String text = combo.GetItemText(combo.Items[e.Index]);
            TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter;
            TextRenderer.DrawText(e.Graphics, text, e.Font, r, e.ForeColor, flags);

            e.DrawFocusRectangle();

        }
    }
}
