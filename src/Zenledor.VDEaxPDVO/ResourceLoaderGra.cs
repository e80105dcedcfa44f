/*
 * Looks up bitmaps and icons by name in the assembly's embedded Graphics resources, through one
 * resource manager that is created on first use and shared by both methods.
 */
using System.Resources;
using System.Drawing;
using System.Reflection;

namespace Zenledor.VDEaxPDVO
{
	internal class ResourceLoaderGra
	{
		static private ResourceManager	s_rm;

		static public Bitmap GetBitmap( string IDS )
		{
			if ( IDS == null )
			{
				return null;
			}

			if ( s_rm == null )
			{
                s_rm = new System.Resources.ResourceManager("Zenledor.VDEaxPDVO.Resources.Graphics", Assembly.GetExecutingAssembly());
			}

			// A name that is not found gives null from GetObject and so a null result; a resource
			// of another type makes the cast throw.
			return (Bitmap)s_rm.GetObject(IDS);
		}

		static public Icon GetIcon ( string IDS )
		{
			if ( IDS == null )
			{
				return null;
			}

			if ( s_rm == null )
			{
                s_rm = new System.Resources.ResourceManager("Zenledor.VDEaxPDVO.Resources.Graphics", Assembly.GetExecutingAssembly());
			}

			return (Icon)s_rm.GetObject(IDS);
		}
	}
}
