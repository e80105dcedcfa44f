/*
 * Band contract plus a list of relative band entries; callers grow it through
 * AddNewRelBandProperties, and Bands returns them as an array.
 */
namespace Zenledor.Astd3DataFiles
{
    using System;
    using System.Runtime.InteropServices;
    using Zenledor.AstdFilesCommon;

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("245F9A18-935F-4711-B4AE-21002941653F")]
    public interface IRemainBandASTD3Data : IBandASTD3Data, IParamASTD3Data
    {
        IRelativeBandProperties[] Bands
        {
            get;
        }
        IRelativeBandProperties AddNewRelBandProperties();
    }
}
