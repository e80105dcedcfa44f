/*
 * Loads icons and bitmaps by name from the embedded Graphics resources, through one
 * ResourceManager that both getters share and that is created on first use; a null name returns
 * null without touching resources.
 */
using System.Drawing;
using System.Resources;
using System.Reflection;

namespace Zenledor.VDE
{
	/// <summary>
	/// Loads the client's icons and bitmaps from its Graphics resources.
	/// </summary>
	internal class ResourceLoaderGra
	{
		static public Icon GetIcon(string IDS)
		{
			if (IDS == null)
				return null;

			// A name with no matching resource yields null, while a resource of another type makes
			// the cast throw InvalidCastException.
			return((Icon)GetResourceManager().GetObject(IDS));
		}

		static public Bitmap GetBitmap(string IDS)
		{
			if (IDS == null)
				return null;

			return((Bitmap)GetResourceManager().GetObject(IDS));
		}

		private static ResourceManager GetResourceManager()
		{
			if(s_rm == null)
			{
				s_rm = new ResourceManager("Zenledor.VDE.Resources.Graphics", 
					Assembly.GetExecutingAssembly());
			}
			return s_rm;
		}

		private static ResourceManager s_rm = null;
	}
}
