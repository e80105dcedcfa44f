using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.RBDatabaseProcessor
{
	/// <summary>
	/// The dialog that adds or renames one named record of the catalogue (a manufacturer, a bearing
	/// type). On OK the name is written to the record and the record is saved in one transaction;
	/// a failed save keeps the dialog open.
	/// </summary>
	internal abstract class NameParamsForm : Form
	{
		protected DbHelper			m_DbHelper;
		protected Mode				m_Mode;

		private Label				lblName;
		private TextBox				txtName;
		private Button				butOK;
		private Button				butCancel;

		protected NameParamsForm(DbHelper dbHelper, Mode mode, string addTextId, string editTextId, string nameTextId, string name)
		{
			this.InitializeComponent();

			m_DbHelper = dbHelper;
			m_Mode = mode;

			switch (m_Mode)
			{
				case Mode.Add:	this.Text = ResourceLoaderStr.GetString(addTextId);		break;
				case Mode.Edit:	this.Text = ResourceLoaderStr.GetString(editTextId);	break;
			}

			lblName.Text = ResourceLoaderStr.GetString(nameTextId);
			butOK.Text = ResourceLoaderStr.GetString("OK");
			butCancel.Text = ResourceLoaderStr.GetString("Cancel");

			txtName.MaxLength = DbHelper.StrNameMaxLength;
			txtName.Text = name;
		}

		/// <summary>
		/// Writes the name to the record and inserts it (with the next free id) or updates it.
		/// </summary>
		protected abstract void SaveRecord(string name);

		private void butOK_Click(object sender, EventArgs e)
		{
			try
			{
				m_DbHelper.BeginTransaction();
				try
				{
					SaveRecord(txtName.Text);

					m_DbHelper.IncDatabaseVersion();
					m_DbHelper.TransactionCommit();
				}
				catch (Exception)
				{
					m_DbHelper.TransactionRollback();
					throw;
				}
			}
			catch (Exception ex)
			{
				// Keeps the dialog open, as FormBearingParams does after a failed save.
				this.DialogResult = DialogResult.None;
				MessageBoxHelper.Show(this, this.Text, ex, MessageBoxIcon.Warning);
			}
		}

		private void InitializeComponent()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.butOK = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(12, 15);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(120, 13);
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(138, 12);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(240, 20);
			this.txtName.TabIndex = 0;
			// 
			// butOK
			// 
			this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butOK.Location = new System.Drawing.Point(222, 45);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(75, 23);
			this.butOK.TabIndex = 1;
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(303, 45);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(75, 23);
			this.butCancel.TabIndex = 2;
			// 
			// NameParamsForm
			// 
			this.AcceptButton = this.butOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(390, 80);
			this.Controls.Add(this.butOK);
			this.Controls.Add(this.butCancel);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NameParamsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#region Public enum Mode

		public enum Mode
		{
			Add,
			Edit
		}

		#endregion
	}
}
