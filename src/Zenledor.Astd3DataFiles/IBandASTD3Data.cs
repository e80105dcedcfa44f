/*
 * Extends the parameter contract with band properties; BandData implements it by casting its
 * stored properties object.
 */
namespace Zenledor.Astd3DataFiles
{
    using System;
    using System.Runtime.InteropServices;
    using Zenledor.DomainObjects;

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("3EA2B494-FE88-4793-B4E9-B6A661D7130F")]
    public interface IBandASTD3Data : IParamASTD3Data
    {
        BandProperties BProperties
        {
            get;
        }
    }
}
