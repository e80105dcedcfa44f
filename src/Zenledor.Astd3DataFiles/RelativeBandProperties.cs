/*
 * One relative band entry of a remain band: a 16-bit tacho channel number plus a RelBandProperties
 * object created with the entry. RemainBandData creates these and passes its lock state to them.
 */
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles
{
	internal class RelativeBandProperties : TndBBObjectBase, IRelativeBandProperties
	{
		private ushort					m_TachoChannelNumber;
		private RelBandProperties		m_RelProperties = new RelBandProperties();

		internal RelativeBandProperties(Astd3TndBBFilesBase file)
			:  base(file)
		{
		}

		public ushort TachoChannelNumber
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

		public RelBandProperties RelProperties
		{
			get
			{
				return m_RelProperties;
			}
			set
			{
                CheckModify();
                m_RelProperties = value;
			}
		}
	}
}
