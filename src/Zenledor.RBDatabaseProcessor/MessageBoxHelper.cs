/*
 * Shows an exception in a modal MessageForm, with its message as the text and the exception itself
 * as details that start collapsed.
 */
using System;
using System.Windows.Forms;
using Zenledor.ASTDMessages;

namespace Zenledor.RBDatabaseProcessor
{
  internal static class MessageBoxHelper
  {
    public static void Show(IWin32Window owner, string title, Exception exception, MessageBoxIcon icon)
    {
      MessageForm frm = new MessageForm();
      frm.Title = title;
      frm.MessageText = exception.Message;
      frm.MessageIcon = icon;
      frm.Details = exception;
      frm.DetailsVisible = false;
      frm.ShowDialog(owner);      
      // A form shown with ShowDialog is not disposed when it closes, so this call releases it.
      frm.Dispose();
    }
  }
}
