/*
 * Orders ParamData objects by ascending DataSectionOffset for non-generic sorts; both arguments
 * must be ParamData or the casts throw.
 */
using System;
using System.Collections;

namespace Zenledor.Astd3DataFiles
{
	/// <summary>
	/// IComparer implementation for  ParamData type.
	/// </summary>
	internal class ParamDataComparer : IComparer
	{
		public int Compare(Object x, Object y)
		{
			uint	offset1 = ((ParamData)x).DataSectionOffset;
			uint	offset2 = ((ParamData)y).DataSectionOffset;

            // Compared, not subtracted: 12u - 40u would wrap to a large positive uint.
            if (offset1 > offset2)
            {
                return 1;
            }
            else if (offset1 < offset2)
            {
                return -1;
            }
            else
            {
                return 0;
            }
		}
	}
}
