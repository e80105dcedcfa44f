using System.Resources;
using System.Reflection;

namespace Zenledor.VDECompare
{
	/// <summary>
	/// Loads the compare windows' localized strings from the Strings resources.
	/// </summary>
	internal class ResourceLoaderStr
	{
		static public string GetString(string IDS)
		{
			try
			{
				if(s_rm == null)
				{
					s_rm = new ResourceManager("Zenledor.VDECompare.Resources.Strings", 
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
