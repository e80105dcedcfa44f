using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDECompare
{
	/// <summary>
	/// Warning shown before a set is saved when some of its items cannot be stored with it (they
	/// do not come from the database): OK saves the others, Cancel stops. The check box asks not
	/// to warn again for this set (IsSkipWarning).
	/// </summary>
	public class SaveSignalsWarningForm : Form
	{
		static private string m_txtTitle;
		static private string m_txtWarning;
		static private string m_txtSkipWarning;
		static private string m_txtOK;
		static private string m_txtCancel;

		private readonly Label m_lblWarning;
		private readonly CheckBox m_chkSkipWarning;
		private readonly Button m_btnOK;
		private readonly Button m_btnCancel;

		public SaveSignalsWarningForm()
		{
			m_lblWarning = new Label();
			m_chkSkipWarning = new CheckBox();
			m_btnOK = new Button();
			m_btnCancel = new Button();
			SuspendLayout();

			m_lblWarning.Location = new Point(12, 9);
			m_lblWarning.Size = new Size(336, 60);
			m_lblWarning.Text = m_txtWarning;

			m_chkSkipWarning.Location = new Point(12, 72);
			m_chkSkipWarning.Size = new Size(336, 20);
			m_chkSkipWarning.Text = m_txtSkipWarning;

			m_btnOK.Location = new Point(192, 102);
			m_btnOK.Size = new Size(75, 23);
			m_btnOK.Text = m_txtOK;
			m_btnOK.DialogResult = DialogResult.OK;

			m_btnCancel.Location = new Point(273, 102);
			m_btnCancel.Size = new Size(75, 23);
			m_btnCancel.Text = m_txtCancel;
			m_btnCancel.DialogResult = DialogResult.Cancel;

			ClientSize = new Size(360, 137);
			Controls.Add(m_lblWarning);
			Controls.Add(m_chkSkipWarning);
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
			Name = "SaveSignalsWarningForm";
			ResumeLayout(false);
		}

		/// <summary>
		/// True when the user asked not to be warned again.
		/// </summary>
		public bool IsSkipWarning
		{
			get { return m_chkSkipWarning.Checked; }
		}

		/// <summary>
		/// Loads the texts of the dialog for the given kind of compare window.
		/// </summary>
		static public void LoadLocalizationData(enCompareWindowsType type)
		{
			m_txtTitle			= ResourceLoaderStr.GetString("dlgSaveWarningTitle" + type.ToString());
			m_txtWarning		= ResourceLoaderStr.GetString("txtSaveWarning" + type.ToString());
			m_txtSkipWarning	= ResourceLoaderStr.GetString("chkSkipSaveWarning" + type.ToString());
			m_txtOK				= ResourceLoaderStr.GetString("btnOKText");
			m_txtCancel			= ResourceLoaderStr.GetString("btnCancelText");
		}
	}
}
