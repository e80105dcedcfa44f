using System;
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
    /// <summary>
    /// Represents a relative band descriptor
    /// </summary>
    internal sealed class RelBandDescriptor3: BandDescriptor3, IRelBandDescriptor3
    {
        #region Constructor
        /// <summary>
        /// Constructor, creates a relative band descriptor
        /// </summary>
        public RelBandDescriptor3(int valuesCount, TrendTypes trendType, DataTypes TrendDataType, BandTypes bandType)
            : base(valuesCount, trendType, TrendDataType)
        {
            // The relative properties object also serves as the band and parameter properties, so
            // this one assignment sets the type all three views report.
            m_RBProperties.BandType = bandType;
        }
        #endregion

        #region overriden properties
        /// <summary>
        /// Defines a general properties of the band
        /// </summary>
        public override BandProperties BProperties
        {
            get { return m_RBProperties; }
        }

        /// <summary>
        /// Defines a properties of the parameter
        /// </summary>
        public RelBandProperties RBProperties
        {
            get { return m_RBProperties; }
        }

        public override ParameterProperties PProperties
        {
            get { return m_RBProperties; }
        }

        /// <summary>
        /// Returns a band type of the current instance
        /// </summary>
        public override BandTypes BandType
        {
            get { return m_RBProperties.BandType; }
        }
        #endregion

        #region Attributes
        private Tag1 m_PhaseTag;
        /// <summary>
        /// One instance backs BProperties, RBProperties and PProperties; replacing it would split
        /// those views.
        /// </summary>
        private readonly RelBandProperties m_RBProperties = new RelBandProperties();
        readonly Tag1 m_TachoParameterTag = new Tag1();
        #endregion
        #region IRelBandDescriptor3 Members
        /// <summary>
        /// Returns a tag of tacho parameter
        /// </summary>
        public Tag1 TachoParameterTag
        {
            get { return m_TachoParameterTag; }
        }

        /// <summary>
        /// Returns a tag of phase parameter
        /// </summary>
        public Tag1 PhaseTag
        {
            get { return m_PhaseTag; }
        }
        /// <summary>
        /// Creates a tag of phase parameter
        /// </summary>
        public void CreatePhaseTag()
        {
            // The phase tag is optional and may be created only once.
            if (m_PhaseTag != null)
                throw new NotSupportedException("Phase tag already created");

            // Checked after the duplicate test, so a locked band with an existing tag reports the
            // duplicate instead.
            CheckModify();

            m_PhaseTag = new Tag1();
        }
        #endregion

        #region ModifyFlags "set" private method
        internal override void SetModifyFags(bool canModify)
        {
            base.SetModifyFags(canModify);

            // Unlocking returns early: read-only state on the properties and tags is only ever
            // switched on, never cleared here.
            if (canModify) return;

            m_RBProperties.EnableReadOnly();

            m_TachoParameterTag.EnableReadOnly();

            // The phase tag is locked only if it has been created.
            if (m_PhaseTag != null)
                m_PhaseTag.EnableReadOnly();
        }
        #endregion
    }
}
