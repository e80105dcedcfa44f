/*
 * Wraps a native About dialog. The public overloads bracket the modal native call with
 * MainForm.BeforeNativeDialogShow and AfterNativeDialogHide and return its int result. One
 * overload passes no user information; the other copies a TUserRegistrationData into unmanaged
 * memory for the call and frees the block afterwards. CAboutDlgParam strings are marshalled as
 * null-terminated wide strings, unlike the BSTRs of the registration structures.
 */
using System;
using System.Runtime.InteropServices;
using Zenledor.VDE;

namespace Zenledor.VDE.InterOp
{
    static class AstdTools_AboutDlg
    {
        #region Common Structures

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct CAboutDlgParam
        {
            public IntPtr HWNDParent;
            public int LCID;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string Caption;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string Header;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string ProgName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string Version;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string Copyright;
        }


        #endregion

        #region Import procedures

        [DllImport("AstdTools_AboutDlg.dll")]
        private static extern int ShowAboutDlgEx2(
                        ref CAboutDlgParam aboutDlgParam,
                        IntPtr userInfo);

        public static int ShowAboutDlgEx2(ref CAboutDlgParam aboutDlgParam)
        {
            MainForm.BeforeNativeDialogShow();
            // IntPtr.Zero passes a null pointer for the user information.
            int retValue = ShowAboutDlgEx2(ref aboutDlgParam, IntPtr.Zero);
            MainForm.AfterNativeDialogHide();
            return retValue;

        }

        public static int ShowAboutDlgEx2(
                        ref CAboutDlgParam aboutDlgParam,
                        AstdReg_Tools.TUserRegistrationData userInfo)
        {
            IntPtr userInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(userInfo));
            // fDeleteOld is false because the block is freshly allocated and holds no earlier
            // structure.
            Marshal.StructureToPtr(userInfo, userInfoPtr, false);

            MainForm.BeforeNativeDialogShow();
            int retValue = ShowAboutDlgEx2(ref aboutDlgParam, userInfoPtr);
            MainForm.AfterNativeDialogHide();
            Marshal.FreeHGlobal(userInfoPtr);
            return retValue;
        }

        #endregion
    }
}
