/*
 * Routes one message past AxHost's handling and passes system color changes on to the hosted
 * control's window.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AxSysaBex
{
    public class AxQUAVADORWrapper : AxJalveno_TrackViewObject
    {
        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        protected override void WndProc(ref Message m)
        {
            // 0x002C is WM_MEASUREITEM; with a zero wParam it comes from a menu, so it goes
            // straight to the default procedure.
            if (m.Msg == 0x002C && m.WParam == IntPtr.Zero)
            {
                this.DefWndProc(ref m);
                return;
            }
            base.WndProc(ref m);
        }

        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            // 0x15 is WM_SYSCOLORCHANGE, sent after the base handling.
            SendMessage(base.Handle, 0x15, IntPtr.Zero, IntPtr.Zero);
        }
    }
}
