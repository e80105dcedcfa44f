/*
 * Wraps the native about-dialog function exported from AstdTools_AboutDlg.dll. The caller fills a
 * sequentially laid out parameter struct whose string fields are marshalled as wide-character
 * string pointers. The public overload passes that struct by reference with a zero user-info
 * pointer and returns the native int result unchanged.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.RBDatabaseProcessor
{
  internal static class AstdTools_AboutDlg
  {
    /// <summary>
    /// The field order and the 4-byte packing define the memory layout the native function
    /// receives, so fields must not be reordered.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct CAboutDlgParam
    {
      public IntPtr HWNDParent;
      public Int32 LCID;
      [MarshalAs(UnmanagedType.LPWStr)]
      public String Caption;
      [MarshalAs(UnmanagedType.LPWStr)]
      public String Header;
      [MarshalAs(UnmanagedType.LPWStr)]
      public String ProgName;		// имя программы
      [MarshalAs(UnmanagedType.LPWStr)]
      public String Version;		// версия программы
      [MarshalAs(UnmanagedType.LPWStr)]
      public String Copyright;	// копирайт
    };

    [DllImport("AstdTools_AboutDlg.dll")]
    private static extern int ShowAboutDlg(ref CAboutDlgParam aboutDlgParam, IntPtr userInfo);

    public static int ShowAboutDlg(ref CAboutDlgParam aboutDlgParam)
    {
      int nRetVal = ShowAboutDlg(ref aboutDlgParam, IntPtr.Zero);
      return nRetVal;
    }
  }
}
