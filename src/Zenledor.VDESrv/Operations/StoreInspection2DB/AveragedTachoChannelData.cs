using System;
using System.Collections.Generic;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    #region AveragedTachoChannelData
    /// <summary>
    /// Class for containing the averaged tachometer numbers (channel's value)
    /// </summary>
    sealed class AveragedTachoChannelData
    {
        /// <summary>
        /// With this constructor no value is added, so reading Value returns NaN.
        /// </summary>
        public AveragedTachoChannelData() { }

        /// <summary>
        /// Creates an instance using channel-data
        /// </summary>
        /// <param name="initialData">Initial channel (tachometer data) description (metadata)</param>
        public AveragedTachoChannelData(IParameterChannelData initialData)
        {
            if (initialData == null)
                throw new ArgumentNullException("initialData");

            m_ID = initialData.Properties.Identifier;

            m_OrderNumber = initialData.Properties.OrderNumer;

            m_MeasureTimes.Add(initialData.MeasurementTime);

            m_Values.Add(initialData.FloatValue);
            m_UnitTypes = initialData.Properties.UnitType;
            m_Validity = ValidityDataTypes.Normal;

            m_bIsHandled = false;
        }

        /// <summary>
        /// Create an instance using separated fields
        /// </summary>
        public AveragedTachoChannelData(Guid id, int orderNumber, DateTime MeasureTime, float value, UnitTypes unitTypes, ValidityDataTypes validity)
        {
            m_ID = id;
            m_OrderNumber = orderNumber;

            m_MeasureTimes.Add(MeasureTime);

            m_Values.Add(value);
            m_UnitTypes = unitTypes;
            m_Validity = validity;

            m_bIsHandled = false;
        }

        /// <summary>Identificator for the channel</summary>
        public Guid ID
        {
            get { return m_ID; }
        }

        /// <summary>Order number of the channel in the measure order</summary>
        public int OrderNumber
        {
            get { return m_OrderNumber; }
        }

        /// <summary>
        /// Time of the measure for that channel.
        /// </summary>
        public DateTime MeasureTime
        {
            // Returns the earliest recorded time. DateTime.MaxValue would mean no time was stored,
            // which the other constructors rule out.
            get
            {
                DateTime time = DateTime.MaxValue;
                foreach (DateTime item in m_MeasureTimes)
                    if (time > item) time = item;

                return time;
            }
            // Setting the time adds it to the set and does not replace it. Duplicate times are
            // ignored.
            set
            {
                if (!m_MeasureTimes.Contains(value))
                    m_MeasureTimes.Add(value);
            }
        }

        /// <summary>
        /// Value of the channel (tachometer number)
        /// </summary>
        public float Value
        {
            // Mean of the distinct stored values, rounded to 2 decimals. Example: values 1500 and
            // 1501 give 1500.5.
            get
            {
                float sum = 0f;
                foreach(float item in m_Values)
                {
                    sum += item;
                }
                
                return (float)Math.Round(sum / m_Values.Count, 2);
            }
            // Adding a value equal to one already stored is skipped, so a repeated reading does
            // not weight the mean.
            set
            {
                if (!m_Values.Contains(value))
                    m_Values.Add(value);
            }
        }

        /// <summary>
        /// Units of the tachometer channel.
        /// </summary>
        public UnitTypes Units
        {
            get { return m_UnitTypes; }
            set { m_UnitTypes = value; }
        }

        /// <summary>
        /// Validity of the channel.
        /// </summary>
        public ValidityDataTypes Validity
        {
            get { return m_Validity; }
            set { m_Validity = value; }
        }

        /// <summary>
        /// Starts false. Callers set it once the channel has been used.
        /// </summary>
        public bool IsHandled
        {
            get { return m_bIsHandled; }
            set { m_bIsHandled = value; }
        }

        #region Fields
        readonly Guid m_ID;
        readonly int m_OrderNumber;

        List<DateTime> m_MeasureTimes = new List<DateTime>();

        readonly List<float> m_Values = new List<float>();
        UnitTypes m_UnitTypes;
        ValidityDataTypes m_Validity;
        bool m_bIsHandled;
        #endregion
    }
    #endregion
}
