/*
 * Event data for SaveToBmp that hands an array of bitmaps to the handler; the array is kept by
 * reference and is neither copied nor disposed here.
 */
using System;
using System.Drawing;

namespace Zenledor.Astd_TndDO
{
    public class TrendsViewSaveToBmpEventArgs : EventArgs
    {
        private Bitmap[] m_Bitmaps;

        public TrendsViewSaveToBmpEventArgs(Bitmap[] bitmaps)
        {
            m_Bitmaps = bitmaps;
        }
         
        public Bitmap[] Bitmaps
        {
            get { return m_Bitmaps; }
        }
    }
}
