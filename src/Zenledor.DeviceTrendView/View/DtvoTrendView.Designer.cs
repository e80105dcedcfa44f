using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ASTD_TrendsView;

namespace Zenledor.DeviceTrendView.View
{
	partial class DtvoTrendView
	{
		#region Fields
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		#endregion

		#region Methods
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
				UnsubscribeFromEvents();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Updates trend view with all the values from the configuration and properties models.
		/// </summary>
		private void RefreshView()
		{
			this.RefreshConfigurationView();
			this.RefreshUserPropView();
			this.RefreshViewPropView();
		}

		/// <summary>
		/// Subscribes to the configuration model and properties model events.
		/// </summary>
		private void SubscribeToEvents()
		{
			this.SubscribeToConfigurationEvents();
			this.SubscribeToViewPropEvents();
			this.SubscribeToUserPropEvents();
		}

		/// <summary>
		/// Unsubscribes from the configuration model and properties model events.
		/// </summary>
		private void UnsubscribeFromEvents()
		{
			this.UnsubscribeFromConfigurationEvents();
			this.UnsubscribeFromViewPropEvents();
			this.UnsubscribeFromUserPropEvents();
		}
		#endregion

		#region Fields
		/// <summary>
		/// Active panel for place embedding of trend view control.
		/// </summary>
		private System.Windows.Forms.Panel pnlActiveX;
		#endregion

		#region Methods
		/// <summary>
		/// Initializes trend view.
		/// </summary>
		private void InitializeActiveX()
		{
			this.m_ActiveX = null;
			this.m_ViewObject = null;

			// Init m_ActiveX
			this.pnlActiveX.SuspendLayout();
			this.m_ActiveX = new AxASTD_TrendsView.AxTrendsViewXWrapper();
			((System.ComponentModel.ISupportInitialize)(this.m_ActiveX)).BeginInit();
			this.m_ActiveX.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ActiveX.TabIndex = 0;
			this.pnlActiveX.Controls.Add(this.m_ActiveX);
			((System.ComponentModel.ISupportInitialize)(this.m_ActiveX)).EndInit();
			this.pnlActiveX.ResumeLayout(true);
			this.pnlActiveX.PerformLayout();

			// Init m_ViewObject
			this.m_ViewObject = (ITrendsViewX)m_ActiveX.GetOcx();
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlActiveX = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// pnlActiveX
			// 
			this.pnlActiveX.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlActiveX.Location = new System.Drawing.Point(0, 0);
			this.pnlActiveX.Name = "pnlActiveX";
			this.pnlActiveX.Size = new System.Drawing.Size(602, 466);
			this.pnlActiveX.TabIndex = 0;
			// 
			// DtvoTrendView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlActiveX);
			this.Name = "DtvoTrendView";
			this.Size = new System.Drawing.Size(602, 466);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
