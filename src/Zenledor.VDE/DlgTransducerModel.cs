/*
 * Runs a modal dialog that collects a new transducer model: its type, name, measure unit,
 * sensitivity unit, and default sensitivity and offset. The constructor fills the type list from
 * the reference table. Selecting a type fills the measure-unit list for the current notation and
 * rebuilds the sensitivity-unit list. Each unit change rewrites the hint labels. Numeric edits are
 * parsed and clamped as they are typed unless Plug-and-Play is checked, and the caller reads the
 * Sel* and Default* properties after OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDE
{
    internal class DlgTransducerModel : Form
    {
        private readonly RefTable m_refTable;
        private readonly RefTrsType m_defaultRefTrsType;
        /// <summary>
        /// Last accepted numeric values of the two default boxes; the text is restored to these
        /// when an edit cannot be parsed.
        /// </summary>
        private float m_PrevValueFor_DefaultSensitivity;
        private float m_PrevValueFor_DefaultOffset;
        /// <summary>
        /// Box texts saved when Plug-and-Play is checked, so unchecking can put them back.
        /// </summary>
        private string m_PrevValueSensitivity;
        private string m_PrevValueOffset;
        /// <summary>
        /// Scale for rounding the defaults to three decimal places.
        /// </summary>
        private const int m_Precission = 1000;
        private IContainer components;
        private Label lblTransducerType;
        private Label lblModelName;
        private Label lblMeasureUnit;
        private Label lblSensMeasUnit;
        private ComboBox cboTransducerType;
        private ComboBox cboMeasureUnit;
        private ComboBox cboSensMeasUnit;
        private TextBox txtModelName;
        private Button butCancel;
        private Button butOK;
        private Label lblDefaultSensitivity;
        private Label lblDefaultOffset;
        private Label lblDefaultSensitivityHint;
        private Label lblDefaultOffsetHint;
        private TextBox txtDefaultSensitivity;
        private TextBox txtDefaultOffset;
        private CheckBox chkPlugAndPlay;
        public DlgTransducerModel(RefTable refTable, RefTrsType chosenRefTrsType)
        {
            // Must be set before Initialize, which compares every listed type against it by
            // reference.
            m_defaultRefTrsType = chosenRefTrsType;
            InitializeComponent();
            LocalizeAndLoadImages();
            // Assigned before Initialize, which reads type and unit tables from it.
            m_refTable = refTable;
            Initialize();
        }
        private void LocalizeAndLoadImages()
        {
            Text = ResourceLoaderStr.GetString("DPWorkshopRoutes_TransducerModelText");
            lblTransducerType.Text = ResourceLoaderStr.GetString("DPWorkshopRoutes_lblTransducerTypeText");
            lblModelName.Text = ResourceLoaderStr.GetString("DPWorkshopRoutes_ModelNameText");
            lblMeasureUnit.Text = ResourceLoaderStr.GetString("DPWorkshopRoutes_MeasureUnitText2");
            lblSensMeasUnit.Text = ResourceLoaderStr.GetString("DPWorkshopRoutes_SensitivityMeasUnitText2");
            chkPlugAndPlay.Text = ResourceLoaderStr.GetString("DPWorkshopRoutes_PlugAndPlayCheckBoxText");
            lblDefaultSensitivity.Text = ResourceLoaderStr.GetString("DPWorkshopRoutes_DefaultSensitivity2");
            lblDefaultOffset.Text = ResourceLoaderStr.GetString("DPWorkshopRoutes_DefaultOffset2");
            butOK.Text = ResourceLoaderStr.GetString("butOKText");
            butCancel.Text = ResourceLoaderStr.GetString("butCancelText");
        }
        private void Initialize()
        {
            cboTransducerType.Items.Clear();
            cboTransducerType.DisplayMember = "TypeName";
            TransducerTypes[] trsTypes = m_refTable.TrsTypes.GetAllTrsTypes();
            // Handlers are already attached here, so these assignments run SetValueWithLimits; 1
            // and 0 are inside both ranges and pass unchanged.
            SetUpValuesByDefault();
            int posDefaultInComboBox = 0;
            for (int i = 0; i < trsTypes.Length; i++)
            {
                TransducerTypes trsType = trsTypes[i];
                RefTrsType refTrsType = m_refTable.TrsTypes.GetTrsType(trsType);
                TrsTypeEntry trsTypeEntry = new TrsTypeEntry(refTrsType, refTrsType.Name);
                int pos = cboTransducerType.Items.Add(trsTypeEntry);
                // The object casts force a reference comparison, so an operator overload on the
                // type cannot affect which entry is picked. If no entry matches, the first one
                // stays selected.
                if ((object)m_defaultRefTrsType == (object)refTrsType)
                    posDefaultInComboBox = pos;
            }
            // Moving from -1 to a real index fires cboTransducerType_SelectedIndexChanged, which
            // fills both unit lists.
            cboTransducerType.SelectedIndex = posDefaultInComboBox;
            txtModelName.Select();
            // Rebuilds the sensitivity units from the constructor's type rather than from the
            // selected entry.
            FillSensitivityMeasurementUnits(m_defaultRefTrsType.TransducerType);

            // OK stays disabled until txtModelName_TextChanged sees a non-empty name.
            butOK.Enabled = false;
            butOK.DialogResult = DialogResult.OK;
            butCancel.DialogResult = DialogResult.Cancel;
        }
        private void SetUpValuesByDefault()
        {
            m_PrevValueFor_DefaultSensitivity = 1;
            txtDefaultSensitivity.Text = m_PrevValueFor_DefaultSensitivity.ToString();
            m_PrevValueFor_DefaultOffset = 0;
            txtDefaultOffset.Text = m_PrevValueFor_DefaultOffset.ToString();            
        }
        #region Fill Measurement Units
        /// <summary>
        /// Offers units by transducer type: three (acceleration, velocity, distance) for
        /// Accelerometer, two for SeismoCoil, and only distance for any other type. All three units
        /// are looked up on every call.
        /// </summary>
        private void FillSensitivityMeasurementUnits(TransducerTypes transducerType)
        {
            RefTableUnit accUnit = m_refTable.UnitsTables.GetUnit(UnitTypes.Acceleration);
            RefTableUnit veloUnit = m_refTable.UnitsTables.GetUnit(UnitTypes.Velocity);
            RefTableUnit prbDispUnit = m_refTable.UnitsTables.GetUnit(UnitTypes.Distance);
            cboSensMeasUnit.Items.Clear();
            cboSensMeasUnit.DisplayMember = "UnitName";
            TransducerTypes tType = transducerType;
            switch (tType)
            {
                case TransducerTypes.Accelerometer:
                    cboSensMeasUnit.Items.Add(new RefTableUnitEntry(accUnit, accUnit.UnitNameAbbrev));
                    cboSensMeasUnit.Items.Add(new RefTableUnitEntry(veloUnit, veloUnit.UnitNameAbbrev));
                    cboSensMeasUnit.Items.Add(new RefTableUnitEntry(prbDispUnit, prbDispUnit.UnitNameAbbrev));
                    break;
                case TransducerTypes.SeismoCoil:
                    cboSensMeasUnit.Items.Add(new RefTableUnitEntry(accUnit, accUnit.UnitNameAbbrev));
                    cboSensMeasUnit.Items.Add(new RefTableUnitEntry(veloUnit, veloUnit.UnitNameAbbrev));
                    break;
                default:
                    cboSensMeasUnit.Items.Add(new RefTableUnitEntry(prbDispUnit, prbDispUnit.UnitNameAbbrev));
                    break;
            }
            // Fires cboMeasureUnit_SelectedIndexChanged, which is also wired to this combo, so the
            // hint labels pick up the new sensitivity unit.
            cboSensMeasUnit.SelectedIndex = 0;
        }
        #endregion
        #region Component Selections Changes Handling
        private void cboTransducerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefTrsType refTrsType = SelRefTrsType;
            UnitGroups unitGroup = refTrsType.UnitGroup;
            // Lists only units of the selected type's unit group in the current notation. Index 0
            // below assumes this returns at least one unit.
            RefTableUnit[] refTableUnits = m_refTable.UnitsTables.GetUnits(
                m_refTable.UnitsTables.GetCurrentNotation(), unitGroup);
            cboMeasureUnit.Items.Clear();
            cboMeasureUnit.DisplayMember = "UnitName";
            for (int i = 0; i < refTableUnits.Length; i++)
            {
                RefTableUnit refTableUnit = refTableUnits[i];
                
                    RefTableUnitEntry refTableUnitEntry 
                        = new RefTableUnitEntry(refTableUnit, refTableUnit.UnitNameAbbrev);
                    cboMeasureUnit.Items.Add(refTableUnitEntry);
            }
            // Updates the hints with the old sensitivity unit text; the call below corrects them
            // once the sensitivity list is rebuilt.
            cboMeasureUnit.SelectedIndex = 0;
            FillSensitivityMeasurementUnits(SelRefTrsType.TransducerType);
        }
        private void txtModelName_TextChanged(object sender, EventArgs e)
        {
            butOK.Enabled = txtModelName.Text != "";
        }
        private void cboMeasureUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shared handler for both unit combos. With sensitivity unit "S" and measure unit "M",
            // the sensitivity hint reads "S / M" and the offset hint reads "S".
            string selMeasUnit = cboMeasureUnit.Text;
            string selSensMeasUnit = cboSensMeasUnit.Text;
            lblDefaultSensitivityHint.Text = string.Format("{0} / {1}", selSensMeasUnit, selMeasUnit);
            lblDefaultOffsetHint.Text = selSensMeasUnit;
        }
        private void txtDefaultSensitivity_TextChanged(object sender, EventArgs e)
        {
            SetValueWithLimits(sender as TextBox, 0.001f, 
                100000f, ref m_PrevValueFor_DefaultSensitivity);
        }
        private void txtDefaultOffset_TextChanged(object sender, EventArgs e)
        {
            SetValueWithLimits(sender as TextBox, -100000f,
                100000f, ref m_PrevValueFor_DefaultOffset);
        }
        /// <summary>
        /// Does nothing while Plug-and-Play is checked, so its blanked boxes and stored values are
        /// left alone. Otherwise it stores a parsable value or restores the last one, then clamps.
        /// Rewriting Text re-enters this method once with a parsable value. Example: typing 0 in
        /// sensitivity parses to 0, which is below 0.001, so the box becomes 0.001. An empty or "-"
        /// box is unparsable and reverts to the previous value.
        /// </summary>
        private void SetValueWithLimits(TextBox currentTextBox, float negativeLimit, 
            float positiveLimit, ref float prevValue)
        {
            if (!chkPlugAndPlay.Checked)
            {
                if (currentTextBox == null)
                    return;

                float result;    
                // Parses with the current culture, so the decimal separator follows the user's
                // locale.
                bool isConvertible = float.TryParse(currentTextBox.Text, out result);
                if (isConvertible)
                    prevValue = result;
                else
                    currentTextBox.Text = prevValue.ToString();
                if (prevValue < negativeLimit)
                {
                    prevValue = negativeLimit;
                    currentTextBox.Text = prevValue.ToString();
                }
                if (prevValue > positiveLimit)
                {
                    prevValue = positiveLimit;
                    currentTextBox.Text = prevValue.ToString();
                }
            }
        }       
        #endregion
        private void DlgTransducerModel_Shown(object sender, EventArgs e)
        {
            ActiveControl = this.txtModelName;
        }
        private void chkPlugAndPlay_CheckedChanged(object sender, EventArgs e)
        {
            // Checked is already true when the Text assignments below fire SetValueWithLimits, so
            // the blanking is not validated. On uncheck, the restored texts are validated again.
            if (chkPlugAndPlay.Checked)
            {
                txtDefaultSensitivity.Enabled = false;
                txtDefaultOffset.Enabled = false;
                m_PrevValueSensitivity = txtDefaultSensitivity.Text;
                m_PrevValueOffset = txtDefaultOffset.Text;
                txtDefaultSensitivity.Text = "";
                txtDefaultOffset.Text = "";
            }
            else
            {
                txtDefaultSensitivity.Enabled = true;
                txtDefaultOffset.Enabled = true;
                txtDefaultSensitivity.Text = m_PrevValueSensitivity;
                txtDefaultOffset.Text = m_PrevValueOffset;
            }
        }
        #region Properties
        /// <summary>
        /// Requires a selected item; with none, the cast gives null and the member access throws.
        /// The same holds for the two unit properties.
        /// </summary>
        public RefTrsType SelRefTrsType
        {
            get
            {
                TrsTypeEntry trsTypeEntry = (TrsTypeEntry)cboTransducerType.SelectedItem;
                return trsTypeEntry.RefTransducerType;
            }
        }
        public string SelModelName
        {
            get
            {
                return txtModelName.Text;
            }
        }
        public RefTableUnit SelRefTableUnit
        {
            get
            {
                RefTableUnitEntry refTableUnitEntry = (RefTableUnitEntry)cboMeasureUnit.SelectedItem;
                return refTableUnitEntry.RefTableUnit;
            }
        }
        public RefTableUnit SelRefTableUnitSens
        {
            get
            {
                RefTableUnitEntry refTableUnitEntry = (RefTableUnitEntry)cboSensMeasUnit.SelectedItem;
                return refTableUnitEntry.RefTableUnit;
            }
        }
        /// <summary>
        /// Returns -1 when Plug-and-Play is checked. Otherwise the text is converted to float and
        /// rounded to three decimals through decimal: 2.34567 × 1000 = 2345.67, rounded to 2346,
        /// and divided back to 2.346. Math.Round on decimal sends halves to the even neighbour.
        /// </summary>
        public float DefaultSensivity
        {
            get
            {
                if (chkPlugAndPlay.Checked)
                    return -1f;
                float defSens = Convert.ToSingle(txtDefaultSensitivity.Text);
                decimal temp = Math.Round(Convert.ToDecimal(defSens * m_Precission));
                float result = (float)temp / m_Precission;
                return result;
            }
        }
        /// <summary>
        /// Same rule as DefaultSensivity for the offset, including the -1 result under
        /// Plug-and-Play.
        /// </summary>
        public float DefaultOffset
        {
            get
            {
                if (chkPlugAndPlay.Checked)
                    return -1f;
                float defOff = Convert.ToSingle(txtDefaultOffset.Text);
                decimal temp = Math.Round(Convert.ToDecimal(defOff * m_Precission));
                float result = (float)temp / m_Precission;
                return result;
            }
        }
        #endregion
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Creates and positions the controls, then attaches each handler after the control's
        /// initial Text is set, so the "0" defaults do not trigger validation. It makes OK the
        /// accept button and Cancel the cancel button.
        /// </summary>
        private void InitializeComponent()
        {
            lblTransducerType = new Label();
            lblModelName = new Label();
            lblMeasureUnit = new Label();
            lblSensMeasUnit = new Label();
            cboTransducerType = new ComboBox();
            cboMeasureUnit = new ComboBox();
            cboSensMeasUnit = new ComboBox();
            txtModelName = new TextBox();
            butCancel = new Button();
            butOK = new Button();
            lblDefaultSensitivity = new Label();
            lblDefaultOffset = new Label();
            lblDefaultSensitivityHint = new Label();
            lblDefaultOffsetHint = new Label();
            txtDefaultSensitivity = new TextBox();
            txtDefaultOffset = new TextBox();
            chkPlugAndPlay = new CheckBox();
            SuspendLayout();
            // 
            // lblTransducerType
            // 
            lblTransducerType.AutoSize = true;
            lblTransducerType.Location = new Point(12, 9);
            lblTransducerType.Name = "lblTransducerType";
            lblTransducerType.Size = new Size(87, 13);
            lblTransducerType.TabIndex = 0;
            lblTransducerType.Text = "Transducer type:";
            // 
            // lblModelName
            // 
            lblModelName.AutoSize = true;
            lblModelName.Location = new Point(12, 39);
            lblModelName.Name = "lblModelName";
            lblModelName.Size = new Size(68, 13);
            lblModelName.TabIndex = 1;
            lblModelName.Text = "Model name:";
            // 
            // lblMeasureUnit
            // 
            lblMeasureUnit.AutoSize = true;
            lblMeasureUnit.Location = new Point(12, 68);
            lblMeasureUnit.Name = "lblMeasureUnit";
            lblMeasureUnit.Size = new Size(71, 13);
            lblMeasureUnit.TabIndex = 2;
            lblMeasureUnit.Text = "Measure unit:";
            // 
            // lblSensMeasUnit
            // 
            lblSensMeasUnit.AutoSize = true;
            lblSensMeasUnit.Location = new Point(12, 94);
            lblSensMeasUnit.Name = "lblSensMeasUnit";
            lblSensMeasUnit.Size = new Size(77, 13);
            lblSensMeasUnit.TabIndex = 3;
            lblSensMeasUnit.Text = "Sensitivity unit:";
            // 
            // cboTransducerType
            // 
            cboTransducerType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cboTransducerType.DropDownStyle = ComboBoxStyle.DropDownList;
            cboTransducerType.FormattingEnabled = true;
            cboTransducerType.Location = new Point(210, 7);
            cboTransducerType.Name = "cboTransducerType";
            cboTransducerType.Size = new Size(168, 21);
            cboTransducerType.TabIndex = 4;
            cboTransducerType.SelectedIndexChanged += new EventHandler(cboTransducerType_SelectedIndexChanged);
            // 
            // cboMeasureUnit
            // 
            cboMeasureUnit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cboMeasureUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            cboMeasureUnit.FormattingEnabled = true;
            cboMeasureUnit.Location = new Point(210, 65);
            cboMeasureUnit.Name = "cboMeasureUnit";
            cboMeasureUnit.Size = new Size(168, 21);
            cboMeasureUnit.TabIndex = 5;
            cboMeasureUnit.SelectedIndexChanged += new EventHandler(cboMeasureUnit_SelectedIndexChanged);
            // 
            // cboSensMeasUnit
            // 
            cboSensMeasUnit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cboSensMeasUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            cboSensMeasUnit.FormattingEnabled = true;
            cboSensMeasUnit.Location = new Point(210, 91);
            cboSensMeasUnit.Name = "cboSensMeasUnit";
            cboSensMeasUnit.Size = new Size(168, 21);
            cboSensMeasUnit.TabIndex = 6;
            cboSensMeasUnit.SelectedIndexChanged += new EventHandler(cboMeasureUnit_SelectedIndexChanged);
            // 
            // txtModelName
            // 
            txtModelName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtModelName.Location = new Point(210, 36);
            txtModelName.Name = "txtModelName";
            txtModelName.Size = new Size(168, 20);
            txtModelName.TabIndex = 7;
            txtModelName.TextChanged += new EventHandler(txtModelName_TextChanged);
            // 
            // butCancel
            // 
            butCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            butCancel.DialogResult = DialogResult.Cancel;
            butCancel.Location = new Point(303, 219);
            butCancel.Name = "butCancel";
            butCancel.Size = new Size(75, 23);
            butCancel.TabIndex = 8;
            butCancel.Text = "Cancel";
            butCancel.UseVisualStyleBackColor = true;
            // 
            // butOK
            // 
            butOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            butOK.Location = new Point(210, 219);
            butOK.Name = "butOK";
            butOK.Size = new Size(75, 23);
            butOK.TabIndex = 9;
            butOK.Text = "OK";
            butOK.UseVisualStyleBackColor = true;
            // 
            // lblDefaultSensitivity
            // 
            lblDefaultSensitivity.AutoSize = true;
            lblDefaultSensitivity.Location = new Point(12, 148);
            lblDefaultSensitivity.Name = "lblDefaultSensitivity";
            lblDefaultSensitivity.Size = new Size(88, 13);
            lblDefaultSensitivity.TabIndex = 12;
            lblDefaultSensitivity.Text = "DefaultSensitivity";
            // 
            // lblDefaultOffset
            // 
            lblDefaultOffset.AutoSize = true;
            lblDefaultOffset.Location = new Point(12, 176);
            lblDefaultOffset.Name = "lblDefaultOffset";
            lblDefaultOffset.Size = new Size(69, 13);
            lblDefaultOffset.TabIndex = 13;
            lblDefaultOffset.Text = "DefaultOffset";
            // 
            // lblDefaultSensitivityHint
            // 
            lblDefaultSensitivityHint.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblDefaultSensitivityHint.AutoSize = true;
            lblDefaultSensitivityHint.Location = new Point(292, 151);
            lblDefaultSensitivityHint.Name = "lblDefaultSensitivityHint";
            lblDefaultSensitivityHint.Size = new Size(35, 13);
            lblDefaultSensitivityHint.TabIndex = 14;
            lblDefaultSensitivityHint.Text = "label1";
            // 
            // lblDefaultOffsetHint
            // 
            lblDefaultOffsetHint.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblDefaultOffsetHint.AutoSize = true;
            lblDefaultOffsetHint.Location = new Point(292, 176);
            lblDefaultOffsetHint.Name = "lblDefaultOffsetHint";
            lblDefaultOffsetHint.Size = new Size(35, 13);
            lblDefaultOffsetHint.TabIndex = 15;
            lblDefaultOffsetHint.Text = "label2";
            // 
            // txtDefaultSensitivity
            // 
            txtDefaultSensitivity.Location = new Point(210, 148);
            txtDefaultSensitivity.Name = "txtDefaultSensitivity";
            txtDefaultSensitivity.Size = new Size(76, 20);
            txtDefaultSensitivity.TabIndex = 16;
            txtDefaultSensitivity.Text = "0";
            txtDefaultSensitivity.TextAlign = HorizontalAlignment.Right;
            txtDefaultSensitivity.TextChanged += new EventHandler(txtDefaultSensitivity_TextChanged);
            // 
            // txtDefaultOffset
            // 
            txtDefaultOffset.Location = new Point(210, 172);
            txtDefaultOffset.Name = "txtDefaultOffset";
            txtDefaultOffset.Size = new Size(76, 20);
            txtDefaultOffset.TabIndex = 17;
            txtDefaultOffset.Text = "0";
            txtDefaultOffset.TextAlign = HorizontalAlignment.Right;
            txtDefaultOffset.TextChanged += new EventHandler(txtDefaultOffset_TextChanged);
            // 
            // chkPlugAndPlay
            // 
            chkPlugAndPlay.AutoSize = true;
            chkPlugAndPlay.Location = new Point(14, 120);
            chkPlugAndPlay.Name = "chkPlugAndPlay";
            chkPlugAndPlay.Size = new Size(91, 17);
            chkPlugAndPlay.TabIndex = 18;
            chkPlugAndPlay.Text = "Plug-and-Play";
            chkPlugAndPlay.UseVisualStyleBackColor = true;
            chkPlugAndPlay.CheckedChanged += new EventHandler(chkPlugAndPlay_CheckedChanged);
            // 
            // DlgTransducerModel
            // 
            AcceptButton = butOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = butCancel;
            ClientSize = new Size(400, 254);
            Controls.Add(chkPlugAndPlay);
            Controls.Add(txtDefaultOffset);
            Controls.Add(txtDefaultSensitivity);
            Controls.Add(lblDefaultOffsetHint);
            Controls.Add(lblDefaultSensitivityHint);
            Controls.Add(lblDefaultOffset);
            Controls.Add(lblDefaultSensitivity);
            Controls.Add(butOK);
            Controls.Add(butCancel);
            Controls.Add(txtModelName);
            Controls.Add(cboSensMeasUnit);
            Controls.Add(cboMeasureUnit);
            Controls.Add(cboTransducerType);
            Controls.Add(lblSensMeasUnit);
            Controls.Add(lblMeasureUnit);
            Controls.Add(lblModelName);
            Controls.Add(lblTransducerType);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DlgTransducerModel";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "DlgTransducerModel";
            Shown += new EventHandler(DlgTransducerModel_Shown);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
        #region Ref table entry classes
        /// <summary>
        /// Class that contains refeerence table
        /// RefTrsType entry
        /// </summary>
        private sealed class TrsTypeEntry
        {
            /// <summary>
            /// List item for the type combo, whose DisplayMember "TypeName" shows the name given
            /// here.
            /// </summary>
            private readonly RefTrsType m_RefTrsType;
            private readonly string m_TypeName;
            public TrsTypeEntry(RefTrsType refTrsType, string typeName)
            {
                m_RefTrsType = refTrsType;
                m_TypeName = typeName;
            }
            public RefTrsType RefTransducerType
            {
                get
                {
                    return m_RefTrsType;
                }
            }
            public string TypeName
            {
                get
                {
                    return m_TypeName;
                }
            }
        }
        /// <summary>
        /// Class that contansins reference table
        /// RefTableUnit entry
        /// </summary>
        private sealed class RefTableUnitEntry
        {
            /// <summary>
            /// List item for the unit combos; UnitName holds the abbreviation passed in and is what
            /// the combos display.
            /// </summary>
            private readonly RefTableUnit m_RefTableUnit;
            private readonly string m_UnitName;
            public RefTableUnitEntry(RefTableUnit refTableUnit, string unitName)
            {
                m_RefTableUnit = refTableUnit;
                m_UnitName = unitName;
            }
            public RefTableUnit RefTableUnit
            {
                get
                {
                    return m_RefTableUnit;
                }
            }
            public string UnitName
            {
                get
                {
                    return m_UnitName;
                }
            }
        }
        #endregion
    }
}
