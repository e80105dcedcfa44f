/*
 * Static helpers that pack two numbers into one key, classify tags by fixed inclusive ranges, and
 * extract point numbers through TagConverter. The point wrappers accept a tag only when the split
 * succeeds and the parameter ID is zero. On failure they set the point to 0, and the vibro wrapper
 * also sets the direction to Unknown.
 */
using System;
using System.Linq;
using Zenledor.TagConversionUtilsLib;
using Zenledor.DomainObjects;

namespace Zenledor.VDFObjects
{
	public static class VdfUtils
	{
		/// <summary>
		/// Casting to ushort keeps a negative low half from borrowing from the high half. Example:
		/// (-1, 2) gives 0xFFFF0002, which is -65534, and ParseInt32Key turns it back into -1 and
		/// 2.
		/// </summary>
		public static int MakeInt32Key(short value1, short value2)
		{
			uint u1 = (ushort)value1; // sign conservation
			return ((int)u1 << 16) + (ushort)value2;
		}

		public static void ParseInt32Key(int key, out short value1, out short value2)
		{
			// high word
			value1 = (short)(key >> 16);

			// low word
			value2 = (short)(key & 0xFFFF);
		}


		/// <summary>
		/// Uses the same scheme as MakeInt32Key, with 32-bit halves in a long.
		/// </summary>
		public static long MakeInt64Key(int value1, int value2)
		{
			ulong u1 = (uint)value1; // sign conservation
			return ((long)u1 << 32) + (uint)value2;
		}

		public static void ParseInt64Key(long key, out int value1, out int value2)
		{
			// high word
			value1 = (int)(key >> 32);

			// low word
			value2 = (int)(key & 0xFFFFFFFF);
		}


		public static bool IsVibroScada30Tag(uint tag)
		{
			return (tag >= 20000 && tag <= 35999);
		}

		public static bool IsTachoScada30Tag(uint tag)
		{
			return (tag >= 205 && tag <= 207);
		}

		public static bool IsRegimeScada30Tag(uint tag)
		{
			return (tag >= 400 && tag <= 499);
		}



		public static bool GetPointNumberAndDirectionFromTag
			(long tag, ref int pointNumber, ref DirectionTypes channelDirection)
		{
			ushort pointID = 0;
			
			ParameterTagIDs parameterTagID = ParameterTagIDs.tidParameterValue;
			byte paramDirection = 0, paramMeaning = 0;
			var convOk = TagConverter.SplitVibroParameterTag
				(tag, ref pointID, ref parameterTagID, ref paramDirection, ref paramMeaning);

			// we get amplitude from any tag
			convOk = convOk && (parameterTagID == 0);

			if (convOk)
			{
				pointNumber = pointID;
				channelDirection = (DirectionTypes)paramDirection;
			}
			else
			{
				pointNumber = 0;
				channelDirection = DirectionTypes.Unknown;
			}

			return convOk;
		}

		public static bool GetTachoPointNumberFromTag(long tag, ref int pointNumber)
		{
			ushort pointID = 0;

			ParameterTagIDs parameterTagID = ParameterTagIDs.tidParameterValue;
			var convOk = TagConverter.SplitTachoParameterTag(tag, ref pointID, ref parameterTagID);

			// we get amplitude from any tag
			convOk = convOk && (parameterTagID == 0);

			if (convOk)
			{
				pointNumber = pointID;
			}
			else
			{
				pointNumber = 0;
			}

			return convOk;
		}

		public static bool GetRegimePointNumberFromTag(long tag, ref int pointNumber)
		{
			ushort pointID = 0;

			ParameterTagIDs parameterTagID = ParameterTagIDs.tidParameterValue;
			var convOk = TagConverter.SplitRegimeParameterTag(tag, ref pointID, ref parameterTagID);

			// we get amplitude from any tag
			convOk = convOk && (parameterTagID == 0);

			if (convOk)
			{
				pointNumber = pointID;
			}
			else
			{
				pointNumber = 0;
			}

			return convOk;
		}



		public static bool IsDeviceFrequencyTag(long tag)
		{
			bool convOk = false;

			ushort pointID = 0;
			DeviceTagIDs deviceDataID = DeviceTagIDs.Freq3;
			// The preset Freq3 matters only if the split succeeds. A tag returns true only when
			// the split succeeds and yields one of the three frequency IDs.
			convOk = TagConverter.SplitDeviceDataTag(tag, ref pointID, ref deviceDataID);

			if (convOk)
			{
				convOk = (deviceDataID == DeviceTagIDs.Freq1) ||
						 (deviceDataID == DeviceTagIDs.Freq2) ||
						 (deviceDataID == DeviceTagIDs.Freq3);
			}

			return convOk;
		}

		public static DateTime RemoveMilliSeconds(DateTime dtSrc)
		{
			// Rebuilding the value from its parts drops all sub-second ticks and resets Kind to
			// Unspecified; for example, 12:30:45.678 becomes 12:30:45.
			return new DateTime(dtSrc.Year, dtSrc.Month, dtSrc.Day, dtSrc.Hour, dtSrc.Minute, dtSrc.Second);
		}
	}
}
