/*
 * Builds a fixed-size confirmation box with a warning label and OK and Cancel buttons whose
 * DialogResult values close the dialog without any handler. The constructor copies its texts from
 * the static fields, so LoadLocalizationData must run before it; forms created earlier keep their
 * old texts.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDECompare
{
	/// <summary>
	/// Asks to confirm the removal of the stored sets chosen in RemoveNamesSelectionForm: OK
	/// removes them, Cancel keeps them.
	/// </summary>
	public class RemoveSetsWarningForm : Form
	{
		/// <summary>
		/// Shared by every instance; the last LoadLocalizationData call decides the texts of the
		/// next dialog built.
		/// </summary>
		static private string m_txtTitle;
		static private string m_txtWarning;
		static private string m_txtOK;
		static private string m_txtCancel;

		private readonly Label m_lblWarning;
		private readonly Button m_btnOK;
		private readonly Button m_btnCancel;

		public RemoveSetsWarningForm()
		{
			m_lblWarning = new Label();
			m_btnOK = new Button();
			m_btnCancel = new Button();
			SuspendLayout();

			m_lblWarning.Location = new Point(12, 9);
			m_lblWarning.Size = new Size(336, 60);
			m_lblWarning.Text = m_txtWarning;

			// Right-aligned pair: 192 + 75 = 267, a 6 pixel gap to 273, and 273 + 75 = 348 leaves
			// 12 pixels to the 360 wide client area, the same as the label's left margin.
			m_btnOK.Location = new Point(192, 78);
			m_btnOK.Size = new Size(75, 23);
			m_btnOK.Text = m_txtOK;
			m_btnOK.DialogResult = DialogResult.OK;

			m_btnCancel.Location = new Point(273, 78);
			m_btnCancel.Size = new Size(75, 23);
			m_btnCancel.Text = m_txtCancel;
			m_btnCancel.DialogResult = DialogResult.Cancel;

			ClientSize = new Size(360, 113);
			Controls.Add(m_lblWarning);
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
			Name = "RemoveSetsWarningForm";
			ResumeLayout(false);
		}

		/// <summary>
		/// Loads the texts of the dialog for the given kind of compare window.
		/// </summary>
		static public void LoadLocalizationData(enCompareWindowsType type)
		{
			m_txtTitle		= ResourceLoaderStr.GetString("dlgRemoveSetsWarningTitle" + type.ToString());
			m_txtWarning	= ResourceLoaderStr.GetString("txtRemoveSetsWarning" + type.ToString());
			m_txtOK			= ResourceLoaderStr.GetString("btnOKText");
			m_txtCancel		= ResourceLoaderStr.GetString("btnCancelText");
		}
	}
}
