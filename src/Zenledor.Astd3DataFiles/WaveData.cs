/*
 * Handle onto one wave's samples in the file object: every get reads from the file and every set
 * writes to it after CheckModify, using the index fixed at construction. Samples can be read and
 * written as 16-bit words or as floats, and A and B coefficients are stored per wave alongside
 * them.
 */
using System;

using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles
{
	internal class WaveData : InspectionRouteObjectBase, IWaveData
	{
		private readonly Astd3InspectionRouteFilesBase m_File;
		/// <summary>
		/// Read-only, unlike the synchronous-wave handles, so a WaveData always addresses the same
		/// file slot.
		/// </summary>
		private readonly int m_WaveIndex;

		internal WaveData(Astd3InspectionRouteFilesBase file, int waveIndex)
		{
			m_File = file;
			m_WaveIndex = waveIndex;
		}

        internal int Index
        {
            get
            {
                return m_WaveIndex;
            }
        }

        #region IWaveData members

        UInt16[] IWaveData.AsWord
		{
			get
			{
				return m_File.ReadWaveDataAsWord(m_WaveIndex);
			}

			set
			{
				CheckModify();
				m_File.WriteWaveDataAsWord(m_WaveIndex, value);
			}
		}

		float[] IWaveData.AsFloat
		{
			get
			{
				return m_File.ReadWaveDataAsFloat(m_WaveIndex);
			}
			set
			{
				CheckModify();
				m_File.WriteWaveDataAsFloat(m_WaveIndex, value);
			}
		}

		float IWaveData.A
		{
			get
			{
				return m_File.GetWaveCoeffA(m_WaveIndex);
			}

			set
			{
				CheckModify();
				m_File.SetWaveCoeffA(m_WaveIndex, value);
			}
		}

		float IWaveData.B
		{
			get
			{
				return m_File.GetWaveCoeffB(m_WaveIndex);
			}

			set
			{
				CheckModify();
				m_File.SetWaveCoeffB(m_WaveIndex, value);
			}
		}

        #endregion
    }
}
