/*
 * Extends the inspection report filter with a relative time span, given as a count and a unit, and
 * converts that span to minutes. It also carries calculated start and end times, which this class
 * never computes itself. The constructor sets a default of 2 hours. After deserialization the hook
 * restores that default only when the stored count is negative.
 */
using System;
using System.Runtime.Serialization;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class InspRep_FilterDO_Extended : InspRep_FilterDO
    {
        /// <summary>
        /// Conversion factors used by TimeRangeInMins; a month is treated as exactly 30 days, so
        /// Month and 30 Day give the same span.
        /// </summary>
        private const double MINS_IN_HOUR = 60;
        private const double HOURS_IN_DAY=24;
        private const double DAYS_IN_WEEK = 7;
        private const double DAYS_IN_MONTH=30 ;

        public InspRep_FilterDO_Extended()
        {            
            this._InitializeData();
        }
        
        #region Properties
        public TimePeriods TimePeriod { get; set; }
        public int TimeValue  { get; set; }
        /// <summary>
        /// Время, указанное в фильтре в минутах
        /// </summary>
        public double TimeRangeInMins
        {
            get
            {
                // Starts from the raw count, which is already in minutes for Minute and for any
                // value with no case; for example, TimeValue 3 with Day gives 3 * 60 * 24 = 4320
                // minutes.
                double result = TimeValue;
                switch (TimePeriod) 
                {                    
                    case TimePeriods.Hour:
                        result = result * MINS_IN_HOUR;
                        break;
                    case TimePeriods.Day:
                        result = result * MINS_IN_HOUR * HOURS_IN_DAY;
                        break;
                    case TimePeriods.Week:
                        result = result * MINS_IN_HOUR * HOURS_IN_DAY * DAYS_IN_WEEK;
                        break;
                    case TimePeriods.Month:
                        result = result * MINS_IN_HOUR * HOURS_IN_DAY * DAYS_IN_MONTH;
                        break;
                    default:
                        break;
                }

                // The sign is dropped, so TimeValue -2 with Hour gives 120, the same as +2; zero
                // stays zero.
                return result > 0 ? result : -result;
            }
        }

        /// <summary>
        /// Время старта рассчитанный на основе заданного вами временного периода
        /// </summary>
        public DateTime CalculatedTimeFrom { get; set; }

        /// <summary>
        /// Время окончания рассчитанный на основе заданного вами временного периода
        /// </summary>
        public DateTime CalculatedTimeTo { get; set; }
        #endregion
        
        #region aux functions
        /// <summary>
        /// Runs after the object is deserialized. A negative count resets both TimeValue and
        /// TimePeriod to 2 hours, while zero and positive counts are kept as read.
        /// </summary>
        [OnDeserialized]
        private void _FillData(StreamingContext context) 
        {
            if (TimeValue < 0)
            {
                this._InitializeData();
            }
            return;
        }
        private void _InitializeData()
        {
            this.TimeValue = 2;
            this.TimePeriod = TimePeriods.Hour;
            return;
        }
        #endregion 

        /// <summary>
        /// Numbering starts at 2, so Hour is 3, Day 4, Week 5 and Month 6; a value with no member,
        /// such as 0, falls to the default branch of TimeRangeInMins and is read as minutes.
        /// </summary>
        public enum TimePeriods
        {
            Minute=2,	
            Hour,
            Day,
            Week,
            Month
        }
    }
}
