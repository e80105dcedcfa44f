/*
 * Parameter data for a band, exposing the inherited properties object through a BandProperties
 * view.
 */
namespace Zenledor.Astd3DataFiles
{
    using Zenledor.DomainObjects; 
    using Zenledor.AstdFilesCommon;

    internal class BandData : ParamData, IBandASTD3Data
	{
		internal BandData( Astd3TndBBFilesBase file ) 
            : base( file )
		{
		}

 		public BandProperties BProperties
		{
			get
			{
				// Null when the subclass stored properties of another type.
				return m_PProperties as BandProperties;
			}
		}
   }
}
