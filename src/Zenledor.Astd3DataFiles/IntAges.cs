/*
 * Holds an unsigned 16-bit minimum and maximum, each in 0 to 65535; ParamData creates one per
 * parameter and passes its modify flags down to it.
 */
namespace Zenledor.Astd3DataFiles
{
    using Zenledor.AstdFilesCommon;

    internal class IntAges : TndBBObjectBase, IIntAges
	{
		private ushort		m_MinInt;
		private ushort		m_MaxInt;

		internal IntAges(Astd3TndBBFilesBase file)
            : base(file)
		{
		}

		public ushort MinInt
		{
			get
			{
				return m_MinInt;
			}
			set
			{
				CheckModify();
				m_MinInt = value;
			}
		}

		public ushort MaxInt
		{
			get
			{
				return m_MaxInt;
			}
			set
			{
				CheckModify();
				m_MaxInt = value;
			}
		}
	}
}
