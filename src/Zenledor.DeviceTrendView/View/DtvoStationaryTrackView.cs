/*
 * Shows a stationary track for one chosen parameter in the inherited track view, with a toolbar
 * holding one selector and a time-range label. On load it switches to static work mode, fills the
 * selector from the model's parameter set and shows the active time range. After that, three model
 * events keep the selector, the label and the track data current. The selector lists each track's
 * amplitude parameter found in the given set and preselects the entry whose track matches the
 * model's active parameter. Choosing an entry sets Parameter, which raises ParameterChanged with
 * the new id.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using Zenledor.ApfTrendView.Tools;
using SysaBex;

namespace Zenledor.DeviceTrendView.View
{
	using Zenledor.DeviceTrendView.Tools; // inside: this library's own Tools come before ApfTrendView's
	internal class DtvoStationaryTrackView : DtvoTrackView
	{
		#region Fields

		/// <summary>
		/// Starts at uint.MaxValue, so the first selection of any other id counts as a change and
		/// raises ParameterChanged.
		/// </summary>
		private uint m_Parameter = uint.MaxValue;

		private System.ComponentModel.IContainer components = null;

		private ToolStripLabel tslParameter;
		private ToolStripComboBox tcbParameter;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripLabel tslTimeRange;

		#endregion


		#region Constructors

		public DtvoStationaryTrackView()
		{
			InitializeComponent();
		}

		public DtvoStationaryTrackView(Zenledor.DeviceTrendView.Model.DtvoInitPropModel initPropModel,
							Zenledor.DeviceTrendView.Model.DtvoConfigurationModel configurationModel,
							Zenledor.DeviceTrendView.Model.DtvoViewPropModel viewPropModel,
							Zenledor.DeviceTrendView.Model.DtvoUserPropModel userPropModel,
							Zenledor.DeviceTrendView.Model.DtvoDataModel dataModel)
			: base(initPropModel, configurationModel, viewPropModel, userPropModel, dataModel)
		{
			this.InitializeComponent();
			this.SubscribeToEvents();
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
				// Detaching here means later model events no longer reach this disposed view's
				// controls.
				this.UnsubscribeFromEvents();
			}
			base.Dispose(disposing);
		}

		#endregion


		#region Subscribe To Events Routine

		/// <summary>
		/// Every handler added here is removed with matching delegates in UnsubscribeFromEvents.
		/// </summary>
		private void SubscribeToEvents()
		{
			m_DataModel.ActiveTimeRangeChanged += new EventHandler<ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>>>(this.DataModel_ActiveTimeRangeChanged);
			m_DataModel.StationaryTrackChanged += new EventHandler<ValueChangedEventArgs<VO_DomainObjects.IAstdDict_TrackData[]>>(this.DataModel_StationaryTrackChanged);
			m_DataModel.ParametersForStationaryTrackChanged += new EventHandler<ValueChangedEventArgs<ICollection<uint>>>(DataModel_ParametersForStationaryTrackChanged);
		}

		private void UnsubscribeFromEvents()
		{
			if (m_DataModel == null)
				return;
			m_DataModel.ActiveTimeRangeChanged -= new EventHandler<ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>>>(this.DataModel_ActiveTimeRangeChanged);
			m_DataModel.StationaryTrackChanged -= new EventHandler<ValueChangedEventArgs<VO_DomainObjects.IAstdDict_TrackData[]>>(this.DataModel_StationaryTrackChanged);
			m_DataModel.ParametersForStationaryTrackChanged -= new EventHandler<ValueChangedEventArgs<ICollection<uint>>>(DataModel_ParametersForStationaryTrackChanged);
		}

		#endregion


		#region Public visible methods

		// ViewType
		public override DtvoView ViewType
		{
			get { return DtvoView.StationaryTrackView; }
		}// ViewType


		public override void ActivateControl()
		{
			base.ActivateControl();
			this.LocalizeComponent();
			// Each time ActivateControl runs, it resets the user-property frequency unit to the
			// data controller's id after base activation.
			m_ViewObject.UserProp().FrequencyUnit = Zenledor.DeviceTrendView.Controller.DtvoDataController.FrequencyUnitID;
		}

		#endregion

		#region Private helper methods

		private void LocalizeComponent()
		{
			this.tslParameter.Text = ResourceLoaderStr.GetString("tslParameter");
		}

		#endregion


		#region Base logic parameter Getter/Setters

		// UserPropStorage
		protected override IStorage UserPropStorage
		{
			get
			{
				// Returns this view's own sub-storage, or null when the init model has no
				// user-property storage.
				return m_InitPropModel.UserPropStorage == null ? null : 
					m_InitPropModel.UserPropStorage.StationaryTrackViewStorage;
			}
		}// UserPropStorage


		// ViewPropStorage
		protected override IStorage ViewPropStorage
		{
			get
			{
				return m_InitPropModel.ViewPropStorage == null ? null :
					m_InitPropModel.ViewPropStorage.StationaryTrackViewStorage;
			}
		} // ViewPropStorage

		#endregion


		#region Event listeners

		private void DtvoStationaryTrackView_Load(object sender, EventArgs e)
		{
			// Static mode is set before the parameters load, so the selection made in
			// LoadParameters, which raises ParameterChanged, happens with the mode already in
			// place.
			SetWorkMode(_WORK_MODE.WM_STATIC);
			
			this.LoadParameters(m_DataModel.ParametersForStationaryTrack);

			this.UpdateTimeRange(m_DataModel.ActiveTimeRange);
		}

		private void DataModel_ParametersForStationaryTrackChanged(object sender, ValueChangedEventArgs<ICollection<uint>> e)
		{
			this.LoadParameters(e.NewValue);
		}

		private void DataModel_ActiveTimeRangeChanged(object sender, ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>> e)
		{
			this.UpdateTimeRange(e.NewValue);
		}

		private void DataModel_StationaryTrackChanged(object sender, ValueChangedEventArgs<VO_DomainObjects.IAstdDict_TrackData[]> e)
		{
			// Reads the property sets from the model's current state rather than from the event,
			// and passes them with the new track rows to the inherited LoadData.
			this.LoadData((IJalvenoDict_ParamProp)m_DataModel.StationaryTrackParamProp, m_DataModel.StationaryTrackParamCustomProp, e.NewValue);
		}


		private void tcbParameter_SelectedIndexChanged(object sender, EventArgs e)
		{
			ParameterViewItem pr = this.tcbParameter.SelectedItem as ParameterViewItem;
			if (pr == null)
				return;

			this.Parameter = pr.Id;
		}

		#endregion

		#region Events handlers

		private void OnParameterChanged(uint id)
		{
			var parameterChanged = ParameterChanged;
			if (parameterChanged != null)
				parameterChanged(this, new ValueChangedEventArgs<uint>(id));
		}

		#endregion


		#region Properties

		internal uint Parameter
		{
			get { return this.m_Parameter; }
			set
			{
				// Setting from code only stores the id and raises the event; it does not move the
				// combo box selection.
				if (m_Parameter != value)
				{
					m_Parameter = value;

					this.OnParameterChanged(value);
				}
			}
		}

		#endregion


		#region Events

		internal event EventHandler<ValueChangedEventArgs<uint>> ParameterChanged;

		#endregion


		#region Routines

		private void UpdateTimeRange(KeyValuePair<DateTime, DateTime> range)
		{
			this.tslTimeRange.Text = ValueConverter.TimeRangeToString(range);
		}

		private void LoadParameters(ICollection<uint> parameters)
		{
			// Clearing first means a null family data or parameter set leaves the selector empty
			// while the stored Parameter keeps its old value.
			this.tcbParameter.Items.Clear();

			int activeParameterNdx;
			ParameterViewItem[] views = GetParameterList(m_DataModel.FamilyData,
				parameters, m_DataModel.ActiveParameterId, out activeParameterNdx);

			if (views == null)
				return;

			this.tcbParameter.Items.AddRange(views);

			// After the clear no item is selected, so either choice fires SelectedIndexChanged and
			// sets Parameter. Example: items A and B with the active id matching B's track give
			// index 1; with no match, index 0.
			if (this.tcbParameter.Items.Count != 0)
			{
				if (activeParameterNdx != -1)
					this.tcbParameter.SelectedIndex = activeParameterNdx;
				else
					this.tcbParameter.SelectedIndex = 0;
			}
		}

		#endregion


		#region IDtvFamilyData methods wrappers

		/// <summary>
		/// Walks the family's track parameters by index and adds one item for each track whose
		/// amplitude id is in the set and has a trend with a descriptor, so order follows the
		/// tracks, not the set. activeParameterNdx ends at the last added item whose track matches
		/// activeParameterId, or -1 when none does or null is returned.
		/// </summary>
		protected static ParameterViewItem[] GetParameterList(IDtvFamilyData dtvFamilyData,
			ICollection<uint> parameters, uint activeParameterId, out int activeParameterNdx)
		{
			activeParameterNdx = -1;

			if (dtvFamilyData == null)
				return null;

			if (parameters == null)
				return null;

			int count = dtvFamilyData.TrackParametersCount;
			List<ParameterViewItem> views = new List<ParameterViewItem>(parameters.Count);
			for (int i = 0; i < count; ++i)
			{
				IDtvTrackParameters dtvTrackParameters = dtvFamilyData.GetTrackParameters(i);
				if (dtvTrackParameters == null)
					continue;

				if (!parameters.Contains(dtvTrackParameters.AmplParameterId))
					continue;

				if (!dtvFamilyData.ContainsTrend(dtvTrackParameters.AmplParameterId))
					continue;

				IDtvTrend dtvTrend = dtvFamilyData.GetTrend(dtvTrackParameters.AmplParameterId);
				if (dtvTrend == null)
					continue;

				IDtvParameterDescriptor dtvParameterDescriptor = dtvTrend.ParameterDescriptor;
				if (dtvParameterDescriptor == null)
					continue;

				views.Add(new ParameterViewItem(dtvParameterDescriptor.ParameterId, dtvParameterDescriptor.Name));

				// A track counts as active when the active id is its amplitude id or its frequency
				// id, so an active frequency parameter still selects its amplitude entry.
				if ((dtvTrackParameters.AmplParameterId == activeParameterId) ||
					(dtvTrackParameters.FreqParameterId == activeParameterId) ||
					(dtvTrackParameters.FreqParameterId == activeParameterId))
					activeParameterNdx = views.Count - 1;
			}

			return views.ToArray();
		}

		#endregion


		#region VS Component Designer generated code

		/// <summary>
		/// Builds a local toolbar with the parameter label and selector and the time-range label,
		/// restores the ActiveX control's saved state from the resources, and wires the Load
		/// handler.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DtvoStationaryTrackView));
			this.tslParameter = new System.Windows.Forms.ToolStripLabel();
			this.tcbParameter = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tslTimeRange = new System.Windows.Forms.ToolStripLabel();
			System.Windows.Forms.ToolStrip tbrMainToolbar = new System.Windows.Forms.ToolStrip();
			((System.ComponentModel.ISupportInitialize)(this.m_ActiveX)).BeginInit();
			tbrMainToolbar.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_ActiveX
			// 
			this.m_ActiveX.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_ActiveX.OcxState")));
			this.m_ActiveX.Size = new System.Drawing.Size(471, 320);
			// 
			// tbrMainToolbar
			// 
			tbrMainToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			tbrMainToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslParameter,
            this.tcbParameter,
            this.toolStripSeparator1,
            this.tslTimeRange});
			tbrMainToolbar.Location = new System.Drawing.Point(0, 0);
			tbrMainToolbar.Name = "tbrMainToolbar";
			tbrMainToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			tbrMainToolbar.Size = new System.Drawing.Size(471, 25);
			tbrMainToolbar.TabIndex = 0;
			// 
			// tslParameter
			// 
			this.tslParameter.Name = "tslParameter";
			this.tslParameter.Size = new System.Drawing.Size(60, 22);
			this.tslParameter.Text = "Параметр:";
			// 
			// tcbParameter
			// 
			this.tcbParameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.tcbParameter.Name = "tcbParameter";
			this.tcbParameter.Size = new System.Drawing.Size(280, 25);
			this.tcbParameter.SelectedIndexChanged += new System.EventHandler(this.tcbParameter_SelectedIndexChanged);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// tslTimeRange
			// 
			this.tslTimeRange.Name = "tslTimeRange";
			this.tslTimeRange.Size = new System.Drawing.Size(15, 22);
			this.tslTimeRange.Text = "[]";
			// 
			// DtvoStationaryTrackView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(tbrMainToolbar);
			this.Name = "DtvoStationaryTrackView";
			this.Size = new System.Drawing.Size(471, 345);
			this.Load += new System.EventHandler(this.DtvoStationaryTrackView_Load);
			((System.ComponentModel.ISupportInitialize)(this.m_ActiveX)).EndInit();
			tbrMainToolbar.ResumeLayout(false);
			tbrMainToolbar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
