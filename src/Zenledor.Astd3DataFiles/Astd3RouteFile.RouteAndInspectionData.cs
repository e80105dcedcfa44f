/*
 * Keeps an in-memory tree for one inspection route and defines the COM-visible interfaces and
 * enums used to read and build inspection data. RouteData owns the route's synchro waves and vibro
 * points, and each VibroPointData owns its vibro channels and at most one tacho channel. The
 * public Create methods check the add permission first, then ask the shared Astd3RouteFile for a
 * new wave or synchro-wave index, then append the child to an array that grows by one.
 * SetModifyFags pushes the permission flags down the whole tree, and RouteWave and RouteEnvelope
 * accept only synchro waves that belong to their own route.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
	#region classes RouteData VibroPointData

	/// <summary>
	/// One route of the file, holding its properties plus the synchro waves and vibro points
	/// created or loaded under it.
	/// </summary>
	internal class RouteData : InspectionRouteObjectBase, IRouteData, IRouteData2
	{
		private Astd3RouteFile m_File;
		private uint m_RouteID;
		private uint m_RouteNumber;
		/// <summary>
		/// Next point number to hand out; it starts at 1 and is kept one above the highest number
		/// assigned so far, so it is never already taken.
		/// </summary>
		private uint m_CurrentPointNumber;
		private Route m_Properties;
		private RouteTypes m_RouteType;
		private SavedPointTypes m_SavedPointType;
		private uint m_PointCount;
		private uint m_MeasuredPointCount;
		private byte[] m_Data;
		private ISynchroWave[] m_SynchroWaves;
		private IVibroPointData[] m_VibroPoints;
		/// <summary>
		/// Used as a set of the point numbers already assigned in this route; the stored values are
		/// always 0.
		/// </summary>
		private Dictionary<uint, int> m_RoutePointNumbers = new Dictionary<uint, int>();

		internal RouteData(Astd3RouteFile file, uint routeID, uint routeNumber)
		{
			m_File = file;
			m_RouteID = routeID;
			m_RouteNumber = routeNumber;
			m_CurrentPointNumber = 1;
			m_Properties = new Route();
			m_Data = new byte[128];
			m_SynchroWaves = new ISynchroWave[0];
			m_VibroPoints = new IVibroPointData[0];
		}

		/// <summary>
		/// Passes the same flags to every synchro wave and vibro point that exists at the time of
		/// the call, so those children follow the route's permissions.
		/// </summary>
		internal override void SetModifyFags(bool fCanModify, bool fCanAddNewEntity)
		{
			base.SetModifyFags(fCanModify, fCanAddNewEntity);

			foreach(ISynchroWave synchroWave in m_SynchroWaves)
				(synchroWave as SynchroWave).SetModifyFags(fCanModify, fCanAddNewEntity);

			foreach(IVibroPointData vibroPoint in m_VibroPoints)
				(vibroPoint as VibroPointData).SetModifyFags(fCanModify, fCanAddNewEntity);
		}

		/// <summary>
		/// Rebuilds the synchro-wave array without the wave whose Index equals index, and shifts
		/// the later indices down to close the gap. For example, waves with indices 0,1,2,3 and
		/// index 1 leave waves renumbered 0,1,2. If no wave matches, the contents stay the same but
		/// a new array is still built.
		/// </summary>
		internal void OnDeleteSynchroWave(int index)
		{
			ISynchroWave[] prevSynchroWaves = m_SynchroWaves;
			m_SynchroWaves = new ISynchroWave[0];
			foreach(ISynchroWave prevSynchroWave in prevSynchroWaves)
			{
				int currIndex = (prevSynchroWave as SynchroWave).Index;
				if (currIndex != index)
				{
					int newLength = m_SynchroWaves.Length;
					Array.Resize(ref m_SynchroWaves, newLength + 1);
					m_SynchroWaves[newLength] = prevSynchroWave;
					if (currIndex > index)
						(prevSynchroWave as SynchroWave).Index = currIndex-1;
				}
			}
		}

		internal uint RouteNumber { get { return m_RouteNumber; } }

		/// <summary>
		/// Appends a wave with an index the caller supplies and does no permission check;
		/// CreateNewSynchroWave gets that index from the file first.
		/// </summary>
		internal ISynchroWave _CreateNewSynchroWave(int synchroWaveIndex)
		{
			int sth = m_SynchroWaves.Length;
			Array.Resize(ref m_SynchroWaves, sth + 1);

			SynchroWave newSynchroWave = new SynchroWave(m_File, synchroWaveIndex);
			m_SynchroWaves[sth] = newSynchroWave;

			return newSynchroWave;
		}

		/// <summary>
		/// If pointNumber is already taken, falls back to m_CurrentPointNumber, which is always
		/// free. With points 1,2,3 the current number is 4: asking for 2 gives 4 and the current
		/// number becomes 5, while asking for 10 gives 10 and the current number becomes 11.
		/// </summary>
		internal IVibroPointData _CreateNewVibroPoint(IRouteData routeData, uint pointNumber)
		{
			int sth = m_VibroPoints.Length;
			Array.Resize(ref m_VibroPoints, sth + 1);

			uint newPointNumber = pointNumber;
			if (m_RoutePointNumbers.ContainsKey(newPointNumber))
				newPointNumber = m_CurrentPointNumber;
			m_RoutePointNumbers[newPointNumber] = 0;

			VibroPointData newVibroPoint = new VibroPointData(m_File, routeData, m_RouteID, newPointNumber);
			m_VibroPoints[sth] = newVibroPoint;

			// Keeps the fallback number above every number assigned so far, so later fallbacks
			// cannot collide.
			m_CurrentPointNumber = Math.Max(m_CurrentPointNumber, newPointNumber + 1);

			return newVibroPoint;
		}

		#region IRouteData Members

		/// <summary>
		/// Each setter here calls CheckModify before it writes, so these writes depend on the flags
		/// set through SetModifyFags.
		/// </summary>
		Route IRouteData.Properties
		{
			get { return m_Properties; }
			set { CheckModify(); m_Properties = value; }
		}

		RouteTypes IRouteData.RouteType
		{
			get { return m_RouteType; }
			set { CheckModify(); m_RouteType = value; }
		}

		SavedPointTypes IRouteData.SavedPointType
		{
			get { return m_SavedPointType; }
			set { CheckModify(); m_SavedPointType = value; }
		}

		uint IRouteData.PointCount
		{
			get { return m_PointCount; }
			set { CheckModify(); m_PointCount = value; }
		}

		uint IRouteData.MeasuredPointCount
		{
			get { return m_MeasuredPointCount; }
			set { CheckModify(); m_MeasuredPointCount = value; }
		}

		byte[] IRouteData.Data
		{
			get { return m_Data; }
			set { CheckModify(); m_Data = value; }
		}

		/// <summary>
		/// Returns the live array. Every append replaces it through Array.Resize, so an array
		/// fetched earlier does not show waves added later.
		/// </summary>
		ISynchroWave[] IRouteData.SynchroWaves
		{
			get { return m_SynchroWaves; }
		}

		IVibroPointData[] IRouteData.VibroPoints
		{
			get { return m_VibroPoints; }
		}


		/// <summary>
		/// The file adds its entry first, and its returned index is then bound to the new local
		/// wave.
		/// </summary>
		ISynchroWave IRouteData.CreateNewSynchroWave()
		{
			CheckAddNewEntity();

			int synchroWaveIndex = m_File.AddNewSynchroWave();

			return _CreateNewSynchroWave(synchroWaveIndex);
		}

		/// <summary>
		/// Passes the current number, which is always free, so the fallback in _CreateNewVibroPoint
		/// is never used here.
		/// </summary>
		IVibroPointData IRouteData.CreateNewVibroPoint()
		{
			CheckAddNewEntity();

			return _CreateNewVibroPoint(this, m_CurrentPointNumber);
		}

		#endregion

		#region IRouteData2 Members

		/// <summary>
		/// Uses the caller's number when it is free, otherwise the next free number. A negative
		/// argument wraps to a large uint through the cast.
		/// </summary>
		IVibroPointData IRouteData2.CreateNewVibroPoint(int numberInRoute)
		{
			CheckAddNewEntity();

			return _CreateNewVibroPoint(this, (uint)numberInRoute);
		}

		#endregion
	}

	/// <summary>
	/// One measurement point of a route, with its model and machine descriptions, its vibro
	/// channels and an optional tacho channel.
	/// </summary>
	internal class VibroPointData : InspectionRouteObjectBase, IVibroPointData
	{
		private Astd3RouteFile m_File;
		private IRouteData m_RouteData;
		private uint m_RouteID;
		private uint m_PointNumber;
		private ModelPointProperties m_ModelPointProperties;
		private MachinePoint m_MachinePoint;
		private ChannelOverloadKinds m_ChannelOverloadKind;
		private DateTime m_MeasurementTime;
		private uint m_MachineID;
		private string m_MachineName;
		private string m_Data;
		private IVibroChannelData[] m_VibroChannels;
		/// <summary>
		/// Stays null until _CreateTachoChannel or CreateTachoChannel runs.
		/// </summary>
		private IParameterChannelData m_TachoChannel;

		internal VibroPointData(Astd3RouteFile file, IRouteData routeData, uint routeID, uint pointNumber)
		{
			m_File = file;
			m_RouteData = routeData;
			m_RouteID = routeID;
			m_PointNumber = pointNumber;

			m_ModelPointProperties = new ModelPointProperties();
			m_MachinePoint = new MachinePoint();
			m_MachineName = "";
			m_Data = "";
			m_VibroChannels = new IVibroChannelData[0];
			m_TachoChannel = null;
			// Points that have not been measured report 1 January 1900 as their measurement time.
			m_MeasurementTime = new DateTime(1900, 1, 1);
		}

		/// <summary>
		/// Sets the flags on each channel's Signal, and on the tacho channel only when one exists.
		/// </summary>
		internal override void SetModifyFags(bool fCanModify, bool fCanAddNewEntity)
		{
			base.SetModifyFags(fCanModify, fCanAddNewEntity);

			foreach(IVibroChannelData vibroChannel in m_VibroChannels)
				(vibroChannel.Signal as Signal).SetModifyFags(fCanModify, fCanAddNewEntity);

			if (m_TachoChannel != null)
				(m_TachoChannel as ParameterChannelData).SetModifyFags(fCanModify, fCanAddNewEntity);
		}

		internal uint PointNumber { get { return m_PointNumber; } }

		/// <summary>
		/// The RouteVibroChannelData constructor throws for unsupported signal types before the
		/// array grows, so a rejected type adds nothing here.
		/// </summary>
		internal IVibroChannelData _CreateNewVibroChannel(int waveIndex, SignalTypes signalType)
		{
			VibroChannelData newVibroChannel = new RouteVibroChannelData(m_File, m_RouteID, waveIndex, signalType);
			int sth = m_VibroChannels.Length;
			Array.Resize(ref m_VibroChannels, sth + 1);

			m_VibroChannels[sth] = newVibroChannel;

			return newVibroChannel;
		}

		/// <summary>
		/// Creates the tacho channel at most once; later calls return the same object.
		/// </summary>
		internal IParameterChannelData _CreateTachoChannel()
		{
			if (m_TachoChannel == null)
				m_TachoChannel = new RouteParameterChannelData(SignalTypes.ParamTacho);
			return m_TachoChannel;
		}

		#region IVibroPointData Members

		/// <summary>
		/// The getter overwrites OrderNumer, seen through the Description type, with the point
		/// number each time. The order number therefore always matches m_PointNumber, whatever a
		/// caller stored.
		/// </summary>
		ModelPointProperties IVibroPointData.ModelPointProperties
		{
			get
			{
				((Description)m_ModelPointProperties).OrderNumer = (int)m_PointNumber;
				return m_ModelPointProperties;
			}
			set
			{
				// On Regular routes this setter skips CheckModify, so model properties, MachineID
				// and MachineName can still be written when other fields are locked; on other
				// route types the check applies.
				if (m_RouteData.RouteType != RouteTypes.Regular)
					CheckModify();
				m_ModelPointProperties = value;
				((Description)m_ModelPointProperties).OrderNumer = (int)m_PointNumber;
			}
		}

		MachinePoint IVibroPointData.MachinePoint
		{
			get { return m_MachinePoint; }
			set { CheckModify(); m_MachinePoint = value; }
		}

		ChannelOverloadKinds IVibroPointData.ChannelOverloadKind
		{
			get { return m_ChannelOverloadKind; }
			set { CheckModify(); m_ChannelOverloadKind = value; }
		}

		DateTime IVibroPointData.MeasurementTime
		{
			get { return m_MeasurementTime; }
			set { CheckModify(); m_MeasurementTime = value; }
		}

		uint IVibroPointData.MachineID
		{
			set
			{
				if (m_RouteData.RouteType != RouteTypes.Regular)
					CheckModify();
				m_MachineID = value;
			}
			get { return m_MachineID; }
		}

		string IVibroPointData.MachineName
		{
			set
			{
				if (m_RouteData.RouteType != RouteTypes.Regular)
					CheckModify();
				m_MachineName = value;
			}
			get { return m_MachineName; }
		}

		string IVibroPointData.Data
		{
			get { return m_Data; }
			set { CheckModify(); m_Data = value; }
		}

		IVibroChannelData[] IVibroPointData.VibroChannels
		{
			get { return m_VibroChannels; }
		}

		IParameterChannelData IVibroPointData.TachoChannel
		{
			get { return m_TachoChannel; }
		}


		IVibroChannelData IVibroPointData.CreateNewVibroChannel(SignalTypes signalType)
		{
			CheckAddNewEntity();

			// The file's wave entry is added before the signal type is checked in
			// _CreateNewVibroChannel.
			int waveIndex = m_File.AddNewWave();

			return _CreateNewVibroChannel(waveIndex, signalType);
		}

		IParameterChannelData IVibroPointData.CreateTachoChannel()
		{
			// Guarded by CheckModify rather than CheckAddNewEntity, unlike the other Create
			// methods.
			CheckModify();

			return _CreateTachoChannel();
		}

		#endregion
	}

	#endregion classes RouteData VibroPointData

	#region classes RouteVibroChannelData RouteWave RouteEnvelope RouteParameterChannelData

	/// <summary>
	/// Chooses the concrete signal from the signal type: VibroWave gives RouteWave, VibroEnvelope
	/// gives RouteEnvelope, and any other type throws Astd3DataFileException.
	/// </summary>
	internal class RouteVibroChannelData : VibroChannelData
	{
		internal RouteVibroChannelData(Astd3RouteFile file, uint routeID, int waveIndex, SignalTypes signalType)
		{
			switch(signalType)
			{
				case SignalTypes.VibroWave:
					m_Signal = new RouteWave(file, routeID, waveIndex);
					break;
				case SignalTypes.VibroEnvelope:
					m_Signal = new RouteEnvelope(file, routeID, waveIndex);
					break;
				default:
					throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
			}
		}
	}

	internal class RouteWave : Wave
	{
		private uint m_RouteID;

		internal RouteWave(Astd3InspectionRouteFilesBase file, uint routeID, int waveIndex) : base(file, waveIndex)
		{
			m_RouteID = routeID;
		}

		/// <summary>
		/// First checks that the synchro wave is in the array of the route found by m_RouteID, and
		/// throws otherwise. It then links the wave only once and raises its reference count only
		/// when it adds the link, so a repeated call with the same wave does nothing.
		/// </summary>
		internal override void _AddReferenceToSynchroWave(ISynchroWave synchroWave)
		{
			ISynchroWave[] allSynchroWaves = (m_File as Astd3RouteFile).Routes[m_RouteID].SynchroWaves;
			if (Array.IndexOf(allSynchroWaves, synchroWave) == -1)
				throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectSynchroWaveReference"));

			if (Array.IndexOf(m_SynchroWaves, synchroWave) == -1)
			{
				int index = m_SynchroWaves.Length;
				Array.Resize(ref m_SynchroWaves, index + 1);
				m_SynchroWaves[index] = synchroWave;

				(synchroWave as SynchroWave).AddReferenceCount();
			}
		}
	}

	internal class RouteEnvelope : Envelope
	{
		private uint m_RouteID;

		internal RouteEnvelope(Astd3InspectionRouteFilesBase file, uint routeID, int waveIndex) : base(file, waveIndex)
		{
			m_RouteID = routeID;
		}

		/// <summary>
		/// Uses the same route-ownership check and once-only linking as RouteWave.
		/// </summary>
		internal override void _AddReferenceToSynchroWave(ISynchroWave synchroWave)
		{
			ISynchroWave[] allSynchroWaves = (m_File as Astd3RouteFile).Routes[m_RouteID].SynchroWaves;
			if (Array.IndexOf(allSynchroWaves, synchroWave) == -1)
				throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectSynchroWaveReference"));

			if (Array.IndexOf(m_SynchroWaves, synchroWave) == -1)
			{
				int index = m_SynchroWaves.Length;
				Array.Resize(ref m_SynchroWaves, index + 1);
				m_SynchroWaves[index] = synchroWave;

				(synchroWave as SynchroWave).AddReferenceCount();
			}
		}
	}

	internal class RouteParameterChannelData : ParameterChannelData
	{
		internal RouteParameterChannelData(SignalTypes signalType) : base(signalType)
		{
		}

		/// <summary>
		/// Throws NotSupportedException when value is false and accepts true.
		/// </summary>
		protected override void CheckIsFloatValueSupported(bool value)
		{
			if (!value)
				throw new NotSupportedException();
		}
	}

	#endregion classes RouteVibroChannelData RouteWave RouteEnvelope RouteParameterChannelData

	#region interfaces IInspectionData IInspVibroPointData IInspTachoPointData IInspSAUPointData

	/// <summary>Тип сохранения осциллограмм из файла FLT в файл ASTD.</summary>
	[ComVisible(true)]
	public enum DUMP_MODE
	{
		/// <summary>Обычный.</summary>
		Regular = 0,
		/// <summary>Строгий.</summary>
		Strict = 1
	}

	/// <summary>Целевой файл для сохранения из файла FLT в файл ASTD.</summary>
	[ComVisible(true)]
	public enum DUMP_TARGET
	{
		/// <summary>В каждый ASTD-файл из FLT по одной станции каждый.</summary>
		ONE_INSPECTION_ONE_FILE = 0,
		/// <summary>Все станции в один FTD-файл.</summary>
		ALL_INSPECTIONS_ONE_FILE = 1
	}

	/// <summary>
	/// The interface is COM-visible and derives from IUnknown with a fixed GUID, so COM clients
	/// bind to its members by vtable order. Reordering, inserting or removing members, or changing
	/// the GUID, breaks clients built against it.
	/// </summary>
	[Guid("033E3277-3002-444A-9798-D357D4668F26")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IDeviceData
	{
		Guid InspID { get; set; }
		DateTime BeginInspectionTime { get; set; }
		DateTime EndInspectionTime { get; set; }
		uint DeviceNumber { get; set; }
		DataSourceTypes DeviceType { get; set; }
		UInt16 InspectionStatus { get; set; }
		UInt16 ConnectionStatus { get; set; }
		MachineRegimeTypes MachineRegimeType { get; set; }
		/// <summary>
		/// Holds one channel state per element.
		/// </summary>
		ChannelStateTypes[] ChannelStates { get; set; }
		ISynchroWave[] SynchroWaves { get; }
		IVibroChannelData[] VibroChannels { get; }
		IParameterChannelData[] TachoChannels { get; }
		IParameterChannelData[] RegimeChannels { get; }

		ISynchroWave CreateNewSynchroWave();
		IVibroChannelData CreateNewVibroChannel();
		IParameterChannelData CreateNewTachoChannel();
		IParameterChannelData CreateNewRegimeChannel();
	}

	/// <summary>Информация о вибрационной точке станка.</summary>
	[Guid("235F7492-460C-425f-B2A3-0DAD26D4C670")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IInspVibroPointData
	{
		/// <summary>Время измерения точки станка.</summary>
		DateTime MeasurementTime { get; set; }
		/// <summary>Модельная информация (характеристики) точки станка.</summary>
		ModelPointProperties ModelPoint { get; set; }
		/// <summary>Информация о текущем состоянии точки станка.</summary>
		MachinePoint MachinePoint { get; set; }
		/// <summary>
		/// Read-only array; channels are added only through CreateNewVibroChannel.
		/// </summary>
		IVibroChannelData[] VibroChannels { get; }
		IVibroChannelData CreateNewVibroChannel(SignalTypes signalType);
	}

	/// <summary>Информация о тахометрической точке датчика оборотов станка.</summary>
	[Guid("4E6B0E33-E327-463a-8BB8-1FE8821859B7")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IInspTachoPointData
	{
		/// <summary>Время измерения датчика оборотов станка.</summary>
		DateTime MeasurementTime { get; set; }
		/// <summary>Модельная информация (характеристики) тахометрической точки датчика оборотов станка.</summary>
		ModelPointProperties ModelPoint { get; set; }
		/// <summary>Информация о текущем состоянии тахометрической точки датчика оборотов станка.</summary>
		MachinePoint MachinePoint { get; set; }
		/// <summary>
		/// Has a getter only; callers cannot replace the tacho channel through this interface.
		/// </summary>
		IParameterChannelData TachoChannelData { get; }
	}

	/// <summary>Информация о точке СДУ станка.</summary>
	[Guid("322CA0F6-BD20-4d49-823F-201D9A3B1ACF")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IInspSAUPointData
	{
		/// <summary>Время измерения точки СДУ станка.</summary>
		DateTime MeasurementTime { get; set; }
		/// <summary>Модельная информация (характеристики) точки СДУ станка.</summary>
		ModelPointProperties ModelPoint { get; set; }
		/// <summary>Информация о текущем состоянии точки СДУ станка.</summary>
		MachinePoint MachinePoint { get; set; }
		IParameterChannelData SAUChannelData { get; }
	}

	/// <summary>Информация о станке.</summary>
	[Guid("7B3D4AE9-88C2-4396-AC66-08826EF8834C")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IInspectionData
	{
		/// <summary>
		/// Has a getter only, so the inspection identifier cannot be reassigned through this
		/// interface.
		/// </summary>
		Guid InspectionID { get; }
		/// <summary>Время начала съема данных.</summary>
		DateTime BeginInspectionTime { get; set; }
		/// <summary>Время окончания съема данных.</summary>
		DateTime EndInspectionTime { get; set; }
		uint MachineID { get; set; }
		MachineRegimeTypes MachineRegimeType { get; set; }
		ISynchroWave[] SynchroWaves { get; }
		IInspTachoPointData[] TachoPoints { get; }
		IInspSAUPointData[] SAUPoints { get; }
		/// <summary>
		/// The three point collections are separate arrays, and each grows only through its own
		/// Create method below.
		/// </summary>
		IInspVibroPointData[] VibroPoints { get; }

		/// <summary>Создаёт новую синхронную осциллограмму.</summary>
		ISynchroWave CreateNewSynchroWave();
		/// <summary>Проверяет наличие синхронной осциллограммы в информации о станке (для IInspVibroPointData.CreateNewVibroChannel).</summary>
		/// <param name="synchroWave">Интерфейс синхронной осциллограммы.</param>
		void CheckSynchroWaveExists(ISynchroWave synchroWave);
		IInspTachoPointData CreateNewTachoPoint();
		IInspSAUPointData CreateNewSAUPoint();
		IInspVibroPointData CreateNewVibroPoint();
	}

	#endregion interfaces IInspectionData IInspVibroPointData IInspTachoPointData IInspSAUPointData
}
