/*
 * Edits a FilterStatus in place. The constructor limits both date pickers to the date span of the
 * restrictions' event times, pulls the stored dates into that span, and sets the check box and
 * radio buttons from the stored fields. UpdateControlsState runs once after loading and then on
 * each check change, enabling the options only while the filter is on and each picker only while
 * its date option is chosen. Only butOK_Click writes back to the status.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDE
{
	///<summary>
	/// Sets the event log's date filter. Each side of the range is either open (from the first or
	/// to the last event) or a date within the span of the events; OK writes the choice back to
	/// the filter, Cancel leaves it as it was.
	///</summary>
	internal class FiltersDlg : Form
	{
		private readonly FilterStatus m_Status;

		private readonly CheckBox chkDateTimeFilter = new CheckBox();
		private readonly RadioButton rbStartFirst = new RadioButton();
		private readonly RadioButton rbStartDate = new RadioButton();
		private readonly DateTimePicker dtpStart = new DateTimePicker();
		private readonly RadioButton rbEndLast = new RadioButton();
		private readonly RadioButton rbEndDate = new RadioButton();
		private readonly DateTimePicker dtpEnd = new DateTimePicker();
		private readonly Button butOK = new Button();
		private readonly Button butCancel = new Button();

		public FiltersDlg(FilterStatus status, FilterRestrictions restrictions)
		{
			m_Status = status;
			InitializeComponent();

			dtpStart.MinDate = restrictions.MinEventTime.Date;
			dtpStart.MaxDate = restrictions.MaxEventTime.Date;
			dtpEnd.MinDate = restrictions.MinEventTime.Date;
			dtpEnd.MaxDate = restrictions.MaxEventTime.Date;
			// Clamped first because a DateTimePicker throws when Value falls outside
			// MinDate..MaxDate; a stored date after the last event, say, becomes the last event's
			// date.
			dtpStart.Value = Clamp(status.m_dtStart.Date, dtpStart.MinDate, dtpStart.MaxDate);
			dtpEnd.Value = Clamp(status.m_dtEnd.Date, dtpEnd.MinDate, dtpEnd.MaxDate);

			chkDateTimeFilter.Checked = status.m_bDateTimeFilter;
			// Any non-zero type counts as a date side; OK writes it back as 1.
			rbStartFirst.Checked = status.m_iStartTimeType == 0;
			rbStartDate.Checked = status.m_iStartTimeType != 0;
			rbEndLast.Checked = status.m_iEndTimeType == 0;
			rbEndDate.Checked = status.m_iEndTimeType != 0;
			// Called directly so the enabled states match the loaded values before the dialog is
			// shown.
			UpdateControlsState(this, EventArgs.Empty);
		}

		private static DateTime Clamp(DateTime value, DateTime min, DateTime max)
		{
			if (value < min)
				return min;
			if (value > max)
				return max;
			return value;
		}

		private void UpdateControlsState(object sender, EventArgs e)
		{
			bool on = chkDateTimeFilter.Checked;
			rbStartFirst.Enabled = on;
			rbStartDate.Enabled = on;
			dtpStart.Enabled = on && rbStartDate.Checked;
			rbEndLast.Enabled = on;
			rbEndDate.Enabled = on;
			dtpEnd.Enabled = on && rbEndDate.Checked;
		}

		private void butOK_Click(object sender, EventArgs e)
		{
			m_Status.m_bDateTimeFilter = chkDateTimeFilter.Checked;
			m_Status.m_iStartTimeType = rbStartDate.Checked ? 1 : 0;
			// Both dates are stored even for an open side, so the picker shows them again next
			// time.
			m_Status.m_dtStart = dtpStart.Value.Date;
			m_Status.m_iEndTimeType = rbEndDate.Checked ? 1 : 0;
			m_Status.m_dtEnd = dtpEnd.Value.Date;
		}

		private void InitializeComponent()
		{
			GroupBox grpStart = new GroupBox();
			GroupBox grpEnd = new GroupBox();
			SuspendLayout();

			chkDateTimeFilter.Location = new Point(12, 12);
			chkDateTimeFilter.Size = new Size(300, 20);
			chkDateTimeFilter.Text = ResourceLoaderStr.GetString("FiltersDlg_DateTimeFilter");
			chkDateTimeFilter.CheckedChanged += UpdateControlsState;

			grpStart.Location = new Point(12, 40);
			grpStart.Size = new Size(300, 76);
			grpStart.Text = ResourceLoaderStr.GetString("FiltersDlg_Start");
			rbStartFirst.Location = new Point(10, 18);
			rbStartFirst.Size = new Size(280, 20);
			rbStartFirst.Text = ResourceLoaderStr.GetString("FiltersDlg_StartFirst");
			rbStartDate.Location = new Point(10, 44);
			rbStartDate.Size = new Size(120, 20);
			rbStartDate.Text = ResourceLoaderStr.GetString("FiltersDlg_StartDate");
			rbStartDate.CheckedChanged += UpdateControlsState;
			dtpStart.Location = new Point(136, 44);
			dtpStart.Size = new Size(150, 20);
			dtpStart.Format = DateTimePickerFormat.Short;
			grpStart.Controls.AddRange(new Control[] { rbStartFirst, rbStartDate, dtpStart });

			grpEnd.Location = new Point(12, 124);
			grpEnd.Size = new Size(300, 76);
			grpEnd.Text = ResourceLoaderStr.GetString("FiltersDlg_End");
			rbEndLast.Location = new Point(10, 18);
			rbEndLast.Size = new Size(280, 20);
			rbEndLast.Text = ResourceLoaderStr.GetString("FiltersDlg_EndLast");
			rbEndDate.Location = new Point(10, 44);
			rbEndDate.Size = new Size(120, 20);
			rbEndDate.Text = ResourceLoaderStr.GetString("FiltersDlg_EndDate");
			rbEndDate.CheckedChanged += UpdateControlsState;
			dtpEnd.Location = new Point(136, 44);
			dtpEnd.Size = new Size(150, 20);
			dtpEnd.Format = DateTimePickerFormat.Short;
			grpEnd.Controls.AddRange(new Control[] { rbEndLast, rbEndDate, dtpEnd });

			butOK.Location = new Point(156, 212);
			butOK.Size = new Size(75, 23);
			butOK.Text = ResourceLoaderStr.GetString("butOKText");
			butOK.DialogResult = DialogResult.OK;
			butOK.Click += butOK_Click;
			butCancel.Location = new Point(237, 212);
			butCancel.Size = new Size(75, 23);
			butCancel.Text = ResourceLoaderStr.GetString("butCancelText");
			butCancel.DialogResult = DialogResult.Cancel;

			AcceptButton = butOK;
			CancelButton = butCancel;
			ClientSize = new Size(324, 247);
			Controls.AddRange(new Control[] { chkDateTimeFilter, grpStart, grpEnd, butOK, butCancel });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = ResourceLoaderStr.GetString("FiltersDlg_Caption");
			ResumeLayout(false);
		}
	}
}
