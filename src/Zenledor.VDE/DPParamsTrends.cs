/*
 * Shows trend charts for a machine-parameters node over the time interval stored in the current
 * database user settings. LoadDataFrom subscribes to interval changes, keeps the node, creates the
 * params trend worker on first use and calls ShowContent, which runs again on every interval
 * change with the new bounds. ShowContent disposes the previous TrendCorrelations, forms data for
 * the interval, prepares the control with the settings saved for the node's machine, and builds a
 * new TrendCorrelations from the worker's trend data. FreeDataLoaded writes the worker's settings
 * back to the per-machine stores and drops the node. BeforeDestroy then detaches and destroys the
 * worker.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Zenledor.VDE.Properties;
using Zenledor.VDEHModel;
using Zenledor.VDEFacade;
using Zenledor.VDEaxTndVO;
using Zenledor.VDERealtime;
using Zenledor.VDETrendCorrelations;

namespace Zenledor.VDE
{
/////////////////////////////////////////////////////////////////////////////
	internal class DPParamsTrends: DPCorrelationTrendSource
	{
		public static string CaptionResName = "DPTrendsText";
		public static string IconResName = "Trends";

		MachineParametersNode	m_MachParNodeNode = null;
		private IContainer components = null;

		public DPParamsTrends()
		{
			InitializeComponent();
			CreateAdditionalTrendCommands();
			LocalizeAndLoadImages();
			MergeToolBarWithChild(null);
		}
		/// <summary>
		/// Stored trend-viewer properties for the current machine, keyed by the Identifier of the
		/// parent machine's model node cast to StructNode; needs m_MachParNodeNode to be set.
		/// </summary>
		byte[] CurrentTndvoUserProp
		{
			get
			{
				return ModeWindow1DB.CurrentDBUserSettings.TndVOUserProps[((StructNode)m_MachParNodeNode.ParentMachine.ModelMachine).Identifier];
			}
			set
			{
				ModeWindow1DB.CurrentDBUserSettings.TndVOUserProps[((StructNode)m_MachParNodeNode.ParentMachine.ModelMachine).Identifier] = value;
			}
		}
		/// <summary>
		/// Stored checkbox state for the current machine, kept in a separate per-machine table
		/// under the same key as CurrentTndvoUserProp.
		/// </summary>
		byte[] CurrentTndvoCheckboxes
		{
			get
			{
				return ModeWindow1DB.CurrentDBUserSettings.TndVOCheckboxesParams[((StructNode)m_MachParNodeNode.ParentMachine.ModelMachine).Identifier];
			}
			set
			{
				ModeWindow1DB.CurrentDBUserSettings.TndVOCheckboxesParams[((StructNode)m_MachParNodeNode.ParentMachine.ModelMachine).Identifier] = value;
			}
		}
		bool ShowContent( DateTime dtMin, DateTime dtMax )
		{
			// Clears any message left by an earlier failed load before the reload starts.
			DataPage.ShowHideMessageLabel(this, "" );
			MainForm.UseWaitCursorForLongOperation();

			// The old correlations are dropped before loading, so a failed reload leaves none
			// rather than ones built from the previous interval.
			if (m_TrendCorrelations != null)
			{
				m_TrendCorrelations.Dispose();
				m_TrendCorrelations = null;
			}
			try
			{
				// When data forming for the interval fails, the control is not prepared and
				// m_TrendCorrelations stays null.
				if (!(m_tv as TrendViewerWorkerParams).InitDataForFamilyForming((StructNode)m_MachParNodeNode, dtMin, dtMax))
				{
					return false;
				}
				m_tv.PrepareControl(this, CurrentTndvoUserProp, CurrentTndvoCheckboxes);
				// Removing before adding keeps exactly one subscription, although ShowContent runs
				// on every interval change.
				m_tv.VDExceptionHandler -= new EventHandler<TrendViewerWorkerBase.VDExceptionEventArgs>(VDExceptionEventHandler);
				m_tv.VDExceptionHandler += new EventHandler<TrendViewerWorkerBase.VDExceptionEventArgs>(VDExceptionEventHandler);
				// Built after PrepareControl so that it reads the worker's trend data for the new
				// interval.
				m_TrendCorrelations = new TrendCorrelations(m_tv.TrendsDO, GetCurrentMachine(), RefTable.UnitsTables);
			}
			catch(VDETndVOException x)
			{
				// Only VDETndVOException is shown in the page's label; other exceptions reach the
				// caller.
				DataPage.ShowHideMessageLabel(this, x.Message );
				return false;
			}
			return true;
		}

		void TimeIntervalChangedEventHandler(object sender, EventArgs e)
		{
			try
			{
				// The result of ShowContent is not used here; unexpected exceptions are wrapped
				// and passed to the main form's handler.
				ShowContent(ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin, ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End);
			}
			catch(Exception x)
			{
				MainForm.TreatVDException(new VDException(x));
			}
		}

		void VDExceptionEventHandler(object sender, TrendViewerWorkerBase.VDExceptionEventArgs e)
		{
			MainForm.TreatVDException(e.Exception);
		}
//-------------------------------------------------------------------------
		protected override MachineNode GetCurrentMachine()
		{   
			return m_MachParNodeNode.ParentMachine;
		}
//-------------------------------------------------------------------------
		public override void LoadDataFrom(object dataObject)
		{
			ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += new EventHandler<EventArgs>(TimeIntervalChangedEventHandler);   
			m_MachParNodeNode = dataObject as MachineParametersNode;
			if (m_MachParNodeNode == null)
				return;
			// The worker is created once and reused for later nodes; only BeforeDestroy releases
			// it.
			if (m_tv == null)
				m_tv = new TrendViewerWorkerParams(MainForm.CurConnectController);

			ShowContent(ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin, ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End);
		}
//-------------------------------------------------------------------------
		public override void FreeDataLoaded()
		{
			// A new delegate for the same target and method compares equal, so this removes the
			// subscription added in LoadDataFrom.
			ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged -= new EventHandler<EventArgs>(TimeIntervalChangedEventHandler);
			if (m_tv != null && m_MachParNodeNode != null)
			{
				byte[] tndSetting;
				byte[] tndSAndTSetting;
				// A null output leaves the stored setting unchanged, so the previous value
				// survives.
				m_tv.SaveSettings(out tndSetting, out tndSAndTSetting);
				if (tndSetting != null)
				{
					CurrentTndvoUserProp = tndSetting;
				}
				if (tndSAndTSetting != null)
				{
					CurrentTndvoCheckboxes = tndSAndTSetting;
				}
			}
			// Cleared only after saving, because the setters above find the storage key through
			// this node.
			m_MachParNodeNode = null;
			if (m_TrendCorrelations != null)
			{
				m_TrendCorrelations.Dispose();
				m_TrendCorrelations = null;
			}
		}
//-------------------------------------------------------------------------
		public override void BeforeDestroy()
		{
			//обязательно отключить всех подключенных клиентов перед закрытием
			if (m_tv != null)
			{
				// Detached before the control is destroyed so the worker no longer calls into this
				// page.
				m_tv.VDExceptionHandler -= new EventHandler<TrendViewerWorkerBase.VDExceptionEventArgs>(VDExceptionEventHandler);
				m_tv.DestroyControl();
				m_tv = null;
			}
			base.BeforeDestroy();
		}
//-------------------------------------------------------------------------
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
//-------------------------------------------------------------------------
		private void InitializeComponent()
		{
			((ISupportInitialize)errorProvider).BeginInit();
			this.SuspendLayout();
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "DPParamsTrends";
			((ISupportInitialize)errorProvider).EndInit();
			this.ResumeLayout(false);
		}
//-------------------------------------------------------------------------
	}
/////////////////////////////////////////////////////////////////////////////
}
