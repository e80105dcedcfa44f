/*
 * Shows and edits the name, numeric code and short description of an organization, plant, division
 * or workshop node. LoadDataFrom fills the controls from the node's properties object, and
 * SaveDataTo parses the code and writes the code and comments back. A TextChanged handler checks
 * each edit of the code against the cached node in m_StructNode. That field is left null while the
 * controls are being filled, so loading raises no errors. The code controls' visibility is chosen
 * from m_ReadOnly only inside LoadDataFrom, so a MakeReadOnly call made after loading swaps only
 * the description controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Zenledor.VDEHModel;

namespace Zenledor.VDE
{
    internal class DPSimpleStructNodeProp : DataPage
    {
        #region Fields

        /// <summary>
        /// Public resource key names for the page caption and icon.
        /// </summary>
        public static string CaptionResName = "PropertiesText";
        public static string IconResName = "CommonProp";

        /// <summary>
        /// Node whose code edits are validated; it is null before the first load, while a load
        /// fills the controls, and after FreeDataLoaded, and txtCodeTextChanged does nothing while
        /// it is null.
        /// </summary>
        private StructNode m_StructNode = null;
        /// <summary>
        /// Set only by MakeReadOnly and never cleared here; each later load uses it to show
        /// lblCodeValue instead of txtCodeValue.
        /// </summary>
        private bool m_ReadOnly = false;

        #endregion

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblShortDesc;
        private System.Windows.Forms.TextBox txtShortDesc;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TextBox txtCodeValue;
        private System.Windows.Forms.Label lblCode;
        private System.Windows.Forms.Label lblLine1;
        private ToolTipLabel uscName;
        private System.Windows.Forms.Label lblCodeValue;
        private ScrollableLabel uscShortDesc;

        #region Ctor & Dtor

        public DPSimpleStructNodeProp()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Replaces the label's font with a bold copy of its current font.
            uscName.Font = new Font(uscName.Font, FontStyle.Bold);

            // хукаем событие на изменения текста
            txtShortDesc.TextChanged += new EventHandler(this.DataChangedEventHandler);
            // Each text box gets two handlers, and DataChangedEventHandler and
            // LimitedTextBoxTextChangedEventHandler are inherited from DataPage.
            txtShortDesc.TextChanged += new EventHandler(this.LimitedTextBoxTextChangedEventHandler);

            txtCodeValue.TextChanged += new EventHandler(this.DataChangedEventHandler);
            txtCodeValue.TextChanged += new EventHandler(this.txtCodeTextChanged);
            txtCodeValue.Validating += new CancelEventHandler(this.DataValidatingEventHandler);
        }
        #endregion

        #region Virtual Methods Implementation

        /// <summary>
        /// Asks the loaded node's own type whether it may take the code and returns that type's
        /// localized message if not. Divisions, and any node type not listed, always give an empty
        /// string. For example, a plant node whose CanHaveCode(12) is false returns the plant
        /// message.
        /// </summary>
        private string LoadedStructNodeCanHaveCodeErrMsg(int code)
        {
            if (m_StructNode is OrganizationNode)
            {
                if (!((OrganizationNode)m_StructNode).CanHaveCode(code))
                {
                    return ResourceLoaderStr.GetString("DPSimpleStructNode_CodeExistsOrganization");
                }
            }
            else if (m_StructNode is PlantNode)
            {
                if (!((PlantNode)m_StructNode).CanHaveCode(code))
                {
                    return ResourceLoaderStr.GetString("DPSimpleStructNode_CodeExistsPlant");
                }
            }
            else if (m_StructNode is DivisionNode)
            {
                return string.Empty;
            }
            else if (m_StructNode is WorkShopNode)
            {
                if (!((WorkShopNode)m_StructNode).CanHaveCode(code))
                {
                    return ResourceLoaderStr.GetString("DPSimpleStructNode_CodeExistsWorkshop");
                }
            }

            return string.Empty;
        }

        private void txtCodeTextChanged(object sender, EventArgs e)
        {
            // No node is cached during LoadDataFrom or after FreeDataLoaded, so no error is shown
            // then.
            if (m_StructNode == null)
            {
                return;
            }

            string msg = "";
            int code;
            // Text such as "abc", "0" or "-3" fails this test and gets the positive-integer
            // message, while "12" goes on to the node check.
            if (Int32.TryParse(txtCodeValue.Text, out code) && code > 0)
            {
                msg = this.LoadedStructNodeCanHaveCodeErrMsg(code);
            }
            else
            {
                msg = ResourceLoaderStr.GetString("EnterPositiveIntegerText");
            }

            // An empty message clears any error icon left from an earlier keystroke.
            errorProvider.SetError(txtCodeValue, msg);
            ToolTipEx.ShowToolTip(toolTip, txtCodeValue, msg);
        }

        /// <summary>
        /// Clears error icons on the page's direct child controls only.
        /// </summary>
        private void ClearErrors()
        {
            foreach(Control control in Controls)
            {
                if (!string.IsNullOrEmpty(errorProvider.GetError(control)))
                {
                    errorProvider.SetError(control, string.Empty);
                }
            }
        }

        protected override void LocalizeAndLoadImages()
        {
            lblCode.Text = ResourceLoaderStr.GetString("lblCodeText");
            lblShortDesc.Text = ResourceLoaderStr.GetString("lblShortDescriptionText");
        }

        public override void MakeReadOnly()
        {
            m_ReadOnly = true;
            txtShortDesc.Hide();
            uscShortDesc.Show();
        }

        /// <summary>
        /// Controls are filled from whichever of the four node types dataObject is. Any other type
        /// leaves name, code and description empty.
        /// </summary>
        public override void LoadDataFrom(object dataObject)
        {
            ClearErrors();

            string name = "";
            string code = "";
            string desc = "";

            Visible = true;
            // Divisions hide the whole code row, and for other nodes m_ReadOnly picks the label or
            // the text box.
            lblCode.Visible = !(dataObject is DivisionNode);
            txtCodeValue.Visible = lblCode.Visible && !m_ReadOnly;
            lblCodeValue.Visible = lblCode.Visible && m_ReadOnly;

            if (dataObject is OrganizationNode)
            {
                Zenledor.DomainObjects.Organization organization = ((OrganizationNode)dataObject).OrganizationProperties;

                name = organization.Name;
                code = organization.Code.ToString();
                desc = organization.Comments;
            }
            else if (dataObject is PlantNode)
            {
                Zenledor.DomainObjects.Plant plant = ((PlantNode)dataObject).PlantProperties;

                name = plant.Name;
                code = plant.Code.ToString();
                desc = plant.Comments;
            }
            else if (dataObject is DivisionNode)
            {
                Zenledor.DomainObjects.Division d = ((DivisionNode)dataObject).DivisionProperties;

                name = d.Name;
                code = d.Code.ToString();
                desc = d.Comments;
            }
            else if (dataObject is WorkShopNode)
            {
                Zenledor.DomainObjects.WorkShop ws = ((WorkShopNode)dataObject).WorkShopProperties;

                name = ws.Name;
                code = ws.Code.ToString();
                desc = ws.Comments;
            }

            // No node is cached while the fields are filled, so the code check does not run here.
            m_StructNode = null;
            uscName.Caption = name;
            txtCodeValue.Text = code;
            lblCodeValue.Text = code;
            txtShortDesc.Text = desc;
            uscShortDesc.Caption = desc;

            // обновить данные в кеше
            m_StructNode = dataObject as StructNode;

            // Cleared last because the field assignments above fire the DataChangedEventHandler
            // subscriptions.
            IsChanged = false;
        }

        public override void ObjectRenamed(string newName)
        {
            uscName.Caption = newName;
        }

        /// <summary>
        /// Writes only the code and the description, and the name is never saved here. int.Parse
        /// throws on empty, non-numeric or out-of-range text. That includes division nodes, whose
        /// code box is hidden but still holds the loaded code.
        /// </summary>
        public override bool SaveDataTo(object dataObject)
        {
            OrganizationNode orgNode = dataObject as OrganizationNode;
            int code = int.Parse(txtCodeValue.Text);
            if (orgNode != null)
            {
                // Each properties object is read, changed and then assigned back through its node
                // property.
                Zenledor.DomainObjects.Organization organization = orgNode.OrganizationProperties;
                organization.Code = code;
                organization.Comments = txtShortDesc.Text;

                orgNode.OrganizationProperties = organization;
            }

            PlantNode plantNode = dataObject as PlantNode;
            if (plantNode != null)
            {
                Zenledor.DomainObjects.Plant plant = plantNode.PlantProperties;
                plant.Code = code;
                plant.Comments = txtShortDesc.Text;

                plantNode.PlantProperties = plant;
            }

            DivisionNode divNode = dataObject as DivisionNode;
            if (divNode != null)
            {
                Zenledor.DomainObjects.Division div = divNode.DivisionProperties;
                div.Code = code;
                div.Comments = txtShortDesc.Text;

                divNode.DivisionProperties = div;
            }

            WorkShopNode wsNode = dataObject as WorkShopNode;
            if (wsNode != null)
            {
                Zenledor.DomainObjects.WorkShop ws = wsNode.WorkShopProperties;
                ws.Code = code;
                ws.Comments = txtShortDesc.Text;

                wsNode.WorkShopProperties = ws;
            }

            // Returns true for every input that does not throw, including objects of none of the
            // four types.
            return true;
        }

        public override void FreeDataLoaded()
        {
            // Drops the cached node, so later code edits skip validation until the next load.
            m_StructNode = null;
        }

        #endregion

        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposes the designer container, which owns toolTip, only on an explicit dispose.
            if( disposing )
                if(components != null)
                    components.Dispose();
            base.Dispose( disposing );
        }
        #endregion

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblShortDesc = new System.Windows.Forms.Label();
            this.txtShortDesc = new System.Windows.Forms.TextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.txtCodeValue = new System.Windows.Forms.TextBox();
            this.lblCode = new System.Windows.Forms.Label();
            this.lblLine1 = new System.Windows.Forms.Label();
            this.uscName = new ToolTipLabel();
            this.lblCodeValue = new System.Windows.Forms.Label();
            this.uscShortDesc = new ScrollableLabel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // lblShortDesc
            // 
            this.lblShortDesc.AutoSize = true;
            this.lblShortDesc.Location = new System.Drawing.Point(12, 77);
            this.lblShortDesc.Name = "lblShortDesc";
            this.lblShortDesc.Size = new System.Drawing.Size(103, 13);
            this.lblShortDesc.TabIndex = 3;
            this.lblShortDesc.Text = "Краткое описание:";
            // 
            // txtShortDesc
            // 
            this.txtShortDesc.Location = new System.Drawing.Point(15, 93);
            this.txtShortDesc.MaxLength = 1024;
            this.txtShortDesc.Multiline = true;
            this.txtShortDesc.Name = "txtShortDesc";
            this.txtShortDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtShortDesc.Size = new System.Drawing.Size(401, 58);
            this.txtShortDesc.TabIndex = 4;
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            // 
            // txtCodeValue
            // 
            this.txtCodeValue.Location = new System.Drawing.Point(64, 46);
            this.txtCodeValue.MaxLength = 6;
            this.txtCodeValue.Name = "txtCodeValue";
            this.txtCodeValue.Size = new System.Drawing.Size(50, 20);
            this.txtCodeValue.TabIndex = 8;
            // 
            // lblCode
            // 
            this.lblCode.AutoSize = true;
            this.lblCode.Location = new System.Drawing.Point(12, 49);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(29, 13);
            this.lblCode.TabIndex = 7;
            this.lblCode.Text = "Код:";
            // 
            // lblLine1
            // 
            this.lblLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLine1.Location = new System.Drawing.Point(15, 37);
            this.lblLine1.Name = "lblLine1";
            this.lblLine1.Size = new System.Drawing.Size(402, 2);
            this.lblLine1.TabIndex = 6;
            // 
            // uscName
            // 
            this.uscName.BackColor = System.Drawing.Color.Transparent;
            this.uscName.Caption = "uscName";
            this.uscName.Ellipsis = ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscName.Location = new System.Drawing.Point(12, 14);
            this.uscName.Name = "uscName";
            this.uscName.ShowToolTip = true;
            this.uscName.Size = new System.Drawing.Size(405, 13);
            this.uscName.TabIndex = 9;
            this.uscName.TabStop = false;
            this.uscName.VerticalAlign = ToolTipLabel.enumVerticalAlign.AlignCenter;
            // 
            // lblCodeValue
            // 
            this.lblCodeValue.AutoSize = true;
            this.lblCodeValue.Location = new System.Drawing.Point(61, 49);
            this.lblCodeValue.Name = "lblCodeValue";
            this.lblCodeValue.Size = new System.Drawing.Size(25, 13);
            this.lblCodeValue.TabIndex = 10;
            this.lblCodeValue.Text = "444";
            this.lblCodeValue.Visible = false;
            // 
            // uscShortDesc
            // 
            this.uscShortDesc.BackColor = System.Drawing.Color.Transparent;
            this.uscShortDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.uscShortDesc.Caption = "uscShortDesc";
            this.uscShortDesc.Location = new System.Drawing.Point(15, 93);
            this.uscShortDesc.Name = "uscShortDesc";
            this.uscShortDesc.Size = new System.Drawing.Size(401, 55);
            this.uscShortDesc.TabIndex = 41;
            this.uscShortDesc.TabStop = false;
            this.uscShortDesc.Visible = false;
            // 
            // DPSimpleStructNodeProp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.uscShortDesc);
            this.Controls.Add(this.lblCodeValue);
            this.Controls.Add(this.uscName);
            this.Controls.Add(this.txtCodeValue);
            this.Controls.Add(this.lblCode);
            this.Controls.Add(this.lblLine1);
            this.Controls.Add(this.txtShortDesc);
            this.Controls.Add(this.lblShortDesc);
            this.Name = "DPSimpleStructNodeProp";
            this.Size = new System.Drawing.Size(435, 348);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
