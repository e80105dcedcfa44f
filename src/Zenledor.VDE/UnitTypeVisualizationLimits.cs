using System;
using System.Globalization;
using Zenledor.DomainObjects;

namespace Zenledor.VDE
{
	/// <summary>
	/// The display limits of one unit type as a row of the unit scale editor: the unit's
	/// description and the lower and upper limits, which must stay a number each, the lower one
	/// below the upper one.
	/// </summary>
	internal class UnitTypeVisualizationLimits : UnitTypeVisualLimitProps.UnitTypeVisualLimitProp
	{
		/// <summary>
		/// Why a text cannot become a limit.
		/// </summary>
		public enum AssigningErrorTypes
		{
			NoErrors,
			NotANumber,
			MinNotLessThanMax,
			MaxNotGreaterThanMin
		}

		private readonly string m_Description;

		public UnitTypeVisualizationLimits(UnitTypes unitType, string description, double paramBorderMinValue, double paramBorderMaxValue)
			: base(unitType, paramBorderMinValue, paramBorderMaxValue)
		{
			m_Description = description;
		}

		public string Description
		{
			get { return m_Description; }
		}

		/// <summary>
		/// Checks a text typed as the lower limit; the limit itself is not changed.
		/// </summary>
		public AssigningErrorTypes TryParse_ParamBorderMinValue(string value)
		{
			double min;
			if (!double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out min))
			{
				return AssigningErrorTypes.NotANumber;
			}
			if (min >= ParamBorderMaxValue)
			{
				return AssigningErrorTypes.MinNotLessThanMax;
			}
			return AssigningErrorTypes.NoErrors;
		}

		/// <summary>
		/// Checks a text typed as the upper limit; the limit itself is not changed.
		/// </summary>
		public AssigningErrorTypes TryParse_ParamBorderMaxValue(string value)
		{
			double max;
			if (!double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out max))
			{
				return AssigningErrorTypes.NotANumber;
			}
			if (max <= ParamBorderMinValue)
			{
				return AssigningErrorTypes.MaxNotGreaterThanMin;
			}
			return AssigningErrorTypes.NoErrors;
		}

		/// <summary>
		/// The text shown to the user for an error; empty for NoErrors.
		/// </summary>
		public static string GetErrorText(AssigningErrorTypes errorType)
		{
			if (errorType == AssigningErrorTypes.NoErrors)
			{
				return string.Empty;
			}
			return ResourceLoaderStr.GetString("UnitTypeVisualizationLimits_" + errorType);
		}
	}
}
