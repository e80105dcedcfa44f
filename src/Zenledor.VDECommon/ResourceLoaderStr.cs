/*
 * Looks up localized strings by name in the assembly's embedded Strings resources, creating the
 * shared ResourceManager on first use; if those resources are missing, it returns the name wrapped
 * in ## markers.
 */
using System.Resources;
using System.Reflection;

namespace Zenledor.VDECommon
{
	/// <summary>
	/// Summary description for ResourceLoaderStr.
	/// </summary>
	internal class ResourceLoaderStr
	{
		static public string GetString(string IDS)
		{
			try
			{
				if(s_rm == null)
				{
					s_rm = new ResourceManager("Zenledor.VDECommon.Resources.Strings", 
						Assembly.GetExecutingAssembly());
				}
				return(s_rm.GetString(IDS));
			}
			catch(MissingManifestResourceException)
			{
				return("##" + IDS + "##");
			}
		}

		private static ResourceManager s_rm = null;
	}
}
