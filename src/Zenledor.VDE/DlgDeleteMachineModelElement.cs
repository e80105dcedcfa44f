using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDE
{
	/// <summary>
	/// Warns that the element of a machine model being deleted is used by machines, whose data of
	/// the element goes with it; OK deletes. Choosing not to be asked again lasts for the whole
	/// process.
	/// </summary>
	internal class DlgDeleteMachineModelElement : Form
	{
		private static bool s_DoNotShow = false;

		private readonly Label lblMessage = new Label();
		private readonly PictureBox picIcon = new PictureBox();
		private readonly CheckBox chkDontShow = new CheckBox();
		private readonly Button btnOk = new Button();
		private readonly Button btnCancel = new Button();

		private DlgDeleteMachineModelElement()
		{
			InitializeComponent();
			picIcon.Image = SystemIcons.Warning.ToBitmap();
			Text = ResourceLoaderStr.GetString("DlgDeleteMachineModelElement_Caption");
			lblMessage.Text = ResourceLoaderStr.GetString("DlgDeleteMachineModelElement_Message");
			chkDontShow.Text = ResourceLoaderStr.GetString("DlgDeleteMachineModelElement_CheckText");
			btnOk.Text = ResourceLoaderStr.GetString("butOKText");
			btnCancel.Text = ResourceLoaderStr.GetString("butCancelText");
		}

		/// <summary>
		/// Once suppressed, returns OK without showing the dialog. The check box is read whatever
		/// button was pressed.
		/// </summary>
		public static DialogResult ShowIfNeeded(IWin32Window owner)
		{
			if (s_DoNotShow)
			{
				return DialogResult.OK;
			}
			using (DlgDeleteMachineModelElement dlg = new DlgDeleteMachineModelElement())
			{
				DialogResult result = dlg.ShowDialog(owner);
				s_DoNotShow = dlg.chkDontShow.Checked;
				return result;
			}
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			picIcon.Location = new Point(12, 12);
			picIcon.Size = new Size(32, 32);
			lblMessage.Location = new Point(56, 12);
			lblMessage.Size = new Size(300, 48);
			chkDontShow.Location = new Point(56, 66);
			chkDontShow.Size = new Size(300, 20);
			btnOk.DialogResult = DialogResult.OK;
			btnOk.Location = new Point(200, 96);
			btnOk.Size = new Size(75, 23);
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(281, 96);
			btnCancel.Size = new Size(75, 23);
			AcceptButton = btnOk;
			CancelButton = btnCancel;
			ClientSize = new Size(368, 131);
			Controls.AddRange(new Control[] { picIcon, lblMessage, chkDontShow, btnOk, btnCancel });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}
	}
}
