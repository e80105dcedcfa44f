using System.Reflection;
using System.Resources;

namespace Zenledor.VDEAppControllers
{
	/// <summary> Класс для извлечения строковых констант из ресурсов. </summary>
	class ResourceLoaderStr
	{
		/// <summary> Ресурсный менеджер </summary>
		private static ResourceManager s_rm;
		public static string GetString (string IDS)
		{ 
			try
			{ 
				// The manager is created lazily on first use; the check is not synchronized
				// between threads.
				if (s_rm == null)
				{
					s_rm=new ResourceManager("Zenledor.VDEAppControllers.Resources.Strings",Assembly.GetExecutingAssembly());
				}//if

				// Returns null when the key is missing from the resources.
				return (s_rm.GetString(IDS));
			}
			catch(MissingManifestResourceException) 
			{
				// When the resource file itself is missing, the key is returned wrapped in ##
				// marks, so the gap can be seen in the UI.
				return ("##"+IDS+"##");
			}//try-catch
		}/*GetString*/
	}/*ResourceLoaderStr*/

	/// <summary> Ресурсный загрузчик графики </summary>
	class ResourceLoaderGra
	{
		/// <summary> Ресурсный менеджер </summary>
		private static ResourceManager s_rm;

		public static object GetGraphics (string IDS)
		{ 
			// A null key gives null instead of an exception from the ResourceManager.
			if (IDS == null)
			{
				return null;
			}//if

			if (s_rm == null)
			{
				s_rm=new ResourceManager("Zenledor.VDEAppControllers.Resources.Graphics",Assembly.GetExecutingAssembly());
			}//if

			return (s_rm.GetObject(IDS));
		}/*GetGraphics*/
	}/*ResourceLoaderGra*/
}
