using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
	public class CheckFileTypeBase
	{
		#region Attribute

		/// <summary>
		/// Every signature is 8 bytes, except ASTD2Trend, which has only 4; in that case IsEqual
		/// always fails and only the four-byte comparison is used.
		/// </summary>
		public static readonly byte[] Signature        = { 0x41, 0x53, 0x54, 0x44, 0x33, 0x44, 0x46, 0x00 };
		public static readonly byte[] Unknown          = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

		public static readonly byte[] DiagReportAstd2  = { 0x44, 0x49, 0x41, 0x47, 0x2D, 0x32, 0x1A, 0x00 };
		public static readonly byte[] DiagReport       = { 0x44, 0x49, 0x41, 0x47, 0x44, 0x54, 0x33, 0x00 };
		public static readonly byte[] Inspection       = { 0x49, 0x4E, 0x53, 0x50, 0x44, 0x54, 0x33, 0x00 };
		public static readonly byte[] BlackBox         = { 0x42, 0x42, 0x4F, 0x58, 0x44, 0x54, 0x33, 0x00 };
		public static readonly byte[] Trend            = { 0x41, 0x54, 0x4E, 0x44, 0x44, 0x54, 0x33, 0x00 };
		public static readonly byte[] Route            = { 0x52, 0x4F, 0x55, 0x54, 0x44, 0x54, 0x33, 0x00 };
		public static readonly byte[] RALROTIX2Inspection  = { 0x53, 0x44, 0x4B, 0x4F, 0x2D, 0x32, 0x1A, 0x00 };
		public static readonly byte[] VDEUtcInspection = { 0x49, 0x4E, 0x53, 0x56, 0x44, 0x54, 0x33, 0x00 };
		public static readonly byte[] VDELocalTimeInspection = { 0x49, 0x4E, 0x53, 0x56, 0x44, 0x54, 0x34, 0x00 };
		public static readonly byte[] ASTD2BlackBox    = { 0x46, 0x54, 0x52, 0x45, 0x4E, 0x44, 0x1A, 0x00 };
		public static readonly byte[] ASTD2Trend       = { 0x10, 0x10, 0xEF, 0xBE};

		public static readonly byte[] Trend3           = { 0x56, 0x54, 0x4E, 0x44, 0x44, 0x54, 0x33, 0x00 };
		public static readonly byte[] BlackBox3        = { 0x56, 0x42, 0x42, 0x58, 0x44, 0x54, 0x33, 0x00 };

		public static readonly byte[] APFData          = { 0x41, 0x50, 0x46, 0x44, 0x41, 0x54, 0x41, 0x00 };
		public static readonly byte[] BumpData		   = { 0x42, 0x55, 0x4D, 0x50, 0x44, 0x41, 0x54, 0x00 };

		/// <summary>
		/// A file that begins with Signature keeps its real type signature at offset DataTypeSeek,
		/// 16 bytes in.
		/// </summary>
		public const byte SignatureSize = 8;
		public const byte DataTypeSize   = 8;
		public const byte SignaturePos   = 0;
		public const byte DataTypeSeek   = 16;

		#endregion

		/// <summary>
		/// Both arrays have to be exactly 8 bytes long; otherwise IsEqual returns false without
		/// indexing them.
		/// </summary>
		private static bool CheckLength(byte[] Src, byte[] Dst)
		{
			if (Src.Length != Dst.Length)
				return false;
			if (Src.Length != SignatureSize)
				return false;
			if (Dst.Length != SignatureSize)
				return false;
			return true;
		}

		/// <summary>
		/// Compares only the first four bytes and does not check length; an array shorter than 4
		/// bytes throws.
		/// </summary>
		private static bool IsEqualInt32(byte[] Src, byte[] Dst)
		{
			if (Src[0] != Dst[0])
				return false;
			if (Src[1] != Dst[1])
				return false;
			if (Src[2] != Dst[2])
				return false;
			if (Src[3] != Dst[3])
				return false;
			return true;
		}

		public static bool IsEqual(byte[] Src, byte[] Dst)
		{
			if (!CheckLength(Src, Dst))
				return false;

			if (Src[0] != Dst[0])
				return false;
			if (Src[1] != Dst[1])
				return false;
			if (Src[2] != Dst[2])
				return false;
			if (Src[3] != Dst[3])
				return false;
			if (Src[4] != Dst[4])
				return false;
			if (Src[5] != Dst[5])
				return false;
			if (Src[6] != Dst[6])
				return false;
			if (Src[7] != Dst[7])
				return false;
			return true;
		}

		public static bool IsSignature(byte[] Src)
		{
			return IsEqual(Src, Signature);
		}

		/// <summary>
		/// The 8-byte checks come first, so a full match wins over a check that compares only a
		/// 4-byte prefix.
		/// </summary>
		public static Astd3DataFileTypes GetFileType(byte[] Src)
		{
			if (IsEqual(Src, DiagReport))
				return (Astd3DataFileTypes.DiagnReport);
			if (IsEqual(Src, Inspection))
				return (Astd3DataFileTypes.Inspection);
			if (IsEqual(Src, BlackBox))
				return (Astd3DataFileTypes.BlackBox);
			if (IsEqual(Src, Trend))
				return (Astd3DataFileTypes.Trend);
			if (IsEqual(Src, Route))
				return (Astd3DataFileTypes.Route);
			if (IsEqual(Src, RALROTIX2Inspection))
				return (Astd3DataFileTypes.InspectionO2);
			// Both the UTC and the local-time signatures map to a single type.
			if (IsEqual(Src, VDEUtcInspection) || IsEqual(Src, VDELocalTimeInspection))
				return Astd3DataFileTypes.VibrodiagInspection;
			if (IsEqual(Src, DiagReportAstd2))
				return (Astd3DataFileTypes.A2DiagnReport);
			if(IsEqual(Src, ASTD2BlackBox))
				return Astd3DataFileTypes.A2BlackBox;
			if (IsEqual(Src, Trend3))
				return (Astd3DataFileTypes.T3DataFile);
			if (IsEqual(Src, BlackBox3))
				return (Astd3DataFileTypes.BlackBox3);

			// APFData and BumpData are matched on their first four bytes only, so any header that
			// starts with those bytes counts.
			if (IsEqualInt32(Src, ASTD2Trend))
				return Astd3DataFileTypes.A2DataFile;
			if (IsEqualInt32(Src, APFData))
				return Astd3DataFileTypes.APFData;
			if (IsEqualInt32(Src, BumpData))
				return Astd3DataFileTypes.BumpData;

			// Also returned for the all-zero Unknown pattern and for the generic Signature itself.
			return Astd3DataFileTypes.ErrorFile;
		}
	}
}
