/*
 * Relative-band parameter data: adds a tacho channel number, a tacho parameter tag and an optional
 * phase tag to band data. Locking cascades from the base parameter state to whichever of the two
 * tags exist.
 */
namespace Zenledor.Astd3DataFiles
{
    using Zenledor.DomainObjects; 
    using Zenledor.AstdFilesCommon;

    internal class RelBandData : BandData, IRelBandASTD3Data
	{
		private int		m_TachoChannelNumber;
		private Tag		m_TahcoParameterTag;
		private Tag		m_PhaseTag;
	
		internal RelBandData(Astd3TndBBFilesBase file)
            : base(file)
		{
			m_TahcoParameterTag = new Tag();
			// No phase tag until CreatePhaseTag, so PhaseTag can return null.
			m_PhaseTag			= null;
		}

        internal override void SetModifyFags(bool fCanModify)
        {
            base.SetModifyFags(fCanModify);
            if(fCanModify == false)
            {
                // Both tags are null-checked, since the internal setters accept null as well.
                if(m_TahcoParameterTag != null)
                {
                    m_TahcoParameterTag.EnableReadOnly();
                }
                if(m_PhaseTag != null)
                {
                    m_PhaseTag.EnableReadOnly();
                }
            }
        }

        public RelBandProperties RBProperties
		{
			get
			{
				// Null unless the subclass stored a RelBandProperties, as RelBandDataTndBB does.
				return m_PProperties as RelBandProperties;
			}
		}

		public int TachoChannelNumber
		{
			get
			{
				return m_TachoChannelNumber;
			}
			set
			{
				CheckModify();
				m_TachoChannelNumber = value;
			}
		}

		public Tag TahcoParameterTag
		{
			get
			{	
				return m_TahcoParameterTag;
			}
			internal set
			{
				CheckModify();
				m_TahcoParameterTag = value;
			}
		}

		public Tag PhaseTag
		{
			get
			{
				return m_PhaseTag;
			}
			internal set
			{
				CheckModify();
				m_PhaseTag = value;
			}
		}

        public Tag CreatePhaseTag()
        {
            CheckModify();
            // Replaces any earlier phase tag with a new one.
            m_PhaseTag = new Tag();
            return m_PhaseTag;
        }
    }
}
