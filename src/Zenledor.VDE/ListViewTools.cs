using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// Drawing and ordering of the pages' lists of measurements.
    /// </summary>
    class ListViewTools
    {
        /// <summary>
        /// Turns the order of a sorted list round (the first column's order), keeping which items
        /// are selected and marking the column with the new order.
        /// </summary>
        public static void QuickChangeSort(ListView listView, bool ascending)
        {
            ListViewItem focused = listView.FocusedItem;
            ListViewItem[] items = new ListViewItem[listView.Items.Count];
            listView.Items.CopyTo(items, 0);
            bool[] selected = new bool[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                selected[i] = items[i].Selected;
            }

            listView.BeginUpdate();
            try
            {
                listView.Items.Clear();
                for (int i = items.Length - 1; i >= 0; i--)
                {
                    listView.Items.Add(items[i]);
                    items[i].Selected = selected[i];
                }
                if (focused != null)
                {
                    focused.Focused = true;
                    focused.EnsureVisible();
                }
            }
            finally
            {
                listView.EndUpdate();
            }
            if (listView.Columns.Count > 0)
            {
                ListViewHeaderImages.SetHeaderSortImage(listView, 0, ascending);
            }
        }

        /// <summary>
        /// Draws an item of an owner-drawn list: a selected item on the system highlight.
        /// </summary>
        public static void CustomDrawItem(object sender, DrawListViewItemEventArgs e)
        {
            CustomDrawItem(sender, e, SystemColors.Highlight);
        }

        /// <summary>
        /// Draws an item of an owner-drawn list: its image and text, a selected item on the colour
        /// given (the colour the viewer draws the active signal in).
        /// </summary>
        public static void CustomDrawItem(object sender, DrawListViewItemEventArgs e, Color selectedColor)
        {
            ListView listView = (ListView)sender;
            Rectangle bounds = e.Bounds;
            Color textColor = e.Item.ForeColor;
            if (e.Item.Selected)
            {
                using (Brush brush = new SolidBrush(selectedColor))
                {
                    e.Graphics.FillRectangle(brush, bounds);
                }
                textColor = SystemColors.HighlightText;
            }
            else
            {
                e.DrawBackground();
            }

            ImageList images = listView.SmallImageList;
            if (images != null)
            {
                Image image = null;
                if (!string.IsNullOrEmpty(e.Item.ImageKey) && images.Images.ContainsKey(e.Item.ImageKey))
                {
                    image = images.Images[e.Item.ImageKey];
                }
                else if (e.Item.ImageIndex >= 0 && e.Item.ImageIndex < images.Images.Count)
                {
                    image = images.Images[e.Item.ImageIndex];
                }
                if (image != null)
                {
                    e.Graphics.DrawImage(image, bounds.X, bounds.Y + (bounds.Height - images.ImageSize.Height) / 2);
                }
                bounds.X += images.ImageSize.Width + 2;
                bounds.Width -= images.ImageSize.Width + 2;
            }

            TextRenderer.DrawText(e.Graphics, e.Item.Text, e.Item.Font ?? listView.Font, bounds, textColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Marks an item that has a hint (a comment on the measurement) with a small triangle in
        /// its upper right corner.
        /// </summary>
        public static void DrawItemToolTipMarker(DrawListViewItemEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Item.ToolTipText))
            {
                return;
            }
            const int size = 5;
            Rectangle bounds = e.Bounds;
            Point[] triangle = new Point[]
            {
                new Point(bounds.Right - size, bounds.Top),
                new Point(bounds.Right, bounds.Top),
                new Point(bounds.Right, bounds.Top + size)
            };
            e.Graphics.FillPolygon(Brushes.Red, triangle);
        }
    }
}
