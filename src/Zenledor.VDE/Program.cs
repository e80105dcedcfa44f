using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Zenledor.VDECommon;
using Zenledor.VDE.InterOp;

namespace Zenledor.VDE
{
    /// <summary>
    /// The client's start, and the registration it runs under. The registration is read from the
    /// registration library (AstdReg_Tools.dll); when that cannot be done (the library is missing,
    /// the call fails) the copy is not registered: WorkLevel 0, no keys, no user.
    /// </summary>
    static class Program
    {
        private static ushort s_WorkLevel;
        private static string[] s_LicenseKeys = new string[AstdReg_Tools.ID_REGID_MAX_COUNT];
        private static AstdReg_Tools.TUserRegistrationData s_LicenseUser = NewUserInfo();

        [STAThread]
        internal static void Main()
        {
            CultureInfo currentCulture = CommonLocaleInfo.GetVdeInstalledCulture();

            //Set CurrentCulture and CurrenUICulture
            Thread.CurrentThread.CurrentCulture = currentCulture;
            Thread.CurrentThread.CurrentUICulture = currentCulture;

            ReadRegistration();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }

        /// <summary>
        /// The level of the registered copy; 0 when it is not registered.
        /// </summary>
        public static int WorkLevel
        {
            get { return s_WorkLevel; }
        }

        /// <summary>
        /// The registration's signatures; all empty when the copy is not registered.
        /// </summary>
        public static string[] LicenseKeys
        {
            get { return s_LicenseKeys; }
        }

        /// <summary>
        /// The registered user; its install ids are all empty when the copy is not registered.
        /// </summary>
        public static AstdReg_Tools.TUserRegistrationData LicenseUser
        {
            get { return s_LicenseUser; }
        }

        /// <summary>
        /// Reads the registration again; false, after telling the user, when the copy is no longer
        /// registered (a temporal licence has run out).
        /// </summary>
        public static bool CheckTemporalLicense(string caption)
        {
            ReadRegistration();
            if (s_WorkLevel != 0)
            {
                return true;
            }
            MessageBox.Show(ResourceLoaderStr.GetString("TemporalLicenseExpired"), caption,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>
        /// For a copy that is not registered, shows the registration library's dialog of an
        /// unregistered copy, then reads the registration again. Where the dialog cannot be shown
        /// the copy simply stays unregistered.
        /// </summary>
        public static void ShowIfUnregisteredMessage(IWin32Window owner, string caption)
        {
            if (s_WorkLevel != 0)
            {
                return;
            }

            AstdReg_Dialogs.TRegDlgParam dlgParam = new AstdReg_Dialogs.TRegDlgParam(owner.Handle, caption,
                RegistrationFileName, ResourceLoaderStr.GetString("About_CopyrightYears"));
            AstdReg_Tools.TProductRegistrationData productInfo = NewProductInfo();
            AstdReg_Tools.TUserRegistrationData userInfo = NewUserInfo();
            string[] signatures = new string[AstdReg_Tools.ID_REGID_MAX_COUNT];

            MainForm.BeforeNativeDialogShow();
            try
            {
                AstdReg_Dialogs.ShowUnregisterCopyDlg2(ref dlgParam, ref productInfo, ref userInfo, signatures);
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                MainForm.AfterNativeDialogHide();
            }
            ReadRegistration();
        }

        private static string RegistrationFileName
        {
            get { return Path.ChangeExtension(Application.ExecutablePath, ".reg"); }
        }

        private static AstdReg_Tools.TProductRegistrationData NewProductInfo()
        {
            Version version = typeof(Program).Assembly.GetName().Version;
            return new AstdReg_Tools.TProductRegistrationData(CommonConstants.VDEProductCode,
                CommonLocaleInfo.GetVdeRunningLanguage(),
                (byte)version.Major, (byte)version.Minor, (byte)version.Build, (byte)version.Revision);
        }

        private static AstdReg_Tools.TUserRegistrationData NewUserInfo()
        {
            AstdReg_Tools.TUserRegistrationData userInfo = new AstdReg_Tools.TUserRegistrationData();
            userInfo.InstallIds = new string[AstdReg_Tools.ID_REGID_MAX_COUNT];
            return userInfo;
        }

        /// <summary>
        /// Any failure of the native call (DllNotFoundException where the library is missing, a
        /// failing HRESULT) leaves the copy unregistered.
        /// </summary>
        private static void ReadRegistration()
        {
            AstdReg_Tools.TProductRegistrationData productInfo = NewProductInfo();
            AstdReg_Tools.TUserRegistrationData userInfo = NewUserInfo();
            string[] signatures = new string[AstdReg_Tools.ID_REGID_MAX_COUNT];
            string productName;
            try
            {
                AstdReg_Tools.GetRegistrationInfo2(RegistrationFileName, ref productInfo, out productName,
                    ref userInfo, signatures);
            }
            catch (Exception)
            {
                s_WorkLevel = 0;
                s_LicenseKeys = new string[AstdReg_Tools.ID_REGID_MAX_COUNT];
                s_LicenseUser = NewUserInfo();
                return;
            }
            s_WorkLevel = productInfo.WorkLevel;
            s_LicenseKeys = signatures;
            s_LicenseUser = userInfo;
        }
    }
}
