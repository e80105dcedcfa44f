/*
 * Picks the program's display culture from the installed setup and reports the language in use by
 * the current thread. The installed culture is read once from the registry, limited to Russian,
 * English or Chinese with Russian as the fallback, and then cached for the life of the process.
 */
using System.Globalization;
using System.Threading;

using Microsoft.Win32;

namespace Zenledor.VDECommon
{
    public static class CommonLocaleInfo
    {
        public const int RussianCultureID = 0x0419;

        public const int EnglishCultureID = 0x0409;

        public const int ChineseCultureID = 0x0804;

        #region GetVdeInstalledCulture

        /// <summary>
        /// Holds the culture after the first call to GetVdeInstalledCulture, so later registry
        /// changes are not seen.
        /// </summary>
        private static CultureInfo m_VdeCulture;

        public static CultureInfo GetVdeInstalledCulture()
        {
            if (m_VdeCulture != null)
            {
                return m_VdeCulture;
            }
            int VdeCultureID = RussianCultureID;
            {
                RegistryKey VdeKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Zenledor\VD-Expert\Setup");
                if (VdeKey != null)
                {
                    // LangID is used only when it is stored as an int and equals one of the three
                    // supported culture IDs; any other value leaves the Russian default.
                    object CultureID = VdeKey.GetValue("LangID");
                    if (CultureID is int)
                    {
                        int tempID = (int)CultureID;
                        switch (tempID)
                        {
                            case RussianCultureID:
                            case EnglishCultureID:
                            case ChineseCultureID:
                                VdeCultureID = tempID;
                                break;
                        }
                    }
                    VdeKey.Close();
                }
            }
            m_VdeCulture = new CultureInfo(VdeCultureID);
            // The decimal separator is forced to a dot whatever the chosen culture, so numbers
            // format the same way in every language.
            m_VdeCulture.NumberFormat.NumberDecimalSeparator = (".");
            return m_VdeCulture;
        }

        #endregion

        #region GetVdeRunningLanguage

        /// <summary>
        /// Returns the current thread culture's LCID as a ushort, except that Chinese (0x0804) is
        /// reported as English (0x0409, that is 1033).
        /// </summary>
        public static ushort GetVdeRunningLanguage()
        {
            return (ushort)((Thread.CurrentThread.CurrentCulture.LCID == ChineseCultureID) ?
                EnglishCultureID : Thread.CurrentThread.CurrentCulture.LCID);
        }

        #endregion
    }
}
