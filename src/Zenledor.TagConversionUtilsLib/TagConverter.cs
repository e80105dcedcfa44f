/*
 * Defines the numeric vocabulary of integer tags and a stateless static facade that builds, splits
 * and converts them through TagPacker. A tag belongs to a family marked by a TagPrefixes value.
 * The Make methods hand an object number, a tag ID and sometimes a sub-number to TagPacker. The
 * Split methods ask TagPacker.SplitIntTag to check the family and return those three ushort parts,
 * which they cast into the public enums.
 */
using System;

namespace Zenledor.TagConversionUtilsLib
{
	/// <summary>
	/// Many members alias others by value. For example, T, TACHO_PREFIX, ExtendedTachoParam and
	/// TagPrefixTacho are all one value, so a prefix read back from a tag cannot say which name was
	/// meant, and Enum.ToString may print any of them.
	/// </summary>
	public enum TagPrefixes
	{
		TagPrefixDevice = 68,
		TagPrefixRegime = 82,
		TagPrefixTacho = 84,
		TagPrefixVibro = 86,
		TagPrefixRPG = 71,
		TagPrefixElement = 69,
		TagPrefixMachine = 77,
		TagPrefixCommon = 67,
		TagPrefixNone = 0,
		DEVICE_DATA_PREFIX = TagPrefixDevice,
		ExtendedSAUParam = TagPrefixRegime,
		ExtendedTachoParam = TagPrefixTacho,
		SAU_PREFIX = TagPrefixRegime,
		SINGLE_MACHINE_TAG = TagPrefixMachine,
		SINGLE_TACHO_CH_PARAMETER = TagPrefixTacho,
		T = TagPrefixTacho,
		TACHO_PREFIX = TagPrefixTacho,
		V = TagPrefixVibro,
		VIBRO_PREFIX = TagPrefixVibro
	}

	/// <summary>
	/// IDs are not contiguous (1, 10 to 26, 205 to 211), and several names are aliases. For
	/// example, SAU_CH0_SPEED_ID is Freq1 (205) and TIME is DateTime (1).
	/// </summary>
	public enum DeviceTagIDs
	{
		DateTime = 1,
		Freq3 = 207,
		Freq2 = 206,
		Freq1 = 205,
		BadTachoChannelsMask = 24,
		BadVibroChannelsMask = 23,
		Vitality = 22,
		RalrotixState = 21,
		ProfibusWork = 20,
		ModbusWork = 19,
		BlockAlarm = 18,
		BlockWarning = 17,
		BlockControl = 16,
		BlockWork = 15,
		RelayAlarm = 14,
		RelayWarning = 13,
		RelayControl = 12,
		RelayWork = 11,
		MachineHealth = 10,
		eReadPowerStateCount = 25,
		eMachineRegime = 26,
		DeviceParam_AridTachoSensor1 = 208,
		DeviceParam_AridTachoSensor2 = 209,
		DeviceParam_AridTachoSensor3 = 210,
		DEVICE_TAG_NONE_ID = 0,
		TIME = DateTime,
		SAU_CH0_SPEED_ID = Freq1,
		SAU_CH1_SPEED_ID = Freq2,
		SAU_CH2_SPEED_ID = Freq3,
		MOBILITY = 211
	}

	public enum ElementTagIDs
	{
		tidElementDiagnosis = 68,
		tidElementState = 83
	}

	/// <summary>
	/// DiscretMachine64 and ExtendedDiscretMachine64 alias different members: 83 (tidMachineState)
	/// and 82 (tidMachineRegime).
	/// </summary>
	public enum MachineTagIDs
	{
		tidMachineRecommendation = 67,
		tidMachineWarningExists = 87,
		tidMachineAlarmExists = 65,
		tidMachineWorkhours = 72,
		tidMachineRegime = 82,
		tidMachineState = 83,
		MachineRegime = tidMachineRegime,
		DiscretMachine64 = tidMachineState,
		ExtendedDiscretMachine64 = tidMachineRegime,
		VIBROSIGNAL_RMS_GENERAL = 71,
		VIBROSIGNAL_RMS_VIBRO_CHANNEL = 86,
		VIBROSIGNAL_40KHZ_FILTER_MOBILITY = 77
	}

	/// <summary>
	/// Eight names share the value 0 with tidParameterValue, so a split tag whose ID is 0 cannot
	/// show whether Undefined, Unknown or a real value was meant. tpGap is 4, the same as
	/// eLastDCValue.
	/// </summary>
	public enum ParameterTagIDs
	{
		tidChannelValidity = 2,
		tidParameterTime = 1,
		tidParameterValue = 0,
		eShapegetDataTime = 3,
		eLastDCValue = 4,
		RegimeParameterTime = tidParameterTime,
		Time = tidParameterTime,
		TIME = tidParameterTime,
		RegimeParameterValue = tidParameterValue,
		tpAbsoluteVal = tidParameterValue,
		RMS_SIGNAL = tidParameterValue,
		tpGap = eLastDCValue,
		Undefined = tidParameterValue,
		Unknown = tidParameterValue,
		VIBRO_TAG_NONE_ID = tidParameterValue,
		undefinedParameterTagID = tidParameterValue
	}

	public enum RPGTagIDs
	{
		tidRPGState = 83
	}

	public enum CommonTagIDs
	{
		tidCommonRalrotixState = 83,
		tidCommonDateTime = 84,
		eVibroRpmAuto = 86,
		eMachineRunningState = 82,
		TIME = tidCommonDateTime
	}

	public class TagConverter
	{
		/// <summary>
		/// Value -1, used as the marker for a tag that cannot be produced from text.
		/// </summary>
		public static long Invalid_Tag_Value = -1L;

		/// <summary>
		/// Each wrapper casts its public enum to TagPacker's matching enum by numeric value only, so
		/// member values here must stay equal to TagPacker's; renumbering silently builds different
		/// tags.
		/// </summary>
		public static long MakeCommonIntTag(CommonTagIDs tagID)
		{
			return TagPacker.MakeCommonIntTag((eCommonTagIDs)tagID);
		}

		/// <summary>
		/// parameterNumber becomes the sub-number part, and SplitMachineTag hands it back
		/// unchanged.
		/// </summary>
		public static long MakeMachineIntTag(MachineTagIDs tagID, ushort parameterNumber)
		{
			return TagPacker.MakeMachineIntTag((eMachineTagIDs)tagID, parameterNumber);
		}

		/// <summary>
		/// Element number and parameter number are separate ushorts, each 0 to 65535.
		/// </summary>
		public static long MakeElementIntTag(ushort wElementNumber, ElementTagIDs tagID, ushort wParameterNumber)
		{
			return TagPacker.MakeElementIntTag(wElementNumber, (eElementTagIDs)tagID, wParameterNumber);
		}

		public static long MakeRPGIntTag(ushort wGroupNumber, RPGTagIDs tagID)
		{
			return TagPacker.MakeRPGIntTag(wGroupNumber, (eRPGTagIDs)tagID);
		}

		/// <summary>
		/// The point number is the object part. SplitVibroParameterTag takes bDirection and
		/// bParameterNumber back from the high and low byte of the sub-number.
		/// </summary>
		public static long MakeVibroParameterIntTag(ushort wPointNumber, ParameterTagIDs tagID, byte bDirection, byte bParameterNumber)
		{
			return TagPacker.MakeVibroParameterIntTag(wPointNumber, (eParameterTagIDs)tagID, bDirection, bParameterNumber);
		}

		public static long MakeTachoParameterIntTag(ushort wPointNumber, ParameterTagIDs tagID)
		{
			return TagPacker.MakeTachoParameterIntTag(wPointNumber, (eParameterTagIDs)tagID);
		}

		public static long MakeRegimeParameterIntTag(ushort wPointNumber, ParameterTagIDs tagID)
		{
			return TagPacker.MakeRegimeParameterIntTag(wPointNumber, (eParameterTagIDs)tagID);
		}

		public static long MakeDeviceDataIntTag(ushort wDeviceModelID, DeviceTagIDs tagID)
		{
			// The device tag ID goes through as a plain ushort rather than an enum, so any value
			// up to 65535 reaches TagPacker unchanged.
			return TagPacker.MakeDeviceDataIntTag(wDeviceModelID, (ushort)tagID);
		}

		/// <summary>
		/// The Split methods undo the Make methods above: each returns false and leaves its
		/// arguments as they were when the tag is of another family.
		/// </summary>
		public static bool SplitCommonTag(long nTag, ref CommonTagIDs tagID)
		{
			ushort wObjectNumber, wTagID, wSubNumber;
			// The prefix passed here selects the family. SplitIntTag fails when nTag carries
			// another one, so a vibro tag given to SplitCommonTag returns false.
			if (!TagPacker.SplitIntTag(nTag, TagPrefixes.TagPrefixCommon, out wObjectNumber, out wTagID, out wSubNumber))
				return false;
			// The cast does not check the value, so an ID not declared in CommonTagIDs still comes
			// through as its bare number.
			tagID = (CommonTagIDs)wTagID;
			return true;
		}

		public static bool SplitMachineTag(long nTag, ref MachineTagIDs tagID, ref ushort parameterNumber)
		{
			ushort wObjectNumber, wTagID, wSubNumber;
			if (!TagPacker.SplitIntTag(nTag, TagPrefixes.TagPrefixMachine, out wObjectNumber, out wTagID, out wSubNumber))
				return false;
			tagID = (MachineTagIDs)wTagID;
			// The whole sub-number becomes parameterNumber, so its range is 0 to 65535.
			parameterNumber = wSubNumber;
			return true;
		}

		public static bool SplitVibroParameterTag(long nTag, ref ushort wPointNumber, ref ParameterTagIDs tagID, ref byte bDirection, ref byte bParameterNumber)
		{
			ushort wObjectNumber, wTagID, wSubNumber;
			if (!TagPacker.SplitIntTag(nTag, TagPrefixes.TagPrefixVibro, out wObjectNumber, out wTagID, out wSubNumber))
				return false;
			wPointNumber = wObjectNumber;
			tagID = (ParameterTagIDs)wTagID;
			// Example: a sub-number of 258 (0x0102) gives direction 1 from the high byte and
			// parameter 2 from the low byte.
			bDirection = (byte)(wSubNumber >> 8);
			bParameterNumber = (byte)wSubNumber;
			return true;
		}

		public static bool SplitTachoParameterTag(long nTag, ref ushort wPointNumber, ref ParameterTagIDs tagID)
		{
			ushort wObjectNumber, wTagID, wSubNumber;
			// Tacho and regime tags share this object-and-ID layout and differ only in the prefix
			// checked. Their sub-number is not returned to the caller.
			if (!TagPacker.SplitIntTag(nTag, TagPrefixes.TagPrefixTacho, out wObjectNumber, out wTagID, out wSubNumber))
				return false;
			wPointNumber = wObjectNumber;
			tagID = (ParameterTagIDs)wTagID;
			return true;
		}

		public static bool SplitRegimeParameterTag(long nTag, ref ushort wPointNumber, ref ParameterTagIDs tagID)
		{
			ushort wObjectNumber, wTagID, wSubNumber;
			if (!TagPacker.SplitIntTag(nTag, TagPrefixes.TagPrefixRegime, out wObjectNumber, out wTagID, out wSubNumber))
				return false;
			wPointNumber = wObjectNumber;
			tagID = (ParameterTagIDs)wTagID;
			return true;
		}

		public static bool SplitDeviceDataTag(long nTag, ref ushort wDeviceModelID, ref DeviceTagIDs tagID)
		{
			ushort wObjectNumber, wTagID, wSubNumber;
			if (!TagPacker.SplitIntTag(nTag, TagPrefixes.TagPrefixDevice, out wObjectNumber, out wTagID, out wSubNumber))
				return false;
			// For device tags the object part is the device model ID rather than a point number.
			wDeviceModelID = wObjectNumber;
			tagID = (DeviceTagIDs)wTagID;
			return true;
		}

		/// <summary>
		/// The text form of a tag (prefix letter, object number, tag ID and sub-number, e.g.
		/// "V12.0.258") and back; a text that does not convert gives Invalid_Tag_Value.
		/// </summary>
		public static string IntTag2StrTag(long nTag)
		{
			return TagPacker.IntTag2StrTag(nTag);
		}

		public static long StrTag2IntTag(string strTag)
		{
			return TagPacker.StrTag2IntTag(strTag);
		}

		public static TagPrefixes ExtractTagPrefix(long nTag)
		{
			// TagPacker's result is cast without validation, so whatever number it returns comes
			// through, even one that names no TagPrefixes member.
			return (TagPrefixes)TagPacker.ExtractTagPrefix(nTag);
		}
	}
}
