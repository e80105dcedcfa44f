/*
 * Asks whether machine parameters should be saved, using a warning dialog whose texts come from
 * resource strings on load. ShowIfNeeded shows it modally and keeps the "don't show" checkbox in a
 * static flag. Once the flag is set, later calls skip the dialog and return Yes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Zenledor.VDE
{
	internal class DlgSaveMachineParameters : System.Windows.Forms.Form
	{
		private Label lblMessage;
		private PictureBox picIcon;
		private CheckBox chkDontShow;
		private Button btnYes;
		private Button btnNo;
		/// <summary>
		/// Shared by every ShowIfNeeded call; once true, this class never resets it.
		/// </summary>
		private static bool m_DoNotShow = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public DlgSaveMachineParameters()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void DlgSaveMachineParameters_Load(object sender, System.EventArgs e)
		{
			picIcon.Image = SystemIcons.Warning.ToBitmap();

			Text = ResourceLoaderStr.GetString("DlgSaveMachineParametersCaption");
			lblMessage.Text = ResourceLoaderStr.GetString("DlgSaveMachineParametersMessage");
			chkDontShow.Text = ResourceLoaderStr.GetString("DlgSaveMachineParametersCheckText");
			btnYes.Text = ResourceLoaderStr.GetString("butYesText");
			btnNo.Text = ResourceLoaderStr.GetString("butNoText");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public static DialogResult ShowIfNeeded(IWin32Window owner)
		{
			DialogResult result = DialogResult.Yes;
			if (!m_DoNotShow)
			{
				DlgSaveMachineParameters dlg = new DlgSaveMachineParameters();
				result = dlg.ShowDialog(owner);
				// Read after the dialog closes, so a checked box counts even when No was chosen,
				// yet later calls return Yes.
				m_DoNotShow = dlg.chkDontShow.Checked;
			}
			return result;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblMessage = new System.Windows.Forms.Label();
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.chkDontShow = new System.Windows.Forms.CheckBox();
			this.btnYes = new System.Windows.Forms.Button();
			this.btnNo = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(50, 12);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(245, 54);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "label1";
			// 
			// picIcon
			// 
			this.picIcon.Location = new System.Drawing.Point(12, 12);
			this.picIcon.Name = "picIcon";
			this.picIcon.Size = new System.Drawing.Size(32, 32);
			this.picIcon.TabIndex = 1;
			this.picIcon.TabStop = false;
			// 
			// chkDontShow
			// 
			this.chkDontShow.Location = new System.Drawing.Point(12, 100);
			this.chkDontShow.Name = "chkDontShow";
			this.chkDontShow.Size = new System.Drawing.Size(283, 17);
			this.chkDontShow.TabIndex = 2;
			this.chkDontShow.Text = "checkBox1";
			this.chkDontShow.UseVisualStyleBackColor = true;
			// 
			// btnYes
			// 
			this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnYes.Location = new System.Drawing.Point(74, 69);
			this.btnYes.Name = "btnYes";
			this.btnYes.Size = new System.Drawing.Size(75, 23);
			this.btnYes.TabIndex = 3;
			this.btnYes.Text = "button1";
			this.btnYes.UseVisualStyleBackColor = true;
			// 
			// btnNo
			// 
			this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.btnNo.Location = new System.Drawing.Point(155, 69);
			this.btnNo.Name = "btnNo";
			this.btnNo.Size = new System.Drawing.Size(75, 23);
			this.btnNo.TabIndex = 5;
			this.btnNo.Text = "button2";
			this.btnNo.UseVisualStyleBackColor = true;
			// 
			// DlgSaveMachineParameters
			// 
			this.AcceptButton = this.btnNo;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnNo;
			this.ClientSize = new System.Drawing.Size(307, 124);
			this.Controls.Add(this.btnNo);
			this.Controls.Add(this.btnYes);
			this.Controls.Add(this.chkDontShow);
			this.Controls.Add(this.picIcon);
			this.Controls.Add(this.lblMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgSaveMachineParameters";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "DlgSaveMachineParameters";
			this.Load += new System.EventHandler(this.DlgSaveMachineParameters_Load);
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
