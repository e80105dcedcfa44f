/*
 * Shows harmonic amplitude trend data for a loaded point node, one tab per channel. Showing a tab
 * queries that channel's relative bands into the left list, and selecting a band pushes it into an
 * embedded track viewer control. LoadDataFrom subscribes to the time-interval and application-idle
 * events and FreeDataLoaded unsubscribes and saves the viewer settings, so the two must be called
 * in pairs. Viewer user properties and the selected band are stored in the current database user
 * settings, so they survive tab switches and reloads. BeforeDestroy tears the viewer control down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Zenledor.VDEHModel;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;
using Zenledor.VDEAppControllers;
using Zenledor.VDEaxTrackVO;

namespace Zenledor.VDE
{
	internal class DPPointLocus : DataPage
	{
		AnalysisModeController m_AnalysisModeController;
		TrackViewerWorkerLocus m_TrackVO;
		PointNode m_PointNodeLoaded;
		TrendsFamilyAPFDataDO m_ChannelLocusDO;
		/// <summary>
		/// Index of the band last pushed into the viewer, or -1 for none; it is reset to -1 on
		/// every refill of the list so that the first selection afterwards always loads.
		/// </summary>
		int m_LoadedItemIdx = -1;
		
		public static string CaptionResName = "DPPointLocus_Title";
		public static string IconResName = "Nyquist";

		/// <summary>
		/// Orders list items by the OrderNumer of the TrendHandlerDO in each item's Tag; if either
		/// Tag is not a TrendHandlerDO the pair compares as equal.
		/// </summary>
		private sealed class TrendHandlerComparer : IComparer
		{
			#region IComparer Members
			
			public int  Compare(object x, object y)
			{
				TrendHandlerDO a = ((ListViewItem)x).Tag as TrendHandlerDO;
				TrendHandlerDO b = ((ListViewItem)y).Tag as TrendHandlerDO;
				
				if (a != null && b != null)
				{
					if (a.Parameter.OrderNumer > b.Parameter.OrderNumer)
						return 1;
					if (a.Parameter.OrderNumer < b.Parameter.OrderNumer)
						return -1;
				}

				return 0;
			}
			
			#endregion
		}

#region Component Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.ListView lstvRelBands;
		private System.Windows.Forms.ColumnHeader colHeaderRelBands;
		private PointChannelTabs pointChannelTabs;
		private System.Windows.Forms.Splitter splitter;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
			this.lstvRelBands = new System.Windows.Forms.ListView();
			this.colHeaderRelBands = new System.Windows.Forms.ColumnHeader();
			this.pointChannelTabs = new PointChannelTabs();
			this.splitter = new System.Windows.Forms.Splitter();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// lstvRelBands
			// 
			this.lstvRelBands.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.colHeaderRelBands});
			this.lstvRelBands.Dock = System.Windows.Forms.DockStyle.Left;
			this.lstvRelBands.FullRowSelect = true;
			this.lstvRelBands.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lstvRelBands.HideSelection = false;
			this.lstvRelBands.LabelWrap = false;
			this.lstvRelBands.Location = new System.Drawing.Point(0, 0);
			this.lstvRelBands.MultiSelect = false;
			this.lstvRelBands.Name = "lstvRelBands";
			this.lstvRelBands.Size = new System.Drawing.Size(167, 500);
			this.lstvRelBands.TabIndex = 3;
			this.lstvRelBands.UseCompatibleStateImageBehavior = false;
			this.lstvRelBands.View = System.Windows.Forms.View.Details;
			this.lstvRelBands.SelectedIndexChanged += new System.EventHandler(this.lstvRelBands_SelectedIndexChanged);
			// 
			// colHeaderRelBands
			// 
			this.colHeaderRelBands.Text = "Relative Bands";
			this.colHeaderRelBands.Width = 152;
			// 
			// pointChannelTabs
			// 
			this.pointChannelTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pointChannelTabs.Location = new System.Drawing.Point(170, 0);
			this.pointChannelTabs.Name = "pointChannelTabs";
			this.pointChannelTabs.Size = new System.Drawing.Size(330, 500);
			this.pointChannelTabs.TabIndex = 4;
			this.pointChannelTabs.TabPageShown += new System.EventHandler<PointChannelTabs.ChannelTabEventArgs>(this.pointChannelTabs_TabPageShown);
			this.pointChannelTabs.TabPageHiding += new System.EventHandler<PointChannelTabs.ChannelTabEventArgs>(this.pointChannelTabs_TabPageHiding);
			// 
			// splitter
			// 
			this.splitter.Location = new System.Drawing.Point(167, 0);
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size(3, 500);
			this.splitter.TabIndex = 5;
			this.splitter.TabStop = false;
			// 
			// DPPointLocus
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pointChannelTabs);
			this.Controls.Add(this.splitter);
			this.Controls.Add(this.lstvRelBands);
			this.Name = "DPPointLocus";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
#endregion		

		public DPPointLocus()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// A width of -2 autosizes the column to its header, and as the only column it
			// stretches to fill the list.
			lstvRelBands.Columns[0].Width = -2;
			lstvRelBands.Sorting = SortOrder.Ascending;
			// With ascending sorting and this comparer, items are placed by parameter order as
			// they are added, so row indexes and the saved selection follow OrderNumer rather than
			// the order of APFLinks.
			lstvRelBands.ListViewItemSorter = new TrendHandlerComparer();
		}

		/// <summary>
		/// Opaque viewer user properties keyed by the identifier of the point's parent machine
		/// element model; requires m_PointNodeLoaded to be set.
		/// </summary>
		byte[] CurrentTrackvoUserProp 
		{
			get 
			{
				return ModeWindow1DB.CurrentDBUserSettings.TrackVOUserProps[((StructNode)m_PointNodeLoaded.ParentMachineElement.Model).Identifier];
			}

			set
			{
				ModeWindow1DB.CurrentDBUserSettings.TrackVOUserProps[((StructNode)m_PointNodeLoaded.ParentMachineElement.Model).Identifier] = value;
			}
		}

		/// <summary>
		/// One-based row of the last selected band for this point; zero or less is read as no saved
		/// choice.
		/// </summary>
		int CurrentTrackvoSelectedItem
		{
			get 
			{ 
				return ModeWindow1DB.CurrentDBUserSettings.TrackVOSelectedItem[m_PointNodeLoaded.Identifier];
			}

			set
			{
				ModeWindow1DB.CurrentDBUserSettings.TrackVOSelectedItem[m_PointNodeLoaded.Identifier] = value;
			}
		}

		// *******************
		// Data Display section
		// *******************

		public override void LoadDataFrom(object dataObject)
		{
			m_PointNodeLoaded = dataObject as PointNode;
			if (m_PointNodeLoaded == null)
				return;

			m_AnalysisModeController = new AnalysisModeController(MainForm.CurConnectController);

			// Both subscriptions are removed only in FreeDataLoaded, so each load must be followed
			// by a free before the next load.
			ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += TimeIntervalChangedEventHandler;
			System.Windows.Forms.Application.Idle += ApplicationIdleEventHandler;

			pointChannelTabs.SetSignalType(SignalTypes.PK_HarmonicAmplitude);
			pointChannelTabs.RenewTabPages(m_PointNodeLoaded);
		}

		public override void FreeDataLoaded()
		{
			m_ChannelLocusDO = null;

			// Without a loaded point nothing was subscribed, so only the cached channel data is
			// dropped.
			if (m_PointNodeLoaded == null)
				return;

			ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged -= TimeIntervalChangedEventHandler;
			System.Windows.Forms.Application.Idle -= ApplicationIdleEventHandler;

			// Must run before m_PointNodeLoaded is cleared, because the settings properties are
			// keyed off it.
			SaveTrackViewerSettings();

			m_PointNodeLoaded = null;
		}

		public override void ObjectRenamed(string newName)
		{
			pointChannelTabs.RenewTabPages(m_PointNodeLoaded);
		}

		public override void BeforeDestroy()
		{
			if (m_TrackVO != null)
			{
				m_TrackVO.DeactivateControl();
				m_TrackVO.DestroyActiveX();
				m_TrackVO = null;
			}

			base.BeforeDestroy();
		}

		protected override void LocalizeAndLoadImages()
		{
			colHeaderRelBands.Text = ResourceLoaderStr.GetString("DPPointLocus_colHeaderRelBandsText");
		}

		void SaveTrackViewerSettings()
		{
			if (m_TrackVO == null)
				return;

			if (!m_TrackVO.IsActiveXCreated)
				return;

			m_TrackVO.SaveViewProp();
			byte [] userProp;
			m_TrackVO.SaveUserProp(out userProp);
			if (userProp != null)
				CurrentTrackvoUserProp = userProp;

			if (lstvRelBands.SelectedItems.Count == 1)
			{
				ListViewItem item = lstvRelBands.SelectedItems[0];
				// Stored one-based: the third row (Index 2) is saved as 3.
				CurrentTrackvoSelectedItem = item.Index + 1;
			}
		}

		void pointChannelTabs_TabPageShown(object sender, PointChannelTabs.ChannelTabEventArgs e)
		{
			if (e.TabData == null)
				return;

			// The worker is created on the first tab with data and reused for every later tab; its
			// control is created only once below.
			if (m_TrackVO == null)
				m_TrackVO = new TrackViewerWorkerLocus(RefTable);

			m_ChannelLocusDO =  m_AnalysisModeController.GetAPFDataTrends(m_PointNodeLoaded.ParentMachine.Identifier, m_PointNodeLoaded.Identifier, e.TabData.СhannelId);

			// With no bands the method empties the list and stops before creating the viewer,
			// showing only the no-data message.
			if (m_ChannelLocusDO.APFLinks.Count == 0)
			{
				lstvRelBands.Items.Clear();
				m_LoadedItemIdx = -1;
				TimeIntervalForDataAnalysis interval = ModeWindow1DB.CurrentDBUserSettings.TimeInterval;
				ShowHideMessageLabel(this, interval.IntervalType == TimeIntervalForDataAnalysisTypes.All ? ResourceLoaderStr.GetString("MsgNoDataAtAll") :
					string.Format(ResourceLoaderStr.GetString("MsgNoDataForInterval"), interval.Begin.ToShortDateString(), interval.End.ToShortDateString()));
				return;
			}

			ShowHideMessageLabel(this, "");

			//Load TrackViewer OLE
			if (!m_TrackVO.IsActiveXCreated)
			{
				pointChannelTabs.panViewer.BackColor = SystemColors.Control;

				m_TrackVO.CreateActiveX(pointChannelTabs.panViewer);
				m_TrackVO.ActivateControl();
				m_TrackVO.LoadViewProp();
			}

			// Orders and user properties are set before the list is filled, because selecting an
			// item below pushes data into the viewer.
			m_TrackVO.InitTrendHandlerOrdersDictionary(m_ChannelLocusDO);
			m_TrackVO.LoadUserProp(CurrentTrackvoUserProp);

			lstvRelBands.BeginUpdate();
			lstvRelBands.Items.Clear();

			foreach (KeyValuePair<TrendHandlerDO, APFTrendHandlers> APFLink in m_ChannelLocusDO.APFLinks)
			{
				TrendHandlerDO trendHandler = APFLink.Key;
				string itemCaption = trendHandler.Parameter.Name;
				ListViewItem item = new ListViewItem(itemCaption);
				item.Tag = trendHandler;
				
				lstvRelBands.Items.Add(item);
			}
				
			lstvRelBands.EndUpdate();

			// Reset so that reselecting the same row index after the refill still reloads the
			// viewer for the new channel.
			m_LoadedItemIdx = -1;

			// Saved 3 gives index 2 and saved 0 gives 0; a saved value past the end of the list
			// falls through to the first item.
			int index = (CurrentTrackvoSelectedItem > 0) ? CurrentTrackvoSelectedItem - 1 : 0;

			int count = lstvRelBands.Items.Count;
			if (count >= 1 && index >= 0 && index < count)
			{
				lstvRelBands.Items[index].Focused = true;
				lstvRelBands.Items[index].Selected = true;
			}
			else 
				if (count > 0)
			{
				lstvRelBands.Items[0].Focused = true;
				lstvRelBands.Items[0].Selected = true;
			}
		}

		void pointChannelTabs_TabPageHiding(object sender, PointChannelTabs.ChannelTabEventArgs e)
		{
			if (e.TabData == null)
				return;

			if (m_TrackVO == null)
				return;

			if (!m_TrackVO.IsActiveXCreated)
				return;

			SaveTrackViewerSettings();
		}

		private void lstvRelBands_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Skips the reload when the event reports the already-loaded row, such as after a
			// deselect followed by reselecting the same row.
			if (lstvRelBands.SelectedItems.Count == 1 && m_LoadedItemIdx != lstvRelBands.SelectedIndices[0])
			{
				m_LoadedItemIdx = lstvRelBands.SelectedIndices[0];
				TrendHandlerDO trendHandler = (TrendHandlerDO)lstvRelBands.SelectedItems[0].Tag;

				if (m_TrackVO != null && m_TrackVO.IsActiveXCreated)
					m_TrackVO.InitTrackVOControlWithData(m_ChannelLocusDO, trendHandler);
			}
		}

		void ApplicationIdleEventHandler(object sender, EventArgs e)
		{
			// When the list has lost its selection but still has a focused item, that item is
			// selected again, so a band stays loaded in the viewer.
			if (lstvRelBands.SelectedItems.Count == 0 && lstvRelBands.FocusedItem != null && !lstvRelBands.FocusedItem.Selected)
				lstvRelBands.FocusedItem.Selected = true;
		}

		void TimeIntervalChangedEventHandler(object sender, EventArgs e)
		{
			if (m_PointNodeLoaded == null)
				return;

			// The tab pages are rebuilt for the new interval, so the displayed data is requeried
			// through the tab events.
			pointChannelTabs.RenewTabPages(m_PointNodeLoaded);
		}
	}
}
