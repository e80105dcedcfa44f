using System;
using System.Runtime.InteropServices;

namespace Zenledor.VDE
{
    /// <summary>
    /// The window device context calls of Windows (user32.dll). Where the library is not there,
    /// no device context is had (IntPtr.Zero), and callers draw nothing.
    /// </summary>
    static class Windows_User32
    {
        [DllImport("user32.dll", EntryPoint = "GetWindowDC")]
        private static extern IntPtr NativeGetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        private static extern int NativeReleaseDC(IntPtr hWnd, IntPtr hDC);

        public static IntPtr GetWindowDC(IntPtr hWnd)
        {
            try
            {
                return NativeGetWindowDC(hWnd);
            }
            catch (DllNotFoundException)
            {
                return IntPtr.Zero;
            }
            catch (EntryPointNotFoundException)
            {
                return IntPtr.Zero;
            }
        }

        public static int ReleaseDC(IntPtr hWnd, IntPtr hDC)
        {
            return NativeReleaseDC(hWnd, hDC);
        }
    }
}
