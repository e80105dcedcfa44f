/*
 * Reads a list of relative band references stored as a 2-byte count followed by that many 2-byte
 * entries. Scan measures the record and moves the file past it. Fill reads the record into its own
 * buffer with the count at offset 0. Assume instead points at a record inside a buffer the caller
 * already holds. The accessors decode the count and entries from whichever buffer was set last.
 */
using System;
using System.Text;
using Zenledor.AstdFilesCommon.Raw;

namespace Zenledor.AstdFilesCommon.Astd2Inspection.Raw
{
	//-------------------------------------------------------------------------
	// class RelativeBandsRaw
	//
	internal sealed class RelativeBandsRaw : BaseRaw, IRelativeBandsRaw
	{
		private int idx_ValuesAmt;
		private int idx_Values;
		//---------------------------------------------------------------------

        internal RelativeBandsRaw(int Version, int CodePage, long TimeBias) : base(Version, CodePage, TimeBias)
		{
		}
        //---------------------------------------------------------------------

        internal override void Scan(IASTD2InspectionRaw ASTD2InspectionRaw, ref BINARY_DATA spot)
		{
			ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position;
			// Example: a count of 3 gives 2 + 3 * 2 = 8 bytes.
			spot.Size = 2u + ASTD2InspectionRaw.ASTDCommonFile.ReadUInt16() * 2u;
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
				if (e is Astd2InspectionFileException) throw;
				else throw new Astd2InspectionFileException("ErrorReadingRelBandRawDataFromFile", e);
			}

			int idx;
			idx_ValuesAmt = idx = 0;
			idx_Values = idx += 2;
		}

		/// <summary>
		/// Here spot.Position is used as an offset into pBuffer, so the field offsets are absolute
		/// within that shared buffer rather than starting at 0; spot.Size is filled in for the
		/// caller on return.
		/// </summary>
		internal void Assume(ref byte[] pBuffer, ref BINARY_DATA spot)
		{
			m_RawData = pBuffer;
			m_RawSpot.Position = spot.Position;		

			int idx = (int)spot.Position;
			spot.Size = 2;
			idx_ValuesAmt = idx;
			idx_Values = idx += 2;
			// The size comes from the count stored at that offset; for example, a count of 4 makes
			// spot.Size 10.
			spot.Size += System.BitConverter.ToUInt16(m_RawData, idx_ValuesAmt) * 2u;

			m_RawSpot.Size = spot.Size;
		}

		#region Misc

		//---------------------------------------------------------------------

		public override string ToString()
		{			
			StringBuilder sb = new StringBuilder();
            for (ushort i = 0; i < _Amount(); i++)
				sb.Append(string.Format("RefID: \t\t\t{0}{1}",_RelativeBandRef(i).ToString(),(i==0)?"\r\n":""));
			
			return sb.ToString();
		}

		#endregion

		//---------------------------------------------------------------------
		ushort IRelativeBandsRaw.Amount
		{
			get
			{
				return _Amount();
			}
		}
		private ushort _Amount()
		{
			return BitConverter.ToUInt16(m_RawData, idx_ValuesAmt);
		}
		//---------------------------------------------------------------------
		ushort IRelativeBandsRaw.RelativeBandRef(ushort Idx)
		{
			return _RelativeBandRef(Idx);
		}
		private ushort _RelativeBandRef(ushort Idx)
		{
			// Entry Idx sits at idx_Values + 2 * Idx, so Idx 2 reads the two bytes at idx_Values +
			// 4.
			return BitConverter.ToUInt16(m_RawData, idx_Values + (Idx * 2));
		}
		//---------------------------------------------------------------------
		void IRelativeBandsRaw.RelativeBandsRefs(out ushort[] subject)
		{
			_RelativeBandsRefs(out subject);
		}
		private void _RelativeBandsRefs(out ushort[] subject)
		{
			// Rereads the stored count and returns a new array; a count of 0 gives an empty array.
			subject = new ushort[BitConverter.ToUInt16(m_RawData, idx_ValuesAmt)];
			for (ushort i=0; i<subject.Length; i++)
				subject[i] = BitConverter.ToUInt16(m_RawData, idx_Values + (i * 2));
		}
	}
}
