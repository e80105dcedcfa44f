/*
 * Exposes one synchronous waveform dataset of the inspection file, looked up by id once at
 * construction. Its resolution falls back to a value derived from the maximum wave frequency, and
 * its samples are fetched from the dataset on each read.
 */
using Zenledor.AstdFilesCommon.Raw;
using Zenledor.DomainObjects;

using Zenledor.AstdFilesCommon.Astd2Inspection.Raw;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
	internal sealed class SynchroWaveData : ISynchroWaveData
	{
		IASTD2InspectionRaw m_Astd2InspectionRaw;
        ISyncDataSetRaw m_SincWaveDataSetRaw;
        uint m_SincDataID;
        float m_MaxWaveFreq;

        internal SynchroWaveData(IASTD2InspectionRaw astd2InspectionRaw, uint sincDataID, float MaxWaveFreq) 
        {
            m_Astd2InspectionRaw = astd2InspectionRaw;
            m_SincDataID = sincDataID;
            m_MaxWaveFreq = MaxWaveFreq;
            m_SincWaveDataSetRaw = m_Astd2InspectionRaw.SincWaveDataSet(m_SincDataID);
        }

        uint ISynchroWaveData.Resolution
        {
            get 
            {
                // A nonzero stored sample rate is used as is; otherwise the result is MaxWaveFreq
                // times 2.56, truncated, so 1000 gives 2560.
                return (0 == m_SincWaveDataSetRaw.SamplesRate ? (uint)(m_MaxWaveFreq * 2.56) : m_SincWaveDataSetRaw.SamplesRate);
            }
            set
            {
                throw new Astd2InspectionFileException("ErrorNotImplemented");
            }
        }

        uint[] ISynchroWaveData.Values
        {
            get 
            {
                uint[] data;
                // Each read calls the dataset's Data method again rather than keeping the array
                // here.
                m_SincWaveDataSetRaw.Data(out data);
                return data;
            }
            set 
            {
                throw new Astd2InspectionFileException("ErrorNotImplemented");
            }
        }
	}
}
