using System;
using System.Text;
using Zenledor.DomainObjects;
using TRaw = Zenledor.AstdFilesCommon.Raw;
using TMap = Zenledor.AstdFilesCommon.Astd2Inspection.Map;

namespace Zenledor.AstdFilesCommon.Astd2Inspection.Raw
{
    /// <summary>
    /// Представляет сырые данные синхронизированного набора данных или синхронизированной полосы.
    /// </summary>
    internal sealed class SyncDataSetRaw : BaseRaw, TRaw.ISyncDataSetRaw
    {
		#region Рабочие буфера
		// DWORD for value of Format C data
		private byte[] m_DWORDElement;
		#endregion

		#region Fields' indexes of raw data
		/// <summary>
		/// Индекс поля уникального идентификатора.
		/// </summary>
		private int idx_UniqID;

		/// <summary>
		/// Индекс поля номера канала.
		/// </summary>
		private int idx_ChannelNum;

		/// <summary>
		/// Индекс поля номера частоты дискретизации.
		/// </summary>
		private int idx_SamplesRate;

		/// <summary>
		/// Индекс поля количества элементов в данных.
		/// </summary>
		private int idx_Amount;

		/// <summary>
		/// Индекс поля начала данных.
		/// </summary>
		private int idx_Data;
		#endregion

        /// <summary>Конструктор.</summary>
        /// <param name="Version">Версия формата файла.</param>
        /// <param name="CodePage">Кодовая страница сырых данных.</param>
        internal SyncDataSetRaw(int Version, int CodePage, Int64 TimeBias) : base (Version, CodePage, TimeBias)
		{
			// Scratch buffer reused by _Data for each 4-byte element instead of allocating one per
			// value.
			m_DWORDElement = new byte[4];
		}

		#region ScaningAndFilling

		/// <summary>
		/// Сканирует сырые данные синхронизированного набора данных
		/// или синхронизированной полосы.
		/// </summary>
		/// <param name="ASTD2InspectionRaw">
		/// Объект. предоставляющий собой сырые данные базы данных контроля.
		/// </param>
		/// <param name="spot">Координаты структуры в файле.</param>
		internal override void Scan(TRaw.IASTD2InspectionRaw ASTD2InspectionRaw, ref TRaw.BINARY_DATA spot)
		{
			ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position;

			spot.Size = 0x0;     // Смещение первого поля
									    
			// Versions above 6 add a 4-byte UniqID and a 2-byte ChannelNum; versions above 2 add a
			// 4-byte SamplesRate. Example: the count sits at offset 10 for version 7, at 4 for
			// version 3, at 0 for version 2.
			if (m_Version > 0x6)
			{
				spot.Size += 0x6;  // UINT32  UniqID, UNIT16   ChannelNum
			}

			if (m_Version > 0x2)
			{
				spot.Size += 0x4;  // INT32   SamplesRate
			}
													
			// смещение числа элемнетов в формате
			// DWORD для N2 формата, WORD для N3 формата

			ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position + spot.Size;

			// Up to version 2 the count is a 16-bit number of bits packed into bytes: 13 bits need
			// (13 + 7) / 8 = 2 bytes, giving size 2 + 2 = 4.
			if (m_Version > 0x2)
			{
				UInt32 amount = ASTD2InspectionRaw.ASTDCommonFile.ReadUInt32();
				// Rejects counts whose 4-byte elements would push Size past UInt32.MaxValue.
				// Example, version 7 with 100 elements: 10 + 4 + 400 = 414 bytes.
				if (amount > (UInt32.MaxValue - spot.Size - 0x4) / 4)
				{
					throw new Astd2InspectionFileException("ErrorReadingSincDataSetRaw");
				}
				spot.Size += 0x4 + amount * 4; // INT32  Amount + значения
			}
			else
			{
				// преобразовать значение bit к значению byte
                // процедура определения количества байт на основании количества бит
				// (количество + 7) / 8
				spot.Size += (UInt32)(2 + (ASTD2InspectionRaw.ASTDCommonFile.ReadUInt16() + 7) / 8); // INT16  Amount + значения
			}
	
			// установка на конец структуры
			ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position + spot.Size;
		}

		/// <summary>
		/// Заполняет поля сырыми данными.
		/// </summary>
		/// <param name="ASTD2InspectionRaw">Информация <см cref="IASTD2InspectionRaw"/>.</param>
		/// <param name="spot">Координаты структуры в файле.</param>
		internal override void Fill(TRaw.IASTD2InspectionRaw ASTD2InspectionRaw, ref TRaw.BINARY_DATA spot)
		{
			m_ASTD2InspectionRaw = ASTD2InspectionRaw;

			m_RawSpot.Position = spot.Position;
			m_RawSpot.Size = spot.Size;
			// предварительное чтение
			try
			{
				m_ASTD2InspectionRaw.ASTDCommonFile.Position = m_RawSpot.Position;
				m_ASTD2InspectionRaw.ASTDCommonFile.ReadBlock(out m_RawData, m_RawSpot.Size);
			}
			catch (Exception e)
			{
				if (e is Astd2InspectionFileException)
				{
					throw;
				}
				throw new Astd2InspectionFileException("ErrorReadingSincDataSetRaw", e);
			}

			// idx advances by the previous field's size (defSize) before each new index. Offsets:
			// above version 6, UniqID 0, ChannelNum 4, SamplesRate 6, Amount 10, Data 14; versions
			// 3 to 6, SamplesRate 0, Amount 4, Data 8; version 2 and below, Amount 0, Data 2.
			Int32 idx = 0x0;
			Int32 defSize = 0x0;

			if (m_Version > 0x6)
			{
					idx += defSize;
				this.idx_UniqID = idx; // UINT32  UniqID, UNIT16   ChannelNum
					defSize = 0x4;
					idx += defSize;
				this.idx_ChannelNum = idx;
					defSize = 0x2; 
			}
			else
			{
				// -1 marks absent fields; their getters then return 0.
				this.idx_UniqID = -1;
				this.idx_ChannelNum = -1;
			}

			if (m_Version > 0x2)
			{
					idx += defSize;
				this.idx_SamplesRate = idx; // INT32   SamplesRate
					defSize = 0x4;
			}
			else
			{
				this.idx_SamplesRate = -1;
			}

			if (m_Version > 0x2)
			{
				//формат N Base 2 Unification
					idx += defSize;
				this.idx_Amount = idx;		// INT32  Amount + значения
					defSize = 0x4;
					idx += defSize;
				this.idx_Data = idx;
			}
			else
			{
					idx += defSize;
				this.idx_Amount = idx;		// INT16  Amount + значения
					defSize = 0x2;   
					idx += defSize;
				this.idx_Data = idx;
			}
		}
		#endregion

		#region ToString override...
		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();

			// Same condition as m_Version > 6, the versions where UniqID and ChannelNum exist.
			if (m_Version >= 7)
			{
				sb.Append(String.Format("UniqID: \t\t{0}", _UniqID().ToString()));

				sb.Append(String.Format("ChannelNum: \t\t\t{0}", _ChannelNum().ToString()));
			}

			sb.Append(String.Format("SamplesRate: \t\t{0}", _SamplesRate().ToString()));
			sb.Append(String.Format("Amount: \t\t{0}", _Amount().ToString()));

			UInt32[] DataValue;

			_Data(out DataValue);

			for (UInt32 i = 0x0; i < DataValue.Length; i++)
			{
				sb.Append(String.Format("Value: \t\t\t{0}{1}", DataValue[i].ToString(), i == 0 ? "\r\n" : ""));
			}

			return sb.ToString();
		}
		#endregion

		#region Data Properties

		private UInt32 _UniqID()
		{
			if (idx_UniqID == -1)
			{
				return 0x0;
			}
			return BitConverter.ToUInt32(m_RawData, idx_UniqID);
		}

		private UInt16 _ChannelNum()
		{
			if (idx_ChannelNum == -1)
			{
				return 0x0;
			}
			return BitConverter.ToUInt16(m_RawData, idx_ChannelNum);
		}

		private UInt32 _SamplesRate()
		{
			if (idx_SamplesRate == -1)
			{
				return 0x0;
			}
			return BitConverter.ToUInt32(m_RawData, idx_SamplesRate);
		}

		private UInt32 _Amount()
		{
            if (m_Version > 0x2)
            {
            	return BitConverter.ToUInt32(m_RawData, idx_Amount);
            }
            else
            {
                // For the old format this returns the byte count, not the stored bit count, so it
                // matches the number of data bytes.
                return (UInt32)(BitConverter.ToUInt16(m_RawData, idx_Amount) + 7) / 8;
            }
		}

		private void _Data(out UInt32[] subject)
		{
			UInt32 amount = _Amount();
			Int64 elementSize = m_Version > 0x2 ? 0x4 : 0x1;
			// The bound is computed in Int64 so a large amount cannot wrap before it is compared
			// with the buffer length.
			if (m_RawData == null || idx_Data < 0 || idx_Data + (Int64)amount * elementSize > m_RawData.Length)
			{
				throw new Astd2InspectionFileException("ErrorReadingSincDataSetRaw");
			}
			subject = new UInt32[amount];

			if (m_Version > 0x2)
			{
				for (UInt32 i = 0x0; i < subject.Length; i++)
				{
					Array.Copy(m_RawData, idx_Data + i * 0x4, m_DWORDElement, 0x0, 0x4);
					subject[i] = BitConverter.ToUInt32(m_DWORDElement, 0x0);
				}
			}
			else
			{
				for (UInt32 i = 0x0; i < subject.Length; i++)
				{
					// Old-format data yields one UInt32 per byte, each holding up to 8 packed bits
					// as stored.
					subject[i] = m_RawData[idx_Data + i];
				}
			}
		}
		#endregion

		#region ISyncDataSetRaw
		UInt32 TRaw.ISyncDataSetRaw.UniqID
		{
			get{return _UniqID();}
		}

		UInt16 TRaw.ISyncDataSetRaw.ChannelNum
		{
			get{return _ChannelNum();}
		}

		UInt32 TRaw.ISyncDataSetRaw.SamplesRate
		{
			get{return _SamplesRate();}
		}

		UInt32 TRaw.ISyncDataSetRaw.Amount
		{
			get{return _Amount();}
		}

		void TRaw.ISyncDataSetRaw.Data(out UInt32[] subject)
		{
			_Data(out subject);
		}
		#endregion
    }
}
