/*
 * Dialog that lets the user choose which grid columns are visible. It stacks one auto-sized
 * checkbox per GridColumnData entry from the top and grows the form to fit. OK copies each
 * checkbox state back into the Visible flag of the matching entry in the caller's array, while
 * Cancel leaves the array unchanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zenledor.RBDatabaseProcessor
{
	internal class FormColumnsEdit : System.Windows.Forms.Form
	{
    private const int HorOffset = 12;
    private const int TopOffset = 12;

    private GridColumnData[] m_ColumnsData;
    private CheckBox[] m_CheckBoxes;
    private System.Windows.Forms.Button butOK;
    private System.Windows.Forms.Button butCancel;
		private System.ComponentModel.IContainer components = null;

		public FormColumnsEdit(GridColumnData[] columnsData)
		{
			InitializeComponent();

      m_ColumnsData = columnsData;

      this.Text = ResourceLoaderStr.GetString("FormColumnsEdit");
      butOK.Text = ResourceLoaderStr.GetString("OK");
      butCancel.Text = ResourceLoaderStr.GetString("Cancel");

      m_CheckBoxes = new CheckBox[m_ColumnsData.Length];
      int maxw = 0;

      for (int i = 0; i < m_ColumnsData.Length; i++)
      {
        CheckBox checkBox = new CheckBox();
        checkBox.Left = HorOffset;
        // Rows are spaced by the checkbox's height plus 6 pixels. The height is read before
        // AutoSize is set, so the default control height is used.
        checkBox.Top = TopOffset + (checkBox.Height + 6) * i;
        
        if (string.IsNullOrEmpty(m_ColumnsData[i].Hint))
          checkBox.Text = m_ColumnsData[i].Text;
        else
          checkBox.Text = string.Format("{0} ({1})", m_ColumnsData[i].Text, m_ColumnsData[i].Hint);

        checkBox.Tag = i;
        checkBox.Checked = m_ColumnsData[i].Visible;
        checkBox.AutoSize = true;
        checkBox.Parent = this;
        m_CheckBoxes[i] = checkBox;

        maxw = Math.Max(maxw, checkBox.Width);
      }

      if (m_CheckBoxes.Length > 0)
      {
        CheckBox checkBox = m_CheckBoxes[m_CheckBoxes.Length - 1];
        // The form grows by the bottom edge of the last checkbox. The buttons are anchored
        // bottom-right, so they move down below the list.
        Height += checkBox.Top + checkBox.Height;
      }

      // The form is made at least wide enough for the widest checkbox plus a margin on each side.
      Width = Math.Max(Width, maxw + HorOffset * 2);
		}

    private void butOK_Click(object sender, System.EventArgs e)
    {
      // Checkbox i was created for column i, so the indexes line up one to one.
      for (int i = 0; i < m_ColumnsData.Length; i++)
        m_ColumnsData[i].Visible = m_CheckBoxes[i].Checked;
    }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
      this.butOK = new System.Windows.Forms.Button();
      this.butCancel = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // butOK
      // 
      this.butOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.butOK.Location = new System.Drawing.Point(12, 15);
      this.butOK.Name = "butOK";
      this.butOK.Size = new System.Drawing.Size(90, 23);
      this.butOK.TabIndex = 6;
      this.butOK.Text = "butOK";
      this.butOK.UseVisualStyleBackColor = true;
      this.butOK.Click += new System.EventHandler(this.butOK_Click);
      // 
      // butCancel
      // 
      this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.butCancel.Location = new System.Drawing.Point(108, 15);
      this.butCancel.Name = "butCancel";
      this.butCancel.Size = new System.Drawing.Size(90, 23);
      this.butCancel.TabIndex = 7;
      this.butCancel.Text = "butCancel";
      this.butCancel.UseVisualStyleBackColor = true;
      // 
      // FormColumnsEdit
      // 
      this.AcceptButton = this.butOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.butCancel;
      this.ClientSize = new System.Drawing.Size(210, 50);
      this.Controls.Add(this.butOK);
      this.Controls.Add(this.butCancel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormColumnsEdit";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.ResumeLayout(false);

		}
		#endregion
	}
}
