/*
 * COM-visible contract for a unit's name and id, plus get-only data range limits that callers edit
 * in place rather than replace.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.DeviceTrendView
{
    [ComVisible(true)]
    [Guid("9C092E10-17BC-4d5a-A6C9-7EFB396F0623")]
    public interface IDtvUnitDescriptor
    {
        string Name
        {
            get;
            set;
        }


        uint Id
        {
            get;
            set;
        }


        IDtvUnitDataRangeLimits DataRangeLimits
        {
            get;
        }
    }
}
