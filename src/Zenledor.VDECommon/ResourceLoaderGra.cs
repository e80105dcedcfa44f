/*
 * Looks up graphic objects by name in the assembly's embedded Graphics resources, creating the
 * shared ResourceManager on first use; a null name returns null.
 */
using System.Resources;
using System.Reflection;

namespace Zenledor.VDECommon
{
	/// <summary>
	/// Summary description for ResourceLoaderGra.
	/// </summary>
	internal class ResourceLoaderGra
	{
		static public object GetGraphics(string IDS)
		{
			if (IDS == null)
				return null;

			if(s_rm == null)
			{
				s_rm = new ResourceManager("Zenledor.VDECommon.Resources.Graphics", 
					Assembly.GetExecutingAssembly());
			}
			return(s_rm.GetObject(IDS));
		}

		private static ResourceManager s_rm = null;
	}
}
