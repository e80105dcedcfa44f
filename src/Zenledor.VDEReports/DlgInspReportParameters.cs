/*
 * A modal WinForms dialog that shows an inspection-report filter object and, when OK is clicked,
 * writes the edited settings back into that same object. The constructor builds the controls,
 * fills the localized captions and the list of time units, binds the two interval combos only when
 * the filter is the extended type, and then copies the filter into the controls. Radio-button and
 * picker handlers keep the date pickers, the two combos and the OK button enabled to match the
 * chosen time interval and the From/To order. The time-value combo's key and focus handlers limit
 * it to integers and add any new integer to the sorted list the combo is bound to. butOK_Click
 * compares each control with the filter, assigns the new values and sets FilterWasChanged on any
 * difference, while Cancel writes nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;

using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDEReports
{
    public class DlgInspReportParameters : Form
    {
        /// <summary>
        /// The caller's filter object. It must be a class, since the constructor applies an 'as'
        /// cast to it, so butOK_Click changes the caller's instance directly and no copy is
        /// returned.
        /// </summary>
        private readonly InspRep_FilterDO m_filter;
        /// <summary>
        /// Backing list of comboTimeValues. It is filled only for an extended filter, kept sorted
        /// and free of duplicates, and grows when the user types a new integer.
        /// </summary>
        private readonly List<int> m_TimeValues;
        /// <summary>
        /// One entry per TimePeriods value in enum order. It is the data source of comboTimeUnits.
        /// </summary>
        private readonly List<TimeRangeDescription> m_TimeRangeDescriptions;
        /// <summary>
        /// Set in KeyDown and read in KeyPress for the same keystroke, which lets KeyPress reject
        /// keys by their key code rather than by their character.
        /// </summary>
        private bool nonNumberEntered;

        public DlgInspReportParameters(InspRep_FilterDO filter)
        {
            m_filter = filter;
            InitializeComponent();
            // Only an initial capacity, the number of TimePeriods values. The list stays empty
            // until UpdateControlsFor adds the presets.
            m_TimeValues = new List<int>(Enum.GetValues(typeof(InspRep_FilterDO_Extended.TimePeriods)).Length);
            // Reuses that capacity because Localize adds exactly one description per TimePeriods
            // value.
            m_TimeRangeDescriptions = new List<TimeRangeDescription>(m_TimeValues.Capacity);
            this.Localize();
            // Must run after Localize, because the time-unit combo binds to
            // m_TimeRangeDescriptions, which Localize fills. A filter that is not
            // InspRep_FilterDO_Extended disables the interval-before-last-data option and leaves
            // both combos unbound.
            UpdateControlsFor(m_filter as InspRep_FilterDO_Extended);
            // LoadFilter checks radio buttons, and their CheckedChanged handlers set the enabled
            // state of the pickers and combos. So the combos must already be bound before this
            // call.
            this.LoadFilter();
        }

        /// <summary>
        /// Receives null for a plain filter. In that case m_TimeValues stays empty and neither
        /// combo gets a data source.
        /// </summary>
        private void UpdateControlsFor(InspRep_FilterDO_Extended filter)
        {
            rdoAllDataInIntervalBeforeLastData.Enabled = (filter != null);
            // The description label follows the radio button, so it looks greyed out whenever the
            // option cannot be used.
            lblPointDescription.Enabled = rdoAllDataInIntervalBeforeLastData.Enabled;
            if (filter == null)
                return;

            // Preset choices for the time value. A stored value that is not among them, such as 3,
            // is inserted and the list re-sorted, giving 1,2,3,4,6,8,12,30, so it can still be
            // selected.
            m_TimeValues.AddRange(new[] { 1, 2, 4, 6, 8, 12, 30 });
            if (!m_TimeValues.Contains(filter.TimeValue))
            {
                m_TimeValues.Add(filter.TimeValue);
                m_TimeValues.Sort();
            }

            // The list is bound directly, and SelectedItem is set after binding. The stored value
            // is always in the list at this point, so the selection succeeds.
            comboTimeValues.DataSource = m_TimeValues;
            comboTimeValues.SelectedItem = filter.TimeValue;

            // Selecting by SelectedValue works for any stored TimePeriod, because Localize adds an
            // entry for every enum value, including those with no localized name.
            comboTimeUnits.DataSource = m_TimeRangeDescriptions;
            comboTimeUnits.DisplayMember = "LocalizedName";
            comboTimeUnits.ValueMember = "TimePeriod";
            comboTimeUnits.SelectedValue = filter.TimePeriod;

        }

        private void Localize()
        {
            // All three pickers use the current culture's short date and short time patterns. This
            // replaces the fixed format set at design time.
            this.dtPickFrom.CustomFormat = this.dtPickTo.CustomFormat = this.dtIncrementDate.CustomFormat =
                Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
                Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern;

            // The designer sets a DialogResult only on Cancel. Setting it on OK here makes the
            // form close with OK once butOK_Click has returned.
            this.butOK.DialogResult = DialogResult.OK;
            this.butCancel.DialogResult = DialogResult.Cancel;

            // Every caption and label is replaced with a resource string, so the design-time texts
            // in InitializeComponent are never shown at run time.
            this.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_CAPTION");
            groTimeInterval.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_TIMEINTERVAL");
            groDataComposition.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_DATACOMPOSITION");
            groDataAlert.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_DATAALERT");
            groPointsNaming.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_POINTSNAMING");
            rdoLastInspection.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_LASTINSP");
            rdoLastMachineData.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_LASTMACHDATA");
            rdoLastDataInterval.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_LASTDATAINTERVAL");
            chkVibroParams.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_VIBROPARAMS");
            chkMachineScheme.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_MACHSCHEME");
            chkRegimeParams.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_REGPARAMS");
            chkMonitorongFormulas.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_MONFORMULAS");
            rdoOnlyAlarmPoints.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_ONLYALARMPOINTS");
            rdoAllPoints.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_ALLPOINTS");
            rdoShortName.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_SHORTNAME");
            rdoFullName.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_FULLNAME");
            butOK.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_OK");
            butCancel.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_CANCEL");
            groIncrement.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_INCREMENT");
            rdoIncrementPrev.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_INCREMENTPREV");
            rdoIncrementBase.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_INCREMENTBASE");
            rdoIncrementDate.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_INCREMENTDATE");
            rdoIncrementNone.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_INCREMENTNONE");
            rdoAllDataInIntervalBeforeLastData.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_DATA_IN_INTERVAL");
            lblPointDescription.Text = ResourceLoaderStr.GetString("IDS_PARAMREPORT_DATA_IN_INTERVAL_DESCRIPTION");

            // The resource string holds entries of the form "name=number" separated by ';'. Each
            // number is an enum value of TimePeriods. Entries with no '=' or a non-integer number
            // are skipped, and for a repeated number only the first entry counts.
            Array timeRangeKeys = Enum.GetValues(typeof(InspRep_FilterDO_Extended.TimePeriods));
            // Parts after a second '=' are ignored, so "a=1=x" maps 1 to "a". The name keeps any
            // surrounding spaces, while int.TryParse allows spaces around the number.
            var namesParts = ResourceLoaderStr.GetString("IDS_PARAMREPORT_TIME_INTERVAL_NAMES").Split(';');
            int partIndex = 0;
            string[] pair = null;
            // The key is the number parsed from the entry. For example "A=0;B=1;C=1" yields
            // {0:"A", 1:"B"}, because the later entry for 1 is skipped.
            var names = new Dictionary<int, string>(namesParts.Length);
            foreach (var namePart in namesParts)
            {
                pair = namePart.Split('=');
                if (pair.Length >= 2 && int.TryParse(pair[1], out partIndex) && !names.ContainsKey(partIndex))
                    names.Add(partIndex, pair[0]);
            }

            // Every enum value gets an entry in enum order. A value with no localized name is
            // shown as "#EnumName#", so a gap in the resources stays visible instead of dropping
            // the option.
            foreach (int timeRangeKey in timeRangeKeys)
            {
                if (names.ContainsKey(timeRangeKey))
                    m_TimeRangeDescriptions.Add(new TimeRangeDescription(
                                                    (InspRep_FilterDO_Extended.TimePeriods)timeRangeKey,
                                                    names[timeRangeKey]));
                else
                    m_TimeRangeDescriptions.Add(new TimeRangeDescription(
                                                    (InspRep_FilterDO_Extended.TimePeriods)timeRangeKey,
                                                    "#" + Enum.GetName(typeof(InspRep_FilterDO_Extended.TimePeriods),
                                                                       timeRangeKey) + "#"));
            }
        }

        /// <summary>
        /// Item bound to comboTimeUnits. DisplayMember and ValueMember refer to these property
        /// names as strings, so renaming a property breaks the binding without a compile error.
        /// </summary>
        private class TimeRangeDescription
        {
            /// <summary>
            /// Read only through data binding by the property names given in UpdateControlsFor. The
            /// private setters leave each item fixed after construction.
            /// </summary>
            public InspRep_FilterDO_Extended.TimePeriods TimePeriod { get; private set; }
            public string LocalizedName { get; private set; }

            public TimeRangeDescription(InspRep_FilterDO_Extended.TimePeriods timePeriodKey, string timePeriodName)
            {
                TimePeriod = timePeriodKey;
                LocalizedName = timePeriodName;
            }
        }

        private void LoadFilter()
        {
            // If the stored interval matches none of the four options, no radio button is checked.
            // On OK it is then saved as the enum default.
            InspRepTimeIntervalFilter tif = m_filter.TimeInterval;
            if (tif == InspRepTimeIntervalFilter.LastInspection)
                rdoLastInspection.Checked = true;
            else if (tif == InspRepTimeIntervalFilter.LastMachineData)
                rdoLastMachineData.Checked = true;
            else if (tif == InspRepTimeIntervalFilter.LastDataInterval)
                rdoLastDataInterval.Checked = true;
            else if (tif == InspRepTimeIntervalFilter.AllDataInIntervalBeforeLastDataTime)
                rdoAllDataInIntervalBeforeLastData.Checked = true;

            // Each assignment that changes a picker raises ValueChanged, which recomputes OK from
            // the From/To order whatever interval option is checked. Both values must lie within
            // the pickers' 1980–2500 range, because they are assigned without the check used for
            // IncrementDate below.
            dtPickFrom.Value = m_filter.TimeFrom;
            dtPickTo.Value = m_filter.TimeTo;

            // A bit-flag value, so the tests below use a mask and compare with the flag itself.
            InspRepParametersFilter paramsFilter = m_filter.ParametersFilter;
            // Each flag is tested on its own, so any combination loads. Boxes whose flag is absent
            // keep their designer state. The vibro box is checked and disabled at design time, so
            // it stays checked.
            if ((paramsFilter & InspRepParametersFilter.Vibro) == InspRepParametersFilter.Vibro)
                chkVibroParams.Checked = true;

            if ((paramsFilter & InspRepParametersFilter.System) == InspRepParametersFilter.System)
                chkMachineScheme.Checked = true;

            if ((paramsFilter & InspRepParametersFilter.Regime) == InspRepParametersFilter.Regime)
                chkRegimeParams.Checked = true;

            if ((paramsFilter & InspRepParametersFilter.Monitoring) == InspRepParametersFilter.Monitoring)
                chkMonitorongFormulas.Checked = true;

            // Any value other than OnlyWithAlarm shows as "all points", and any naming value other
            // than ShortName shows as full name. On OK these are written back as All or FullName.
            switch (m_filter.RegionsFilter)
            {
                case InspRepRegionsFilter.OnlyWithAlarm:
                    rdoOnlyAlarmPoints.Checked = true;
                    break;
                default:
                    rdoAllPoints.Checked = true;
                    break;
            }

            switch (m_filter.PointNamesFilter)
            {
                case InspRepPointNamesFilter.ShortName:
                    rdoShortName.Checked = true;
                    break;
                default:
                    rdoFullName.Checked = true;
                    break;
            }

            // An IncrementType with no matching case leaves all four increment options unchecked,
            // and butOK_Click then saves it as None. Each check raises
            // rdoIncrement_CheckedChanged, which enables the increment date picker only for Date.
            switch (m_filter.IncrementType)
            {
                case InspRepIncrementType.None:
                    rdoIncrementNone.Checked = true;
                    break;
                case InspRepIncrementType.Prev:
                    rdoIncrementPrev.Checked = true;
                    break;
                case InspRepIncrementType.Base:
                    rdoIncrementBase.Checked = true;
                    break;
                case InspRepIncrementType.Date:
                    rdoIncrementDate.Checked = true;
                    break;
            }
            // DateTimePicker cannot show dates before its MinDate (1980 here), so an unset or
            // early IncrementDate such as DateTime.MinValue is replaced by today. Assigning an
            // out-of-range value would throw.
            dtIncrementDate.Value = m_filter.IncrementDate >= dtIncrementDate.MinDate ? m_filter.IncrementDate : DateTime.Today;
        }

        /// <summary>
        /// Read after the dialog closes. It starts false, and butOK_Click is the only method that
        /// sets it, so a cancelled dialog leaves it false.
        /// </summary>
        public bool FilterWasChanged = false;
        /// <summary>
        /// Copies the controls back into the filter that was passed in and sets FilterWasChanged
        /// when any value differs. The button's DialogResult is OK, so the dialog closes after this
        /// handler runs.
        /// </summary>
        private void butOK_Click(object sender, EventArgs e)
        {
            // The enum's zero value. It is kept only when none of the four interval options is
            // checked.
            InspRepTimeIntervalFilter timeIntervalFilter = default(InspRepTimeIntervalFilter);
            if (rdoLastInspection.Checked)
                timeIntervalFilter = InspRepTimeIntervalFilter.LastInspection;
            else if (rdoLastMachineData.Checked)
                timeIntervalFilter = InspRepTimeIntervalFilter.LastMachineData;
            else if (rdoLastDataInterval.Checked)
                timeIntervalFilter = InspRepTimeIntervalFilter.LastDataInterval;
            else if (rdoAllDataInIntervalBeforeLastData.Checked)
            {
                timeIntervalFilter = InspRepTimeIntervalFilter.AllDataInIntervalBeforeLastDataTime;
                // This cast only succeeds for an extended filter. The radio button is disabled
                // otherwise, so it cannot be checked.
                var filterWithParameters = (InspRep_FilterDO_Extended)m_filter;
                // This assignment overwrites FilterWasChanged and does not OR into it. It is the
                // first write in this handler, and every later check only sets the flag to true.
                FilterWasChanged = !filterWithParameters.TimeValue.Equals(Convert.ToInt32(comboTimeValues.Text)) ||
                                   !filterWithParameters.TimePeriod.Equals((InspRep_FilterDO_Extended.TimePeriods) comboTimeUnits.SelectedValue);
                // The text is parsed again here. The Validating handler cancels focus changes when
                // the text is not an integer.
                filterWithParameters.TimeValue = Convert.ToInt32(comboTimeValues.Text);
                // SelectedValue holds the TimePeriod property because ValueMember is "TimePeriod".
                // The cast unboxes it back to the enum.
                filterWithParameters.TimePeriod = (InspRep_FilterDO_Extended.TimePeriods)comboTimeUnits.SelectedValue;
            }

            if (m_filter.TimeInterval != timeIntervalFilter)
            {
                FilterWasChanged = true;
                m_filter.TimeInterval = timeIntervalFilter;
            }
            // DateTime comparison uses ticks only, so two values that differ only in Kind count as
            // unchanged.
            if (m_filter.TimeFrom != dtPickFrom.Value)
            {
                FilterWasChanged = true;
                m_filter.TimeFrom = dtPickFrom.Value;
            }
            if (m_filter.TimeTo != dtPickTo.Value)
            {
                FilterWasChanged = true;
                m_filter.TimeTo = dtPickTo.Value;
            }

            // Starts from no flags, so any box left unchecked clears its flag in the filter.
            InspRepParametersFilter paramsFilter = 0;
            // chkVibroParams is disabled and checked at design time, so Vibro is part of every
            // saved value.
            if (chkVibroParams.Checked)
                paramsFilter |= InspRepParametersFilter.Vibro;
            if (chkMachineScheme.Checked)
                paramsFilter |= InspRepParametersFilter.System;
            if (chkRegimeParams.Checked)
                paramsFilter |= InspRepParametersFilter.Regime;
            if (chkMonitorongFormulas.Checked)
                paramsFilter |= InspRepParametersFilter.Monitoring;
            if (m_filter.ParametersFilter != paramsFilter)
            {
                FilterWasChanged = true;
                m_filter.ParametersFilter = paramsFilter;
            }

            // Only the alarm option maps to OnlyWithAlarm. An unchecked pair, or any other stored
            // value, is saved as All.
            InspRepRegionsFilter regF = rdoOnlyAlarmPoints.Checked ? InspRepRegionsFilter.OnlyWithAlarm : InspRepRegionsFilter.All;
            if( m_filter.RegionsFilter != regF)
            {
                FilterWasChanged = true;
                m_filter.RegionsFilter = regF;
            }

            // Likewise, anything other than the short-name option is saved as FullName.
            InspRepPointNamesFilter pointNamesFilter = rdoShortName.Checked ? InspRepPointNamesFilter.ShortName : InspRepPointNamesFilter.FullName;
            if (m_filter.PointNamesFilter != pointNamesFilter)
            {
                FilterWasChanged = true;
                m_filter.PointNamesFilter = pointNamesFilter;
            }

            // None is the starting value, so if no increment option is checked, None is saved.
            InspRepIncrementType incrementType = InspRepIncrementType.None;
            if (rdoIncrementPrev.Checked)
                incrementType = InspRepIncrementType.Prev;
            else if (rdoIncrementBase.Checked)
                incrementType = InspRepIncrementType.Base;
            else if (rdoIncrementDate.Checked)
                incrementType = InspRepIncrementType.Date;
            else if (rdoIncrementNone.Checked)
                incrementType = InspRepIncrementType.None;

            // The date is written back even when the increment type is not Date. It therefore
            // counts as a change in every mode.
            if (incrementType != m_filter.IncrementType || dtIncrementDate.Value != m_filter.IncrementDate)
                FilterWasChanged = true;

            // Both are assigned even when unchanged. IncrementDate is written before
            // IncrementType.
            m_filter.IncrementDate = dtIncrementDate.Value;
            m_filter.IncrementType = incrementType;
        }

        /// <summary>
        /// Shared by all four time-interval radio buttons. Unchecking a radio button also raises
        /// CheckedChanged, so this runs for the option being left as well as the one being chosen.
        /// </summary>
        private void UpdateIntervalDateTimePickersState()
        {
            butOK.Enabled = true;
            // Re-enables OK whenever the interval choice changes. The from/to check only
            // re-applies while the explicit interval option is selected.
            lblIntervalSplit.Enabled = dtPickFrom.Enabled = dtPickTo.Enabled = rdoLastDataInterval.Checked;
            // The combos follow the before-last-data option in the same way the pickers follow the
            // explicit interval option. For a plain filter that option is disabled, so the combos
            // stay disabled once any interval option has been checked.
            comboTimeValues.Enabled = comboTimeUnits.Enabled = rdoAllDataInIntervalBeforeLastData.Checked;
        }

        private void rdoLastDataInterval_CheckedChanged(object sender, EventArgs e)
        {
            UpdateIntervalDateTimePickersState();
            // Only on becoming checked. Switching away leaves OK enabled, as set in
            // UpdateIntervalDateTimePickersState, even when From is after To.
            if (rdoLastDataInterval.Checked)
                PickValueProcess();
        }

        private void rdoLastMachineData_CheckedChanged(object sender, EventArgs e)
        {
            UpdateIntervalDateTimePickersState();
        }

        private void rdoLastInspection_CheckedChanged(object sender, EventArgs e)
        {
            UpdateIntervalDateTimePickersState();
        }

        /// <summary>
        /// Also fires for the assignments in LoadFilter, not only for user edits.
        /// </summary>
        private void dtPickFrom_ValueChanged(object sender, EventArgs e)
        {
            PickValueProcess();
        }

        private void dtPickTo_ValueChanged(object sender, EventArgs e)
        {
            PickValueProcess();
        }

        /// <summary>
        /// OK is allowed only when From is not later than To. Equal values are accepted.
        /// </summary>
        private void PickValueProcess()
        {
            // For example, From 10:00 and To 09:59 disables OK, and any later change that puts To
            // at 10:00 or after re-enables it.
            butOK.Enabled =
                (dtPickFrom.Value <= dtPickTo.Value);
        }

        /// <summary>
        /// Shared handler for all four increment radio buttons. Only the Date option enables the
        /// picker.
        /// </summary>
        private void rdoIncrement_CheckedChanged(object sender, EventArgs e)
        {
           dtIncrementDate.Enabled = rdoIncrementDate.Checked;
        }

        private void rdoAllDataInIntervalBeforeLastData_CheckedChanged(object sender, EventArgs e)
        {
            UpdateIntervalDateTimePickersState();
        }

        /// <summary>
        /// Validating runs after Leave. By the time this check runs, Leave has already added any
        /// valid new integer to the list.
        /// </summary>
        private void comboTimeValues_Validating(object sender, CancelEventArgs e)
        {
            var cbx = sender as ComboBox;
            int value;
            // Cancelling keeps focus in the combo until the text parses as an integer.
            if (!int.TryParse(cbx.Text, out value))
            {
                // Shows the localized message as an error mark next to the combo until a later
                // valid check or a list pick clears it.
                errorProvider1.SetError(cbx, ResourceLoaderStr.GetString("IDS_PARAMREPORT_NOT_VALID_VALUE"));
                e.Cancel = true;
            }
            else
                errorProvider1.SetError(cbx, "");
        }

        private void comboTimeValues_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyDown runs before KeyPress and flags any key that is not a digit or Backspace. The
            // character is then swallowed here.
            if (nonNumberEntered == true) e.Handled = true;
            // For example, with text "12", typing 5 passes both checks and the text becomes "125",
            // while typing "a" is flagged by KeyDown and swallowed above.
            if (!e.Handled)
            {
                int value;
                // This tests the text as it was before the key press. So a keystroke is also
                // rejected when the current text is not yet a valid integer.
                e.Handled = !int.TryParse(((ComboBox)sender).Text, out value);
            }
        }

        private void comboTimeValues_KeyDown(object sender, KeyEventArgs e)
        {
            nonNumberEntered = false;
            // Both the top-row digits and the numeric keypad digits count as numbers.
            if ((e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9) && (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9))
            {
                if (e.KeyCode != Keys.Back)
                    nonNumberEntered = true;
            }
        }

        /// <summary>
        /// Picking an item from the list always yields an integer, so any error mark left by
        /// Validating is removed.
        /// </summary>
        private void comboTimeValues_SelectedValueChanged(object sender, EventArgs e)
        {
            errorProvider1.SetError(sender as Control, "");
        }

        /// <summary>
        /// Leave fires before Validating, so a typed integer is added to the list before it is
        /// validated.
        /// </summary>
        private void comboTimeValues_Leave(object sender, EventArgs e)
        {
                var cbx = sender as ComboBox;       
                int value;
            // If parsing fails, nothing is added. Validating then keeps focus here while the
            // text is invalid.
            if (!int.TryParse(cbx.Text, out value))
                return;
            // For example, typing 5 turns the presets into 1,2,4,5,6,8,12,30 with 5 selected. A
            // value already in the list changes nothing. TryParse also accepts 0 and negative
            // numbers, so these are added in sorted position as well.
            if (!m_TimeValues.Contains(value))
                {
                    cbx.SuspendLayout();
                    // The data source is detached before the list changes, because a List<T>
                    // raises no change notifications. Rebinding makes the combo show the added
                    // value in sorted position.
                    cbx.DataSource = null;
                    m_TimeValues.Add(value);
                    m_TimeValues.Sort();
                    cbx.DataSource = m_TimeValues;
                    // Rebinding moves the selection to the first item, so the typed value has to
                    // be selected again.
                    cbx.SelectedItem = value;
                    cbx.ResumeLayout();
                }
        }

        /// <summary>
        /// The designer leaves this combo in its default editable style, so this handler is what
        /// keeps free text out of the edit box.
        /// </summary>
        private void comboTimeUnits_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Typing is blocked, so the unit can only be picked from the list.
            e.Handled = true;
        }

        /// <summary>
        /// Owns errorProvider1, which InitializeComponent creates with this container, so disposing
        /// the form disposes it.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Disposes the components container only on an explicit Dispose and not during
        /// finalization, then lets the base Form release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates and lays out the controls and attaches every event handler above. Renaming a
        /// handler means changing its wiring here. The custom date format and captions set here are
        /// replaced in Localize.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.rdoLastInspection = new System.Windows.Forms.RadioButton();
            this.rdoLastMachineData = new System.Windows.Forms.RadioButton();
            this.rdoLastDataInterval = new System.Windows.Forms.RadioButton();
            this.groTimeInterval = new System.Windows.Forms.GroupBox();
            this.lblPointDescription = new System.Windows.Forms.Label();
            this.comboTimeUnits = new System.Windows.Forms.ComboBox();
            this.comboTimeValues = new System.Windows.Forms.ComboBox();
            this.rdoAllDataInIntervalBeforeLastData = new System.Windows.Forms.RadioButton();
            this.dtPickTo = new System.Windows.Forms.DateTimePicker();
            this.dtPickFrom = new System.Windows.Forms.DateTimePicker();
            this.lblIntervalSplit = new System.Windows.Forms.Label();
            this.groDataComposition = new System.Windows.Forms.GroupBox();
            this.chkMonitorongFormulas = new System.Windows.Forms.CheckBox();
            this.chkRegimeParams = new System.Windows.Forms.CheckBox();
            this.chkMachineScheme = new System.Windows.Forms.CheckBox();
            this.chkVibroParams = new System.Windows.Forms.CheckBox();
            this.groDataAlert = new System.Windows.Forms.GroupBox();
            this.rdoAllPoints = new System.Windows.Forms.RadioButton();
            this.rdoOnlyAlarmPoints = new System.Windows.Forms.RadioButton();
            this.groPointsNaming = new System.Windows.Forms.GroupBox();
            this.rdoFullName = new System.Windows.Forms.RadioButton();
            this.rdoShortName = new System.Windows.Forms.RadioButton();
            this.butOK = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.dtIncrementDate = new System.Windows.Forms.DateTimePicker();
            this.groIncrement = new System.Windows.Forms.GroupBox();
            this.rdoIncrementPrev = new System.Windows.Forms.RadioButton();
            this.rdoIncrementDate = new System.Windows.Forms.RadioButton();
            this.rdoIncrementBase = new System.Windows.Forms.RadioButton();
            this.rdoIncrementNone = new System.Windows.Forms.RadioButton();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.groTimeInterval.SuspendLayout();
            this.groDataComposition.SuspendLayout();
            this.groDataAlert.SuspendLayout();
            this.groPointsNaming.SuspendLayout();
            this.groIncrement.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // rdoLastInspection
            // 
            this.rdoLastInspection.AutoSize = true;
            this.rdoLastInspection.Location = new System.Drawing.Point(16, 19);
            this.rdoLastInspection.Name = "rdoLastInspection";
            this.rdoLastInspection.Size = new System.Drawing.Size(160, 17);
            this.rdoLastInspection.TabIndex = 0;
            this.rdoLastInspection.TabStop = true;
            this.rdoLastInspection.Text = "Machine last inspection data";
            this.rdoLastInspection.UseVisualStyleBackColor = true;
            this.rdoLastInspection.CheckedChanged += new System.EventHandler(this.rdoLastInspection_CheckedChanged);
            // 
            // rdoLastMachineData
            // 
            this.rdoLastMachineData.AutoSize = true;
            this.rdoLastMachineData.Location = new System.Drawing.Point(16, 43);
            this.rdoLastMachineData.Name = "rdoLastMachineData";
            this.rdoLastMachineData.Size = new System.Drawing.Size(113, 17);
            this.rdoLastMachineData.TabIndex = 1;
            this.rdoLastMachineData.TabStop = true;
            this.rdoLastMachineData.Text = "Machine Last data";
            this.rdoLastMachineData.UseVisualStyleBackColor = true;
            this.rdoLastMachineData.CheckedChanged += new System.EventHandler(this.rdoLastMachineData_CheckedChanged);
            // 
            // rdoLastDataInterval
            // 
            this.rdoLastDataInterval.AutoSize = true;
            this.rdoLastDataInterval.Location = new System.Drawing.Point(16, 66);
            this.rdoLastDataInterval.Name = "rdoLastDataInterval";
            this.rdoLastDataInterval.Size = new System.Drawing.Size(103, 17);
            this.rdoLastDataInterval.TabIndex = 2;
            this.rdoLastDataInterval.TabStop = true;
            this.rdoLastDataInterval.Text = "Interval last data";
            this.rdoLastDataInterval.UseVisualStyleBackColor = true;
            this.rdoLastDataInterval.CheckedChanged += new System.EventHandler(this.rdoLastDataInterval_CheckedChanged);
            // 
            // groTimeInterval
            // 
            this.groTimeInterval.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groTimeInterval.Controls.Add(this.lblPointDescription);
            this.groTimeInterval.Controls.Add(this.comboTimeUnits);
            this.groTimeInterval.Controls.Add(this.comboTimeValues);
            this.groTimeInterval.Controls.Add(this.rdoAllDataInIntervalBeforeLastData);
            this.groTimeInterval.Controls.Add(this.dtPickTo);
            this.groTimeInterval.Controls.Add(this.dtPickFrom);
            this.groTimeInterval.Controls.Add(this.lblIntervalSplit);
            this.groTimeInterval.Controls.Add(this.rdoLastDataInterval);
            this.groTimeInterval.Controls.Add(this.rdoLastMachineData);
            this.groTimeInterval.Controls.Add(this.rdoLastInspection);
            this.groTimeInterval.Location = new System.Drawing.Point(11, 9);
            this.groTimeInterval.Name = "groTimeInterval";
            this.groTimeInterval.Size = new System.Drawing.Size(311, 155);
            this.groTimeInterval.TabIndex = 3;
            this.groTimeInterval.TabStop = false;
            this.groTimeInterval.Text = "Time Interval";
            // 
            // lblPointDescription
            // 
            this.lblPointDescription.AutoSize = true;
            this.lblPointDescription.Location = new System.Drawing.Point(33, 136);
            this.lblPointDescription.Name = "lblPointDescription";
            this.lblPointDescription.Size = new System.Drawing.Size(223, 13);
            this.lblPointDescription.TabIndex = 9;
            this.lblPointDescription.Text = "before most recent time of machine inspection";
            // 
            // comboTimeUnits
            // 
            this.comboTimeUnits.Location = new System.Drawing.Point(213, 112);
            this.comboTimeUnits.Name = "comboTimeUnits";
            this.comboTimeUnits.Size = new System.Drawing.Size(92, 21);
            this.comboTimeUnits.TabIndex = 8;
            this.comboTimeUnits.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboTimeUnits_KeyPress);
            // 
            // comboTimeValues
            // 
            this.comboTimeValues.Location = new System.Drawing.Point(161, 112);
            this.comboTimeValues.Name = "comboTimeValues";
            this.comboTimeValues.Size = new System.Drawing.Size(47, 21);
            this.comboTimeValues.TabIndex = 8;
            this.comboTimeValues.Validating += new System.ComponentModel.CancelEventHandler(this.comboTimeValues_Validating);
            this.comboTimeValues.Leave += new System.EventHandler(this.comboTimeValues_Leave);
            this.comboTimeValues.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboTimeValues_KeyPress);
            this.comboTimeValues.SelectedValueChanged += new System.EventHandler(this.comboTimeValues_SelectedValueChanged);
            this.comboTimeValues.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboTimeValues_KeyDown);
            // 
            // rdoAllDataInIntervalBeforeLastData
            // 
            this.rdoAllDataInIntervalBeforeLastData.AutoSize = true;
            this.rdoAllDataInIntervalBeforeLastData.Location = new System.Drawing.Point(16, 113);
            this.rdoAllDataInIntervalBeforeLastData.Name = "rdoAllDataInIntervalBeforeLastData";
            this.rdoAllDataInIntervalBeforeLastData.Size = new System.Drawing.Size(146, 17);
            this.rdoAllDataInIntervalBeforeLastData.TabIndex = 7;
            this.rdoAllDataInIntervalBeforeLastData.TabStop = true;
            this.rdoAllDataInIntervalBeforeLastData.Text = "Данные в интервале за";
            this.rdoAllDataInIntervalBeforeLastData.UseVisualStyleBackColor = true;
            this.rdoAllDataInIntervalBeforeLastData.CheckedChanged += new System.EventHandler(this.rdoAllDataInIntervalBeforeLastData_CheckedChanged);
            // 
            // dtPickTo
            // 
            this.dtPickTo.CustomFormat = "dd.MM.yyyy HH:MM";
            this.dtPickTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtPickTo.Location = new System.Drawing.Point(177, 85);
            this.dtPickTo.MaxDate = new System.DateTime(2500, 1, 1, 0, 0, 0, 0);
            this.dtPickTo.MinDate = new System.DateTime(1980, 1, 1, 0, 0, 0, 0);
            this.dtPickTo.Name = "dtPickTo";
            this.dtPickTo.Size = new System.Drawing.Size(128, 20);
            this.dtPickTo.TabIndex = 6;
            this.dtPickTo.ValueChanged += new System.EventHandler(this.dtPickTo_ValueChanged);
            // 
            // dtPickFrom
            // 
            this.dtPickFrom.CustomFormat = "dd.MM.yyyy HH:MM";
            this.dtPickFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtPickFrom.Location = new System.Drawing.Point(32, 86);
            this.dtPickFrom.MaxDate = new System.DateTime(2500, 1, 1, 0, 0, 0, 0);
            this.dtPickFrom.MinDate = new System.DateTime(1980, 1, 1, 0, 0, 0, 0);
            this.dtPickFrom.Name = "dtPickFrom";
            this.dtPickFrom.Size = new System.Drawing.Size(128, 20);
            this.dtPickFrom.TabIndex = 5;
            this.dtPickFrom.Value = new System.DateTime(2008, 11, 6, 0, 0, 0, 0);
            this.dtPickFrom.ValueChanged += new System.EventHandler(this.dtPickFrom_ValueChanged);
            // 
            // lblIntervalSplit
            // 
            this.lblIntervalSplit.AutoSize = true;
            this.lblIntervalSplit.Location = new System.Drawing.Point(162, 89);
            this.lblIntervalSplit.Name = "lblIntervalSplit";
            this.lblIntervalSplit.Size = new System.Drawing.Size(12, 13);
            this.lblIntervalSplit.TabIndex = 4;
            this.lblIntervalSplit.Text = "–";
            // 
            // groDataComposition
            // 
            this.groDataComposition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groDataComposition.Controls.Add(this.chkMonitorongFormulas);
            this.groDataComposition.Controls.Add(this.chkRegimeParams);
            this.groDataComposition.Controls.Add(this.chkMachineScheme);
            this.groDataComposition.Controls.Add(this.chkVibroParams);
            this.groDataComposition.Location = new System.Drawing.Point(328, 9);
            this.groDataComposition.Name = "groDataComposition";
            this.groDataComposition.Size = new System.Drawing.Size(217, 155);
            this.groDataComposition.TabIndex = 4;
            this.groDataComposition.TabStop = false;
            this.groDataComposition.Text = "Data composition";
            // 
            // chkMonitorongFormulas
            // 
            this.chkMonitorongFormulas.AutoSize = true;
            this.chkMonitorongFormulas.Location = new System.Drawing.Point(15, 89);
            this.chkMonitorongFormulas.Name = "chkMonitorongFormulas";
            this.chkMonitorongFormulas.Size = new System.Drawing.Size(117, 17);
            this.chkMonitorongFormulas.TabIndex = 3;
            this.chkMonitorongFormulas.Text = "Monitoring formulas";
            this.chkMonitorongFormulas.UseVisualStyleBackColor = true;
            // 
            // chkRegimeParams
            // 
            this.chkRegimeParams.AutoSize = true;
            this.chkRegimeParams.Location = new System.Drawing.Point(15, 66);
            this.chkRegimeParams.Name = "chkRegimeParams";
            this.chkRegimeParams.Size = new System.Drawing.Size(117, 17);
            this.chkRegimeParams.TabIndex = 2;
            this.chkRegimeParams.Text = "Regime parameters";
            this.chkRegimeParams.UseVisualStyleBackColor = true;
            // 
            // chkMachineScheme
            // 
            this.chkMachineScheme.AutoSize = true;
            this.chkMachineScheme.Location = new System.Drawing.Point(15, 42);
            this.chkMachineScheme.Name = "chkMachineScheme";
            this.chkMachineScheme.Size = new System.Drawing.Size(107, 17);
            this.chkMachineScheme.TabIndex = 1;
            this.chkMachineScheme.Text = "Machine scheme";
            this.chkMachineScheme.UseVisualStyleBackColor = true;
            // 
            // chkVibroParams
            // 
            this.chkVibroParams.AutoSize = true;
            this.chkVibroParams.Checked = true;
            this.chkVibroParams.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVibroParams.Enabled = false;
            this.chkVibroParams.Location = new System.Drawing.Point(15, 19);
            this.chkVibroParams.Name = "chkVibroParams";
            this.chkVibroParams.Size = new System.Drawing.Size(105, 17);
            this.chkVibroParams.TabIndex = 0;
            this.chkVibroParams.Text = "Vibro parameters";
            this.chkVibroParams.UseVisualStyleBackColor = true;
            // 
            // groDataAlert
            // 
            this.groDataAlert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groDataAlert.Controls.Add(this.rdoAllPoints);
            this.groDataAlert.Controls.Add(this.rdoOnlyAlarmPoints);
            this.groDataAlert.Location = new System.Drawing.Point(328, 166);
            this.groDataAlert.Name = "groDataAlert";
            this.groDataAlert.Size = new System.Drawing.Size(217, 60);
            this.groDataAlert.TabIndex = 5;
            this.groDataAlert.TabStop = false;
            this.groDataAlert.Text = "Data alert";
            // 
            // rdoAllPoints
            // 
            this.rdoAllPoints.AutoSize = true;
            this.rdoAllPoints.Location = new System.Drawing.Point(15, 37);
            this.rdoAllPoints.Name = "rdoAllPoints";
            this.rdoAllPoints.Size = new System.Drawing.Size(96, 17);
            this.rdoAllPoints.TabIndex = 1;
            this.rdoAllPoints.TabStop = true;
            this.rdoAllPoints.Text = "Show all points";
            this.rdoAllPoints.UseVisualStyleBackColor = true;
            // 
            // rdoOnlyAlarmPoints
            // 
            this.rdoOnlyAlarmPoints.AutoSize = true;
            this.rdoOnlyAlarmPoints.Location = new System.Drawing.Point(15, 18);
            this.rdoOnlyAlarmPoints.Name = "rdoOnlyAlarmPoints";
            this.rdoOnlyAlarmPoints.Size = new System.Drawing.Size(160, 17);
            this.rdoOnlyAlarmPoints.TabIndex = 0;
            this.rdoOnlyAlarmPoints.TabStop = true;
            this.rdoOnlyAlarmPoints.Text = "Show only points with alarms";
            this.rdoOnlyAlarmPoints.UseVisualStyleBackColor = true;
            // 
            // groPointsNaming
            // 
            this.groPointsNaming.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groPointsNaming.Controls.Add(this.rdoFullName);
            this.groPointsNaming.Controls.Add(this.rdoShortName);
            this.groPointsNaming.Location = new System.Drawing.Point(328, 231);
            this.groPointsNaming.Name = "groPointsNaming";
            this.groPointsNaming.Size = new System.Drawing.Size(217, 60);
            this.groPointsNaming.TabIndex = 6;
            this.groPointsNaming.TabStop = false;
            this.groPointsNaming.Text = "Points naming";
            // 
            // rdoFullName
            // 
            this.rdoFullName.AutoSize = true;
            this.rdoFullName.Location = new System.Drawing.Point(15, 38);
            this.rdoFullName.Name = "rdoFullName";
            this.rdoFullName.Size = new System.Drawing.Size(120, 17);
            this.rdoFullName.TabIndex = 1;
            this.rdoFullName.TabStop = true;
            this.rdoFullName.Text = "Use full points name";
            this.rdoFullName.UseVisualStyleBackColor = true;
            // 
            // rdoShortName
            // 
            this.rdoShortName.AutoSize = true;
            this.rdoShortName.Location = new System.Drawing.Point(15, 19);
            this.rdoShortName.Name = "rdoShortName";
            this.rdoShortName.Size = new System.Drawing.Size(130, 17);
            this.rdoShortName.TabIndex = 0;
            this.rdoShortName.TabStop = true;
            this.rdoShortName.Text = "Use short points name";
            this.rdoShortName.UseVisualStyleBackColor = true;
            // 
            // butOK
            // 
            this.butOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butOK.Location = new System.Drawing.Point(389, 298);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 7;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butCancel
            // 
            this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(470, 298);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 23);
            this.butCancel.TabIndex = 8;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // dtIncrementDate
            // 
            this.dtIncrementDate.CustomFormat = "dd.MM.yyyy HH:MM";
            this.dtIncrementDate.Enabled = false;
            this.dtIncrementDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtIncrementDate.Location = new System.Drawing.Point(32, 99);
            this.dtIncrementDate.MaxDate = new System.DateTime(2500, 1, 1, 0, 0, 0, 0);
            this.dtIncrementDate.MinDate = new System.DateTime(1980, 1, 1, 0, 0, 0, 0);
            this.dtIncrementDate.Name = "dtIncrementDate";
            this.dtIncrementDate.Size = new System.Drawing.Size(128, 20);
            this.dtIncrementDate.TabIndex = 5;
            this.dtIncrementDate.Value = new System.DateTime(2008, 11, 6, 0, 0, 0, 0);
            // 
            // groIncrement
            // 
            this.groIncrement.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groIncrement.Controls.Add(this.rdoIncrementPrev);
            this.groIncrement.Controls.Add(this.rdoIncrementDate);
            this.groIncrement.Controls.Add(this.dtIncrementDate);
            this.groIncrement.Controls.Add(this.rdoIncrementBase);
            this.groIncrement.Controls.Add(this.rdoIncrementNone);
            this.groIncrement.Location = new System.Drawing.Point(11, 165);
            this.groIncrement.Name = "groIncrement";
            this.groIncrement.Size = new System.Drawing.Size(311, 126);
            this.groIncrement.TabIndex = 9;
            this.groIncrement.TabStop = false;
            this.groIncrement.Text = "Increment";
            // 
            // rdoIncrementPrev
            // 
            this.rdoIncrementPrev.AutoSize = true;
            this.rdoIncrementPrev.Location = new System.Drawing.Point(16, 58);
            this.rdoIncrementPrev.Name = "rdoIncrementPrev";
            this.rdoIncrementPrev.Size = new System.Drawing.Size(219, 17);
            this.rdoIncrementPrev.TabIndex = 8;
            this.rdoIncrementPrev.TabStop = true;
            this.rdoIncrementPrev.Text = "Относительно предыдущего занчения";
            this.rdoIncrementPrev.UseVisualStyleBackColor = true;
            this.rdoIncrementPrev.CheckedChanged += new System.EventHandler(this.rdoIncrement_CheckedChanged);
            // 
            // rdoIncrementDate
            // 
            this.rdoIncrementDate.AutoSize = true;
            this.rdoIncrementDate.Location = new System.Drawing.Point(17, 79);
            this.rdoIncrementDate.Name = "rdoIncrementDate";
            this.rdoIncrementDate.Size = new System.Drawing.Size(48, 17);
            this.rdoIncrementDate.TabIndex = 7;
            this.rdoIncrementDate.TabStop = true;
            this.rdoIncrementDate.Text = "Date";
            this.rdoIncrementDate.UseVisualStyleBackColor = true;
            this.rdoIncrementDate.CheckedChanged += new System.EventHandler(this.rdoIncrement_CheckedChanged);
            // 
            // rdoIncrementBase
            // 
            this.rdoIncrementBase.AutoSize = true;
            this.rdoIncrementBase.Location = new System.Drawing.Point(16, 37);
            this.rdoIncrementBase.Name = "rdoIncrementBase";
            this.rdoIncrementBase.Size = new System.Drawing.Size(222, 17);
            this.rdoIncrementBase.TabIndex = 1;
            this.rdoIncrementBase.TabStop = true;
            this.rdoIncrementBase.Text = "Относительно опорного обследования";
            this.rdoIncrementBase.UseVisualStyleBackColor = true;
            this.rdoIncrementBase.CheckedChanged += new System.EventHandler(this.rdoIncrement_CheckedChanged);
            // 
            // rdoIncrementNone
            // 
            this.rdoIncrementNone.AutoSize = true;
            this.rdoIncrementNone.Location = new System.Drawing.Point(16, 16);
            this.rdoIncrementNone.Name = "rdoIncrementNone";
            this.rdoIncrementNone.Size = new System.Drawing.Size(51, 17);
            this.rdoIncrementNone.TabIndex = 0;
            this.rdoIncrementNone.TabStop = true;
            this.rdoIncrementNone.Text = "None";
            this.rdoIncrementNone.UseVisualStyleBackColor = true;
            this.rdoIncrementNone.CheckedChanged += new System.EventHandler(this.rdoIncrement_CheckedChanged);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // DlgInspReportParameters
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(557, 328);
            this.Controls.Add(this.groIncrement);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.groPointsNaming);
            this.Controls.Add(this.groDataAlert);
            this.Controls.Add(this.groDataComposition);
            this.Controls.Add(this.groTimeInterval);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgInspReportParameters";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DlgReportParameters";
            this.groTimeInterval.ResumeLayout(false);
            this.groTimeInterval.PerformLayout();
            this.groDataComposition.ResumeLayout(false);
            this.groDataComposition.PerformLayout();
            this.groDataAlert.ResumeLayout(false);
            this.groDataAlert.PerformLayout();
            this.groPointsNaming.ResumeLayout(false);
            this.groPointsNaming.PerformLayout();
            this.groIncrement.ResumeLayout(false);
            this.groIncrement.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.RadioButton rdoLastInspection;
        private System.Windows.Forms.RadioButton rdoLastMachineData;
        private System.Windows.Forms.RadioButton rdoLastDataInterval;
        private System.Windows.Forms.GroupBox groTimeInterval;
        private System.Windows.Forms.GroupBox groDataComposition;
        private System.Windows.Forms.GroupBox groDataAlert;
        private System.Windows.Forms.GroupBox groPointsNaming;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.CheckBox chkVibroParams;
        private System.Windows.Forms.CheckBox chkRegimeParams;
        private System.Windows.Forms.CheckBox chkMachineScheme;
        private System.Windows.Forms.CheckBox chkMonitorongFormulas;
        private System.Windows.Forms.RadioButton rdoAllPoints;
        private System.Windows.Forms.RadioButton rdoOnlyAlarmPoints;
        private System.Windows.Forms.RadioButton rdoFullName;
        private System.Windows.Forms.RadioButton rdoShortName;
        private System.Windows.Forms.DateTimePicker dtPickTo;
        private System.Windows.Forms.DateTimePicker dtPickFrom;
        private System.Windows.Forms.Label lblIntervalSplit;
        /// <summary>
        /// Disabled at design time and enabled only while the Date increment option is checked.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtIncrementDate;
        private System.Windows.Forms.GroupBox groIncrement;
        private System.Windows.Forms.RadioButton rdoIncrementDate;
        private System.Windows.Forms.RadioButton rdoIncrementBase;
        private System.Windows.Forms.RadioButton rdoIncrementNone;
        private System.Windows.Forms.RadioButton rdoIncrementPrev;
        /// <summary>
        /// Disabled in UpdateControlsFor when the filter is not the extended type. butOK_Click
        /// relies on that before it casts the filter.
        /// </summary>
        private System.Windows.Forms.RadioButton rdoAllDataInIntervalBeforeLastData;
        private System.Windows.Forms.Label lblPointDescription;
        /// <summary>
        /// Bound to m_TimeRangeDescriptions, showing LocalizedName and returning TimePeriod as its
        /// SelectedValue.
        /// </summary>
        private System.Windows.Forms.ComboBox comboTimeUnits;
        /// <summary>
        /// Bound to m_TimeValues. Its typed text, not its selected item, is parsed when OK is
        /// clicked.
        /// </summary>
        private System.Windows.Forms.ComboBox comboTimeValues;
        /// <summary>
        /// Marks comboTimeValues when its text is not an integer. It is owned by the components
        /// container.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider1;
    }
}
