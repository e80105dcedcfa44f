/*
 * Read-only property page for a machine model element. It shows the element's name in a tooltip
 * label and hands the element's Model to an embedded DPElementModelProp page, which is made
 * read-only. A rename updates only the name caption. BeforeDestroy forwards cleanup to the
 * embedded page before the base cleanup.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Zenledor.DomainObjects;
using Zenledor.VDEHModel;
using Zenledor.VDEFacade;

namespace Zenledor.VDE
{
	/// <summary>
    /// Параметры узла элемента машины
	/// </summary>
	internal class DPMachineElementProp : DataPage
	{
		public static string CaptionResName = "PropertiesText";
		public static string IconResName = "CommonProp";

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblHorzLine1;
		private DPElementModelProp uscDPElementModelProp;
		private ToolTipLabel uscElementName;
		private System.Windows.Forms.Label lblElementName;

		public DPMachineElementProp()
		{
			InitializeComponent();

			// Gives the name caption the regular style of its current font.
			uscElementName.Font = new Font(uscElementName.Font, FontStyle.Regular);
			uscDPElementModelProp.AutoScroll = false;
			// The embedded page only displays the model here and does not scroll on its own.
			uscDPElementModelProp.MakeReadOnly();
		}

		protected override void LocalizeAndLoadImages()
		{
			lblElementName.Text = ResourceLoaderStr.GetString("DPMachineElementProp_lblElementNameText");
		}

		/// <summary>
		/// Обработка данных страницы
		/// </summary>
		/// <param name="dataObject"></param>
		public override void LoadDataFrom(object dataObject)
		{
            // The name is cleared first, so an object that is not a MachineModelElementNode leaves
            // the caption blank.
            uscElementName.Clear();

            MachineModelElementNode machineModelElement = dataObject as MachineModelElementNode;
			if (machineModelElement == null)
				return;

			uscElementName.Caption = machineModelElement.MMEProperties.Name;

			uscDPElementModelProp.LoadDataFrom(machineModelElement.Model);
		}

		public override void ObjectRenamed(string newName)
		{
			// Updates only the caption, without reloading the model properties.
			uscElementName.Caption = newName;
		}

		/// <summary>
		/// очистка перед уничтожением
		/// </summary>
		public override void BeforeDestroy()
		{
			// The embedded page is cleaned up before this page's base cleanup.
			uscDPElementModelProp.BeforeDestroy();
			base.BeforeDestroy();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lblHorzLine1 = new System.Windows.Forms.Label();
			this.uscDPElementModelProp = new Zenledor.VDE.DPElementModelProp();
			this.uscElementName = new Zenledor.VDE.ToolTipLabel();
			this.lblElementName = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// lblHorzLine1
			// 
			this.lblHorzLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblHorzLine1.Location = new System.Drawing.Point(12, 32);
			this.lblHorzLine1.Name = "lblHorzLine1";
			this.lblHorzLine1.Size = new System.Drawing.Size(402, 2);
			this.lblHorzLine1.TabIndex = 5;
			// 
			// uscDPElementModelProp
			// 
			this.uscDPElementModelProp.AutoScrollMargin = new System.Drawing.Size(14, 14);
			this.uscDPElementModelProp.BackColor = System.Drawing.Color.Transparent;
			this.uscDPElementModelProp.IsChanged = false;
			this.uscDPElementModelProp.Location = new System.Drawing.Point(0, 37);
			this.uscDPElementModelProp.Name = "uscDPElementModelProp";
			this.uscDPElementModelProp.Size = new System.Drawing.Size(419, 477);
			this.uscDPElementModelProp.TabIndex = 6;
			// 
			// uscElementName
			// 
			this.uscElementName.BackColor = System.Drawing.Color.Transparent;
			this.uscElementName.Caption = "uscElementName";
			this.uscElementName.Ellipsis = Zenledor.VDE.ToolTipLabel.enumEllipsisValue.EndEllipsis;
			this.uscElementName.Location = new System.Drawing.Point(103, 11);
			this.uscElementName.Name = "uscElementName";
			this.uscElementName.ShowToolTip = true;
			this.uscElementName.Size = new System.Drawing.Size(311, 13);
			this.uscElementName.TabIndex = 7;
			this.uscElementName.TabStop = false;
			this.uscElementName.VerticalAlign = Zenledor.VDE.ToolTipLabel.enumVerticalAlign.AlignCenter;
			// 
			// lblElementName
			// 
			this.lblElementName.AutoSize = true;
			this.lblElementName.Location = new System.Drawing.Point(9, 11);
			this.lblElementName.Name = "lblElementName";
			this.lblElementName.Size = new System.Drawing.Size(60, 13);
			this.lblElementName.TabIndex = 8;
			this.lblElementName.Text = "Название:";
			// 
			// DPMachineElementProp
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblElementName);
			this.Controls.Add(this.uscElementName);
			this.Controls.Add(this.lblHorzLine1);
			this.Controls.Add(this.uscDPElementModelProp);
			this.Name = "DPMachineElementProp";
			this.Size = new System.Drawing.Size(458, 547);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
