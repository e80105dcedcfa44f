/*
 * Applies the current ToolBarSettings to ToolStrips, and merges and unmerges toolbars.
 * SetupToolbar takes the ToolBarIcons from the strip's Tag and picks an image list by icon size.
 * It then sets each button-like item's display style, text position and width for the text mode.
 * MergeToolStrips sets up both strips, merges them through ToolStripManager, and copies missing
 * images so merged items find their keys in the destination lists. UnmergeToolStrips reverts the
 * merge and removes those keys again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Zenledor.VDECommonGUI
{
    public class ToolBarTools
    {
        /// <summary>
        /// The text modes of ToolBarSettings.ShowText.
        /// </summary>
        public static class TextShowing
        {
            /// <summary>
            /// Text modes: Hide (0) shows icons only, UnderIcon (1) puts text below the icon,
            /// OnRight (2) puts text to the right.
            /// </summary>
            public const int Hide = ToolBarSettings.SHOW_ICON;
            public const int UnderIcon = ToolBarSettings.SHOW_TEXT_ICON;
            public const int OnRight = ToolBarSettings.SHOW_TEXT;
        }

        public static void SetupToolbar(ToolStrip toolStrip, int buttonTextWidth)
        {
            SetupToolbar(toolStrip, buttonTextWidth, false);
        }

        /// <summary>
        /// In UnderIcon mode, a buttonTextWidth above 0 gives every button that fixed width, and -1
        /// makes all ToolStripButtons as wide as the widest one. Other values leave the buttons
        /// autosized. When resizeIcons is true, ImageScalingSize is also set to the chosen icon
        /// size.
        /// </summary>
        public static void SetupToolbar(ToolStrip toolStrip, int buttonTextWidth, bool resizeIcons)
        {
            ToolBarSettings settings = ToolBarSettings.Current;

            toolStrip.ShowItemToolTips = true;

            ToolBarIcons icons = toolStrip.Tag as ToolBarIcons;
            ImageList images16x16 = null;
            ImageList images24x24 = null;
            if (icons != null)
            {
                images16x16 = icons.Images16X16;
                images24x24 = icons.Images24X24;
            }

            if (settings.SmallIcons)
            {
                if (images16x16 != null)
                {
                    // Clearing the list first makes the assignment a change even when the same
                    // list was already set.
                    toolStrip.ImageList = null;
                    toolStrip.ImageList = images16x16;
                }
                if (resizeIcons)
                {
                    toolStrip.ImageScalingSize = new Size(16, 16);
                }
            }
            else
            {
                if (images24x24 != null)
                {
                    toolStrip.ImageList = null;
                    toolStrip.ImageList = images24x24;
                }
                if (resizeIcons)
                {
                    toolStrip.ImageScalingSize = new Size(24, 24);
                }
            }

            int maxButtonWidth = 0;
            foreach(ToolStripItem item in toolStrip.Items)
            {
                if ((item is ToolStripButton) ||
                    (item is ToolStripDropDownButton) ||
                    (item is ToolStripSplitButton))
                {
                    // AutoSize is switched on before the style changes, so a width set in an
                    // earlier call does not carry over.
                    item.AutoSize = true;
                    item.DisplayStyle = ToolStripItemDisplayStyle.None;
                    // Mode 0 shows the image only, and modes 1 and 2 show image and text. Mode 2
                    // puts the text to the right of the image, and every other mode puts it below.
                    if (settings.ShowText != 0)
                        item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    else
                        item.DisplayStyle = ToolStripItemDisplayStyle.Image;
                    if (settings.ShowText == 2)
                        item.TextImageRelation = TextImageRelation.ImageBeforeText;
                    else
                        item.TextImageRelation = TextImageRelation.ImageAboveText;
                    if (settings.ShowText == 1)
                    {
                        if (buttonTextWidth > 0)
                        {
                            item.AutoSize = false;
                            item.Width = buttonTextWidth;
                        }
                        else if (buttonTextWidth == -1)
                        {
                            // Keeps the largest width found so far, for the equalizing pass below.
                            maxButtonWidth = Math.Max(item.Width, maxButtonWidth);
                        }
                    }
                }
            }

            // The second pass sets the width only on ToolStripButton items; drop-down and split
            // buttons stay autosized. For example, widths 50, 64 and 58 give every button 64.
            if (settings.ShowText == 1 && buttonTextWidth == -1)
            {
                foreach (ToolStripItem item in toolStrip.Items)
                {
                    if (item is ToolStripButton)
                    {
                        item.AutoSize = false;
                        item.Width = maxButtonWidth;
                    }
                }
            }
        }

        public static void MergeToolStrips(ToolStrip srcToolbar, ToolStrip dstToolbar)
        {
            srcToolbar.AllowMerge = true;
            // The source strip is hidden because its items are shown in the destination strip
            // after the merge.
            srcToolbar.Visible = false;

            // A width of 0 leaves both strips' buttons autosized under the current settings before
            // their items are combined.
            SetupToolbar(srcToolbar, 0);
            SetupToolbar(dstToolbar, 0);

            // If the merge fails, the image lists are left unchanged.
            if (!ToolStripManager.Merge(srcToolbar, dstToolbar)) 
                return;

            System.Windows.Forms.ImageList.ImageCollection dstImages;
            System.Windows.Forms.ImageList.ImageCollection srcImages;

            // After a successful merge, both strips' Tags must hold ToolBarIcons with both image
            // lists set.
            dstImages = (dstToolbar.Tag as ToolBarIcons).Images16X16.Images;
            srcImages = (srcToolbar.Tag as ToolBarIcons).Images16X16.Images;

            foreach(string key in srcImages.Keys)
            {
                // A key already in the destination keeps the destination's image; only missing
                // keys are copied.
                if(!dstImages.ContainsKey(key))
                    dstImages.Add(key, srcImages[key]);
            }
            dstImages = (dstToolbar.Tag as ToolBarIcons).Images24X24.Images;
            srcImages = (srcToolbar.Tag as ToolBarIcons).Images24X24.Images;

            foreach(string key in srcImages.Keys)
            {
                if(!dstImages.ContainsKey(key))
                    dstImages.Add(key, srcImages[key]);
            }
        }

        public static void UnmergeToolStrips(ToolStrip srcToolbar, ToolStrip dstToolbar)
        {
            // RevertMerge takes the target strip first and the source strip second.
            if (!ToolStripManager.RevertMerge(dstToolbar, srcToolbar)) 
                return;

            System.Windows.Forms.ImageList.ImageCollection dstImages;
            System.Windows.Forms.ImageList.ImageCollection srcImages;

            dstImages = (dstToolbar.Tag as ToolBarIcons).Images16X16.Images;
            srcImages = (srcToolbar.Tag as ToolBarIcons).Images16X16.Images;

            foreach(string key in srcImages.Keys)
            {
                // Removes each destination image whose key also appears in the source list, for
                // both sizes.
                if(dstImages.ContainsKey(key))
                    dstImages.RemoveByKey(key);
            }
            dstImages = (dstToolbar.Tag as ToolBarIcons).Images24X24.Images;
            srcImages = (srcToolbar.Tag as ToolBarIcons).Images24X24.Images;

            foreach(string key in srcImages.Keys)
            {
                if(dstImages.ContainsKey(key))
                    dstImages.RemoveByKey(key);
            }
        }

    }
}
