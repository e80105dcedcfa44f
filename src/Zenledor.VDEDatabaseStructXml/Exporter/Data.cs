/*
 * Groups data as plain in-memory containers: an organization tree of plants, divisions, workshops,
 * machines and routes, plus bundles for element and machine models. Each container either stores
 * the collections handed to its constructor or creates empty dictionaries that callers fill
 * through the getters. Every getter returns the field's own reference rather than a copy.
 * Collections are keyed by Guid. Readonly fields only stop a collection from being replaced, not
 * from being changed.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEDatabaseStructXml.Exporter
{
	/// <summary>
	/// Bundles an element model with its points and per-Guid lookups passed in by the caller. The
	/// dictionaries are stored as given, so later changes the caller makes are visible through the
	/// properties, and null arguments stay null.
	/// </summary>
	internal class ElementModelData
	{
		#region Fields
		private readonly ElementModel				m_ElementModel;	
		private readonly ModelPointsDO				m_ModelPointsDO;
		private readonly Dictionary<Guid, RotationProperties> m_Rotations;
		private readonly Dictionary<Guid, Guid>		m_WaveIDs;
		private readonly Dictionary<Guid, Guid>		m_EnvelopeIDs;
		private readonly Dictionary<Guid, float>		m_SpectrumAttenuations;
		private readonly Dictionary<Guid, SlideBearingDO> m_SlideBearingProperties;
		/// <summary>
		/// Each key maps to a list, so one Guid can carry several rolling bearings, unlike the
		/// single SlideBearingDO per key above.
		/// </summary>
		private readonly Dictionary<Guid, List<RollingBearingDO>> m_RollingBearingsProperties;
		private readonly Dictionary<Guid, List<GearingDO>> m_GearingsProperties;
		#endregion

		#region Constructors
		public ElementModelData(ElementModel elementModel, 
			ModelPointsDO modelPointsDO,
			Dictionary<Guid, RotationProperties> rotations,
			Dictionary<Guid, Guid> waveIDs,
			Dictionary<Guid, Guid> envelopeIDs,
			Dictionary<Guid, float> spectrumAttenuations,
			Dictionary<Guid, SlideBearingDO> slideBearingProperties,
			Dictionary<Guid, List<RollingBearingDO>> rollingBearingsProperties,
			Dictionary<Guid, List<GearingDO>> gearingsProperties)
		{
			// No argument is checked or copied; the object only shares the caller's references.
			this.m_ElementModel = elementModel;
			this.m_ModelPointsDO = modelPointsDO;
			this.m_Rotations = rotations;
			this.m_WaveIDs = waveIDs;
			this.m_EnvelopeIDs = envelopeIDs;
			this.m_SpectrumAttenuations = spectrumAttenuations;
			this.m_SlideBearingProperties = slideBearingProperties;
			this.m_RollingBearingsProperties = rollingBearingsProperties;
			this.m_GearingsProperties = gearingsProperties;
		}
		#endregion	
		
		#region Properties
		public ElementModel ElementModel
		{
			get
			{
				return m_ElementModel;
			}
		}
		public ModelPointsDO ModelPointsDO
		{
			get
			{
				return m_ModelPointsDO;
			}
		}
		public Dictionary<Guid, RotationProperties> Rotations
		{
			get
			{
				return m_Rotations;
			}
		}
		public Dictionary<Guid, Guid> WaveIDs
		{
			get
			{
				return m_WaveIDs;
			}
		}
		public Dictionary<Guid, Guid> EnvelopeIDs
		{
			get
			{
				return m_EnvelopeIDs;
			}
		}
		public Dictionary<Guid, float> SpectrumAttenuations
		{
			get
			{
				return m_SpectrumAttenuations;
			}
		}
		public Dictionary<Guid, SlideBearingDO> SlideBearingProperties
		{
			get
			{
				return m_SlideBearingProperties;
			}
		}
		public Dictionary<Guid, List<RollingBearingDO>> RollingBearingsProperties
		{
			get
			{
				return m_RollingBearingsProperties;
			}
		}
		public Dictionary<Guid, List<GearingDO>> GearingsProperties
		{
			get
			{
				return m_GearingsProperties;
			}
		}
		#endregion
	}

	/// <summary>
	/// A mutable record whose public fields all start as new empty objects, so code can set values
	/// on them without null checks unless a field is reassigned.
	/// </summary>
	internal class ParameterData
	{
		#region Fields
		public MachinePoint PointProperties = new MachinePoint();
		public ModelPointProperties ModelPointProperties = new ModelPointProperties();
		public ChannelProperties ChannelProperties = new ChannelProperties();
		public ParameterProperties Properties = new ParameterProperties();
		/// <summary>
		/// Starts empty; it can hold any number of region entries, including none.
		/// </summary>
		public List<ParamRegionDO> ParamRegion = new List<ParamRegionDO>();
		#endregion
		#region Constructors
		public ParameterData()
		{
		}
		#endregion
	}

	/// <summary>
	/// Bundles a machine model with caller-supplied lookups. TachoParameters and RegimeParameters
	/// both use ParameterData, so the two maps have the same shape.
	/// </summary>
	internal class MachineModelData
	{
		#region Fields
		private readonly MachineModelDO		m_MachineModelDO;
		/// <summary>
		/// Maps a Guid to a list, so one key can link to several RotationFreqDO entries.
		/// </summary>
		private readonly Dictionary<Guid, List<RotationFreqDO>>	m_RotationLinks;
		private readonly Dictionary<Guid, OnLineDeviceModelDO> m_OnlineDeviceModels;
		private readonly Dictionary<Guid, FamilyDO>  m_Families;
		private readonly Dictionary<Guid, ParameterData>  m_TachoParameters;
		private readonly Dictionary<Guid, ParameterData>  m_RegimeParameters;
		private readonly Dictionary<Guid, MonitoringFormulaDO>  m_Formulas;
		#endregion

		#region Constructors and destructor
		public MachineModelData(MachineModelDO machineModelDO,
			Dictionary<Guid, List<RotationFreqDO>> rotationLinks,
			Dictionary<Guid, OnLineDeviceModelDO> onlineDeviceModels,
			Dictionary<Guid, FamilyDO> families,
			Dictionary<Guid, ParameterData> tachoParameters,
			Dictionary<Guid, ParameterData> regimeParameters,
			Dictionary<Guid, MonitoringFormulaDO>  formulas)
		{
			// Stored by reference, as in ElementModelData. If the same dictionary is passed for
			// two arguments, both properties return that one shared instance.
			this.m_MachineModelDO = machineModelDO;
			this.m_RotationLinks = rotationLinks;
			this.m_OnlineDeviceModels = onlineDeviceModels;
			this.m_Families = families;
			this.m_TachoParameters = tachoParameters;
			this.m_RegimeParameters = regimeParameters;
			this.m_Formulas = formulas;
		}
		#endregion

		#region Properties
		public MachineModelDO MachineModelDO
		{
			get
			{
				return m_MachineModelDO;
			}
		}
		public Dictionary<Guid, OnLineDeviceModelDO> OnlineDeviceModels
		{
			get
			{
				return m_OnlineDeviceModels;
			}
		}
		public Dictionary<Guid, FamilyDO> Families
		{
			get
			{
				return m_Families;
			}
		}
		public Dictionary<Guid, ParameterData> TachoParameters
		{
			get
			{
				return m_TachoParameters;
			}
		}
		public Dictionary<Guid, ParameterData> RegimeParameters
		{
			get
			{
				return m_RegimeParameters;
			}
		}
		public Dictionary<Guid, MonitoringFormulaDO> Formulas
		{
			get
			{
				return m_Formulas;
			}
		}
		public Dictionary<Guid, List<RotationFreqDO>> RotationLinks
		{
			get
			{
				return m_RotationLinks;
			}
		}

		#endregion
	}

	/// <summary>
	/// Holds one machine and its parts. Unlike the model bundles, it creates all its dictionaries
	/// itself, empty, so callers add entries through the getters after construction.
	/// </summary>
	internal class MachineData
	{
		#region Fields
		private readonly MachineDO	m_MachineDO;
		private readonly Dictionary<Guid, ElementDO> m_Elements = new Dictionary<Guid, ElementDO>();
		private readonly Dictionary<Guid, OnLineDeviceDO> m_OnlineDevices = new Dictionary<Guid, OnLineDeviceDO>();
		private readonly Dictionary<Guid, SlideBearingDO> m_SlideBearing = new Dictionary<Guid, SlideBearingDO>();
		/// <summary>
		/// Lists per key, as in ElementModelData, while SlideBearing keeps one entry per key.
		/// </summary>
		private readonly Dictionary<Guid, List<RollingBearingDO>> m_RollingBearings = new Dictionary<Guid, List<RollingBearingDO>>();
		private readonly Dictionary<Guid, List<GearingDO>> m_Gearings = new Dictionary<Guid, List<GearingDO>>();
		#endregion
		#region Constructors and destructor
		public MachineData(MachineDO machineDO)
		{
			this.m_MachineDO = machineDO;
		}
		#endregion
		#region Properties
		public MachineDO MachineDO
		{
			get
			{
				return m_MachineDO;
			}
		}
		public Dictionary<Guid, ElementDO> Elements
		{
			get
			{
				return m_Elements;
			}
		}
		public Dictionary<Guid, OnLineDeviceDO> OnlineDevices
		{
			get
			{
				return m_OnlineDevices;
			}
		}
		public Dictionary<Guid, SlideBearingDO> SlideBearing
		{
			get
			{
				return m_SlideBearing;
			}
		}
		public Dictionary<Guid, List<RollingBearingDO>> RollingBearings
		{
			get
			{
				return m_RollingBearings;
			}
		}
		public Dictionary<Guid, List<GearingDO>> Gearings
		{
			get
			{
				return m_Gearings;
			}
		}
		#endregion
	}

	/// <summary>
	/// Pairs a route with its points in a list, so the points keep the order in which callers add
	/// them.
	/// </summary>
	internal class RouteData
	{
		#region Fields
		private readonly RouteDO	m_RouteDO;
		private readonly List<RoutePointDO>	m_Points = new List<RoutePointDO>();
		#endregion
		#region Contructors and destructor
		public RouteData(RouteDO routeDO)
		{
			this.m_RouteDO = routeDO;
		}
		#endregion
		#region Properties
		public RouteDO RouteDO
		{
			get
			{
				return m_RouteDO;
			}
		}
		public List<RoutePointDO> Points
		{
			get
			{
				return m_Points;
			}
		}
		#endregion
	}

	/// <summary>
	/// A workshop node. Besides its own properties, it records a server address string and a
	/// division's Guid, and it owns the machines and routes under it.
	/// </summary>
	internal class WorkShopData
	{
		#region Fields
		private readonly WorkShop	m_Properties;
		private readonly string		m_ServerAddress;
		/// <summary>
		/// Refers to a division by Guid only; no DivisionData object is held here.
		/// </summary>
		private readonly Guid		m_DivisionID;
		private readonly Dictionary<Guid, MachineData> m_Machines = new Dictionary<Guid, MachineData>();
		private readonly Dictionary<Guid, RouteData> m_Routes = new Dictionary<Guid, RouteData>();
		#endregion
		#region Constructors and destructor
		public WorkShopData (WorkShop properties, string serverAddress, Guid divisionID)
		{
			this.m_Properties = properties;
			this.m_ServerAddress = serverAddress;
			this.m_DivisionID = divisionID;
		}
		#endregion
		#region Properties
		public WorkShop Properties
		{
			get
			{
				return m_Properties;
			}
		}
		public string ServerAddress
		{
			get
			{
				return m_ServerAddress;
			}
		}
		public Guid DivisionID
		{
			get
			{
				return m_DivisionID;
			}
		}
		public Dictionary<Guid, MachineData> Machines
		{
			get
			{
				return m_Machines;
			}
		}
		public Dictionary<Guid, RouteData> Routes
		{
			get
			{
				return m_Routes;
			}
		}
		#endregion
	}

	/// <summary>
	/// Divisions link upward only: each keeps its parent's Guid and holds no children, so finding a
	/// division's children means scanning for matching ParentDivisionID values.
	/// </summary>
	internal class DivisionData
	{
		#region Fields
		private readonly Division	m_Properties;
		private readonly Guid		m_ParentDivisionID;
		#endregion
		#region Constructors and destructor
		public DivisionData (Division properties, Guid parentDivisionID)
		{
			this.m_Properties = properties;
			this.m_ParentDivisionID = parentDivisionID;
		}
		#endregion
		#region Properties
		public Division Properties
		{
			get
			{
				return m_Properties;
			}
		}
		public Guid ParentDivisionID
		{
			get
			{
				return m_ParentDivisionID;
			}
		}
		#endregion
	}

	/// <summary>
	/// A plant node keeps divisions and workshops in two separate flat dictionaries rather than
	/// nesting workshops under divisions; WorkShopData.DivisionID is what ties a workshop to a
	/// division.
	/// </summary>
	internal class PlantData
	{
		#region Fields
		private readonly Plant	m_Properties;
		private readonly Dictionary<Guid, DivisionData> m_Divisions = new Dictionary<Guid, DivisionData>();
		private readonly Dictionary<Guid, WorkShopData> m_WorkShops = new Dictionary<Guid, WorkShopData>();
		#endregion
		#region Constructors and destructor
		public PlantData (Plant properties)
		{
			this.m_Properties = properties;
		}
		#endregion
		#region Properties
		public Plant Properties
		{
			get
			{
				return m_Properties;
			}
		}
		public Dictionary<Guid, DivisionData> Divisions
		{
			get
			{
				return m_Divisions;
			}
		}
		public Dictionary<Guid, WorkShopData> WorkShops
		{
			get
			{
				return m_WorkShops;
			}
		}
		#endregion
	}

	/// <summary>
	/// Root of the tree: one organization with its plants keyed by Guid.
	/// </summary>
	internal class OrganizationData
	{
		#region Constructors and destructor
		public OrganizationData(Organization properties)
		{
			this.m_Properties = properties;
		}
		#endregion
		#region Fields
		private readonly Organization		m_Properties;
		/// <summary>
		/// Created empty with the object; plants are added through the Plants getter.
		/// </summary>
		private readonly Dictionary<Guid, PlantData>		m_Plants = new Dictionary<Guid, PlantData>();
		#endregion
		#region Properties
		public Organization Properties
		{
			get
			{
				return m_Properties;
			}
		}
		public Dictionary<Guid, PlantData> Plants
		{
			get
			{
				return m_Plants;
			}
		}
		#endregion
	}
}
