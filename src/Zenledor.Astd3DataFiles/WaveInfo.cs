/*
 * Size bookkeeping for waves and synchronous waves in the file: each info object records an
 * offset, an element count and per-wave settings, and computes its record size as a fixed header
 * plus the element data. SynchroWaveInfo also counts references. ChannelParameters is a plain
 * holder for a count and per-channel arrays.
 */
using System;

using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles
{
	internal class WaveInfo
	{
		/// <summary>
		/// Values compared against DataFormat; Size treats only DATA_FORMAT_WORD as 2-byte
		/// elements.
		/// </summary>
		internal const UInt32 DATA_FORMAT_WORD = 0;
		internal const UInt32 DATA_FORMAT_FLOAT = 1;
	
		private UInt32 m_Offset;
		private UInt32 m_ElementCount;
		private UInt32 m_DataFormat;
		private float m_A;
		private float m_B;

		internal WaveInfo(UInt32 nOffset, UInt32 nElementCount, UInt32 nDataFormat, float nA, float nB)
		{
			m_Offset = nOffset;
			m_ElementCount = nElementCount;
			m_DataFormat = nDataFormat;
			m_A = nA;
			m_B = nB;
		}

		internal UInt32 Offset
		{
			get
			{
				return m_Offset;
			}
			set
			{
				m_Offset = value;
			}
		}

		internal UInt32 ElementCount
		{
			get
			{
				return m_ElementCount;
			}
			set
			{
				m_ElementCount = value;
			}
		}

		internal UInt32 DataFormat
		{
			get
			{
				return m_DataFormat;
			}
			set
			{
				m_DataFormat = value;
			}
		}

		internal float A
		{
			get
			{
				return m_A;
			}
			set
			{
				m_A = value;
			}
		}

		internal float B
		{
			get
			{
				return m_B;
			}
			set
			{
				m_B = value;
			}
		}

		internal UInt32 HeaderSize
		{
			get
			{
				// Four 32-bit fields, 16 bytes.
				return (UInt32)(sizeof(UInt32) * 4);
			}
		}

		internal UInt32 Size
		{
			get
			{
				// Any format other than DATA_FORMAT_WORD counts as 4-byte floats; 100 word
				// elements give 16 + 200 = 216 bytes, 100 floats give 16 + 400 = 416.
				UInt32 dataSize = (UInt32)((m_DataFormat == DATA_FORMAT_WORD) ? sizeof(UInt16) : sizeof(float));
				return HeaderSize + m_ElementCount * dataSize;
			}
		}
	}

	internal class SynchroWaveInfo
	{
		private UInt32 m_Offset;
		private UInt32 m_ElementCount;
		private UInt16 m_TachoChannelNumber;
		private UInt32 m_Resolution;
		/// <summary>
		/// Starts at 0 and only AddRef changes it.
		/// </summary>
		private UInt32 m_RefCount;

		internal SynchroWaveInfo(UInt32 nOffset, UInt32 nElementCount, UInt16 nTachoChannelNumber, UInt32 nResolution)
		{
			m_Offset = nOffset;
			m_ElementCount = nElementCount;
			m_TachoChannelNumber = nTachoChannelNumber;
			m_Resolution = nResolution;
			m_RefCount = 0;
		}

		internal UInt32 Offset
		{
			get
			{
				return m_Offset;
			}
			set
			{
				m_Offset = value;
			}
		}

		internal UInt32 ElementCount
		{
			get
			{
				return m_ElementCount;
			}
			set
			{
				m_ElementCount = value;
			}
		}

		internal UInt16 TachoChannelNumber
		{
			get
			{
				return m_TachoChannelNumber;
			}
			set
			{
				m_TachoChannelNumber = value;
			}
		}

		internal UInt32 Resolution
		{
			get
			{
				return m_Resolution;
			}
			set
			{
				m_Resolution = value;
			}
		}

		internal UInt32 HeaderSize
		{
			get
			{
				// Three 32-bit fields and one 16-bit field, 14 bytes.
				return (UInt32)(sizeof(UInt32) * 3 + sizeof(UInt16));
			}
		}

		internal UInt32 Size
		{
			get
			{
				// Each element is a 32-bit value; 100 elements give 14 + 400 = 414 bytes.
				return HeaderSize + m_ElementCount * sizeof(UInt32);
			}
		}

		internal UInt32 RefCount
		{
			get
			{
				return m_RefCount;
			}
		}

		internal void AddRef()
		{
			m_RefCount++;
		}
	}

	internal class ChannelParameters
	{
        public UInt32 numberSyncroChannels;
        /// <summary>
        /// Arrays are not allocated here and stay null until a caller assigns them.
        /// </summary>
        public int[] channelDirections;
        public int[] channelAngles;
    }
}
