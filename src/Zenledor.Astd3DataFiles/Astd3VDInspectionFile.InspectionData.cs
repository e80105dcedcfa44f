/*
 * Holds the in-memory model of one inspection round in a VInspection file: InspectionData owns
 * arrays of synchro waves and of tacho, SAU and vibro points, and each point owns its channels.
 * Objects come either from the internal underscore factories, which take explicit numbers or
 * indices, or from the public Create methods, which call CheckAddNewEntity first and then take a
 * new wave index from the owning Astd3VDInspectionFile or the next free point or channel number.
 * SetModifyFags pushes modify and add permissions from the root down to every child. Vibro signals
 * may link only to synchro waves registered in the same inspection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Resources;

using Microsoft.Office.Interop.Excel;

using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles
{
    /// <summary>
    /// Класс для работы с данными файла обхода
    /// </summary>
    public sealed partial class Astd3VDInspectionFile : Astd3InspectionRouteFilesBase
    {
        #region Вспомогательные классы
        /// <summary>
        /// Для записи и чтения локального времени в файлах VInspection
        /// </summary>
        private partial class LocalTimeConverter : FileTimeConverter
        {
            /// <summary>
            /// Writes the local wall-clock time as a file time with no UTC offset applied, so
            /// VInspection files store local time.
            /// </summary>
            public override long ToFileTime(DateTime time)
            {
                // A time with no kind is treated as already local, so the ToLocalTime call below
                // leaves its clock value unchanged.
                if (time.Kind == DateTimeKind.Unspecified)
                    time = DateTime.SpecifyKind(time, DateTimeKind.Local);
                // Relabelling the local value as Utc stops ToFileTimeUtc from shifting it.
                // Example: 12:00 local at UTC+3 is stored as the file time of 12:00, not 09:00,
                // and a Utc input of 09:00 is first moved to 12:00 local.
                return DateTime.SpecifyKind(time.ToLocalTime(), DateTimeKind.Utc).ToFileTimeUtc();
            }
        }
        #endregion // Вспомогательные классы
    }

    /// <summary>
    /// Класс сбора данных об обходе
    /// </summary>
    class InspectionData : InspectionRouteObjectBase, IInspectionData
    {
        /// <summary>
        /// Owning file. Factories use it to allocate wave and synchro wave slots and pass it to
        /// every child they create.
        /// </summary>
        private readonly Astd3VDInspectionFile m_File = null;
        private readonly Guid m_InspectionID = Guid.Empty;
        /// <summary>
        /// Both inspection times start at the file's shared initial time until a caller or reader
        /// sets them.
        /// </summary>
        private DateTime m_BeginInspectionTime = Astd3VDInspectionFile.s_InitTime;
        private DateTime m_EndInspectionTime = Astd3VDInspectionFile.s_InitTime;
        private uint m_MachineID = 0;
        /// <summary>
        /// Starts at the raw enum value -1 rather than at a named member.
        /// </summary>
        private Zenledor.DomainObjects.MachineRegimeTypes m_MachineRegimeType = (Zenledor.DomainObjects.MachineRegimeTypes)(-1);

        /// <summary>
        /// Each public array has its own lock object. Arrays grow by Array.Resize, which swaps in a
        /// new array, so a caller holding an array taken from a getter earlier does not see later
        /// additions.
        /// </summary>
        private ISynchroWave[] m_SynchroWaves = new ISynchroWave[0];
        private readonly object m_SynchroWavesLock = new object();
        private IInspTachoPointData[] m_TachoPoints = new IInspTachoPointData[0];
        private readonly object m_TachoPointsLock = new object();
        private IInspSAUPointData[] m_SAUPoints = new IInspSAUPointData[0];
        private readonly object m_SAUPointsLock = new object();
        private IInspVibroPointData[] m_VibroPoints = new IInspVibroPointData[0];
        private readonly object m_VibroPointsLock = new object();

        /// <summary>
        /// Number-to-point maps kept alongside the arrays. They give the Find methods direct lookup
        /// and let the factories reject a point number that already exists.
        /// </summary>
        private readonly Dictionary<int, IInspTachoPointData> m_dTachoPoints = new Dictionary<int, IInspTachoPointData>();
        private readonly Dictionary<int, IInspSAUPointData> m_dSAUPoints = new Dictionary<int, IInspSAUPointData>();
        private readonly Dictionary<int, IInspVibroPointData> m_dVibroPoints = new Dictionary<int, IInspVibroPointData>();
        /// <summary>
        /// Next number for a public Create call: one more than the highest number seen so far,
        /// never lower than 1.
        /// </summary>
        private int m_CurrentVibroPointNumber = 1;
        private int m_CurrentSAUPointNumber = 1;
        private int m_CurrentTachoPointNumber = 1;

        internal InspectionData(Astd3VDInspectionFile file, Guid InspectionID)
        {
            m_File = file;
            m_InspectionID = InspectionID;
        }
        ~InspectionData()
        {
        }


        /// <summary>
        /// Applies the flags to this object and then to each synchro wave and point, so one call on
        /// the root sets permissions for the whole inspection tree.
        /// </summary>
        internal override void SetModifyFags(bool fCanModify, bool fCanAddNewEntity)
        {
            base.SetModifyFags(fCanModify, fCanAddNewEntity);
            foreach (ISynchroWave synchroWave in m_SynchroWaves)
                ((synchroWave as SynchroWave)).SetModifyFags(fCanModify, fCanAddNewEntity);
            foreach (IInspTachoPointData tachoPoint in m_TachoPoints)
                ((tachoPoint as InspTachoPointData)).SetModifyFags(fCanModify, fCanAddNewEntity);
            foreach (IInspSAUPointData SAUPoint in m_SAUPoints)
                ((SAUPoint as InspSAUPointData)).SetModifyFags(fCanModify, fCanAddNewEntity);
            foreach (IInspVibroPointData vibroPoint in m_VibroPoints)
                ((vibroPoint as InspVibroPointData)).SetModifyFags(fCanModify, fCanAddNewEntity);
        }

        /// <summary>
        /// Appends a SynchroWave that wraps a slot index already allocated in the file. It takes
        /// the synchro wave lock itself, and that lock is re-entrant, so CreateNewSynchroWave can
        /// call it while already holding the same lock.
        /// </summary>
        internal ISynchroWave _CreateNewSynchroWave(int synchroWaveIndex)
        {
            try
            {
                lock (m_SynchroWavesLock)
                {
                    int nextIndex = m_SynchroWaves.Length;
                    Array.Resize(ref m_SynchroWaves, nextIndex + 1);

                    SynchroWave newSynchroWave = new SynchroWave(m_File, synchroWaveIndex);
                    m_SynchroWaves[nextIndex] = newSynchroWave;
                    return newSynchroWave;
                }
            }
            catch (Exception)
            { throw; }
        }

        /// <summary>
        /// Returns null and adds nothing if the number is already in use. It takes no lock, so the
        /// public caller holds m_VibroPointsLock around the call.
        /// </summary>
        internal IInspVibroPointData _CreateNewVibroPoint(int pointNumber)
        {
            try
            {
                if (m_dVibroPoints.ContainsKey(pointNumber))
                    return null;
                int nextIndex = m_VibroPoints.Length;
                Array.Resize(ref m_VibroPoints, nextIndex + 1);
                InspVibroPointData NewVibroPoint = new InspVibroPointData(m_File, this, pointNumber);
                m_VibroPoints[nextIndex] = NewVibroPoint;
                // Moves the counter past the new number. Example: after points 1 and 5 are
                // created, the counter is 6, so the next CreateNewVibroPoint gives point 6. A
                // lower number leaves the counter unchanged.
                m_CurrentVibroPointNumber = Math.Max(m_CurrentVibroPointNumber, pointNumber + 1);
                m_dVibroPoints.Add(pointNumber, NewVibroPoint);
                return NewVibroPoint;
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Same scheme as the vibro factory: null for a duplicate number, append, move the counter
        /// forward, record the number in the map. The caller must hold m_TachoPointsLock.
        /// </summary>
        internal IInspTachoPointData _CreateNewTachoPoint(int pointNumber)
        {
            try
            {
                if (m_dTachoPoints.ContainsKey(pointNumber))
                    return null;
                int nextIndex = m_TachoPoints.Length;
                Array.Resize(ref m_TachoPoints, nextIndex + 1);
                InspTachoPointData NewTachoPoint = new InspTachoPointData(m_File, this, pointNumber);
                m_TachoPoints[nextIndex] = NewTachoPoint;
                // The counter only moves forward, so a number freed by a gap is never reused by
                // CreateNewTachoPoint.
                m_CurrentTachoPointNumber = Math.Max(m_CurrentTachoPointNumber, pointNumber + 1);
                m_dTachoPoints.Add(pointNumber, NewTachoPoint);
                return NewTachoPoint;
            }
            catch (Exception) { throw; }
        }
        
        /// <summary>
        /// Same scheme as the vibro factory, guarded by m_SAUPointsLock in the public caller. The
        /// new point builds its own SAU channel in its constructor.
        /// </summary>
        internal IInspSAUPointData _CreateNewSAUPoint(int pointNumber)
        {
            try
            {
                if (m_dSAUPoints.ContainsKey(pointNumber))
                    return null;
                int nextIndex = m_SAUPoints.Length;
                Array.Resize(ref m_SAUPoints, nextIndex + 1);
                InspSAUPointData NewSAUPoint = new InspSAUPointData(m_File, this, pointNumber);
                m_SAUPoints[nextIndex] = NewSAUPoint;
                m_CurrentSAUPointNumber = Math.Max(m_CurrentSAUPointNumber, pointNumber + 1);
                m_dSAUPoints.Add(pointNumber, NewSAUPoint);
                return NewSAUPoint;
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Returns null when no vibro point has this number, because TryGetValue leaves the out
        /// value at its default.
        /// </summary>
        internal IInspVibroPointData _FindVibroPoint(int pointNumber) 
        {
            lock (m_VibroPointsLock)
            {
                IInspVibroPointData RetVal;
                m_dVibroPoints.TryGetValue(pointNumber, out RetVal);
                return RetVal; 
            }
        }
        internal IInspTachoPointData _FindTachoPoint(int pointNumber) 
        {
            lock (m_TachoPointsLock)
            {
                IInspTachoPointData RetVal;
                m_dTachoPoints.TryGetValue(pointNumber, out RetVal);
                return RetVal; 
            }
        }
        internal IInspSAUPointData _FindSAUPoint(int pointNumber) 
        {
            lock (m_SAUPointsLock)
            {
                IInspSAUPointData RetVal;
                m_dSAUPoints.TryGetValue(pointNumber, out RetVal);
                return RetVal;
            }
        }

        /// <summary>
        /// Rebuilds the array without any wave whose Index equals the deleted index, and shifts
        /// each higher index down by one so indices stay contiguous. Example: indices 0,1,2,3 with
        /// 1 deleted leave 0,2,3, which become 0,1,2.
        /// </summary>
        internal void OnDeleteSynchroWave(int index)
        {
            lock (m_SynchroWavesLock)
            {
                // The old array is kept only for iteration, and the field starts again empty so it
                // can be refilled in order.
                ISynchroWave[] copySynchroWaves = m_SynchroWaves;
                m_SynchroWaves = new ISynchroWave[0];

                foreach (ISynchroWave synchroWave in copySynchroWaves)
                {
                    int currentIndex = (synchroWave as SynchroWave).Index;
                    if (currentIndex != index)
                    {
                        int newIndex = m_SynchroWaves.Length;
                        Array.Resize(ref m_SynchroWaves, newIndex + 1);
                        m_SynchroWaves[newIndex] = synchroWave;
                        
                        // Only waves after the deleted slot need renumbering. Waves before it keep
                        // their index.
                        if (currentIndex > index)
                            (synchroWave as SynchroWave).Index = currentIndex - 1;
                    }
                }
            }
        }


        #region Implementation of IInspectionData
        /// <summary>
        /// Код обхода
        /// </summary>
        public Guid InspectionID { get { return m_InspectionID; } }
        /// <summary>
        /// Дата и время начала обхода
        /// </summary>
        public DateTime BeginInspectionTime 
        { 
            get { return m_BeginInspectionTime; }
            set
            {
                // Each setter calls CheckModify before writing, so the value is assigned only if
                // that check allows changes.
                CheckModify();
                m_BeginInspectionTime = value;
            }
        }
        /// <summary>
        /// Дата и время окончания обхода
        /// </summary>
        public DateTime EndInspectionTime 
        { 
            get { return m_EndInspectionTime; }
            set
            {
                CheckModify();
                m_EndInspectionTime = value;
            }
        }
        /// <summary>
        /// Идентификатор измеряемого машины
        /// </summary>
        public uint MachineID 
        { 
            get { return m_MachineID; }
            set
            {
                CheckModify();
                m_MachineID = value;
            }
        }
        /// <summary>
        /// Тип выполнения обхода
        /// </summary>
        public MachineRegimeTypes MachineRegimeType 
        { 
            get { return m_MachineRegimeType; }
            set
            {
                CheckModify();
                m_MachineRegimeType = value;
            }
        }
        /// <summary>
        /// Массив сигналов времени прихода опорного импульса   
        /// </summary>
        public ISynchroWave[] SynchroWaves 
        { 
            // Returns the live internal array, not a copy.
            get { return m_SynchroWaves; }
        }
        /// <summary>
        /// Массив точек тахометра
        /// </summary>
        public IInspTachoPointData[] TachoPoints
        {
            get { return m_TachoPoints; }
        }
        /// <summary>
        /// Массив точек удара сауфера
        /// </summary>
        public IInspSAUPointData[] SAUPoints
        {
            get { return m_SAUPoints; }
        }
        /// <summary>
        /// Массив точек виброметра
        /// </summary>
        public IInspVibroPointData[] VibroPoints
        {
            get { return m_VibroPoints; }
        }

        /// <summary>
        /// Создает новую волну синхронизации
        /// </summary>
        /// <returns>Ссылка на созаднный объект</returns>
        public ISynchroWave CreateNewSynchroWave()
        {
            // The lock is taken before CheckAddNewEntity and the file allocation, so the file's
            // new slot index and the appended wave stay paired when callers run concurrently.
            lock (m_SynchroWavesLock)
            {
                CheckAddNewEntity();
                // The file allocates the slot first, and its returned index is what the new
                // SynchroWave wraps.
                int newSynchroWaveIndex = m_File.AddNewSynchroWave();
                return _CreateNewSynchroWave(newSynchroWaveIndex);
            }
        }

        /// <summary>
        /// Проверяет, что волна синхронизации принадлежит файлу
        /// </summary>
        /// <param name="synchroWave"></param>
        public void CheckSynchroWaveExists(ISynchroWave synchroWave)
        {
            // Throws Astd3DataFileException if Array.IndexOf does not find the wave in this
            // inspection's array. Wave and envelope signals call this before they link to a
            // synchro wave.
            lock (m_SynchroWavesLock)
            {
                // проверяем существует ли на файла волна синхронизации
                if (Array.IndexOf(m_SynchroWaves, synchroWave) == -1)
                    throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectSynchroWaveReference"));
            }
        }

        /// <summary>
        /// Создает новую точку тахометра
        /// </summary>
        /// <returns>Ссылка на созаднный объект</returns>
        public IInspTachoPointData CreateNewTachoPoint()
        {
            // The permission check runs outside the lock. Because the next free number is passed
            // in, the duplicate check in the factory cannot return null here.
            CheckAddNewEntity();
            lock (m_TachoPointsLock)
                return _CreateNewTachoPoint(m_CurrentTachoPointNumber);
        }
        /// <summary>
        /// Создает новую точку Сауфера
        /// </summary>
        /// <returns>Ссылка на созаднный объект</returns>
        public IInspSAUPointData CreateNewSAUPoint()
        {
            CheckAddNewEntity();
            lock (m_SAUPointsLock)
                return _CreateNewSAUPoint(m_CurrentSAUPointNumber);
        }
        /// <summary>
        /// Создает новую точку Виброметра
        /// </summary>
        /// <returns>Ссылка на созаднный объект</returns>
        public IInspVibroPointData CreateNewVibroPoint()
        {
            // Vibro points start with no channels. Channels are added later through
            // CreateNewVibroChannel on the point.
            CheckAddNewEntity();
            lock (m_VibroPointsLock)
                return _CreateNewVibroPoint(m_CurrentVibroPointNumber);
        }
        #endregion // IInspectionData
    }

    /// <summary>
    /// Класс для группирования информации о вибродатчиках
    /// </summary>
    class InspVibroPointData : InspectionRouteObjectBase, IInspVibroPointData
    {
        private Astd3VDInspectionFile m_File;
        private IInspectionData m_InspData;
        private DateTime m_MeasurementTime = Astd3VDInspectionFile.s_InitTime;
        private ModelPointProperties m_ModelPointProperties;
        private MachinePoint m_MachinePoint;
        private IVibroChannelData[] m_VibroChannels;
        private readonly Dictionary<int, IVibroChannelData> m_dChannels = new Dictionary<int, IVibroChannelData>();
        private int m_ChannelNumber = 1;
        internal InspVibroPointData(Astd3VDInspectionFile file, IInspectionData inspData, int pointNumber)
        {
            m_File = file;
            m_InspData = inspData;
            m_ModelPointProperties = new ModelPointProperties();
            m_MachinePoint = new MachinePoint();
            m_VibroChannels = new IVibroChannelData[0];
            m_MachinePoint.Number = pointNumber;
        }

        /// <summary>
        /// Propagates the flags only to each channel's Signal object, not to the channel wrapper.
        /// </summary>
        internal override void SetModifyFags(bool fCanModify, bool fCanAddNewEntity)
        {
            base.SetModifyFags(fCanModify, fCanAddNewEntity);
            foreach (IVibroChannelData vibroChannel in m_VibroChannels)
                ((vibroChannel.Signal as Signal)).SetModifyFags(fCanModify, fCanAddNewEntity);
        }

        /// <summary>
        /// Allocates no wave itself. The caller passes a wave index already taken from the file.
        /// Dictionary.Add throws ArgumentException for a channel number already present.
        /// </summary>
        internal IVibroChannelData _CreateNewVibroChannel(int waveIndex, int channelNumber, SignalTypes signalType)
        {
            VibroChannelData VibroChannel = new VInspVibroChannelData(m_File, m_InspData, waveIndex, channelNumber, signalType); 
            int nextIndex = m_VibroChannels.Length;
            Array.Resize(ref m_VibroChannels, nextIndex + 1);

            m_VibroChannels[nextIndex] = VibroChannel;
            m_dChannels.Add(channelNumber, VibroChannel);
            // Keeps the next channel number one past the highest used. Example: channels 1 and 2
            // give m_ChannelNumber 3.
            m_ChannelNumber = Math.Max(m_ChannelNumber, channelNumber + 1);

            return VibroChannel;
        }

        internal IVibroChannelData _FindVibroChannel(int channelNumber)
        {
            IVibroChannelData RetVal = null;
            // Returns null when no channel has this number.
            m_dChannels.TryGetValue(channelNumber, out RetVal);
            return RetVal;
        }

        #region Implementation of IInspVibroPointData
        /// <summary>
        /// Свойства точки измерения
        /// </summary>
        public ModelPointProperties ModelPoint
        {
            get { return m_ModelPointProperties; }
            set
            {
                CheckModify();
                m_ModelPointProperties = value;
            }
        }
        /// <summary>
        /// Информация о точки измерения
        /// </summary>
        public MachinePoint MachinePoint
        {
            get { return m_MachinePoint; }
            set
            {
                CheckModify();
                m_MachinePoint = value;
            }
        }
        /// <summary>
        /// Время проведения измерений
        /// </summary>
        public DateTime MeasurementTime
        {
            get { return m_MeasurementTime; }
            set
            {
                CheckModify();
                m_MeasurementTime = value;
            }
        }
        /// <summary>
        /// Массив каналов датчика виброметра в точке измерения
        /// </summary>
        public IVibroChannelData[] VibroChannels
        {
            get { return m_VibroChannels; }
        }
        /// <summary>
        /// Создает и добавляет в конец массива новый канал в точке измерений
        /// </summary>
        /// <param name="signalType">тип сигнала</param>
        /// <returns>ссылка на созданный и объект</returns>
        public IVibroChannelData CreateNewVibroChannel(SignalTypes signalType)
        {
            // CheckAddNewEntity runs again after the file allocates a wave, so add permission is
            // checked both before and after AddNewWave. The channel then gets the next free
            // channel number.
            CheckAddNewEntity();
            int waveIndex = m_File.AddNewWave();
            CheckAddNewEntity();
            return _CreateNewVibroChannel(waveIndex, m_ChannelNumber, signalType);
        }
        #endregion //IInspVibroPointData
    }

    /// <summary>
    /// Класс для группирования информации о тахометре
    /// </summary>
    class InspTachoPointData : InspectionRouteObjectBase, IInspTachoPointData
    {
        private Astd3VDInspectionFile m_File;
        private IInspectionData m_InspData;
        private ModelPointProperties m_ModelPointProperties;
        private MachinePoint m_MachinePoint;
        private IParameterChannelData m_TachoChannel;
        private DateTime m_MeasurementTime = Astd3VDInspectionFile.s_InitTime;
        internal InspTachoPointData(Astd3VDInspectionFile file, IInspectionData inspData, int pointNumber)
        {
            m_File = file;
            m_InspData = inspData;
            m_ModelPointProperties = new ModelPointProperties();
            m_MachinePoint = new MachinePoint();
            m_MachinePoint.Number = pointNumber;
            // Every tacho point owns exactly one parameter channel, built here at construction,
            // and no member replaces it.
            m_TachoChannel = _CreateTachoChannel();
        }

        internal override void SetModifyFags(bool fCanModify, bool fCanAddNewEntity)
        {
            // The channel is cast with as to ParameterChannelData so it gets the same flags as the
            // point.
            base.SetModifyFags(fCanModify, fCanAddNewEntity);
            (m_TachoChannel as ParameterChannelData).SetModifyFags(fCanModify, fCanAddNewEntity);
        }

        internal IParameterChannelData _CreateTachoChannel()
        {
            // The channel's signal type is fixed as TachoSignal.
            return new ParameterChannelData(SignalTypes.TachoSignal);
        }

        #region Implementation of IInspTachoPointData
        /// <summary>
        /// Время проведения измерений
        /// </summary>
        public DateTime MeasurementTime
        {
            get { return m_MeasurementTime; }
            set
            {
                CheckModify();
                m_MeasurementTime = value;
            }
        }
        /// <summary>
        /// Свойства точки измерения
        /// </summary>
        public ModelPointProperties ModelPoint
        {
            get { return m_ModelPointProperties; }
            set
            {
                CheckModify();
                m_ModelPointProperties = value;
            }
        }
        /// <summary>
        /// Информация о точки измерения
        /// </summary>
        public MachinePoint MachinePoint
        {
            get { return m_MachinePoint; }
            set
            {
                CheckModify();
                m_MachinePoint = value;
            }
        }
        /// <summary>
        /// Данные об измерениях тахометра
        /// </summary>
        public IParameterChannelData TachoChannelData
        {
            // No setter. The channel object lives as long as the point, and only its contents
            // change.
            get { return m_TachoChannel; }
        }
        #endregion // IInspTachoPointData
    }

    /// <summary>
    /// Класс для группирования информации о мониторинге ударов
    /// </summary>
    class InspSAUPointData : InspectionRouteObjectBase, IInspSAUPointData
    {
        private Astd3VDInspectionFile m_File;
        private IInspectionData m_InspData;
        private DateTime m_MeasurementTime = Astd3VDInspectionFile.s_InitTime;
        private ModelPointProperties m_ModelPointProperties;
        private MachinePoint m_MachinePoint;
        private readonly IParameterChannelData m_SAUChannel;
        internal InspSAUPointData(Astd3VDInspectionFile file, IInspectionData inspData, int pointNumber)
        {
            m_File = file;
            m_InspData = inspData;
            m_ModelPointProperties = new ModelPointProperties();
            m_MachinePoint = new MachinePoint();
            m_MachinePoint.Number = pointNumber;
            // Every SAU point owns one SAUSignal parameter channel, created in the constructor and
            // held in a readonly field.
            m_SAUChannel = _CreateSAUChannel();
        }

        internal override void SetModifyFags(bool fCanModify, bool fCanAddNewEntity)
        {
            base.SetModifyFags(fCanModify, fCanAddNewEntity);
            (m_SAUChannel as ParameterChannelData).SetModifyFags(fCanModify, fCanAddNewEntity);
        }

        internal IParameterChannelData _CreateSAUChannel()
        {
            return new ParameterChannelData(SignalTypes.SAUSignal);
        }

        #region Implemantation of IInspSAUPointData
        /// <summary>
        /// Время проведения измерений
        /// </summary>
        public DateTime MeasurementTime
        {
            get { return m_MeasurementTime; }
            set
            {
                CheckModify();
                m_MeasurementTime = value;
            }
        }
        /// <summary>
        /// Свойства точки измерения
        /// </summary>
        public ModelPointProperties ModelPoint
        {
            get { return m_ModelPointProperties; }
            set
            {
                CheckModify();
                m_ModelPointProperties = value;
            }
        }
        /// <summary>
        /// Информация о точки измерения
        /// </summary>
        public MachinePoint MachinePoint
        {
            get { return m_MachinePoint; }
            set
            {
                CheckModify();
                m_MachinePoint = value;
            }
        }
        /// <summary>
        /// Данные об измерениях сауфера
        /// </summary>
        public IParameterChannelData SAUChannelData
        {
            get { return m_SAUChannel; }
        }
        #endregion // IInspSAUPointData
    }

    /// <summary>
    /// Базовый класс для данных в каналах, созданных при сборе данных об обходе
    /// </summary>
    class VInspVibroChannelData : VibroChannelData
    {
        /// <summary>
        /// The channel number becomes the properties' OrderNumer. The signal's kind is chosen by
        /// signalType, and the wave slot comes from the caller.
        /// </summary>
        internal VInspVibroChannelData(Astd3VDInspectionFile file, IInspectionData inspData, int waveIndex, int chNumbber, SignalTypes signalType)
        {
            m_Properties.OrderNumer = chNumbber;
            switch (signalType)
            {
                case SignalTypes.Wave:
                    m_Signal = new VDInspWave(file, inspData, waveIndex);
                    break;
                case SignalTypes.Envelope:
                    m_Signal = new VDInspEnvelope(file, inspData, waveIndex);
                    break;
                // Any type other than Wave or Envelope throws Astd3DataFileException with the
                // IncorrectData resource text.
                default:
                    throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }
                
        }
    }
    /// <summary>
    /// Класс реализует информацию о сигнале вибрации в файлах с обходом
    /// </summary>
    class VDInspWave : Wave
    {
        private readonly IInspectionData m_InspectionData = null;

        internal VDInspWave(Astd3InspectionRouteFilesBase file, IInspectionData inspData, int waveIndex)
            : base(file, waveIndex)
        {
            m_InspectionData = inspData;
        }
        /// <summary>
        /// Links this signal to a synchro wave. CheckSynchroWaveExists throws first if the wave is
        /// not part of the same inspection.
        /// </summary>
        internal override void _AddReferenceToSynchroWave(ISynchroWave synchroWave)
        {
            m_InspectionData.CheckSynchroWaveExists(synchroWave);
            // A wave that is already linked is ignored, so AddReferenceCount runs only on the
            // first link and the count matches the number of distinct links.
            if (Array.IndexOf(m_SynchroWaves, synchroWave) != -1) return;
            int nextIndex = m_SynchroWaves.Length;
            Array.Resize(ref m_SynchroWaves, nextIndex + 1);
            m_SynchroWaves[nextIndex] = synchroWave;

            ((SynchroWave)synchroWave).AddReferenceCount(); 
        }
    }
    /// <summary>
    /// Класс позволяет использовать информауию о сигнале огибающей вибрации в файлах с обходом
    /// </summary>
    class VDInspEnvelope : Envelope
    {
        private readonly IInspectionData m_InspectionData = null;
        internal VDInspEnvelope(Astd3InspectionRouteFilesBase file, IInspectionData inspData, int waveIndex)
            : base(file, waveIndex)
        {
            m_InspectionData = inspData;
        }
        /// <summary>
        /// Same as the wave signal: check that the synchro wave belongs to the inspection, skip it
        /// if already linked, otherwise append it and add one reference.
        /// </summary>
        internal override void _AddReferenceToSynchroWave(ISynchroWave synchroWave)
        {
            m_InspectionData.CheckSynchroWaveExists(synchroWave);
            if (Array.IndexOf(m_SynchroWaves, synchroWave) != -1) return;
            int nextIndex = m_SynchroWaves.Length;
            Array.Resize(ref m_SynchroWaves, nextIndex + 1);
            m_SynchroWaves[nextIndex] = synchroWave;

            (synchroWave as SynchroWave).AddReferenceCount(); 
        }

    }
    /// <summary>
    /// Данный класс нужен для разрешения использования методов SetValue
    /// </summary>
    class VDInspParameterChannelData : ParameterChannelData
    {
        internal VDInspParameterChannelData(SignalTypes signalType) : base(signalType) { }
        /// <summary>
        /// Throws NotSupportedException when the flag is false and returns quietly when it is true.
        /// </summary>
        protected override void CheckIsFloatValueSupported(bool value)
        {
            if (!value)
                throw new NotSupportedException();
        }
    }
}
