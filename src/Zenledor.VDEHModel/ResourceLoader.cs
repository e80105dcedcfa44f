/*
 * Lazily creates one ResourceManager per resource base name and looks up strings or objects by
 * key.
 */
namespace Zenledor.VDEHModel
{
	using System.Resources;
	using System.Reflection;

	/// <summary>
	/// ResourceLoaderStr.
	/// </summary>
	internal class ResourceLoaderStr
	{
		private static ResourceManager s_rm;

		public static string GetString(string IDS)
		{
			try
			{
			if (s_rm == null)
			{
				s_rm = new ResourceManager("Zenledor.VDEHModel.Resources.Strings", Assembly.GetExecutingAssembly());
			}

			return s_rm.GetString(IDS);
		}
			catch(MissingManifestResourceException)
			{
				// A missing manifest yields the key between "##" marks, so "NodeName" becomes
				// "##NodeName##".
				return "##" + IDS + "##";
			}

		}
	}

	/// <summary>
	/// ResourceLoaderGra.
	/// </summary>
	internal class ResourceLoaderGra
	{
		private static ResourceManager s_rm;

		public static object GetGraphics(string IDS)
		{
			if (IDS == null)
			{
				return null;
			}

			if (s_rm == null)
			{
				s_rm = new ResourceManager("Zenledor.VDEHModel.Resources.Graphics", Assembly.GetExecutingAssembly());
			}

			return s_rm.GetObject(IDS);
		}	
	}

}
