using System;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;

namespace Zenledor.VdeTndVOCommon
{
    /// <summary>
    /// String resource loader
    /// </summary>
    class ResourceLoaderStr
    {
        /// <summary>
        /// Load string from string resource file
        /// </summary>
        /// <param name="IDS">String version of resource ID</param>
        /// <returns>Target string</returns>
        public static string GetString(string IDS)
        {
            try
            {
                // The manager is created lazily on first use; the method has no locking.
                if (s_rm == null)
                {
                    s_rm = new ResourceManager("Zenledor.VdeTndVOCommon.Resources.Strings", Assembly.GetExecutingAssembly());
                    // Q means the user has not answered yet. The first Yes or No is kept for all
                    // later missing resources.
                    s_action = ThrowExceptionAction.Q;
                }

                return s_rm.GetString(IDS);
            }
            catch (MissingManifestResourceException exc)
            {
                if (s_action == ThrowExceptionAction.Q)
                    s_action = (ThrowExceptionAction)MessageBox.Show(IDS + "\r\nContinue?", "Missing string resource", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                // After Yes, missing strings come back as the key wrapped in "##" so that the
                // export can go on.
                if (s_action == ThrowExceptionAction.Y)
                    return ("##" + IDS + "##");
                // "throw exc" resets the exception's stack trace.
                throw exc;
            }
        }

        /// <summary>
        /// String resource manager
        /// </summary>
        static ResourceManager s_rm = null;

        // Enumerator for action that is to be taken after a failure
        private enum ThrowExceptionAction { Y = (int)DialogResult.Yes, N = (int)DialogResult.No, Q = 8 };
        // Store action to replace empty returned strings
        static ThrowExceptionAction s_action = ThrowExceptionAction.Q;
    }
}
