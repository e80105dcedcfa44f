using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDE
{
	/// <summary>
	/// Asks whether to delete a recorded fast trend or stopway (named by its time). Choosing not to
	/// be asked again lasts, for that kind of data, for the whole process.
	/// </summary>
	internal class DlgDeleteMachineFastTrend : Form
	{
		public enum DeleteDataType
		{
			FastTrend,
			StopWay
		}

		/// <summary>
		/// The kinds of data the user chose not to be asked about again.
		/// </summary>
		private static readonly List<DeleteDataType> s_DoNotShow = new List<DeleteDataType>();

		private readonly Label lblMessage = new Label();
		private readonly PictureBox picIcon = new PictureBox();
		private readonly CheckBox chkDontShow = new CheckBox();
		private readonly Button btnYes = new Button();
		private readonly Button btnNo = new Button();

		private DlgDeleteMachineFastTrend(string itemName, DeleteDataType dataType)
		{
			InitializeComponent();
			picIcon.Image = SystemIcons.Question.ToBitmap();
			Text = ResourceLoaderStr.GetString("DlgDeleteMachineFastTrend_Caption_" + dataType);
			lblMessage.Text = string.Format(ResourceLoaderStr.GetString("DlgDeleteMachineFastTrend_Message_" + dataType), itemName);
			chkDontShow.Text = ResourceLoaderStr.GetString("DlgDeleteMachineFastTrend_CheckText");
			btnYes.Text = ResourceLoaderStr.GetString("butYesText");
			btnNo.Text = ResourceLoaderStr.GetString("butNoText");
		}

		/// <summary>
		/// Once suppressed for this kind of data, returns Yes without showing the dialog. The
		/// check box is read whatever button was pressed.
		/// </summary>
		public static DialogResult ShowIfNeeded(IWin32Window owner, string itemName, DeleteDataType dataType)
		{
			if (s_DoNotShow.Contains(dataType))
			{
				return DialogResult.Yes;
			}
			using (DlgDeleteMachineFastTrend dlg = new DlgDeleteMachineFastTrend(itemName, dataType))
			{
				DialogResult result = dlg.ShowDialog(owner);
				if (dlg.chkDontShow.Checked)
				{
					s_DoNotShow.Add(dataType);
				}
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
			btnYes.DialogResult = DialogResult.Yes;
			btnYes.Location = new Point(200, 96);
			btnYes.Size = new Size(75, 23);
			btnNo.DialogResult = DialogResult.No;
			btnNo.Location = new Point(281, 96);
			btnNo.Size = new Size(75, 23);
			AcceptButton = btnYes;
			CancelButton = btnNo;
			ClientSize = new Size(368, 131);
			Controls.AddRange(new Control[] { picIcon, lblMessage, chkDontShow, btnYes, btnNo });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}
	}
}
