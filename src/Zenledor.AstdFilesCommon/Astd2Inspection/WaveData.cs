/*
 * Turns the stored samples of one waveform into words or calibrated floats. The constructor looks
 * up the waveform's data set by its id. The coefficients come from that data set from version 7 on
 * and from the waveform record before that. Float output is taken straight from the data set when
 * it holds floats; otherwise each word is scaled by a rule that depends on the file version. Every
 * setter throws, so values can only be read.
 */
using System;
using Zenledor.AstdFilesCommon.Raw;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon.Astd2Inspection.Map;
using Zenledor.AstdFilesCommon.Astd2Inspection.Raw;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
	//-------------------------------------------------------------------------
	// class WaveData
	//
	internal sealed class WaveData : IWaveData
    {
        private IASTD2InspectionRaw m_Astd2InspectionRaw;
        /// <summary>
        /// Supplies the integer range used to scale words in files below version 4.
        /// </summary>
        private IVibroChannelMap m_VibroChannelMap;
        private IWaveRaw m_WaveRaw;
        private IDataSetRaw m_WaveDataSetRaw;
        //---------------------------------------------------------------------

        internal WaveData(IASTD2InspectionRaw astd2InspectionRaw, IVibroChannelMap vibroChannelMap, IWaveRaw waveRaw)
        {
            m_Astd2InspectionRaw = astd2InspectionRaw;
            m_VibroChannelMap = vibroChannelMap;
            m_WaveRaw = waveRaw;
            // The data set is resolved once here, and every later read uses this same record.
            m_WaveDataSetRaw = m_Astd2InspectionRaw.WaveDataSet(m_WaveRaw.DataSetID);
        }
		//---------------------------------------------------------------------

        private float CoeffA()
        {
            if (m_Astd2InspectionRaw.Version > 6)
                return m_WaveDataSetRaw.CoeffA;
            return m_WaveRaw.CoeffA;
        }
        //---------------------------------------------------------------------

        private float CoeffB()
        {
            if (m_Astd2InspectionRaw.Version > 6)
                return m_WaveDataSetRaw.CoeffB;
            return m_WaveRaw.CoeffB;
        }
		//---------------------------------------------------------------------

		float IWaveData.A
		{
			get
			{
                return CoeffA();
			}
			set
			{
                throw new Astd2InspectionFileException("ErrorNotImplemented");
			}
		}
		//---------------------------------------------------------------------

		float IWaveData.B
		{
			get
			{
                return CoeffB();
			}
			set
			{
                throw new Astd2InspectionFileException("ErrorNotImplemented");
			}
		}
		//---------------------------------------------------------------------
		
		float[] IWaveData.AsFloat
		{
            get
            {
                float[] value;
                ushort[] ushortData;
                // A float data set (only from version 7 on) already holds the values.
                if (m_WaveDataSetRaw.DataFormat == 1)
                {
                    m_WaveDataSetRaw.Data(out value);
                    return value;
                }
                m_WaveDataSetRaw.Data(out ushortData);

                value = new float[ushortData.Length];

                for (uint i=0; i<ushortData.Length; i++)
                {
                    if (m_Astd2InspectionRaw.Version < 4)
                    {
                        // Below version 4 a word is mapped linearly from the channel's
                        // MinInt..MaxInt onto MinValueConf..MaxValueConf. For example, a range of
                        // 0..100, a word of 50 and a target of -1..1 give -1 + 0.5 * 2 = 0.
                        value[i] = m_WaveRaw.MinValueConf + ((float)(ushortData[i] - m_VibroChannelMap.MinInt) / (float)(m_VibroChannelMap.MaxInt - m_VibroChannelMap.MinInt) * (m_WaveRaw.MaxValueConf-m_WaveRaw.MinValueConf));
                    }
                    else
					{
						// From version 4 on the value is word * A + B; for example, word 10 with A
						// 0.5 and B 1 gives 6.
						value[i] = ushortData[i]*CoeffA() + CoeffB();

					}

                }
                return value;
            }
			set
			{
                throw new Astd2InspectionFileException("ErrorNotImplemented");
			}
		}
		//---------------------------------------------------------------------
		
		ushort[] IWaveData.AsWord
		{
            get
            {
                // Float data sets exist only from version 7, so the check is limited to those
                // versions.
                if (m_Astd2InspectionRaw.Version > 6)
                {
                    if (m_WaveDataSetRaw.DataFormat == 1)
                    {
                        // Currently we aren't supporting float to word conversion.
                        throw new Astd2InspectionFileException("ErrorNoFloatToWordConversion");
                    }
                }

                ushort[] value;
                // Returns the words exactly as stored, with no scaling applied.
                m_WaveDataSetRaw.Data(out value);

                return value;

            }
			set
			{
                throw new Astd2InspectionFileException("ErrorNotImplemented");
			}
		}
		//---------------------------------------------------------------------
	}
}
