/*
 * COM-visible contract for one parameter's metadata: its tag, trend type, signal type, integer and
 * optional float ages, properties and region. FAges comes from CreateFAges; in ParamData it is
 * null until then.
 */
namespace Zenledor.Astd3DataFiles
{
    using System;
    using System.Runtime.InteropServices;
    using Zenledor.DomainObjects;
    using Zenledor.AstdFilesCommon;

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("B6172BCC-6330-417b-AEA1-AD456368ADC9")]
    public interface IParamASTD3Data
    {
        Tag ParamTag
        {
            get;
        }
        int TrendType
        {
            get;
            set;
        }
        IIntAges IAges
        {
            get;
        }
        IFloatAges FAges
        {
            get;
        }
        SignalTypes SignalType
        {
            get;
            set;
        }
        ParameterProperties PProperties
        {
            get;
        }
        ParamRegionProperties PRegion
        {
            get;
        }
        IFloatAges CreateFAges();
    }
}
