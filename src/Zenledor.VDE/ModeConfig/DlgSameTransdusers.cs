/*
 * Modal dialog that lets the user pick a transducer model and enter sensitivity, offset and serial
 * number for one or two channels, then writes the choices back into the transducer list it was
 * given. The constructor stores the list, the models and the reference table. Initialize then
 * fills both model combo boxes with a leading "-" entry followed by each model name, and selects
 * the entry matching each existing transducer. Selecting an entry fires a handler that fills or
 * disables that channel's fields and unit hints, while the TextChanged handlers revert unparsable
 * numeric text to the last good value. After the dialog closes, the caller reads the result
 * through GetChangedTransdusers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Zenledor.DomainObjects;
using Zenledor.VDE;
using Zenledor.VDEFacade;

namespace Zenledor.VDE.ModeConfig
{
    /// <summary>
    /// When we need to selects transducers when we have one or two transducers
	/// in multi-channel mode - one diolog for all cases.
    /// </summary>
    public partial class DlgSameTransdusers : Form
    {
        /// <summary>
        /// Models in combo order; combo index i corresponds to m_models[i - 1], because index 0 is
        /// the "-" entry.
        /// </summary>
        private List<TransducerModel> m_models;
        /// <summary>
        /// The same list object passed to the constructor; GetChangedTransdusers edits it in place
        /// and returns it, so the caller's list changes too. Slot 0 is channel 1 and slot 1 is
        /// channel 2.
        /// </summary>
        private List<Transducer> m_transdusers;
        /// <summary>
        /// Combo index selected at start for each channel, 0 when no model matched; the selection
        /// handlers compare against it to decide between the stored transducer's values and the
        /// model defaults.
        /// </summary>
        private List<int> m_defaultIndex;
        /// <summary>
        /// Last parsed value of each numeric text box, used to restore the text when the user types
        /// something that does not parse.
        /// </summary>
        private float m_prevSens1;
        private float m_prevSens2;
        private float m_prevOffset1;
        private float m_prevOffset2;
        /// <summary>
        /// Placeholder text shown in the sensitivity and offset boxes for plug-and-play models; the
        /// TextChanged handlers leave it in place instead of reverting it.
        /// </summary>
        private String m_PnP;
        private readonly RefTable m_refTable;

		/// <summary>
		/// Gets actual transdusers.
		/// </summary>
        public List<Transducer> GetChangedTransdusers()
        {
            float val;
            bool parse;
            // Channel 1 has a model: make sure slot 0 exists and holds a Transducer, then copy the
            // fields into it.
            if (cboTransducerModel1.SelectedIndex != 0)
            {
                if (m_transdusers == null)
                    m_transdusers = new List<Transducer>();
                if (m_transdusers.Count == 0)
                    m_transdusers.Add(null);
                if (m_transdusers[0] == null)
                    m_transdusers[0] = new Transducer();
                // Text that fails to parse, such as the plug-and-play placeholder or "-", leaves
                // Sensitivity unchanged, so a new Transducer keeps its default and an existing one
                // keeps its stored value; Offset below follows the same rule.
                parse = float.TryParse(txtSensitivity1.Text, out val);
                if (parse)
                    m_transdusers[0].Sensitivity = val;                
                parse = float.TryParse(txtOffset1.Text, out val);
                if (parse)
                    m_transdusers[0].Offset = val;
                m_transdusers[0].SerialNumber = txtSerialNumber1.Text;
				// Combo index minus one skips the "-" entry, e.g. index 3 picks m_models[2].
				m_transdusers[0].Model = m_models[cboTransducerModel1.SelectedIndex - 1];
            }
            else
            {
                // "-" is selected: slot 0 is still created if the list is empty, so the returned
                // list always has at least one entry, which here is null.
                if (m_transdusers == null)
                    m_transdusers = new List<Transducer>();
                if (m_transdusers.Count == 0)
                    m_transdusers.Add(null);
                m_transdusers[0] = null;
            }
            // Channel 2 is written only when the list already had two entries; this method never
            // adds a second slot.
            if (m_transdusers.Count > 1)
            {
                if (cboTransducerModel2.SelectedIndex != 0)
                {
                    if (m_transdusers[1] == null)
                        m_transdusers[1] = new Transducer();
                    parse = float.TryParse(txtSensitivity2.Text, out val);
                    if (parse)
                        m_transdusers[1].Sensitivity = val;                    
                    parse = float.TryParse(txtOffset2.Text, out val);
                    if (parse)
                        m_transdusers[1].Offset = val;
                    m_transdusers[1].SerialNumber = txtSerialNumber2.Text;
					m_transdusers[1].Model = m_models[cboTransducerModel2.SelectedIndex - 1];
                }
                else
                {
                    m_transdusers[1] = null;
                }
            }
            return m_transdusers;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="transdusers">actual transdusers.</param>
        /// <param name="trsModels">Compatible transducer models.</param>
        /// <param name="refTable">Reference table to get some names like units</param>
        public DlgSameTransdusers( List<Transducer> transdusers, List<TransducerModel> trsModels, RefTable refTable )
        {
            // Order matters: m_PnP and m_refTable must be set before Initialize, because selecting
            // the combo entries there raises the selection handlers, which write m_PnP into text
            // boxes and look up units in m_refTable.
            InitializeComponent();
            LocalizeAndLoadImages();
            m_models = trsModels;
            m_transdusers = transdusers;
            m_refTable = refTable;
            m_prevSens1 = 0.0f;
            m_prevSens2 = 0.0f;
            m_prevOffset1 = 0.0f;
            m_prevOffset2 = 0.0f;
            m_defaultIndex = new List<int>();
            m_PnP = ResourceLoaderStr.GetString( "DPWorkshopRoutes_PlugAndPlayCellText" );
            Initialize( transdusers, trsModels );
            butOK.Focus();
        }

        private void LocalizeAndLoadImages()
        {
            // In the single-channel case Initialize later replaces this caption with its own text.
            this.Text = ResourceLoaderStr.GetString( "DPWorkshopRoutes_DlgSameTransdusers_Text" );
            lblChannel1Header1.Text = ResourceLoaderStr.GetString( "DPWorkshopRoutes_DlgSameTransdusers_lblChannel1Header" );
            lblChannel2Header1.Text = ResourceLoaderStr.GetString( "DPWorkshopRoutes_DlgSameTransdusers_lblChannel2Header" );
            lblTransduser.Text = ResourceLoaderStr.GetString( "DPWorkshopRoutes_DlgSameTransdusers_lblTransduser" );
            lblSensitivity.Text = ResourceLoaderStr.GetString( "DPWorkshopRoutes_DlgSameTransdusers_lblSensitivity" );
            lblOffset.Text = ResourceLoaderStr.GetString( "DPWorkshopRoutes_DlgSameTransdusers_lblOffset" );
            lblSerialNumber.Text = ResourceLoaderStr.GetString( "DPWorkshopRoutes_DlgSameTransdusers_lblSerialNumber" );
            butOK.Text = ResourceLoaderStr.GetString( "butOKText" );
            butCancel.Text = ResourceLoaderStr.GetString( "butCancelText" );
        }

        private void Initialize( List<Transducer> transdusers, List<TransducerModel> trsModels )
        {
            butOK.DialogResult = DialogResult.OK;
            butCancel.DialogResult = DialogResult.Cancel;
            // Zero or one transducer: the channel 2 controls are disabled and hidden, the channel
            // headers are hidden, and the channel 1 rows move up 20 pixels into the freed header
            // row before the client area shrinks to 350 by 179.
            if (transdusers.Count == 1 || transdusers.Count == 0)
            {
                this.Text = ResourceLoaderStr.GetString("DPWorkshopRoutes_DlgSameTransdusers_One_Text");
                cboTransducerModel2.Enabled = false;
                txtOffset2.Enabled = false;
                txtSensitivity2.Enabled = false;
                txtSerialNumber2.Enabled = false;
                lblSensitivityHint2.Enabled = false;
                lblOffsetHint2.Enabled = false;
                cboTransducerModel2.Visible = false;
                txtOffset2.Visible = false;
                txtSensitivity2.Visible = false;
                txtSerialNumber2.Visible = false;
                lblChannel1Header1.Visible = false;
                lblChannel2Header1.Visible = false;
                lblSensitivityHint2.Visible = false;
                lblOffsetHint2.Visible = false;
                cboTransducerModel1.Top -= 20;
                lblTransduser.Top -= 20;
                lblSensitivity.Top -= 20;
                txtSensitivity1.Top -= 20;
                lblOffset.Top -= 20;
                txtOffset1.Top -= 20;
                lblSerialNumber.Top -= 20;
                txtSerialNumber1.Top -= 20;
                lblSensitivityHint1.Top -= 20;
                lblOffsetHint1.Top -= 20;
                lblDelimiter.Top -= 20;
                lblDelimiter.Width = 338;
                SetClientSizeCore( 350, 179 );
            }
            // Both combos get the same items with "-" first, so combo index i + 1 is trsModels[i]
            // in either box.
            cboTransducerModel1.Items.Add( "-" );
            cboTransducerModel2.Items.Add("-");
            foreach (TransducerModel model in trsModels)
            {
                cboTransducerModel1.Items.Add(model.Name);
                cboTransducerModel2.Items.Add(model.Name);
            }
            int index = 0, index2 = 0;
            if (transdusers.Count > 0)
			{ 
                // Models are matched by Identifier; if none matches or the transducer is null, the
                // index stays 0 and "-" is selected. With several matches the last one wins.
                for (int i = 0; i < trsModels.Count; i++)
                {
					Guid id = trsModels[i].Identifier;
                    if (transdusers[0] != null && id.Equals(transdusers[0].Model.Identifier))
                    {
                        index = i + 1;
                    }
                    if (transdusers.Count > 1 && transdusers[1] != null)
                    {
                        if (trsModels[i].Identifier.Equals(transdusers[1].Model.Identifier))
                        {
                            index2 = i + 1;
                        }
                    }
                }
            }
            // The default must be recorded before SelectedIndex is set, because that assignment
            // raises the selection handler, which reads m_defaultIndex.
            m_defaultIndex.Add(index);
            cboTransducerModel1.SelectedIndex = index;
            // Channel 2's combo gets a selection only when there are two transducers; otherwise it
            // stays unselected and hidden, and its handler does not run.
            if (transdusers.Count > 1)
            {
                m_defaultIndex.Add(index2);
                cboTransducerModel2.SelectedIndex = index2;
            }
        }

        private void cboTransducerModel1_SelectedIndexChanged( object sender, EventArgs e )
        {
            // The "-" entry clears and disables the fields; the "-" text in the numeric boxes is
            // one of the values the TextChanged handlers accept without reverting.
            if (((string)cboTransducerModel1.Items[cboTransducerModel1.SelectedIndex]).Equals("-"))
            {
                txtOffset1.Text = "-";
                txtSensitivity1.Text = "-";
                txtSerialNumber1.Text = " ";
                lblSensitivityHint1.Text = " ";
                lblOffsetHint1.Text = " ";
                txtOffset1.Enabled = false;
                txtSensitivity1.Enabled = false;
                txtSerialNumber1.Enabled = false;
                return;
            }
            TransducerModel tm = m_models[cboTransducerModel1.SelectedIndex - 1];
            // A negative default sensitivity marks a plug-and-play model: sensitivity and offset
            // are not editable and show m_PnP, so GetChangedTransdusers cannot parse them and
            // keeps the stored values. Only the serial number stays editable.
            if (tm.SensitivityDef < 0.0f)
            {
                txtSensitivity1.Enabled = false;
                txtSensitivity1.Text = m_PnP;
                txtOffset1.Enabled = false;
                txtOffset1.Text = m_PnP;
                txtSerialNumber1.Enabled = true;
                // The stored transducer's values are shown only when the selection is back on the
                // model originally chosen; picking a different model shows that model's defaults
                // and a blank serial number.
                if (cboTransducerModel1.SelectedIndex == m_defaultIndex[0] && m_transdusers != null && m_transdusers[0] != null)
                    txtSerialNumber1.Text = m_transdusers[0].SerialNumber;
                else
                    txtSerialNumber1.Text = " ";
            }
            else
            {
                txtSensitivity1.Enabled = true;
                txtOffset1.Enabled = true;
                txtSerialNumber1.Enabled = true;
                txtSerialNumber1.Text = " ";
                if (cboTransducerModel1.SelectedIndex == m_defaultIndex[0] && m_transdusers != null && m_transdusers[0] != null)
                {
                    txtSensitivity1.Text = m_transdusers[0].Sensitivity.ToString();
                    txtOffset1.Text = m_transdusers[0].Offset.ToString();
                    txtSerialNumber1.Text = m_transdusers[0].SerialNumber;
                }
                else
                {
                    txtSensitivity1.Text = tm.SensitivityDef.ToString();
                    txtOffset1.Text = tm.OffsetDef.ToString();
                }
            }
            // Unit hints come from the model: sensitivity is shown as its unit per sensor unit,
            // e.g. abbreviations A and B give "A / B", and offset uses the sensitivity unit alone.
            RefTableUnit valUnit = m_refTable.UnitsTables.GetUnit(tm.SensorUnitType);
            RefTableUnit sensUnit = m_refTable.UnitsTables.GetUnit(tm.SensitivityUnitType);
            lblSensitivityHint1.Text = sensUnit.UnitNameAbbrev + " / " + valUnit.UnitNameAbbrev;
            lblOffsetHint1.Text = sensUnit.UnitNameAbbrev;
        }

        /// <summary>
        /// Channel 2 counterpart of cboTransducerModel1_SelectedIndexChanged, reading and writing
        /// slot 1 of the transducer list.
        /// </summary>
        private void cboTransducerModel2_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( ( (string)cboTransducerModel2.Items[cboTransducerModel2.SelectedIndex] ).Equals( "-" ) )
            {
                txtOffset2.Text = "-";
                txtSensitivity2.Text = "-";
                txtSerialNumber2.Text = " ";
                lblSensitivityHint2.Text = " ";
                lblOffsetHint2.Text = " ";
                txtOffset2.Enabled = false;
                txtSensitivity2.Enabled = false;                
                txtSerialNumber2.Enabled = false;
                return;
            }
            TransducerModel tm = m_models[cboTransducerModel2.SelectedIndex - 1];
            // With only one recorded default, channel 2 compares against channel 1's default
            // index.
            int index2 = m_defaultIndex[0];
            if (m_defaultIndex.Count > 1)
                index2 = m_defaultIndex[1];
            if (tm.SensitivityDef < 0.0f)
            {
                txtSensitivity2.Enabled = false;
                txtSensitivity2.Text = m_PnP;
                txtOffset2.Enabled = false;
                txtOffset2.Text = m_PnP;
                txtSerialNumber2.Enabled = true;
                if (cboTransducerModel2.SelectedIndex == index2 && m_transdusers != null && m_transdusers[1] != null)
                    txtSerialNumber2.Text = m_transdusers[1].SerialNumber;
                else
                    txtSerialNumber2.Text = " ";
            }
            else
            {
                txtSensitivity2.Enabled = true;
                txtOffset2.Enabled = true;
                txtSerialNumber2.Enabled = true;
                txtSerialNumber2.Text = " ";
                if (cboTransducerModel2.SelectedIndex == index2 && m_transdusers != null && m_transdusers[1] != null)
                {
                    txtSensitivity2.Text = m_transdusers[1].Sensitivity.ToString();
                    txtOffset2.Text = m_transdusers[1].Offset.ToString();
                    txtSerialNumber2.Text = m_transdusers[1].SerialNumber;
                }
                else
                {
                    txtSensitivity2.Text = tm.SensitivityDef.ToString();
                    txtOffset2.Text = tm.OffsetDef.ToString();
                }
            }
            RefTableUnit valUnit = m_refTable.UnitsTables.GetUnit(tm.SensorUnitType);
            RefTableUnit sensUnit = m_refTable.UnitsTables.GetUnit(tm.SensitivityUnitType);
            lblSensitivityHint2.Text = sensUnit.UnitNameAbbrev + " / " + valUnit.UnitNameAbbrev;
            lblOffsetHint2.Text = sensUnit.UnitNameAbbrev;
        }

        private void txtSensitivity1_TextChanged( object sender, EventArgs e )
        {
            TextBox t = sender as TextBox;
            if (t == null)
                return;
            float val;
            // A parsed value becomes the new fallback; a negative one is remembered as 0, though
            // the box keeps the text as typed.
            bool parse = float.TryParse(t.Text, out val);
            if (parse)
            {
                if (val < 0f)
                    val = 0f;
                m_prevSens1 = val;
                return;
            }
            // Unparsable text other than the placeholder and "-" is replaced by the last good
            // value; e.g. clearing the box restores the previous number. Letting "-" through
            // allows a minus sign to be typed as the start of a number. Setting Text raises this
            // handler again, which then parses and returns.
            if (!t.Text.Equals(m_PnP) && !t.Text.Equals("-"))
            {
                t.Text = m_prevSens1.ToString();
            }
        }

        /// <summary>
        /// Same rules as the channel 1 sensitivity handler, with its own fallback in m_prevSens2.
        /// </summary>
        private void txtSensitivity2_TextChanged( object sender, EventArgs e )
        {
            TextBox t = sender as TextBox;
            if (t == null)
                return;
            float val;
            bool parse = float.TryParse(t.Text, out val);
            if (parse)
            {
                if (val < 0f)
                    val = 0f;
                m_prevSens2 = val;
                return;
            }
            if (!t.Text.Equals(m_PnP) && !t.Text.Equals("-"))
            {
                t.Text = m_prevSens2.ToString();
            }
        }

        private void txtOffset1_TextChanged( object sender, EventArgs e )
        {
            TextBox t = sender as TextBox;
            if (t == null)
                return;
            float val;
            // Same as the sensitivity handler except that negative offsets are remembered as they
            // are, without clamping.
            bool parse = float.TryParse(t.Text, out val);
            if (parse)
            {
                m_prevOffset1 = val;
                return;
            }
            if (!t.Text.Equals(m_PnP) && !t.Text.Equals("-"))
            {
                t.Text = m_prevOffset1.ToString();
            }
        }

        private void txtOffset2_TextChanged( object sender, EventArgs e )
        {
            TextBox t = sender as TextBox;
            if (t == null)
                return;
            float val;
            // Channel 2 offset box, following the channel 1 offset rules with m_prevOffset2 as its
            // fallback.
            bool parse = float.TryParse( t.Text, out val );
            if (parse)
            {
                m_prevOffset2 = val;
                return;
            }
            if (!t.Text.Equals(m_PnP) && !t.Text.Equals("-"))
            {
                t.Text = m_prevOffset2.ToString();
            }
        }
    }
}
