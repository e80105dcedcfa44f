/*
 * A modal dialog lets the user pick a recommendation from a server-supplied list, set a priority
 * and write a remark. The constructor localises the captions and then loads the list through a
 * short-lived controller, which is disposed in finally. A blank entry with code -1 goes at the top
 * of the list. Choosing that entry disables the priority and remark controls. After the dialog
 * closes via btnSave (DialogResult.OK), callers read RecommendationCode, Priority, Comment and
 * RecomendationText.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Zenledor.VDEConnectivity;
using Zenledor.VDEHModel;

namespace Zenledor.VDE
{
	/// <summary>
	/// Рекомендация по текущему событию.
	/// </summary>
	 internal class DlgInspectionRecommendation : Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblRecomendation;
		private System.Windows.Forms.ComboBox cboRecomendation;
		private System.Windows.Forms.Label lblRemark;
		private System.Windows.Forms.TextBox txtComment;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblPriority;
		private System.Windows.Forms.RadioButton rdoImmediate;
		private System.Windows.Forms.RadioButton rdoUrgent;
		private System.Windows.Forms.RadioButton rdoNormal;

		public DlgInspectionRecommendation()
		{
			InitializeComponent();
			// The handler is subscribed before any items are added, so setting SelectedIndex below
			// raises it and sets the initial enabled state of the controls.
			cboRecomendation.SelectedIndexChanged += new EventHandler(cboRecomendation_SelectedIndexChanged);

			this.Text = string.Format(ResourceLoaderStr.GetString("DlgInspectionRecomendation_EventFrom"), DateTime.Now);
			lblRecomendation.Text = ResourceLoaderStr.GetString("DlgInspectionRecomendation_Recomendation");
			lblPriority.Text = ResourceLoaderStr.GetString("DlgInspectionRecomendation_Priority");
			rdoNormal.Text = ResourceLoaderStr.GetString("DlgInspectionRecomendation_PriorityNormal");
			rdoUrgent.Text = ResourceLoaderStr.GetString("DlgInspectionRecomendation_PriorityUrgent");
			rdoImmediate.Text = ResourceLoaderStr.GetString("DlgInspectionRecomendation_PriorityImmediate");
			lblRemark.Text = ResourceLoaderStr.GetString("DlgInspectionRecomendation_Remark");
			btnSave.Text = ResourceLoaderStr.GetString("butOKText");
			btnCancel.Text = ResourceLoaderStr.GetString("butCancelText");

			VDEStructureConfigController connect = null;
			try
			{
				connect = new VDEStructureConfigController(MainForm.CurConnectController, ClientMode.VDEG2, CurrentStructure.All);

				// This placeholder with code -1 stands for no recommendation; being first, it
				// becomes the default selection.
				cboRecomendation.Items.Add(new RecomendationDO(-1, "", true, false));
				RecomendationDO[] recomendationDOs = connect.GetRecomendations();
				foreach (RecomendationDO recomendation in recomendationDOs)
					cboRecomendation.Items.Add(recomendation);
               
				cboRecomendation.DisplayMember = "Name";
				// The placeholder ensures there is at least one item, so index 0, the blank entry,
				// is selected.
				if (cboRecomendation.Items.Count != 0)
					cboRecomendation.SelectedIndex = 0;
			}
			finally
			{
				if (connect != null) connect.Dispose();
			}
		}
        
		private void cboRecomendation_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Code -1, the blank entry, disables the priority and remark controls; any code of 0
			// or more enables them.
			bool isEnabled = this.RecommendationCode > -1;
			lblPriority.Enabled = lblRemark.Enabled = rdoImmediate.Enabled = rdoNormal.Enabled = rdoUrgent.Enabled = this.txtComment.Enabled = isEnabled;
		}


		public string Date
		{
			// This replaces the caption that the constructor built from DateTime.Now with the
			// given value, using the same format string.
			set { this.Text = string.Format(ResourceLoaderStr.GetString("DlgInspectionRecomendation_EventFrom"), value); }
		}

		/// <summary>
		/// Код рекомендации, выбраной пользователем
		/// </summary>
		public int RecommendationCode
		{
			// The cast relies on an item being selected, which the constructor arranges.
			get { return ((RecomendationDO)cboRecomendation.SelectedItem).Code; }
			set
			{
				// This is a linear search by code; a value with no matching item leaves the
				// selection unchanged.
				for (int i = 0; i < cboRecomendation.Items.Count; i++)
				{
					if (((RecomendationDO)cboRecomendation.Items[i]).Code == value)
					{
						cboRecomendation.SelectedIndex = i;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Приоритет рекомендации
		/// </summary>
		public int Priority
		{
			get
			{
				// Normal maps to 0, urgent to 1 and immediate to 2; if no button is checked, 0 is
				// returned.
				if (rdoNormal.Checked == true)
					return 0;
				else if (rdoUrgent.Checked == true)
					return 1;
				else if (rdoImmediate.Checked == true)
					return 2;
				else
					return 0;
			}
			set	
			{
				// Values other than 0, 1 and 2 are ignored, and the current choice is kept.
				switch (value)
				{
					case 0:	rdoNormal.Checked = true;
						break;
					case 1:	rdoUrgent.Checked = true;
						break;
					case 2:	rdoImmediate.Checked = true;
						break;
				}
			}
		}

		/// <summary>
		/// Комментарий к рекомендации
		/// </summary>
		public string Comment
		{
			get { return txtComment.Text; }
			set { txtComment.Text = value; }
		}

		public string RecomendationText
		{
			// This is the combo box text, which shows each item's Name because of the
			// DisplayMember set in the constructor.
			get { return cboRecomendation.Text; }
		}
		#region Windows Form Designer generated code

		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose call, not during
			// finalisation.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblRecomendation = new System.Windows.Forms.Label();
            this.cboRecomendation = new System.Windows.Forms.ComboBox();
            this.lblRemark = new System.Windows.Forms.Label();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblPriority = new System.Windows.Forms.Label();
            this.rdoImmediate = new System.Windows.Forms.RadioButton();
            this.rdoUrgent = new System.Windows.Forms.RadioButton();
            this.rdoNormal = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // lblRecomendation
            // 
            this.lblRecomendation.AutoSize = true;
            this.lblRecomendation.Location = new System.Drawing.Point(12, 9);
            this.lblRecomendation.Name = "lblRecomendation";
            this.lblRecomendation.Size = new System.Drawing.Size(85, 13);
            this.lblRecomendation.TabIndex = 3;
            this.lblRecomendation.Text = "Рекомендация:";
            // 
            // cboRecomendation
            // 
            this.cboRecomendation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRecomendation.FormattingEnabled = true;
            this.cboRecomendation.Location = new System.Drawing.Point(15, 25);
            this.cboRecomendation.Name = "cboRecomendation";
            this.cboRecomendation.Size = new System.Drawing.Size(305, 21);
            this.cboRecomendation.TabIndex = 1;
            // 
            // lblRemark
            // 
            this.lblRemark.AutoSize = true;
            this.lblRemark.Location = new System.Drawing.Point(12, 153);
            this.lblRemark.Name = "lblRemark";
            this.lblRemark.Size = new System.Drawing.Size(66, 13);
            this.lblRemark.TabIndex = 6;
            this.lblRemark.Text = "Пояснения:";
            // 
            // txtComment
            // 
            this.txtComment.Location = new System.Drawing.Point(15, 169);
            this.txtComment.MaxLength = 1024;
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtComment.Size = new System.Drawing.Size(305, 91);
            this.txtComment.TabIndex = 5;
            // 
            // btnSave
            // 
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Location = new System.Drawing.Point(104, 266);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(105, 23);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "Сохранить";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(215, 266);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(105, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Отменить";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblPriority
            // 
            this.lblPriority.AutoSize = true;
            this.lblPriority.Location = new System.Drawing.Point(12, 60);
            this.lblPriority.Name = "lblPriority";
            this.lblPriority.Size = new System.Drawing.Size(61, 13);
            this.lblPriority.TabIndex = 10;
            this.lblPriority.Text = "Приоритет";
            // 
            // rdoImmediate
            // 
            this.rdoImmediate.Location = new System.Drawing.Point(19, 122);
            this.rdoImmediate.Name = "rdoImmediate";
            this.rdoImmediate.Size = new System.Drawing.Size(170, 17);
            this.rdoImmediate.TabIndex = 4;
            this.rdoImmediate.Text = "radioButton3";
            this.rdoImmediate.UseVisualStyleBackColor = true;
            // 
            // rdoUrgent
            // 
            this.rdoUrgent.Location = new System.Drawing.Point(19, 99);
            this.rdoUrgent.Name = "rdoUrgent";
            this.rdoUrgent.Size = new System.Drawing.Size(170, 17);
            this.rdoUrgent.TabIndex = 3;
            this.rdoUrgent.Text = "radioButton2";
            this.rdoUrgent.UseVisualStyleBackColor = true;
            // 
            // rdoNormal
            // 
            this.rdoNormal.Checked = true;
            this.rdoNormal.Location = new System.Drawing.Point(19, 76);
            this.rdoNormal.Name = "rdoNormal";
            this.rdoNormal.Size = new System.Drawing.Size(160, 17);
            this.rdoNormal.TabIndex = 2;
            this.rdoNormal.TabStop = true;
            this.rdoNormal.Text = "radioButton1";
            this.rdoNormal.UseVisualStyleBackColor = true;
            // 
            // DlgInspectionRecommendation
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(332, 300);
            this.Controls.Add(this.rdoImmediate);
            this.Controls.Add(this.rdoUrgent);
            this.Controls.Add(this.rdoNormal);
            this.Controls.Add(this.lblPriority);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblRemark);
            this.Controls.Add(this.cboRecomendation);
            this.Controls.Add(this.lblRecomendation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgInspectionRecommendation";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DlgInspectionRecomendation";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
