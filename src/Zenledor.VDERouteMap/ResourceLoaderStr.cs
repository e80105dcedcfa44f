/*
 * Looks up localized strings in the assembly's Strings resource and creates the ResourceManager on
 * first use. When a lookup throws MissingManifestResourceException, the user is asked once whether
 * to continue. A Yes answer is remembered, so this miss and every later one return the key wrapped
 * in ##. A No answer makes them all rethrow.
 */
using System.Resources;
using System.Reflection;
using System.Windows.Forms;

namespace Zenledor.VDERouteMap
{
	internal class ResourceLoaderStr
	{
		private enum ThrowExceptionAction
		{
			Y = (int)DialogResult.Yes,
			N = (int)DialogResult.No,
			/// <summary>
			/// Q means the user has not been asked yet, and it differs from both dialog results.
			/// </summary>
			Q = 8,
		}

		// The ResourceManager object.
		private static ResourceManager s_rm;
		private static ThrowExceptionAction s_action;
		
		// Retrieve the resource set corresponding to the current
		// system UI culture.
		public static string GetString(string IDS)
		{
			try 
			{
				if (s_rm == null)
				{
					s_rm = new ResourceManager("Zenledor.VDERouteMap.Resources.Strings", Assembly.GetExecutingAssembly());
					s_action = ThrowExceptionAction.Q;
				}
				return s_rm.GetString(IDS);
			}
			catch(MissingManifestResourceException e)
			{
				if (s_action == ThrowExceptionAction.Q)
					s_action = (ThrowExceptionAction)MessageBox.Show(IDS + "\r\n" + "Continue?",
																"Missing string resource",
																MessageBoxButtons.YesNo,
																MessageBoxIcon.Question);
				if (s_action == ThrowExceptionAction.Y)
					return "##" + IDS + "##";
				else
					throw e;
			}
		}
	}
}
