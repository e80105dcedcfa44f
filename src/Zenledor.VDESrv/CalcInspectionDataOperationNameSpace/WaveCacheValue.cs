/*
 * Holds calculated-parameter data together with its sample count. The count is read once, in the
 * constructor, by casting the data to IVdeChannelDataInit, and that cast throws if the object
 * lacks the interface.
 */
using VdeMathLib;

namespace Zenledor.VDESrv.CalcInspectionDataOperationNameSpace
{
    class WaveCacheValue
    {
        public uint SampleCount;
        public IVdeCalculatedParameters Data;

        public WaveCacheValue(IVdeCalculatedParameters data)
        {
            Data = data;
            SampleCount = ((IVdeChannelDataInit)data).SamplesCount;
        }
    }
}
