/*
 * Remain-band parameter data that keeps a growable list of relative band entries, each made by
 * AddNewRelBandProperties or loaded through the internal Bands setter. Lock state reaches every
 * entry, both when locking and when unlocking.
 */
namespace Zenledor.Astd3DataFiles
{
    using System.Collections.Generic;
    using Zenledor.DomainObjects; 
    using Zenledor.AstdFilesCommon;

    internal class RemainBandData : BandData, IRemainBandASTD3Data
	{
		private readonly List<IRelativeBandProperties> m_RBands;

		internal RemainBandData(Astd3TndBBFilesBase file)
			: base( file )
		{
			m_RBands	= new List<IRelativeBandProperties>();
			m_File		= file;
		}

        internal override void SetModifyFags(bool fCanModify)
        {
            base.SetModifyFags(fCanModify);
            // The cast needs every entry to be a RelativeBandProperties, or the loop throws
            // InvalidCastException.
            foreach(RelativeBandProperties rbp in m_RBands)
            {
                rbp.SetModifyFags(fCanModify);
            }
        }

        public IRelativeBandProperties[] Bands
        {
            get
            {
                // Returns a new array on each call, so changing it leaves the list alone; the
                // entries themselves are shared.
                return m_RBands.ToArray();
            }
            internal set
            {
                CheckModify();
                m_RBands.Clear();
                for(int i = 0; i < value.Length; i++)
                {
                    m_RBands.Add(value[i]);
                }
            }
        }

        public IRelativeBandProperties AddNewRelBandProperties()
        {
            CheckModify();
            RelativeBandProperties newRBP = new RelativeBandProperties(m_File);
            m_RBands.Add(newRBP);
            return newRBP;
        }
    }
}
