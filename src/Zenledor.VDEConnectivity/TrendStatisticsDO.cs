using System;
using System.Collections.Generic;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// Implements a DO that contains statistics about trends for example initial timestamp of existing trend
    /// data and/or last timestamp of existing trend data as well as min/max values of the keyed parameters.
    /// Example: This data object is e.g. returned after all trends have been (successfully) transferred via 
    /// the VdeDataManager.TransferTrends method.
    /// </summary>
    /// <useAs>
    ///     This DO class has been introduced to simplify multilingual clients that consume VdeService.dll as well
    ///     as latest data retransmission mechanisms.
    /// </useAs>
    [Serializable]
    public sealed class TrendStatisticsDO
    {
        private DateTime m_FirstTime;
        private DateTime m_LastTime;
        /// <summary>
        /// Starts empty, not null. The setter, however, accepts null.
        /// </summary>
        private IDictionary<DataIdentifierDO, TrendMinMax> m_TrendMinMaxes =
            new Dictionary<DataIdentifierDO, TrendMinMax>();


        /// <summary>
        /// Gets or sets the time of the first data.  
        /// </summary>
        /// <value>Time of the first data or DateTime.MinValue if not available.</value>
        /// <remarks>
        /// Date and time of the first available data.</remarks>
        public DateTime FirstTime
        {
            // The value is stored as given. Nothing here enforces the MinValue default described
            // above.
            get { return m_FirstTime; }
            set { m_FirstTime = value; }
        }

        /// <summary>
        /// Gets or sets the time of the last data.
        /// </summary>
        /// <value>Time of the last data or DateTime.MaxValue if not available.</value>
        /// <remarks>
        /// This timestamp indicates the last available trend and can differ from the requested end date (actual 
        /// time) if the system was running in the time span in between only.</remarks>
        public DateTime LastTime
        {
            get { return m_LastTime; }
            set { m_LastTime = value; }
        }

        /// <summary>
        /// Gets or sets the min, max value info for the trends, mapped with the according data identifier.
        /// </summary>
        /// <value>
        /// Maps of type IDictionary/DataIdentifierDO/TrendMinMax or empty dictionary when not available for the 
        /// requested time span.
        /// </value>
        /// <remarks>
        /// Use the corresponding data identifier to get the TrendMinMax value from the map.
        /// </remarks>
        public IDictionary<DataIdentifierDO, TrendMinMax> TrendMinMaxes
        {
            set { m_TrendMinMaxes = value; }
            get { return m_TrendMinMaxes; }
        }


    }//class TrendStatisticsDO
}
