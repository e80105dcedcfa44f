#region Using directives
using System;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using Astd3DataFileLib;
using System.IO;
using Zenledor.AstdFilesCommon;
using Zenledor.Astd3DataFilesBase;
using Zenledor.DomainObjects;
using DomainObjects = Zenledor.DomainObjects;
#endregion

namespace Zenledor.Astd3DataFiles
{
	/// <summary>
	/// Контракт Astd3APFDeviceDataFile
	/// </summary>
	[GuidAttribute("03DDE448-676A-4780-ABF8-595023367AF4")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IAstd3APFDeviceDataFile
	{
		/// <summary>
		/// Имя прибора
		/// </summary>
		string MachineName { get; set; }
		/// <summary>
		/// Инвентарный номер прибора
		/// </summary>
		uint MachineID { get; set;}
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
		int PointNumber { get; set;}
		/// <summary>
		/// Канал тахометра
		/// </summary>
		string TachoChannelName { get; set;}
		/// <summary>
		/// Время начала измерения
		/// </summary>
		DateTime FirstTime { get; set;}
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
		float HighFreq { get; set;}
		/// <summary>
		/// Нижняя граница полосы контроля
		/// </summary>
		float LowFreq { get; set;}
		/// <summary>
		/// Чувствительность датчика в каждом канале
		/// </summary>
		float[] TransducerSensitivity { get; }
		/// <summary>
		/// Единицы измерения выходного сигнала датчиков
		/// </summary>
		UnitTypes TransducersUnitType { get; set;}
		/// <summary>
		/// Единицы измерения
		/// </summary>
		UnitTypes UnitType { get; set;}
		/// <summary>
		/// Тип измерений
		/// </summary>
		ValueTypes ValueType { get; set;}
		/// <summary>
		/// Синхронность данных по каналам
		/// </summary>
		SyncTypes SynchroType { get; set;}
		/// <summary>
		/// Тип ФИ: вибрации или анализ горлышек
		/// </summary>
		MachineEventTypes EventType { get; }
		/// <summary>
		/// Вибродиагностические параметры
		/// </summary>
		IAstd3APFDeviceData Data { get; }
		/// <summary>
		/// Создание массивов данных
		/// </summary>
		/// <param name="channelsCount">Количество каналов в файле</param>
		/// <param name="valuesCount">Количество значений в канале</param>
		void CreateData(int channelsCount, int valuesCount);
	}

	/// <summary>
	/// Astd3APFDeviceDataFile
	/// </summary>
	[GuidAttribute("B2B5616B-C2DF-4fc6-8281-B6156551C76F")]
	[ClassInterfaceAttribute(ClassInterfaceType.None)]
	internal class Astd3APFDeviceDataFile : Astd3DataFilesBase.Astd3DataFilesBase, IAstd3APFDeviceDataFile
	{
		#region Constructors and Destructors
		
		/// <summary>
		/// Конструктор класса Astd3APFDeviceDataFile
		/// </summary>
		public Astd3APFDeviceDataFile()
            : base(CURRENT_VERSION, Zenledor.DomainObjects.Astd3DataFileTypes.apfData)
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
				if (mode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_MODE_OPENEXIST || 
                    mode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_MODE_READONLY)
				{
					CheckFileFormat();
				}

                if (mode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_MODE_NEW)
				{ 
					SetModify(true);
					m_FirstTime = DateTime.Now;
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
			catch(Exception e)
			{
				m_File.Close();
				throw e;
			}

			base.OnAfterOpen(mode);
		}
		/// <summary>
		/// Перед закрытием файла
		/// </summary>
		protected override void OnBeforeClose()
		{
			if (m_OpenMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_MODE_READONLY)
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

		/// <summary>
		/// Определяет тип события: виброметрия или гониометрия. В Beta3 и ранее поддерживается только виброметрия. Поэтому этот вариант и принят за основной.
		/// </summary>
		private void DetectEventType()
		{
			if (m_Data == null)
				return;

			ushort[] freqs = m_Data.GetFrequency();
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

		private void CreateChannelArrays()
		{
			m_Direction = new DirectionTypes[1];
			m_TransducerSensitivity = new float[m_ChannelsCount];
		}

		private void ReadFileV1()
		{
			Astd3MemoryStream streamMetaData = new Astd3MemoryStream(m_File.MetaData, CodePage);
			ReadMetaData(streamMetaData);

			m_File.CurrentDataPosition = 0;
			byte[] data;
			m_File.ReadData(m_File.DataSize, out data);
			if (m_ValuesCount > data.Length / sizeof(float))
				throw new Astd3DataFileException("InvalidFormat");
			Astd3MemoryStream streamData = new Astd3MemoryStream(data, CodePage);

			m_Data = new Astd3APFDeviceData(this);
			m_Data.ReadFromStream(streamData);

			SetModify(false);
			m_Data.SetModify(false);
		}

		private void ReadFileV2()
		{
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
			if (m_ValuesCount < 0)
				throw new Astd3DataFileException("InvalidFormat");
			stream.ReadInt32();//many surveys = one channel
			m_ChannelsCount = 1;//many surveys = one channel
			CreateChannelArrays();
			m_Direction[0] = (DirectionTypes)stream.ReadUInt16();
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
			stream.Write(1);//many surveys = one channel
			stream.Write((ushort)(int)m_Direction[0]);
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
		}
		#endregion

		#region Private members
		private const int CURRENT_VERSION = 1;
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
		private UnitTypes m_TransducersUnitType = UnitTypes.UnitTypeUnknown;
		private UnitTypes m_UnitType = UnitTypes.UnitTypeUnknown;
		private ValueTypes m_ValueType = ValueTypes.ValueTypeUnknown;
		private SyncTypes m_SynchroType = SyncTypes.SyncTypeUnknown;
		private DomainObjects.MachineEventTypes m_EventType = DomainObjects.MachineEventTypes.Unknown;
		private Astd3APFDeviceData m_Data = null;
		#endregion

		#region Implementation of interface IAstd3APFDeviceDataFile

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
		/// Тип ФИ: вибрации или анализ горлышек
		/// </summary>
		public DomainObjects.MachineEventTypes EventType
		{
			get { return m_EventType; }
		}

		/// <summary>
		/// Вибродиагностические параметры
		/// </summary>
		public IAstd3APFDeviceData Data 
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
            if (m_OpenMode != E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_MODE_NEW)
			{
				throw new System.NotSupportedException("Create data allow in write mode");
			}

			m_ChannelsCount = channelsCount;
			m_ValuesCount = valuesCount;
			CreateChannelArrays();
			m_Data = new Astd3APFDeviceData(this);
		}
		#endregion
	}
}
