/*
 * Holds the 16x16 and 24x24 image lists of one toolbar. ToolBarTools reads this object from a
 * ToolStrip's Tag to choose the image size and to merge or remove images.
 */
using System.Windows.Forms;


namespace Zenledor.VDECommonGUI
{
    public class ToolBarIcons
    {
        private readonly ImageList m_Images16x16;
        private readonly ImageList m_Images24x24;

        public ToolBarIcons(ImageList images16x16, ImageList images24x24)
        {
            this.m_Images16x16 = images16x16;
            this.m_Images24x24 = images24x24;
        }

        public ImageList Images16X16
        {
            get { return m_Images16x16; }
        }

        public ImageList Images24X24
        {
            get { return m_Images24x24; }
        }
    }
}
