/*
 * Shows a wait cursor on a control for the lifetime of a using block, and restores the previous
 * cursor on Dispose.
 */
using System;
using System.Windows.Forms;

namespace Zenledor.RBDatabaseProcessor
{
  internal class WaitCursor : IDisposable
  {
    public WaitCursor(Control ctl)
    {
      m_Ctl   = ctl;
      m_UseWaitCursor = ctl.UseWaitCursor;
      // If the control already shows a wait cursor, nothing is changed, so a nested WaitCursor
      // leaves the restoring to the outer one.
      if (!m_UseWaitCursor)
      {
        m_CtrlCursor  = m_Ctl.Cursor;
        m_Ctl.UseWaitCursor     = true;
        m_Ctl.Cursor            = Cursors.WaitCursor;
        m_Ctl.Update();
      }
    }


    public void Dispose()
    {     
      if (!m_UseWaitCursor)
      {
        m_Ctl.UseWaitCursor     = false;
        m_Ctl.Cursor = m_CtrlCursor;
      }
      GC.SuppressFinalize(this);
    }

    ~WaitCursor()
    {
      Dispose();
    }


    private Control m_Ctl;
    private Cursor  m_CtrlCursor;
    private bool    m_UseWaitCursor;
  }
}
