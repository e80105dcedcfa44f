using System;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDEAppControllers
{
	/// <summary> Класс для расчета прогноза для параметрических трендов. </summary>
	public static class TrendPrognosis
	{
		/// <summary> Рассчитывает тренд для всех параметров. </summary>
		/// <param name="trendsData"> Коллекция параметров </param>
		/// <param name="beginTime"> Начало диапазона для прогнозирования </param>
		/// <param name="endTime"> Конец диапазона для прогнозирования </param>
		/// <param name="shortPrognosisDepth"> Ближний прогноз </param>
		/// <param name="longPrognosisDepth"> Дальний прогноз </param>
		public static void CalcPrognosis(IEnumerable<TrendDataBaseDO> trendsData, 
			double beginTime, double endTime, double shortPrognosisDepth, double longPrognosisDepth)
		{
			// Nothing is done when both depths are zero or negative. The && binds tighter than ||,
			// so a null collection returns at once on its own.
			if (trendsData == null || shortPrognosisDepth <= 0 && longPrognosisDepth <= 0)
				return;

			double A, B, approximBegin, approximEnd, validTo;
			TrendPrognosisDO trendPrognosis;
			foreach (var data in trendsData)
			{
				// The Prognosis object is changed in place and then assigned back; the assignment
				// keeps the result when the value is copied.
				trendPrognosis = data.Prognosis;

				// Each horizon starts from zeros, so a series with no points leaves zeros rather
				// than the other horizon's values.
				if (shortPrognosisDepth > 0)
				{
					A = 0;
					B = 0;
					approximBegin = 0;
					approximEnd = 0;
					validTo = 0;
					CalcPrognosis(data, shortPrognosisDepth, ref A, ref B,
						ref approximBegin, ref approximEnd, ref validTo, beginTime, endTime);
					trendPrognosis.ShortPrognosisA = A;
					trendPrognosis.ShortPrognosisB = B;
					trendPrognosis.ShortApproximBegin = approximBegin;
					trendPrognosis.ShortApproximEnd = approximEnd;
					trendPrognosis.ShortPrognosisValidTo = validTo;
				}

				if (longPrognosisDepth > 0)
				{
					A = 0;
					B = 0;
					approximBegin = 0;
					approximEnd = 0;
					validTo = 0;
					CalcPrognosis(data, longPrognosisDepth, ref A, ref B,
						ref approximBegin, ref approximEnd, ref validTo, beginTime, endTime);
					trendPrognosis.LongPrognosisA = A;
					trendPrognosis.LongPrognosisB = B;
					trendPrognosis.LongApproximBegin = approximBegin;
					trendPrognosis.LongApproximEnd = approximEnd;
					trendPrognosis.LongPrognosisValidTo = validTo;
				}
				data.Prognosis = trendPrognosis;
			}
		}

		/// <summary> Выбирает метод рассчета прогноза тренда. </summary>
		/// <param name="trendData"> Коллекция параметров </param>
		/// <param name="depth"> Глубина прогноза для параметра </param>
		/// <param name="A"> Найденный коэффициент A </param>
		/// <param name="B"> Найденный коэффициент B </param>
		/// <param name="approximBegin"> Момент начала, задействованный в рассчетах </param>
		/// <param name="approximEnd"> Момент завершения, задействованный в рассчетах </param>
		/// <param name="validTo"> Момент времени, до которого актуален прогноз </param>
		/// <param name="beginTime"> Начало диапазона для прогнозирования </param>
		/// <param name="endTime"> Конец диапазона для прогнозирования </param>
		private static void CalcPrognosis(TrendDataBaseDO trendData, double depth, ref double A, ref double B,
			ref double approximBegin, ref double approximEnd, ref double validTo, double beginTime, double endTime)
		{
			// Only continuous and discrete numeric types get a prognosis; for any other type the
			// outputs stay zero.
			switch (trendData.ParamType)
			{
					// Непрерывный числовой параметр
				case ParameterTypes.Cn:
					var trend = (ContinuousTrendDataDO)trendData;
					CalcPrognosis(trend.Times, trend.MinValues, trend.MaxValues, depth,
						ref A, ref B, ref approximBegin, ref approximEnd, ref validTo, beginTime, endTime);
					break;
				// Дискретный числовой параметр
				case ParameterTypes.Dn:
					var trendParam = (DiscreteTrendDataDO)trendData;
					CalcPrognosis(trendParam.Times, trendParam.MinValues, trendParam.MaxValues, depth,
						ref A, ref B, ref approximBegin, ref approximEnd, ref validTo, beginTime, endTime);
					break;
			}
		}

		/// <summary> Рассчитывает тренд для указанных массивов. </summary>
		/// <param name="arguments"> Массив времен</param>
		/// <param name="minValues"> Массив минимальных значений</param>
		/// <param name="maxValues"> Массив максимальных значений </param>
		/// <param name="depth"> Глубина прогноза </param>
		/// <param name="A"> Найденный коэффициент A </param>
		/// <param name="B"> Найденный коэффициент B </param>
		/// <param name="approximBegin"> Момент начала, задействованный в рассчетах </param>
		/// <param name="approximEnd"> Момент завершения, задействованный в рассчетах </param>
		/// <param name="validTo"> Момент времени, до которого актуален прогноз </param>
		/// <param name="beginTime"> Начало диапазона для прогнозирования </param>
		/// <param name="endTime"> Конец диапазона для прогнозирования </param>
		private static void CalcPrognosis<T>(long[] arguments, T[] minValues, T[] maxValues, double depth,
			ref double A, ref double B, ref double approximBegin, ref double approximEnd, ref double validTo, double beginTime, double endTime)
			where T : IConvertible
		{
			// An empty series leaves all outputs unchanged.
			if (arguments.Length < 1)
				return;

			// File times are turned into OLE Automation dates, so depth is measured in days; for
			// example, depth 7 takes the last week.
			var lastTime = DateTime.FromFileTimeUtc(arguments[arguments.Length - 1]).ToOADate();
			//Для расчета взяты данные за период указанной глубины
			var timeStart = lastTime - depth;
			var oldLastTimeStart = DateTime.FromFileTimeUtc(arguments[0]).ToOADate();
			// The window is clamped to the first sample and to beginTime; the later of the two
			// wins.
			if (timeStart < oldLastTimeStart)
				timeStart = oldLastTimeStart;
			if (timeStart < beginTime)
				timeStart = beginTime;
			// Находим 1ую подходящую точку
			int startDepthIndex = -1;
			for (var i = 0; i < arguments.Length; i++)
			{
				var t = DateTime.FromFileTimeUtc(arguments[i]).ToOADate();
				if (t < timeStart) 
					continue;

				startDepthIndex = i;
				break;
			}/*for*/
			// No point at or after timeStart means no fit; the outputs are left as they came in.
			if (startDepthIndex < 0 || startDepthIndex >= arguments.Length)
				return;
			// Считаем необходимые коэффициенты
			double sum1 = 0, sum2 = 0, sumValues = 0, sumByTime = 0;
			int sumsCount = 0;
			for (var i = startDepthIndex; i < arguments.Length; i++)
			{
				var t = DateTime.FromFileTimeUtc(arguments[i]).ToOADate();
				// Each point is the midpoint of its min/max band; for example, min 2 and max 4
				// give 3.
				var min = minValues[i].ToDouble(null);
				var max = maxValues[i].ToDouble(null);
				var val = (min + max)/2;
				sum1 += t;
				sumValues += val;
				sum2 += t*t;
				sumByTime += t*val;
				sumsCount++;
			}/*for*/
			
			timeStart = DateTime.FromFileTimeUtc(arguments[startDepthIndex]).ToOADate();
			// With a single point the trend is flat at that value, and validity extends half of
			// the requested depth.
			if (sumsCount <= 1)
			{
				A = 0;
				B = sumValues;
				approximBegin = timeStart;
				approximEnd = lastTime;
				validTo = lastTime + depth/2;
				return;
			}/*if*/
			// Depth is replaced by the span actually covered. For example, points over the last 4
			// days with depth 10 give validTo = lastTime + 2.
			depth = lastTime - timeStart;
			// Рассчитываем период прогнозирования, для которого был рассчитан тренд
			approximBegin = lastTime - depth;
			approximEnd = lastTime;
			validTo = lastTime + depth/2;

			sum1 /= sumsCount;
			sumValues /= sumsCount;
			sum2 /= sumsCount;
			sumByTime /= sumsCount;
			// Least squares on the means: A = (mean(t·v) − mean(t)·mean(v)) / (mean(t²) −
			// mean(t)²). It is zero when all the times are equal, and then A becomes infinite or
			// NaN.
			var divider = sum2 - sum1*sum1;
			var sum = sumByTime - sum1*sumValues;
			A = sum/divider;
			// The fitted line is v = A·t + B, with t an OADate.
			B = sumValues - A*sum1;
		}
	}
}
