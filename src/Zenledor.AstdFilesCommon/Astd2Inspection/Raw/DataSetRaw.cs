/*
 * Reads one data set record of an ASTD2 inspection file, whose layout depends on the file version.
 * Scan walks the record to learn its byte size and leaves the file position just after it. Fill
 * then reads exactly that many bytes into the raw buffer and records the offset of each field, and
 * the accessors decode values from those offsets. From version 7 on, the record starts with a
 * 4-byte format (0 for 16-bit words, 1 for 32-bit floats) and two 4-byte coefficients; before
 * that, the format is taken as words and the coefficients as 0.
 */
using System;
using System.Text;
using Zenledor.AstdFilesCommon.Raw;

namespace Zenledor.AstdFilesCommon.Astd2Inspection.Raw
{
	//-------------------------------------------------------------------------
	// class DataSetRaw
	//
	internal sealed class DataSetRaw : BaseRaw, IDataSetRaw
	{
		/// <summary>
		/// Scratch buffers shared by every Data call on this instance, reused for each element
		/// copy.
		/// </summary>
		private byte[] m_WORDElement;
		private byte[] m_FLOATElement;

		/// <summary>
		/// Byte offsets into m_RawData set by Fill; -1 marks a field that the file version does not
		/// store.
		/// </summary>
		private int idx_DataFormat;
		private int idx_CoeffA;
		private int idx_CoeffB;
		private int idx_ValuesAmt;
		private int idx_Values;
		//---------------------------------------------------------------------

        internal DataSetRaw(int Version, int CodePage, long TimeBias) : base(Version, CodePage, TimeBias)
		{
			m_WORDElement = new byte[2];
			m_FLOATElement = new byte[4];
		}

		#region Internal

		//---------------------------------------------------------------------

        internal override void Scan(IASTD2InspectionRaw ASTD2InspectionRaw, ref BINARY_DATA spot)
		{
			ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position;
			spot.Size = 0;
			uint _DataFormat = 0;
			if (m_Version > 6)
			{
				_DataFormat = ASTD2InspectionRaw.ASTDCommonFile.ReadUInt32();

				// Covers the format just read plus the two coefficients that follow it, 4 + 8
				// bytes.
				spot.Size += 4;
				spot.Size += 8;

				ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position + spot.Size;
			}

			uint _ValuesAmt = 0;
			// The count is 2 bytes below version 6 and 4 bytes from version 6 on; version 6 has no
			// format field but already uses the wider count.
			if (m_Version < 6)
			{
				_ValuesAmt = ASTD2InspectionRaw.ASTDCommonFile.ReadUInt16();
				spot.Size += 2;
			}
			else
			{
				_ValuesAmt = ASTD2InspectionRaw.ASTDCommonFile.ReadUInt32();
				spot.Size += 4;
			}

			// Below version 7 the format stays 0. Example: version 7 with 10 floats gives 4 + 8 +
			// 4 + 40 = 56 bytes; version 5 with 3 words gives 2 + 6 = 8 bytes.
			if (_DataFormat == 0) // Words
			{
				spot.Size += (_ValuesAmt * 2);
			}
			else if (_DataFormat == 1) // Floats
			{
				spot.Size += (_ValuesAmt * 4);
			}
			else
			{
				throw new Astd2InspectionFileException("ErrorWrongDataFormatValue");
			}

			// Leaves the file positioned at the next record so the caller can scan records one
			// after another.
			ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position + spot.Size;
		}
		//---------------------------------------------------------------------

        internal override void Fill(IASTD2InspectionRaw ASTD2InspectionRaw, ref BINARY_DATA spot)
		{
			m_ASTD2InspectionRaw = ASTD2InspectionRaw;
			m_RawSpot.Position = spot.Position;
			m_RawSpot.Size = spot.Size;

			try
			{
				m_ASTD2InspectionRaw.ASTDCommonFile.Position = m_RawSpot.Position;
				m_ASTD2InspectionRaw.ASTDCommonFile.ReadBlock(out m_RawData, m_RawSpot.Size);
			}
			catch (Exception e)
			{
				// Format errors pass through unchanged; any other read failure is wrapped in the
				// data set read error.
				if (e is Astd2InspectionFileException) throw;
				else throw new Astd2InspectionFileException("ErrorReadingDataSetRaw", e);
			}

			int idx = 0;
			int len = 0;

			if (m_Version > 6)
			{
				// Each statement moves idx past the previous field (0, 4, 8), and len is left at 4
				// for the coefficient before the count.
				idx_DataFormat = idx += len; len = 4;
				idx_CoeffA = idx += len; len = 4;
				idx_CoeffB = idx += len; len = 4;
			}
			else
			{
				idx_DataFormat = -1;
				idx_CoeffA = -1;
				idx_CoeffB = -1;
			}
			// Example: version 7 puts the count at 12 and the values at 16; version 6 gives 0 and
			// 4; version 5 gives 0 and 2.
			idx_ValuesAmt = idx += len;
			len = (m_Version < 6) ? 2 : 4;
			idx_Values = idx += len;
		}

		#region Misc

		//---------------------------------------------------------------------

		public override string ToString()
		{			
			StringBuilder sb = new StringBuilder();

			if (m_Version >= 7)
			{
				sb.Append(string.Format("DataFormat: \t\t{0}", DataFormat().ToString()));
				sb.Append(string.Format("CoeffA: \t\t\t{0}", CoeffA().ToString()));
				sb.Append(string.Format("CoeffB: \t\t\t{0}", CoeffB().ToString()));
				sb.Append(string.Format("\r\n"));
			}

			if (DataFormat() == 0)
			{
				ushort[] _Words;
				Data(out _Words);
				for (uint i=0; i<_Words.Length; i++)
					sb.Append(string.Format("Value: \t\t\t{0}{1}",_Words[i].ToString(),(i==0)?"\r\n":""));
			}
			else
			{
				float[] _Values;
				Data(out _Values);
				for (uint i=0; i<_Values.Length; i++)
					sb.Append(string.Format("Value: \t\t\t{0}{1}",_Values[i].ToString(),(i==0)?"\r\n":""));
			}
			
			return sb.ToString();
		}

		#endregion

		//---------------------------------------------------------------------

		uint IDataSetRaw.DataFormat
		{
			get
			{
				return DataFormat();
			}
		}

		private uint DataFormat()
		{
			// A record without a format field is read as words. A stored value above 1 throws
			// here, so every accessor that checks the format rejects such a record.
			uint _DataFormat = (idx_DataFormat == -1) ? 0 : BitConverter.ToUInt32(m_RawData, idx_DataFormat);
			if (_DataFormat > 1) throw new Astd2InspectionFileException("ErrorUnknownDataFormat");

			return _DataFormat;
		}

		//---------------------------------------------------------------------

		float IDataSetRaw.CoeffA
		{
			get
			{
				return CoeffA();
			}
		}

		private float CoeffA()
		{
			if (idx_CoeffA != -1)
				return BitConverter.ToSingle(m_RawData, idx_CoeffA);

			return 0;
		}

		//---------------------------------------------------------------------

		float IDataSetRaw.CoeffB
		{
			get
			{
				return CoeffB();
			}
		}

		private float CoeffB()
		{
			if (idx_CoeffB != -1)
				return BitConverter.ToSingle(m_RawData, idx_CoeffB);

			return 0;
		}

		//---------------------------------------------------------------------

		uint IDataSetRaw.Length
		{
			get
			{
				return Length();
			}
		}
		private uint Length()
		{
			uint Value;

			if (m_Version < 6)
				Value = BitConverter.ToUInt16(m_RawData, idx_ValuesAmt);
			else
				Value = BitConverter.ToUInt32(m_RawData, idx_ValuesAmt);

			return Value;
		}

		private uint AvailableValues(int elementSize)
		{
			int bytes = m_RawData.Length - idx_Values;
			// Counts whole elements that fit in the bytes after the value offset; a partial
			// trailing element is not counted.
			return (bytes > 0) ? (uint)(bytes / elementSize) : 0u;
		}

		//---------------------------------------------------------------------

		void IDataSetRaw.Data(out ushort[] subject)
		{
			Data(out subject);
		}

		private void Data(out ushort[] subject)
		{
			// Only format 0 holds words; a float data set throws instead of being reinterpreted.
			if (DataFormat() == 1) throw new Astd2InspectionFileException("ErrorNoDataInWords");

			uint _Length = Length();
			// The declared count must fit in the bytes actually read; a count larger than the
			// buffer throws before any element is decoded.
			if (_Length > AvailableValues(2)) throw new Astd2InspectionFileException("ErrorReadingDataSetRaw");

			int idx = idx_Values;
			subject = new ushort[_Length];
			for (uint i=0; i<subject.Length; i++)
			{
				// Each element is copied into the scratch buffer and decoded with BitConverter, so
				// byte order follows the machine running the code.
				Array.Copy(m_RawData, (i * 2) + idx, m_WORDElement, 0, 2);
				subject[i] = BitConverter.ToUInt16(m_WORDElement,0);
			}
		}
		//---------------------------------------------------------------------

		void IDataSetRaw.Data(out float[] subject)
		{
			Data(out subject);
		}

		private void Data(out float[] subject)
		{
			// Only format 1 holds floats, so this throws for any file below version 7.
			if (DataFormat() == 0) throw new Astd2InspectionFileException("ErrorNoDataInSingles");

			uint _Length = Length();
			if (_Length > AvailableValues(4)) throw new Astd2InspectionFileException("ErrorReadingDataSetRaw");

			int idx = idx_Values;
			subject = new float[_Length];
			for (uint i=0; i<subject.Length; i++)
			{
				Array.Copy(m_RawData, (i * 4) + idx, m_FLOATElement, 0, 4);
				subject[i] = BitConverter.ToSingle(m_FLOATElement,0);
			}
		}

		//---------------------------------------------------------------------

		#endregion
	}
}
