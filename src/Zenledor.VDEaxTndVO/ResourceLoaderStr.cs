/*
 * Looks up strings by name in the assembly's embedded Strings resources through a lazily created
 * ResourceManager. If the resource set itself cannot be found, the user is asked once with a
 * Yes/No box whether to continue. The answer is kept for the rest of the process: Yes makes every
 * later failure return the name wrapped in "##", and No rethrows.
 */
using System.Resources;
using System.Reflection;
namespace Zenledor.VDEaxTndVO
{
	internal class ResourceLoaderStr
	{
		static private ResourceManager s_rm = null;
		/// <summary>
		/// Y and N share DialogResult values so the MessageBox result can be cast straight into
		/// this enum, and Q marks that no answer has been given yet.
		/// </summary>
		private enum ThrowExceptionAction { Y = System.Windows.Forms.DialogResult.Yes, N = System.Windows.Forms.DialogResult.No, Q = 8 };
		static private ThrowExceptionAction s_action;

		static public string GetString( string IDS ) 
		{
            try
            {
                if (s_rm == null)
                {
                    s_rm = new ResourceManager("Zenledor.VDEaxTndVO.Resources.Strings", Assembly.GetExecutingAssembly());
                    // Reset to the not-asked state only when the manager is first created.
                    s_action = ThrowExceptionAction.Q;
                }

                // A name missing from a resource set that does exist returns null here rather than
                // throwing, so only a missing resource set reaches the catch.
                return s_rm.GetString(IDS);
            }
            catch(MissingManifestResourceException e)
            {
                if( s_action == ThrowExceptionAction.Q )
                {
                    s_action = (ThrowExceptionAction)System.Windows.Forms.MessageBox.Show( IDS + "\r\nContinue?", "Missing string resource", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question );
                }
                if ( s_action == ThrowExceptionAction.Y )
                {
                    return "##"+IDS+"##";
                }
                throw e;
            }
		}
	}
}
