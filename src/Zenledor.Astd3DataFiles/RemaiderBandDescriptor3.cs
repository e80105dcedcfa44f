/*
 * Describes a remainder band together with a list of excluded relative bands. The list starts
 * empty, and CreateBandTagsList fills it once with new relative band descriptors that callers then
 * configure through ExcludedBands. SetModifyFags applies the modify state to the base first and
 * then to each excluded band, so locking the remainder band also makes their properties and tags
 * read-only.
 */
using System;
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
    //****T3XX%?Description=RemainingBand

    /// <summary>
    /// This class describes a remainder Band
    /// </summary>
    internal sealed class RemaiderBandDescriptor3: BandDescriptor3, IRemaiderBandDescriptor3
    {
        #region Constructor
        /// <summary>
        /// Constractor, initializes new object
        /// </summary>
        /// <param name="valuesCount">Quantity of "trend values"</param>
        /// <param name="trendType">Trend type</param>
        /// <param name="TrendDataType">Type of data included in the array of "trend values"</param>
        internal RemaiderBandDescriptor3(int valuesCount, TrendTypes trendType, DataTypes TrendDataType)
            :base(valuesCount,trendType, TrendDataType)
        {
            // Keeps the stored properties consistent with the BandType override, which always
            // reports itRemainingBand.
            BProperties.BandType= BandTypes.itRemainingBand;
        }
        #endregion

        #region Attributes
        private IRelBandDescriptor3[] m_ExcludedBands = new IRelBandDescriptor3[0];
        #endregion

        #region IRemaiderBandDescriptor3 Members
        public IRelBandDescriptor3[] ExcludedBands
        {
            get { return m_ExcludedBands; }
        }
        public void CreateBandTagsList(int size)
        {
            // A call with size 0 leaves the array empty, so a later call is still allowed.
            if (m_ExcludedBands.Length != 0)
                throw new NotSupportedException("Relative bands already created");

            if (size == 0) return;
            // For example, size 3 gives three descriptors, each with zero values, undefined trend
            // and data types, and itStandardBand.
            m_ExcludedBands = new IRelBandDescriptor3[size];

            // fill instances of excluded bands
            for (int i = 0; i < m_ExcludedBands.Length; i++)
                m_ExcludedBands[i] = new RelBandDescriptor3(0, TrendTypes.TrendTypeUndefined, DataTypes.Undefined, BandTypes.itStandardBand);
        }
        #endregion

        #region overriden properties
        public override BandTypes BandType
        {
            get { return BandTypes.itRemainingBand; }
        }

        #endregion

        #region ModifyFlags "set" private method
        internal override void SetModifyFags(bool canModify)
        {
            base.SetModifyFags(canModify);
            foreach (object itf in m_ExcludedBands)
            {
                // If an element is not a RelBandDescriptor3, the ArgumentException stops the loop,
                // but bands visited before it keep the new state.
                var item = itf as RelBandDescriptor3;
                if (item == null)
                    throw new ArgumentException("Object is not relative band");
                item.SetModifyFags(canModify);
            }
        }
        #endregion
    }
}
