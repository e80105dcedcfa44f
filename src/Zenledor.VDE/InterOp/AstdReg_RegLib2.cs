/*
 * Declares P/Invoke bindings for native registration libraries: one reads registration info from a
 * registration file and the other shows an unregistered-copy dialog. Both imports use PreserveSig
 * = false, so a failing HRESULT surfaces as a managed exception and the methods return nothing.
 * Strings cross as BSTRs, and the signature and install-id arrays are fixed at ID_REGID_MAX_COUNT
 * elements. Both libraries share TProductRegistrationData and TUserRegistrationData, so their
 * field order and packing must stay matched to the native side.
 */
using System;
using System.Runtime.InteropServices;
using Zenledor.VDE;

namespace Zenledor.VDE.InterOp
{
    static class AstdReg_Tools
    {
        /// <summary>
        /// Element count of every signature and install-id array marshalled here; arrays of this
        /// length are expected.
        /// </summary>
        public const int ID_REGID_MAX_COUNT = 3;

        [DllImport("AstdReg_Tools.dll", PreserveSig = false)]
        public static extern void GetRegistrationInfo2(
                                [MarshalAs(UnmanagedType.BStr)] string RegFile,
                                ref TProductRegistrationData ProductInfo,
                                [MarshalAs(UnmanagedType.BStr)] out string pbstrProductName,
                                ref TUserRegistrationData UserInfo,
                                [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.BStr, SizeConst = ID_REGID_MAX_COUNT), Out] string[] Signatures);

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct TProductRegistrationData
        {
            public Guid ProductCode;
            // Windows.pas: LangID = Word;
            // Definition of Word is 
            // typedef unsigned short WORD;
            public ushort Lang;
            public uint Version;
            public ushort WorkLevel;

            public TProductRegistrationData(Guid productCode, int LCID, byte verMajor, byte verMinor, byte verRelease, byte verBuild)
            {
                ProductCode = productCode;
                // Convert.ToUInt16 throws OverflowException for an LCID outside 0..65535.
                Lang = Convert.ToUInt16(LCID);
                Version = verMajor + ((uint)verMinor << 8) + ((uint)verRelease << 16) + ((uint)verBuild << 24);
                WorkLevel = 0;
            }
        }

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct TUserRegistrationData
        {
            [MarshalAs(UnmanagedType.BStr)]
            public string Company;

            [MarshalAs(UnmanagedType.BStr)]
            public string UserName;

            [MarshalAs(UnmanagedType.BStr)]
            public string Email;

            /// <summary>
            /// Embedded inline as three BSTR slots rather than as a pointer to a separate array.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ID_REGID_MAX_COUNT, ArraySubType=UnmanagedType.BStr)]
            public string[] InstallIds;
        }
    }

    static class AstdReg_Dialogs
    {
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct TRegDlgParam
        {
            public IntPtr HWNDParent;
            [MarshalAs(UnmanagedType.BStr)]
            public string Caption;
            [MarshalAs(UnmanagedType.BStr)]
            public string RegFileName;
            [MarshalAs(UnmanagedType.BStr)]
            public string CopyrightYears;

            public TRegDlgParam(IntPtr hwndParent, string caption, string regFileName, string copyrightYears)
            {
                HWNDParent = hwndParent;
                Caption = caption;
                RegFileName = regFileName;
                CopyrightYears = copyrightYears;
            }
        }

        [DllImport("AstdReg_Dialogs.dll", PreserveSig = false)]
        public static extern void ShowUnregisterCopyDlg2(
                                [In] ref TRegDlgParam RegDlgParam,
                                [In] ref AstdReg_Tools.TProductRegistrationData ProductInfo,
                                [In]  ref AstdReg_Tools.TUserRegistrationData UserInfo,
                                [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.BStr, SizeConst = AstdReg_Tools.ID_REGID_MAX_COUNT), Out] string[] Signatures);
    }
}
