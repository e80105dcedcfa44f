/*
 * Two nearly identical warning dialogs, one for changes to measurement points and one for changes
 * to rotation binding, each opened through its static ShowIfNeeded. The private constructor builds
 * the layout, then replaces the designer texts with localized strings and the system information
 * icon. Each class keeps its own static flag. Once the user closes a dialog with the "do not show"
 * box ticked, later calls to that class's ShowIfNeeded do nothing for the rest of the process, and
 * the other class is not affected.
 */
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Zenledor.VDE
{
	/// <summary>
	/// Диалог предупреждения об изменении точек измерения и возможной потере данных
	/// </summary>
	internal class DlgChangePointsWarning : Form
	{
		/// <summary>
		/// Once true it stays true, because the dialog that could clear it is no longer shown.
		/// </summary>
		private static bool m_DoNotShow;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.PictureBox picIcon;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Button butOK;
		private System.Windows.Forms.CheckBox chkDontShow;

		/// <summary>
		/// Private, so the dialog can only be opened through ShowIfNeeded.
		/// </summary>
		private DlgChangePointsWarning()
		{
			InitializeComponent();
			LocalizeAndLoadImages();
		}

		private void LocalizeAndLoadImages()
		{
			Text = ResourceLoaderStr.GetString("DPElementModelPointsCaption");
			picIcon.Image = SystemIcons.Information.ToBitmap();
			lblMessage.Text = ResourceLoaderStr.GetString("DlgChangePointsWarning_Message");
			butOK.Text = ResourceLoaderStr.GetString("butOKText");
			chkDontShow.Text = ResourceLoaderStr.GetString("DlgChangePointsWarning_DontShow");
		}
		public static void ShowIfNeeded(IWin32Window owner)
		{
			if (!m_DoNotShow)
			{
				DlgChangePointsWarning dlg = new DlgChangePointsWarning();
				// ShowDialog blocks until the dialog closes; the checkbox is read afterwards,
				// whether the user pressed OK or closed the window.
				dlg.ShowDialog(owner);
				m_DoNotShow = dlg.chkDontShow.Checked;
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.lblMessage = new System.Windows.Forms.Label();
			this.butOK = new System.Windows.Forms.Button();
			this.chkDontShow = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
			this.SuspendLayout();
			// picIcon
			this.picIcon.Location = new System.Drawing.Point(10, 10);
			this.picIcon.Name = "picIcon";
			this.picIcon.Size = new System.Drawing.Size(32, 32);
			this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picIcon.TabIndex = 2;
			this.picIcon.TabStop = false;
			// lblMessage
			this.lblMessage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lblMessage.Location = new System.Drawing.Point(52, 10);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(293, 72);
			this.lblMessage.TabIndex = 3;
			this.lblMessage.Text = "При изменении настроек точек измерения могут быть потеряны уже имеющиеся данные обследований!\r\n\r\nРекомендуется сделать резервную копию БД перед изменением настроек точек измерения.";
			// butOK
			this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butOK.Location = new System.Drawing.Point(140, 85);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(75, 23);
			this.butOK.TabIndex = 4;
			this.butOK.Text = "&OK";
			this.butOK.UseVisualStyleBackColor = true;
			// chkDontShow
			this.chkDontShow.AutoSize = true;
			this.chkDontShow.Location = new System.Drawing.Point(10, 114);
			this.chkDontShow.Name = "chkDontShow";
			this.chkDontShow.Size = new System.Drawing.Size(144, 17);
			this.chkDontShow.TabIndex = 5;
			this.chkDontShow.Text = "Больше не показывать";
			this.chkDontShow.UseVisualStyleBackColor = true;
			// DlgChangePointsWarning
			this.AcceptButton = this.butOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(357, 137);
			this.Controls.Add(this.chkDontShow);
			this.Controls.Add(this.butOK);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.picIcon);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgChangePointsWarning";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Точки измерения";
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}

	/// <summary>
	/// Диалог предупреждения об изменении привязки оборотных и возможной потере данных
	/// </summary>
	internal class DlgChangeRotationsWarning : Form
	{
		/// <summary>
		/// Separate from the points dialog's flag, so suppressing one warning leaves the other
		/// active.
		/// </summary>
		private static bool m_DoNotShow;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.PictureBox picIcon;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Button butOK;
		private System.Windows.Forms.CheckBox chkDontShow;

		private DlgChangeRotationsWarning()
		{
			InitializeComponent();
			LocalizeAndLoadImages();
		}

		private void LocalizeAndLoadImages()
		{
			// Reuses the caption resource key of the points dialog.
			Text = ResourceLoaderStr.GetString("DPElementModelPointsCaption");
			picIcon.Image = SystemIcons.Information.ToBitmap();
			lblMessage.Text = ResourceLoaderStr.GetString("DlgChangeRotationsWarning_Message");
			butOK.Text = ResourceLoaderStr.GetString("butOKText");
			chkDontShow.Text = ResourceLoaderStr.GetString("DlgChangeRotationsWarning_DontShow");
		}
		public static void ShowIfNeeded(IWin32Window owner)
		{
			if (!m_DoNotShow)
			{
				DlgChangeRotationsWarning dlg = new DlgChangeRotationsWarning();
				dlg.ShowDialog(owner);
				m_DoNotShow = dlg.chkDontShow.Checked;
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.lblMessage = new System.Windows.Forms.Label();
			this.butOK = new System.Windows.Forms.Button();
			this.chkDontShow = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
			this.SuspendLayout();
			// picIcon
			this.picIcon.Location = new System.Drawing.Point(10, 10);
			this.picIcon.Name = "picIcon";
			this.picIcon.Size = new System.Drawing.Size(32, 32);
			this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picIcon.TabIndex = 2;
			this.picIcon.TabStop = false;
			// lblMessage
			this.lblMessage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lblMessage.Location = new System.Drawing.Point(52, 10);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(293, 88);
			this.lblMessage.TabIndex = 3;
			this.lblMessage.Text = "При изменении привязки оборотных могут быть потеряны уже имеющиеся данные относительных полос!\r\n\r\nРекомендуется выполнить расчет полос и параметров после завершения конфигурирования.";
			// butOK
			this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butOK.Location = new System.Drawing.Point(141, 102);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(75, 23);
			this.butOK.TabIndex = 4;
			this.butOK.Text = "&OK";
			this.butOK.UseVisualStyleBackColor = true;
			// chkDontShow
			this.chkDontShow.AutoSize = true;
			this.chkDontShow.Location = new System.Drawing.Point(10, 131);
			this.chkDontShow.Name = "chkDontShow";
			this.chkDontShow.Size = new System.Drawing.Size(144, 17);
			this.chkDontShow.TabIndex = 5;
			this.chkDontShow.Text = "Больше не показывать";
			this.chkDontShow.UseVisualStyleBackColor = true;
			// DlgChangeRotationsWarning
			this.AcceptButton = this.butOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(357, 154);
			this.Controls.Add(this.chkDontShow);
			this.Controls.Add(this.butOK);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.picIcon);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgChangeRotationsWarning";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Точки измерения";
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
