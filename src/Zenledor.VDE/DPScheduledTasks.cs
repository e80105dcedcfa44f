/*
 * Edits a daily schedule of one to six equally spaced runs, plus an on/off flag, which it loads
 * and saves through a ScheduledTasksController built on MainForm.CurConnectController. The user
 * edits only the count and the first start time. The count handler and the first picker's handler
 * call RefreshTaskTimes, which derives the other five pickers from those two values.
 * SetTasksUsingState and SetTasksTimeVisibility work out which rows are visible and enabled from
 * the checkbox, the count and the read-only flag, and they run again after each load or toggle.
 * The handlers mark the page changed, so loading and saving reset IsChanged after their own
 * control updates.
 */
using Zenledor.VDEAppControllers;

namespace Zenledor.VDE
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Control panel for ScheduledTasks settings.
    /// </summary>
    internal class DPScheduledTasks : DataPage
    {
        #region Защищенные поля

        /// <summary>
        /// Set only by MakeReadOnly. Later state refreshes then keep the first-time editor
        /// disabled, and SaveDataTo skips saving.
        /// </summary>
        private bool m_ReadOnly;

        private IContainer components;

        private Label lblCaption;
        private Label label2;
        private CheckBox chkTasksEnabled;
        private Label lblInfo;
        private Label lblTasksCount;
        private Label lblTaskTime1;
        private Label lblTaskTime2;
        private Label lblTaskTime3;
        private Label lblTaskTime4;
        private Label lblTaskTime5;
        private Label lblTaskTime6;
        private DateTimePicker dtpTaskTime1;
        private Label lblTasksCountInfo;
        private DateTimePicker dtpTaskTime2;
        private DateTimePicker dtpTaskTime3;
        private DateTimePicker dtpTaskTime4;
        private DateTimePicker dtpTaskTime5;
        private DateTimePicker dtpTaskTime6;
        private NumericUpDown nudTasksCount;

        public static string CaptionResName = "DPScheduledTasks_DPCaption";
        public static string IconResName = "ScheduledTasks";

        #endregion

        #region Конструктор

        /// <summary>
        /// Инициализирует новый экземпляр класса Zenledor.VDE.DPScheduledTasks.
        /// </summary>
        public DPScheduledTasks()
        {
            InitializeComponent();
            // Each picker stores a time as MinDate plus a time of day, so these start at midnight.
            // SetTaskTime uses the same base, and RefreshTaskTimes adds to the first picker's
            // value.
            dtpTaskTime1.Value = dtpTaskTime1.MinDate;
            dtpTaskTime2.Value = dtpTaskTime2.MinDate;
            dtpTaskTime3.Value = dtpTaskTime3.MinDate;
            dtpTaskTime4.Value = dtpTaskTime4.MinDate;
            dtpTaskTime5.Value = dtpTaskTime5.MinDate;
            dtpTaskTime6.Value = dtpTaskTime6.MinDate;
            nudTasksCount.Value = 1;
            SetTasksUsingState();
            SetTasksTimeVisibility();
        }

        #endregion

        #region Работа с элементами индикации времени

        /// <summary>
        /// Shows or hides the label and picker of one row, finding both by name across all child
        /// controls. Numbers outside 1 to 6 are ignored.
        /// </summary>
        private void SetTaskTimeVisible(int taskNumber, bool isVisible)
        {
            if ((taskNumber < 1) || (taskNumber > 6))
                return;

            string labelName = "lblTaskTime" + taskNumber;
            string dateTimePickerName = "dtpTaskTime" + taskNumber;

            if (Controls.Find(labelName, true).Length > 0)
            {
                Control lbl = Controls.Find(labelName, true)[0];
                if (lbl is Label)
                {
                    (lbl as Label).Visible = isVisible;
                }
            }
            if (Controls.Find(dateTimePickerName, true).Length > 0)
            {
                Control dtp = Controls.Find(dateTimePickerName, true)[0];
                if (dtp is DateTimePicker)
                {
                    (dtp as DateTimePicker).Visible = isVisible;
                }
            }
        }
        
        /// <summary>
        /// Only the first picker is toggled here. Pickers 2 to 6 are disabled in the designer and
        /// stay as displays that RefreshTaskTimes fills. In read-only mode the first picker stays
        /// disabled too.
        /// </summary>
        private void SetTaskTimeEnabled(int taskNumber, bool isEnabled)
        {
            if (taskNumber != 1)
                return;

            string dateTimePickerName = "dtpTaskTime" + taskNumber;
            if (Controls.Find(dateTimePickerName, true).Length > 0)
            {
                DateTimePicker dtp = Controls.Find(dateTimePickerName, true)[0] as DateTimePicker;
                if (dtp != null)
                {
                    dtp.Enabled = isEnabled && !m_ReadOnly;
                }
            }

            dtpTaskTime1.Enabled = isEnabled && !m_ReadOnly;
        }

        /// <summary>
        /// Reads only the time-of-day part, so a derived picker whose date has moved past MinDate
        /// still yields a time under 24 hours. If no picker is found, the result is zero.
        /// </summary>
        private TimeSpan GetTaskTime(int taskNumber)
        {
            string dateTimePickerName = "dtpTaskTime" + taskNumber;
            Control[] foundControls = Controls.Find(dateTimePickerName, true);
            if (foundControls.Length > 0)
            {
                DateTimePicker dtp = foundControls[0] as DateTimePicker;
                if (dtp != null)
                {
                    return dtp.Value.TimeOfDay;
                }
            }
            return new TimeSpan();
        }

        /// <summary>
        /// Any TimeSpan is accepted. A value of 24 hours or more moves the date past MinDate, and
        /// GetTaskTime then reads back only the remainder within the day.
        /// </summary>
        private void SetTaskTime(int taskNumber, TimeSpan time)
        {
            string dateTimePickerName = "dtpTaskTime" + taskNumber;
            if (Controls.Find(dateTimePickerName, true).Length > 0)
            {
                Control dtp = Controls.Find(dateTimePickerName, true)[0];
                if (dtp is DateTimePicker)
                {
                    (dtp as DateTimePicker).Value = (dtp as DateTimePicker).MinDate.Add(time);
                }
            }
        }

        #endregion

        #region Работа с вычисляемыми состояниями

        private void SetTasksUsingState()
        {
            // The info text follows the checkbox. LocalizeAndLoadImages sets only the enabled
            // wording, so this line is what shows the disabled wording.
            lblInfo.Text = chkTasksEnabled.Checked
                               ? ResourceLoaderStr.GetString("DPScheduledTasks_Info")
                               : ResourceLoaderStr.GetString("DPScheduledTasks_InfoDisabled");
            lblTasksCount.Visible = chkTasksEnabled.Checked;
            // lblTasksCountInfo sits at almost the spot of nudTasksCount and is added to Controls
            // after it, so it lies behind the spinner and shows the count when read-only hides the
            // spinner.
            lblTasksCountInfo.Visible = chkTasksEnabled.Checked;
            nudTasksCount.Visible = chkTasksEnabled.Checked && !m_ReadOnly;
            dtpTaskTime1.Visible = chkTasksEnabled.Checked && !m_ReadOnly;
            // Of these six calls, only the one for task 1 has an effect.
            for (int taskNumber = 1; taskNumber <= 6; taskNumber++)
                SetTaskTimeEnabled(taskNumber, chkTasksEnabled.Checked);
            lblTasksCount.Enabled = chkTasksEnabled.Checked;
            nudTasksCount.Enabled = chkTasksEnabled.Checked;
        }

        /// <summary>
        /// Row n is shown only when tasks are enabled and n does not exceed the count. For a count
        /// of 3, rows 1 to 3 are shown and rows 4 to 6 are hidden.
        /// </summary>
        private void SetTasksTimeVisibility()
        {
            for (int taskNumber = 1; taskNumber <= 6; taskNumber++)
                SetTaskTimeVisible(taskNumber, taskNumber <= nudTasksCount.Value && chkTasksEnabled.Checked);
        }

        private TimeSpan GetTasksInterval()
        {
            // 864000000000 ticks is 24 hours at 100 ns per tick. The spinner's bounds keep the
            // divisor between 1 and 6; for example, 4 gives 216000000000 ticks, which is 6 hours.
            long interval = 864000000000 /*всего 24 часа в ticks*/ / (int)nudTasksCount.Value;
            return new TimeSpan(interval);
        }

        private void RefreshTaskTimes()
        {
            // With a single run there is nothing to derive, and the other pickers, now hidden,
            // keep their old values.
            if (nudTasksCount.Value == 1)
                return;

            TimeSpan interval = GetTasksInterval();

            // Limits the first start to the interval minus one second, so the last run stays
            // before midnight. For example, with a count of 4 the interval is 6 h, so a first
            // start of 07:00 becomes 05:59:59 and the other runs fall at 11:59:59, 17:59:59 and
            // 23:59:59. Assigning dtpTaskTime1 raises its ValueChanged and re-enters this method
            // once; on that pass the limit no longer applies.
            TimeSpan dayLimit = interval.Add(new TimeSpan(0, 0, -1));
            if (dayLimit < dtpTaskTime1.Value.TimeOfDay)
                dtpTaskTime1.Value = dtpTaskTime1.MinDate.Add(dayLimit);
            // All five derived pickers are filled whatever the count. Those beyond it may pass
            // midnight on their date, but they are hidden and not saved.
            dtpTaskTime2.Value = dtpTaskTime1.Value.Add(interval);

            TimeSpan currIntervalTimes = interval.Add(interval);
            dtpTaskTime3.Value = dtpTaskTime1.Value.Add(currIntervalTimes);
            currIntervalTimes = currIntervalTimes.Add(interval);
            dtpTaskTime4.Value = dtpTaskTime1.Value.Add(currIntervalTimes);
            currIntervalTimes = currIntervalTimes.Add(interval);
            dtpTaskTime5.Value = dtpTaskTime1.Value.Add(currIntervalTimes);
            currIntervalTimes = currIntervalTimes.Add(interval);
            dtpTaskTime6.Value = dtpTaskTime1.Value.Add(currIntervalTimes);
        }

        #endregion

        #region Сохранение расписания
        
        /// <summary>
        /// Sends the first count start times in row order together with the checkbox state. The
        /// result is always true.
        /// </summary>
        private bool SaveSchedule()
        {
            List<TimeSpan> times = new List<TimeSpan>();
            for (int taskNumber = 1; taskNumber <= nudTasksCount.Value; taskNumber++)
            {
                times.Add(GetTaskTime(taskNumber));
            }

            ScheduledTasksController controller = new ScheduledTasksController(MainForm.CurConnectController);
            controller.SaveSchedule(times, chkTasksEnabled.Checked);
            controller.Dispose();

            IsChanged = false;
            return true;
        }

        #endregion

        #region Перекрываемые методы базового класса

        protected override void LocalizeAndLoadImages()
        {
            lblCaption.Text = ResourceLoaderStr.GetString("DPScheduledTasks_Caption");
            chkTasksEnabled.Text = ResourceLoaderStr.GetString("DPScheduledTasks_Enabled");
            lblInfo.Text = ResourceLoaderStr.GetString("DPScheduledTasks_Info");
            lblTasksCount.Text = ResourceLoaderStr.GetString("DPScheduledTasks_TasksCount");
            lblTaskTime1.Text = ResourceLoaderStr.GetString("DPScheduledTasks_Task1Begin");
            lblTaskTime2.Text = ResourceLoaderStr.GetString("DPScheduledTasks_Task2Begin");
            lblTaskTime3.Text = ResourceLoaderStr.GetString("DPScheduledTasks_Task3Begin");
            lblTaskTime4.Text = ResourceLoaderStr.GetString("DPScheduledTasks_Task4Begin");
            lblTaskTime5.Text = ResourceLoaderStr.GetString("DPScheduledTasks_Task5Begin");
            lblTaskTime6.Text = ResourceLoaderStr.GetString("DPScheduledTasks_Task6Begin");
        }

        /// <summary>
        /// dataObject is not read; the schedule comes from the controller. The loaded list must
        /// hold 1 to 6 times to fit the spinner's range.
        /// </summary>
        public override void LoadDataFrom(object dataObject)
        {
            ScheduledTasksController controller = new ScheduledTasksController(MainForm.CurConnectController);
            List<TimeSpan> times;
            bool isEnabled;
            controller.LoadSchedule(out times, out isEnabled);
            controller.Dispose();

            chkTasksEnabled.Checked = isEnabled;
            // Setting the count and then each time raises the handlers, so RefreshTaskTimes
            // recomputes rows 2 to 6 from the loaded first time. The loop then overwrites each row
            // up to the count with its stored value, so the stored times win.
            nudTasksCount.Value = times.Count;
            lblTasksCountInfo.Text = times.Count.ToString();
            for (int index = 0; index < times.Count; index++)
            {
                SetTaskTime(index + 1, times[index]);
            }
            // This call and the next run again because the handlers fired in between, before all
            // values were in place.
            SetTasksUsingState();
            SetTasksTimeVisibility();

            // Cleared last because the control assignments above set it through the handlers.
            IsChanged = false;
        }

        public override bool SaveDataTo(object dataObject)
        {
            // Read-only pages report success without calling SaveSchedule.
            return m_ReadOnly || this.SaveSchedule();
        }

        public override void FreeDataLoaded()
        {
        }

        /// <summary>
        /// Does not run SetTasksUsingState again; the flag takes effect at the next state refresh.
        /// </summary>
        public override void MakeReadOnly()
        {
            m_ReadOnly = true;
            nudTasksCount.Visible = false;
            dtpTaskTime1.Visible = false;
            chkTasksEnabled.Enabled = false;
        }

        #endregion

        #region Обработчики событий контролов

        /// <summary>
        /// Rows are shown or hidden for the new count before their times are derived.
        /// </summary>
        private void nudTasksCount_ValueChanged(object sender, System.EventArgs e)
        {
            SetTasksTimeVisibility();
            RefreshTaskTimes();
            IsChanged = true;
        }

        private void chkTasksEnabled_CheckedChanged(object sender, System.EventArgs e)
        {
            SetTasksUsingState();
            SetTasksTimeVisibility();
            IsChanged = true;
        }

        /// <summary>
        /// Only the first picker has a handler, because the others are derived from it.
        /// </summary>
        private void dtpTaskTime1_ValueChanged(object sender, System.EventArgs e)
        {
            RefreshTaskTimes();
            IsChanged = true;
        }

        #endregion

        /// <summary>
        /// Releases the unmanaged resources used by the UserControl and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false releases only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCaption = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.chkTasksEnabled = new System.Windows.Forms.CheckBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblTasksCount = new System.Windows.Forms.Label();
            this.lblTaskTime1 = new System.Windows.Forms.Label();
            this.lblTaskTime2 = new System.Windows.Forms.Label();
            this.lblTaskTime3 = new System.Windows.Forms.Label();
            this.lblTaskTime4 = new System.Windows.Forms.Label();
            this.lblTaskTime5 = new System.Windows.Forms.Label();
            this.lblTaskTime6 = new System.Windows.Forms.Label();
            this.dtpTaskTime1 = new System.Windows.Forms.DateTimePicker();
            this.lblTasksCountInfo = new System.Windows.Forms.Label();
            this.dtpTaskTime2 = new System.Windows.Forms.DateTimePicker();
            this.dtpTaskTime3 = new System.Windows.Forms.DateTimePicker();
            this.dtpTaskTime4 = new System.Windows.Forms.DateTimePicker();
            this.dtpTaskTime5 = new System.Windows.Forms.DateTimePicker();
            this.dtpTaskTime6 = new System.Windows.Forms.DateTimePicker();
            this.nudTasksCount = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTasksCount)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.Location = new System.Drawing.Point(12, 6);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(193, 13);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "Автоматический сбор обследований";
            // 
            // label2
            // 
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Location = new System.Drawing.Point(26, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(458, 2);
            this.label2.TabIndex = 1;
            // 
            // chkTasksEnabled
            // 
            this.chkTasksEnabled.AutoSize = true;
            this.chkTasksEnabled.Location = new System.Drawing.Point(15, 25);
            this.chkTasksEnabled.Name = "chkTasksEnabled";
            this.chkTasksEnabled.Size = new System.Drawing.Size(75, 17);
            this.chkTasksEnabled.TabIndex = 2;
            this.chkTasksEnabled.Text = "Включить";
            this.chkTasksEnabled.UseVisualStyleBackColor = true;
            this.chkTasksEnabled.CheckedChanged += new System.EventHandler(this.chkTasksEnabled_CheckedChanged);
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(32, 45);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(454, 38);
            this.lblInfo.TabIndex = 3;
            this.lblInfo.Text = "Автоматический сбор обследований выполняется ежедневно указанное число раз через " +
"равные интервалы времени";
            // 
            // lblTasksCount
            // 
            this.lblTasksCount.AutoSize = true;
            this.lblTasksCount.Location = new System.Drawing.Point(33, 88);
            this.lblTasksCount.Name = "lblTasksCount";
            this.lblTasksCount.Size = new System.Drawing.Size(148, 13);
            this.lblTasksCount.TabIndex = 4;
            this.lblTasksCount.Text = "Количество сборов в сутки:";
            // 
            // lblTaskTime1
            // 
            this.lblTaskTime1.AutoSize = true;
            this.lblTaskTime1.Location = new System.Drawing.Point(33, 116);
            this.lblTaskTime1.Name = "lblTaskTime1";
            this.lblTaskTime1.Size = new System.Drawing.Size(124, 13);
            this.lblTaskTime1.TabIndex = 8;
            this.lblTaskTime1.Text = "Начало первого сбора:";
            // 
            // lblTaskTime2
            // 
            this.lblTaskTime2.AutoSize = true;
            this.lblTaskTime2.Location = new System.Drawing.Point(32, 142);
            this.lblTaskTime2.Name = "lblTaskTime2";
            this.lblTaskTime2.Size = new System.Drawing.Size(123, 13);
            this.lblTaskTime2.TabIndex = 10;
            this.lblTaskTime2.Text = "Начало второго сбора:";
            // 
            // lblTaskTime3
            // 
            this.lblTaskTime3.AutoSize = true;
            this.lblTaskTime3.Location = new System.Drawing.Point(32, 169);
            this.lblTaskTime3.Name = "lblTaskTime3";
            this.lblTaskTime3.Size = new System.Drawing.Size(128, 13);
            this.lblTaskTime3.TabIndex = 12;
            this.lblTaskTime3.Text = "Начало третьего сбора:";
            // 
            // lblTaskTime4
            // 
            this.lblTaskTime4.AutoSize = true;
            this.lblTaskTime4.Location = new System.Drawing.Point(32, 196);
            this.lblTaskTime4.Name = "lblTaskTime4";
            this.lblTaskTime4.Size = new System.Drawing.Size(139, 13);
            this.lblTaskTime4.TabIndex = 14;
            this.lblTaskTime4.Text = "Начало четвертого сбора:";
            // 
            // lblTaskTime5
            // 
            this.lblTaskTime5.AutoSize = true;
            this.lblTaskTime5.Location = new System.Drawing.Point(32, 224);
            this.lblTaskTime5.Name = "lblTaskTime5";
            this.lblTaskTime5.Size = new System.Drawing.Size(117, 13);
            this.lblTaskTime5.TabIndex = 16;
            this.lblTaskTime5.Text = "Начало пятого сбора:";
            // 
            // lblTaskTime6
            // 
            this.lblTaskTime6.AutoSize = true;
            this.lblTaskTime6.Location = new System.Drawing.Point(32, 251);
            this.lblTaskTime6.Name = "lblTaskTime6";
            this.lblTaskTime6.Size = new System.Drawing.Size(125, 13);
            this.lblTaskTime6.TabIndex = 18;
            this.lblTaskTime6.Text = "Начало шестого сбора:";
            // 
            // dtpTaskTime1
            // 
            this.dtpTaskTime1.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpTaskTime1.Location = new System.Drawing.Point(190, 112);
            this.dtpTaskTime1.Name = "dtpTaskTime1";
            this.dtpTaskTime1.ShowUpDown = true;
            this.dtpTaskTime1.Size = new System.Drawing.Size(96, 20);
            this.dtpTaskTime1.TabIndex = 19;
            this.dtpTaskTime1.ValueChanged += new System.EventHandler(this.dtpTaskTime1_ValueChanged);
            // 
            // lblTasksCountInfo
            // 
            this.lblTasksCountInfo.AutoSize = true;
            this.lblTasksCountInfo.Location = new System.Drawing.Point(187, 88);
            this.lblTasksCountInfo.Name = "lblTasksCountInfo";
            this.lblTasksCountInfo.Size = new System.Drawing.Size(92, 13);
            this.lblTasksCountInfo.TabIndex = 26;
            this.lblTasksCountInfo.Text = "lblTasksCountInfo";
            this.lblTasksCountInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dtpTaskTime2
            // 
            this.dtpTaskTime2.Enabled = false;
            this.dtpTaskTime2.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpTaskTime2.Location = new System.Drawing.Point(190, 138);
            this.dtpTaskTime2.Name = "dtpTaskTime2";
            this.dtpTaskTime2.ShowUpDown = true;
            this.dtpTaskTime2.Size = new System.Drawing.Size(96, 20);
            this.dtpTaskTime2.TabIndex = 27;
            // 
            // dtpTaskTime3
            // 
            this.dtpTaskTime3.Enabled = false;
            this.dtpTaskTime3.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpTaskTime3.Location = new System.Drawing.Point(190, 165);
            this.dtpTaskTime3.Name = "dtpTaskTime3";
            this.dtpTaskTime3.ShowUpDown = true;
            this.dtpTaskTime3.Size = new System.Drawing.Size(96, 20);
            this.dtpTaskTime3.TabIndex = 28;
            // 
            // dtpTaskTime4
            // 
            this.dtpTaskTime4.Enabled = false;
            this.dtpTaskTime4.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpTaskTime4.Location = new System.Drawing.Point(190, 192);
            this.dtpTaskTime4.Name = "dtpTaskTime4";
            this.dtpTaskTime4.ShowUpDown = true;
            this.dtpTaskTime4.Size = new System.Drawing.Size(96, 20);
            this.dtpTaskTime4.TabIndex = 29;
            // 
            // dtpTaskTime5
            // 
            this.dtpTaskTime5.Enabled = false;
            this.dtpTaskTime5.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpTaskTime5.Location = new System.Drawing.Point(190, 220);
            this.dtpTaskTime5.Name = "dtpTaskTime5";
            this.dtpTaskTime5.ShowUpDown = true;
            this.dtpTaskTime5.Size = new System.Drawing.Size(96, 20);
            this.dtpTaskTime5.TabIndex = 30;
            // 
            // dtpTaskTime6
            // 
            this.dtpTaskTime6.Enabled = false;
            this.dtpTaskTime6.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpTaskTime6.Location = new System.Drawing.Point(190, 247);
            this.dtpTaskTime6.Name = "dtpTaskTime6";
            this.dtpTaskTime6.ShowUpDown = true;
            this.dtpTaskTime6.Size = new System.Drawing.Size(96, 20);
            this.dtpTaskTime6.TabIndex = 31;
            // 
            // nudTasksCount
            // 
            this.nudTasksCount.Location = new System.Drawing.Point(190, 86);
            this.nudTasksCount.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.nudTasksCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudTasksCount.Name = "nudTasksCount";
            this.nudTasksCount.Size = new System.Drawing.Size(38, 20);
            this.nudTasksCount.TabIndex = 7;
            this.nudTasksCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudTasksCount.ValueChanged += new System.EventHandler(this.nudTasksCount_ValueChanged);
            // 
            // DPScheduledTasks
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dtpTaskTime6);
            this.Controls.Add(this.dtpTaskTime5);
            this.Controls.Add(this.dtpTaskTime4);
            this.Controls.Add(this.dtpTaskTime3);
            this.Controls.Add(this.dtpTaskTime2);
            this.Controls.Add(this.dtpTaskTime1);
            this.Controls.Add(this.lblTaskTime6);
            this.Controls.Add(this.lblTaskTime5);
            this.Controls.Add(this.lblTaskTime4);
            this.Controls.Add(this.lblTaskTime3);
            this.Controls.Add(this.lblTaskTime2);
            this.Controls.Add(this.lblTaskTime1);
            this.Controls.Add(this.nudTasksCount);
            this.Controls.Add(this.lblTasksCount);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.chkTasksEnabled);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblTasksCountInfo);
            this.Name = "DPScheduledTasks";
            this.Size = new System.Drawing.Size(500, 318);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTasksCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
