/*
 * Shows trend charts for one machine, one family at a time. LoadDataFrom takes a MachineNode,
 * fills the combo with the machine's families sorted by their order number, and selects the last
 * viewed family. Selecting a family raises the combo's handler, which saves the viewer's settings,
 * records the family as last viewed, and rebuilds the view through ShowContent for the time
 * interval in the user settings. A change of time interval rebuilds the view the same way.
 * FreeDataLoaded unsubscribes, saves settings and drops the machine, and BeforeDestroy tears down
 * the viewer worker.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Zenledor.DomainObjects;
using Zenledor.VDEaxTndVO;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.VDE
{
	internal partial class DPMachineTrends : DPCorrelationTrendSource
	{
		public static string CaptionResName = "DPTrendsText";

		public static string IconResName = "Trends";

		/// <summary>
		/// Null before LoadDataFrom, after FreeDataLoaded, or when the data object was not a
		/// MachineNode; the handlers check it and do nothing while it is null.
		/// </summary>
		private MachineNode m_MachNode;

		public DPMachineTrends()
		{
			InitializeComponent();
			CreateAdditionalTrendCommands();

			LocalizeAndLoadImages();
			MergeToolBarWithChild(null);
		}

		#region FamilyTypeEntry private class

		/// <summary>
		/// Combo item pairing a family identifier with its name; DisplayMember "FamilyName" makes
		/// the combo show the name.
		/// </summary>
		private class FamilyTypeEntry
		{
			private readonly Guid m_familyGuid;
			private readonly string m_familyName;

			public FamilyTypeEntry(Guid familyGuid, string familyName)
			{
				m_familyGuid = familyGuid;
				m_familyName = familyName;
			}

			public Guid FamilyGuid
			{
				get
				{
					return m_familyGuid;
				}
			}

			public string FamilyName
			{
				get
				{
					return m_familyName;
				}
			}
		}

		#endregion

		/// <summary>
		/// Casts the selected item, so it may only be read while the combo has a selection.
		/// </summary>
		private Guid SelFamilyGuid
		{
			get
			{
				FamilyTypeEntry entry = (FamilyTypeEntry) cboFamilies.SelectedItem;
				return entry.FamilyGuid;
			}
		}

		/// <summary>
		/// Viewer user settings as bytes, kept per model machine identifier, so all families of a
		/// machine share one entry.
		/// </summary>
		private byte[] CurrentTndvoUserProp
		{
			get
			{
				return ModeWindow1DB.CurrentDBUserSettings.TndVOUserProps[m_MachNode.ModelMachine.Identifier];
			}
			set
			{
				ModeWindow1DB.CurrentDBUserSettings.TndVOUserProps[m_MachNode.ModelMachine.Identifier] = value;
			}
		}
		#region LocalizeAndLoadImages

		protected override void LocalizeAndLoadImages()
		{
			base.LocalizeAndLoadImages();
            #region Loc
            lblFamily.Text = ResourceLoaderStr.GetString("DPArchiveTrendslblFamilyText");
            #endregion
		}

		#endregion

		#region GetCurrentMachine

		protected override MachineNode GetCurrentMachine()
		{
			return m_MachNode;
		}

		#endregion

		#region LoadDataFrom

		public override void LoadDataFrom(object dataObject)
		{
			// Subscribed even when the data object is not a machine; FreeDataLoaded removes it.
			ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += TimeIntervalChangedEventHandler;

			m_MachNode = dataObject as MachineNode;
			if (m_MachNode == null) return;

			// Created once and reused across loads; BeforeDestroy destroys it and sets it back to
			// null.
			if (m_tv == null) m_tv = new TrendViewerWorkerMachine(MainForm.CurConnectController);

			FamiliesNode fns = m_MachNode.ModelMachine.Families;

			cboFamilies.Items.Clear();
			// Each family is stored at its order number minus one, so order numbers are expected
			// to run from 1 to the count: families numbered 1, 2, 3 land in slots 0, 1, 2.
			FamilyTypeEntry[] foundEntries = new FamilyTypeEntry[fns.Count];
			foreach (KeyValuePair<Guid, FamilyNode> kvp in fns)
			{
				FamilyNode fn = kvp.Value;
				foundEntries[fn.FProperties.OrderNumer - 1] = new FamilyTypeEntry(fn.FProperties.Identifier, fn.FProperties.Name);
			}

			if (foundEntries.Length > 0)
			{
				for (int i = 0; i < foundEntries.Length; i++)
				{
					cboFamilies.Items.Add(foundEntries[i]);
				}
				cboFamilies.DisplayMember = "FamilyName";
			}

			if (cboFamilies.Items.Count > 0)
			{
				Guid machID = m_MachNode.MachineProperties.Identifier;

				Guid guidLastViewedFamily = ModeWindow1DB.CurrentDBUserSettings.LastViewedTrendFamily[machID];
				// Index 0 is used when no family is stored or the stored one is no longer listed.
				int cboInd = 0;
				if (guidLastViewedFamily != Guid.Empty)
				{
					for (int i = 0; i < cboFamilies.Items.Count; i++)
					{
						FamilyTypeEntry entry = (FamilyTypeEntry)cboFamilies.Items[i];
						if (entry.FamilyGuid.Equals(guidLastViewedFamily))
						{
							cboInd = i;
							break;
						}
					}
				}

				// The list was just cleared, so the index moves from -1 and raises
				// SelectedIndexChanged, which builds the first view.
				cboFamilies.SelectedIndex = cboInd;
			}
		}

		#endregion

		#region FreeDataLoaded

		public override void FreeDataLoaded()
		{
			ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged -= TimeIntervalChangedEventHandler;

			// Must come before m_MachNode is cleared, because saving needs the machine's
			// identifier and returns early without it.
			SaveTrendViewerSettings();
			m_MachNode = null;
			if (m_TrendCorrelations != null)
			{
				m_TrendCorrelations.Dispose();
				m_TrendCorrelations = null;
			}
		}
		#endregion

		#region SaveTrendViewerSettings

		private void SaveTrendViewerSettings()
		{
			if (m_tv == null)
				return;
			if (m_MachNode == null)	// can be if destroy happens before we manage to show something
				return;

			byte[] userTVProps;
			byte[] DBTVProps;
			m_tv.SaveSettings(out userTVProps, out DBTVProps);

			// A null result keeps the settings stored earlier.
			if (userTVProps != null)
				CurrentTndvoUserProp = userTVProps;
		}

		#endregion

		#region BeforeDestroy

		public override void BeforeDestroy()
		{
			if (m_tv != null)
			{
				m_tv.VDExceptionHandler -= VDExceptionEventHandler;
				m_tv.DestroyControl();
				m_tv = null;
			}
			base.BeforeDestroy();
		}

		#endregion
		
		#region ShowContent

		/// <summary>
		/// Returns true once the viewer control and correlations are built; returns false when the
		/// worker finds no data for the family and interval, or when it throws VDETndVOException,
		/// whose message is then shown in the panel.
		/// </summary>
		private bool ShowContent(TrendViewerWorkerMachine tv, DateTime dtMin, DateTime dtMax)
		{
			// Clears any message left from an earlier failed load.
			ShowHideMessageLabel(panTndVO, "");

			MainForm.UseWaitCursorForLongOperation();

			SetFamiliesComboVisibility(true);

			// Disposed first so that a failed load leaves no correlations from the previous
			// family.
			if (m_TrendCorrelations != null)
			{
				m_TrendCorrelations.Dispose();
				m_TrendCorrelations = null;
			}
			try
			{
				if (!tv.InitDataForFamilyForming(m_MachNode, this.SelFamilyGuid, dtMin, dtMax, ModeWindow1DB.CurrentDBUserSettings.ShowModeNamesPointForTrend))
					return false;
				
				m_tv.PrepareControl(panTndVO, CurrentTndvoUserProp, null);
				// Removing before adding keeps a single subscription although ShowContent runs on
				// every family or interval change.
				m_tv.VDExceptionHandler -= VDExceptionEventHandler;
				m_tv.VDExceptionHandler += VDExceptionEventHandler;
				m_TrendCorrelations = new Zenledor.VDETrendCorrelations.TrendCorrelations(tv.TrendsDO, GetCurrentMachine(), RefTable.UnitsTables);
				return true;
			}
			catch (VDETndVOException tndExc)
			{
				ShowHideMessageLabel(panTndVO, tndExc.Message);
				return false;
			}
		}

		#endregion

		#region Event handlers

		private void TimeIntervalChangedEventHandler(object sender, EventArgs e)
		{
			if (m_MachNode == null || m_tv == null || cboFamilies.SelectedItem == null)
				return;
			bool dataExisted = ShowContent((TrendViewerWorkerMachine)m_tv, ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin,
				ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End);
			SetFamiliesComboVisibility(dataExisted);
		}

		private void VDExceptionEventHandler(object sender, TrendViewerWorkerBase.VDExceptionEventArgs e)
		{
			MainForm.TreatVDException(e.Exception);
		}

		private void cboFamilies_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_MachNode == null)
				return;

			// Stores the outgoing view's settings before the family switch rebuilds the control.
			SaveTrendViewerSettings();
			try
			{
				ModeWindow1DB.CurrentDBUserSettings.LastViewedTrendFamily[m_MachNode.MachineProperties.Identifier] = this.SelFamilyGuid;
				bool dataExisted = ShowContent((TrendViewerWorkerMachine)m_tv, ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin,
					ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End);
				SetFamiliesComboVisibility(dataExisted);
			}
			catch (VDException exc)
			{
				MainForm.TreatVDException(exc);
			}
			catch (Exception exc)
			{
				MainForm.TreatVDException(new VDException(exc));
			}
		}

		#endregion Event handlers

		private void SetFamiliesComboVisibility(bool comboVisible)
		{
			comboVisible = true;	// in current version we always show combo
			lblFamily.Visible = comboVisible;
			cboFamilies.Visible = comboVisible;
		}
	}
}
