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
	internal static class TagPacker
	{
		private const int PREFIX_SHIFT = 56;
		private const int OBJECT_NUMBER_SHIFT = 32;
		private const int TAG_ID_SHIFT = 16;

		private static long MakeIntTag(TagPrefixes prefix, ushort wObjectNumber, ushort wTagID, ushort wSubNumber)
		{
			return ((long)(byte)prefix << PREFIX_SHIFT) | ((long)wObjectNumber << OBJECT_NUMBER_SHIFT) |
				((long)wTagID << TAG_ID_SHIFT) | wSubNumber;
		}

		/// <summary>
		/// The inverse of MakeIntTag: false when the tag's prefix is not the one asked for, else the
		/// object number, tag ID and sub-number as they were packed.
		/// </summary>
		public static bool SplitIntTag(long nTag, TagPrefixes prefix, out ushort wObjectNumber, out ushort wTagID, out ushort wSubNumber)
		{
			wObjectNumber = (ushort)((ulong)nTag >> OBJECT_NUMBER_SHIFT);
			wTagID = (ushort)((ulong)nTag >> TAG_ID_SHIFT);
			wSubNumber = (ushort)nTag;
			return ExtractTagPrefix(nTag) == (byte)prefix;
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
		/// The text form of a tag: the prefix letter, then the object number, tag ID and sub-number
		/// in decimal, separated by dots; a vibro tag of point 12, tag ID 0, direction 1 and
		/// parameter 2 reads "V12.0.258".
		/// </summary>
		public static string IntTag2StrTag(long nTag)
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}.{2}.{3}",
				(char)ExtractTagPrefix(nTag), (ushort)((ulong)nTag >> OBJECT_NUMBER_SHIFT),
				(ushort)((ulong)nTag >> TAG_ID_SHIFT), (ushort)nTag);
		}

		/// <summary>
		/// Reads the text form back; a text not of that form, or whose letter names no tag family,
		/// gives -1 (Invalid_Tag_Value).
		/// </summary>
		public static long StrTag2IntTag(string strTag)
		{
			if (string.IsNullOrEmpty(strTag))
				return -1L;
			TagPrefixes prefix = (TagPrefixes)strTag[0];
			if (prefix == TagPrefixes.TagPrefixNone || !Enum.IsDefined(typeof(TagPrefixes), prefix))
				return -1L;
			string[] fields = strTag.Substring(1).Split('.');
			ushort wObjectNumber, wTagID, wSubNumber;
			if (fields.Length != 3
				|| !ushort.TryParse(fields[0], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out wObjectNumber)
				|| !ushort.TryParse(fields[1], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out wTagID)
				|| !ushort.TryParse(fields[2], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out wSubNumber))
				return -1L;
			return MakeIntTag(prefix, wObjectNumber, wTagID, wSubNumber);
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
