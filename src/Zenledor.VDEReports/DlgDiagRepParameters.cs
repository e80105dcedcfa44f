/*
 * Edits a DiagRepFilterDO handed in by the caller. The constructor builds the controls, sets
 * localized texts, then copies the filter into them. OK writes the controls back into that same
 * object and sets ParametersChanged when a value that affects the report differs. Date changes
 * count only while the interval option is selected.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Zenledor.VDEFacade;

namespace Zenledor.VDEReports
{
    public partial class DlgDiagRepParameters : Form
    {
        #region Fields

        /// <summary>
        /// Shared with the caller, which sees every edit made on OK.
        /// </summary>
        readonly DiagRepFilterDO m_Filter;
        bool m_ParametersChanged = false;

        #endregion

        #region Constructors

        public DlgDiagRepParameters(DiagRepFilterDO filter)
        {
            InitializeComponent();
            m_Filter = filter;
            Localize();
            // Runs after InitializeComponent: setting the radio buttons fires
            // rdoTime_CheckedChanged, which enables or disables the pickers. Dates outside the
            // pickers' 1980–2500 range make the Value setters throw ArgumentOutOfRangeException.
            LoadFilter();
        }

        #endregion

        #region Properties

        public bool ParametersChanged
        {
            get { return m_ParametersChanged; }
        }

        #endregion

        #region Implementation

        private void Localize()
        {
            // Replaces the designer's fixed pattern with the current culture's short date and
            // short time patterns.
            dtPickFrom.CustomFormat = dtPickTo.CustomFormat = Application.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + Application.CurrentCulture.DateTimeFormat.ShortTimePattern;
            this.butOK.DialogResult = DialogResult.OK;
            this.butCancel.DialogResult = DialogResult.Cancel;
            this.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_CAPTION");
            this.groTimeInterval.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_TIMEINTERVAL");
            this.groDataAlert.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_DATACONSTRAINTS");
            this.rdoLast24Hours.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_LAST24HOURS");
            this.rdoLastDataInterval.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_DATAINTERVAL");
            this.cbMachines.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_ONLYALARM");
            this.butOK.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_OK");
            this.butCancel.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_CANCEL");
        }

        private void LoadFilter()
        {
            if (m_Filter.Last24Hours)
                rdoLast24Hours.Checked = true;
            else
                rdoLastDataInterval.Checked = true;

            dtPickFrom.Value = m_Filter.DateTimeFrom;
            dtPickTo.Value = m_Filter.DateTimeTo;
            cbMachines.Checked = m_Filter.OnlyActualSetpoint;
        }

        private void rdoTime_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share this handler, so the pickers and the dash are enabled only
            // in interval mode.
            lblIntervalSplit.Enabled = dtPickFrom.Enabled = dtPickTo.Enabled = rdoLastDataInterval.Checked;
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            if (m_Filter.Last24Hours != rdoLast24Hours.Checked)
                m_ParametersChanged = true;
            // Stored first, because the date checks below read this new value.
            m_Filter.Last24Hours = rdoLast24Hours.Checked;

            // The stored date is the rounded value, so the next comparison uses the same rounded
            // time. Dates are saved even when unused.
            DateTime tmpDate = DateTimeExtensions.Round(dtPickFrom.Value, 60, DateTimeExtensions.Direction.Floor);
            if (tmpDate != m_Filter.DateTimeFrom && !m_Filter.Last24Hours)
                m_ParametersChanged = true;
            m_Filter.DateTimeFrom = tmpDate;

            tmpDate = DateTimeExtensions.Round(dtPickTo.Value, 60, DateTimeExtensions.Direction.Floor);
            if (tmpDate != m_Filter.DateTimeTo && !m_Filter.Last24Hours)
                m_ParametersChanged = true;
            m_Filter.DateTimeTo = tmpDate;

            if (m_Filter.OnlyActualSetpoint != cbMachines.Checked)
                m_ParametersChanged = true;
            m_Filter.OnlyActualSetpoint = cbMachines.Checked;

            // Closes the dialog with OK.
            DialogResult = DialogResult.OK;
        }
        #endregion
    }
}
