using System.Drawing;
using System.Resources;
using System.Reflection;

namespace Zenledor.VDECompare
{
	/// <summary>
	/// Loads the compare windows' icons from the Graphics resources.
	/// </summary>
	internal class ResourceLoaderGra
	{
		static public Icon GetIcon(string IDS)
		{
			if (IDS == null)
				return null;

			if(s_rm == null)
			{
				s_rm = new ResourceManager("Zenledor.VDECompare.Resources.Graphics", 
					Assembly.GetExecutingAssembly());
			}
			return((Icon)s_rm.GetObject(IDS));
		}

		private static ResourceManager s_rm = null;
	}
}
