/*
 * A Windows Forms control that hosts a native trend display and forwards its public operations to
 * a TrendManager wrapper. SetRALROTIXTrend gives the managed trend to the native trend
 * implementation and builds the view area from it. Clear detaches tag views, tears that area down
 * and rebuilds the manager. Tag, axis and activity-event calls pass straight through, and native
 * failures surface as InvalidOperationException. Resizing moves the native window to the client
 * rectangle, and disposal releases native view resources before the object manager and trend
 * manager.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenledor.DomainObjects;

namespace ObbeRa
{
	/// <summary>
	/// Summary description for WelnozaTrendView.
	/// </summary>	
    public sealed unsafe partial class WelnozaTrendView : UserControl
	{
		private System.ComponentModel.Container components = null;

		private CTrendMainView* m_pTrendView;
		private RALROTIXObjectManager m_RALROTIXObjectManager;
		private CSDKOTrendImpl* m_pRALROTIXTrendImpl;
		private TrendManager m_TrendManager;

		public void SetRALROTIXTrend(ISDKOTrend RALROTIXTrend)
		{
			m_pRALROTIXTrendImpl->SetTrend(RALROTIXTrend);

			// A zero result means failure. The trend was already set on the native implementation
			// before this, and the throw does not undo that.
			if (m_pTrendView->CreateViewArea(m_pRALROTIXTrendImpl,  m_TrendManager.GetTrendManagerObject()) == 0)
			{
				throw new InvalidOperationException("m_pTrendView->CreateViewArea()");
			}
		}

		public void Clear()
		{
            // Tag views are detached before the view area is destroyed. If DestroyViewArea throws,
            // the Destroy and Create below are skipped.
            m_TrendManager.DetachTrendTagsView();	
			if (m_pTrendView->DestroyViewArea() == 0)
			{
				throw new InvalidOperationException("m_pTrendView->DestroyViewArea()");
			}
		     
			// Destroy then Create rebuilds the native manager, and Create throws if native
			// creation returns 0.
			m_TrendManager.Destroy();
			m_TrendManager.Create();
		}

		public void ActivateTrend(long tag)
		{
			m_TrendManager.SetTagActive(tag, true);
		}

		public void DeactivateTrend(long tag)
		{
			m_TrendManager.SetTagActive(tag, false);
		}

		/// <summary>
		/// No delegate is stored in this control. Add and remove go straight to the tag view's
		/// activity handlers through TrendManager.
		/// </summary>
		public event TrendActivityChangedDelegate TrendActivated
		{
			add	
			{
				m_TrendManager.AddTrendActivatedHandler(value);
			}
			remove 
			{
				m_TrendManager.RemoveTrendActivatedHandler(value);
			}
		}

		public event TrendActivityChangedDelegate TrendDeactivated
		{
			add	
			{
				m_TrendManager.AddTrendDeactivatedHandler(value);
			}
			remove 
			{
				m_TrendManager.RemoveTrendDeactivatedHandler(value);
			}
		}

		public void UpdateAxisRange()
		{
			m_TrendManager.UpdateAxisRange();
		}

		public int GetAxeCount()
		{
			int axeCount = m_TrendManager.GetAxeCount();
			return axeCount;
		}

		public void DestroyAxis()
		{
            m_TrendManager.DestroyAxes();
		}

		public void CreateTag(long tag, double min, double max, RegionsConfig region, IDictionary<EventStatusTypes, Color> regionStates, bool isRelative, int axeIndex, Color colorTrend)
		{
			m_TrendManager.CreateTag(tag,  min, max, 	    region, regionStates, isRelative, axeIndex, colorTrend);
		}

		public int GetTagCount()
		{	
			int tagCount = m_TrendManager.GetTagCount();
			return tagCount;
		}

		public void DestroyTags()
		{
            m_TrendManager.DestroyTags();
		}

        #region Destructor
        protected override sealed void Dispose(bool b)
		{
			// Explicit disposal cleans up managed and native parts. The finalizer path only
			// releases native resources, because other managed objects may already be finalized.
			// The finally blocks make UserControl's own disposal run even if cleanup throws.
			if (b)
			{
				try 
				{
					ThisView_Dispose();
				}
				finally 
				{
					base.Dispose(true);
				}
			}
			else
			{
				try 
				{
					this.UnmanagedResourcesView_Dispose();
				}
				finally 
				{
					base.Dispose(false);				// important to call the parent destructor
				}
			}
		}
        #endregion

        #region private methods
		private void ThisView_Dispose()
		{
			// Dispose all managed objects
			if (components != null) 
			{
				components.Dispose();
				components = null;
			}

			// Native view resources are released first. The object manager's Dispose then runs
			// Clear, which destroys each native object it holds and resets both entries.
			this.UnmanagedResourcesView_Dispose();

			// After unamanaged resources!
			if (m_RALROTIXObjectManager != null)
				m_RALROTIXObjectManager.Dispose();
			m_RALROTIXObjectManager = null;

			if (m_TrendManager != null)
				m_TrendManager.Dispose();
		}

        private void DoResize()
        {
            Rectangle rect = this.ClientRectangle;
            // Runs on every Resize, so the native window follows the control's client area in its
            // own coordinates.
            m_pTrendView->MoveWindowBounds(rect.X, rect.Y, rect.Width, rect.Height, 1);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// WelnozaTrendView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "WelnozaTrendView";

        this.Resize += new System.EventHandler(this.WelnozaTrendView_Resize);
			this.ResumeLayout(false);
		}
		#endregion

		#region Event handling
		private void WelnozaTrendView_Resize(object sender, EventArgs e)
		{
			DoResize();
		}
		#endregion
	}
}
