/*
 * Builds one shared, lazily created table of device capabilities, keyed by device type and a
 * version number, and hands it to DeviceParametersProvider instances. The first read of
 * DeviceVersionsRepository creates the repository and runs a fixed sequence of fillers. The
 * sequence starts with defaults for all ten device types, then runs one filler per device that
 * records data-type full names and named property values, mostly under version key 0. Each filler
 * writes straight into the static field, so the field must already hold the new repository before
 * any of them runs. The two factory methods read through the property, so whichever runs first
 * triggers the fill.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// This class provides access to static DeviceVersionsTable.
	/// Besides it provides some helper methods for bilding 
	/// DeviceVersionsTable object.
	/// </summary>
	public static class DeviceVersionsProvider
	{
		#region Private static constant string fields

		/// <summary>
		/// Full type name registered for every device and version entry below, alongside the nested
		/// etalon type name.
		/// </summary>
		private const string _FullNameOfDeviceCapabilitiestype = "Zenledor.VDECommon.DeviceCapabilities";
		/// <summary>
		/// The '+' separators are the form that reflection's Type.FullName uses for nested classes.
		/// The string must keep that form rather than dot notation to name the nested type.
		/// </summary>
		private const string _FullNameOfDevCapPointEtalon = "Zenledor.VDESrv.GetRoutesOperation+RouteValidator+DevCapPointEtalonDO";

		#endregion

		#region Private static fields

		/// <summary>
		/// Stays null until the first read of DeviceVersionsRepository. After that it holds the one
		/// filled repository for the lifetime of the process, because nothing in this class
		/// reassigns or clears it.
		/// </summary>
		private static DataObjectsRepository<DataSourceTypes> s_DeviceVersionsRepository;

		#endregion

		#region Public static properties

		/// <summary>
		/// Lazy accessor. The first read allocates and fills the repository, and every later read
		/// returns that same instance without filling it again.
		/// </summary>
		public static DataObjectsRepository<DataSourceTypes> DeviceVersionsRepository
		{
			get
			{
				if (s_DeviceVersionsRepository == null)
				{
					// The field is assigned before filling because every _FillDataFor_* method
					// writes through s_DeviceVersionsRepository directly. If the fill ran first,
					// the first Add call would dereference null.
					s_DeviceVersionsRepository = new DataObjectsRepository<DataSourceTypes>();
					// Runs once per process under this null check. Any values a filler adds become
					// visible to all later callers, since the same instance is returned.
					_FillDeviceVersionsRepository();
				}
				return s_DeviceVersionsRepository;
			}
		}

		#endregion

		#region Private static methods

		/// <summary>
		/// Fixed call order. Common defaults go in first, then one filler per device. Each filler
		/// after the first touches only its own DataSourceTypes value, so their order among
		/// themselves does not matter for the shown data.
		/// </summary>
		private static void _FillDeviceVersionsRepository()
		{
			// Must stay first so that the shared version-0 defaults are present for all ten device
			// types before any device-specific entries are added.
			_FillCommonData();
			_FillDataFor_STD500();
			_FillDataFor_STD510();
			_FillDataFor_STD510Ver2();
			_FillDataFor_STD3300();
			_FillDataFor_STD3300SingleChannel();
			_FillDataFor_CTD2060();
			_FillDataFor_CTD2160();
			_FillDataFor_CTD3168();
			_FillDataFor_CTD3064();
			_FillDataFor_MV03M();
		}

		/// <summary>
		/// Writes two properties for all ten device types at version key 0 in one call each, using
		/// the array overload of AddValueByPropertyNameFor. Any device type added to the fillers
		/// also needs adding to this list to receive these defaults.
		/// </summary>
		private static void _FillCommonData()
		{
			// Version key 0 is the key that every base-version filler below also uses.
			uint version = 0;
			DataSourceTypes[] deviceTypes = {
				DataSourceTypes.STD650,
				DataSourceTypes.STD750,
				DataSourceTypes.STD610,
				DataSourceTypes.STD756,
				DataSourceTypes.STD7112,
				DataSourceTypes.CTD2060,
				DataSourceTypes.CTD2160,
				DataSourceTypes.CTD3168,
				DataSourceTypes.CTD3064,
				DataSourceTypes.MV03M 
											};
			// Spectrum line alignment defaults to off. The STD610 fillers add true for the same
			// property, but under version key 1 instead of 0.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(deviceTypes, version, "HasSpectrumLineAlignment", false);
			// UInt32.MaxValue (4294967295) serves as the default limit for all listed types. MV03M
			// adds 1u under version key 1.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(deviceTypes, version, "MaxDevicesPerMachine", UInt32.MaxValue);
		}

		/// <summary>
		/// Delegates to its single base-version filler, which writes entries for
		/// DataSourceTypes.STD650.
		/// </summary>
		private static void _FillDataFor_STD500()
		{
			_FillDataFor_STD500_BaseVersion();
		}

		/// <summary>
		/// Records the STD650 profile at version 0: a single channel, acceleration in g only, one
		/// 1000 Hz upper band, 8192 samples, and envelope support with one filter.
		/// </summary>
		private static void _FillDataFor_STD500_BaseVersion()
		{
			uint version = 0;
			// Each device entry gets both type full names registered before its property values
			// are added.
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.STD650, version, _FullNameOfDeviceCapabilitiestype);
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.STD650, version, _FullNameOfDevCapPointEtalon);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD650, version, "FirmWareVersion", version);				// FirmwareVersion for old STD devices is always 0.
			// The enum value is cast to int, so the stored DeviceType is a boxed int, not the
			// enum.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD650, version, "DeviceType", (int)DataSourceTypes.STD650);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD650, version, "DeviceGroup", (int)DeviceGroups.STDUnidir);
			// Each row is a property-name and value pair, and the literal suffix sets the boxed
			// type. For example, 1u boxes a uint, 10.0f boxes a float, and a plain 1000 boxes an
			// int.
			object[,] propertyName2ValueArray = {
				{ "HasCustomTransducers"	, false },
				{ "HasTachoChannels"		, false },
				{ "MaxChannelsPerPoint"		, 1u },
				{ "UnitGroupsArray"			, new int[] { (int)UnitGroups.Acceleration_g } },
				{ "UpperFreqsArray"			, new float[] { 1000 } },
				{ "DefaultLowerFreq"		, 10.0f },
				{ "DefaultUpperFreq"		, 1000.0f },
				{ "SamplesArray"			, new uint[] { 8192 } },
				{ "EnvelopeSupported"		, true },
				{ "EnvSamplesArray"			, new uint[] { 8192 } },
				{ "EnvDefaultSamples"		, 8192u },
				{ "EnvUpperFreqsArray"		, new float[] { 1000 } },
				{ "EnvDefaultUpperFreq"		, 1000 }
							  };
			// Adds all rows of the table above for STD650 at version 0 in a single call.
			s_DeviceVersionsRepository.AddValuesByPropertyNamesFor(DataSourceTypes.STD650, version, propertyName2ValueArray);
			// A single envelope pass band from 5000 to 15000 Hz.
			PassBand desiredPassBand = new PassBand()
			{ LowFrequency = 5000, HighFrequency = 15000 };
			// A jagged array with one filter set that holds one band, so EnvFilters has exactly
			// one selectable entry.
			PassBand[][] envelopeFilters = new PassBand[1][]{ new PassBand[]{ desiredPassBand } };
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD650, version, "EnvFilters", envelopeFilters);
			// envelopeFilters[0] is the same PassBand[] object held inside EnvFilters. The default
			// filter and the only listed filter therefore share one array instance.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD650, version, "EnvDefaultFilter", envelopeFilters[0]);
			// 0u marks that this device has no tacho channels per point, which agrees with
			// HasTachoChannels false in the table.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD650, version, "MaxTachoChannelsPerPoint", 0u);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD650, version, "DirectionArray", new int[] 
				{ (int)Directions.Unknown, (int)Directions.Velocity_Radial, (int)Directions.Velocity_Axial });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD650, version, "SyncTypeArray", new int[] { (int)SyncTypes.Internal });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD650, version, "AverageTypeArray", new int[] { (int)AverageTypes.Blok });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD650, version, "AverageNumber", 1u);
		}

		/// <summary>
		/// Delegates to the base-version filler, which writes entries for DataSourceTypes.STD750.
		/// </summary>
		private static void _FillDataFor_STD510()
		{
			_FillDataFor_STD510_BaseVersion();
		}

		/// <summary>
		/// STD750 profile at version 0. It differs from STD650 by offering five upper frequencies
		/// from 1000 to 5000 Hz, a 5 Hz default lower frequency, no envelope support, and external
		/// sync.
		/// </summary>
		private static void _FillDataFor_STD510_BaseVersion()
		{
			uint version = 0;
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.STD750, version, _FullNameOfDeviceCapabilitiestype);
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.STD750, version, _FullNameOfDevCapPointEtalon);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD750, version, "FirmWareVersion", version);				// FirmwareVersion for old STD devices is always 0.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD750, version, "DeviceType", (int)DataSourceTypes.STD750);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD750, version, "DeviceGroup", (int)DeviceGroups.STDUnidir);
			// EnvelopeSupported is false here, so unlike STD650 none of the Env* properties or
			// filters are added for this device.
			object[,] propertyName2ValueArray = {
				{ "HasCustomTransducers"	, false },
				{ "HasTachoChannels"		, false },
				{ "MaxChannelsPerPoint"		, 1u },
				{ "UnitGroupsArray"			, new int[] { (int)UnitGroups.Acceleration_g } },
				{ "UpperFreqsArray"			, new float[] { 1000, 2000, 3000, 4000, 5000 } },
				{ "DefaultLowerFreq"		, 5.0f },
				{ "DefaultUpperFreq"		, 1000.0f },
				{ "SamplesArray"			, new uint[] { 8192 } },
				{ "EnvelopeSupported"		, false }
							  };
			s_DeviceVersionsRepository.AddValuesByPropertyNamesFor(DataSourceTypes.STD750, version, propertyName2ValueArray);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD750, version, "MaxTachoChannelsPerPoint", 0u);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD750, version, "DirectionArray", new int[] 
				{ (int)Directions.Unknown, (int)Directions.Velocity_Radial, (int)Directions.Velocity_Axial });
			// Two sync modes, External and Internal, in that array order.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD750, version, "SyncTypeArray", new int[] { (int)SyncTypes.External, (int)SyncTypes.Internal });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD750, version, "AverageTypeArray", new int[] { (int)AverageTypes.Blok });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD750, version, "AverageNumber", 1u);
		}

		/// <summary>
		/// STD610 is the one device filled at two version keys. It gets a version-0 base and a
		/// version-522 entry, written in that order.
		/// </summary>
		private static void _FillDataFor_STD510Ver2()
		{
			_FillDataFor_STD510Ver2_BaseVersion();
			_FillDataFor_STD510Ver2_Ver210();
		}

		/// <summary>
		/// STD610 base profile. Custom transducers and tacho channels are enabled, three unit
		/// groups and six upper frequencies up to 20000 Hz are offered, only 8192 samples are
		/// allowed, and envelope support uses a 5000 to 20000 Hz band.
		/// </summary>
		private static void _FillDataFor_STD510Ver2_BaseVersion()
		{
			uint version = 0;
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.STD610, version, _FullNameOfDeviceCapabilitiestype);
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.STD610, version, _FullNameOfDevCapPointEtalon);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "FirmWareVersion", version);				// FirmwareVersion for old STD devices is always 0.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "DeviceType", (int)DataSourceTypes.STD610);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "DeviceGroup", (int)DeviceGroups.STDUnidir);
			// Uses version key 1, not the local version value of 0. This entry is therefore
			// separate from the version-0 default of false written by _FillCommonData.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, 1, "HasSpectrumLineAlignment", true);
			object[,] propertyName2ValueArray = {
				{ "HasCustomTransducers"	, true },
				{ "HasTachoChannels"		, true },
				{ "MaxChannelsPerPoint"		, 1u },
				{ "UnitGroupsArray"			, new int[] { (int)UnitGroups.Velocity_Inches_Second, (int)UnitGroups.Acceleration_g, (int)UnitGroups.Penetration_Velocity_Inches_Second } },
				{ "UpperFreqsArray"			, new float[] { 1000, 2000, 4000, 5000, 10000, 20000 } },
				{ "DefaultLowerFreq"		, 5.0f },
				{ "DefaultUpperFreq"		, 1000.0f },
				{ "SamplesArray"			, new uint[] { 8192 } },
				{ "EnvelopeSupported"		, true },
				{ "EnvSamplesArray"			, new uint[] { 8192 } },
				{ "EnvDefaultSamples"		, 8192u },
				{ "EnvUpperFreqsArray"		, new float[] { 1000 } },
				{ "EnvDefaultUpperFreq"		, 1000 }
							  };
			s_DeviceVersionsRepository.AddValuesByPropertyNamesFor(DataSourceTypes.STD610, version, propertyName2ValueArray);
			// A wider band than STD650, reaching 20000 Hz, to match the highest entry in
			// UpperFreqsArray.
			PassBand desiredPassBand = new PassBand()
			{ LowFrequency = 5000, HighFrequency = 20000 };
			PassBand[][] envelopeFilters = new PassBand[1][]{ new PassBand[]{ desiredPassBand } };
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "EnvFilters", envelopeFilters);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "EnvDefaultFilter", envelopeFilters[0]);
			// Stays 0u even though HasTachoChannels is true above. Sync from the tachometer is
			// offered through SyncTypeArray instead.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "MaxTachoChannelsPerPoint", 0u);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "DirectionArray", new int[] 
				{ (int)Directions.Unknown, (int)Directions.Velocity_Radial, (int)Directions.Velocity_Axial });
			// Offers External and TachoByDevice sync but not Internal.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "SyncTypeArray", new int[] { (int)SyncTypes.External, (int)SyncTypes.TachoByDevice });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "AverageTypeArray", new int[] { (int)AverageTypes.Blok });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "AverageNumber", 1u);
		}

		/// <summary>
		/// STD610 entry for firmware 2.10. It repeats the base profile and adds 16384 to both
		/// SamplesArray and EnvSamplesArray, so any later edit to the base profile may also need
		/// making here.
		/// </summary>
		private static void _FillDataFor_STD510Ver2_Ver210()
		{
			// 522 is 0x020A, whose high byte is 2 and low byte is 10, which matches the 2.10 note.
			uint version = 522;	// 2.10
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.STD610, version, _FullNameOfDeviceCapabilitiestype);
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.STD610, version, _FullNameOfDevCapPointEtalon);
			// FirmWareVersion stores the version key itself, so here it is 522, while the base
			// entries store 0.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "FirmWareVersion", version);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "DeviceType", (int)DataSourceTypes.STD610);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "DeviceGroup", (int)DeviceGroups.STDUnidir);
			// Writes the same version-1 spectrum alignment value as the base filler.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, 1, "HasSpectrumLineAlignment", true);
			// Identical to the base table except that SamplesArray and EnvSamplesArray each gain
			// 16384.
			object[,] propertyName2ValueArray = {
				{ "HasCustomTransducers"	, true },
				{ "HasTachoChannels"		, true },
				{ "MaxChannelsPerPoint"		, 1u },
				{ "UnitGroupsArray"			, new int[] { (int)UnitGroups.Velocity_Inches_Second, (int)UnitGroups.Acceleration_g, (int)UnitGroups.Penetration_Velocity_Inches_Second } },
				{ "UpperFreqsArray"			, new float[] { 1000, 2000, 4000, 5000, 10000, 20000 } },
				{ "DefaultLowerFreq"		, 5.0f },
				{ "DefaultUpperFreq"		, 1000.0f },
				{ "SamplesArray"			, new uint[] { 8192, 16384 } },
				{ "EnvelopeSupported"		, true },
				{ "EnvSamplesArray"			, new uint[] { 8192, 16384 } },
				{ "EnvDefaultSamples"		, 8192u },
				{ "EnvUpperFreqsArray"		, new float[] { 1000 } },
				{ "EnvDefaultUpperFreq"		, 1000 }
							  };
			// Keyed under 522, so these values sit alongside the version-0 STD610 values rather
			// than overwriting them.
			s_DeviceVersionsRepository.AddValuesByPropertyNamesFor(DataSourceTypes.STD610, version, propertyName2ValueArray);
			PassBand desiredPassBand = new PassBand()
			{ LowFrequency = 5000, HighFrequency = 20000 };
			PassBand[][] envelopeFilters = new PassBand[1][]{ new PassBand[]{ desiredPassBand } };
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "EnvFilters", envelopeFilters);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "EnvDefaultFilter", envelopeFilters[0]);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "MaxTachoChannelsPerPoint", 0u);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "DirectionArray", new int[] 
				{ (int)Directions.Unknown, (int)Directions.Velocity_Radial, (int)Directions.Velocity_Axial });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "SyncTypeArray", new int[] { (int)SyncTypes.External, (int)SyncTypes.TachoByDevice });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "AverageTypeArray", new int[] { (int)AverageTypes.Blok });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD610, version, "AverageNumber", 1u);
		}

		/// <summary>
		/// Delegates to the base-version filler for DataSourceTypes.STD756.
		/// </summary>
		private static void _FillDataFor_STD3300()
		{
			_FillDataFor_STD3300_BaseVersion();
		}

		/// <summary>
		/// STD756 profile. It has two channels per point, four unit groups including envelope and
		/// passage units, seven upper frequencies from 500 to 32000 Hz, a 4000 Hz default, and up
		/// to 65536 samples. No envelope properties are written.
		/// </summary>
		private static void _FillDataFor_STD3300_BaseVersion()
		{
			uint version = 0;
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.STD756, version, _FullNameOfDeviceCapabilitiestype);
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.STD756, version, _FullNameOfDevCapPointEtalon);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD756, version, "FirmWareVersion", version);				// FirmwareVersion for old STD devices is always 0.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD756, version, "DeviceType", (int)DataSourceTypes.STD756);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD756, version, "DeviceGroup", (int)DeviceGroups.STDUnidir);
			// The only difference from the STD7112 table below is MaxChannelsPerPoint, which is 2u
			// here and 1u there.
			object[,] propertyName2ValueArray = {
				{ "HasCustomTransducers"	, true },
				{ "HasTachoChannels"		, true },
				{ "MaxChannelsPerPoint"		, 2u },
				{ "UnitGroupsArray"			, new int[] { (int)UnitGroups.Velocity_Inches_Second, (int)UnitGroups.Acceleration_g, (int)UnitGroups.Penetration_Envelop_Acceleration_gE, (int)UnitGroups.Passage_Acceleration_g_Peek_60s } },
				{ "UpperFreqsArray"			, new float[] { 500, 1000, 2000, 4000, 8000, 16000, 32000 } },
				{ "DefaultLowerFreq"		, 5.0f },
				{ "DefaultUpperFreq"		, 4000.0f },
				{ "SamplesArray"			, new uint[] { 8192, 16384, 32768, 65536} }
							  };
			s_DeviceVersionsRepository.AddValuesByPropertyNamesFor(DataSourceTypes.STD756, version, propertyName2ValueArray);
			// Unlike the STD650, STD750 and STD610 entries, this device allows one tacho channel
			// per point.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD756, version, "MaxTachoChannelsPerPoint", 1u);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD756, version, "DirectionArray", new int[] 
				{ (int)Directions.Unknown, (int)Directions.Velocity_Radial, (int)Directions.Velocity_Axial });
			// Adds External_Young as a third sync option between External and TachoByDevice.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD756, version, "SyncTypeArray", new int[] { (int)SyncTypes.External, (int)SyncTypes.External_Young, (int)SyncTypes.TachoByDevice });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD756, version, "AverageTypeArray", new int[] { (int)AverageTypes.Blok });
			// Allows averaging up to 256, while every other device in this class stores 1u.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD756, version, "AverageNumber", 256u);
		}

		/// <summary>
		/// Delegates to the base-version filler for DataSourceTypes.STD7112.
		/// </summary>
		private static void _FillDataFor_STD3300SingleChannel()
		{
			_FillDataFor_STD3300SingleChannel_BaseVersion();
		}

		/// <summary>
		/// STD7112 profile. It matches STD756 in every value written here except for a single
		/// channel per point.
		/// </summary>
		private static void _FillDataFor_STD3300SingleChannel_BaseVersion()
		{
			uint version = 0;
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.STD7112, version, _FullNameOfDeviceCapabilitiestype);
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.STD7112, version, _FullNameOfDevCapPointEtalon);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD7112, version, "FirmWareVersion", version);				// FirmwareVersion for old STD devices is always 0.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD7112, version, "DeviceType", (int)DataSourceTypes.STD7112);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD7112, version, "DeviceGroup", (int)DeviceGroups.STDUnidir);
			object[,] propertyName2ValueArray = {
				{ "HasCustomTransducers"	, true },
				{ "HasTachoChannels"		, true },
				{ "MaxChannelsPerPoint"		, 1u },
				{ "UnitGroupsArray"			, new int[] { (int)UnitGroups.Velocity_Inches_Second, (int)UnitGroups.Acceleration_g, (int)UnitGroups.Penetration_Envelop_Acceleration_gE, (int)UnitGroups.Passage_Acceleration_g_Peek_60s } },
				{ "UpperFreqsArray"			, new float[] { 500, 1000, 2000, 4000, 8000, 16000, 32000 } },
				{ "DefaultLowerFreq"		, 5.0f },
				{ "DefaultUpperFreq"		, 4000.0f },
				{ "SamplesArray"			, new uint[] { 8192, 16384, 32768, 65536} }
							  };
			s_DeviceVersionsRepository.AddValuesByPropertyNamesFor(DataSourceTypes.STD7112, version, propertyName2ValueArray);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD7112, version, "MaxTachoChannelsPerPoint", 1u);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD7112, version, "DirectionArray", new int[] 
				{ (int)Directions.Unknown, (int)Directions.Velocity_Radial, (int)Directions.Velocity_Axial });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD7112, version, "SyncTypeArray", new int[] { (int)SyncTypes.External, (int)SyncTypes.External_Young, (int)SyncTypes.TachoByDevice });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD7112, version, "AverageTypeArray", new int[] { (int)AverageTypes.Blok });
			// Same 256 averaging limit as STD756.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.STD7112, version, "AverageNumber",256u);
		}

		/// <summary>
		/// Delegates to the base-version filler for DataSourceTypes.CTD2060.
		/// </summary>
		private static void _FillDataFor_CTD2060()
		{
			_FillDataFor_CTD2060_BaseVersion();
		}

		/// <summary>
		/// CTD2060 profile. It places DeviceType in the value table rather than in a separate call,
		/// writes no HasCustomTransducers, DefaultLowerFreq or SyncTypeArray entries, and adds two
		/// transverse directions.
		/// </summary>
		private static void _FillDataFor_CTD2060_BaseVersion()
		{
			uint version = 0;
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.CTD2060, version, _FullNameOfDeviceCapabilitiestype);
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.CTD2060, version, _FullNameOfDevCapPointEtalon);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD2060, version, "FirmWareVersion", version);				// FirmwareVersion for old RBs is always 0.
			// The first table holds type, tacho, frequency and sample values.
			object[,] propertyName2ValueArray = {
				{ "DeviceType"				, (int)DataSourceTypes.CTD2060 },
				{ "HasTachoChannels"		, true },
				{ "UpperFreqsArray"			, new float[] { 1000, 2000, 3000, 5000, 6000, 10000 } },
				{ "DefaultUpperFreq"		, 5000.0f },
				{ "SamplesArray"			, new uint[] { 8192, 16384, 32768, 65536 } }
							  };
			s_DeviceVersionsRepository.AddValuesByPropertyNamesFor(DataSourceTypes.CTD2060, version, propertyName2ValueArray);
			// Reuses the local variable for a second, newly allocated table. The first table has
			// already been passed to the repository by this point, so reassigning the variable
			// does not change what was added.
			propertyName2ValueArray = new object[,]
			{
				{ "DeviceGroup"				, (int)DeviceGroups.RBBidir },
				{ "MaxChannelsPerPoint"		, 3u },
				{ "UnitGroupsArray"			, new int[] { (int)UnitGroups.Velocity_Inches_Second, (int)UnitGroups.Acceleration_g, (int)UnitGroups.Penetration_Velocity_Inches_Second, (int)UnitGroups.Displacement_Micrometers_PeekToPeek } }
			};
			// The second table adds the RBBidir group, three channels per point, and four unit
			// groups, including peak-to-peak displacement.
			s_DeviceVersionsRepository.AddValuesByPropertyNamesFor(DataSourceTypes.CTD2060, version, propertyName2ValueArray);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD2060, version, "MaxTachoChannelsPerPoint", 1u);
			// Five directions: Unknown, radial, transverse horizontal, transverse vertical and
			// axial.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD2060, version, "DirectionArray", new int[]
				{ (int)Directions.Unknown, 
					(int)Directions.Velocity_Radial, (int)Directions.Transverse_Horizontal, (int)Directions.Transverse_Vertical, (int)Directions.Velocity_Axial } );

			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD2060, version, "AverageTypeArray", new int[] { (int)AverageTypes.Blok });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD2060, version, "AverageNumber", 1u);
		}

		/// <summary>
		/// Delegates to the base-version filler for DataSourceTypes.CTD2160.
		/// </summary>
		private static void _FillDataFor_CTD2160()
		{
			_FillDataFor_CTD2160_BaseVersion();
		}

		/// <summary>
		/// CTD2160 profile. It has the same layout as CTD2060 but offers nine upper frequencies up
		/// to 10000 Hz, a 4000 Hz default, at most 32768 samples, and three tacho channels per
		/// point.
		/// </summary>
		private static void _FillDataFor_CTD2160_BaseVersion()
		{
			uint version = 0;
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.CTD2160, version, _FullNameOfDeviceCapabilitiestype);
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.CTD2160, version, _FullNameOfDevCapPointEtalon);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD2160, version, "FirmWareVersion", version);				// FirmwareVersion for old RBs is always 0.
			object[,] propertyName2ValueArray = {
				{ "DeviceType"				, (int)DataSourceTypes.CTD2160 },
				{ "HasTachoChannels"		, true },
				{ "UpperFreqsArray"			, new float[] { 1000, 2000, 3000, 4000, 5000, 6000, 8000, 9000, 10000 } },
				{ "DefaultUpperFreq"		, 4000.0f },
				{ "SamplesArray"			, new uint[] { 8192, 16384, 32768 } }
							  };
			s_DeviceVersionsRepository.AddValuesByPropertyNamesFor(DataSourceTypes.CTD2160, version, propertyName2ValueArray);
			propertyName2ValueArray = new object[,]
			{
				{ "DeviceGroup"				, (int)DeviceGroups.RBBidir },
				{ "MaxChannelsPerPoint"		, 3u },
				{ "UnitGroupsArray"			, new int[] { (int)UnitGroups.Velocity_Inches_Second, (int)UnitGroups.Acceleration_g, (int)UnitGroups.Penetration_Velocity_Inches_Second, (int)UnitGroups.Displacement_Micrometers_PeekToPeek } }
			};
			s_DeviceVersionsRepository.AddValuesByPropertyNamesFor(DataSourceTypes.CTD2160, version, propertyName2ValueArray);
			// Three tacho channels per point, compared with one for CTD2060.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD2160, version, "MaxTachoChannelsPerPoint", 3u);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD2160, version, "DirectionArray", new int[]
				{ (int)Directions.Unknown, 
					(int)Directions.Velocity_Radial, (int)Directions.Transverse_Horizontal, (int)Directions.Transverse_Vertical, (int)Directions.Velocity_Axial });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD2160, version, "AverageTypeArray", new int[] { (int)AverageTypes.Blok });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD2160, version, "AverageNumber", 1u);
		}

		/// <summary>
		/// Delegates to the base-version filler for DataSourceTypes.CTD3168.
		/// </summary>
		private static void _FillDataFor_CTD3168()
		{
			_FillDataFor_CTD3168_BaseVersion();
		}

		/// <summary>
		/// CTD3168 profile. It offers upper frequencies from 250 to 8000 Hz, a 4000 Hz default, up
		/// to 65536 samples, and three tacho channels per point.
		/// </summary>
		private static void _FillDataFor_CTD3168_BaseVersion()
		{
			uint version = 0;
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.CTD3168, version, _FullNameOfDeviceCapabilitiestype);
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.CTD3168, version, _FullNameOfDevCapPointEtalon);
			// A third, device-specific type full name is registered in addition to the two shared
			// ones. Only this device and MV03M get a third type name.
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.CTD3168, version, "Zenledor.VDECommon.DeviceCapabilitiesCTD3168");
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD3168, version, "FirmWareVersion", version);				// FirmwareVersion for old RBs is always 0.
			object[,] propertyName2ValueArray = {
				{ "DeviceType"				, (int)DataSourceTypes.CTD3168 },
				{ "HasTachoChannels"		, true },
				{ "UpperFreqsArray"			, new float[] { 250, 500, 1000, 2000, 4000, 8000 } },
				{ "DefaultUpperFreq"		, 4000.0f },
				{ "SamplesArray"			, new uint[] { 8192, 16384, 32768, 65536 } }
							  };
			s_DeviceVersionsRepository.AddValuesByPropertyNamesFor(DataSourceTypes.CTD3168, version, propertyName2ValueArray);
			propertyName2ValueArray = new object[,]
			{
				{ "DeviceGroup"				, (int)DeviceGroups.RBBidir },
				{ "MaxChannelsPerPoint"		, 3u },
				{ "UnitGroupsArray"			, new int[] { (int)UnitGroups.Velocity_Inches_Second, (int)UnitGroups.Acceleration_g, (int)UnitGroups.Penetration_Velocity_Inches_Second, (int)UnitGroups.Displacement_Micrometers_PeekToPeek } } 
			};
			s_DeviceVersionsRepository.AddValuesByPropertyNamesFor(DataSourceTypes.CTD3168, version, propertyName2ValueArray);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD3168, version, "MaxTachoChannelsPerPoint", 3u);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD3168, version, "DirectionArray", new int[]
				{ (int)Directions.Unknown, 
					(int)Directions.Velocity_Radial, (int)Directions.Transverse_Horizontal, (int)Directions.Transverse_Vertical, (int)Directions.Velocity_Axial });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD3168, version, "AverageTypeArray", new int[] { (int)AverageTypes.Blok });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD3168, version, "AverageNumber", 1u);
		}

		/// <summary>
		/// Delegates to the base-version filler for DataSourceTypes.CTD3064.
		/// </summary>
		private static void _FillDataFor_CTD3064()
		{
			_FillDataFor_CTD3064_BaseVersion();
		}

		/// <summary>
		/// CTD3064 profile. Its frequencies and samples match CTD3168, but its unit groups omit
		/// peak-to-peak displacement and it allows one tacho channel per point.
		/// </summary>
		private static void _FillDataFor_CTD3064_BaseVersion()
		{
			uint version = 0;
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.CTD3064, version, _FullNameOfDeviceCapabilitiestype);
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.CTD3064, version, _FullNameOfDevCapPointEtalon);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD3064, version, "FirmWareVersion", version);				// FirmwareVersion for old RBs is always 0.
			object[,] propertyName2ValueArray = {
				{ "DeviceType"				, (int)DataSourceTypes.CTD3064 },
				{ "HasTachoChannels"		, true },
				{ "UpperFreqsArray"			, new float[] { 250, 500, 1000, 2000, 4000, 8000 } },
				{ "DefaultUpperFreq"		, 4000.0f },
				{ "SamplesArray"			, new uint[] { 8192, 16384, 32768, 65536 } }
							  };
			s_DeviceVersionsRepository.AddValuesByPropertyNamesFor(DataSourceTypes.CTD3064, version, propertyName2ValueArray);
			// Only three unit groups are listed here, with no displacement entry, unlike the other
			// CTD devices.
			propertyName2ValueArray = new object[,]
			{
				{ "DeviceGroup"				, (int)DeviceGroups.RBBidir },
				{ "MaxChannelsPerPoint"		, 3u },
				{ "UnitGroupsArray"			, new int[] { (int)UnitGroups.Velocity_Inches_Second, (int)UnitGroups.Acceleration_g, (int)UnitGroups.Penetration_Velocity_Inches_Second } } 
			};
			s_DeviceVersionsRepository.AddValuesByPropertyNamesFor(DataSourceTypes.CTD3064, version, propertyName2ValueArray);
			// 3u - 2 is a constant uint expression that evaluates to 1u, so the boxed value is a
			// uint equal to 1.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD3064, version, "MaxTachoChannelsPerPoint", 3u - 2);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD3064, version, "DirectionArray", new int[]
				{ (int)Directions.Unknown, 
					(int)Directions.Velocity_Radial, (int)Directions.Transverse_Horizontal, (int)Directions.Transverse_Vertical, (int)Directions.Velocity_Axial });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD3064, version, "AverageTypeArray", new int[] { (int)AverageTypes.Blok });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.CTD3064, version, "AverageNumber", 1u);
		}

		/// <summary>
		/// Delegates to the base-version filler for DataSourceTypes.MV03M.
		/// </summary>
		private static void _FillDataFor_MV03M()
		{
			_FillDataFor_MV03M_BaseVersion();
		}

		/// <summary>
		/// MV03M profile. It is the only device with LowerFreqsArray, SeanceSupported and the
		/// MVUnidir group, and it offers sample counts up to 262144.
		/// </summary>
		private static void _FillDataFor_MV03M_BaseVersion()
		{
			uint version = 0;
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.MV03M, version, _FullNameOfDeviceCapabilitiestype);
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.MV03M, version, _FullNameOfDevCapPointEtalon);
			// A device-specific type name is registered here, as for CTD3168.
			s_DeviceVersionsRepository.AddDataTypeFullNameFor(DataSourceTypes.MV03M, version, "Zenledor.VDECommon.DeviceCapabilitiesMV03M");
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.MV03M, version, "FirmWareVersion", version);				// FirmwareVersion for old RBs is always 0.
			// The lower-frequency choices are 0.2 and 2 Hz, with 0.2 as the default. The
			// upper-frequency choices are 2000 and 8000 Hz, with 2000 as the default.
			object[,] propertyName2ValueArray = {
				{ "DeviceType"				, (int)DataSourceTypes.MV03M },
				{ "HasTachoChannels"		, true },
				{ "UpperFreqsArray"			, new float[] { 2000, 8000 } },
				{ "DefaultUpperFreq"		, 2000.0f },
				{ "LowerFreqsArray"			, new float[] { 0.2f, 2 } },
				{ "DefaultLowerFreq"        , 0.2f },
				{ "SamplesArray"			, new uint[] { 8192, 16384, 32768, 65536, 131072, 262144 } }
							  };
			s_DeviceVersionsRepository.AddValuesByPropertyNamesFor(DataSourceTypes.MV03M, version, propertyName2ValueArray);
			// Only MV03M gets a SeanceSupported entry in this class.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.MV03M, version, "SeanceSupported", true);
			// The second table sets the MVUnidir group, three channels per point, and four unit
			// groups.
			propertyName2ValueArray = new object[,]
			{
				{ "DeviceGroup"				, (int)DeviceGroups.MVUnidir },
				{ "MaxChannelsPerPoint"		, 3u },
				{ "UnitGroupsArray"			, new int[] { (int)UnitGroups.Velocity_Inches_Second, (int)UnitGroups.Acceleration_g, (int)UnitGroups.Penetration_Velocity_Inches_Second, (int)UnitGroups.Displacement_Micrometers_PeekToPeek } }
			};
			s_DeviceVersionsRepository.AddValuesByPropertyNamesFor(DataSourceTypes.MV03M, version, propertyName2ValueArray);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.MV03M, version, "MaxTachoChannelsPerPoint", 3u);
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.MV03M, version, "DirectionArray", new int[]
				{ (int)Directions.Unknown, 
					(int)Directions.Velocity_Radial, (int)Directions.Transverse_Horizontal, (int)Directions.Transverse_Vertical, (int)Directions.Velocity_Axial } );
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.MV03M, version, "AverageTypeArray", new int[] { (int)AverageTypes.Blok });
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.MV03M, version, "AverageNumber", 1u);
			// Stored under version key 1, separate from the UInt32.MaxValue default written at
			// version 0 by _FillCommonData.
			s_DeviceVersionsRepository.AddValueByPropertyNameFor(DataSourceTypes.MV03M, 1, "MaxDevicesPerMachine", 1u);
		}
		#endregion

		/// <summary>
		/// Goes through the DeviceVersionsRepository property, so a call made before any other
		/// access fills the repository first. The provider receives the shared instance, not a copy
		/// made here.
		/// </summary>
		public static DeviceParametersProvider CreateDeviceParametersProviderFor(DataSourceTypes deviceType)
		{
			return new DeviceParametersProvider(deviceType, DeviceVersionsRepository);
		}

		/// <summary>
		/// Same as the overload above but also passes versionKey, for example 0 or 522 for STD610,
		/// which are the keys the fillers use.
		/// </summary>
		public static DeviceParametersProvider CreateDeviceParametersProviderFor(DataSourceTypes deviceType, uint versionKey)
		{
			return new DeviceParametersProvider(deviceType, DeviceVersionsRepository, versionKey);
		}
	}
}
