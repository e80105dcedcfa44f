/*
 * COM-visible contract for a float radius value paired with a flag marking it active or not.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.DeviceTrendView
{
    [ComVisible(true)]
    [Guid("BE7493C3-1F8D-499a-BC1A-7805DFB84B72")]
    public interface IDtvDispersionRadius
    {
        float Value
        {
            get;
            set;
        }


        bool Active
        {
            get;
            set;
        }
    }
}
