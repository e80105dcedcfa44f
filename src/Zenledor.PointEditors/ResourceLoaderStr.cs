using System.Resources;
using System.Reflection;

namespace Zenledor.PointEditors
{
	/// <summary>
	/// Use inside the class to retrieve strings from an embedded resource. 
	/// </summary>
	internal class ResourceLoaderStr
	{
		/// <summary>
		/// Created lazily on the first lookup and then shared by every call.
		/// </summary>
		private static ResourceManager s_rm;

		/// <summary>
		/// Returns the string associated with a key.
		/// </summary>
		/// <param name="IDS">The key string (from the embedded strings file).</param>
		/// <returns>The string the key is mapped to or null if not found in resource.</returns>
		public static string GetString(string IDS)
		{
            // Any failure while building the manager or reading the string yields a marked key, so
            // callers get a visible placeholder instead of an exception.
            try
            {
                if (s_rm == null)
			    {
				    //construct the resource manager
				    s_rm=new ResourceManager("Zenledor.PointEditors.Resources.Strings",Assembly.GetExecutingAssembly());
			    }

			    //retrieve the string
			    return s_rm.GetString(IDS);
            }
            catch
            {
                // For example, key "Yes" becomes "##Yes##".
                return "##" + IDS + "##";
            }
		}
	}
}
