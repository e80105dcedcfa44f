/*
 * Modal Windows Forms dialog for deleting a tree node's data. The constructor localizes every
 * caption and shows the node's full path. It then bounds or presets the four date and time pickers
 * from the current database user settings, and works out which data-type boxes are enabled and
 * checked from the node's runtime type. The two radio buttons switch the pickers on and off, and
 * OK or Cancel set DialogResult. After the dialog closes, the result properties turn control state
 * into a time range and a set of delete-mode flags.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Zenledor.VDEHModel;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;

namespace Zenledor.VDE
{
	/// <summary>
	/// Dialog that collects the data types to delete for one tree node and the time range to delete
	/// them in; the caller reads TimeFrom, TimeTo and DeleteMode after it closes.
	/// </summary>
	internal class DlgDeleteNodeDataParameters : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblObjectName;
		private System.Windows.Forms.Label lblRangeTitle;
		/// <summary>
		/// Starts checked in the designer, so a caller that reads the results without changing
		/// anything gets the open MinValue to MaxValue range.
		/// </summary>
		private System.Windows.Forms.RadioButton rbAllData;
		private System.Windows.Forms.RadioButton rbCustomRange;
		private System.Windows.Forms.Label lblTimeFrom;
		private System.Windows.Forms.DateTimePicker dtpFromDate;
		private System.Windows.Forms.Label lblTimeTo;
		/// <summary>
		/// Supplies only the time of day of the lower bound; its date part is discarded when
		/// TimeFrom combines it with dtpFromDate.
		/// </summary>
		private System.Windows.Forms.DateTimePicker dtpFromTime;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.DateTimePicker dtpToTime;
		private System.Windows.Forms.DateTimePicker dtpToDate;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblDataTypes;
		private System.Windows.Forms.CheckBox cbInspections;
		private System.Windows.Forms.CheckBox cbOrtPoints;
		private System.Windows.Forms.CheckBox cbLongSignals;
		private System.Windows.Forms.CheckBox cbFastTrends;
		private System.Windows.Forms.CheckBox cbStopWays;
		private System.Windows.Forms.CheckBox cbDiagReports;
		private ToolTipLabel ttlblObjectName;
		private CheckBox cbDeviceAPF;
		private CheckBox cbBumpTest;

		/// <summary>
		/// Each checkbox starts checked and enabled as set in the designer; the node type then
		/// narrows which ones stay available.
		/// </summary>
		public DlgDeleteNodeDataParameters(StructNode node)
		{
			// Must run first: it creates every control and leaves all eight data-type boxes
			// checked, which the node-type checks below then narrow.
			InitializeComponent();

			//заполним свойства комонентов
			
			this.Text = ResourceLoaderStr.GetString("DlgDeleteNodeDataParametersCaption");
			lblObjectName.Text = ResourceLoaderStr.GetString("lblObjectName");
			// The label uses path ellipsis and a tooltip, so long paths are shortened on screen
			// but can still be read in full.
			ttlblObjectName.Caption = node.FullPath;
			lblRangeTitle.Text = ResourceLoaderStr.GetString("lblRangeTitle");
			rbAllData.Text = ResourceLoaderStr.GetString("rbAllData");
			rbCustomRange.Text = ResourceLoaderStr.GetString("rbCustomRange");
			lblTimeFrom.Text = ResourceLoaderStr.GetString("lblTimeFrom");
			lblTimeTo.Text = ResourceLoaderStr.GetString("lblTimeTo");
			btnOk.Text = ResourceLoaderStr.GetString("butOKText");
			btnCancel.Text = ResourceLoaderStr.GetString("butCancelText");
			cbInspections.Text = ResourceLoaderStr.GetString("CheckBoxDeleteInspections");
			cbOrtPoints.Text = ResourceLoaderStr.GetString("CheckBoxDeleteORTPoints");
			cbLongSignals.Text = ResourceLoaderStr.GetString("CheckBoxDeleteLongSignals");
			cbFastTrends.Text = ResourceLoaderStr.GetString("CheckBoxDeleteFastTrends");
			cbStopWays.Text = ResourceLoaderStr.GetString("CheckBoxStopWays");
			cbDiagReports.Text = ResourceLoaderStr.GetString("CheckBoxDeleteDiagReps");
			cbDeviceAPF.Text = ResourceLoaderStr.GetString("CheckBoxDeleteDeviceAPF");
			cbBumpTest.Text = ResourceLoaderStr.GetString("CheckBoxDeleteBumpTest");
			lblDataTypes.Text = ResourceLoaderStr.GetString("DataTypesCaption");


            //Даты по умлочанию должны соответствовать
            //периоду доступности баз данных
            if (ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin != DateTime.MinValue)
            {
                // Both From pickers get the same bound because TimeFrom joins the date of one to
                // the time of the other.
                this.dtpFromDate.MinDate = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin;
                this.dtpFromTime.MinDate = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin;
            }
            else
            { 
                // Example: opened on 15.04 at 10:00, TimeFrom becomes 15.03 10:00 once a custom
                // range is chosen.
                this.dtpFromDate.Value = DateTime.Now.AddMonths(-1);
                this.dtpFromTime.Value = DateTime.Now.AddMonths(-1);
            }
            // DateTime.MaxValue likewise means "no upper bound"; only then are the To pickers
            // preset to the current moment.
            if (ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End != DateTime.MaxValue)
            {
                this.dtpToDate.MaxDate = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End;
                this.dtpToTime.MaxDate = ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End;
            }
            else
            {
                this.dtpToDate.Value = DateTime.Now;
                this.dtpToTime.Value = DateTime.Now;
            }
			
			//отображаем только те типы данных, которые можно удалить
			//в рамках данного узла

			//отчеты диагноста
			if (!(node is DatabaseNode) && !(node is OrganizationNode) && !(node is PlantNode) 
				&& !(node is DivisionNode) && !(node is WorkShopNode))
			{
				// Diagnostic reports stay available only on database, organization, plant,
				// division and workshop nodes.
				cbDiagReports.Enabled = false;
				cbDiagReports.Checked = false;
			}

			// Null for every node that is not a PointNode; each later use checks for null before
			// reading point data.
			PointNode pointNode = node as PointNode;

			//долгие сигналы и быстрые тренды
			if (!(node is DatabaseNode) && !(node is OrganizationNode) && !(node is PlantNode) 
				&& !(node is DivisionNode) && !(node is WorkShopNode) && !(node is MachineNode))
			{
				// Off-route points, fast trends and stop ways stay only at machine level or above,
				// which is the same list as the enclosing check plus MachineNode.
				cbOrtPoints.Enabled = false;
				cbOrtPoints.Checked = false;

				cbFastTrends.Enabled = false;
				cbFastTrends.Checked = false;

				cbStopWays.Enabled = false;
				cbStopWays.Checked = false;

				// False for any node that is not a PointNode, so those nodes get the long-signal
				// box disabled and unchecked here.
				bool canRemoveLong = (pointNode != null) && 
					(pointNode.ChannelType == ChannelTypes.LongTimeSignal);
				// Requires both a point and its ExistingAdditionalData, so a point without
				// additional data never offers device APF deletion.
				bool canRemoveDeviceApf = (pointNode != null) && 
					(pointNode.ExistingAdditionalData != null) && pointNode.ExistingAdditionalData.HaveDeviceApfData;

				// Enabled and Checked are set together, so an unavailable type can never stay
				// selected.
				cbLongSignals.Enabled = cbLongSignals.Checked = canRemoveLong;
                cbDeviceAPF.Enabled = cbDeviceAPF.Checked = canRemoveDeviceApf;

                // Same pattern as device APF: the box is offered only when the point reports
                // bump-test data.
                bool haveBumpTest = (pointNode != null) && (pointNode.ExistingAdditionalData != null) &&
                    pointNode.ExistingAdditionalData.HaveBumpTestData;
                cbBumpTest.Enabled = cbBumpTest.Checked = haveBumpTest;
			}

			// This comes after the point-level block and re-enables long signals for machine
			// elements that it switched off.
			if (node is MachineElementNode)
			{
				cbLongSignals.Enabled = cbLongSignals.Checked = true;
			}

			// Each branch from here down sets the final state for its container node and returns,
			// so the order of these checks decides which settings win.
			if (node is AdditionalDataNode)
			{
				// Diagnostic reports, fast trends and stop ways keep the state the earlier type
				// checks gave them; only these five boxes are forced.
				cbInspections.Enabled = cbInspections.Checked = false;
				cbOrtPoints.Enabled = cbOrtPoints.Checked = true;
				cbLongSignals.Enabled = cbLongSignals.Checked = true;
				cbDeviceAPF.Enabled = cbDeviceAPF.Checked = true;
                cbBumpTest.Enabled = cbBumpTest.Checked = true;
				return;
			}
			// Long signals keep the state set earlier, since this branch does not touch that box.
			if (node is OutRoutePointsNode)
			{
				cbInspections.Enabled = cbInspections.Checked = false;
				cbOrtPoints.Enabled = cbOrtPoints.Checked = true;
                cbDeviceAPF.Enabled = cbDeviceAPF.Checked = false;
                cbBumpTest.Enabled = cbBumpTest.Checked = false;
                return;
			}			
			if (node is LongSignalPointsNode)
			{
				cbInspections.Enabled = cbInspections.Checked = false;
				cbLongSignals.Enabled = cbLongSignals.Checked = true;
                cbDeviceAPF.Enabled = cbDeviceAPF.Checked = false;
                cbBumpTest.Enabled = cbBumpTest.Checked = false;
                return;
			}
			if (node is DeviceAPFPointsNode)
			{
				cbInspections.Enabled = cbInspections.Checked = false;
				cbDeviceAPF.Enabled = cbDeviceAPF.Checked = true;
                cbBumpTest.Enabled = cbBumpTest.Checked = false;
                return;
			}
            // One branch serves both the bump-test container and a single bump-test point, leaving
            // only the bump-test box selected among the five it sets.
            if ((node is BumpTestPointsNode) || (node is BumpTestPointNode))
            {
                cbInspections.Enabled = cbInspections.Checked = false;
                cbLongSignals.Enabled = cbLongSignals.Checked = false;
                cbOrtPoints.Enabled = cbOrtPoints.Checked = false;
                cbDeviceAPF.Enabled = cbDeviceAPF.Checked = false;
                cbBumpTest.Enabled = cbBumpTest.Checked = true;
                return;
            }
        }

		/// <summary>
		/// btnOk has no DialogResult in the designer, so setting it here is what closes a modal
		/// dialog with OK.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// The designer already gives btnCancel DialogResult.Cancel, so this handler repeats
			// the same outcome.
			this.DialogResult = DialogResult.Cancel;
		}

		public DateTime TimeFrom
		{
			get 
			{
                // The date comes from the date picker and the time of day from the time picker, so
                // each picker's other half is ignored. Example: date picker 05.03 10:00 and time
                // picker 01.01 14:30 give 05.03 14:30.
                DateTime DTime = dtpFromDate.Value.Date.Add(dtpFromTime.Value.TimeOfDay);
				// When "all data" is selected the lower bound is DateTime.MinValue, so the caller
				// receives an open range no matter what the pickers hold.
				return rbAllData.Checked == false ? DTime : DateTime.MinValue;
			}
		}

		public DateTime TimeTo
		{
			get 
			{
                // Example: date picker 10.03 and time picker 23:59 give 10.03 23:59 as the upper
                // bound.
                DateTime DTime = dtpToDate.Value.Date.Add(dtpToTime.Value.TimeOfDay);
				// When "all data" is selected the upper bound is DateTime.MaxValue; nothing here
				// checks that TimeTo is not earlier than TimeFrom.
				return rbAllData.Checked == false ? DTime : DateTime.MaxValue;
			}
		}

		/// <summary>
		/// Builds a flag set from the checked boxes, so a disabled box contributes only if it is
		/// still checked. None comes back when no box is checked.
		/// </summary>
		public DeleteDataModes DeleteMode
		{
			get 
			{
				// Each checked box ORs in one flag. Example: only Inspections and LongSignals
				// checked give Inspections | LongSignals.
				DeleteDataModes mode = DeleteDataModes.None;
                if (cbInspections.Checked)    mode |= DeleteDataModes.Inspections;
				if (cbOrtPoints.Checked)      mode |= DeleteDataModes.ORTPoints;
				if (cbLongSignals.Checked)    mode |= DeleteDataModes.LongSignals;
                if (cbDeviceAPF.Checked)      mode |= DeleteDataModes.DeviceAPF;
                if (cbBumpTest.Checked)       mode |= DeleteDataModes.BumpTest;
				if (cbFastTrends.Checked)     mode |= DeleteDataModes.FastTrends;
				if (cbStopWays.Checked)       mode |= DeleteDataModes.StopWays;
				if (cbDiagReports.Checked)    mode |= DeleteDataModes.DiagReports;
				return mode;
			}
		}

		/// <summary>
		/// Only the date part of each argument is used, so a bound of 10.03 14:30 allows the whole
		/// day of 10.03.
		/// </summary>
		public void SetDateTimeRanges(System.DateTime minDateTime, System.DateTime maxDateTime)
		{
			// Dates before 1753-01-01 are raised to that date and dates after 2500-01-01 are
			// lowered to it, so the picker never receives a bound outside that window. Only the
			// date pickers get these bounds; the time pickers keep theirs.
			this.dtpFromDate.MinDate = minDateTime.Date < new DateTime(1753, 1, 1) 
				? new DateTime(1753, 1, 1) 
				: minDateTime.Date;
			// Example: a maxDateTime in the year 3000 is lowered to 2500-01-01 before it reaches
			// the picker.
			this.dtpFromDate.MaxDate = maxDateTime.Date > new DateTime(2500, 1, 1) 
				? new DateTime(2500, 1, 1) 
				: maxDateTime.Date;

			this.dtpToDate.MinDate = minDateTime.Date < new DateTime(1753, 1, 1) 
				? new DateTime(1753, 1, 1) 
				: minDateTime.Date;
			// The To date picker gets the same window as the From date picker, so both ends of the
			// range share one allowed span.
			this.dtpToDate.MaxDate = maxDateTime.Date > new DateTime(2500, 1, 1) 
				? new DateTime(2500, 1, 1) 
				: maxDateTime.Date;
		}

		/// <summary>
		/// This handler runs whenever either radio button changes, including when it is unchecked.
		/// It only ever disables the pickers, and rbCustomRange_CheckedChanged, which also fires on
		/// that change, re-enables them.
		/// </summary>
		private void rbAllData_CheckedChanged(object sender, System.EventArgs e)
		{
			// The pickers also start disabled in the designer, matching the initially checked
			// rbAllData before any change event fires.
			this.dtpFromDate.Enabled = false;
			this.dtpFromTime.Enabled = false;
			this.dtpToDate.Enabled = false;
			this.dtpToTime.Enabled = false;
		}

		private void rbCustomRange_CheckedChanged(object sender, System.EventArgs e)
		{
			// Turning the pickers on here does not change TimeFrom or TimeTo; those read rbAllData
			// directly.
			this.dtpFromDate.Enabled = true;
			this.dtpFromTime.Enabled = true;
			this.dtpToDate.Enabled = true;
			this.dtpToTime.Enabled = true;
		}

		/// <summary>
		/// Disposes the designer component container when disposing explicitly, then lets the base
		/// Form release its controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Builds the layout with every data-type box checked, rbAllData selected and all four
		/// pickers disabled. Both AcceptButton and CancelButton are btnCancel, so Enter and Escape
		/// both close the dialog with Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label2 = new System.Windows.Forms.Label();
			this.lblObjectName = new System.Windows.Forms.Label();
			this.lblRangeTitle = new System.Windows.Forms.Label();
			this.rbAllData = new System.Windows.Forms.RadioButton();
			this.rbCustomRange = new System.Windows.Forms.RadioButton();
			this.lblTimeFrom = new System.Windows.Forms.Label();
			this.dtpFromDate = new System.Windows.Forms.DateTimePicker();
			this.lblTimeTo = new System.Windows.Forms.Label();
			this.dtpFromTime = new System.Windows.Forms.DateTimePicker();
			this.label6 = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.dtpToTime = new System.Windows.Forms.DateTimePicker();
			this.dtpToDate = new System.Windows.Forms.DateTimePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.lblDataTypes = new System.Windows.Forms.Label();
			this.cbInspections = new System.Windows.Forms.CheckBox();
			this.cbOrtPoints = new System.Windows.Forms.CheckBox();
			this.cbLongSignals = new System.Windows.Forms.CheckBox();
			this.cbFastTrends = new System.Windows.Forms.CheckBox();
			this.cbStopWays = new System.Windows.Forms.CheckBox();
			this.cbDiagReports = new System.Windows.Forms.CheckBox();
			this.ttlblObjectName = new Zenledor.VDE.ToolTipLabel();
			this.cbDeviceAPF = new System.Windows.Forms.CheckBox();
			this.cbBumpTest = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label2.Location = new System.Drawing.Point(21, 55);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(295, 2);
			this.label2.TabIndex = 4;
			this.label2.Text = "label2";
			// 
			// lblObjectName
			// 
			this.lblObjectName.AutoSize = true;
			this.lblObjectName.Location = new System.Drawing.Point(12, 9);
			this.lblObjectName.Name = "lblObjectName";
			this.lblObjectName.Size = new System.Drawing.Size(110, 13);
			this.lblObjectName.TabIndex = 1;
			this.lblObjectName.Text = "Объект: \"Агрегат 1\"";
			// 
			// lblRangeTitle
			// 
			this.lblRangeTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblRangeTitle.AutoSize = true;
			this.lblRangeTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.lblRangeTitle.Location = new System.Drawing.Point(12, 160);
			this.lblRangeTitle.Name = "lblRangeTitle";
			this.lblRangeTitle.Size = new System.Drawing.Size(69, 13);
			this.lblRangeTitle.TabIndex = 11;
			this.lblRangeTitle.Text = "lblRangeTitle";
			// 
			// rbAllData
			// 
			this.rbAllData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.rbAllData.AutoSize = true;
			this.rbAllData.Checked = true;
			this.rbAllData.Location = new System.Drawing.Point(22, 177);
			this.rbAllData.Name = "rbAllData";
			this.rbAllData.Size = new System.Drawing.Size(85, 17);
			this.rbAllData.TabIndex = 13;
			this.rbAllData.TabStop = true;
			this.rbAllData.Text = "Все данные";
			this.rbAllData.UseVisualStyleBackColor = true;
			this.rbAllData.CheckedChanged += new System.EventHandler(this.rbAllData_CheckedChanged);
			// 
			// rbCustomRange
			// 
			this.rbCustomRange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.rbCustomRange.AutoSize = true;
			this.rbCustomRange.Location = new System.Drawing.Point(22, 199);
			this.rbCustomRange.Name = "rbCustomRange";
			this.rbCustomRange.Size = new System.Drawing.Size(205, 17);
			this.rbCustomRange.TabIndex = 14;
			this.rbCustomRange.Text = "В указанном промежутке времени:";
			this.rbCustomRange.UseVisualStyleBackColor = true;
			this.rbCustomRange.CheckedChanged += new System.EventHandler(this.rbCustomRange_CheckedChanged);
			// 
			// lblTimeFrom
			// 
			this.lblTimeFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblTimeFrom.Location = new System.Drawing.Point(40, 226);
			this.lblTimeFrom.Name = "lblTimeFrom";
			this.lblTimeFrom.Size = new System.Drawing.Size(30, 13);
			this.lblTimeFrom.TabIndex = 15;
			this.lblTimeFrom.Text = "from";
			// 
			// dtpFromDate
			// 
			this.dtpFromDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.dtpFromDate.Enabled = false;
			this.dtpFromDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpFromDate.Location = new System.Drawing.Point(76, 222);
			this.dtpFromDate.Name = "dtpFromDate";
			this.dtpFromDate.Size = new System.Drawing.Size(100, 20);
			this.dtpFromDate.TabIndex = 16;
			// 
			// lblTimeTo
			// 
			this.lblTimeTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblTimeTo.Location = new System.Drawing.Point(40, 252);
			this.lblTimeTo.Name = "lblTimeTo";
			this.lblTimeTo.Size = new System.Drawing.Size(30, 13);
			this.lblTimeTo.TabIndex = 18;
			this.lblTimeTo.Text = "to";
			// 
			// dtpFromTime
			// 
			this.dtpFromTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.dtpFromTime.Enabled = false;
			this.dtpFromTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dtpFromTime.Location = new System.Drawing.Point(182, 222);
			this.dtpFromTime.Name = "dtpFromTime";
			this.dtpFromTime.ShowUpDown = true;
			this.dtpFromTime.Size = new System.Drawing.Size(92, 20);
			this.dtpFromTime.TabIndex = 17;
			// 
			// label6
			// 
			this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label6.Location = new System.Drawing.Point(13, 275);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(303, 2);
			this.label6.TabIndex = 21;
			this.label6.Text = "label6";
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.Location = new System.Drawing.Point(161, 288);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 22;
			this.btnOk.Text = "ОК";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(242, 288);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 23;
			this.btnCancel.Text = "Отмена";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// dtpToTime
			// 
			this.dtpToTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.dtpToTime.Enabled = false;
			this.dtpToTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dtpToTime.Location = new System.Drawing.Point(182, 248);
			this.dtpToTime.Name = "dtpToTime";
			this.dtpToTime.ShowUpDown = true;
			this.dtpToTime.Size = new System.Drawing.Size(92, 20);
			this.dtpToTime.TabIndex = 20;
			// 
			// dtpToDate
			// 
			this.dtpToDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.dtpToDate.Enabled = false;
			this.dtpToDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpToDate.Location = new System.Drawing.Point(76, 248);
			this.dtpToDate.Name = "dtpToDate";
			this.dtpToDate.Size = new System.Drawing.Size(100, 20);
			this.dtpToDate.TabIndex = 19;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label1.Location = new System.Drawing.Point(21, 168);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(295, 2);
			this.label1.TabIndex = 12;
			this.label1.Text = "label1";
			// 
			// lblDataTypes
			// 
			this.lblDataTypes.AutoSize = true;
			this.lblDataTypes.Location = new System.Drawing.Point(12, 47);
			this.lblDataTypes.Name = "lblDataTypes";
			this.lblDataTypes.Size = new System.Drawing.Size(74, 13);
			this.lblDataTypes.TabIndex = 3;
			this.lblDataTypes.Text = "Типы данных";
			// 
			// cbInspections
			// 
			this.cbInspections.AutoSize = true;
			this.cbInspections.Checked = true;
			this.cbInspections.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbInspections.Location = new System.Drawing.Point(22, 63);
			this.cbInspections.Name = "cbInspections";
			this.cbInspections.Size = new System.Drawing.Size(100, 17);
			this.cbInspections.TabIndex = 5;
			this.cbInspections.Text = "Обследования";
			this.cbInspections.UseVisualStyleBackColor = true;
			// 
			// cbOrtPoints
			// 
			this.cbOrtPoints.AutoSize = true;
			this.cbOrtPoints.Checked = true;
			this.cbOrtPoints.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbOrtPoints.Location = new System.Drawing.Point(21, 109);
			this.cbOrtPoints.Name = "cbOrtPoints";
			this.cbOrtPoints.Size = new System.Drawing.Size(130, 17);
			this.cbOrtPoints.TabIndex = 7;
			this.cbOrtPoints.Text = "Точки вне маршрута";
			this.cbOrtPoints.UseVisualStyleBackColor = true;
			// 
			// cbLongSignals
			// 
			this.cbLongSignals.AutoSize = true;
			this.cbLongSignals.Checked = true;
			this.cbLongSignals.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbLongSignals.Location = new System.Drawing.Point(22, 86);
			this.cbLongSignals.Name = "cbLongSignals";
			this.cbLongSignals.Size = new System.Drawing.Size(119, 17);
			this.cbLongSignals.TabIndex = 6;
			this.cbLongSignals.Text = "Длинные сигналы";
			this.cbLongSignals.UseVisualStyleBackColor = true;
			// 
			// cbFastTrends
			// 
			this.cbFastTrends.AutoSize = true;
			this.cbFastTrends.Checked = true;
			this.cbFastTrends.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbFastTrends.Location = new System.Drawing.Point(182, 63);
			this.cbFastTrends.Name = "cbFastTrends";
			this.cbFastTrends.Size = new System.Drawing.Size(112, 17);
			this.cbFastTrends.TabIndex = 8;
			this.cbFastTrends.Text = "Быстрые тренды";
			this.cbFastTrends.UseVisualStyleBackColor = true;
			// 
			// cbStopWays
			// 
			this.cbStopWays.AutoSize = true;
			this.cbStopWays.Checked = true;
			this.cbStopWays.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbStopWays.Location = new System.Drawing.Point(182, 86);
			this.cbStopWays.Name = "cbStopWays";
			this.cbStopWays.Size = new System.Drawing.Size(112, 17);
			this.cbStopWays.TabIndex = 9;
			this.cbStopWays.Text = "Разгоны/выбеги";
			this.cbStopWays.UseVisualStyleBackColor = true;
			// 
			// cbDiagReports
			// 
			this.cbDiagReports.AutoSize = true;
			this.cbDiagReports.Checked = true;
			this.cbDiagReports.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbDiagReports.Location = new System.Drawing.Point(182, 109);
			this.cbDiagReports.Name = "cbDiagReports";
			this.cbDiagReports.Size = new System.Drawing.Size(118, 17);
			this.cbDiagReports.TabIndex = 10;
			this.cbDiagReports.Text = "Отчеты диагноста";
			this.cbDiagReports.UseVisualStyleBackColor = true;
			// 
			// ttlblObjectName
			// 
			this.ttlblObjectName.BackColor = System.Drawing.Color.Transparent;
			this.ttlblObjectName.Caption = "ToolTipLabel";
			this.ttlblObjectName.Ellipsis = Zenledor.VDE.ToolTipLabel.enumEllipsisValue.PathEllipsis;
			this.ttlblObjectName.Location = new System.Drawing.Point(21, 28);
			this.ttlblObjectName.Name = "ttlblObjectName";
			this.ttlblObjectName.ShowToolTip = true;
			this.ttlblObjectName.Size = new System.Drawing.Size(294, 13);
			this.ttlblObjectName.TabIndex = 2;
			this.ttlblObjectName.VerticalAlign = Zenledor.VDE.ToolTipLabel.enumVerticalAlign.AlignCenter;
			// 
			// cbDeviceAPF
			// 
			this.cbDeviceAPF.AutoSize = true;
			this.cbDeviceAPF.Checked = true;
			this.cbDeviceAPF.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbDeviceAPF.Location = new System.Drawing.Point(21, 133);
			this.cbDeviceAPF.Name = "cbDeviceAPF";
			this.cbDeviceAPF.Size = new System.Drawing.Size(157, 17);
			this.cbDeviceAPF.TabIndex = 24;
			this.cbDeviceAPF.Text = "АФЧХ разгонов/выбегов";
			this.cbDeviceAPF.UseVisualStyleBackColor = true;
			// 
			// cbBumpTest
			// 
			this.cbBumpTest.AutoSize = true;
			this.cbBumpTest.Checked = true;
			this.cbBumpTest.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbBumpTest.Location = new System.Drawing.Point(182, 133);
			this.cbBumpTest.Name = "cbBumpTest";
			this.cbBumpTest.Size = new System.Drawing.Size(105, 17);
			this.cbBumpTest.TabIndex = 25;
			this.cbBumpTest.Text = "Ударные тесты";
			this.cbBumpTest.UseVisualStyleBackColor = true;
			// 
			// DlgDeleteNodeDataParameters
			// 
			this.AcceptButton = this.btnCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(329, 323);
			this.Controls.Add(this.cbBumpTest);
			this.Controls.Add(this.cbDeviceAPF);
			this.Controls.Add(this.ttlblObjectName);
			this.Controls.Add(this.cbDiagReports);
			this.Controls.Add(this.cbStopWays);
			this.Controls.Add(this.cbFastTrends);
			this.Controls.Add(this.cbLongSignals);
			this.Controls.Add(this.cbOrtPoints);
			this.Controls.Add(this.cbInspections);
			this.Controls.Add(this.lblDataTypes);
			this.Controls.Add(this.dtpToTime);
			this.Controls.Add(this.dtpToDate);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.dtpFromTime);
			this.Controls.Add(this.lblTimeTo);
			this.Controls.Add(this.dtpFromDate);
			this.Controls.Add(this.lblTimeFrom);
			this.Controls.Add(this.rbCustomRange);
			this.Controls.Add(this.rbAllData);
			this.Controls.Add(this.lblRangeTitle);
			this.Controls.Add(this.lblObjectName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgDeleteNodeDataParameters";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "DlgDeleteNodeDataParameters";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
