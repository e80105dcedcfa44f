/*
 * Provides a fixed-size OK/Cancel dialog with two tab pages, one for the Y axis and one for the X
 * axis, each holding a current-range group and a range group. The Y page uses combo boxes and
 * radio buttons, and the X page uses date and time pickers. InitializeComponent builds the layout
 * and wires the event handlers. The helper methods read a native axis set and the trend view
 * object to fill combo boxes, snap values to limits and merge date and time parts. Dispose sends
 * both disposing paths through ReleaseManaged or ReleaseUnmanaged and always finishes with the
 * base Dispose.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
    internal partial class FormScaleEdit : Form
    {
        private unsafe CScaleAxesUndoRedoOp* m_pScaleAxesUndoRedoOp;
        /// <summary>
        /// Native axis set that InitComboBoxCurRangeY passes to Module1 to get the option type and
        /// each axis ID.
        /// </summary>
        private unsafe CTndVO_AxeSet* m_pAxes;

        /// <summary>
        /// Supplies the discrete reference tables, looked up by axis ID.
        /// </summary>
        private TrendViewObject m_pTndVO_DO;

        private ComboBox cbCurRangeBeginY;

        private ComboBox cbCurRangeEndY;

        private Panel panel2;

        private Label lblRangeUnitToY;

        private RadioButton rbRangeEndUserY;

        private RadioButton rbRangeEndDataY;

        private ComboBox cbRangeEndY;

        private Label lblRangeToY;

        private Panel panel1;

        private RadioButton rbRangeBeginUserY;

        private RadioButton rbRangeBeginDataY;

        private ComboBox cbRangeBeginY;

        private Label lblRangeUnitFromY;

        private Label lblRangeFromY;

        private Button btnCancel;

        private Button btnOK;

        private TabControl tabControl;

        private TabPage tpAxeY;

        private GroupBox grpCurRangeY;

        private Label lblCurRangeFromY;

        private GroupBox grpTndName;

        private ComboBox cbUnitsY;

        private TabPage tpAxeX;

        private GroupBox grpCurRangeX;

        private Label lblCurRangeFromX;

        private GroupBox grpAxeXUnit;

        private Label lblForUnitY;

        private Label lblCurRangeToY;

        private Label lblCuRangeUnitY;

        private Label lblForUnitX;

        private DateTimePicker dtpCurRangeBeginDateX;

        private DateTimePicker dtpCurRangeBeginTimeX;

        private DateTimePicker dtpCurRangeEndTimeX;

        private DateTimePicker dtpCurRangeEndDateX;

        private Label lblCurRangeToX;

        private GroupBox grpRangeX;

        private Label lblRangeEndTimeX;

        private Label lblRangeBeginTimeX;

        private Label lblRangeEndDateX;

        private Label lblRangeBeginDateX;

        private Label lblRangeToX;

        private Label lblRangeFromX;

        private GroupBox grpRangeY;

        private Label lblUnitX;

        private Container components;

        private void ReleaseUnmanaged()
        {
        }

        private void ReleaseManaged()
        {
            if (components != null)
            {
                IDisposable disposable = components;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            // Managed release also runs the unmanaged release, so the disposing path covers both.
            ReleaseUnmanaged();
        }

        /// <summary>
        /// Clears the combo box first, so a non-discrete axis set or a null table leaves it empty;
        /// otherwise adds each table entry's Name in table order.
        /// </summary>
        protected unsafe void InitComboBoxCurRangeY(ComboBox comboBox, int nAxeIndex)
        {
            int num = 0;
            TrendsViewRefTableItem[] array = null;
            comboBox.Items.Clear();
            TTnd_VO_OptionType num2 = Module1.GetAxeSetOptionType(m_pAxes);
            if (num2 != TTnd_VO_OptionType.TND_VO_OPTION_TRENDS_DISCRETE)
            {
                return;
            }
            array = m_pTndVO_DO.GetDiscreteRefTableByID(Module1.GetAxeSetAxeID(m_pAxes, nAxeIndex));
            if (array != null)
            {
                for (num = 0; num < array.Length; num++)
                {
                    comboBox.Items.Add(array[num].Name);
                }
            }
        }

        /// <summary>
        /// Returns limit when both round to the same value at the given digits, else value
        /// unchanged; e.g. 9.99996 with limit 10 and 4 digits gives 10, while 9.9 stays 9.9.
        /// </summary>
        protected double RoundTo(double value, double limit, int digits)
        {
            double result;
            if (Math.Round(value, digits) == Math.Round(limit, digits))
            {
                result = limit;
            }
            else
            {
                result = value;
            }
            return result;
        }

        /// <summary>
        /// Takes year, month and day from date and hour through millisecond from time; the result's
        /// Kind is Unspecified.
        /// </summary>
        protected DateTime GetDateTime(DateTime date, DateTime time)
        {
            DateTime result = new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second, time.Millisecond);
            return result;
        }

        /// <summary>
        /// AcceptButton and CancelButton map Enter to btnOK and Esc to btnCancel, whose
        /// DialogResult values close the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            tabControl = new System.Windows.Forms.TabControl();
            tpAxeY = new System.Windows.Forms.TabPage();
            grpRangeY = new System.Windows.Forms.GroupBox();
            panel2 = new System.Windows.Forms.Panel();
            lblRangeUnitToY = new System.Windows.Forms.Label();
            rbRangeEndUserY = new System.Windows.Forms.RadioButton();
            rbRangeEndDataY = new System.Windows.Forms.RadioButton();
            cbRangeEndY = new System.Windows.Forms.ComboBox();
            lblRangeToY = new System.Windows.Forms.Label();
            panel1 = new System.Windows.Forms.Panel();
            rbRangeBeginUserY = new System.Windows.Forms.RadioButton();
            rbRangeBeginDataY = new System.Windows.Forms.RadioButton();
            cbRangeBeginY = new System.Windows.Forms.ComboBox();
            lblRangeUnitFromY = new System.Windows.Forms.Label();
            lblRangeFromY = new System.Windows.Forms.Label();
            grpCurRangeY = new System.Windows.Forms.GroupBox();
            cbCurRangeEndY = new System.Windows.Forms.ComboBox();
            cbCurRangeBeginY = new System.Windows.Forms.ComboBox();
            lblCurRangeToY = new System.Windows.Forms.Label();
            lblCuRangeUnitY = new System.Windows.Forms.Label();
            lblCurRangeFromY = new System.Windows.Forms.Label();
            grpTndName = new System.Windows.Forms.GroupBox();
            lblForUnitY = new System.Windows.Forms.Label();
            cbUnitsY = new System.Windows.Forms.ComboBox();
            tpAxeX = new System.Windows.Forms.TabPage();
            grpRangeX = new System.Windows.Forms.GroupBox();
            lblRangeEndTimeX = new System.Windows.Forms.Label();
            lblRangeBeginTimeX = new System.Windows.Forms.Label();
            lblRangeEndDateX = new System.Windows.Forms.Label();
            lblRangeBeginDateX = new System.Windows.Forms.Label();
            lblRangeToX = new System.Windows.Forms.Label();
            lblRangeFromX = new System.Windows.Forms.Label();
            grpCurRangeX = new System.Windows.Forms.GroupBox();
            dtpCurRangeEndTimeX = new System.Windows.Forms.DateTimePicker();
            dtpCurRangeEndDateX = new System.Windows.Forms.DateTimePicker();
            lblCurRangeToX = new System.Windows.Forms.Label();
            dtpCurRangeBeginTimeX = new System.Windows.Forms.DateTimePicker();
            dtpCurRangeBeginDateX = new System.Windows.Forms.DateTimePicker();
            lblCurRangeFromX = new System.Windows.Forms.Label();
            grpAxeXUnit = new System.Windows.Forms.GroupBox();
            lblUnitX = new System.Windows.Forms.Label();
            lblForUnitX = new System.Windows.Forms.Label();
            tabControl.SuspendLayout();
            tpAxeY.SuspendLayout();
            grpRangeY.SuspendLayout();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            grpCurRangeY.SuspendLayout();
            grpTndName.SuspendLayout();
            tpAxeX.SuspendLayout();
            grpRangeX.SuspendLayout();
            grpCurRangeX.SuspendLayout();
            grpAxeXUnit.SuspendLayout();
            SuspendLayout();
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(343, 296);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(262, 296);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 2;
            btnOK.Text = "btnOK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new System.EventHandler(btnOK_Click);
            tabControl.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            tabControl.Controls.Add(tpAxeY);
            tabControl.Controls.Add(tpAxeX);
            tabControl.Location = new System.Drawing.Point(6, 7);
            tabControl.Multiline = true;
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            tabControl.Size = new System.Drawing.Size(414, 286);
            tabControl.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            tabControl.TabIndex = 13;
            tpAxeY.Controls.Add(grpRangeY);
            tpAxeY.Controls.Add(grpCurRangeY);
            tpAxeY.Controls.Add(grpTndName);
            tpAxeY.Location = new System.Drawing.Point(4, 22);
            tpAxeY.Name = "tpAxeY";
            tpAxeY.Padding = new System.Windows.Forms.Padding(3);
            tpAxeY.Size = new System.Drawing.Size(406, 260);
            tpAxeY.TabIndex = 4;
            tpAxeY.Text = "tpAxeY";
            tpAxeY.UseVisualStyleBackColor = true;
            grpRangeY.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            grpRangeY.Controls.Add(panel2);
            grpRangeY.Controls.Add(panel1);
            grpRangeY.Location = new System.Drawing.Point(15, 118);
            grpRangeY.Margin = new System.Windows.Forms.Padding(12, 3, 12, 3);
            grpRangeY.Name = "grpRangeY";
            grpRangeY.Size = new System.Drawing.Size(376, 127);
            grpRangeY.TabIndex = 2;
            grpRangeY.TabStop = false;
            grpRangeY.Text = "grpRangeY";
            panel2.Controls.Add(lblRangeUnitToY);
            panel2.Controls.Add(rbRangeEndUserY);
            panel2.Controls.Add(rbRangeEndDataY);
            panel2.Controls.Add(cbRangeEndY);
            panel2.Controls.Add(lblRangeToY);
            panel2.Location = new System.Drawing.Point(0, 68);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(376, 55);
            panel2.TabIndex = 18;
            lblRangeUnitToY.Location = new System.Drawing.Point(276, 34);
            lblRangeUnitToY.Name = "lblRangeUnitToY";
            lblRangeUnitToY.Size = new System.Drawing.Size(86, 13);
            lblRangeUnitToY.TabIndex = 21;
            lblRangeUnitToY.Text = "lblRangeUnitToY";
            lblRangeUnitToY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            rbRangeEndUserY.AutoSize = true;
            rbRangeEndUserY.Location = new System.Drawing.Point(46, 32);
            rbRangeEndUserY.Name = "rbRangeEndUserY";
            rbRangeEndUserY.Size = new System.Drawing.Size(114, 17);
            rbRangeEndUserY.TabIndex = 18;
            rbRangeEndUserY.Text = "rbRangeEndUserY";
            rbRangeEndUserY.UseVisualStyleBackColor = true;
            rbRangeEndUserY.CheckedChanged += new System.EventHandler(rbRangeY_CheckedChanged);
            rbRangeEndDataY.AutoSize = true;
            rbRangeEndDataY.Location = new System.Drawing.Point(46, 9);
            rbRangeEndDataY.Name = "rbRangeEndDataY";
            rbRangeEndDataY.Size = new System.Drawing.Size(115, 17);
            rbRangeEndDataY.TabIndex = 17;
            rbRangeEndDataY.Text = "rbRangeEndDataY";
            rbRangeEndDataY.UseVisualStyleBackColor = true;
            rbRangeEndDataY.CheckedChanged += new System.EventHandler(rbRangeY_CheckedChanged);
            cbRangeEndY.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            cbRangeEndY.FormattingEnabled = true;
            cbRangeEndY.Location = new System.Drawing.Point(178, 31);
            cbRangeEndY.Name = "cbRangeEndY";
            cbRangeEndY.Size = new System.Drawing.Size(89, 21);
            cbRangeEndY.TabIndex = 19;
            cbRangeEndY.Validating += new System.ComponentModel.CancelEventHandler(cbRangeY_Validating);
            lblRangeToY.Location = new System.Drawing.Point(12, 11);
            lblRangeToY.Name = "lblRangeToY";
            lblRangeToY.Size = new System.Drawing.Size(28, 13);
            lblRangeToY.TabIndex = 20;
            lblRangeToY.Text = "lblRangeToY";
            lblRangeToY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            panel1.Controls.Add(rbRangeBeginUserY);
            panel1.Controls.Add(rbRangeBeginDataY);
            panel1.Controls.Add(cbRangeBeginY);
            panel1.Controls.Add(lblRangeUnitFromY);
            panel1.Controls.Add(lblRangeFromY);
            panel1.Location = new System.Drawing.Point(0, 11);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(376, 55);
            panel1.TabIndex = 17;
            rbRangeBeginUserY.AutoSize = true;
            rbRangeBeginUserY.Location = new System.Drawing.Point(46, 32);
            rbRangeBeginUserY.Name = "rbRangeBeginUserY";
            rbRangeBeginUserY.Size = new System.Drawing.Size(122, 17);
            rbRangeBeginUserY.TabIndex = 12;
            rbRangeBeginUserY.TabStop = true;
            rbRangeBeginUserY.Text = "rbRangeBeginUserY";
            rbRangeBeginUserY.UseVisualStyleBackColor = true;
            rbRangeBeginUserY.CheckedChanged += new System.EventHandler(rbRangeY_CheckedChanged);
            rbRangeBeginDataY.AutoSize = true;
            rbRangeBeginDataY.Location = new System.Drawing.Point(46, 9);
            rbRangeBeginDataY.Name = "rbRangeBeginDataY";
            rbRangeBeginDataY.Size = new System.Drawing.Size(123, 17);
            rbRangeBeginDataY.TabIndex = 11;
            rbRangeBeginDataY.TabStop = true;
            rbRangeBeginDataY.Text = "rbRangeBeginDataY";
            rbRangeBeginDataY.UseVisualStyleBackColor = true;
            rbRangeBeginDataY.CheckedChanged += new System.EventHandler(rbRangeY_CheckedChanged);
            cbRangeBeginY.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            cbRangeBeginY.FormattingEnabled = true;
            cbRangeBeginY.Location = new System.Drawing.Point(178, 31);
            cbRangeBeginY.Name = "cbRangeBeginY";
            cbRangeBeginY.Size = new System.Drawing.Size(89, 21);
            cbRangeBeginY.TabIndex = 13;
            cbRangeBeginY.Validating += new System.ComponentModel.CancelEventHandler(cbRangeY_Validating);
            lblRangeUnitFromY.Location = new System.Drawing.Point(276, 34);
            lblRangeUnitFromY.Name = "lblRangeUnitFromY";
            lblRangeUnitFromY.Size = new System.Drawing.Size(86, 13);
            lblRangeUnitFromY.TabIndex = 15;
            lblRangeUnitFromY.Text = "lblRangeUnitFromY";
            lblRangeUnitFromY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblRangeFromY.Location = new System.Drawing.Point(12, 11);
            lblRangeFromY.Name = "lblRangeFromY";
            lblRangeFromY.Size = new System.Drawing.Size(28, 13);
            lblRangeFromY.TabIndex = 14;
            lblRangeFromY.Text = "lblRangeFromY";
            lblRangeFromY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            grpCurRangeY.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            grpCurRangeY.Controls.Add(cbCurRangeEndY);
            grpCurRangeY.Controls.Add(cbCurRangeBeginY);
            grpCurRangeY.Controls.Add(lblCurRangeToY);
            grpCurRangeY.Controls.Add(lblCuRangeUnitY);
            grpCurRangeY.Controls.Add(lblCurRangeFromY);
            grpCurRangeY.Location = new System.Drawing.Point(15, 66);
            grpCurRangeY.Margin = new System.Windows.Forms.Padding(12, 3, 12, 3);
            grpCurRangeY.Name = "grpCurRangeY";
            grpCurRangeY.Size = new System.Drawing.Size(376, 46);
            grpCurRangeY.TabIndex = 1;
            grpCurRangeY.TabStop = false;
            grpCurRangeY.Text = "grpCurRangeY";
            cbCurRangeEndY.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            cbCurRangeEndY.FormattingEnabled = true;
            cbCurRangeEndY.Location = new System.Drawing.Point(178, 19);
            cbCurRangeEndY.Name = "cbCurRangeEndY";
            cbCurRangeEndY.Size = new System.Drawing.Size(89, 21);
            cbCurRangeEndY.TabIndex = 1;
            cbCurRangeEndY.Validating += new System.ComponentModel.CancelEventHandler(cbCurRangeY_Validating);
            cbCurRangeBeginY.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            cbCurRangeBeginY.FormattingEnabled = true;
            cbCurRangeBeginY.Location = new System.Drawing.Point(46, 19);
            cbCurRangeBeginY.Name = "cbCurRangeBeginY";
            cbCurRangeBeginY.Size = new System.Drawing.Size(89, 21);
            cbCurRangeBeginY.TabIndex = 0;
            cbCurRangeBeginY.Validating += new System.ComponentModel.CancelEventHandler(cbCurRangeY_Validating);
            lblCurRangeToY.Location = new System.Drawing.Point(144, 22);
            lblCurRangeToY.Name = "lblCurRangeToY";
            lblCurRangeToY.Size = new System.Drawing.Size(28, 13);
            lblCurRangeToY.TabIndex = 11;
            lblCurRangeToY.Text = "lblCurRangeToY";
            lblCurRangeToY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            lblCuRangeUnitY.Location = new System.Drawing.Point(276, 22);
            lblCuRangeUnitY.Name = "lblCuRangeUnitY";
            lblCuRangeUnitY.Size = new System.Drawing.Size(86, 13);
            lblCuRangeUnitY.TabIndex = 10;
            lblCuRangeUnitY.Text = "lblCuRangeUnitY";
            lblCuRangeUnitY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblCurRangeFromY.Location = new System.Drawing.Point(12, 22);
            lblCurRangeFromY.Name = "lblCurRangeFromY";
            lblCurRangeFromY.Size = new System.Drawing.Size(28, 13);
            lblCurRangeFromY.TabIndex = 7;
            lblCurRangeFromY.Text = "lblCurRangeFromY";
            lblCurRangeFromY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            grpTndName.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            grpTndName.Controls.Add(lblForUnitY);
            grpTndName.Controls.Add(cbUnitsY);
            grpTndName.Location = new System.Drawing.Point(15, 15);
            grpTndName.Margin = new System.Windows.Forms.Padding(12, 12, 12, 3);
            grpTndName.Name = "grpTndName";
            grpTndName.Size = new System.Drawing.Size(376, 45);
            grpTndName.TabIndex = 0;
            grpTndName.TabStop = false;
            lblForUnitY.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            lblForUnitY.Location = new System.Drawing.Point(6, 19);
            lblForUnitY.Name = "lblForUnitY";
            lblForUnitY.Size = new System.Drawing.Size(267, 13);
            lblForUnitY.TabIndex = 8;
            lblForUnitY.Text = "lblForUnitY";
            lblForUnitY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            cbUnitsY.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            cbUnitsY.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbUnitsY.FormattingEnabled = true;
            cbUnitsY.Location = new System.Drawing.Point(279, 16);
            cbUnitsY.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
            cbUnitsY.Name = "cbUnitsY";
            cbUnitsY.Size = new System.Drawing.Size(86, 21);
            cbUnitsY.TabIndex = 7;
            cbUnitsY.SelectedIndexChanged += new System.EventHandler(cbUnitsY_SelectedIndexChanged);
            tpAxeX.Controls.Add(grpRangeX);
            tpAxeX.Controls.Add(grpCurRangeX);
            tpAxeX.Controls.Add(grpAxeXUnit);
            tpAxeX.Location = new System.Drawing.Point(4, 22);
            tpAxeX.Name = "tpAxeX";
            tpAxeX.Padding = new System.Windows.Forms.Padding(3);
            tpAxeX.Size = new System.Drawing.Size(406, 260);
            tpAxeX.TabIndex = 5;
            tpAxeX.Text = "tpAxeX";
            tpAxeX.UseVisualStyleBackColor = true;
            grpRangeX.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            grpRangeX.Controls.Add(lblRangeEndTimeX);
            grpRangeX.Controls.Add(lblRangeBeginTimeX);
            grpRangeX.Controls.Add(lblRangeEndDateX);
            grpRangeX.Controls.Add(lblRangeBeginDateX);
            grpRangeX.Controls.Add(lblRangeToX);
            grpRangeX.Controls.Add(lblRangeFromX);
            grpRangeX.Location = new System.Drawing.Point(15, 147);
            grpRangeX.Margin = new System.Windows.Forms.Padding(12, 3, 12, 3);
            grpRangeX.Name = "grpRangeX";
            grpRangeX.Size = new System.Drawing.Size(376, 75);
            grpRangeX.TabIndex = 2;
            grpRangeX.TabStop = false;
            grpRangeX.Text = "grpRangeX";
            lblRangeEndTimeX.Location = new System.Drawing.Point(265, 47);
            lblRangeEndTimeX.Name = "lblRangeEndTimeX";
            lblRangeEndTimeX.Size = new System.Drawing.Size(100, 13);
            lblRangeEndTimeX.TabIndex = 14;
            lblRangeEndTimeX.Text = "lblRangeEndTimeX";
            lblRangeEndTimeX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblRangeBeginTimeX.Location = new System.Drawing.Point(265, 21);
            lblRangeBeginTimeX.Name = "lblRangeBeginTimeX";
            lblRangeBeginTimeX.Size = new System.Drawing.Size(100, 13);
            lblRangeBeginTimeX.TabIndex = 13;
            lblRangeBeginTimeX.Text = "lblRangeBeginTimeX";
            lblRangeBeginTimeX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblRangeEndDateX.Location = new System.Drawing.Point(143, 47);
            lblRangeEndDateX.Name = "lblRangeEndDateX";
            lblRangeEndDateX.Size = new System.Drawing.Size(100, 13);
            lblRangeEndDateX.TabIndex = 12;
            lblRangeEndDateX.Text = "lblRangeEndDateX";
            lblRangeEndDateX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblRangeBeginDateX.Location = new System.Drawing.Point(143, 21);
            lblRangeBeginDateX.Name = "lblRangeBeginDateX";
            lblRangeBeginDateX.Size = new System.Drawing.Size(100, 13);
            lblRangeBeginDateX.TabIndex = 11;
            lblRangeBeginDateX.Text = "lblRangeBeginDateX";
            lblRangeBeginDateX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblRangeToX.Location = new System.Drawing.Point(6, 47);
            lblRangeToX.Name = "lblRangeToX";
            lblRangeToX.Size = new System.Drawing.Size(131, 13);
            lblRangeToX.TabIndex = 10;
            lblRangeToX.Text = "lblRangeToX";
            lblRangeToX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            lblRangeFromX.Location = new System.Drawing.Point(6, 21);
            lblRangeFromX.Name = "lblRangeFromX";
            lblRangeFromX.Size = new System.Drawing.Size(131, 13);
            lblRangeFromX.TabIndex = 7;
            lblRangeFromX.Text = "lblRangeFromX";
            lblRangeFromX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            grpCurRangeX.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            grpCurRangeX.Controls.Add(dtpCurRangeEndTimeX);
            grpCurRangeX.Controls.Add(dtpCurRangeEndDateX);
            grpCurRangeX.Controls.Add(lblCurRangeToX);
            grpCurRangeX.Controls.Add(dtpCurRangeBeginTimeX);
            grpCurRangeX.Controls.Add(dtpCurRangeBeginDateX);
            grpCurRangeX.Controls.Add(lblCurRangeFromX);
            grpCurRangeX.Location = new System.Drawing.Point(15, 66);
            grpCurRangeX.Margin = new System.Windows.Forms.Padding(12, 3, 12, 3);
            grpCurRangeX.Name = "grpCurRangeX";
            grpCurRangeX.Size = new System.Drawing.Size(376, 75);
            grpCurRangeX.TabIndex = 1;
            grpCurRangeX.TabStop = false;
            grpCurRangeX.Text = "grpCurRangeX";
            dtpCurRangeEndTimeX.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            dtpCurRangeEndTimeX.Location = new System.Drawing.Point(265, 45);
            dtpCurRangeEndTimeX.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
            dtpCurRangeEndTimeX.Name = "dtpCurRangeEndTimeX";
            dtpCurRangeEndTimeX.ShowUpDown = true;
            dtpCurRangeEndTimeX.Size = new System.Drawing.Size(100, 20);
            dtpCurRangeEndTimeX.TabIndex = 3;
            dtpCurRangeEndTimeX.ValueChanged += new System.EventHandler(dtpCurRangeX_ValueChanged);
            dtpCurRangeEndDateX.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            dtpCurRangeEndDateX.Location = new System.Drawing.Point(143, 45);
            dtpCurRangeEndDateX.Name = "dtpCurRangeEndDateX";
            dtpCurRangeEndDateX.Size = new System.Drawing.Size(100, 20);
            dtpCurRangeEndDateX.TabIndex = 2;
            dtpCurRangeEndDateX.ValueChanged += new System.EventHandler(dtpCurRangeX_ValueChanged);
            lblCurRangeToX.Location = new System.Drawing.Point(6, 49);
            lblCurRangeToX.Name = "lblCurRangeToX";
            lblCurRangeToX.Size = new System.Drawing.Size(131, 13);
            lblCurRangeToX.TabIndex = 10;
            lblCurRangeToX.Text = "lblCurRangeToX";
            lblCurRangeToX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            dtpCurRangeBeginTimeX.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            dtpCurRangeBeginTimeX.Location = new System.Drawing.Point(265, 16);
            dtpCurRangeBeginTimeX.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
            dtpCurRangeBeginTimeX.Name = "dtpCurRangeBeginTimeX";
            dtpCurRangeBeginTimeX.ShowUpDown = true;
            dtpCurRangeBeginTimeX.Size = new System.Drawing.Size(100, 20);
            dtpCurRangeBeginTimeX.TabIndex = 1;
            dtpCurRangeBeginTimeX.ValueChanged += new System.EventHandler(dtpCurRangeX_ValueChanged);
            dtpCurRangeBeginDateX.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            dtpCurRangeBeginDateX.Location = new System.Drawing.Point(143, 19);
            dtpCurRangeBeginDateX.Name = "dtpCurRangeBeginDateX";
            dtpCurRangeBeginDateX.Size = new System.Drawing.Size(100, 20);
            dtpCurRangeBeginDateX.TabIndex = 0;
            dtpCurRangeBeginDateX.ValueChanged += new System.EventHandler(dtpCurRangeX_ValueChanged);
            lblCurRangeFromX.Location = new System.Drawing.Point(6, 23);
            lblCurRangeFromX.Name = "lblCurRangeFromX";
            lblCurRangeFromX.Size = new System.Drawing.Size(131, 13);
            lblCurRangeFromX.TabIndex = 7;
            lblCurRangeFromX.Text = "lblCurRangeFromX";
            lblCurRangeFromX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            grpAxeXUnit.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            grpAxeXUnit.Controls.Add(lblUnitX);
            grpAxeXUnit.Controls.Add(lblForUnitX);
            grpAxeXUnit.Location = new System.Drawing.Point(15, 15);
            grpAxeXUnit.Margin = new System.Windows.Forms.Padding(12, 12, 12, 3);
            grpAxeXUnit.Name = "grpAxeXUnit";
            grpAxeXUnit.Size = new System.Drawing.Size(376, 45);
            grpAxeXUnit.TabIndex = 0;
            grpAxeXUnit.TabStop = false;
            lblUnitX.Location = new System.Drawing.Point(279, 19);
            lblUnitX.Name = "lblUnitX";
            lblUnitX.Size = new System.Drawing.Size(86, 13);
            lblUnitX.TabIndex = 11;
            lblUnitX.Text = "lblUnitX";
            lblUnitX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblForUnitX.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            lblForUnitX.Location = new System.Drawing.Point(6, 19);
            lblForUnitX.Name = "lblForUnitX";
            lblForUnitX.Size = new System.Drawing.Size(267, 13);
            lblForUnitX.TabIndex = 9;
            lblForUnitX.Text = "lblForUnitX";
            lblForUnitX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            base.AcceptButton = btnOK;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = btnCancel;
            base.ClientSize = new System.Drawing.Size(426, 327);
            base.Controls.Add(tabControl);
            base.Controls.Add(btnCancel);
            base.Controls.Add(btnOK);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FormScaleEdit";
            base.ShowInTaskbar = false;
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "FormScaleEdit";
            tabControl.ResumeLayout(false);
            tpAxeY.ResumeLayout(false);
            grpRangeY.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            grpCurRangeY.ResumeLayout(false);
            grpTndName.ResumeLayout(false);
            tpAxeX.ResumeLayout(false);
            grpRangeX.ResumeLayout(false);
            grpCurRangeX.ResumeLayout(false);
            grpAxeXUnit.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// The finally blocks make sure base.Dispose runs even if a release step throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseManaged();
                }
                finally
                {
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                try
                {
                    ReleaseUnmanaged();
                }
                finally
                {
                    base.Dispose(disposing: false);
                }
            }
        }

        public class PageLocation
        {
            public Page m_Page;
        }

        /// <summary>
        /// Adds a native scale pointer to the page tag for the Y axis.
        /// </summary>
        public class PageLocationAxeY : PageLocation
        {
            public unsafe IScale* m_pScale;
        }

        /// <summary>
        /// AxeY is 0 and AxeX is 1, the same order in which tpAxeY and tpAxeX are added to
        /// tabControl.
        /// </summary>
        public enum Page
        {
            AxeY,
            AxeX
        }
    }
}
