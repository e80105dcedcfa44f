using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDECompare
{
	/// <summary>
	/// Dialog of a compare window's "Remove" command: the stored sets are listed with check boxes,
	/// and the checked ones (NamesToRemove) are returned once the removal is confirmed in
	/// RemoveSetsWarningForm. OK is enabled only while at least one name is checked.
	/// </summary>
	public class RemoveNamesSelectionForm : Form
	{
		static private string m_txtTitle;
		static private string m_txtPrompt;
		static private string m_txtOK;
		static private string m_txtCancel;

		private readonly Label m_lblPrompt;
		private readonly CheckedListBox m_lstNames;
		private readonly Button m_btnOK;
		private readonly Button m_btnCancel;

		/// <param name="names">Names of the stored sets; null shows an empty list.</param>
		public RemoveNamesSelectionForm(StringCollection names)
		{
			m_lblPrompt = new Label();
			m_lstNames = new CheckedListBox();
			m_btnOK = new Button();
			m_btnCancel = new Button();
			SuspendLayout();

			m_lblPrompt.Location = new Point(12, 9);
			m_lblPrompt.Size = new Size(296, 18);
			m_lblPrompt.Text = m_txtPrompt;

			m_lstNames.Location = new Point(12, 30);
			m_lstNames.Size = new Size(296, 186);
			m_lstNames.Sorted = true;
			m_lstNames.CheckOnClick = true;
			if (names != null)
			{
				foreach (string name in names)
					m_lstNames.Items.Add(name);
			}
			m_lstNames.ItemCheck += new ItemCheckEventHandler(lstNames_ItemCheck);

			m_btnOK.Location = new Point(152, 226);
			m_btnOK.Size = new Size(75, 23);
			m_btnOK.Text = m_txtOK;
			m_btnOK.Enabled = false;
			m_btnOK.Click += new EventHandler(btnOK_Click);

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
			Name = "RemoveNamesSelectionForm";
			ResumeLayout(false);
		}

		/// <summary>
		/// The checked set names.
		/// </summary>
		public StringCollection NamesToRemove
		{
			get
			{
				StringCollection names = new StringCollection();
				foreach (object item in m_lstNames.CheckedItems)
					names.Add((string)item);
				return names;
			}
		}

		/// <summary>
		/// Loads the texts of the dialog for the given kind of compare window.
		/// </summary>
		static public void LoadLocalizationData(enCompareWindowsType type)
		{
			m_txtTitle	= ResourceLoaderStr.GetString("dlgRemoveSetsTitle" + type.ToString());
			m_txtPrompt	= ResourceLoaderStr.GetString("txtRemoveSetsPrompt" + type.ToString());
			m_txtOK		= ResourceLoaderStr.GetString("btnOKText");
			m_txtCancel	= ResourceLoaderStr.GetString("btnCancelText");
		}

		private void lstNames_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// ItemCheck is raised before the item's state changes, so the new state is counted
			// from the event.
			int nChecked = m_lstNames.CheckedItems.Count + (e.NewValue == CheckState.Checked ? 1 : 0)
				- (e.CurrentValue == CheckState.Checked ? 1 : 0);
			m_btnOK.Enabled = nChecked > 0;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			using (RemoveSetsWarningForm form = new RemoveSetsWarningForm())
			{
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					DialogResult = DialogResult.OK;
				}
			}
		}
	}
}
