using System.Resources;
using System.Reflection;

namespace Zenledor.RBDatabaseProcessor
{
	/// <summary>
	/// Reads strings from the catalogue's Strings resources; the manager is created on first use.
	/// </summary>
	internal class ResourceLoaderStr
	{
		private static ResourceManager s_rm;

		public static string GetString(string IDS)
		{
			try
			{
				if (s_rm == null)
					s_rm = new ResourceManager("Zenledor.RBDatabaseProcessor.Resources.Strings", Assembly.GetExecutingAssembly());

				return s_rm.GetString(IDS);
			}
			catch (MissingManifestResourceException)
			{
				// A missing resource set yields the key wrapped in ## so the gap shows in the text.
				return "##" + IDS + "##";
			}
		}
	}
}
