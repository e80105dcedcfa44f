/*
 * Decodes one parameter record of an inspection file: an embedded point record, then a 2-byte unit
 * type, a 4-byte float value and a unit name stored as one length byte followed by that many bytes
 * in the file's code page. Scan works out the record's size from the file, Fill reads exactly that
 * many bytes into m_RawData and records where each field starts, and the accessors and ToString
 * decode from those offsets. Scan must come before Fill, and Fill before any accessor.
 */
using System;
using System.Text;

using Zenledor.AstdFilesCommon.Raw;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon.Astd2Inspection.Raw
{
	internal sealed class ParameterRaw : BaseRaw, IParameterRaw
	{
		#region Inner Data
		
		/// <summary>
		/// Offsets of the fields inside m_RawData, counted from the start of the record; only Fill
		/// sets them.
		/// </summary>
		private int idx_MeasureUnitType,
					idx_Value,
					idx_MeasureUnitName;
		
        private BINARY_DATA m_PointPlace;

		PointRaw m_PointRaw;	
		#endregion

        #region Construction and Initialization
        internal ParameterRaw(int Version, int CodePage, long TimeBias) : 
			base(Version, CodePage, TimeBias) 
		{
			m_PointRaw = new PointRaw(Version, CodePage, TimeBias);
		}
		#endregion

        #region Methods of BaseRaw

        internal override void Scan(IASTD2InspectionRaw ASTD2InspectionRaw, ref BINARY_DATA spot)
        {
			ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position;

            BINARY_DATA Point;
            Point.Position = spot.Position;
			Point.Size = 0;
            // The point record comes first, so its scanned size is the offset where the
            // parameter's own fields begin.
            m_PointRaw.Scan(ASTD2InspectionRaw, ref Point);

			m_PointPlace.Position = Point.Position;
			m_PointPlace.Size = Point.Size;

			spot.Size = m_PointPlace.Size;
						
			spot.Size += 
				2 + /* Тип единицы измерения */  
				4; /* Значение */
				
			// The stream is moved past the point and the six fixed bytes to where the unit name
			// starts, and the length read there is added to the record size.
			ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position + spot.Size;
			spot.Size += ASTD2InspectionRaw.ReadStringLength();
		}

		internal override void Fill(IASTD2InspectionRaw ASTD2InspectionRaw, ref BINARY_DATA spot)
		{
			m_ASTD2InspectionRaw = ASTD2InspectionRaw;
			m_RawSpot.Position = spot.Position;
			m_RawSpot.Size = spot.Size;

			try
			{
				m_ASTD2InspectionRaw.ASTDCommonFile.Position = m_RawSpot.Position;
				m_ASTD2InspectionRaw.ASTDCommonFile.ReadBlock(
			        out m_RawData, m_RawSpot.Size);
			}
			catch (Exception Exc)
			{
				// Exceptions of this file's own type pass through unchanged; any other failure is
				// wrapped in a reading error, so callers see one exception type.
				if (Exc is Astd2InspectionFileException)
				{
					throw;
				}
				else
				{
					throw new Astd2InspectionFileException("ErrorReadingParameterRawDataFromFile", Exc);
				}
			}

            BINARY_DATA Point;
            // The point is parsed from offset 0 of the buffer because the buffer begins at the
            // record start, where the point sits.
            Point.Position = 0;
			Point.Size = 0;
			m_PointRaw.Assume(ref m_RawData, ref Point);

			m_PointPlace.Position = Point.Position;
			m_PointPlace.Size = Point.Size;

			// Example: a 10-byte point puts the unit type at 10, the value at 12 and the name's
			// length byte at 16.
			idx_MeasureUnitType = (int)m_PointPlace.Size;
			idx_Value = idx_MeasureUnitType + 2;
			idx_MeasureUnitName = idx_Value + 4;
		}

		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(String.Format("ИДЕНТИФИКАТОР ИЗМЕРЕНИЯ:\r\n{0}\r\n", _PointRaw().ToString()));

			sb.Append(String.Format("ПАРАМЕТР:\r\n"));
			sb.Append(String.Format("Value: \t\t\t{0}\r\n", _Value().ToString()));
			sb.Append(String.Format("MeasureUnitType: \t\t{0}\r\n", _MeasureUnitType().ToString()));
			sb.Append(String.Format("MeasureUnitName: \t\t{0}\r\n", _MeasureUnitName()));

			return sb.ToString();
		}

		IPointRaw _PointRaw()
		{
			return (IPointRaw)m_PointRaw;
		}

		#endregion
		#region IParameterData Members
		private UnitTypes _MeasureUnitType()
		{
			short type = (idx_MeasureUnitType == -1 ? (short)-1 : BitConverter.ToInt16(m_RawData, idx_MeasureUnitType));
			// A stored 0 is reported as MUT_UNACCEPTABLE; any other value is cast to UnitTypes
			// unchanged.
			return (type != 0 ? (UnitTypes)type : UnitTypes.MUT_UNACCEPTABLE);
		}

		float _Value()
		{
			return BitConverter.ToSingle(m_RawData, idx_Value);
		}

		string _MeasureUnitName()
		{
			return Encoding.GetEncoding(m_ASTD2InspectionRaw.CodePage).GetString(m_RawData, idx_MeasureUnitName + 1, m_RawData[idx_MeasureUnitName]);
		}
		#endregion
        #region IParameterRaw Members
		IPointRaw IParameterRaw.PointRaw
		{
			get { return _PointRaw(); }
		}
		UnitTypes IParameterRaw.MeasureUnitType
		{
			get { return _MeasureUnitType(); }
		}

		float IParameterRaw.Value
		{
			get { return _Value(); }
		}

		string IParameterRaw.MeasureUnitName
		{
			get { return _MeasureUnitName(); }
		}
		#endregion
    }
}
