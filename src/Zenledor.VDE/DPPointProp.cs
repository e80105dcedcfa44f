/*
 * Shows a measurement point's name, code and short description. LoadDataFrom clears the three
 * value labels and refills them from the bound PointNode and its model point properties,
 * ObjectRenamed later updates only the name, and LocalizeAndLoadImages sets the texts of the two
 * caption labels.
 */
using System.Windows.Forms;

using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEHModel;
using Zenledor.VDECommon;
using Zenledor.VDECommonGUI;

namespace Zenledor.VDE
{
    internal class DPPointProp : DataPage
    {
        public static string CaptionResName = "PropertiesText";
        public static string IconResName = "CommonProp";

        private System.ComponentModel.IContainer components;
        private ToolTipLabel uscPointCode;
        private ToolTipLabel uscPointName;
        private Label lblPointCode;
        private Label lblLine1;
        private ScrollableLabel uscShortDescription;
        private Label lblComments;

        /// <summary>
        /// Property page showing a point's name, code and short description.
        /// </summary>
        public DPPointProp()
        {
            InitializeComponent();
            // The name label is made bold in code, on top of the designer-defined font.
            uscPointName.Font = new System.Drawing.Font(uscPointName.Font, System.Drawing.FontStyle.Bold);
        }


        #region From base
        /// <summary>
        /// Only the two caption labels get localized text here; no images are loaded.
        /// </summary>
        protected override void LocalizeAndLoadImages()
        {
            lblComments.Text = ResourceLoaderStr.GetString("lblShortDescriptionText");
            lblPointCode.Text = ResourceLoaderStr.GetString("DPElementPointPropPointCode");
        }

        public override void LoadDataFrom(object dataObject)
        {
            // Clearing first means that a failing cast below leaves the labels empty instead of
            // still showing the previous point's values.
            uscPointName.Clear();
            uscPointCode.Clear();
            uscShortDescription.Clear();

            // The bound object must be a PointNode; any other object makes the cast yield null and
            // the next line fails.
            PointNode point = dataObject as PointNode;

            // Name and comments come from the model point's properties, while the code is read
            // from the PointNode itself.
            ModelPointProperties modelProp = point.ModelPoint.MPointProperties;
            uscPointName.Caption = modelProp.Name;
            uscPointCode.Caption = point.PointCode;
            uscShortDescription.Caption = modelProp.Comments;
        }

        public override void ObjectRenamed(string newName)
        {
            // Only the name label changes; the code and description stay as loaded.
            uscPointName.Caption = newName;
        }
        #endregion


        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer captions and label texts set here are overwritten at runtime by
        /// LoadDataFrom and LocalizeAndLoadImages.
        /// </summary>
        private void InitializeComponent()
        {
            this.uscPointCode = new ToolTipLabel();
            this.uscPointName = new ToolTipLabel();
            this.lblPointCode = new Label();
            this.lblLine1 = new Label();
            this.uscShortDescription = new ScrollableLabel();
            this.lblComments = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            //
            // uscPointCode
            //
            this.uscPointCode.BackColor = System.Drawing.Color.Transparent;
            this.uscPointCode.Caption = "uscPointCode";
            this.uscPointCode.Ellipsis = ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscPointCode.Location = new System.Drawing.Point(114, 49);
            this.uscPointCode.Name = "uscPointCode";
            this.uscPointCode.ShowToolTip = true;
            this.uscPointCode.Size = new System.Drawing.Size(95, 13);
            this.uscPointCode.TabIndex = 3;
            this.uscPointCode.VerticalAlign = ToolTipLabel.enumVerticalAlign.AlignCenter;
            //
            // uscPointName
            //
            this.uscPointName.BackColor = System.Drawing.Color.Transparent;
            this.uscPointName.Caption = "uscPoint";
            this.uscPointName.Ellipsis = ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscPointName.Location = new System.Drawing.Point(12, 14);
            this.uscPointName.Name = "uscPointName";
            this.uscPointName.ShowToolTip = true;
            this.uscPointName.Size = new System.Drawing.Size(400, 13);
            this.uscPointName.TabIndex = 0;
            this.uscPointName.VerticalAlign = ToolTipLabel.enumVerticalAlign.AlignCenter;
            //
            // lblPointCode
            //
            this.lblPointCode.AutoSize = true;
            this.lblPointCode.Location = new System.Drawing.Point(12, 49);
            this.lblPointCode.Name = "lblPointCode";
            this.lblPointCode.Size = new System.Drawing.Size(60, 13);
            this.lblPointCode.TabIndex = 2;
            this.lblPointCode.Text = "Код точки:";
            //
            // lblLine1
            //
            this.lblLine1.BorderStyle = BorderStyle.Fixed3D;
            this.lblLine1.Location = new System.Drawing.Point(15, 37);
            this.lblLine1.Name = "lblLine1";
            this.lblLine1.Size = new System.Drawing.Size(402, 2);
            this.lblLine1.TabIndex = 1;
            //
            // uscShortDescription
            //
            this.uscShortDescription.BackColor = System.Drawing.Color.Transparent;
            this.uscShortDescription.BorderStyle = BorderStyle.FixedSingle;
            this.uscShortDescription.Caption = "uscShortDescription";
            this.uscShortDescription.Location = new System.Drawing.Point(15, 92);
            this.uscShortDescription.Name = "uscShortDescription";
            this.uscShortDescription.Size = new System.Drawing.Size(401, 55);
            this.uscShortDescription.TabIndex = 5;
            //
            // lblComments
            //
            this.lblComments.AutoSize = true;
            this.lblComments.Location = new System.Drawing.Point(12, 76);
            this.lblComments.Name = "lblComments";
            this.lblComments.Size = new System.Drawing.Size(103, 13);
            this.lblComments.TabIndex = 4;
            this.lblComments.Text = "Краткое описание:";
            //
            // DPPointProp
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.uscShortDescription);
            this.Controls.Add(this.lblComments);
            this.Controls.Add(this.uscPointCode);
            this.Controls.Add(this.uscPointName);
            this.Controls.Add(this.lblPointCode);
            this.Controls.Add(this.lblLine1);
            this.Name = "DPPointProp";
            this.Size = new System.Drawing.Size(438, 500);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
