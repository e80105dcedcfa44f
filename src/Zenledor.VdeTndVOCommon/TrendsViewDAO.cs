/*
 * Adapts the trend data a subclass reads into the form the trends view consumes. GetTrendsData
 * passes the view range's begin, end and point count, with the prognosis depths, to the abstract
 * ReadTrendData. ConvertTrendData then turns each result into a TrendData with DateTime arguments,
 * per-point value styles and a copied prognosis. Value styles come from each point's validity code
 * and, for continuous trends, from its event state.
 */
using System;
using Zenledor.Astd_TndDO;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.VdeTndVOCommon
{
	public abstract partial class TrendsViewDAO : ITrendsViewDAO
	{
		/// <summary>
		/// Абстрактный метод для чтения данных
		/// </summary>
		protected abstract System.Collections.Generic.ICollection<TrendDataBaseDO> ReadTrendData(uint[] trendIDs, double beginTime, double endTime, int pointCount, double shortPrognosisDepth, double longPrognosisDepth);

		private static System.DateTime Int64ToDateTimeConverter(long value)
		{
			// FromFileTimeUtc reads the value as a Windows file time in UTC. SpecifyKind then
			// relabels the result as Local without shifting the clock value.
			return DateTime.SpecifyKind(DateTime.FromFileTimeUtc(value), DateTimeKind.Local);
		}

		protected TrendsViewDAO()
		{
		}

		/// <summary>
		/// Maps each validity code to a style code, and any unlisted code throws ArgumentException.
		/// Low and dead proximity share one code, which the two-argument overload refines.
		/// </summary>
		static uint GetValueStyle(ValidityDataTypes validity)
		{
			switch (validity)
			{
				case ValidityDataTypes.VDT_INVALID:	return 0x80000004;
				case ValidityDataTypes.VDT_LOW_PROX:	return 0xc0000001;
				case ValidityDataTypes.VDT_DEAD_PROX:	return 0xc0000001;
				case ValidityDataTypes.VDT_LOW_PROC:	return 0x80000000;
				case ValidityDataTypes.VDT_DEAD_PROC:	return 0x80000000;
				case ValidityDataTypes.VDT_VALID:		return 0x00000000;
				case ValidityDataTypes.VDT_DEAD_TNSM:	return 0x80000000;
			}

			throw new ArgumentException("validity = " + validity);
		}


		static uint GetValueStyle(ValidityDataTypes validity, EventStatusTypes state)
		{
			uint valueStyle = GetValueStyle(validity);
			// Only the shared proximity code is refined by event state; every other code returns
			// unchanged. For example, VDT_VALID gives 0 for any state, while VDT_LOW_PROX gives
			// 0xc0000002 with EST_RISING and keeps 0xc0000001 with EST_INPROG. An unlisted state
			// throws.
			if (valueStyle != 0xc0000001)
				return valueStyle;

			switch (state)
			{
				case EventStatusTypes.EST_UNKNOWN:			return 0xc0000004;
				case EventStatusTypes.EST_NONE:				return 0xc0000004;
				case EventStatusTypes.EST_INPROG:			return valueStyle;
				case EventStatusTypes.EST_RISING:			return 0xc0000002;
				case EventStatusTypes.EST_SETTING:			return 0xc0000002;
				case EventStatusTypes.EST_FALLING:			return 0xc0000003;
				case EventStatusTypes.EST_DELETING:			return 0xc0000003;
				case EventStatusTypes.EST_CLOSED:			return 0xc0000004;
				case EventStatusTypes.EST_DELETED:			return 0xc0000004;
			}

			throw new ArgumentException("state = " + state);
		}

		/// <summary>
		/// Turns the read data into the view's trend data, one entry per read item in its order (a
		/// null item gives a null entry): times as DateTime, the values as they are, a value style
		/// per point from its validity (and from its event state for continuous trends) and the
		/// prognosis.
		/// </summary>
		private static ITrendData[] ConvertTrendData(System.Collections.Generic.ICollection<TrendDataBaseDO> trendsData)
		{
			ITrendData[] result = new ITrendData[trendsData.Count];
			int ndx = 0;
			foreach (TrendDataBaseDO data in trendsData)
			{
				if (data != null)
				{
					TrendData trendData = new TrendData();
					trendData.Arguments = Array.ConvertAll<long, DateTime>(data.Times, Int64ToDateTimeConverter);

					// There is one style per validity entry. States is read at the same indices,
					// so it must be at least as long as Validities.
					uint[] valueStyles = new uint[data.Validities.Length];
					ContinuousTrendDataDO continuousData = data as ContinuousTrendDataDO;
					DiscreteTrendDataDO discreteData = data as DiscreteTrendDataDO;
					if (continuousData != null)
					{
						for (int i = 0; i < valueStyles.Length; i++)
							valueStyles[i] = GetValueStyle((ValidityDataTypes)data.Validities[i], (EventStatusTypes)continuousData.States[i]);
						trendData.FirstValues = continuousData.FirstValues;
						trendData.LastValues = continuousData.LastValues;
						trendData.MinValues = continuousData.MinValues;
						trendData.MaxValues = continuousData.MaxValues;
					}
					else if (discreteData != null)
					{
						for (int i = 0; i < valueStyles.Length; i++)
							valueStyles[i] = GetValueStyle((ValidityDataTypes)data.Validities[i]);
						trendData.FirstValues = discreteData.FirstValues;
						trendData.LastValues = discreteData.LastValues;
						trendData.MinValues = discreteData.MinValues;
						trendData.MaxValues = discreteData.MaxValues;
					}
					// Data that is neither continuous nor discrete reaches this point with every
					// style at 0 and no value arrays set.
					trendData.ValueStyles = valueStyles;

					TrendPrognosis prognosis = new TrendPrognosis();
					prognosis.ShortApproximBegin = data.Prognosis.ShortApproximBegin;
					prognosis.ShortApproximEnd = data.Prognosis.ShortApproximEnd;
					prognosis.ShortPrognosisValidTo = data.Prognosis.ShortPrognosisValidTo;
					prognosis.ShortPrognosisA = data.Prognosis.ShortPrognosisA;
					prognosis.ShortPrognosisB = data.Prognosis.ShortPrognosisB;
					prognosis.LongApproximBegin = data.Prognosis.LongApproximBegin;
					prognosis.LongApproximEnd = data.Prognosis.LongApproximEnd;
					prognosis.LongPrognosisValidTo = data.Prognosis.LongPrognosisValidTo;
					prognosis.LongPrognosisA = data.Prognosis.LongPrognosisA;
					prognosis.LongPrognosisB = data.Prognosis.LongPrognosisB;
					trendData.Prognosis = prognosis;

					result[ndx] = trendData;
				}
				// Advances for null items too, so each result keeps the position of its read item.
				ndx++;
			}
			return result;
		}

        /// <summary>
        /// Метод для чтения данных трендов
        /// </summary>
        public ITrendData[] GetTrendsData(uint[] trendIDs, ref TrendsViewArgRange viewRange, ITrendHistogramMask[] histogramMasks,
			                               double shortPrognosisDepth, double longPrognosisDepth)
		{
			// viewRange is only read here, and its fields are left unchanged.
			return ConvertTrendData(ReadTrendData(trendIDs, viewRange.Begin, viewRange.End, viewRange.PointCount, shortPrognosisDepth, longPrognosisDepth));
		}

		/// <summary>
		/// Метод для чтения гистограмм
		/// </summary>
		public ITrendHistogram[] GetHistograms(uint[] trendIDs, ref TrendsViewArgRange viewRange)
		{
			return new ITrendHistogram[0];
		}
	}
}
