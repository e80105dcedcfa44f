using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDECompare
{
	/// <summary>
	/// Dialog of a compare window's "Save"/"Save as" commands: the name to store the set under
	/// (SetName), typed or picked from the names already stored, starting with the set's current
	/// name. OK is enabled only while the name is not blank; the name is returned trimmed.
	/// </summary>
	public class SaveNameSelectionForm : Form
	{
		static private string m_txtTitle;
		static private string m_txtPrompt;
		static private string m_txtOK;
		static private string m_txtCancel;

		private readonly Label m_lblPrompt;
		private readonly TextBox m_txtName;
		private readonly ListBox m_lstNames;
		private readonly Button m_btnOK;
		private readonly Button m_btnCancel;

		/// <param name="names">Names of the stored sets; null shows an empty list.</param>
		/// <param name="currentName">Name the text box starts with.</param>
		public SaveNameSelectionForm(StringCollection names, string currentName)
		{
			m_lblPrompt = new Label();
			m_txtName = new TextBox();
			m_lstNames = new ListBox();
			m_btnOK = new Button();
			m_btnCancel = new Button();
			SuspendLayout();

			m_lblPrompt.Location = new Point(12, 9);
			m_lblPrompt.Size = new Size(296, 18);
			m_lblPrompt.Text = m_txtPrompt;

			m_txtName.Location = new Point(12, 30);
			m_txtName.Size = new Size(296, 20);
			m_txtName.TextChanged += new EventHandler(txtName_TextChanged);

			m_lstNames.Location = new Point(12, 56);
			m_lstNames.Size = new Size(296, 160);
			m_lstNames.Sorted = true;
			if (names != null)
			{
				foreach (string name in names)
					m_lstNames.Items.Add(name);
			}
			m_lstNames.SelectedIndexChanged += new EventHandler(lstNames_SelectedIndexChanged);

			m_btnOK.Location = new Point(152, 226);
			m_btnOK.Size = new Size(75, 23);
			m_btnOK.Text = m_txtOK;
			m_btnOK.DialogResult = DialogResult.OK;

			m_btnCancel.Location = new Point(233, 226);
			m_btnCancel.Size = new Size(75, 23);
			m_btnCancel.Text = m_txtCancel;
			m_btnCancel.DialogResult = DialogResult.Cancel;

			ClientSize = new Size(320, 261);
			Controls.Add(m_lblPrompt);
			Controls.Add(m_txtName);
			Controls.Add(m_lstNames);
			Controls.Add(m_btnOK);
			Controls.Add(m_btnCancel);
			AcceptButton = m_btnOK;
			CancelButton = m_btnCancel;
			Text = m_txtTitle;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = "SaveNameSelectionForm";

			m_txtName.Text = currentName;
			m_btnOK.Enabled = SetName.Length > 0;
			ResumeLayout(false);
		}

		/// <summary>
		/// The name typed, without leading and trailing blanks.
		/// </summary>
		public string SetName
		{
			get { return m_txtName.Text.Trim(); }
		}

		/// <summary>
		/// Loads the texts of the dialog for the given kind of compare window.
		/// </summary>
		static public void LoadLocalizationData(enCompareWindowsType type)
		{
			m_txtTitle	= ResourceLoaderStr.GetString("dlgSaveSetTitle" + type.ToString());
			m_txtPrompt	= ResourceLoaderStr.GetString("txtSaveSetPrompt" + type.ToString());
			m_txtOK		= ResourceLoaderStr.GetString("btnOKText");
			m_txtCancel	= ResourceLoaderStr.GetString("btnCancelText");
		}

		private void txtName_TextChanged(object sender, EventArgs e)
		{
			m_btnOK.Enabled = SetName.Length > 0;
		}

		private void lstNames_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_lstNames.SelectedIndex >= 0)
			{
				m_txtName.Text = (string)m_lstNames.SelectedItem;
			}
		}
	}
}
