using System;
using System.Runtime.InteropServices;

namespace Zenledor.VDE
{
    /// <summary>
    /// The visual styles API of Windows (uxtheme.dll). Where the library is not there, no theme
    /// is active.
    /// </summary>
    static class Windows_UxTheme
    {
        [DllImport("uxtheme.dll", EntryPoint = "IsThemeActive")]
        private static extern int NativeIsThemeActive();

        /// <summary>
        /// Non-zero while a visual style is active.
        /// </summary>
        public static int IsThemeActive()
        {
            try
            {
                return NativeIsThemeActive();
            }
            catch (DllNotFoundException)
            {
                return 0;
            }
            catch (EntryPointNotFoundException)
            {
                return 0;
            }
        }
    }
}
