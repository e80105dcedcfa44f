/*
 * A range of overall progress percent handed to one stage; the second constructor maps a
 * sub-range, given in percent of a parent range, onto absolute values.
 */
namespace Zenledor.VDEOldDatabaseImport
{
	internal struct ProgressInterval
	{
		public readonly int Start;
		public readonly int Finish;
		public readonly int Interval;			// Finish - Start

		public ProgressInterval(int startValue, int finishValue)
		{
			Start = startValue;
			Finish = finishValue;

			Interval = finishValue - startValue;
		}

		public ProgressInterval(int startValue, int delta, ProgressInterval parentInterval)
		{
			// With parent 20–50 (Interval 30), start 10 and delta 50 give Start 10*30/100+20 = 23,
			// Interval 15, Finish 38; integer division truncates.
			Start = startValue * parentInterval.Interval / 100 + parentInterval.Start;
			Interval = delta * parentInterval.Interval / 100;
			
			Finish = Start + Interval;
		}
	}
}
