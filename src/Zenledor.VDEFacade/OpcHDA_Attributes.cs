/*
 * Defines a fixed set of attributes, each given as four members: a numeric ID, a display text, a
 * localized description and a COM variant type. The IDs run consecutively from 2147483648 (2^31)
 * to 2147483670, so there are 23 attributes, each with the high bit set. Such values fit in UInt32
 * but not in a signed int. The IDs are compile-time constants, while the texts, descriptions and
 * types are static readonly fields set during static initialization.
 */
using System;
using System.Runtime.InteropServices;
using VARENUM = System.Runtime.InteropServices.VarEnum;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// ComVisible with an explicit GUID keeps the COM identity of this class fixed across builds.
	/// </summary>
	[ComVisible( true ),
		GuidAttribute( "F8F52A7D-2761-485b-AE25-A32757541312" )]	
	public static class OpcHDA_Attributes
	{
		/// <summary>
		/// 2147483648 is 2^31, that is 0x80000000; each following ID adds one.
		/// </summary>
		public const UInt32 NameAttr = 2147483648;
		/// <summary>
		/// Text values are fixed literals and are not localized, unlike the descriptions.
		/// </summary>
		public static readonly string NameText = "Name";
		/// <summary>
		/// Read from resources once, when the static fields are initialized, so a later change of
		/// UI culture does not update it.
		/// </summary>
		public static readonly string NameDescription = ResourceLoaderStr.GetString("NameAttrDescription");
		/// <summary>
		/// VT_BSTR marks a COM string value.
		/// </summary>
		public static readonly VARENUM NameType = VARENUM.VT_BSTR;

		/// <summary>
		/// 2147483649 is 0x80000001, the next ID in the sequence.
		/// </summary>
		public const UInt32 TypeNameAttr = 2147483649;
		public static readonly string TypeNameText = "TypeName";
		public static readonly string TypeNameDescription = ResourceLoaderStr.GetString("TypeNameAttrDescription");
		public static readonly VARENUM TypeNameType = VARENUM.VT_BSTR;

		public const UInt32 CodeAttr = 2147483650;
		public static readonly string CodeText = "Code";
		public static readonly string CodeDescription = ResourceLoaderStr.GetString("CodeAttrDescription");
		/// <summary>
		/// VT_I4 marks a 32-bit signed integer.
		/// </summary>
		public static readonly VARENUM CodeType = VARENUM.VT_I4;

		public const UInt32 CommentAttr = 2147483651;
		/// <summary>
		/// The text is the plural "Comments" while the member names use Comment.
		/// </summary>
		public static readonly string CommentText = "Comments";
        public static readonly string CommentDescription = ResourceLoaderStr.GetString("CommentAttrDescription");
		public static readonly VARENUM CommentType = VARENUM.VT_BSTR;
		
		public const UInt32 SerialNumberAttr = 2147483652;
		public static readonly string SerialNumberText = "SerialNumber";
		public static readonly string SerialNumberDescription = ResourceLoaderStr.GetString("SerialNumberAttrDescription");
		public static readonly VARENUM SerialNumberType = VARENUM.VT_BSTR;

		/// <summary>
		/// Number is a separate attribute from SerialNumber and is typed as an integer, not a
		/// string.
		/// </summary>
		public const UInt32 NumberAttr = 2147483653;
		public static readonly string NumberText = "Number";
		public static readonly string NumberDescription = ResourceLoaderStr.GetString("NumberAttrDescription");
		public static readonly VARENUM NumberType = VARENUM.VT_I4;

		public const UInt32 SuffixAttr = 2147483654;
		public static readonly string SuffixText = "Suffix";
		public static readonly string SuffixDescription = ResourceLoaderStr.GetString("SuffixAttrDescription");
		public static readonly VARENUM SuffixType = VARENUM.VT_BSTR;

		public const UInt32 SignalTypeAttr = 2147483655;
		public static readonly string SignalTypeText = "SignalType";
		public static readonly string SignalTypeDescription = ResourceLoaderStr.GetString("SignalTypeAttrDescription");
		public static readonly VARENUM SignalTypeType = VARENUM.VT_I4;

		/// <summary>
		/// ValueTypeType is the variant type of the ValueType attribute itself.
		/// </summary>
		public const UInt32 ValueTypeAttr = 2147483656;
		public static readonly string ValueTypeText = "ValueType";
		public static readonly string ValueTypeDescription = ResourceLoaderStr.GetString("ValueTypeAttrDescription");
		public static readonly VARENUM ValueTypeType = VARENUM.VT_I4;

		public const UInt32 UnitTypeAttr = 2147483657;
		public static readonly string UnitTypeText = "UnitType";
		public static readonly string UnitTypeDescription = ResourceLoaderStr.GetString("UnitTypeAttrDescription");
		/// <summary>
		/// SignalType, ValueType, UnitType and BandType are all VT_I4, while TypeName is a string.
		/// </summary>
		public static readonly VARENUM UnitTypeType = VARENUM.VT_I4;

		public const UInt32 DirectionAttr = 2147483658;
		public static readonly string DirectionText = "Direction";
		public static readonly string DirectionDescription = ResourceLoaderStr.GetString("DirectionAttrDescription");
		public static readonly VARENUM DirectionType = VARENUM.VT_BSTR;

		public const UInt32 DtAttr = 2147483659;
		public static readonly string DtText = "Dt";
		public static readonly string DtDescription = ResourceLoaderStr.GetString("DtAttrDescription");
		/// <summary>
		/// VT_R4 marks a single-precision float, the same type used for the frequency, band and
		/// coefficient attributes below.
		/// </summary>
		public static readonly VARENUM DtType = VARENUM.VT_R4;

		public const UInt32 SamplesAttr = 2147483660;
		public static readonly string SamplesText = "Samples";
		public static readonly string SamplesDescription = ResourceLoaderStr.GetString("SamplesAttrDescription");
		public static readonly VARENUM SamplesType = VARENUM.VT_I4;

		/// <summary>
		/// HighFrequency and LowFrequency take 0x8000000D and 0x8000000E.
		/// </summary>
		public const UInt32 HighFrequencyAttr = 2147483661;
		public static readonly string HighFrequencyText = "HighFrequency";
		public static readonly string HighFrequencyDescription = ResourceLoaderStr.GetString("HighFrequencyAttrDescription");
		public static readonly VARENUM HighFrequencyType = VARENUM.VT_R4;

		public const UInt32 LowFrequencyAttr = 2147483662;
		public static readonly string LowFrequencyText = "LowFrequency";
		public static readonly string LowFrequencyDescription = ResourceLoaderStr.GetString("LowFrequencyAttrDescription");
		public static readonly VARENUM LowFrequencyType = VARENUM.VT_R4;

		public const UInt32 BandTypeAttr = 2147483663;
		public static readonly string BandTypeText = "BandType";
		public static readonly string BandTypeDescription = ResourceLoaderStr.GetString("BandTypeAttrDescription");
		public static readonly VARENUM BandTypeType = VARENUM.VT_I4;

		/// <summary>
		/// 2147483664 is 0x80000010; the IDs continue past 0x8000000F without a gap.
		/// </summary>
		public const UInt32 HighBandAttr = 2147483664;
		public static readonly string HighBandText = "HighBand";
		public static readonly string HighBandDescription = ResourceLoaderStr.GetString("HighBandAttrDescription");
		public static readonly VARENUM HighBandType = VARENUM.VT_R4;

		public const UInt32 LowBandAttr = 2147483665;
		public static readonly string LowBandText = "LowBand";
		public static readonly string LowBandDescription = ResourceLoaderStr.GetString("LowBandAttrDescription");
		public static readonly VARENUM LowBandType = VARENUM.VT_R4;

		public const UInt32 FreqPointNumberAttr = 2147483666;
		public static readonly string FreqPointNumberText = "FreqPointNumber";
		public static readonly string FreqPointNumberDescription = ResourceLoaderStr.GetString("FreqPointNumberAttrDescription");
		public static readonly VARENUM FreqPointNumberType = VARENUM.VT_I4;

		/// <summary>
		/// The spelling Koefficient is used in all four member names and in the text.
		/// </summary>
		public const UInt32 KoefficientAttr = 2147483667;
		public static readonly string KoefficientText = "Koefficient";
		public static readonly string KoefficientDescription = ResourceLoaderStr.GetString("KoefficientAttrDescription");
		public static readonly VARENUM KoefficientType = VARENUM.VT_R4;

		public const UInt32 FormulaAttr = 2147483668;
		public static readonly string FormulaText = "Formula";
		public static readonly string FormulaDescription = ResourceLoaderStr.GetString("FormulaAttrDescription");
		public static readonly VARENUM FormulaType = VARENUM.VT_BSTR;

		public const UInt32 PointNameAttr = 2147483669;
		public static readonly string PointNameText = "PointName";
		public static readonly string PointNameDescription = ResourceLoaderStr.GetString("PointNameAttrDescription");
		public static readonly VARENUM PointNameType = VARENUM.VT_BSTR;

		/// <summary>
		/// 2147483670 is 0x80000016, the last and highest ID.
		/// </summary>
		public const UInt32 RemBandInfoAttr = 2147483670;
		public static readonly string RemBandInfoText = "RemBandInfo";
		public static readonly string RemBandInfoDescription = ResourceLoaderStr.GetString("RemBandInfoAttrDescription");
		public static readonly VARENUM RemBandInfoType = VARENUM.VT_BSTR;
	}

}
