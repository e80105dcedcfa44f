using System;
using System.Text;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon.Astd2Inspection.Map;
using TRaw = Zenledor.AstdFilesCommon.Raw;

namespace Zenledor.AstdFilesCommon.Astd2Inspection.Raw
{
    /// <summary>
    /// Представляет сырые данные точки измерения.
    /// </summary>
    internal sealed class PointRaw : BaseRaw, TRaw.IPointRaw
    {
		#region Fields' indexes of raw data
		/// <summary>
		/// Индекс поля идентификатора прибора.
		/// </summary>
		private int idx_MachineID;

		/// <summary>
		/// Индекс поля номера точки.
		/// </summary>
		private int idx_PointNumber;

		/// <summary>
		/// Индекс поля типа направления измерения.
		/// </summary>
		private int idx_MeasureDirectionType;

		/// <summary>
		/// Индекс поля времени измерения.
		/// </summary>
		private int idx_MeasureTime;

		/// <summary>
		/// Индекс поля типа валидности данных.
		/// </summary>
		private int idx_DataValidity;

		/// <summary>
		/// Индекс поля названия направления измерения.
		/// </summary>
		private int idx_MeasureDirectionName;

		/// <summary>
		/// Индекс поля имени точки.
		/// </summary>
		private int idx_PointName;
		#endregion

		/// <summary> Конструктор.</summary>
		internal PointRaw(int Version, int CodePage, Int64 TimeBias) : base(Version, CodePage, TimeBias)
		{ }

		#region ScaningAndFilling
		/// <summary> Сканирует сырые данные точки измерения.</summary>
		/// <param name="ASTD2InspectionRaw">Указывает объект, представляющий собой сырые данные базы данных контроля.</param>
		/// <param name="spot">Структура для записи координат блока.</param>
		internal override void Scan(TRaw.IASTD2InspectionRaw ASTD2InspectionRaw, ref TRaw.BINARY_DATA spot)
		{
			// Reads the fixed 14-byte head: machine id at 0, point number at 2, direction type at
			// 4, then the 8-byte measure time. Size starts at 14 and grows as later fields are
			// skipped.
			ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position;

            byte[] beginPointData;

            ASTD2InspectionRaw.ASTDCommonFile.ReadBlock(out beginPointData, 14);
            
            spot.Size = 14;

            // The map may be null; scanning then only measures the block.
            if (ASTD2InspectionRaw.ASTD2InspectionMap != null)
            {
                ASTD2InspectionRaw.ASTD2InspectionMap.PresetMachine(BitConverter.ToUInt16(beginPointData,0));
                ASTD2InspectionRaw.ASTD2InspectionMap.PresetPoint(BitConverter.ToUInt16(beginPointData,2));
                ASTD2InspectionRaw.ASTD2InspectionMap.PresetDirection(BitConverter.ToUInt16(beginPointData,4));
            }
            
            // From version 4 a 2-byte validity field follows the time, so the stream is moved past
            // it before the strings are read.
            if (m_Version >= 4)
            {
                spot.Size += 2; //data validity

                ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position + spot.Size;
            }

			// Only the length of the direction name is needed here; its text is skipped, not
			// decoded.
			spot.Size += (uint)ASTD2InspectionRaw.ReadStringLength();  // скользим за MeasureDirectionName

			String PointName;
			// The point name is read in full because the map takes it as the point suffix.
			spot.Size += (uint)ASTD2InspectionRaw.ReadString(out PointName);
            if (ASTD2InspectionRaw.ASTD2InspectionMap != null)
            {
                ASTD2InspectionRaw.ASTD2InspectionMap.PresetPointSuffix(ref PointName);
            }
		}

		/// <summary>
		/// Заполняет поля сырыми данными.
		/// </summary>
		/// <param name="ASTD2InspectionRaw">Информация <см cref="IASTD2InspectionRaw"/>.</param>
		/// <param name="spot">Координаты структуры в файле.</param>
		internal override void Fill(TRaw.IASTD2InspectionRaw ASTD2InspectionRaw, ref TRaw.BINARY_DATA spot)
		{
			m_ASTD2InspectionRaw = ASTD2InspectionRaw;

			// Size must come from a prior Scan; the whole block is read into m_RawData in one
			// call.
			m_RawSpot.Position = spot.Position;
			m_RawSpot.Size = spot.Size;
			// предварительное чтение
			try
			{
				m_ASTD2InspectionRaw.ASTDCommonFile.Position = m_RawSpot.Position;
				m_ASTD2InspectionRaw.ASTDCommonFile.ReadBlock(out m_RawData, m_RawSpot.Size);
			}
			catch(Exception e)
			{
				// File exceptions pass through unchanged; any other failure is wrapped so callers
				// see one exception type.
				if (e is Astd2InspectionFileException)
				{
					throw;
				}
				throw new Astd2InspectionFileException("ErrorReadingPointRawDataFromFile",e);
			}

			// Offsets mirror the layout Scan walked. Example, version 4: validity at 14, direction
			// name at 16; if its length byte is 5 the point name starts at 16 + 5 + 1 = 22.
			Int32 idx = 0x0;

			this.idx_MachineID = idx;	// UINT16  MachineID
			idx += 0x02;

			this.idx_PointNumber = idx;	// UINT16  PointNumber
			idx += 0x02;

			this.idx_MeasureDirectionType = idx;	// UINT16  MeasureDirectionType
			idx += 0x02;

			// время в формате абсолютного времени 64 уровня строки
			this.idx_MeasureTime = idx;	// DATE MeasureTime 
			idx += 0x08;

			if (m_Version >= 4)	
			{
				this.idx_DataValidity = idx;  // UINT16  DataValidity
				idx += 2;
				this.idx_MeasureDirectionName = idx;	// SZ  MeasureDirectionName NULL Terimneted  
			}
			else
			{
				// -1 marks the field as absent; _DataValidity then reports vdtData.
				this.idx_DataValidity = -1;
				this.idx_MeasureDirectionName = idx;	// SZ  MeasureDirectionName NULL Terimneted  
			}

			// Each string is length-prefixed: one length byte followed by that many bytes, so the
			// next field starts length + 1 bytes later.
			idx += m_RawData[idx] + 0x1;
			this.idx_PointName = idx;		// SZ  PointName     NULL Terimneted

		}

        /// <summary>
        /// Lays out the indexes over a buffer already in memory instead of reading the file, and
        /// writes the computed block size back into spot. The buffer is kept by reference and
        /// m_Version must already be set.
        /// </summary>
        internal void Assume(ref byte[] pBuffer, ref TRaw.BINARY_DATA spot)
        {
            this.m_RawData = pBuffer;

            this.m_RawSpot.Position = spot.Position;

            Int32 idx = 0x0;

            this.idx_MachineID = idx;	// UINT16  MachineID
            idx += 0x02;

            this.idx_PointNumber = idx;	// UINT16  PointNumber
            idx += 0x02;

            this.idx_MeasureDirectionType = idx;	// UINT16  MeasureDirectionType
            idx += 0x02;

            // время в формате абсолютного времени 64 уровня строки
            this.idx_MeasureTime = idx;	// DATE MeasureTime 
            idx += 0x08;

            if (m_Version >= 4)
            {
                this.idx_DataValidity = idx;  // UINT16  DataValidity
                idx += 2;
                this.idx_MeasureDirectionName = idx;	// SZ  MeasureDirectionName NULL Terimneted  
            }
            else
            {
                this.idx_DataValidity = -1;
                this.idx_MeasureDirectionName = idx;	// SZ  MeasureDirectionName NULL Terimneted  
            }

            idx += m_RawData[idx] + 0x1;
            this.idx_PointName = idx;		// SZ  PointName     NULL Terimneted

            // Example, version below 4: direction name at 14 with length 3, point name at 18 with
            // length 6, so size is 18 + 6 + 1 = 25.
            this.m_RawSpot.Size = spot.Size = (uint)(idx_PointName + m_RawData[idx_PointName] + 1);
        }
		#endregion

		#region ToString override...
		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(String.Format("MachineID: \t\t{0}\r\n", _MachineID().ToString()));
			sb.Append(String.Format("PointNumber: \t\t{0}\r\n", _PointNumber().ToString()));
			sb.Append(String.Format("MeasureDirectionType: \t{0}\r\n", _MeasureDirectionType().ToString()));
			sb.Append(String.Format("MeasureTime: \t\t{0}\r\n", _MeasureTime().ToString()));
			sb.Append(String.Format("DataValidity: \t\t{0}\r\n", _DataValidity().ToString()));
			sb.Append(String.Format("MeasureDirectionName: \t{0}\r\n", _MeasureDirectionName()));
			sb.Append(String.Format("PointName: \t\t{0}\r\n", _PointName()));

			return sb.ToString();
		}
		#endregion

		#region Data Properties

		private UInt16 _MachineID()
		{
			return BitConverter.ToUInt16(m_RawData, idx_MachineID);
		}

		private UInt16 _PointNumber()
		{
			return BitConverter.ToUInt16(m_RawData, idx_PointNumber);
		}

		private DirectionTypes _MeasureDirectionType()
		{
			return (DirectionTypes) BitConverter.ToUInt16(m_RawData, idx_MeasureDirectionType);
		}

		private DateTime _MeasureTime()
		{
			// The stored value is in FILETIME ticks (100 ns); the bias is subtracted in those
			// units before conversion. SpecifyKind only relabels the result as local time and does
			// not shift it.
			return DateTime.SpecifyKind(DateTime.FromFileTimeUtc(BitConverter.ToInt64(m_RawData, idx_MeasureTime) - m_TimeBias), DateTimeKind.Local);
		}

		private ValidityDataTypes _DataValidity()
		{
			if (idx_DataValidity != -1)
				return (ValidityDataTypes) BitConverter.ToInt16(m_RawData, idx_DataValidity);
			return ValidityDataTypes.vdtData;
		}

		private String _MeasureDirectionName()
		{
			// The length byte at the field index gives the byte count; decoding uses the code page
			// passed to the constructor.
			return System.Text.Encoding.GetEncoding(m_CodePage).GetString(m_RawData, idx_MeasureDirectionName + 1, m_RawData[idx_MeasureDirectionName]); 
		}

		private String _PointName()
		{
			return System.Text.Encoding.GetEncoding(m_CodePage).GetString(m_RawData, idx_PointName + 1, m_RawData[idx_PointName]);	
		}

		#endregion

		#region IPointRaw Members

		UInt16 TRaw.IPointRaw.MachineID
		{
			get{return _MachineID();}
		}

		UInt16 TRaw.IPointRaw.PointNumber
		{
			get{return _PointNumber();}
		}

		DirectionTypes TRaw.IPointRaw.MeasureDirectionType
		{
			get{return _MeasureDirectionType();}
		}

		DateTime TRaw.IPointRaw.MeasureTime
		{
			get{return _MeasureTime();}
		}

		ValidityDataTypes TRaw.IPointRaw.DataValidity
		{
			get{return _DataValidity();}
		}

		String TRaw.IPointRaw.MeasureDirectionName
		{
			get{return _MeasureDirectionName();}
		}

		String TRaw.IPointRaw.PointName
		{
			get{return _PointName();}
		}
		#endregion
   }
}
