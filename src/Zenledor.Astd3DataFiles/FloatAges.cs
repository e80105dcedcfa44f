/*
 * Holds a float minimum and maximum, created on demand by ParamData.CreateFAges; each setter runs
 * CheckModify first.
 */
namespace Zenledor.Astd3DataFiles
{
    using Zenledor.AstdFilesCommon; 

    internal class FloatAges : TndBBObjectBase, IFloatAges
	{
        private float m_MinFloat;
        private float m_MaxFloat;

		internal FloatAges(Astd3TndBBFilesBase file)
			: base(file)
		{
		}

        public float MinFloat
		{
			get
			{
				return m_MinFloat;
			}
			set
			{
				CheckModify();
				m_MinFloat = value;
			}
		}

        public float MaxFloat
		{
			get
			{
				return m_MaxFloat;
			}
			set
			{
				CheckModify();
				m_MaxFloat = value;
			}
		}
	}
}
