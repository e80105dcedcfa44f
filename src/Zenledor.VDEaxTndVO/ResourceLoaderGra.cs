/*
 * Loads bitmaps and icons by name from the assembly's embedded Graphics resources. Both methods
 * share one lazily created ResourceManager. A null name returns null, and a stored object of
 * another type makes the cast throw InvalidCastException.
 */
using System.Resources;
using System.Reflection;
namespace Zenledor.VDEaxTndVO
{
	internal class ResourceLoaderGra
	{
		static private ResourceManager s_rm=null;

		static public System.Drawing.Bitmap GetBitmap( string IDS ) 
		{
            if (IDS == null)
            {
                return null;
            }
            if (s_rm == null)
            {
                s_rm = new ResourceManager("Zenledor.VDEaxTndVO.Resources.Graphics", Assembly.GetExecutingAssembly());
            }
            return (System.Drawing.Bitmap)s_rm.GetObject(IDS);
		}
		static public System.Drawing.Icon GetIcon( string IDS ) 
		{
			if( IDS == null )
				return null;
			if( s_rm == null )
				s_rm = new ResourceManager( "Zenledor.VDEaxTndVO.Resources.Graphics", Assembly.GetExecutingAssembly() );
			return (System.Drawing.Icon)(s_rm.GetObject( IDS ));
		}
	}
}
