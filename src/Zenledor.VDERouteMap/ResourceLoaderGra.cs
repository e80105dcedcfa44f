using System.Resources;
using System.Reflection;
using System.Drawing;

namespace Zenledor.VDERouteMap
{
	/// <summary>
	/// Loads report images from the embedded graphics resources; a null name yields a null bitmap.
	/// </summary>
	internal class ResourceLoaderGra
	{
		// The ResourceManager object.
		private static ResourceManager s_rm;
		
		// Retrieve the resource set corresponding to the current
		// system UI culture.
		public static Bitmap GetBitmap(string IDS)
		{
			if (IDS == null)
				return null;

			if (s_rm == null)
				s_rm = new ResourceManager("Zenledor.VDERouteMap.Resources.Graphics", Assembly.GetExecutingAssembly());
			return (Bitmap) s_rm.GetObject(IDS);
		}
	}
}
