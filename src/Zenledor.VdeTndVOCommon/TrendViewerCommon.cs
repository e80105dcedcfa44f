/*
 * Shared helpers for the trend viewer: a record of the names that describe an exported trend set,
 * a lookup from a discrete trend tag to its reference table, and a builder that pairs each trend
 * value style with its colours. Every member is static, and none keeps state between calls.
 */
using System;
using System.Windows.Forms;
using Zenledor.Astd_TndDO;
using Zenledor.VDEConnectivity;
using Zenledor.TagConversionUtilsLib;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.VDECommonGUI;

namespace Zenledor.VdeTndVOCommon
{
	public static class TrendViewerCommon
	{
		/// <summary>
		/// A plain holder of names. Every field starts as an empty string, so a Family that is
		/// never filled writes empty header values rather than null.
		/// </summary>
		public sealed class Family
		{
			public string FamilyName = string.Empty;
			public string CompanyName = string.Empty;
			public string PlantName = string.Empty;
			public string ShopName = string.Empty;
			public string ModelName = string.Empty;
			public string MachineName = string.Empty;
			public string ArgUnitName = string.Empty;
		}

		#region Public Methods

		public static DiscreteTrendRefTableIDs GetRefTableID(long discreteTagID)
		{
			MachineTagIDs machineTagID = MachineTagIDs.tidMachineRegime;
			UInt16 machineID = 0;

			// A tag that splits as a machine tag is settled here and is never tried as a parameter
			// tag. Only regime and state have tables.
			if (TagConverter.SplitMachineTag(discreteTagID, ref machineTagID, ref machineID))
				switch (machineTagID)
				{
					case MachineTagIDs.tidMachineRegime: return DiscreteTrendRefTableIDs.MachineRegime;
					case MachineTagIDs.tidMachineState: return DiscreteTrendRefTableIDs.MachineState;
					default: return DiscreteTrendRefTableIDs.Undefined;
				}

			UInt16 vmuID = 0;
			ParameterTagIDs klasTagID = ParameterTagIDs.tidChannelValidity;
			byte klasParamID = 0, klasParamVariant = 0;
			// Of the parameter tags, only channel validity maps to a table. A tag that neither
			// split accepts gives Undefined.
			if (TagConverter.SplitVibroParameterTag(discreteTagID, ref vmuID, ref klasTagID, ref klasParamID, ref klasParamVariant))
				switch (klasTagID)
				{
					case ParameterTagIDs.tidChannelValidity: return DiscreteTrendRefTableIDs.ChannelValidity;
					default: return DiscreteTrendRefTableIDs.Undefined;
				}

			return DiscreteTrendRefTableIDs.Undefined;
		}
		#endregion


		#region Create

		public static TrendsViewValueStyle[] GetValueStylesTable()
		{
			TrendValueStyles[] values = (TrendValueStyles[])Enum.GetValues(typeof(TrendValueStyles));
			TrendsViewValueStyle[] trendsViewValueStyles = new TrendsViewValueStyle[values.Length];

			// Walks the enum values from last to first and fills the entry at the same index, so
			// the table keeps the Enum.GetValues order and each ID is its style's numeric value.
			for (int ndx = values.Length; ndx-- > 0; )
			{
				trendsViewValueStyles[ndx].ID = (int)values[ndx];
				GUIHandBooks.ColorsForTrendValueStyle(values[ndx], out trendsViewValueStyles[ndx].ForegroundColor,
				                                      out trendsViewValueStyles[ndx].BackgroundColor);
			}

			return trendsViewValueStyles;
		}
		#endregion
	}
}
