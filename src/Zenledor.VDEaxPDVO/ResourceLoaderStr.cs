/*
 * Fetches strings by name from the embedded Strings resources in the current thread's culture. If
 * the resource set cannot be found, the user is asked once whether to continue. The answer is kept
 * in static state, so later failures return a marked placeholder or rethrow without asking again.
 */
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;

namespace Zenledor.VDEaxPDVO
{
	internal class ResourceLoaderStr
	{
		private enum ThrowExceptionAction
		{
			Yes    = DialogResult.Yes, 
			No     = DialogResult.No, 
			/// <summary>
			/// Marks that the user has not been asked yet; its value differs from both Yes and No.
			/// </summary>
			Unused = 8
		}

		private static ResourceManager s_rm;

        private static ThrowExceptionAction s_action;

		public static string GetString ( string IDS )
		{
            try
            {
                if (s_rm == null)
                {
                    Assembly myAssembly = Assembly.GetExecutingAssembly();
                    s_rm = new ResourceManager("Zenledor.VDEaxPDVO.Resources.Strings", myAssembly);
                    s_action = ThrowExceptionAction.Unused;
                }


                // A name that is absent from a resource set that was found returns null and does
                // not reach the catch.
                return s_rm.GetString(IDS, Thread.CurrentThread.CurrentCulture);
            }
            catch (MissingManifestResourceException error)
            {
                if (s_action == ThrowExceptionAction.Unused)
                {
                    s_action = (ThrowExceptionAction)MessageBox.Show(IDS + "\r\nContinue?", "Missing string resource", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }

                if (s_action == ThrowExceptionAction.Yes)
                {
                    // For example, IDS "Title" gives "##Title##", which makes the missing text
                    // visible on screen.
                    return "##" + IDS + "##";
                }

                throw error;
            }  
		}
	}
}
