/*
 * A modal dialog edits three play values reached through a pointer that Module1.lpn returns for
 * the given user attributes: a double interval at offset 0, a double step at offset 8 and an int
 * unit index at offset 16. The constructor loads the localized texts and fills the unit list, then
 * reads the stored values into the controls. Event handlers keep the step tied to the interval, or
 * let the user edit it freely, and fit the step box's range to the chosen unit. btnOK_Click writes
 * the values back through the same pointer, so the attributes must stay valid until the dialog
 * closes.
 */
namespace Astd_TndVO
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog that edits the play interval, the step and the step unit held in the TPlayParams of
    /// the given user attributes. Values are written back only when OK is clicked.
    /// </summary>
    internal class FormPlayEdit : Form
    {
        /// <summary>
        /// Not owned by the dialog. It is read in the constructor and dereferenced again when OK is
        /// clicked.
        /// </summary>
        private unsafe TndVO_UserAttr* m_pUserAttr;

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblPlayInterval;
        private System.Windows.Forms.NumericUpDown nudPlayInterval;
        private System.Windows.Forms.GroupBox gbPlayStep;
        private System.Windows.Forms.Label lblPlayIntervalSec;
        private System.Windows.Forms.NumericUpDown nudPlayStep;
        private System.Windows.Forms.RadioButton rbPlayStepCustom;
        private System.Windows.Forms.RadioButton rbPlayStepEqInterval;
        private System.Windows.Forms.ComboBox cbPlayStepUnit;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormPlayEdit"/> class.
        /// </summary>
        public unsafe FormPlayEdit(TndVO_UserAttr* pUserAttr)
        {
            // If initialisation throws, the form is disposed before the exception leaves the
            // constructor.
            bool finished = false;
            try
            {
                // This must run first, because it creates every control and wires the change
                // handlers that the later Value and Checked assignments fire.
                InitializeComponent();

                m_pUserAttr = pUserAttr;

                Text = ResourceLoader.loadLocaleString(1261u);

                lblPlayInterval.Text = ResourceLoader.loadLocaleString(1262u);
                lblPlayIntervalSec.Text = ResourceLoader.loadLocaleString(1263u);

                gbPlayStep.Text = ResourceLoader.loadLocaleString(1267u);
                rbPlayStepEqInterval.Text = ResourceLoader.loadLocaleString(1268u);
                rbPlayStepCustom.Text = ResourceLoader.loadLocaleString(1269u);

                btnOK.Text = ResourceLoader.loadLocaleString(206u);
                btnCancel.Text = ResourceLoader.loadLocaleString(208u);

                // The item order defines the unit index stored at offset 16. Index 0 must stay
                // seconds, because that unit allows fractional steps.
                cbPlayStepUnit.Items.Add(ResourceLoader.loadLocaleString(1263u));
                cbPlayStepUnit.Items.Add(ResourceLoader.loadLocaleString(1264u));
                cbPlayStepUnit.Items.Add(ResourceLoader.loadLocaleString(1265u));
                cbPlayStepUnit.Items.Add(ResourceLoader.loadLocaleString(1266u));

                TPlayParams* pParams = Module1.lpn(m_pUserAttr);

                // A stored value below Minimum is raised to it, so a stored 0.0 shows as 0.1.
                decimal playInterval = Math.Max(nudPlayInterval.Minimum, (decimal)(*(double*)pParams));
                // Maximum is raised before a stored value could exceed it, since setting Value
                // above Maximum throws.
                nudPlayInterval.Maximum = Math.Max(nudPlayInterval.Maximum, playInterval);
                // Neither radio button is checked yet, so the interval handler fired here changes
                // nothing.
                nudPlayInterval.Value = playInterval;

                // The step box's Minimum is still the default 0 here. Selecting the unit below
                // fires cbPlayStepUnit_SelectedIndexChanged, which raises Minimum and so clamps
                // the value. For example, a stored 0.5 with unit 1 becomes 1.
                decimal playStep = Math.Max(nudPlayStep.Minimum, (decimal)(*(double*)((nint)pParams + 8)));
                nudPlayStep.Maximum = Math.Max(nudPlayStep.Maximum, playStep);
                nudPlayStep.Value = playStep;

                // An out-of-range stored unit index falls back to index 0 (seconds).
                if (cbPlayStepUnit.Items.Count > *(int*)((nint)pParams + 16))
                {
                    cbPlayStepUnit.SelectedIndex = *(int*)((nint)pParams + 16);
                }
                else
                {
                    cbPlayStepUnit.SelectedIndex = 0;
                }

                // "Step equals interval" is chosen only when both values match and the unit is
                // seconds.
                if (nudPlayInterval.Value == nudPlayStep.Value && *(int*)((nint)pParams + 16) == 0)
                {
                    // Checking one radio button unchecks the other in gbPlayStep. The change
                    // handler then copies the interval into the step and disables the step
                    // controls.
                    rbPlayStepEqInterval.Checked = true;
                }
                else
                {
                    rbPlayStepCustom.Checked = true;
                }

                nudPlayStep_ValueChanged(null, null);

                finished = true;
            }
            finally
            {
                if (!finished)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // base.Dispose sits in finally, so base cleanup still runs if disposing the components
            // throws.
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            lblPlayInterval = new System.Windows.Forms.Label();
            nudPlayInterval = new System.Windows.Forms.NumericUpDown();
            gbPlayStep = new System.Windows.Forms.GroupBox();
            cbPlayStepUnit = new System.Windows.Forms.ComboBox();
            nudPlayStep = new System.Windows.Forms.NumericUpDown();
            rbPlayStepCustom = new System.Windows.Forms.RadioButton();
            rbPlayStepEqInterval = new System.Windows.Forms.RadioButton();
            lblPlayIntervalSec = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(nudPlayInterval)).BeginInit();
            gbPlayStep.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(nudPlayStep)).BeginInit();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(319, 162);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(238, 162);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 2;
            btnOK.Text = "btnOK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new System.EventHandler(btnOK_Click);
            // 
            // lblPlayInterval
            // 
            lblPlayInterval.Location = new System.Drawing.Point(12, 20);
            lblPlayInterval.Name = "lblPlayInterval";
            lblPlayInterval.Size = new System.Drawing.Size(173, 13);
            lblPlayInterval.TabIndex = 10;
            lblPlayInterval.Text = "lblPlayInterval";
            lblPlayInterval.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudPlayInterval
            // 
            nudPlayInterval.DecimalPlaces = 1;
            nudPlayInterval.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudPlayInterval.Location = new System.Drawing.Point(191, 18);
            nudPlayInterval.Margin = new Padding(3, 12, 12, 3);
            nudPlayInterval.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            nudPlayInterval.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            nudPlayInterval.Name = "nudPlayInterval";
            nudPlayInterval.Size = new System.Drawing.Size(62, 20);
            nudPlayInterval.TabIndex = 0;
            nudPlayInterval.Value = new decimal(new int[] { 1, 0, 0, 0 });
            nudPlayInterval.ValueChanged += new System.EventHandler(nudPlayInterval_ValueChanged);
            // 
            // gbPlayStep
            // 
            gbPlayStep.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            gbPlayStep.Controls.Add(cbPlayStepUnit);
            gbPlayStep.Controls.Add(nudPlayStep);
            gbPlayStep.Controls.Add(rbPlayStepCustom);
            gbPlayStep.Controls.Add(rbPlayStepEqInterval);
            gbPlayStep.Location = new System.Drawing.Point(13, 54);
            gbPlayStep.Name = "gbPlayStep";
            gbPlayStep.Size = new System.Drawing.Size(377, 90);
            gbPlayStep.TabIndex = 1;
            gbPlayStep.TabStop = false;
            gbPlayStep.Text = "gbPlayStep";
            // 
            // cbPlayStepUnit
            // 
            cbPlayStepUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            cbPlayStepUnit.FormattingEnabled = true;
            cbPlayStepUnit.Location = new System.Drawing.Point(255, 56);
            cbPlayStepUnit.Name = "cbPlayStepUnit";
            cbPlayStepUnit.Size = new System.Drawing.Size(109, 21);
            cbPlayStepUnit.TabIndex = 3;
            cbPlayStepUnit.SelectedIndexChanged += new System.EventHandler(cbPlayStepUnit_SelectedIndexChanged);
            // 
            // nudPlayStep
            // 
            nudPlayStep.Location = new System.Drawing.Point(178, 57);
            nudPlayStep.Margin = new Padding(3, 12, 12, 3);
            nudPlayStep.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            nudPlayStep.Name = "nudPlayStep";
            nudPlayStep.Size = new System.Drawing.Size(62, 20);
            nudPlayStep.TabIndex = 2;
            nudPlayStep.Value = new decimal(new int[] { 1, 0, 0, 0 });
            nudPlayStep.ValueChanged += new System.EventHandler(nudPlayStep_ValueChanged);
            // 
            // rbPlayStepCustom
            // 
            rbPlayStepCustom.AutoSize = true;
            rbPlayStepCustom.Location = new System.Drawing.Point(15, 57);
            rbPlayStepCustom.Name = "rbPlayStepCustom";
            rbPlayStepCustom.Size = new System.Drawing.Size(111, 17);
            rbPlayStepCustom.TabIndex = 1;
            rbPlayStepCustom.TabStop = true;
            rbPlayStepCustom.Text = "rbPlayStepCustom";
            rbPlayStepCustom.UseVisualStyleBackColor = true;
            rbPlayStepCustom.CheckedChanged += new System.EventHandler(rbPlayStep_CheckedChanged);
            // 
            // rbPlayStepEqInterval
            // 
            rbPlayStepEqInterval.AutoSize = true;
            rbPlayStepEqInterval.Location = new System.Drawing.Point(15, 25);
            rbPlayStepEqInterval.Name = "rbPlayStepEqInterval";
            rbPlayStepEqInterval.Size = new System.Drawing.Size(124, 17);
            rbPlayStepEqInterval.TabIndex = 0;
            rbPlayStepEqInterval.TabStop = true;
            rbPlayStepEqInterval.Text = "rbPlayStepEqInterval";
            rbPlayStepEqInterval.UseVisualStyleBackColor = true;
            rbPlayStepEqInterval.CheckedChanged += new System.EventHandler(rbPlayStep_CheckedChanged);
            // 
            // lblPlayIntervalSec
            // 
            lblPlayIntervalSec.Location = new System.Drawing.Point(265, 20);
            lblPlayIntervalSec.Name = "lblPlayIntervalSec";
            lblPlayIntervalSec.Size = new System.Drawing.Size(112, 13);
            lblPlayIntervalSec.TabIndex = 20;
            lblPlayIntervalSec.Text = "lblPlayIntervalSec";
            lblPlayIntervalSec.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FormPlayEdit
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(402, 193);
            Controls.Add(gbPlayStep);
            Controls.Add(lblPlayIntervalSec);
            Controls.Add(lblPlayInterval);
            Controls.Add(nudPlayInterval);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormPlayEdit";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "FormPlayEdit";
            ((System.ComponentModel.ISupportInitialize)(nudPlayInterval)).EndInit();
            gbPlayStep.ResumeLayout(false);
            gbPlayStep.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(nudPlayStep)).EndInit();
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// While the step is tied to the interval, it follows the interval in seconds.
        /// </summary>
        private void nudPlayInterval_ValueChanged(object sender, System.EventArgs e)
        {
            if (rbPlayStepEqInterval.Checked)
            {
                // The unit is switched to seconds before the value is copied. Its Minimum of 0.1
                // lets an interval such as 0.5 fit. Under a unit with Minimum 1, that assignment
                // would throw.
                cbPlayStepUnit.SelectedIndex = 0;
                nudPlayStep.Value = nudPlayInterval.Value;
            }
        }

        private void rbPlayStep_CheckedChanged(object sender, System.EventArgs e)
        {
            // Both radio buttons share this handler, so one click runs it twice. Re-running the
            // sync is harmless, and it makes the step match at once when the tied mode is chosen.
            nudPlayInterval_ValueChanged(null, null);

            nudPlayStep.Enabled = rbPlayStepCustom.Checked;
            cbPlayStepUnit.Enabled = rbPlayStepCustom.Checked;
        }

        private void nudPlayStep_ValueChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Seconds allow 0.1 steps with the interval's precision. Other units allow whole numbers
        /// from 1 only.
        /// </summary>
        private void cbPlayStepUnit_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            double MIN_SEC_STEP = 0.1;
            int MIN_OTHER_STEP = 1;

            if (cbPlayStepUnit.SelectedIndex == 0)
            {
                // Raising Minimum clamps the current step upward, and lowering it does not restore
                // the old value. For example, 0.3 in seconds becomes 1 under another unit and
                // stays 1 after switching back.
                nudPlayStep.Minimum = (decimal)MIN_SEC_STEP;
                // The step box copies the interval's precision, which is one decimal place, so
                // both boxes show steps of 0.1 alike.
                nudPlayStep.DecimalPlaces = nudPlayInterval.DecimalPlaces;
                nudPlayStep.Increment = (decimal)MIN_SEC_STEP;
            }
            else
            {
                nudPlayStep.Minimum = MIN_OTHER_STEP;
                nudPlayStep.DecimalPlaces = 0;
                nudPlayStep.Increment = MIN_OTHER_STEP;
            }
        }

        /// <summary>
        /// btnOK has DialogResult.OK, so this runs before the dialog closes. Cancel has no handler,
        /// so cancelling writes nothing.
        /// </summary>
        private unsafe void btnOK_Click(object sender, System.EventArgs e)
        {
            // The offsets here must match the ones the constructor reads. The unit is stored as
            // the combo box's selected index.
            TPlayParams* pParams = Module1.lpn(m_pUserAttr);

            *(double*)pParams = (double)(nudPlayInterval.Value);
            *(double*)((nint)pParams + 8) = (double)(nudPlayStep.Value);
            *(int*)((nint)pParams + 16) = cbPlayStepUnit.SelectedIndex;
        }
    }
}
