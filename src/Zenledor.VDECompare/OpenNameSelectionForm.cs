using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDECompare
{
	/// <summary>
	/// Dialog of a compare window's "Open" command: lists the names of the stored sets and returns
	/// the one picked (SetName). OK is enabled only while a name is selected; a double click picks
	/// and closes.
	/// </summary>
	public class OpenNameSelectionForm : Form
	{
		static private string m_txtTitle;
		static private string m_txtPrompt;
		static private string m_txtOK;
		static private string m_txtCancel;

		private readonly Label m_lblPrompt;
		private readonly ListBox m_lstNames;
		private readonly Button m_btnOK;
		private readonly Button m_btnCancel;

		/// <param name="names">Names of the stored sets; null shows an empty list.</param>
		public OpenNameSelectionForm(StringCollection names)
		{
			m_lblPrompt = new Label();
			m_lstNames = new ListBox();
			m_btnOK = new Button();
			m_btnCancel = new Button();
			SuspendLayout();

			m_lblPrompt.Location = new Point(12, 9);
			m_lblPrompt.Size = new Size(296, 18);
			m_lblPrompt.Text = m_txtPrompt;

			m_lstNames.Location = new Point(12, 30);
			m_lstNames.Size = new Size(296, 186);
			m_lstNames.Sorted = true;
			if (names != null)
			{
				foreach (string name in names)
					m_lstNames.Items.Add(name);
			}
			m_lstNames.SelectedIndexChanged += new EventHandler(lstNames_SelectedIndexChanged);
			m_lstNames.DoubleClick += new EventHandler(lstNames_DoubleClick);

			m_btnOK.Location = new Point(152, 226);
			m_btnOK.Size = new Size(75, 23);
			m_btnOK.Text = m_txtOK;
			m_btnOK.DialogResult = DialogResult.OK;
			m_btnOK.Enabled = false;

			m_btnCancel.Location = new Point(233, 226);
			m_btnCancel.Size = new Size(75, 23);
			m_btnCancel.Text = m_txtCancel;
			m_btnCancel.DialogResult = DialogResult.Cancel;

			ClientSize = new Size(320, 261);
			Controls.Add(m_lblPrompt);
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
			Name = "OpenNameSelectionForm";
			ResumeLayout(false);
		}

		/// <summary>
		/// The selected set name; null while nothing is selected.
		/// </summary>
		public string SetName
		{
			get { return m_lstNames.SelectedItem as string; }
		}

		/// <summary>
		/// Loads the texts of the dialog for the given kind of compare window.
		/// </summary>
		static public void LoadLocalizationData(enCompareWindowsType type)
		{
			m_txtTitle	= ResourceLoaderStr.GetString("dlgOpenSetTitle" + type.ToString());
			m_txtPrompt	= ResourceLoaderStr.GetString("txtOpenSetPrompt" + type.ToString());
			m_txtOK		= ResourceLoaderStr.GetString("btnOKText");
			m_txtCancel	= ResourceLoaderStr.GetString("btnCancelText");
		}

		private void lstNames_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_btnOK.Enabled = m_lstNames.SelectedIndex >= 0;
		}

		private void lstNames_DoubleClick(object sender, EventArgs e)
		{
			if (m_lstNames.SelectedIndex >= 0)
			{
				DialogResult = DialogResult.OK;
			}
		}
	}
}
