/*
 * Looks up localized strings by key from the assembly's embedded Strings resources, creating the
 * ResourceManager on first use and reusing it after.
 */
using System.Text;
using System.Resources;
using System.Reflection;

namespace Zenledor.VDEOldDatabaseImport
{
	class ResourceLoaderStr
	{
		public static string GetString(string IDS)
		{
			try
			{
				if (s_rm == null)
				{
					s_rm = new ResourceManager("Zenledor.VDEOldDatabaseImport.Resources.Strings",
												Assembly.GetExecutingAssembly());
				}

				return s_rm.GetString(IDS);
			}
			catch (MissingManifestResourceException)
			{
				// If the resource set is missing, the key comes back between ## markers so the gap
				// shows in the text.
				return "##" + IDS + "##";
			}
		}

		static ResourceManager s_rm = null;
	}
}
