using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using Astd3DataFileLib;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
	[ComVisible(true)]
	[Guid("DC25D60C-3BA4-482A-AE88-510DF6662AB2")]
	public class Astd3InspectionRouteFilesBase : Astd3DataFilesBase
	{
		/// <summary>
		/// This is the ratio of samples to upper frequency per second, used when a header gives
		/// duration instead of a sample count.
		/// </summary>
		protected const float CF_TIME_SAMPLES = 2.56F;
		protected const short MIN_VIBRO_CHANNEL_NUMBER = 1;						// Минимально возможный номер вибро-канала
		protected const short MAX_VIBRO_CHANNEL_NUMBER = 28;					// Максимально возможный номер вибро-канала
		protected const short MIN_TACHO_CHANNEL_NUMBER = 50;					// Минимально возможный номер тахо-канала
		protected const short MAX_TACHO_CHANNEL_NUMBER = 53;					// Максимально возможный номер тахо-канала
		/// <summary>
		/// The channel number minus this gives a 1-based tacho index, so 50 maps to 1.
		/// </summary>
		protected const short TACHO_DELTA = MIN_TACHO_CHANNEL_NUMBER - 1;		// Разница между номером канала и номерным картуса
		protected const short MIN_REGIME_CHANNEL_NUMBER = 60;					// Минимально возможный номер режимного канала
		protected const short MAX_REGIME_CHANNEL_NUMBER = 259;					// Максимально возможный номер режимного канала
		/// <summary>
		/// The channel number minus this gives a 1-based regime index, so 60 maps to 1.
		/// </summary>
		protected const short REGIME_DELTA = MIN_REGIME_CHANNEL_NUMBER - 1;		// Разница между номером канала и номерным картуса

		internal const UInt32 DATA_FORMAT_VERSION = 1;

		/// <summary>
		/// This is the file position of the first wave structure, and stored wave offsets are
		/// relative to it.
		/// </summary>
		protected UInt32 m_WaveDataOffset;
		/// <summary>
		/// This is the file position of the first sync structure. It moves whenever the wave
		/// section grows or shrinks.
		/// </summary>
		protected UInt32 m_SynchroWaveDataOffset;
		// Сколько структур не нужно обновлять в файле
		protected UInt32 m_UnchangeableWaveCount;
		// Сколько структур не нужно обновлять в файле
		protected UInt32 m_UnchangeableSynchroWaveCount;
		// Сколько структур уже записано в файл
		protected UInt32 m_WrittenWaveCount;
		// Сколько структур уже записано в файл
		protected UInt32 m_WrittenSynchroWaveCount;

		/// <summary>
		/// Descriptors are kept in file order, and each Offset equals the previous Offset plus
		/// Size.
		/// </summary>
		internal List<WaveInfo> m_WaveInfoList = new List<WaveInfo>();							// Список описаний осциллограмм
		internal List<SynchroWaveInfo> m_SynchroWaveInfoList = new List<SynchroWaveInfo>();		// Список описаний синхро-блоков

		// Объект синхронизации
		private readonly object m_Lock = new object();

		internal Astd3InspectionRouteFilesBase(UInt32 CurrentVersion, Astd3DataFileTypes fileType) 
            : base(CurrentVersion, fileType)
		{
		}


		#region Закрытие/открытие файла и инициализация

		// Очистить переменные класса
		private void CleanVariables()
		{
			m_WaveDataOffset = 0;
			m_SynchroWaveDataOffset = 0;
			m_UnchangeableWaveCount = 0;
			m_UnchangeableSynchroWaveCount = 0;
			m_WrittenWaveCount = 0;
			m_WrittenSynchroWaveCount = 0;
			m_WaveInfoList.Clear();
			m_SynchroWaveInfoList.Clear();
		}

		// Запись информации про описание осциллограммы
		private void WriteWaveInfoHeaderToStream(Int32 nIndex, Astd3MemoryStream ms)
		{
			lock (m_Lock)
			{
				WaveInfo wi = m_WaveInfoList[nIndex];
				UInt32 df = wi.DataFormat;
				Single a = wi.A;
				Single b = wi.B;
				UInt32 ec = wi.ElementCount;

				ms.Write(BitConverter.GetBytes(df));
				ms.Write(BitConverter.GetBytes(a));
				ms.Write(BitConverter.GetBytes(b));
				ms.Write(BitConverter.GetBytes(ec));
			}
		}

		// Запись информации про описание синхро-блока
		private void WriteSynchroWaveInfoHeaderToStream(Int32 nIndex, Astd3Stream ms)
		{
			lock (m_Lock)
			{
				SynchroWaveInfo swi = m_SynchroWaveInfoList[nIndex];
				// The value written in the offset slot is the list index, not a byte offset.
				// Readers ignore this field.
				UInt32 offset = (UInt32)nIndex;
				UInt16 cn = swi.TachoChannelNumber;
				UInt32 res = swi.Resolution;
				UInt32 ec = swi.ElementCount;

				ms.Write(BitConverter.GetBytes(offset));
				ms.Write(BitConverter.GetBytes(cn));
				ms.Write(BitConverter.GetBytes(res));
				ms.Write(BitConverter.GetBytes(ec));
			}
		}

        protected override void OnBeforeOpen(E_ASTD3_FILE_OPEN_MODE mode)
		{
			// Очистка переменных
			CleanVariables();
		}

        protected override void OnAfterOpen(E_ASTD3_FILE_OPEN_MODE mode)
		{
			// Only a newly initialised file gets the empty data section header, because other
			// modes read the existing one.
			if (mode == Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE)
			{
				// Только что созданный файл - пишем в него информацию про секцию данных
				WriteEmptyDataSectionInfo();
			}
		}

		protected override void OnBeforeClose()
		{
		}

		protected override void OnAfterClose()
		{
			// Очистка переменных
			CleanVariables();
		}

		#endregion

		#region Чтение/запись информации сообщения
		// Чтение GUID
		internal Guid ReadGUID(Byte[] aMetaData, ref Int32 marker)
		{
			Byte[] aGUID = new Byte[16];
			Buffer.BlockCopy(aMetaData, marker, aGUID, 0, 16);
			Guid newGUID = new Guid(aGUID);
			marker += 16;
			return newGUID;
		}

		// Чтение строки
		internal String ReadStr(Byte[] aMetaData, ref Int32 marker)
		{
			StringBuilder sb = new StringBuilder();
			// The string bytes are decoded with the file's code page.
			Encoding e = Encoding.GetEncoding((int)CodePage);
			// Считываем длину строки
			Byte strlen = aMetaData[marker];
			marker += 1;
			// Строка не может быть длиннее 255 символов
			sb.Append(e.GetChars(aMetaData, marker, strlen));
			marker += strlen;

			return sb.ToString();
		}


		// Чтение информации про МИД (Measurement ID)
		//		Значение функции		Структура с данными МИД
		//		aMetaData				Буфер с данными информации сообщения
		//		marker					Текущая позиция чтения в буфере
		internal MeasurementID ReadMeasurementID(Byte[] aMetaData, ref Int32 marker)
		{
			// Создание струкуры
			MeasurementID mid = new MeasurementID();
			
			// Заполнение струкуры
			mid.DeviceNumber = BitConverter.ToUInt32(aMetaData, marker);
			marker += 4;

			mid.ChannelNumber = BitConverter.ToInt16(aMetaData, marker);
			marker += 2;

			mid.PointNumber = BitConverter.ToUInt32(aMetaData, marker);
			marker += 4;

			mid.SignSynchro = -1;
			// Versions 1 and 2 have no SignSynchro field in the stream, so it stays -1. Later
			// versions carry 2 bytes here.
			switch (m_CurrentVersion)
			{
				case 1:
				break;

				case 2:
				// Для обратной совместимости, значения SignSync записывается но в расчет не берется
				break;

				default:
				mid.SignSynchro = BitConverter.ToInt16(aMetaData, marker);
				marker += 2;
				break;
			}

			mid.AdditionalID = BitConverter.ToUInt32(aMetaData, marker);
			marker += 4;

			mid.AdditionalGuid = ReadGUID(aMetaData, ref marker);

			mid.MeasurementTimeUTC = BitConverter.ToInt64(aMetaData, marker);
			marker += 8;

			UInt16 DataValidity = BitConverter.ToUInt16(aMetaData, marker);
			mid.DataValidity = (ValidityDataTypes)DataValidity;
			marker += 2;

			// Возвращаем созданную структуру
			return mid;
		}

		// Запись информации про МИД (Measurement ID)
		//		mid						Структура с данными МИД
		//		msMetaData				Поток для записи информации сообщения
		internal void WriteMeasurementID(Astd3MemoryStream msMetaData, ref MeasurementID mid)
		{
			lock (m_Lock)
			{
				msMetaData.Write(BitConverter.GetBytes(mid.DeviceNumber));

				msMetaData.Write(BitConverter.GetBytes(mid.ChannelNumber));
				msMetaData.Write(BitConverter.GetBytes(mid.PointNumber));
				// SignSynchro is always written, so the layout matches only readers of version 3
				// or later.
				msMetaData.Write(BitConverter.GetBytes(mid.SignSynchro));
				msMetaData.Write(BitConverter.GetBytes(mid.AdditionalID));
				msMetaData.Write(mid.AdditionalGuid.ToByteArray());
				msMetaData.Write(BitConverter.GetBytes(mid.MeasurementTimeUTC));

				UInt16 DataValidity = (UInt16)(mid.DataValidity);
				msMetaData.Write(BitConverter.GetBytes(DataValidity));
			}
		}

		#endregion

		#region Чтение/запись вибро сигнала

		// Чтение информации про вибро-канал (заголовок для осциллограммы)
		//		Значение функции		Структура с данными вибро-канала
		//		aMetaData				Буфер с данными информации сообщения
		//		marker					Текущая позиция чтения в буфере
		//		waveIndex				Индекс описания осциллограммы в списке m_WaveInfoList
		internal VibroChannelRawDataWave ReadVibroChannelDataWave(Byte[] aMetaData, ref Int32 marker, out Int32 waveIndex)
		{
			// Создание струкуры
			VibroChannelRawDataWave vcrd = new VibroChannelRawDataWave();
			waveIndex = -1;

			// Заполнение струкуры
			vcrd.Unit = BitConverter.ToUInt16(aMetaData, marker);
			marker += 2;

			vcrd.HighFrequency = BitConverter.ToSingle(aMetaData, marker);
			marker += 4;

			vcrd.LowFrequency = BitConverter.ToSingle(aMetaData, marker);
			marker += 4;

			vcrd.Samples = BitConverter.ToUInt32(aMetaData, marker);
			marker += 4;

			vcrd.TimeInSeconds = BitConverter.ToUInt32(aMetaData, marker);
			marker += 4;

			vcrd.AverageType = BitConverter.ToUInt16(aMetaData, marker);
			marker += 2;

			vcrd.AverageNumber = BitConverter.ToUInt16(aMetaData, marker);
			marker += 2;

			vcrd.AverageAttenuation = BitConverter.ToSingle(aMetaData, marker);
			marker += 4;

			vcrd.AverageSyncType = BitConverter.ToUInt16(aMetaData, marker);
			marker += 2;

			vcrd.MinValue = BitConverter.ToSingle(aMetaData, marker);
			marker += 4;

			vcrd.MaxValue = BitConverter.ToSingle(aMetaData, marker);
			marker += 4;

			vcrd.Offset = BitConverter.ToUInt32(aMetaData, marker);
			marker += 4;

			vcrd.SynchroWaveCount = BitConverter.ToUInt16(aMetaData, marker);
			marker += 2;

			vcrd.SynchroWaveOffsets = new List<UInt32>();
			for (UInt16 i = 0; i < vcrd.SynchroWaveCount; ++i)
			{
				UInt32 swOffset = BitConverter.ToUInt32(aMetaData, marker);
				marker += 4;
				vcrd.SynchroWaveOffsets.Add(swOffset);
			}

			// Exactly one of Samples and TimeInSeconds must be nonzero. If both or neither are
			// set, the header is rejected.
			if ((vcrd.Samples != 0 && vcrd.TimeInSeconds != 0) || (vcrd.Samples == 0 && vcrd.TimeInSeconds == 0))
			{
				throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
			}
			
			if (vcrd.TimeInSeconds != 0)
			{
				// The sample count is derived from the duration. For example, 2 s at HighFrequency
				// 1000 gives 2 * 2.56 * 1000 = 5120 samples. Truncation by the cast can make it
				// disagree with ElementCount below.
				vcrd.Samples = (uint)((float)(vcrd.TimeInSeconds) * CF_TIME_SAMPLES * vcrd.HighFrequency);
			}
			
			
			// Поиск описания
			waveIndex = GetWaveIndex(vcrd.Offset);
			if (waveIndex == -1)
			{
				throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
			}

			WaveInfo wi = m_WaveInfoList[waveIndex];
			if (wi.ElementCount != vcrd.Samples)
			{
				throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
			}

			// Возвращаем созданную структуру
			return vcrd;
		}

		// Чтение информации про вибро-канал (заголовок для огибающей)
		//		Значение функции		Структура с данными вибро-канала
		//		aMetaData				Буфер с данными информации сообщения
		//		marker					Текущая позиция чтения в буфере
		//		waveIndex				Индекс описания осциллограммы в списке m_WaveInfoList
		internal VibroChannelRawDataEnvelope ReadVibroChannelDataEnvelope(Byte[] aMetaData, ref Int32 marker, out Int32 waveIndex)
		{
			// Создание струкуры
			VibroChannelRawDataEnvelope vcrd = new VibroChannelRawDataEnvelope();
			waveIndex = -1;

			// Заполнение струкуры
			vcrd.Unit = BitConverter.ToUInt16(aMetaData, marker);
			marker += 2;

			vcrd.HighFrequency = BitConverter.ToSingle(aMetaData, marker);
			marker += 4;

			vcrd.LowFrequency = BitConverter.ToSingle(aMetaData, marker);
			marker += 4;

			vcrd.Samples = BitConverter.ToUInt32(aMetaData, marker);
			marker += 4;

			vcrd.TimeInSeconds = BitConverter.ToUInt32(aMetaData, marker);
			marker += 4;

			vcrd.AverageType = BitConverter.ToUInt16(aMetaData, marker);
			marker += 2;

			vcrd.AverageNumber = BitConverter.ToUInt16(aMetaData, marker);
			marker += 2;

			vcrd.AverageAttenuation = BitConverter.ToSingle(aMetaData, marker);
			marker += 4;

			vcrd.AverageSyncType = BitConverter.ToUInt16(aMetaData, marker);
			marker += 2;

			vcrd.MinValue = BitConverter.ToSingle(aMetaData, marker);
			marker += 4;

			vcrd.MaxValue = BitConverter.ToSingle(aMetaData, marker);
			marker += 4;

			vcrd.Offset = BitConverter.ToUInt32(aMetaData, marker);
			marker += 4;

			vcrd.SynchroWaveCount = BitConverter.ToUInt16(aMetaData, marker);
			marker += 2;

			vcrd.SynchroWaveOffsets = new List<UInt32>();
			for (UInt16 i = 0; i < vcrd.SynchroWaveCount; ++i)
			{
				UInt32 swOffset = BitConverter.ToUInt32(aMetaData, marker);
				marker += 4;
				vcrd.SynchroWaveOffsets.Add(swOffset);
			}

			vcrd.FilterSettings = new List<PassBand>();
			UInt16 PassBandCount = BitConverter.ToUInt16(aMetaData, marker);
			marker += 2;
			// A single PassBand instance is reused on every pass. The list therefore stores
			// distinct values only if PassBand is a value type.
			PassBand pb = new PassBand();

			for(UInt16 i = 0; i < PassBandCount; ++i)
			{
				pb.LowFrequency = BitConverter.ToSingle(aMetaData, marker);
				marker += 4;

				pb.HighFrequency = BitConverter.ToSingle(aMetaData, marker);
				marker += 4;

				vcrd.FilterSettings.Add(pb);
			}

			if ((vcrd.Samples != 0 && vcrd.TimeInSeconds != 0) || (vcrd.Samples == 0 && vcrd.TimeInSeconds == 0))
			{
				throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
			}
			
			if (vcrd.TimeInSeconds != 0)
			{
				vcrd.Samples = (uint)((Single)(vcrd.TimeInSeconds) * CF_TIME_SAMPLES * vcrd.HighFrequency);
			}

			// Поиск описания
			waveIndex = GetWaveIndex(vcrd.Offset);
			if (waveIndex == -1)
			{
				throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
			}

			WaveInfo wi = m_WaveInfoList[waveIndex];
			if (wi.ElementCount != vcrd.Samples)
			{
				throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
			}

			// Возвращаем созданную структуру
			return vcrd;
		}

		// Заполнение вибро-канала информацией
		internal void FillUpVibroChannelData(ref MeasurementID mid, ref VibroChannelRawDataWave vcrd, DateTime measurementTime, IVibroChannelData vibroChannel)
		{
			IWave wave = (IWave)vibroChannel.Signal;

			vibroChannel.Properties.OrderNumer = mid.ChannelNumber;

			vibroChannel.Properties.SyncroId = (int)mid.SignSynchro;

			wave.MeasurementTime = measurementTime;
			wave.MinValue = vcrd.MinValue;
			wave.MaxValue = vcrd.MaxValue;
			wave.Validity = mid.DataValidity;

			// Информация про осцилограмму
			WaveProperties wp = wave.Properties;
			wp.OrderNumer = (int)mid.AdditionalID;
			wp.Identifier = mid.AdditionalGuid;
			wp.HighFrequency = vcrd.HighFrequency;
			wp.LowFrequency = vcrd.LowFrequency;
			wp.Samples = (int)vcrd.Samples;
			wp.AverageType = (AverageTypes)vcrd.AverageType;
			wp.AverageNumber = (int)vcrd.AverageNumber;
			wp.AverageAttenuation = vcrd.AverageAttenuation;
			wp.AverageSyncType = (SyncTypes)vcrd.AverageSyncType;
			wp.SignalType = SignalTypes.SIGNAL_TYPE_WAVE;
			wp.DataSize = DataSizes.INT16;
			wp.DataType = DataTypes.DIGITAL;
			wp.IsCalculated = false;
			wp.ParameterValueType = ValueTypes.SIGNAL_VALUE_TYPE;
			wp.UnitType = (UnitTypes)vcrd.Unit;
		}

		// Заполнение вибро-канала информацией
		internal void FillUpVibroChannelData(ref MeasurementID mid, ref VibroChannelRawDataEnvelope vcrd, DateTime measurementTime, IVibroChannelData vibroChannel)
		{
			IEnvelope envelope = (IEnvelope)vibroChannel.Signal;

			vibroChannel.Properties.OrderNumer = mid.ChannelNumber;

			vibroChannel.Properties.SyncroId = (int)mid.SignSynchro;

			envelope.MeasurementTime = measurementTime;
			envelope.MinValue = vcrd.MinValue;
			envelope.MaxValue = vcrd.MaxValue;
			envelope.Validity = mid.DataValidity;

			// Информация про огибающую
			EnvelopeProperties ep = envelope.Properties;
			ep.OrderNumer = (int)mid.AdditionalID;
			ep.Identifier = mid.AdditionalGuid;
			ep.HighFrequency = vcrd.HighFrequency;
			ep.LowFrequency = vcrd.LowFrequency;
			ep.Samples = (int)vcrd.Samples;
			ep.AverageType = (AverageTypes)vcrd.AverageType;
			ep.AverageNumber = (int)vcrd.AverageNumber;
			ep.AverageAttenuation = vcrd.AverageAttenuation;
			ep.AverageSyncType = (SyncTypes)vcrd.AverageSyncType;
			ep.SignalType = SignalTypes.SIGNAL_TYPE_ENVELOPE;
			ep.DataSize = DataSizes.INT16;
			ep.DataType = DataTypes.DIGITAL;
			ep.IsCalculated = false;
			ep.ParameterValueType = ValueTypes.UNKNOWN_VALUE_TYPE;
			ep.UnitType = (UnitTypes)vcrd.Unit;

			for(int i = 0; i < vcrd.FilterSettings.Count; ++i)
			{
				ep.AddFilter(vcrd.FilterSettings[i]);
			}
		}

		// Запись информации про вибро-канал (заголовок для осциллограммы)
		//		vcrd					Структура с данными вибро-канала
		//		msMetaData				Поток для записи информации сообщения
		internal void WriteVibroChannelData(Astd3MemoryStream msMetaData, ref VibroChannelRawDataWave vcrd)
		{
			lock (m_Lock)
			{
				msMetaData.Write(BitConverter.GetBytes(vcrd.Unit));
				msMetaData.Write(BitConverter.GetBytes(vcrd.HighFrequency));
				msMetaData.Write(BitConverter.GetBytes(vcrd.LowFrequency));
				msMetaData.Write(BitConverter.GetBytes(vcrd.Samples));
				msMetaData.Write(BitConverter.GetBytes(vcrd.TimeInSeconds));
				msMetaData.Write(BitConverter.GetBytes(vcrd.AverageType));
				msMetaData.Write(BitConverter.GetBytes(vcrd.AverageNumber));
				msMetaData.Write(BitConverter.GetBytes(vcrd.AverageAttenuation));
				msMetaData.Write(BitConverter.GetBytes(vcrd.AverageSyncType));
				msMetaData.Write(BitConverter.GetBytes(vcrd.MinValue));
				msMetaData.Write(BitConverter.GetBytes(vcrd.MaxValue));
				msMetaData.Write(BitConverter.GetBytes(vcrd.Offset));
				msMetaData.Write(BitConverter.GetBytes(vcrd.SynchroWaveCount));
				foreach (UInt32 SWoffsets in vcrd.SynchroWaveOffsets)
				{
					msMetaData.Write(BitConverter.GetBytes(SWoffsets));
				}
			}
		}

		// Запись информации про вибро-канал (заголовок для огибающей)
		//		vcrd					Структура с данными вибро-канала
		//		msMetaData				Поток для записи информации сообщения
		internal void WriteVibroChannelData(Astd3MemoryStream msMetaData, ref VibroChannelRawDataEnvelope vcrd)
		{
			lock (m_Lock)
			{
				msMetaData.Write(BitConverter.GetBytes(vcrd.Unit));
				msMetaData.Write(BitConverter.GetBytes(vcrd.HighFrequency));
				msMetaData.Write(BitConverter.GetBytes(vcrd.LowFrequency));
				msMetaData.Write(BitConverter.GetBytes(vcrd.Samples));
				msMetaData.Write(BitConverter.GetBytes(vcrd.TimeInSeconds));
				msMetaData.Write(BitConverter.GetBytes(vcrd.AverageType));
				msMetaData.Write(BitConverter.GetBytes(vcrd.AverageNumber));
				msMetaData.Write(BitConverter.GetBytes(vcrd.AverageAttenuation));
				msMetaData.Write(BitConverter.GetBytes(vcrd.AverageSyncType));
				msMetaData.Write(BitConverter.GetBytes(vcrd.MinValue));
				msMetaData.Write(BitConverter.GetBytes(vcrd.MaxValue));
				msMetaData.Write(BitConverter.GetBytes(vcrd.Offset));
				msMetaData.Write(BitConverter.GetBytes(vcrd.SynchroWaveCount));
				foreach (UInt32 SWoffsets in vcrd.SynchroWaveOffsets)
				{
					msMetaData.Write(BitConverter.GetBytes(SWoffsets));
				}
				msMetaData.Write(BitConverter.GetBytes((ushort)vcrd.FilterSettings.Count));
				for(int i = 0; i < vcrd.FilterSettings.Count; ++i)
				{
					// The pair is written low first and then high, matching
					// ReadVibroChannelDataEnvelope.
					msMetaData.Write(BitConverter.GetBytes(vcrd.FilterSettings[i].LowFrequency));
					msMetaData.Write(BitConverter.GetBytes(vcrd.FilterSettings[i].HighFrequency));
				}
			}
		}

		#endregion

		#region Чтение/запись параметра

		// Чтение информации про неосцилограммный параметр
		//		Значение функции		Структура с данными параметра
		//		aMetaData				Буфер с данными информации сообщения
		//		marker					Текущая позиция чтения в буфере
		internal ParameterRawData ReadParameterData(Byte[] aMetaData, ref Int32 marker)
		{
			// Создание струкуры
			ParameterRawData prd = new ParameterRawData();

			// Заполнение струкуры
			prd.Unit = BitConverter.ToUInt16(aMetaData, marker);
			marker += 2;

			prd.IsFloatValue = aMetaData[marker];
			marker += 1;

			// The value is either a float or three UInt16 fields. Any other flag byte is rejected,
			// because the record length would be unknown.
			if (prd.IsFloatValue == 0x01)	// 0x00 Unsigned Integer Number, Byte, 0x01 Real Number, Single
			{
				prd.FloatValue = BitConverter.ToSingle(aMetaData, marker);
				marker += 4;

				prd.IntValue = 0;
				prd.MinInt = 0;
				prd.MaxInt = 0;
			}
			else if (prd.IsFloatValue == 0x00)
			{
				prd.FloatValue = 0.0f;

				prd.IntValue = BitConverter.ToUInt16(aMetaData, marker);
				marker += 2;

				prd.MinInt = BitConverter.ToUInt16(aMetaData, marker);
				marker += 2;

				prd.MaxInt = BitConverter.ToUInt16(aMetaData, marker);
				marker += 2;
			}
			else
			{
				throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
			}

			// Возвращаем созданную структуру
			return prd;
		}

		// Чтение информации про неосцилограммный параметр
		//		Значение функции		Структура с данными параметра
		//		aMetaData				Буфер с данными информации сообщения
		//		marker					Текущая позиция чтения в буфере
		internal ParameterRawData ReadParameterDataVD_V_1_2(Byte[] aMetaData, ref Int32 marker)
		{
			// Создание струкуры
			ParameterRawData prd = new ParameterRawData();

			// Заполнение струкуры
			prd.Unit = BitConverter.ToUInt16(aMetaData, marker);
			marker += 2;

			prd.IsFloatValue = aMetaData[marker];
			marker += 1;

			// This reader expects both the float and the integer fields whatever the flag, so the
			// record is always 11 bytes after the flag.
			if (prd.IsFloatValue == 0x01)	// 0x00 Unsigned Integer Number, Byte, 0x01 Real Number, Single
			{
				prd.FloatValue = BitConverter.ToSingle(aMetaData, marker);
				marker += 4;

				prd.IntValue = BitConverter.ToUInt16(aMetaData, marker);
				marker += 2;

				prd.MinInt = BitConverter.ToUInt16(aMetaData, marker);
				marker += 2;

				prd.MaxInt = BitConverter.ToUInt16(aMetaData, marker);
				marker += 2;
			}
			else if (prd.IsFloatValue == 0x00)
			{
				prd.FloatValue = BitConverter.ToSingle(aMetaData, marker);
				marker += 4;

				prd.IntValue = BitConverter.ToUInt16(aMetaData, marker);
				marker += 2;

				prd.MinInt = BitConverter.ToUInt16(aMetaData, marker);
				marker += 2;

				prd.MaxInt = BitConverter.ToUInt16(aMetaData, marker);
				marker += 2;
			}
			else
			{
				throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
			}

			// Возвращаем созданную структуру
			return prd;
		}

		// Заполнение параметра информацией
		internal void FillUpParameterData(ref MeasurementID mid, ref ParameterRawData prd, DateTime measurementTime, IParameterChannelData param)
		{
			// Информация про параметр
			param.ChannelNumber = mid.ChannelNumber;
			param.MeasurementTime = measurementTime;
			param.FloatValue = prd.FloatValue;
			param.IntValue = prd.IntValue;
			param.MinInt = prd.MinInt;
			param.MaxInt = prd.MaxInt;
			param.IsFloatValue = (prd.IsFloatValue == 0x01);	// 0x00 Unsigned Integer Number, Byte, 0x01 Real Number, Single
			param.Validity = mid.DataValidity;

			ParameterProperties pp = param.Properties;
			pp.OrderNumer = (int)mid.AdditionalID;
			pp.Identifier = mid.AdditionalGuid;
			pp.DataSize = DataSizes.INT8;
			pp.DataType = DataTypes.DIGITAL;
			pp.IsCalculated = false;
			pp.ParameterValueType = ValueTypes.MEASURED_VALUE_TYPE;
			// A unit of 0 is mapped to -1.
			pp.UnitType = (prd.Unit == 0) ? UnitTypes.Undefined : (UnitTypes)prd.Unit;
		}

		// Запись информации про неосцилограммный параметр
		//		prd						Структура с данными параметра
		//		msMetaData				Поток для записи информации сообщения
		internal void WriteParameterData(Astd3MemoryStream msMetaData, ref ParameterRawData prd)
		{
			lock (m_Lock)
			{
				msMetaData.Write(BitConverter.GetBytes(prd.Unit));
				msMetaData.Write(prd.IsFloatValue);
				if (prd.IsFloatValue == 0x01)	// 0x00 Unsigned Integer Number, Byte, 0x01 Real Number, Single
				{
					msMetaData.Write(BitConverter.GetBytes(prd.FloatValue));
				}
				else
				{
					msMetaData.Write(BitConverter.GetBytes(prd.IntValue));
					msMetaData.Write(BitConverter.GetBytes(prd.MinInt));
					msMetaData.Write(BitConverter.GetBytes(prd.MaxInt));
				}
			}
		}

		#endregion

		#region Чтение/запись расчетного параметра

		// Чтение информации про расчетный параметр
		//		Значение функции		Структура с данными расчетного параметра
		//		aMetaData				Буфер с данными информации сообщения
		//		marker					Текущая позиция чтения в буфере
		internal BandRawData ReadBandData(Byte[] aMetaData, ref Int32 marker)
		{
			// Создание струкуры
			BandRawData brd = new BandRawData();

			// Заполнение структуры
			brd.BandID = BitConverter.ToUInt16(aMetaData, marker);
			marker += 2;

			brd.ValueType = aMetaData[marker];
			marker += 1;

			brd.Unit = BitConverter.ToUInt16(aMetaData, marker);
			marker += 2;

			brd.BandType = BitConverter.ToInt16(aMetaData, marker);
			marker += 2;

			brd.Multiplier = BitConverter.ToSingle(aMetaData, marker);
			marker += 4;
			
			brd.LowBandRange = BitConverter.ToSingle(aMetaData, marker);
			marker += 4;

			brd.HighBandRange = BitConverter.ToSingle(aMetaData, marker);
			marker += 4;

			brd.RelTachoChannelNumber = BitConverter.ToUInt16(aMetaData, marker);
			marker += 2;

			brd.Value = BitConverter.ToSingle(aMetaData, marker);
			marker += 4;

			brd.Flags = BitConverter.ToUInt16(aMetaData, marker);
			marker += 2;

			// Задаем значения по умолчанию
			brd.RelBands = null;
			brd.PhaseValue = 0.0f;
			// Without the phase flag, the phase is marked as faulted and set to 0.
			brd.PhaseValidity = ValidityDataTypes.FILE_OPA_FAULT;

			// Определение флагов
			Boolean isRelBand = ((brd.Flags & 0x01) != 0);
			Boolean isPhase = ((brd.Flags & 0x02) != 0);

			// Специальный для относительной полосы
			if (isRelBand)
			{
				// Чтение информации про дополнительные поля относительной полосы
				brd.RelBands = new List<RelBandPropRawData>();
				UInt16 nRelPropCount = BitConverter.ToUInt16(aMetaData, marker);
				marker += 2;

				for (UInt16 i = 0; i < nRelPropCount; ++i)
				{
					// Versions 1 and 2 stored only a 2-byte placeholder per entry, which is
					// skipped, so RelBands stays empty for them.
					switch (m_CurrentVersion)
					{
						case 1:
						case 2:
						// В прошлой версии записывался размер структуры не был верен
						// Считываем 2 байта и отбрасываем
						BitConverter.ToUInt16(aMetaData, marker);
						marker += 2;
						break;
						default:
						RelBandPropRawData relBandProp = new RelBandPropRawData();
						relBandProp.RBandProperties = new RelBandProperties();
						
						// Чтение номера тахо-канала
						UInt16 TachoChannelNumber = BitConverter.ToUInt16(aMetaData, marker);
						marker += 2;

						// Чтение типа
						UInt16 BandType = BitConverter.ToUInt16(aMetaData, marker);
						marker += 2;
						relBandProp.RBandProperties.BandType = (BandTypes)BandType;

						// Чтение множителя
						relBandProp.RBandProperties.Multiplier = BitConverter.ToSingle(aMetaData, marker);
						marker += 4;

						// Чтение нижней границы
						relBandProp.RBandProperties.LowBandRange = BitConverter.ToSingle(aMetaData, marker);
						marker += 4;

						// Чтение верхней границы
						relBandProp.RBandProperties.HighBandRange = BitConverter.ToSingle(aMetaData, marker);
						marker += 4;

						relBandProp.TachoChannelNumber = TachoChannelNumber;
						//Добавили в массив
						brd.RelBands.Add(relBandProp);
						break;
					}
				}
			}

			// Специальный для фазы
			if (isPhase)
			{
				// Чтение фазы
				brd.PhaseValue = BitConverter.ToSingle(aMetaData, marker);
				marker += 4;

				// Чтение достоверности фазы
				brd.PhaseValidity = (ValidityDataTypes)BitConverter.ToUInt16(aMetaData, marker);
				marker += 2;
			}

			// Проверка корректности данных
			BandTypes bandType = (BandTypes)brd.BandType;
			// The relative-band flag is valid only for REMAINDER bands, and the phase flag only
			// for ORDER or PARTIALORDER bands.
			if (isRelBand && bandType != BandTypes.REMAINDER)
			{
				// Указано событие о наличии относительной полосы, но при этом не сказано
				// что полоса - REMAINDER
				throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
			}
			if (isPhase && (bandType != BandTypes.ORDER && bandType != BandTypes.PARTIALORDER))
			{
				// Указано событие о наличии Фазы, но при этом не сказано
				// что полоса - лежит между 1 и 2
				throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
			}

			// Возвращаем созданную структуру
			return brd;
		}

		// Заполнение расчетного параметра информацией
		internal void FillUpCalcParameterData(ref MeasurementID mid, ref BandRawData brd, DateTime measurementTime, ICalcParameterData param)
		{
			// Информация про параметр
			param.MeasurementTime = measurementTime;
			param.Value = brd.Value;
			param.Validity = mid.DataValidity;

			ParameterProperties pp = param.Properties;
			pp.OrderNumer = (int)mid.AdditionalID;
			pp.Identifier = mid.AdditionalGuid;
			pp.DataSize = DataSizes.INT8;
			pp.DataType = DataTypes.DIGITAL;
			pp.IsCalculated = false;
			pp.ParameterValueType = (ValueTypes)brd.ValueType;
			pp.UnitType = (UnitTypes)brd.Unit;
		}

		// Заполнение расчетного параметра информацией
		internal void FillUpBandData(ref MeasurementID mid, ref BandRawData brd, DateTime measurementTime, IBandData band)
		{
			// Информация про параметр
			band.MeasurementTime = measurementTime;
			band.Value = brd.Value;
			band.Validity = mid.DataValidity;

			BandProperties bp = band.Properties;
			bp.OrderNumer = (int)mid.AdditionalID;
			bp.Identifier = mid.AdditionalGuid;
			bp.BandType = (BandTypes)brd.BandType;
			bp.LowBandRange = brd.LowBandRange;
			bp.HighBandRange = brd.HighBandRange;
			bp.DataSize = DataSizes.INT8;
			bp.DataType = DataTypes.DIGITAL;
			bp.IsCalculated = true;
			bp.ParameterValueType = (ValueTypes)brd.ValueType;
			bp.UnitType = (UnitTypes)brd.Unit;

			BandTypes bt = (BandTypes)brd.BandType;

			// Специально для относительных полос
			if (bt == BandTypes.PARTIALORDER || bt == BandTypes.ORDER)
			{
				IRelativeBandData relBand = band as IRelativeBandData;
				System.Diagnostics.Debug.Assert(relBand != null);

				relBand.TachoChannelNumber = brd.RelTachoChannelNumber;
				relBand.RelProperties.Multiplier = brd.Multiplier;

				Boolean isPhase = ((brd.Flags & 0x02) != 0);
				if (isPhase)
				{
					// Генерируем исключение если фаза уже была загружена
					if (relBand.Phase != null)
					{
						throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
					}

					ICalcParameterData phase = ((relBand as RelativeBandData)._CreatePhase());
					phase.Value = brd.PhaseValue;
					phase.MeasurementTime = measurementTime;
				}
			}
			else if (bt == BandTypes.REMAINDER)
			{
				RemainderBandData remBand = band as RemainderBandData;
				System.Diagnostics.Debug.Assert(remBand != null);

				// RelBands is null unless flag 0x01 was read, and ReadBandData allows that flag
				// only for REMAINDER, so a REMAINDER band without that flag has no entries to add.
				if (brd.RelBands != null)
				foreach(RelBandPropRawData relBandProp in brd.RelBands)
				{
					IRelativeBandProperties relProps = remBand.AddNewRelBandProperties();
					relProps.TachoChannelNumber = relBandProp.TachoChannelNumber;
					relProps.RelProperties = relBandProp.RBandProperties;
				}
			}
		}

		// Запись информации про расчетный параметр
		//		brd						Структура с данными расчетного параметра
		//		msMetaData				Поток для записи информации сообщения
		internal void WriteBandData(Astd3MemoryStream msMetaData, ref BandRawData brd)
		{
			lock (m_Lock)
			{
				msMetaData.Write(BitConverter.GetBytes(brd.BandID));
				msMetaData.Write(brd.ValueType);
				msMetaData.Write(BitConverter.GetBytes(brd.Unit));

				msMetaData.Write(BitConverter.GetBytes(brd.BandType));
				msMetaData.Write(BitConverter.GetBytes(brd.Multiplier));
				msMetaData.Write(BitConverter.GetBytes(brd.LowBandRange));
				msMetaData.Write(BitConverter.GetBytes(brd.HighBandRange));

				msMetaData.Write(BitConverter.GetBytes(brd.RelTachoChannelNumber));

				msMetaData.Write(BitConverter.GetBytes(brd.Value));

				msMetaData.Write(BitConverter.GetBytes(brd.Flags));

				if ((brd.Flags & 0x01) != 0)
				{
					msMetaData.Write(BitConverter.GetBytes((ushort)brd.RelBands.Count));
					foreach (RelBandPropRawData relProps in brd.RelBands)
					{
						// Запись номера тахо-канала
						msMetaData.Write(BitConverter.GetBytes(relProps.TachoChannelNumber));
						// Запись типа полосы
						UInt16 bandType = (UInt16)(relProps.RBandProperties.BandType);
						msMetaData.Write(BitConverter.GetBytes(bandType));
						// Запись множителя
						msMetaData.Write(BitConverter.GetBytes(relProps.RBandProperties.Multiplier));
						// Запись нижней границы
						msMetaData.Write(BitConverter.GetBytes(relProps.RBandProperties.LowBandRange));
						// Запись верхней границы
						msMetaData.Write(BitConverter.GetBytes(relProps.RBandProperties.HighBandRange));
					}
				}
				if ((brd.Flags & 0x02) != 0)
				{
					msMetaData.Write(BitConverter.GetBytes(brd.PhaseValue));
					msMetaData.Write(BitConverter.GetBytes((UInt16)(brd.PhaseValidity)));
				}
			}
		}

		#endregion

		#region Чтение/запись секции данных

		// Чтение информации про осциллограммы и синхро-блоки
		//		beginOffset				Смешение первого описания осциллограммы
		//		beginSynchWaveOffset	Смешение первого описания синхронного блока
		internal void ReadDataSectionInfo(UInt32 beginWaveOffset = 0, UInt32 beginSynchWaveOffset = 0)
		{
			lock (m_Lock)
			{
				UInt32 offset = 0;
				Byte[] ReadBuffer = null;

				// Чтение размера массива V-1 структуры
				m_File.CurrentDataPosition = 0;
				m_File.ReadData(4, ref ReadBuffer);
				BitConverter.ToUInt32(ReadBuffer, 0);

				m_File.ReadData(4, ref ReadBuffer);
				UInt32 WaveInfoSize = BitConverter.ToUInt32(ReadBuffer, 0);
				// Стало смещением следующей структуры
				m_WaveDataOffset = 4 * 2;

				// Чтение информации про осциллограммы
				// !!! 2 - размер текущей V-структуры
				offset = beginWaveOffset;
				m_UnchangeableWaveCount = 0;
				m_WrittenWaveCount = 0;
				m_WaveInfoList.Clear();
				// Each descriptor is read from its header, and the position then jumps by wi.Size
				// to skip its sample data. The loop ends when the accumulated sizes reach the
				// declared section size.
				while (offset < WaveInfoSize)
				{
					UInt32 SeekPos = m_File.CurrentDataPosition;

					m_File.ReadData(4, ref ReadBuffer);
					UInt32 dataFormat = BitConverter.ToUInt32(ReadBuffer, 0);

					m_File.ReadData(4, ref ReadBuffer);
					Single A = BitConverter.ToSingle(ReadBuffer, 0);

					m_File.ReadData(4, ref ReadBuffer);
					Single B = BitConverter.ToSingle(ReadBuffer, 0);

					m_File.ReadData(4, ref ReadBuffer);
					UInt32 count = BitConverter.ToUInt32(ReadBuffer, 0);

					// Stored offsets are relative to the first wave structure. This is how
					// m_WaveDataOffset + Offset addresses a structure in the file.
					WaveInfo wi = new WaveInfo(offset - beginWaveOffset, count, dataFormat, A, B);
					m_WaveInfoList.Add(wi);
					m_File.CurrentDataPosition = SeekPos + wi.Size;

					offset += wi.Size;
					++m_UnchangeableWaveCount;
					++m_WrittenWaveCount;
				}

				// Счетчик смещений блоков данных осциллограмм стоит после всех
				// описаний осциллограмм: т.е. смещение первого =
				//	= WORD(размер) + WORD(резерв) + DWORD(смещение секции с данными) + 
				//		+ DWORD(размер секции с информацией про осциллограммы)
				if (offset > WaveInfoSize)
				{
					throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
				}
				m_File.ReadData(4, ref ReadBuffer);
				UInt32 SynchWaveInfoSize = BitConverter.ToUInt32(ReadBuffer, 0);

				// Чтение информации про осциллограммы
				// !!! 4 - размер размеров секций данных осциллограмм и синхронных блоков
				m_SynchroWaveDataOffset = m_WaveDataOffset + (WaveInfoSize - beginWaveOffset) + 4;
				// !!! 2 - размер текущей V-структуры
				offset = beginSynchWaveOffset;
				m_UnchangeableSynchroWaveCount = 0;
				m_WrittenSynchroWaveCount = 0;
				m_SynchroWaveInfoList.Clear();
				while (offset < SynchWaveInfoSize)
				{
					UInt32 SeekPos = m_File.CurrentDataPosition;

					m_File.ReadData(4, ref ReadBuffer);
					// The stored offset field is read and discarded. The offset is recomputed from
					// the running position instead.
					BitConverter.ToUInt32(ReadBuffer, 0);

					m_File.ReadData(2, ref ReadBuffer);
					UInt16 tachonumber = BitConverter.ToUInt16(ReadBuffer, 0);

					m_File.ReadData(4, ref ReadBuffer);
					UInt32 resolution = BitConverter.ToUInt32(ReadBuffer, 0);

					m_File.ReadData(4, ref ReadBuffer);
					UInt32 count = BitConverter.ToUInt32(ReadBuffer, 0);

					SynchroWaveInfo swi = new SynchroWaveInfo(offset - beginSynchWaveOffset, count, tachonumber, resolution);
					m_SynchroWaveInfoList.Add(swi);
					m_File.CurrentDataPosition = SeekPos + swi.Size;

					offset += swi.Size;
					++m_UnchangeableSynchroWaveCount;
					++m_WrittenSynchroWaveCount;
				}

			}
		}

		// Запись информации про осциллограммы и синхро-блоки для только что созданного файла
		internal void WriteEmptyDataSectionInfo()
		{
			lock (m_Lock)
			{
				Astd3MemoryStream ms = new Astd3MemoryStream(CodePage);

				ms.Write(BitConverter.GetBytes(DATA_FORMAT_VERSION));

				ms.Write(BitConverter.GetBytes(0));
				ms.Write(BitConverter.GetBytes(0));

				m_File.CurrentDataPosition = 0;
				m_File.WriteData(ms.ToArray());

				// This matches the layout just written: version at byte 0, wave size at byte 4,
				// and wave structures from byte 8. The sync size field takes bytes 8 to 11, so
				// sync structures start at byte 12.
				m_WaveDataOffset = 8;
				m_SynchroWaveDataOffset = m_WaveDataOffset + 4;
			}
		}

		// Запись информации про осциллограммы и синхро-блоки
		internal void WriteDataSectionInfo()
		{
			lock (m_Lock)
			{
				Astd3MemoryStream ms = new Astd3MemoryStream(CodePage);

				// Сохраняем изменения, которые были сделаны с последнего сохранения информации про осциллограммы
				for (int i = (int)m_UnchangeableWaveCount; i < (int)m_WrittenWaveCount; ++i)
				{
					ms.Position = 0;
					ms.SetLength(0);
					WriteWaveInfoHeaderToStream(i, ms);

					// Rewrites only the headers of structures already in the file but not yet
					// counted as unchangeable, in place at their stored offsets, so the file size
					// does not change here.
					m_File.CurrentDataPosition = m_WaveDataOffset + m_WaveInfoList[i].Offset;
					m_File.WriteData(ms.ToArray());
				}

				// Сохраняем изменения, которые были сделаны с последнего сохранения информации про синхро-блоки
				for (int i = (int)m_UnchangeableSynchroWaveCount; i < (int)m_WrittenSynchroWaveCount; ++i)
				{
					ms.Position = 0;
					ms.SetLength(0);
					WriteSynchroWaveInfoHeaderToStream(i, ms);

					m_File.CurrentDataPosition = m_SynchroWaveDataOffset + m_SynchroWaveInfoList[i].Offset;
					m_File.WriteData(ms.ToArray());
				}

				// Сохраняем информацию про новые осциллограммы
				if (m_WrittenWaveCount < m_WaveInfoList.Count)
				{
					// Сохраняем информацию про осциллограммы
					ms.Position = 0;
					ms.SetLength(0);
					for (int i = (int)m_WrittenWaveCount; i < m_WaveInfoList.Count; ++i)
					{
						WriteWaveInfoHeaderToStream(i, ms);
					}

					if (m_WrittenWaveCount > 0)
					{
						WaveInfo wi = m_WaveInfoList[(int)m_WrittenWaveCount - 1];
						m_File.CurrentDataPosition = m_WaveDataOffset + wi.Offset + wi.Size;
					}
					else
					{
						m_File.CurrentDataPosition = m_WaveDataOffset;
					}
					// ReplaceData with zero length inserts the new headers after the last written
					// structure instead of overwriting, so every byte after this point, including
					// the sync-block section, moves forward by the inserted size.
					m_File.ReplaceData(0, ms.ToArray());

					// Устанавливаем новое смещение
					m_SynchroWaveDataOffset += (uint)(ms.Size);
					
					// Новые осциллограммы - записаны
					m_WrittenWaveCount = (UInt32)m_WaveInfoList.Count;
				}

				// Сохраняем информацию про новые синхро-блоки
				if (m_WrittenSynchroWaveCount < m_SynchroWaveInfoList.Count)
				{
					// Информацию про новые синхро-блоки
					ms.Position = 0;
					ms.SetLength(0);
					for (int i = (int)m_WrittenSynchroWaveCount; i < m_SynchroWaveInfoList.Count; ++i)
					{
						WriteSynchroWaveInfoHeaderToStream(i, ms);
					}

					if (m_WrittenSynchroWaveCount > 0)
					{
						SynchroWaveInfo swi = m_SynchroWaveInfoList[(int)m_WrittenSynchroWaveCount - 1];
						m_File.CurrentDataPosition = m_SynchroWaveDataOffset + swi.Offset + swi.Size;
					}
					else
					{
						m_File.CurrentDataPosition = m_SynchroWaveDataOffset;
					}
					m_File.ReplaceData(0, ms.ToArray());

					// Новые синхро-блоки - записаны
					m_WrittenSynchroWaveCount = (UInt32)m_SynchroWaveInfoList.Count;
				}

				// Сохраняем размер V-структур
				UInt32 totalWaveDataSize = 0;
				UInt32 totalSynchroWaveDataSize = 0;
				foreach (WaveInfo wi in m_WaveInfoList)
				{
					totalWaveDataSize += wi.Size;
				}

				// The 4-byte size field sits just before the first wave structure, so
				// m_WaveDataOffset - 4 addresses it. With the layout of a new file this is
				// position 4.
				m_File.CurrentDataPosition = m_WaveDataOffset - 4;
				m_File.WriteData(BitConverter.GetBytes(totalWaveDataSize));

				foreach (SynchroWaveInfo swi in m_SynchroWaveInfoList)
				{
					totalSynchroWaveDataSize += swi.Size;
				}

				// The sync section size field sits 4 bytes before its first structure, matching
				// the "+ 4" used when m_SynchroWaveDataOffset is set in ReadDataSectionInfo and
				// WriteEmptyDataSectionInfo.
				m_File.CurrentDataPosition = m_SynchroWaveDataOffset - 4;
				m_File.WriteData(BitConverter.GetBytes(totalSynchroWaveDataSize));
			}
		}

		internal virtual void OnDeleteSynchroWave(int index)
		{
		}

		// Удалить не нужные синхро-блоки
		internal void RemoveUnreferencedSynchroWaves()
		{
			lock (m_Lock)
			{
				// Only structures loaded from the file as unchangeable are skipped, so blocks
				// added in this session are candidates for removal.
				int index = (int)m_UnchangeableSynchroWaveCount;
				while (index < m_SynchroWaveInfoList.Count)
				{
					SynchroWaveInfo swi = m_SynchroWaveInfoList[index];
					if (swi.RefCount == 0)
					{
						// Удалить синхро-блок
						uint nSynchroWaveSize = swi.Size;

						// Если в файле этот синхроблок есть - удалить информацию про него
						if (index < m_WrittenSynchroWaveCount)
						{
							m_File.CurrentDataPosition = m_SynchroWaveDataOffset + swi.Offset;
							// Deleting the bytes pulls every following block back, so the
							// in-memory offsets below must drop by the same size.
							m_File.ReplaceData(nSynchroWaveSize, new byte[0]);
							// A removed block that was written lowers the written count. This
							// keeps indices below the count mapped to blocks that are present in
							// the file.
							m_WrittenSynchroWaveCount--;
						}

						m_SynchroWaveInfoList.RemoveAt(index);

						// Смещения остальных синхро-блоков уменьшаются на размер удаленного синхро-блока
						for (int i = index; i < m_SynchroWaveInfoList.Count; ++i)
						{
							m_SynchroWaveInfoList[i].Offset -= nSynchroWaveSize;
						}

						// This is called after the list shift, so derived classes see the index
						// that now holds the next block.
						OnDeleteSynchroWave(index);
					}
					else
					{
						// The index advances only when nothing was removed, because RemoveAt
						// already moved the next item into this slot.
						++index;
					}
				}
			}
		}
		#endregion

		#region Управление списком осциллограмм/синхро-блоков

		// Проверить, существует ли описание осциллограммы с таким смешением
		internal Int32 GetWaveIndex(UInt32 nOffset)
		{
			Int32 nIndex = -1;

			lock (m_Lock)
			{
				nIndex = m_WaveInfoList.FindIndex(delegate(WaveInfo wi) { return (wi.Offset == nOffset); });
			}

			return nIndex;
		}

		// Получить описание осциллограммы с таким смешением
		internal WaveInfo GetWaveInfo(UInt32 nOffset)
		{
			WaveInfo waveInfo = null;

			lock (m_Lock)
			{
				waveInfo = m_WaveInfoList.Find(delegate(WaveInfo wi) { return (wi.Offset == nOffset); });
			}

			return waveInfo;
		}


		// Получить индекс описания синхро-блока с таким смешением
		internal Int32 GetSynchroWaveIndex(UInt32 nOffset)
		{
			Int32 nIndex = -1;

			lock (m_Lock)
			{
				nIndex = m_SynchroWaveInfoList.FindIndex(delegate(SynchroWaveInfo swi) { return (swi.Offset == nOffset); });
			}

			return nIndex;
		}

		// Получить описание синхро-блока с таким смешением
		internal SynchroWaveInfo GetSynchroWaveInfo(UInt32 nOffset)
		{
			SynchroWaveInfo synchroWaveInfo = null;

			lock (m_Lock)
			{
				synchroWaveInfo = m_SynchroWaveInfoList.Find(delegate(SynchroWaveInfo swi) { return (swi.Offset == nOffset); });
			}

			return synchroWaveInfo;
		}


		// Добавить описание новой осциллограммы
		internal Int32 AddNewWave()
		{
			Int32 nIndex = -1;

			lock (m_Lock)
			{
				// Расчитываем смешение последней осциллограммы
				UInt32 nOffset = 0;
				nIndex = m_WaveInfoList.Count;
				if (nIndex > 0)
				{
					// A new descriptor starts where the previous one ends. With zero elements, its
					// Size is just its header until data is written.
					nOffset = m_WaveInfoList[nIndex - 1].Offset + m_WaveInfoList[nIndex - 1].Size;
				}

				// Создаем новую
				WaveInfo wi = new WaveInfo(nOffset, 0, 0, 0, 0);
				// Добавляем в список
				m_WaveInfoList.Add(wi);
			}

			return nIndex;
		}

		// Добавить описание нового синхро-блока
		internal Int32 AddNewSynchroWave()
		{
			Int32 nIndex = -1;

			lock (m_Lock)
			{
				// Расчитываем смешение последнего синхро-блока
				UInt32 nOffset = 0;
				nIndex = m_SynchroWaveInfoList.Count;
				if (nIndex > 0)
				{
					nOffset = m_SynchroWaveInfoList[nIndex - 1].Offset + m_SynchroWaveInfoList[nIndex - 1].Size;
				}

				// Создаем новый
				SynchroWaveInfo swi = new SynchroWaveInfo(nOffset, 0, 0, 0);
				// Добавляем в список
				m_SynchroWaveInfoList.Add(swi);
			}

			return nIndex;
		}
		#endregion

		#region Управление секциями данных

		// Чтение блока данных из текущей позиции файла
		//		elementCount			Количество элементов
		//		elementSize				Размер одного элемента в байтах
		private Byte[] ReadSectionData(UInt32 elementCount, UInt32 elementSize)
		{
			// The size is computed in 64 bits so a large element count cannot wrap before the
			// check against the 32-bit read size limit.
			UInt64 byteCount = (UInt64)elementCount * elementSize;
			if (byteCount > UInt32.MaxValue)
			{
				throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
			}

			Byte[] buffer = null;
			m_File.ReadData((UInt32)byteCount, ref buffer);
			// A short read is treated as corrupt data rather than letting the conversion loop
			// index past the buffer.
			if (byteCount > 0 && (buffer == null || (UInt64)buffer.LongLength < byteCount))
			{
				throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
			}

			return buffer;
		}

		// Получить сигнал (в виде шортов) еще не доступных в текущей ревизии файла
		internal UInt16[] ReadWaveDataAsWord(Int32 index)
		{
			UInt16[] data = null;

			lock (m_Lock)
			{
				WaveInfo wi = m_WaveInfoList[index];

				// Проверка - необходимо ли вообще что-нибудь делать
				// Если сигнала не существует - возвращаем пустой массив
				if (index >= m_WrittenWaveCount)
				{
					data = new UInt16[0];
					return data;
				}

				if (wi.DataFormat == WaveInfo.DATA_FORMAT_FLOAT)
				{
					// Как Int16
					Byte[] buffer = null;

					// Converting floats back to raw counts divides by A, so an A near zero is
					// rejected.
					if (Math.Abs(wi.A) < 0.001f)
					{
						// A не должен быть равен 0
						throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
					}

					m_File.CurrentDataPosition = m_WaveDataOffset + wi.Offset + wi.HeaderSize;
					buffer = ReadSectionData(wi.ElementCount, 4);

					data = new UInt16[(long)wi.ElementCount];
					for (Int64 i = 0; i < (long)wi.ElementCount; ++i)
					{
						float fvalue = BitConverter.ToSingle(buffer, (int)(i * 4));
						// Convert.ToUInt16 rounds and throws OverflowException when the scaled
						// value falls outside 0 to 65535.
						data[i] = Convert.ToUInt16((fvalue - wi.B) / wi.A);
					}
				}
				else
				{
					// Как UInt16
					Byte[] buffer = null;

					m_File.CurrentDataPosition = m_WaveDataOffset + wi.Offset + wi.HeaderSize;
					buffer = ReadSectionData(wi.ElementCount, 2);

					data = new UInt16[(long)wi.ElementCount];
					for (Int64 i = 0; i < (long)wi.ElementCount; ++i)
					{
						data[i] = BitConverter.ToUInt16(buffer, (int)(i * 2));
					}
				}
			}
			// Возвращаем сигнал
			return data;
		}

		// Сохранить сигнал (в виде шортов)
		internal void WriteWaveDataAsWord(Int32 index, UInt16[] data)
		{
			lock (m_Lock)
			{
				// Запись информации про секции данных
				WaveInfo wi = m_WaveInfoList[index];

				uint oldWaveDataSize = wi.Size - wi.HeaderSize;
				Astd3MemoryStream ms = new Astd3MemoryStream(CodePage);

				// Any structures between the last written one and this index have their headers
				// prepended, so headers and data stay contiguous in index order in the file.
				for (int i = (int)m_WrittenWaveCount; i <= index; ++i)
				{
					WriteWaveInfoHeaderToStream(i, ms);
				}

				foreach (UInt16 v in data)
				{
					ms.Write(BitConverter.GetBytes(v));
				}

				// Запись собственно осциллограммы:
				// все осциллограммы, индекс которых меньше количества записанных
				uint newSeekPos = 0;
				// An existing wave keeps its header, and only its data bytes (Size minus
				// HeaderSize) are replaced. A new wave is inserted with zero bytes replaced,
				// because oldWaveDataSize is whatever the in-memory descriptor holds, which is 0
				// for a fresh one.
				if (index < m_WrittenWaveCount)
				{
					// Ложим в то место, где хранилась старая осциллограмма
					newSeekPos = m_WaveDataOffset + wi.Offset + wi.HeaderSize;
				}
				else
				{
					// Создается новая осциллограмма - ложим ее в конец
					if (m_WrittenWaveCount > 0)
					{
						WaveInfo prevWI = m_WaveInfoList[(int)m_WrittenWaveCount - 1];
						newSeekPos = m_WaveDataOffset + prevWI.Offset + prevWI.Size;
					}
					else
					{
						newSeekPos = m_WaveDataOffset;
					}
				}
				// Осуществляем запись
				m_File.CurrentDataPosition = newSeekPos;
				m_File.ReplaceData(oldWaveDataSize, ms.ToArray());

				// Обновляем информацию про описание сигнала
				wi.DataFormat = WaveInfo.DATA_FORMAT_WORD;	// Как UInt16
				wi.ElementCount = (UInt32)data.Length;

				// Записали еще не записанные осциллограммы
				m_WrittenWaveCount = Math.Max(m_WrittenWaveCount, (UInt32)(index + 1));

				// Переустанавливаем смещение расположения секций данных с синхронными блоками
				m_SynchroWaveDataOffset = m_SynchroWaveDataOffset + (uint)ms.Size - oldWaveDataSize;

				// Изменяем смещения всех последующих секций
				for (int i = index + 1; i < m_WaveInfoList.Count; ++i)
				{
					m_WaveInfoList[i].Offset = m_WaveInfoList[i - 1].Offset + m_WaveInfoList[i - 1].Size;
				}
			}
		}

		// Получить осциллограмму (в виде флоатов)
		internal Single[] ReadWaveDataAsFloat(Int32 index)
		{
			Single[] data = null;

			lock (m_Lock)
			{
				WaveInfo wi = m_WaveInfoList[index];

				// Проверка - необходимо ли вообще что-нибудь делать
				// Если сигнала не существует - возвращаем пустой массив
				if (index >= m_WrittenWaveCount)
				{
					data = new Single[0];
					return data;
				}

				if (wi.DataFormat == WaveInfo.DATA_FORMAT_FLOAT)
				{
					// Как Single
					Byte[] buffer = null;

					m_File.CurrentDataPosition = m_WaveDataOffset + wi.Offset + wi.HeaderSize;
					buffer = ReadSectionData(wi.ElementCount, 4);

					data = new Single[wi.ElementCount];
					for (Int64 i = 0; i < (Int64)wi.ElementCount; ++i)
					{
						data[i] = BitConverter.ToSingle(buffer, (Int32)(i * 4));
					}
				}
				else
				{
					// Как UInt16
					Byte[] buffer = null;

					m_File.CurrentDataPosition = m_WaveDataOffset + wi.Offset + wi.HeaderSize;
					buffer = ReadSectionData(wi.ElementCount, 2);

					data = new Single[wi.ElementCount];
					for (Int64 i = 0; i < (Int64)wi.ElementCount; ++i)
					{
						UInt16 shValue = BitConverter.ToUInt16(buffer, (Int32)(i * 2));
						// This is the linear scale: value = A * raw + B. For example, raw 1000
						// with A 0.01 and B -5 gives 5.
						data[i] = (Single)(wi.A * Convert.ToSingle(shValue) + wi.B);
					}
				}
			}
			// Возвращаем сигнал
			return data;
		}

		// Сохранить осциллограмму (в виде флоатов)
		internal void WriteWaveDataAsFloat(Int32 index, Single[] data)
		{
			lock (m_Lock)
			{
				// Запись информации про секции данных
				WaveInfo wi = m_WaveInfoList[index];

				// This mirrors WriteWaveDataAsWord, but each sample takes 4 bytes and the format
				// is marked as 1.
				uint oldWaveDataSize = wi.Size - wi.HeaderSize;
				Astd3MemoryStream ms = new Astd3MemoryStream(CodePage);

				for (int i = (int)m_WrittenWaveCount; i <= index; ++i)
				{
					WriteWaveInfoHeaderToStream(i, ms);
				}

				foreach (Single v in data)
				{
					Single value = (Single)v;
					ms.Write(BitConverter.GetBytes(value));
				}

				// Запись собственно осциллограммы:
				// все осциллограммы, индекс которых меньше количества записанных
				uint newSeekPos = 0;
				if (index < m_WrittenWaveCount)
				{
					// Ложим в то место, где хранилась старая осциллограмма
					newSeekPos = m_WaveDataOffset + wi.Offset + wi.HeaderSize;
				}
				else
				{
					// Создается новая осциллограмма - ложим ее в конец
					if (m_WrittenWaveCount > 0)
					{
						WaveInfo prevWI = m_WaveInfoList[(int)m_WrittenWaveCount - 1];
						newSeekPos = m_WaveDataOffset + prevWI.Offset + prevWI.Size;
					}
					else
					{
						newSeekPos = m_WaveDataOffset;
					}
				}
				// Осуществляем запись
				m_File.CurrentDataPosition = newSeekPos;
				m_File.ReplaceData(oldWaveDataSize, ms.ToArray());

				// Обновляем информацию про описание сигнала
				wi.DataFormat = WaveInfo.DATA_FORMAT_FLOAT;	// Как Single
				wi.ElementCount = (UInt32)data.Length;

				// Записали еще не записанные осциллограммы
				m_WrittenWaveCount = Math.Max(m_WrittenWaveCount, (UInt32)(index + 1));

				// Переустанавливаем смещение расположения секций данных с синхронными блоками
				m_SynchroWaveDataOffset = m_SynchroWaveDataOffset + (uint)ms.Size - oldWaveDataSize;

				// Изменяем смещения всех последующих секций
				for (int i = index + 1; i < m_WaveInfoList.Count; ++i)
				{
					m_WaveInfoList[i].Offset = m_WaveInfoList[i - 1].Offset + m_WaveInfoList[i - 1].Size;
				}
			}
		}

		// Получить коэффициент A осциллограммы
		internal Single GetWaveCoeffA(Int32 index)
		{
			Single val;

			lock (m_Lock)
			{
				val = m_WaveInfoList[index].A;
			}

			return val;
		}

		internal void SetWaveCoeffA(Int32 index, Single value)
		{
			lock (m_Lock)
			{
				m_WaveInfoList[index].A = value;
			}
		}

		// Получить коэффициент B осциллограммы
		internal Single GetWaveCoeffB(Int32 index)
		{
			Single val;

			lock (m_Lock)
			{
				val = m_WaveInfoList[index].B;
			}
			
			return val;
		}

		internal void SetWaveCoeffB(Int32 index, Single value)
		{
			lock (m_Lock)
			{
				m_WaveInfoList[index].B = value;
			}
		}

		// Получить сигнал синхро-блока
		internal uint[] ReadSynchroWaveData(Int32 index)
		{
			uint[] data = null;

			lock (m_Lock)
			{
				SynchroWaveInfo swi = m_SynchroWaveInfoList[index];

				// Проверка - необходимо ли вообще что-нибудь делать
				// Если сигнала не существует - возвращаем пустой массив
				if (index >= m_WrittenSynchroWaveCount)
				{
					data = new uint[0];
					return data;
				}

				// Синхро-блок записан - читаем его
				Byte[] buffer = null;

				m_File.CurrentDataPosition = m_SynchroWaveDataOffset + swi.Offset + swi.HeaderSize;
				buffer = ReadSectionData(swi.ElementCount, 4);

				data = new uint[(long)swi.ElementCount];
				for (Int64 i = 0; i < (long)swi.ElementCount; ++i)
				{
					data[i] = BitConverter.ToUInt32(buffer, (Int32)(i * 4));
				}
			}

			return data;
		}

		// Сохранить сигнал синхро-блока
		internal void WriteSynchroWaveData(Int32 index, uint[] data)
		{
			lock (m_Lock)
			{
				// Запись информации про секции данных
				SynchroWaveInfo swi = m_SynchroWaveInfoList[index];

				// Unlike the wave writers, this does not adjust m_SynchroWaveDataOffset, because
				// the sync section follows the wave section.
				uint oldWaveDataSize = swi.Size - swi.HeaderSize;
				Astd3MemoryStream ms = new Astd3MemoryStream(CodePage);

				for (int i = (int)m_WrittenSynchroWaveCount; i <= index; ++i)
				{
					WriteSynchroWaveInfoHeaderToStream(i, ms);
				}

				foreach (uint v in data)
				{
					ms.Write(BitConverter.GetBytes(v));
				}

				// Запись собственно блока:
				// все блоки, индекс которых меньше количества записанных
				uint newSeekPos = 0;
				if (index < m_WrittenSynchroWaveCount)
				{
					// Ложим в то место, где хранился старый блок
					newSeekPos = m_SynchroWaveDataOffset + swi.Offset + swi.HeaderSize;
				}
				else
				{
					// Создается новый блок - ложим в конец
					if (m_WrittenSynchroWaveCount > 0)
					{
						SynchroWaveInfo prevSWI = m_SynchroWaveInfoList[(int)m_WrittenSynchroWaveCount - 1];
						newSeekPos = m_SynchroWaveDataOffset + prevSWI.Offset + prevSWI.Size;
					}
					else
					{
						newSeekPos = m_SynchroWaveDataOffset;
					}
				}

				// Осуществляем запись
				m_File.CurrentDataPosition = newSeekPos;
				m_File.ReplaceData(oldWaveDataSize, ms.ToArray());

				// Обновляем информацию про описание синхро-блока
				swi.ElementCount = (UInt32)data.Length;

				// Записали еще не записанные синхро-блоки
				m_WrittenSynchroWaveCount = Math.Max(m_WrittenSynchroWaveCount, (UInt32)(index + 1));

				// Изменяем смещения всех последующих блоков
				for (int i = index + 1; i < m_SynchroWaveInfoList.Count; ++i)
				{
					m_SynchroWaveInfoList[i].Offset = m_SynchroWaveInfoList[i - 1].Offset + m_SynchroWaveInfoList[i - 1].Size;
				}
			}
		}

		// Увеличить количество ссылок на синхро-блок на 1
		internal void AddSynchroWaveReferenceCount(Int32 index)
		{
			lock (m_Lock)
			{
				m_SynchroWaveInfoList[index].AddRef();
			}
		}

		// Получить номер тахо-канала
		internal UInt16 GetTachoChannelNumber(Int32 index)
		{
			UInt16 val;

			lock (m_Lock)
			{
				val = m_SynchroWaveInfoList[index].TachoChannelNumber;
			}

			return val;
		}

		internal void SetTachoChannelNumber(Int32 index, UInt16 value)
		{
			lock (m_Lock)
			{
				m_SynchroWaveInfoList[index].TachoChannelNumber = value;
			}
		}

		// Получить разрешающую способность
		internal UInt32 GetResolution(Int32 index)
		{
			UInt32 val;

			lock (m_Lock)
			{
				val = m_SynchroWaveInfoList[index].Resolution;
			}
			
			return val;
		}

		internal void SetResolution(Int32 index, UInt32 value)
		{
			lock (m_Lock)
			{
				m_SynchroWaveInfoList[index].Resolution = value;
			}
		}

		#endregion
	}
}
