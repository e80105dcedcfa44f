using System.Resources;
using System.Reflection;

namespace Zenledor.VDE
{
	/// <summary>
	/// Loads the client's localized strings from its Strings resources.
	/// </summary>
	internal class ResourceLoaderStr
	{
		static public string GetString(string IDS)
		{
			try
			{
				if(s_rm == null)
				{
					s_rm = new ResourceManager("Zenledor.VDE.Resources.Strings", 
						Assembly.GetExecutingAssembly());
				}
				return(s_rm.GetString(IDS));
			}
			catch(MissingManifestResourceException)
			{
				// A missing resource set returns the key wrapped in ## so the gap shows in the
				// text.
				return("##" + IDS + "##");
			}
		}

		private static ResourceManager s_rm = null;
	}
}
