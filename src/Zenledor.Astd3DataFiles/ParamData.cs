/*
 * Base implementation of a parameter's metadata shared by the band types. It owns a tag, integer
 * ages, optional float ages and region properties, while subclasses supply the concrete properties
 * object. SetModifyFags pushes the lock state into the owned objects, and GetDataFrom copies one
 * parameter into another.
 */
namespace Zenledor.Astd3DataFiles
{
	using Zenledor.DomainObjects;
    using Zenledor.AstdFilesCommon; 

    internal class ParamData : TndBBObjectBase, IParamASTD3Data
	{
		/// <summary>
		/// Position of this parameter's data section; starts at 0 and is the sort key of
		/// ParamDataComparer.
		/// </summary>
		internal uint						DataSectionOffset;

		private Tag							m_ParamTag;
		private int							m_TrendType;
		private IntAges						m_IAges;
		private FloatAges					m_FAges;
		private SignalTypes					m_SignalType;
		/// <summary>
		/// Left null here; the TndBB subclasses assign it, and it must be set before
		/// SetModifyFags(false) or GetDataFrom, which both use it.
		/// </summary>
		protected ParameterProperties		m_PProperties;
		private ParamRegionProperties		m_Region;

		internal ParamData(Astd3TndBBFilesBase file)
            : base( file )
		{
			DataSectionOffset	= 0;
			m_ParamTag			= new Tag();
			m_TrendType			= -1;
			m_IAges				= new IntAges(m_File);
			// Float ages are optional and stay null until CreateFAges.
			m_FAges				= null;
			m_Region			= new ParamRegionProperties();
		}

        internal override void SetModifyFags(bool fCanModify)
        {
            base.SetModifyFags(fCanModify);

            if(fCanModify == false)
            {
                m_ParamTag.EnableReadOnly();
                m_PProperties.EnableReadOnly();
                m_Region.EnableReadOnly();
            }
            // Integer and float ages receive both the lock and the unlock state, unlike the tag,
            // properties and region, which are only locked here.
            m_IAges.SetModifyFags(fCanModify);
            if(m_FAges != null)
            {
                m_FAges.SetModifyFags(fCanModify);
            }

        }
		internal void GetDataFrom(ParamData source)
		{
			DataSectionOffset	= source.DataSectionOffset;
			m_ParamTag			= source.ParamTag;
			m_TrendType			= source.TrendType;
			m_IAges				= source.IAges as IntAges;
			m_FAges				= source.FAges as FloatAges;
			m_SignalType		= source.SignalType;
			(source.PProperties as ParameterPropertiesTndBB).Clone(m_PProperties);
			m_Region			= source.PRegion;
		}

		public void SetTrendType(int trendType)
		{
			m_TrendType = trendType;
		}

		public Tag ParamTag
		{
			get
			{
				return m_ParamTag;
			}
			internal set
			{
				CheckModify();
				m_ParamTag = value;
			}
		}

        public int TrendType
        {
            get
            {
                return m_TrendType;
            }
            set
            {
                CheckModify();
                m_TrendType = value;
            }
        }

        public IIntAges IAges
        {
            get
            {
                return m_IAges;
            }
        }

        public IFloatAges FAges
        {
            get
            {
                return m_FAges;
            }
        }

        public SignalTypes SignalType
        {
            get
            {
                return m_SignalType;
            }
            set
            {
                CheckModify();
                m_SignalType = value;
            }
        }

		public ParameterProperties PProperties
		{
			get
			{
				return m_PProperties;
			}
		}

        public ParamRegionProperties PRegion
        {
            get
            {
				return m_Region;
            }
        }

        public IFloatAges CreateFAges()
        {
            CheckModify();
            m_FAges = new FloatAges(m_File);
            // Replaces any earlier FloatAges object.
            return m_FAges;
        }
    }
}
