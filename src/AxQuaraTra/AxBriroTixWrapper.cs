/*
 * Extends the shaft view ActiveX host with two window-message changes. After system colors change,
 * it sends message 0x15 with zero parameters to its own window. Message 0x2c with a zero WParam
 * goes to DefWndProc instead of through the base handler, while every other message takes the
 * normal path.
 */
namespace AxQuaraTra
{
    using QuaraTra;
    using System;
    using System.Drawing.Design;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Windows.Forms;

    public class AxBriroTixWrapper : AxJalveno_ShaftCLViewObject
    {
        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            SendMessage(base.Handle, 0x15, IntPtr.Zero, IntPtr.Zero);
        }

        protected override void WndProc(ref Message m)
        {
            if ((m.Msg == 0x2c) && (m.WParam == IntPtr.Zero))
            {
                base.DefWndProc(ref m);
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        [DllImport("user32.dll", EntryPoint="SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
