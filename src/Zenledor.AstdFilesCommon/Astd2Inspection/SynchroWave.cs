/*
 * Wraps one synchro wave of an inspection file as a read-only ISynchroWave. The constructor only
 * stores its four arguments, and nothing is read here: Data hands the raw-file reader, data
 * identifier and maximum frequency to a new SynchroWaveData.
 */
using Zenledor.AstdFilesCommon.Raw;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon.Astd2Inspection.Map;
using Zenledor.AstdFilesCommon.Astd2Inspection.Raw;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
	//-------------------------------------------------------------------------
	// class SynchroWave
	//
    internal sealed class SynchroWave : ISynchroWave
	{
		/// <summary>
		/// Kept only to pass on to SynchroWaveData; this class makes no calls on it.
		/// </summary>
		private IASTD2InspectionRaw	m_Astd2InspectionRaw;
		/// <summary>
		/// Returned as stored by TachoChannelNumber, with no range check.
		/// </summary>
		private	ushort				m_TachoChannelNum;
		/// <summary>
		/// Passed unchanged to SynchroWaveData together with m_MaxWaveFreq.
		/// </summary>
		private uint				m_SincDataID;
		private float				m_MaxWaveFreq;
		//---------------------------------------------------------------------

		internal SynchroWave(IASTD2InspectionRaw astd2InspectionRaw, ushort tachoChannelNum, uint sincDataID, float MaxWaveFreq)
		{
			m_Astd2InspectionRaw = astd2InspectionRaw;
			m_TachoChannelNum = tachoChannelNum;
			m_SincDataID = sincDataID;
			m_MaxWaveFreq = MaxWaveFreq;
		}
        //---------------------------------------------------------------------

        ushort ISynchroWave.TachoChannelNumber
		{
			get
			{
				return m_TachoChannelNum;
			}
			set
			{
                // Read-only view of file data; every setter throws.
                throw new Astd2InspectionFileException("ErrorNotImplemented");
			}
		}

		//---------------------------------------------------------------------

		ISynchroWaveData ISynchroWave.Data
		{
			get
			{
				// A new data object is built on each access from the stored identifier and
				// frequency.
				return new SynchroWaveData(m_Astd2InspectionRaw, m_SincDataID, m_MaxWaveFreq);
			}
		}

		
	}
}
