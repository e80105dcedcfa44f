/*
 * Returns a string by key from the assembly's Resources.Strings table, creating the
 * ResourceManager on the first call; any exception returns "####".
 */
using System.Resources;
using System.Reflection;
namespace Zenledor.RouteEditor
{
	internal class ResourceLoaderStr
	{
		private static ResourceManager s_rm = null;
		public static string GetString(string IDS)
		{
			try 
			{
				if (null == s_rm)
					s_rm = new ResourceManager("Zenledor.RouteEditor.Resources.Strings", Assembly.GetExecutingAssembly());
				return s_rm.GetString(IDS);
			}
			catch 
			{
				return @"####";
			}
		}
	}
}
