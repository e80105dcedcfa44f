/*
 * Shows a machine model node's name, manufacturer, description and scheme picture, and writes the
 * editable ones back. LoadDataFrom clears the controls, fills them from the node's MMProperties
 * and then resets IsChanged. Text or picture edits after that feed the base page's change handler.
 * SaveDataTo copies the text boxes and picture into that properties object and assigns it back to
 * the node. ObjectRenamed refreshes the read-only name caption.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Zenledor.AstdGUITools;
using Zenledor.VDEHModel;
using Zenledor.DomainObjects;
using System.Drawing;
using Zenledor.VDERouteMap;

namespace Zenledor.VDE
{
    /// <summary>
    /// Property page for a machine model's manufacturer, description and scheme picture. The model
    /// name is shown read-only.
    /// </summary>
    internal class DPMachineModelProp : DataPage
    {
        /// <summary>
        /// Static resource keys for the page caption and icon, readable without creating the page.
        /// </summary>
        public static string CaptionResName = "PropertiesText";
        public static string IconResName = "CommonProp";

        public DPMachineModelProp()
        {
            // Must run first, because the lines below use the controls it creates.
            InitializeComponent();
            // Shows the model name in a regular font rather than the inherited one.
            uscModel.Font = new Font(uscModel.Font, FontStyle.Regular);

            //attach for when model schame was changed
            this.uscModelScheme.ImageChanged += new EventHandler(DataChangedEventHandler);

            //atache for chane events
            this.txtManufacturer.TextChanged += new EventHandler(this.LimitedTextBoxTextChangedEventHandler);
            // Each text box feeds both the length-limit handler and the change flag.
            this.txtManufacturer.TextChanged += new EventHandler(this.DataChangedEventHandler);
            this.txtDescription.TextChanged += new EventHandler(this.LimitedTextBoxTextChangedEventHandler);
            this.txtDescription.TextChanged += new EventHandler(this.DataChangedEventHandler);
            this.uscModelScheme.ImageChanged += new EventHandler(DataChangedEventHandler);
        }

        #region localization

        /// <summary>
        /// Sets the label texts from string resources and lets the scheme control localize itself.
        /// This page loads no images.
        /// </summary>
        protected override void LocalizeAndLoadImages()
        {
            this.lblModel.Text = ResourceLoaderStr.GetString("DPMachineMPlblModelText");
            this.lblManufacturer.Text = ResourceLoaderStr.GetString("DPMachineMPlblProducerText");
            this.lblDescription.Text = ResourceLoaderStr.GetString("lblShortDescriptionText");
            this.uscModelScheme.Localize();
        }
        #endregion

        public override void LoadDataFrom(object dataObject)
        {
            // Clearing first means a null or wrong-typed dataObject leaves the page blank instead
            // of still showing the previous model.
            this.uscModel.Clear();
            this.txtManufacturer.Clear();
            this.txtDescription.Clear();

            MachineModelNode mNode = dataObject as MachineModelNode;
            if (mNode == null) return;
            // The properties are read once into a local, and SaveDataTo writes back through the
            // same MMProperties property.
            MachineModel model = mNode.MMProperties;
            // Name is assumed non-null. A null Manufacturer or Comments leaves its box empty.
            this.uscModel.Caption = model.Name.ToString();
            if (model.Manufacturer != null)
                this.txtManufacturer.Text = model.Manufacturer.ToString();
            if (model.Comments != null)
                this.txtDescription.Text = model.Comments.ToString();
            // The scheme control reads the picture from the model's Picture.
            this.uscModelScheme.LoadFromStream(model.Picture);

            // Setting the texts and picture raised change events, so the flag is reset after
            // loading.
            IsChanged = false;
        }

        public override void ObjectRenamed(string newName)
        {
            // A rename only updates the caption. The name itself is not saved by this page.
            this.uscModel.Caption = newName;
        }

        /// <summary>
        /// Every path shown returns true, so this page never reports a save failure.
        /// </summary>
        public override bool SaveDataTo(object dataObject)
        {
            MachineModelNode mNode = dataObject as MachineModelNode;
            // A missing machine model node is not treated as a failure.
            if (mNode == null) return true;
            MachineModel model = mNode.MMProperties;

            // Both texts are written on every save, even if they were not edited.
            model.Manufacturer = this.txtManufacturer.Text;
            model.Comments = this.txtDescription.Text;
            // The scheme control writes the current picture into the model's Picture, the same
            // member LoadDataFrom read it from.
            this.uscModelScheme.SaveToStream(model.Picture);

            // The edited properties are assigned back through the node's setter.
            mNode.MMProperties = model;
            return true;
        }

        #region codegenerated

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.lblModel = new System.Windows.Forms.Label();
            this.lblManufacturer = new System.Windows.Forms.Label();
            this.txtManufacturer = new System.Windows.Forms.TextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.ofdModelScheme = new System.Windows.Forms.OpenFileDialog();
            this.uscModelScheme = new ModelScheme();
            this.uscModel = new ToolTipLabel();
            this.lblHorzLine1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // lblModel
            // 
            this.lblModel.AutoSize = true;
            this.lblModel.Location = new System.Drawing.Point(9, 11);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new System.Drawing.Size(39, 13);
            this.lblModel.TabIndex = 0;
            this.lblModel.Text = "Model:";
            // 
            // lblManufacturer
            // 
            this.lblManufacturer.AutoSize = true;
            this.lblManufacturer.Location = new System.Drawing.Point(9, 45);
            this.lblManufacturer.Name = "lblManufacturer";
            this.lblManufacturer.Size = new System.Drawing.Size(73, 13);
            this.lblManufacturer.TabIndex = 2;
            this.lblManufacturer.Text = "Manufacturer:";
            // 
            // txtManufacturer
            // 
            this.txtManufacturer.Location = new System.Drawing.Point(103, 42);
            this.txtManufacturer.MaxLength = 128;
            this.txtManufacturer.Name = "txtManufacturer";
            this.txtManufacturer.Size = new System.Drawing.Size(311, 20);
            this.txtManufacturer.TabIndex = 3;
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(9, 76);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(63, 13);
            this.lblDescription.TabIndex = 4;
            this.lblDescription.Text = "Description:";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(12, 92);
            this.txtDescription.MaxLength = 1024;
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Size = new System.Drawing.Size(402, 79);
            this.txtDescription.TabIndex = 5;
            // 
            // ofdModelScheme
            // 
            this.ofdModelScheme.FileName = "openFileDialog1";
            // 
            // uscModelScheme
            // 
            this.uscModelScheme.AutoSize = true;
            this.uscModelScheme.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.uscModelScheme.Location = new System.Drawing.Point(12, 177);
            this.uscModelScheme.Name = "uscModelScheme";
            this.uscModelScheme.Size = new System.Drawing.Size(406, 250);
            this.uscModelScheme.TabIndex = 13;
            // 
            // uscModel
            // 
            this.uscModel.BackColor = System.Drawing.Color.Transparent;
            this.uscModel.Caption = "uscModel";
            this.uscModel.Ellipsis = ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscModel.Location = new System.Drawing.Point(103, 11);
            this.uscModel.Name = "uscModel";
            this.uscModel.ShowToolTip = true;
            this.uscModel.Size = new System.Drawing.Size(311, 13);
            this.uscModel.TabIndex = 14;
            this.uscModel.TabStop = false;
            this.uscModel.VerticalAlign = ToolTipLabel.enumVerticalAlign.AlignCenter;
            // 
            // lblHorzLine1
            // 
            this.lblHorzLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblHorzLine1.Location = new System.Drawing.Point(12, 32);
            this.lblHorzLine1.Name = "lblHorzLine1";
            this.lblHorzLine1.Size = new System.Drawing.Size(402, 2);
            this.lblHorzLine1.TabIndex = 15;
            // 
            // DPMachineModelProp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblHorzLine1);
            this.Controls.Add(this.uscModel);
            this.Controls.Add(this.uscModelScheme);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.txtManufacturer);
            this.Controls.Add(this.lblManufacturer);
            this.Controls.Add(this.lblModel);
            this.Name = "DPMachineModelProp";
            this.Size = new System.Drawing.Size(443, 466);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblModel;
        private System.Windows.Forms.Label lblManufacturer;
        /// <summary>
        /// The designer limits this box to 128 characters, and the limited-text handler also
        /// listens to its changes.
        /// </summary>
        private System.Windows.Forms.TextBox txtManufacturer;
        private System.Windows.Forms.Label lblDescription;
        /// <summary>
        /// A multiline box limited to 1024 characters, with a vertical scroll bar.
        /// </summary>
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.OpenFileDialog ofdModelScheme;
        /// <summary>
        /// Raises ImageChanged on edits and loads and saves its picture through the model's Picture
        /// stream.
        /// </summary>
        private ModelScheme uscModelScheme;
        /// <summary>
        /// Read-only name caption, cut with an end ellipsis and given a tooltip so that a long name
        /// can still be read in full.
        /// </summary>
        private ToolTipLabel uscModel;
        private System.Windows.Forms.Label lblHorzLine1;

        #endregion

    }
}
