using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Zenledor.DomainObjects;

namespace Zenledor.VDECommon
{
	#region enums
	/// <summary>
	/// Selects how a measuring point is labelled for display: name, code, or both in the given
	/// order.
	/// </summary>
	public enum NamesPointsShowModes
	{
		/// <summary>
		/// Show mode is Name only
		/// </summary>
		NamesPointsShowModeName,
		/// <summary>
		/// Show mode is Code only
		/// </summary>
		NamesPointsShowModeCode,
		/// <summary>
		/// Show mode is Name and Code
		/// </summary>
		NamesPointsShowModeNameCode,
		/// <summary>
		/// Show mode is Code and Name
		/// </summary>
		NamesPointsShowModeCodeName
	}
	#endregion

	/// <summary>
	/// Utility class for manipulate and parse VBScipt expressions
	/// </summary>
	public static class Formulas
	{
		#region constants

		/// <summary>
		/// Regular expression for wave and envelope objects
		/// </summary>
		private const string c_ExpressionVibroFormat = @"(?<ScriptObjectType>({0}|{1}|{2}|{3}))+(?<PointNumber>\d+)(?<DirectionType>({4}|{5}|{6}|{7}|{8}|{9}))";

		/// <summary>
		/// Regular expression for wave and envelope params objects
		/// </summary>
		private const string c_ExpressionVibroParamsFormat = @"(?<ScriptObjectType>({0}|{1}))(?<PointNumber>\d+)(?<DirectionType>({2}|{3}|{4}|{5}|{6}|{7}))";

		/// <summary>
		/// Regular expression for tacho signal object
		/// </summary>
		private const string c_ExpressionTachoParamsFormat = @"(?<ScriptObjectType>{0})(?<PointNumber>\d+)";

		/// <summary>
		/// Regular expression for regime signal object
		/// </summary>
		private const string c_ExpressionRegimeParamsFormat = @"(?<ScriptObjectType>({0}|{1}))(?<PointNumber>\d+)";

		/// <summary>
		/// Regular expression for any measuring point
		/// </summary>
		private const string c_PointExpressionFormat = @"({0}|{1}|{2}|{3})";


		/// <summary>
		/// Regular expression for VBS comments
		/// </summary>
		private const string c_VBSComments = @"(((^|\W)rem($|\W.*$))|'.*$)";

		/// <summary>
		/// Regular expression group name for a script object type
		/// </summary>
		public const string ScriptObjectTypeGroup = "ScriptObjectType";

		/// <summary>
		/// Regular expression group name for a pont number
		/// </summary>
		public const string PointNumberGroup = "PointNumber";

		/// <summary>
		/// Regular expression group name for a direction type
		/// </summary>
		public const string DirectionTypeGroup = "DirectionType";

		/// <summary>
		/// Waveform object prefix; a full name is prefix, point number and direction code, e.g. WAV
		/// with point 3 and direction H gives WAV3H.
		/// </summary>
		public const string WaveObjName = "WAV";

		public const string EnvelopeObjName = "ENV";

		/// <summary>
		/// WAVPARAMS begins with WAV, so in the alternations WAVPARAMS is listed before WAV;
		/// otherwise the regex would take WAV and fail on the PARAMS left over.
		/// </summary>
		public const string WaveParamsObjName = "WAVPARAMS";

		public const string EnvelopeParamsObjName = "ENVPARAMS";

		/// <summary>
		/// Tacho names carry no direction code, e.g. TACHO5.
		/// </summary>
		public const string TachoObjName = "TACHO";

		/// <summary>
		/// Regime object name (new syntax)
		/// </summary>
		public const string RegimeObjNewSyntaxName = "REGIME";

		/// <summary>
		/// Regime object name (OLD syntax)
		/// </summary>
		public const string RegimeObjOldSyntaxName = "PARAM";

		// Direction de names
		private static readonly string s_DirH = Formulas.GetDirectionTypeCode(DirectionTypes.H);
		/// <summary>
		/// These fields must stay declared above the expression fields, since static initializers
		/// run in text order and a later field would still be null when String.Format reads it.
		/// </summary>
		private static readonly string s_DirV = Formulas.GetDirectionTypeCode(DirectionTypes.V);
		private static readonly string s_DirA = Formulas.GetDirectionTypeCode(DirectionTypes.A);
		private static readonly string s_DirX = Formulas.GetDirectionTypeCode(DirectionTypes.X);
		private static readonly string s_DirY = Formulas.GetDirectionTypeCode(DirectionTypes.Y);
		private static readonly string s_DirUnknown = Formulas.GetDirectionTypeCode(DirectionTypes.Unknown);

		/// <summary>
		/// Compiled regular expression for VBS comments
		/// </summary>
		private static readonly Regex s_VBSCommentsRegEx = new Regex( c_VBSComments, RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.Compiled );

		/// <summary>
		/// Expression templates for wave and envelope objects
		/// </summary>
		public static readonly string ExpressionVibro =
			String.Format(c_ExpressionVibroFormat, 
				Formulas.WaveParamsObjName, Formulas.WaveObjName, Formulas.EnvelopeParamsObjName,
				Formulas.EnvelopeObjName, s_DirUnknown, s_DirH, s_DirV, s_DirA, s_DirX, s_DirY	
			);
		/// <summary>
		/// Matches only the parameter objects, e.g. ENVPARAMS12X; plain WAV or ENV names do not
		/// match.
		/// </summary>
		public static readonly string ExpressionVibroParams =
			String.Format(c_ExpressionVibroParamsFormat, 
				Formulas.WaveParamsObjName, Formulas.EnvelopeParamsObjName, s_DirUnknown, s_DirH, s_DirV, s_DirA, s_DirX, s_DirY
			);

		/// <summary>
		/// Expression template for tacho signal
		/// </summary>
		public static readonly string ExpressionTacho =
			String.Format(c_ExpressionTachoParamsFormat, Formulas.TachoObjName);

		/// <summary>
		/// Expression template for regime signal
		/// </summary>
		public static readonly string ExpressionRegime = 
			String.Format(c_ExpressionRegimeParamsFormat, Formulas.RegimeObjOldSyntaxName, Formulas.RegimeObjNewSyntaxName);

		/// <summary>
		/// Expression template for any measuring point
		/// </summary>
		public static readonly string ExpressionPoint =
			String.Format(c_PointExpressionFormat,
                Formulas.WaveParamsObjName,  Formulas.EnvelopeParamsObjName, Formulas.WaveObjName, Formulas.EnvelopeObjName);

		#endregion

		#region methods
		/// <summary>
		/// Returns script object names for specified measurepoint
		/// </summary>
		public static List<string> MakeScriptObjectNames( SignalTypes channelSignalType, ValueTypes valueType, int pointNumber, DirectionTypes directionType)
		{
			// One channel can yield more than one name, so a list is returned; regime channels
			// give two.
			List<string> result = new List<string>();

			// creates script object name depend on channel type
			switch (channelSignalType)
			{
				// Waveform values use the WAV prefix; every other value type uses WAVPARAMS.
				case SignalTypes.Vibro:
					// determines object type depends on value type
					if (valueType == ValueTypes.Waveform)
						result.Add( Formulas.WaveObjName + pointNumber + GetDirectionTypeCode( directionType));
					else
						result.Add( Formulas.WaveParamsObjName + pointNumber + GetDirectionTypeCode( directionType));
					break;
				case SignalTypes.AccelerationEnvelope:
					// determines object type depends on value type
                    if (valueType == ValueTypes.Waveform)
                        result.Add(Formulas.EnvelopeObjName + pointNumber + GetDirectionTypeCode(directionType));
                    else
                        result.Add(Formulas.EnvelopeParamsObjName + pointNumber + GetDirectionTypeCode(directionType));
						break;
				case SignalTypes.Tacho:
					result.Add( Formulas.TachoObjName + pointNumber);
					break;
				// Both spellings are added so scripts in either syntax resolve, e.g. point 2 gives
				// PARAM2 and REGIME2.
				case SignalTypes.Regime:
					// add two variants (new syntax & old synatx)
                    result.Add(Formulas.RegimeObjOldSyntaxName + pointNumber);
                    result.Add(Formulas.RegimeObjNewSyntaxName + pointNumber);
					break;
				default: 
					// Unhandled signal types still get a name so callers always receive at least
					// one entry.
					result.Add( "UNKNOWN" + pointNumber);
					break;
			}

			return result;
		}

		/// <summary>
		/// Returns direction name for appended point name
		/// </summary>
		public static string GetDirectionTypeCode(DirectionTypes directionType)
		{
			// Codes must stay in step with GetDirectionType and the expression patterns; Unknown
			// and any unlisted value map to "_".
			switch(directionType)
			{
				case (DirectionTypes.H):
					return "H";
				case (DirectionTypes.V):
					return "V";
				case (DirectionTypes.A):
					return "A";
				case (DirectionTypes.X):
					return "X";
				case (DirectionTypes.Y):
					return "Y";
				case (DirectionTypes.Unknown):
				default:
					return "_";
			}		
		}

		/// <summary>
		/// Parse direction code for point
		/// </summary>
		public static DirectionTypes GetDirectionType(string directionCode)
		{
			// Comparison is case-sensitive; "_" and any other string give Unknown, so the round
			// trip through GetDirectionTypeCode holds for every direction.
			switch(directionCode)
			{
				case ("H"):
					return DirectionTypes.H;
				case ("V"):
					return DirectionTypes.V;
				case ("A"):
					return DirectionTypes.A;
				case ("X"):
					return DirectionTypes.X;
				case ("Y"):
					return DirectionTypes.Y;
			}
			return DirectionTypes.Unknown;
		}

		/// <summary>
		/// Removes vbs comments
		/// </summary>
		public static string ExcludeVBSComments( string formulaText )
		{
			// Matches REM only as a whole word, or anything from an apostrophe, up to the end of
			// the line. The match can start with the character before REM, and that character goes
			// too. An apostrophe inside a string literal also counts as a comment. Each removed
			// comment becomes a line break, so with no comments the text comes back unchanged.
			return s_VBSCommentsRegEx.Replace( formulaText, "\r\n" );
		}
		#endregion

	}
}
