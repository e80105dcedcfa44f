/*
 * Adds relative-band data on top of the band contract: relative properties, a tacho channel number
 * and tag, and a phase tag that RelBandData creates only in CreatePhaseTag.
 */
namespace Zenledor.Astd3DataFiles
{
    using System;
    using System.Runtime.InteropServices;
    using Zenledor.DomainObjects;

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("3EA52E42-5AE9-446a-BE67-4104AE2A193C")]
    public interface IRelBandASTD3Data : IBandASTD3Data, IParamASTD3Data
    {
        RelBandProperties RBProperties
        {
            get;
        }

        int TachoChannelNumber
        {
            get;
            set;
        }
        Tag TahcoParameterTag
        {
            get;
        }
        Tag PhaseTag
        {
            get;
        }
        Tag CreatePhaseTag();
    }
}
