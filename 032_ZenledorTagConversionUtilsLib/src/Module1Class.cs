using System;

namespace Zenledor.TagConversionUtilsLib
{
	/// <summary>
	/// Packs the integer tags that TagConverter hands out. A tag is 64 bits, most significant
	/// first:
	///   bits 63..56  prefix, the ASCII letter of the tag family (TagPrefixes);
	///   bits 55..48  unused, 0;
	///   bits 47..32  object number: point, element, group or device model (0 for common and
	///                machine tags);
	///   bits 31..16  tag ID within the family;
	///   bits 15..0   sub-number: the parameter number of machine and element tags; for vibro
	///                parameters the direction in the high byte and the parameter number in the
	///                low byte.
	/// Every field is widened as unsigned, so no field can borrow from the one above it.
	/// </summary>
	internal static class Module1
	{
		private const int PREFIX_SHIFT = 56;
		private const int OBJECT_NUMBER_SHIFT = 32;
		private const int TAG_ID_SHIFT = 16;

		private static long MakeIntTag(TagPrefixes prefix, ushort wObjectNumber, ushort wTagID, ushort wSubNumber)
		{
			return ((long)(byte)prefix << PREFIX_SHIFT) | ((long)wObjectNumber << OBJECT_NUMBER_SHIFT) |
				((long)wTagID << TAG_ID_SHIFT) | wSubNumber;
		}

		public static long MakeCommonIntTag(eCommonTagIDs tagID)
		{
			return MakeIntTag(TagPrefixes.TagPrefixCommon, 0, (ushort)tagID, 0);
		}

		public static long MakeMachineIntTag(eMachineTagIDs tagID, ushort parameterNumber)
		{
			return MakeIntTag(TagPrefixes.TagPrefixMachine, 0, (ushort)tagID, parameterNumber);
		}

		public static long MakeElementIntTag(ushort wElementNumber, eElementTagIDs tagID, ushort wParameterNumber)
		{
			return MakeIntTag(TagPrefixes.TagPrefixElement, wElementNumber, (ushort)tagID, wParameterNumber);
		}

		public static long MakeRPGIntTag(ushort wGroupNumber, eRPGTagIDs tagID)
		{
			return MakeIntTag(TagPrefixes.TagPrefixRPG, wGroupNumber, (ushort)tagID, 0);
		}

		public static long MakeVibroParameterIntTag(ushort wPointNumber, eParameterTagIDs tagID, byte bDirection, byte bParameterNumber)
		{
			return MakeIntTag(TagPrefixes.TagPrefixVibro, wPointNumber, (ushort)tagID, (ushort)((bDirection << 8) | bParameterNumber));
		}

		public static long MakeTachoParameterIntTag(ushort wPointNumber, eParameterTagIDs tagID)
		{
			return MakeIntTag(TagPrefixes.TagPrefixTacho, wPointNumber, (ushort)tagID, 0);
		}

		public static long MakeRegimeParameterIntTag(ushort wPointNumber, eParameterTagIDs tagID)
		{
			return MakeIntTag(TagPrefixes.TagPrefixRegime, wPointNumber, (ushort)tagID, 0);
		}

		public static long MakeDeviceDataIntTag(ushort wDeviceModelID, ushort wTagID)
		{
			return MakeIntTag(TagPrefixes.TagPrefixDevice, wDeviceModelID, wTagID, 0);
		}

		/// <summary>
		/// The top byte as it stands; Invalid_Tag_Value (-1) gives 0xFF, which names no family.
		/// </summary>
		public static byte ExtractTagPrefix(long nTag)
		{
			return (byte)((ulong)nTag >> PREFIX_SHIFT);
		}
	}
}
