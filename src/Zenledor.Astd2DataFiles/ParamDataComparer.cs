/*
 * Orders ParamData objects by the file position of their data block, lowest first.
 */
using System.Collections.Generic;
using System.Collections;

namespace Zenledor.Astd2DataFiles
{
    class ParamDataComparer : IComparer
    {
        #region IComparer Members

        /// <summary>
        /// Compares the longs directly instead of subtracting them, which could overflow an int
        /// result.
        /// </summary>
        public int Compare(object x, object y)
        {
            long valX = ((ParamData)x).DataSectionPosition;
            long valY = ((ParamData)y).DataSectionPosition;
            if (valX > valY)
            {
                return 1;
            }
            if (valX < valY)
            {
                return -1;
            }
            return 0;
        }

        #endregion
    }
}
