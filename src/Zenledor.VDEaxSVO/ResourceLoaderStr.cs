namespace Zenledor.VDEaxSVO
{
    using System.Resources;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// Loads string resources. Use the <see cref="GetString"/> method for querying the resources.
    /// </summary>
    internal class ResourceLoaderStr
    {
        /// <summary>
        /// Created on the first call and kept for the process; the base name must match the
        /// embedded Strings resource.
        /// </summary>
        private static ResourceManager s_rm;
        private static ThrowExceptionAction s_action;

        /// <summary>
        /// Returns the string in the proper culture at the time of this access. Use this method for obtaining the current string value.
        /// </summary>
        /// <param name="IDS">The ID of the string whose value should be obtained.</param>
        public static string GetString( string IDS)
        {
            try
            {
                if (s_rm == null) 
                {    
                    s_rm = new ResourceManager("Zenledor.VDEaxSVO.Resources.Strings", Assembly.GetExecutingAssembly());
                    // Q is outside the Yes/No values, so it means the user has not answered yet.
                    s_action = ThrowExceptionAction.Q;
                }
                return s_rm.GetString(IDS);
            }
            catch(MissingManifestResourceException e) 
            {
                if (s_action == ThrowExceptionAction.Q)
                {
                    // The enum values Y and N equal DialogResult.Yes and No, so the answer is
                    // stored directly and the user is asked only once.
                    s_action = (ThrowExceptionAction) MessageBox.Show (IDS+"\r\nContinue?", "Missing string resource", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
                if(s_action == ThrowExceptionAction.Y) 
                {
                    // After Yes, every missing string comes back as a visible placeholder, e.g.
                    // "##IDS##".
                    return "##" + IDS + "##";
                }
                else 
                {
                    // After No, every later miss rethrows without asking again.
                    throw e;
                }
            }
        }

        /// <summary>
        /// Predefined answers for the message box that is shown if a resource is missing.
        /// </summary>
        private enum ThrowExceptionAction
        {
            /// <summary>
            /// Yes - continue
            /// </summary>
            Y = DialogResult.Yes,
            
            /// <summary>
            /// No - do not continue
            /// </summary>
            N = DialogResult.No,
                
            /// <summary>
            /// undefined - ask user
            /// </summary>
            Q = 8
        }
    }
}
