using System;
using System.Runtime.InteropServices;
using Astd3DataFileLib;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles
{
	/// <summary>
	/// Описывает файл АПФ блочного OMD
	/// </summary>
	[ComVisible(true)]
	[Guid("61E3BEC3-76F8-48a0-AD9F-F2969E8458A0")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class Astd3APFDeviceDataFile : Astd3DataFilesBase, IAstd3APFDeviceDataFile
	{
		/// <summary>
		/// Version passed to the base class and stored in written files.
		/// </summary>
		private const int CURRENT_VERSION = 1;

		//------------------------------------------------
		#region	Daten

		readonly byte[]					m_DataType;

		/// <summary>
		/// машина
		/// </summary>
		private string m_MachineName;

		/// <summary>
		/// ID машины
		/// </summary>
		private uint m_MachineID;

		/// <summary>
		/// точка
		/// </summary>
		private string m_PointName;

		/// <summary>
		/// Номер точки на машине
		/// </summary>
		private int m_PointNumber;

		/// <summary>
		/// тахоканал (лазер)
		/// </summary>
		private string m_TachoChannelName;

		/// <summary>
		/// Начальное время с момента начала записи
		/// </summary>
		private DateTime m_FirstTime;

		/// <summary>
		/// Количество данных, средних и минимальных
		/// </summary>
		private int m_ValuesCount;

		/// <summary>
		/// Число каналов
		/// </summary>
		private int m_ChannelsCount;

		/// <summary>
		/// Вертикальное/горизонтальное/осевое направление
		/// </summary>
		private DomainObjects.DirectionTypes[] m_Direction;

		/// <summary>
		/// Мин.частота
		/// </summary>
		private float m_LowFreq;

		/// <summary>
		/// Макс.частота
		/// </summary>
		private float m_HighFreq;

		/// <summary>
		/// Чувствительность датчиков для каждого канала 
		/// в указанных единицах
		/// </summary>
		private float[] m_TransducerSensitivity;

		/// <summary>
		/// Единица измерения чувствительности датчиков
		/// </summary>
		private DomainObjects.UnitTypes m_TransducersUnitType;

		/// <summary>
		/// Единица измерения вычисляемой величины
		/// </summary>
		private DomainObjects.UnitTypes m_UnitType;

		/// <summary>
		/// Измеряемая вычисляемая величина
		/// </summary>
		private DomainObjects.ValueTypes m_ValueType;

		/// <summary>
		/// Синхронизация по спаду
		/// </summary>
		private DomainObjects.SyncTypes m_SynchroType;

		/// <summary>
		/// Точка выбега
		/// </summary>
		private DomainObjects.MachineEventTypes m_EventType = DomainObjects.MachineEventTypes.RundownData;

		private Guid m_PointID = Guid.Empty;

		private Astd3APFDeviceData m_Data;
		#endregion
		//------------------------------------------------
		#region	file internals

		private bool m_CanModify = true;
		#endregion
		//------------------------------------------------
		#region	Ctor, Consts, Types

		public Astd3APFDeviceDataFile() : base(CURRENT_VERSION, DomainObjects.Astd3DataFileTypes.APFData)
		{
			// Data type signature that identifies APF files for the base class.
			m_DataType = CheckFileTypeBase.APFData;
			// A new file starts as coast-down; DetectEventType makes it run-up when no speed value
			// falls, and ReadMetaData sets the stored type.
			m_EventType = DomainObjects.MachineEventTypes.RundownData;
		}
		#endregion		
		//------------------------------------------------
		#region	Abstract impl

		protected override void OnBeforeOpen(E_ASTD3_FILE_OPEN_MODE mode)
		{
		}
		/// <summary>
		/// In read and modify modes the format is checked, then the metadata and the whole data
		/// block are loaded. Write mode only enables modification and stamps the start time. Any
		/// failure closes the underlying file before rethrowing.
		/// </summary>
		protected override void OnAfterOpen(E_ASTD3_FILE_OPEN_MODE mode)
		{
			try
			{
				if ((mode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ_WRITE) || (mode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ))
				{
					CheckFileFormat();
				}

				//Поумолчанию файл не разрешено модифицировать
				if (mode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE)
				{
					// A new file is editable, and its start time is the local time at opening.
					SetModify(true);
					m_FirstTime = DateTime.Now;
					return;
				}
				else
				{
					//Создадим поток для считывания метаданных
					Astd3MemoryStream metaDataReader = new Astd3MemoryStream(
						this.m_File.MetaData, this.CodePage);
					//Прочитаем их
					ReadMetaData(metaDataReader);

					// Rewinds to the start so the entire data block is read in one call, whatever
					// position the base left.
					m_File.CurrentDataPosition = 0;
					byte[] tmp = null;
					m_File.ReadData(this.m_File.DataSize, ref tmp);
					Astd3MemoryStream dataReader = new Astd3MemoryStream(tmp, this.CodePage);

					this.m_Data = new Astd3APFDeviceData(this);
					this.m_Data.ReadFromStream(dataReader);
					// A loaded file is locked against edits to its settings until SetModify(true)
					// is called.
					this.SetModify(false);
					this.m_Data.SetModify(false);
				}
			}
			catch (Exception)
			{
				m_File.Close();
				throw;
			}
			base.OnAfterOpen(mode);
		}
		/// <summary>
		/// For every mode except read, metadata and data are serialised on close. The event type is
		/// detected first so that the stored value matches the speed series.
		/// </summary>
		protected override void OnBeforeClose()
		{
			if (m_OpenMode != E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ)
			{
				DetectEventType();

				//запишем метаданные
				Astd3MemoryStream metaDataWriter = new Astd3MemoryStream(this.CodePage);
				WriteMetaData(metaDataWriter);
				m_File.MetaData = metaDataWriter.ToArray();
				//Установим заголовок файла (его длина фиксирована)
				ASTD3_FILE_HEADER newHeader = new ASTD3_FILE_HEADER();
				// The header is rebuilt with a fixed code page of 1251 and the APF type, whatever
				// the header read from disk contained.
				newHeader.CodePage = 1251;
				newHeader.DataType = CheckFileTypeBase.APFData;
				m_File.Header = newHeader;

				Astd3MemoryStream dataWriter = new Astd3MemoryStream(this.CodePage);
				// Assumes m_Data exists; in write mode CreateData must have been called before
				// Close.
				m_Data.WriteToStream(dataWriter);
				m_File.WriteData(dataWriter.ToArray());
			}
		}

		/// <summary>
		/// If at least one speed value falls from one sample to the next, the event type stays as
		/// it is; a never-falling series is marked as run-up. For example, 1000, 1200, 1100 keeps
		/// the current type, while 1000, 1200, 1200 becomes run-up. An empty or single-point series
		/// is also marked run-up.
		/// </summary>
		private void DetectEventType()
		{
			if (m_Data == null)
			{
				return;
			}

			ushort[] frequencies = m_Data.GetFrequency();
			if (frequencies == null)
			{
				return;
			}

			bool validDescStep = false;
			for (int i = 0; i < frequencies.Length - 1; i++)
			{
				if (frequencies[i] > frequencies[i + 1])
				{
					validDescStep = true;
					break;
				}
			}
			if (!validDescStep)
			{
				m_EventType = DomainObjects.MachineEventTypes.RundownStartData;
			}
		}

		protected override byte[] Astd3DataFileType => m_DataType;

		private void CheckFileFormat()
		{
			// The header's data type must match the type given to the base constructor, otherwise
			// the file is rejected.
			if (CheckFileTypeBase.GetFileType(m_File.Header.DataType) != m_FileType)
			{
				throw new Astd3DataFileException("InvalidFormat");
			}
		}
		/// <summary>
		/// Контроль возможности внесения изменений в описание файла
		/// или данных
		/// </summary>
		private void CheckModify()
		{
			// Only setters that call this honour the modify lock; names, IDs and point number can
			// always be changed.
			if (!m_CanModify)
			{
				throw new System.NotSupportedException("File description not allowed for modification");
			}
		}

		#endregion
		//------------------------------------------------
		#region	File modification

		/// <summary>
		/// устанавливает разрешение на модификацию описательных данных файла
		/// </summary>
		public void SetModify(bool value)
		{
			m_CanModify = value;
		}
		/// <summary>
		/// Запись метаданных файла
		/// </summary>
		/// <param name="dataWriter">поток для записи</param>
		internal void WriteMetaData(Astd3Stream dataWriter)
		{
			// The field order here is the on-disk layout and must match ReadMetaData exactly.
			dataWriter.WriteStr(this.m_MachineName);
			dataWriter.Write(this.m_MachineID);
			dataWriter.WriteStr(this.m_PointName);
			dataWriter.Write(this.m_PointID);
			dataWriter.Write(this.m_PointNumber);
			dataWriter.WriteStr(this.m_TachoChannelName);
			// The time is relabelled as UTC without conversion, so a local time written here is
			// stored unchanged and comes back as UTC on reading.
			this.m_FirstTime = DateTime.SpecifyKind(m_FirstTime, DateTimeKind.Utc);
			dataWriter.Write(this.m_FirstTime.ToFileTime());
			dataWriter.Write(this.m_ValuesCount);
			dataWriter.Write(this.m_ChannelsCount);

			for (int i = 0; i < this.m_ChannelsCount; i ++)
			{
				// The per-channel arrays must have at least m_ChannelsCount entries, or writing
				// fails.
				dataWriter.Write((UInt16)this.m_Direction[i]);
			}

			dataWriter.Write(this.m_LowFreq);
			dataWriter.Write(this.m_HighFreq);

			for (int i = 0; i < this.m_ChannelsCount; i ++)
			{
				dataWriter.Write(this.m_TransducerSensitivity[i]);
			}

			dataWriter.Write((UInt16)this.m_TransducersUnitType);
			dataWriter.Write((UInt16)this.m_UnitType);
			dataWriter.Write((UInt16)this.m_ValueType);
			dataWriter.Write((UInt16)this.m_SynchroType);
			// Enums are written as 16-bit values; the event type is signed while the others are
			// unsigned, and ReadMetaData reads all of them as Int16.
			dataWriter.Write((Int16)this.m_EventType);
		}

		/// <summary>
		/// Чтение метаданных файла.
		/// </summary>
		/// <param name="dataReader">поток для чтения данных</param>
		internal void ReadMetaData(Astd3Stream dataReader)
		{
			this.m_MachineName = dataReader.ReadStr();
			this.m_MachineID = dataReader.ReadUInt32();
			this.m_PointName = dataReader.ReadStr();
			this.m_PointID = dataReader.ReadGuid();
			this.m_PointNumber = dataReader.ReadInt32();
			this.m_TachoChannelName = dataReader.ReadStr();
			this.m_FirstTime = DateTime.FromFileTimeUtc(dataReader.ReadInt64());
			this.m_ValuesCount = dataReader.ReadInt32();
			// The per-channel arrays are sized from the channel count just read, so that count
			// must come before them in the stream.
			this.m_ChannelsCount = dataReader.ReadInt32();

			//Создадим массивы для считывания/записи данных
			CreateChannelArrays();

			for (int i = 0; i < this.m_ChannelsCount; i ++)
			{
				this.m_Direction[i] = (DomainObjects.DirectionTypes) dataReader.ReadUInt16();
			}

			this.m_LowFreq = dataReader.ReadFloat();
			this.m_HighFreq = dataReader.ReadFloat();

			for (int i = 0; i < this.m_ChannelsCount; i ++)
			{
				this.m_TransducerSensitivity[i] = dataReader.ReadFloat();
			}

			this.m_TransducersUnitType = (DomainObjects.UnitTypes) dataReader.ReadInt16();
			this.m_UnitType = (DomainObjects.UnitTypes) dataReader.ReadInt16();
			this.m_ValueType = (DomainObjects.ValueTypes) dataReader.ReadInt16();
			this.m_SynchroType = (DomainObjects.SyncTypes) dataReader.ReadInt16();
			this.m_EventType = (DomainObjects.MachineEventTypes) dataReader.ReadInt16();
		}
		
		/// <summary>
		/// Создание результатов замеров
		/// </summary>
		public void CreateData(int channelsCount, int valuesCount)
		{
			// Data can only be created for a new file; it fixes the channel and value counts and
			// resets direction and sensitivity arrays to zero.
			if(m_OpenMode != E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE)
			{
				throw new System.NotSupportedException("Create data allow in write mode");
			}
			m_Data = new Astd3APFDeviceData(this);
			this.m_ChannelsCount = channelsCount;
			this.m_ValuesCount = valuesCount;
			m_Data.InitData(channelsCount, valuesCount);

			CreateChannelArrays();
		}

		private void CreateChannelArrays()
		{
			this.m_Direction = new DomainObjects.DirectionTypes[m_ChannelsCount];
			this.m_TransducerSensitivity = new float[m_ChannelsCount];
		}

		#endregion
		//------------------------------------------------
		#region	Props
		/// <summary>
		/// Имя машины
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
		/// Имя точки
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
		/// Имя тахоканала (лазер)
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
		/// Время первого замера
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
		/// Число замеров
		/// </summary>
		public int ValuesCount
		{
			get
			{
				return m_ValuesCount;
			}
		}
		/// <summary>
		/// Число вычисляемых величин (а также
		/// их мин. и макс. накоплений)
		/// </summary>
		public int ChannelsCount
		{
			get
			{
				return m_ChannelsCount;
			}
		}

		/// <summary>
		/// Вертикальное/горизонтальное/осевое направление
		/// </summary>
		public DomainObjects.DirectionTypes[] Direction
		{
			get
			{
				return m_Direction;
			}
		}

		/// <summary>
		/// Минимальная частота замkера спектра (об/мин)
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
		/// Максимальная частота замера спектра (обт/мин)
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
		/// Чувствительности датчиков
		/// </summary>
		public float[] TransducerSensitivity
		{
			get
			{
				return m_TransducerSensitivity;
			}
		}

		/// <summary>
		/// Единица измерения значений чувствительностей датчиков
		/// </summary>
		public DomainObjects.UnitTypes TransducersUnitType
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
		/// Единица измерения измеряемой величины
		/// </summary>
		public DomainObjects.UnitTypes UnitType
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
		/// Измеряемая величина
		/// </summary>
		public DomainObjects.ValueTypes ValueType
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
		/// Синхронизация по спаду
		/// </summary>
		public DomainObjects.SyncTypes SynchroType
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
		/// Точка выбега
		/// </summary>
		public DomainObjects.MachineEventTypes EventType
		{
			get
			{
				// Read-only; it changes only through the file contents or detection on close.
				return m_EventType;
			}
		}

		/// <summary>
		/// Объект, описывающий данные файла
		/// </summary>
		public IAstd3APFDeviceData Data
		{
			get
			{
				return m_Data;
			}
		}

		/// <summary>
		/// Номер точки на машине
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

		#endregion
		//------------------------------------------------
	}
}
