#region Using directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using Astd3DataFileLib;
using System.IO;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;
#endregion

namespace Zenledor.Astd3DataFiles
{	
	/// <summary>
	/// Контракт Astd3APFDeviceData2
	/// </summary>
	[GuidAttribute("C20F1F25-2AC0-4734-90A1-009EE795B65F")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IAstd3APFDeviceData2
	{
		/// <summary>
		/// Запись амплитудных значения вибраций в файл
		/// </summary>
		/// <param name="values">Диапазон амплитудных значения</param>
		/// <param name="type">Тимп амплитудных значений</param>
		/// <param name="rotationIdx">Индекс оборота</param>
		/// <param name="channelIdx">Индекс канала</param>
		void SetAmpl(float[] values, APFValueType type, ushort rotationIdx, ushort channelIdx);
		/// <summary>
		/// Запись фазы вибраций
		/// </summary>
		/// <param name="values">Диапазон значений фазы</param>
		/// <param name="type">Тимп значений фазы</param>
		/// <param name="rotationIdx">Индекс оборота</param>
		/// <param name="channelIdx">Индекс канала</param>
		void SetPhase(float[] values, APFValueType type, ushort rotationIdx, ushort channelIdx);
		/// <summary>
		/// Запись количество усреднений
		/// </summary>
		/// <param name="values">Диапазон количества усреднений</param>
		/// <param name="rotationIdx">Индекс оборота</param>
		/// <param name="channelIdx">Индекс канала</param>
		void SetAveraging(ushort[] values, ushort rotationIdx, ushort channelIdx);
		/// <summary>
		/// Запись отсчетов частоты для первого тахоканала и снятых в канале channelIdx
		/// </summary>
		/// <param name="values">Диапазон отсчетов частоты</param>
		/// <param name="rotationIdx">Индекс оборота</param>
		/// <param name="channelIdx">Индекс канала</param>
		void SetFrequency(ushort[] values, ushort rotationIdx, ushort channelIdx);
		/// <summary>
		/// Чтение амплитудных значения вибраций из файла
		/// </summary>
		/// <param name="type">Тип амплитудыны</param>
		/// <param name="rotationIdx">Индекс оборота</param>
		/// <param name="channelIdx">Индекс канала</param>
		/// <returns></returns>
		float[] GetAmpl(APFValueType type, ushort rotationIdx, ushort channelIdx);
		/// <summary>
		/// Чтение фазы вибраций
		/// </summary>
		/// <param name="type">Тип фазы</param>
		/// <param name="rotationIdx">Индекс оборота</param>
		/// <param name="channelIdx">Индекс канала</param>
		/// <returns></returns>
		float[] GetPhase(APFValueType type, ushort rotationIdx, ushort channelIdx);
		/// <summary>
		/// Чтение количество усреднений
		/// </summary>
		/// <param name="rotationIdx">Индекс оборота</param>
		/// <param name="channelIdx">Индекс канала</param>
		/// <returns></returns>
		ushort[] GetAveraging(ushort rotationIdx, ushort channelIdx);
		/// <summary>
		/// Чтение отсчетов частоты для первого тахоканала и снятых в канале channelIdx
		/// </summary>
		/// <param name="rotationIdx">Индекс оборота</param>
		/// <param name="channelIdx">Индекс канала</param>
		/// <returns></returns>
		ushort[] GetFrequency(ushort rotationIdx, ushort channelIdx);
		/// <summary>
		/// Если есть хоть одни данные по любому каналу - вернуть массивы их отсчетов. Если грузили не все каналы из файла - может быть null. Частота в ФИ задается парами - частота и множитель, множитель - индекс ширины спектра. Но отсчеты лежат разные.
		/// </summary>
		/// <returns></returns>
		ushort[] GetAnyFrequency();
		/// <summary>
		/// Возвращает все возможные множители для спектров файла ФИ
		/// </summary>
		/// <returns></returns>
		ICollection<ushort> GetMultipliers();
		/// <summary>
		/// Возвращает каналы, на которых был снят спектр с указанным множителем. Номера возвращаются от 0.
		/// </summary>
		/// <param name="multiplier"></param>
		/// <returns></returns>
		ICollection<ushort> GetMultiplierChannels(ushort multiplier);
	}
	/// <summary>
	/// Контракт Astd3APFDeviceDataFile2
	/// </summary>
	[GuidAttribute("28DD8455-C685-4dbe-AE2F-C88D68607B9C")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IAstd3APFDeviceDataFile2
	{
		/// <summary>
		/// Имя прибора
		/// </summary>
		string MachineName { get; set; }
		/// <summary>
		/// Инвентарный номер прибора
		/// </summary>
		uint MachineID { get; set; }
		/// <summary>
		/// Имя точки контроля
		/// </summary>
		string PointName { get; set; }
		/// <summary>
		/// Идентификатор точки контроля
		/// </summary>
		Guid PointID { get; set; }
		/// <summary>
		/// Номер точки контроля
		/// </summary>
		int PointNumber { get; set; }
		/// <summary>
		/// Канал тахометра
		/// </summary>
		string TachoChannelName { get; set; }
		/// <summary>
		/// Время начала измерения
		/// </summary>
		DateTime FirstTime { get; set; }
		/// <summary>
		/// Количество значений в канале
		/// </summary>
		int ValuesCount { get; }
		/// <summary>
		/// Количество каналов в файле
		/// </summary>
		int ChannelsCount { get; }
		/// <summary>
		/// Направление виброметрии в каждом канале
		/// </summary>
		DirectionTypes[] Direction { get; }
		/// <summary>
		/// Верхняя граница полосы контроля
		/// </summary>
		float HighFreq { get; set; }
		/// <summary>
		/// Нижняя граница полосы контроля
		/// </summary>
		float LowFreq { get; set; }
		/// <summary>
		/// Чувствительность датчика в каждом канале
		/// </summary>
		float[] TransducerSensitivity { get; }
		/// <summary>
		/// Единицы измерения выходного сигнала датчиков
		/// </summary>
		UnitTypes TransducersUnitType { get; set; }
		/// <summary>
		/// Единицы измерения
		/// </summary>
		UnitTypes UnitType { get; set; }
		/// <summary>
		/// Тип измерений
		/// </summary>
		ValueTypes ValueType { get; set; }
		/// <summary>
		/// Синхронность данных по каналам
		/// </summary>
		SyncTypes SynchroType { get; set; }
		/// <summary>
		/// Количество массивов-оборотов
		/// </summary>
		ushort DataSectionCount { get; set; }
		/// <summary>
		/// Тип ФИ: вибрации или анализ горлышек
		/// </summary>
		MachineEventTypes EventType { get; }
		/// <summary>
		/// Вибродиагностические параметры
		/// </summary>
		IAstd3APFDeviceData2 Data { get; }
		/// <summary>
		/// Создание массивов данных
		/// </summary>
		/// <param name="channelsCount">Количество каналов в файле</param>
		/// <param name="valuesCount">Количество значений в канале</param>
		void CreateData(int channelsCount, int valuesCount);
	}
	/// <summary>
	/// Контракт Astd3APFDumper
	/// </summary>
	[GuidAttribute("7F4757D6-CF74-4aab-A133-DC6D26F08BB2")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IAstd3APFDumper
	{
		void DumpFile(string APFFileName, string dumpFileName, DumpType dumpType);
		void DumpFile(string APFFileName, TextWriter dumpTextWriter, DumpType dumpType);
	}
	/// <summary>
	/// Type of value data
	/// </summary>
	public enum APFValueType
	{
		/// <summary>
		/// Minimul value, not more
		/// </summary>
		APFValueTypeMin = 0,
		/// <summary>
		/// Average value
		/// </summary>
		APFValueTypeAvg = 1,
		/// <summary>
		/// Maximum value, not less
		/// </summary>
		APFValueTypeMax = 2,
		vtAveraged = APFValueTypeAvg,
		APF_SUM = APFValueTypeAvg
	}
	/// <summary>
	/// Формат вывода данных
	/// </summary>
	public enum DumpType : short
	{
		/// <summary>
		/// Вывод только информации о файле без самих данных
		/// </summary>
		DumpTypeMetaOnly = 0,
		/// <summary>
		/// Вывод всего файла ФИ в соответствии с форматом вывода APF Survey
		/// </summary>
		DumpTypeFullDump,
		/// <summary>
		/// Информация о файле и данные в формате .csv
		/// </summary>
		DumpTypeCSVDump
	}

	/// <summary>
	/// Astd3APFDeviceDataFile2
	/// </summary>
	[GuidAttribute("25A1B773-C889-4d04-A1D4-9EF1E47678E0")]
	[ClassInterfaceAttribute(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	public class Astd3APFDeviceDataFile2 : Astd3DataFilesBase, IAstd3APFDeviceDataFile2
	{
		#region Constructors and Destructors
		
		/// <summary>
		/// Конструктор класса Astd3APFDeviceDataFile2
		/// </summary>
		public Astd3APFDeviceDataFile2() : base(CURRENT_VERSION, DomainObjects.Astd3DataFileTypes.APFData)
		{
			m_DataType = CheckFileTypeBase.APFData;
			m_EventType = DomainObjects.MachineEventTypes.APFSurvey;
		}
		#endregion

		#region Implementation of abstract methods
		/// <summary>
		/// После открытия файла
		/// </summary>
		/// <param name="mode"> режим открытия файла
		///</param>
        protected override void OnAfterOpen(E_ASTD3_FILE_OPEN_MODE mode)
		{
			try
			{
				if (mode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ_WRITE || 
                    mode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ)
				{
					CheckFileFormat();
				}

                if (mode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE)
				{ 
					SetModify(true);
					m_FirstTime = DateTime.Now;
					return;
				}
				else
				{
					switch (m_CurrentVersion)
					{
						case 1:
							ReadFileV1();
							break;
						case 2:
							ReadFileV2();
							break;
					}
				}
			}
			catch(Exception)
			{
				m_File.Close();
				throw;
			}

			base.OnAfterOpen(mode);
		}
		/// <summary>
		/// Перед закрытием файла
		/// </summary>
		protected override void OnBeforeClose()
		{
			if (m_OpenMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ)
				return;

			DetectEventType();

			Astd3MemoryStream streamMetaData = new Astd3MemoryStream(CodePage);
			WriteMetaData(streamMetaData);
			m_File.MetaData = streamMetaData.ToArray();
			ASTD3_FILE_HEADER fileHdr;
			fileHdr.CodePage = 1251;
			fileHdr.DataType = CheckFileTypeBase.APFData;
			m_File.Header = fileHdr;
			Astd3MemoryStream streamData = new Astd3MemoryStream(CodePage);
			m_Data.WriteToStream(streamData);
			m_File.WriteData(streamData.ToArray());
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Проверяет возможность модификации свойств файла
		/// При любой попытке изменения свойств файла метод выбрасывает исключение
		/// Вызывается всегда при изменении свойств кроме внутренних методов чтения и записи
		/// </summary>
		private void CheckModify()
		{
			if (m_CanModify == false)
				throw new System.NotSupportedException("File description not allowed for modification");
		}

		/// <summary>
		/// Проверяет соответствие формата файла
		/// При несоответствии формата файла выбрасывается исключение
		/// </summary>
		private void CheckFileFormat()
		{
			if (CheckFileTypeBase.GetFileType(m_File.Header.DataType) != m_FileType)
				throw new Astd3DataFileException("InvalidFormat");
		}

		private void CreateChannelArrays()
		{
			m_Direction = new DirectionTypes[m_ChannelsCount];
			m_TransducerSensitivity = new float[m_ChannelsCount];
		}

		/// <summary>
		/// Определяет тип события: виброметрия или гониометрия. В Beta3 и ранее поддерживается только виброметрия. Поэтому этот вариант и принят за основной.
		/// </summary>
		private void DetectEventType()
		{
			if (m_Data == null)
				return;

			ushort[] freqs = m_Data.GetAnyFrequency();
			if (freqs == null)
				return;

			bool bNonMonotonous = false;
			for (int i = 0; i < freqs.Length - 1; ++i)
			{
				if (freqs[i] > freqs[i + 1])
				{
					bNonMonotonous = true;
					break;
				}
			}

			if (bNonMonotonous == false)
				m_EventType = DomainObjects.MachineEventTypes.APFSurvey;
		}

		private void ReadFileV1()
		{
			Astd3APFDeviceDataFile file = new Astd3APFDeviceDataFile();
			Astd3MemoryStream streamMetaData = new Astd3MemoryStream(m_File.MetaData, CodePage);
			file.ReadMetaData(streamMetaData);
			ReadMetaData(file);

			m_File.CurrentDataPosition = 0;
			byte[] data = null;
			m_File.ReadData(m_File.DataSize, ref data);
			if (file.ValuesCount > data.Length / sizeof(float))
				throw new Astd3DataFileException("InvalidFormat");
			Astd3MemoryStream streamData = new Astd3MemoryStream(data, CodePage);
			Astd3APFDeviceData fileData = new Astd3APFDeviceData(file);
			fileData.ReadFromStream(streamData);

			m_Data = new Astd3APFDeviceData2(file, fileData);
			SetModify(false);
			m_Data.SetModify(false);
		}

		private void ReadFileV2()
		{
			Astd3MemoryStream streamMetaData = new Astd3MemoryStream(m_File.MetaData, CodePage);
			ReadMetaData(streamMetaData);

			m_File.CurrentDataPosition = 0;
			byte[] data = null;
			m_File.ReadData(m_File.DataSize, ref data);
			if (m_DataSectionCount != 0 && (long)m_ChannelsCount * m_ValuesCount > data.Length)
				throw new Astd3DataFileException("InvalidFormat");
			Astd3MemoryStream streamData = new Astd3MemoryStream(data, CodePage);

			m_Data = new Astd3APFDeviceData2(this);
			m_Data.ReadFromStream(streamData);

			SetModify(false);
			m_Data.SetModify(false);
		}
		#endregion

		#region Internal methods
		/// <summary>
		/// Устанавливает возможность модификации всех свойств файла
		/// </summary>
		// ReSharper disable UnusedMember.Global
		public void SetModify(bool value)
		// ReSharper restore UnusedMember.Global
		{
			m_CanModify = value;
		}

		internal void ReadMetaData(Astd3Stream stream)
		{
			m_MachineName = stream.ReadStr();
			m_MachineID = stream.ReadUInt32();
			m_PointName = stream.ReadStr();
			m_PointID = stream.ReadGuid();
			m_PointNumber = stream.ReadInt32();
			m_TachoChannelName = stream.ReadStr();
			m_FirstTime = DateTime.FromFileTimeUtc(stream.ReadInt64());
			m_ValuesCount = stream.ReadInt32();
			m_ChannelsCount = stream.ReadInt32();
			// каждый канал описан в метаданных направлением и чувствительностью датчика
			if (m_ValuesCount < 0 || m_ChannelsCount < 0 ||
				m_ChannelsCount > m_File.MetaData.Length / (sizeof(ushort) + sizeof(float)))
				throw new Astd3DataFileException("InvalidFormat");
			CreateChannelArrays();
			for (int i = 0; i < m_ChannelsCount; ++i)
			{
				m_Direction[i] = (DirectionTypes)stream.ReadUInt16();
			}
			m_LowFreq = stream.ReadFloat();
			m_HighFreq = stream.ReadFloat();
			for (int i = 0; i < m_ChannelsCount; ++i)
			{
				m_TransducerSensitivity[i] = stream.ReadFloat();
			}
			m_TransducersUnitType = (UnitTypes)stream.ReadInt16();
			m_UnitType = (UnitTypes)stream.ReadInt16();
			m_ValueType = (ValueTypes)stream.ReadInt16();
			m_SynchroType = (SyncTypes)stream.ReadInt16();
			m_EventType = (DomainObjects.MachineEventTypes)stream.ReadInt16();
			m_DataSectionCount = stream.ReadUInt16();
		}

		internal void ReadMetaData(Astd3APFDeviceDataFile fileV1)
		{
			m_MachineName = fileV1.MachineName;
			m_MachineID = fileV1.MachineID;
			m_PointName = fileV1.PointName;
			m_PointID = fileV1.PointID;
			m_PointNumber = fileV1.PointNumber;
			m_TachoChannelName = fileV1.TachoChannelName;
			m_FirstTime = fileV1.FirstTime;
			m_ValuesCount = fileV1.ValuesCount;
			m_ChannelsCount = fileV1.ChannelsCount;
			CreateChannelArrays();
			for (int i = 0; i < m_ChannelsCount; ++i)
			{
				m_Direction[i] = fileV1.Direction[i];
			}
			m_LowFreq = fileV1.LowFreq;
			m_HighFreq = fileV1.HighFreq;
			for (int i = 0; i < m_ChannelsCount; ++i)
			{
				m_TransducerSensitivity[i] = fileV1.TransducerSensitivity[i];
			}
			m_TransducersUnitType = fileV1.TransducersUnitType;
			m_UnitType = fileV1.UnitType;
			m_ValueType = fileV1.ValueType;
			m_SynchroType = fileV1.SynchroType;
			m_EventType = fileV1.EventType;
			
			m_DataSectionCount = 1;
		}

		internal void WriteMetaData(Astd3Stream stream)
		{
			stream.WriteStr(m_MachineName);
			stream.Write(m_MachineID);
			stream.WriteStr(m_PointName);
			stream.Write(m_PointID);
			stream.Write(m_PointNumber);
			stream.WriteStr(m_TachoChannelName);
			m_FirstTime = DateTime.SpecifyKind(m_FirstTime, DateTimeKind.Utc);
			stream.Write(m_FirstTime.ToFileTime());
			stream.Write(m_ValuesCount);
			stream.Write(m_ChannelsCount);
			for (int i = 0; i < m_ChannelsCount; ++i)
			{
				stream.Write((ushort)m_Direction[i]);
			}
			stream.Write(m_LowFreq);
			stream.Write(m_HighFreq);
			for (int i = 0; i < m_ChannelsCount; ++i)
			{
				stream.Write(m_TransducerSensitivity[i]);
			}
			stream.Write((ushort)m_TransducersUnitType);
			stream.Write((ushort)m_UnitType);
			stream.Write((ushort)m_ValueType);
			stream.Write((ushort)m_SynchroType);
			stream.Write((short)m_EventType);
			stream.Write(m_DataSectionCount);
		}
		#endregion

		#region Private members

		private const int CURRENT_VERSION = 2;
		private readonly byte[] m_DataType;
		private bool m_CanModify = true;
		private string m_MachineName = null;
		private uint m_MachineID = 0;
		private string m_PointName = null;
		private Guid m_PointID = Guid.Empty;
		private int m_PointNumber = 0;
		private string m_TachoChannelName = null;
		private DateTime m_FirstTime = new DateTime();
		private int m_ValuesCount = 0;
		private int m_ChannelsCount = 0;
		private DirectionTypes[] m_Direction = null;
		private float m_LowFreq = 0;
		private float m_HighFreq = 0;
		private float[] m_TransducerSensitivity = null;
		private UnitTypes m_TransducersUnitType;
		private UnitTypes m_UnitType;
		private ValueTypes m_ValueType;
		private SyncTypes m_SynchroType;
		private DomainObjects.MachineEventTypes m_EventType = DomainObjects.MachineEventTypes.Unknown;
		private ushort m_DataSectionCount = 0;
		private Astd3APFDeviceData2 m_Data = null;
		#endregion

		#region Implementation of interface IAstd3APFDeviceDataFile2

		/// <summary>
		/// Имя прибора
		/// </summary>
		public string MachineName
		{
			get
			{
				return m_MachineName;
			}
			set
			{
				m_MachineName = value;
			}
		}

		/// <summary>
		/// Инвентарный номер прибора
		/// </summary>
		public uint MachineID
		{
			get
			{
				return m_MachineID;
			}
			set
			{
				m_MachineID = value;
			}
		}

		/// <summary>
		/// Имя точки контроля
		/// </summary>
		public string PointName
		{
			get
			{
				return m_PointName;
			}
			set
			{
				m_PointName = value;
			}
		}

		/// <summary>
		/// Идентификатор точки контроля
		/// </summary>
		public Guid PointID
		{
			get
			{
				return m_PointID;
			}
			set
			{
				m_PointID = value;
			}
		}

		/// <summary>
		/// Номер точки контроля
		/// </summary>
		public int PointNumber
		{
			get
			{
				return m_PointNumber;
			}
			set
			{
				m_PointNumber = value;
			}
		}

		/// <summary>
		/// Канал тахометра
		/// </summary>
		public string TachoChannelName
		{
			get
			{
				return m_TachoChannelName;
			}
			set
			{
				m_TachoChannelName = value;
			}
		}


		/// <summary>
		/// Время начала измерения
		/// </summary>
		public DateTime FirstTime
		{
			get
			{
				return m_FirstTime;
			}
			set
			{
				CheckModify();
				m_FirstTime = value;
			}
		}

		/// <summary>
		/// Количество значений в канале
		/// </summary>
		public int ValuesCount
		{
			get
			{
				return m_ValuesCount;
			}
		}

		/// <summary>
		/// Количество каналов в файле
		/// </summary>
		public int ChannelsCount
		{
			get
			{
				return m_ChannelsCount;
			}
		}

		/// <summary>
		/// Направление виброметрии в каждом канале
		/// </summary>
		public DirectionTypes[] Direction
		{
			get
			{
				return m_Direction;
			}
		}

		/// <summary>
		/// Нижняя граница полосы контроля
		/// </summary>
		public float LowFreq
		{
			get
			{
				return m_LowFreq;
			}
			set
			{
				CheckModify();
				m_LowFreq = value;
			}
		}

		/// <summary>
		/// Верхняя граница полосы контроля
		/// </summary>
		public float HighFreq
		{
			get
			{
				return m_HighFreq;
			}
			set
			{
				CheckModify();
				m_HighFreq = value;
			}
		}

		/// <summary>
		/// Чувствительность датчика в каждом канале
		/// </summary>
		public float[] TransducerSensitivity
		{
			get
			{
				return m_TransducerSensitivity;
			}
		}

		/// <summary>
		/// Единицы измерения выходного сигнала датчиков
		/// </summary>
		public UnitTypes TransducersUnitType
		{
			get
			{
				return m_TransducersUnitType;
			}
			set
			{
				CheckModify();
				m_TransducersUnitType = value;
			}
		}

		/// <summary>
		/// Единицы измерения
		/// </summary>
		public UnitTypes UnitType
		{
			get
			{
				return m_UnitType;
			}
			set
			{
				CheckModify();
				m_UnitType = value;
			}
		}

		/// <summary>
		/// Тип измерений
		/// </summary>
		public ValueTypes ValueType
		{
			get
			{
				return m_ValueType;
			}
			set
			{
				CheckModify();
				m_ValueType = value;
			}
		}

		/// <summary>
		/// Синхронность данных по каналам
		/// </summary>
		public SyncTypes SynchroType
		{
			get
			{
				return m_SynchroType;
			}
			set
			{
				CheckModify();
				m_SynchroType = value;
			}
		}

		/// <summary>
		/// Количество массивов-оборотов
		/// </summary>
		public ushort DataSectionCount
		{
			get
			{
				return m_DataSectionCount;
			}
			set
			{
				CheckModify();
				m_DataSectionCount = value;
			}
		}

		/// <summary>
		/// Тип ФИ: вибрации или анализ горлышек
		/// </summary>
		public DomainObjects.MachineEventTypes EventType
		{
			get
			{
				return m_EventType;
			}
		}

		/// <summary>
		/// Вибродиагностические параметры
		/// </summary>
		public IAstd3APFDeviceData2 Data 
		{
			get
			{
				return m_Data;
			}
		}

		/// <summary>
		/// Создание массивов данных
		/// </summary>
		/// <param name="channelsCount">Количество каналов в файле</param>
		/// <param name="valuesCount">Количество значений в канале</param>
		public void CreateData(int channelsCount, int valuesCount)
		{
            if (m_OpenMode != E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE)
			{
				throw new System.NotSupportedException("Create data allow in write mode");
			}

			m_ChannelsCount = channelsCount;
			m_ValuesCount = valuesCount;
			m_Data = new Astd3APFDeviceData2(this);
			CreateChannelArrays();
		}
		#endregion
	}
}
