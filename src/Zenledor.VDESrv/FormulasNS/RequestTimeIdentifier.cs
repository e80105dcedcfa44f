/*
 * Time range key with a begin time and an end time. Ranges are ordered by end time first and by
 * begin time only when end times tie. Equality requires both times to match, which agrees with
 * CompareTo returning 0.
 */
using System;

namespace Zenledor.VDESrv.FormulasNS
{
    internal class RequestTimeIdentifier : IEquatable<RequestTimeIdentifier>, IComparable<RequestTimeIdentifier>
    {
        public DateTime BeginTime = DateTime.MaxValue;
        public DateTime EndTime = DateTime.MinValue;

        /// <summary>
        /// The default is an inverted range: begin is MaxValue and end is MinValue.
        /// </summary>
        public RequestTimeIdentifier()
        {
            BeginTime = DateTime.MaxValue;
            EndTime = DateTime.MinValue;
        }

        public RequestTimeIdentifier(DateTime beginTime, DateTime endTime)
        {
            BeginTime = beginTime;
            EndTime = endTime;
        }

        public void SetValue(DateTime beginTime, DateTime endTime)
        {
            BeginTime = beginTime;
            EndTime = endTime;
        }

        #region IEquatable<RequestTimeIdentifier> Members

        bool IEquatable<RequestTimeIdentifier>.Equals(RequestTimeIdentifier other)
        {
            return (EndTime.Equals(other.EndTime) && BeginTime.Equals(other.BeginTime));
        }

        #endregion

        #region IComparable<RequestTimeIdentifier> Members

        int IComparable<RequestTimeIdentifier>.CompareTo(RequestTimeIdentifier other)
        {
            // Example: ranges 01:00–03:00 and 02:00–02:30. The second sorts first because 02:30 is
            // earlier than 03:00, even though it begins later.
            int result = EndTime.CompareTo(other.EndTime);
            if (result == 0)
            {
                result = BeginTime.CompareTo(other.BeginTime);
            }
            return result;
        }

        #endregion
    }
}
