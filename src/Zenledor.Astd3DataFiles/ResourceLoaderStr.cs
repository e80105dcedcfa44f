/*
 * Looks up localized strings from the assembly's embedded Strings resource in the current thread
 * culture. The ResourceManager is created on the first call and kept for later ones.
 */
using System.Reflection;
using System.Resources;
using System.Threading;

namespace Zenledor.Astd3DataFiles
{
	#region ResourceLoaderStr

	class ResourceLoaderStr
	{
		#region Class members

		private static ResourceManager s_rm;

		#endregion Class members
		
		#region Class methods

		public static string GetString(string IDS)
		{
			try
			{
				if (s_rm == null)
				{
					Assembly asm = Assembly.GetExecutingAssembly();
					s_rm = new ResourceManager(
						"Zenledor.Astd3DataFiles.Resources.Strings", asm);
				}
				return s_rm.GetString(IDS,Thread.CurrentThread.CurrentCulture);
			}
			catch(MissingManifestResourceException)
			{
				// When the resource set is missing, the key is returned wrapped in "##" markers
				// instead of throwing.
				return "##" + IDS + "##";
			}
		} // End of ResourceLoaderStr.GetString

		#endregion Class methods
	} // End of class ResourceLoaderStr

	#endregion ResourceLoaderStr
} // End of namespace Zenledor.Astd3DataFiles
