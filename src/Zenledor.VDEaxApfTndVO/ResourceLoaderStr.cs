using System;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;

namespace Zenledor.VDEaxApfTndVO
{
    /// <summary>
    /// Trida která pro danou IDS string vraci aktualni verzi stringu do daneho EXE nebo DLL.
    /// </summary>
    internal class ResourceLoaderStr
    {
        //----------------------------------------
        // This is the resource manager that we are
        // using for the String Table resources. We
        // are using a static instance so that it
        // is created only once.
        private static ResourceManager s_rm;

        // Action to do when description is not found
        enum ThrowExceptionAction { Y=6, N=7, Q=8 };
        /// <summary>
        /// Shared across all calls, so the user is asked at most once per process about missing
        /// strings.
        /// </summary>
        private static ThrowExceptionAction s_action;

        //----------------------------------------
        public static string GetString(string IDS)
        {
            try
            {
                if (s_rm == null)
                {
                    s_rm = new ResourceManager("Zenledor.VDEaxApfTndVO.Resources.Strings",
                        Assembly.GetExecutingAssembly());
                    // Q means the user has not answered yet. Y and N match the numeric values of
                    // DialogResult.Yes and No, which allows the direct cast below.
                    s_action = ThrowExceptionAction.Q;
                }
                return s_rm.GetString(IDS);
            }
            catch (MissingManifestResourceException)
            {
                if (s_action == ThrowExceptionAction.Q)
                {
                    // A modal dialog is shown from inside a string lookup, so this must run on a
                    // thread that can show UI.
                    s_action = (ThrowExceptionAction)MessageBox.Show(
                        IDS + "\r\nContinue?",
                        "Missing string resource",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);
                }
                if (s_action == ThrowExceptionAction.Y)
                {
                    // After a Yes, missing strings are returned as a visible marker, so the UI
                    // keeps working and gaps stay noticeable.
                    return "##" + IDS + "##";
                }
                // After a No, every later missing resource rethrows without asking again.
                throw;
            }
        }
    }
}
