/*
 * Shows how one chosen parameter depends on a chosen argument in the inherited trend view, with a
 * toolbar of two drop-down selectors and a time-range label. The data model drives the view
 * through three events: a new parameter set refills both selectors, new dependence data goes to
 * LoadData, and a new time range rewrites the label. Picking an item in either selector sets
 * Parameter or Argument, which keeps the combo box in step and raises ParameterChanged with the
 * current pair. The argument list holds the ids the model supplies, and the parameter list holds
 * every other trend of the family data.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;

using ASTD_TrendsView;
using Zenledor.ApfTrendView.Tools;


namespace Zenledor.DeviceTrendView.View
{
	using Zenledor.DeviceTrendView.Tools; // inside: this library's own Tools come before ApfTrendView's
	internal class DtvoParameterDependenceFromFreqView : DtvoTrendView
	{
		#region Fields

		/// <summary>
		/// Both ids start at uint.MaxValue, so the first selection of any other id counts as a
		/// change and raises ParameterChanged; until a side is chosen, the pair carries
		/// uint.MaxValue for it.
		/// </summary>
		private uint m_Parameter = uint.MaxValue;
		private uint m_Argument = uint.MaxValue;

		private System.ComponentModel.IContainer components = null;

		private ToolStripComboBox tcbParameter;
		private ToolStripComboBox tcbArgument;
		private ToolStripLabel tslParameter;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripLabel tslArgument;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripLabel tslTimeRange;

		#endregion


		#region Constructors

		/// <summary>
		/// Builds the controls only and subscribes to no model events.
		/// </summary>
		public DtvoParameterDependenceFromFreqView()
		{
			InitializeComponent();
		}// DtvoParameterDependenceFromFreqView

		public DtvoParameterDependenceFromFreqView(Zenledor.DeviceTrendView.Model.DtvoInitPropModel initPropModel,
							Zenledor.DeviceTrendView.Model.DtvoConfigurationModel configurationModel,
							Zenledor.DeviceTrendView.Model.DtvoViewPropModel viewPropModel,
							Zenledor.DeviceTrendView.Model.DtvoUserPropModel userPropModel,
							Zenledor.DeviceTrendView.Model.DtvoDataModel dataModel)
			: base(initPropModel, configurationModel, viewPropModel, userPropModel, dataModel)
		{
			this.InitializeComponent();
			// Subscribing comes after InitializeComponent because every handler writes into the
			// combo boxes or the time label.
			this.SubscribeToEvents();
		}// DtvoParameterDependenceFromFreqView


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
		}// Dispose

		#endregion


		#region Subscribe To Events Routine

		/// <summary>
		/// Each handler added here has a matching removal in UnsubscribeFromEvents, and both must
		/// name the same methods for the removal to take effect.
		/// </summary>
		private void SubscribeToEvents()
		{
			m_DataModel.DynamicTrackActiveTimeRangeChanged += new EventHandler<ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>>>(this.DataModel_DynamicTrackActiveTimeRangeChanged);
			m_DataModel.ParametersForDependenceFromFreqChanged += new EventHandler<ValueChangedEventArgs<ICollection<uint>>>(DataModel_ParametersForDependenceFromFreqChanged);
			m_DataModel.ParameterDependenceFromFreqChanged += new EventHandler<ValueChangedEventArgs<IOLEFamilyData>>(DataModel_ParameterDependenceFromParameterChanged);
		}						


		private void UnsubscribeFromEvents()
		{
			// Returns early when no model was set, as for a view built with the parameterless
			// constructor.
			if (m_DataModel == null)
				return;
			m_DataModel.DynamicTrackActiveTimeRangeChanged -= new EventHandler<ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>>>(this.DataModel_DynamicTrackActiveTimeRangeChanged);
			m_DataModel.ParametersForDependenceFromFreqChanged -= new EventHandler<ValueChangedEventArgs<ICollection<uint>>>(DataModel_ParametersForDependenceFromFreqChanged);
			m_DataModel.ParameterDependenceFromFreqChanged -= new EventHandler<ValueChangedEventArgs<IOLEFamilyData>>(DataModel_ParameterDependenceFromParameterChanged);
		}

		#endregion


		#region Public visible methods

		// ViewType
		public override DtvoView ViewType
		{
			get { return DtvoView.ParameterDependenceFromFreqView; }
		}// ViewType

		public override void ActivateControl()
		{
			// Runs base activation first, then applies localized label texts, then sets up the
			// hosted trend list with the list at the bottom and no check boxes.
			base.ActivateControl();

			LocalizeComponent();

			ITrendsListProp trendListProp = m_ViewObject as ITrendsListProp;
			// The view object must implement ITrendsListProp; the assert exists only in debug
			// builds, so the next line relies on the cast succeeding.
			Debug.Assert(trendListProp != null);
			trendListProp.setListBottom(true);
			trendListProp.showCheckBoxes(false);
		} // ActivateControl

		#endregion

		#region Private helper methods

		private void LocalizeComponent()
		{
			this.tslParameter.Text = ResourceLoaderStr.GetString("tslParameter");
			this.tslArgument.Text = ResourceLoaderStr.GetString("tslArgument");
		} // LocalizeComponent

		#endregion


		#region Base logic parameter Getter/Setters

		// UserPropStorage
		protected override UnsafeNativeMethods.IStorage UserPropStorage
		{
			get
			{
				// Returns this view's own sub-storage, or null when the init model has no
				// user-property storage at all.
				return m_InitPropModel.UserPropStorage == null ? null : 
					m_InitPropModel.UserPropStorage.ParameterDependenceFromFreqViewStorage;
			}
		}// UserPropStorage 

		// ViewPropStorage
		protected override UnsafeNativeMethods.IStorage ViewPropStorage
		{
			get
			{
				return m_InitPropModel.ViewPropStorage == null ? null :
					m_InitPropModel.ViewPropStorage.ParameterDependenceFromFreqViewStorage;
			}
		} // ViewPropStorage

		#endregion


		#region Event listeners

		private void DtvoParameterDependenceFromParameterView_Load(object sender, EventArgs e)
		{
            // After the fill, neither selector has a selection yet, so setting index 0 fires
            // SelectedIndexChanged for each. Parameter is set before Argument, so the first
            // ParameterChanged carries (first parameter id, uint.MaxValue) and the second the full
            // pair.
            this.LoadParameters(this.m_DataModel.ParametersForDependenceFromFreq);

            if( this.tcbParameter.Items.Count != 0 )
                this.tcbParameter.SelectedIndex = 0;
            if( this.tcbArgument.Items.Count != 0 )
                this.tcbArgument.SelectedIndex = 0;
            this.UpdateTimeRange(m_DataModel.DynamicTrackActiveTimeRange);
		} // DtvoParameterDependenceFromParameterView_Load

		private void DataModel_DynamicTrackActiveTimeRangeChanged(object sender, ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>> e)
		{
			this.UpdateTimeRange(e.NewValue);
		}// DataModel_DynamicTrackActiveTimeRangeChanged

		private void DataModel_ParametersForDependenceFromFreqChanged(object sender, ValueChangedEventArgs<ICollection<uint>> e)
		{
			// Refilling clears both lists and selects nothing; the stored Parameter and Argument
			// ids stay as they were.
			this.LoadParameters(e.NewValue);
		}

		private void DataModel_ParameterDependenceFromParameterChanged(object sender, ValueChangedEventArgs<IOLEFamilyData> e)
		{
			this.LoadData(e.NewValue);
		}

		private void tcbParameter_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only ParameterViewItem entries carry an id, so a cleared or other selection is
			// ignored.
			ParameterViewItem pr = this.tcbParameter.SelectedItem as ParameterViewItem;
			if (pr == null)
				return;

			this.Parameter = pr.Id;
		}

		private void tcbArgument_SelectedIndexChanged(object sender, EventArgs e)
		{
			ParameterViewItem pr = this.tcbArgument.SelectedItem as ParameterViewItem;
			if (pr == null)
				return;

			this.Argument = pr.Id;
		}

		#endregion


		#region Properties

		internal uint Parameter
		{
			get { return this.m_Parameter; }
			set
			{
				// Setting the same id again does nothing. A change made from code moves the
				// selector, whose SelectedIndexChanged then sets the same id and stops here, so
				// the event fires once.
				if (this.m_Parameter != value)
				{
					this.m_Parameter = value;
					UpdateSelector(this.tcbParameter, this.m_Parameter);
					this.OnParameterChanged(value, this.m_Argument);
				}
			}
		} // Parameter

		internal uint Argument
		{
			get { return this.m_Argument; }
			set
			{
				if (this.m_Argument != value)
				{
					this.m_Argument = value;
					UpdateSelector(this.tcbArgument, this.m_Argument);
					this.OnParameterChanged(this.m_Parameter, value);
				}
			}
		} // Argument


		private void OnParameterChanged(uint idParameter, uint idArgument)
		{
			// Copying the handler to a local keeps the null check and the call on the same
			// delegate even if a subscriber detaches in between.
			var parameterChanged = ParameterChanged;
			if (parameterChanged != null)
			{
				// Key is the parameter id and value is the argument id.
				KeyValuePair<uint, uint> tmp = new KeyValuePair<uint,uint>(idParameter, idArgument);
				parameterChanged(this, new ValueChangedEventArgs<KeyValuePair<uint, uint>>(tmp));
			}
		}

		#endregion


		#region Events

		internal event EventHandler<ValueChangedEventArgs<KeyValuePair<uint, uint>>> ParameterChanged;

		#endregion


		#region Routines

		protected override void SetConfigurationModelShowCheckBoxes(bool show)
		{
		}


		protected override void SetConfigurationModelListBottom(bool bottom)
		{
		}

		protected override void SetConfigurationModelListMinWidth(int width)
		{
		}

		protected override void SetConfigurationModelListMinHeight(int height)
		{
		}

		protected override void SetViewPropModelScreenLineTrendColorsAndStyles(System.Drawing.Color[] colors, DtvoPenStyle[] styles)
		{
		}


		private static void UpdateSelector(ToolStripComboBox comboBox, uint parameterId)
		{
			// Leaves the combo box alone when its selection already has the id, as when the change
			// came from the user picking that item.
			ParameterViewItem view = comboBox.SelectedItem as ParameterViewItem;
			if ((view != null) && (view.Id == parameterId))
				return;

			// Otherwise scans every item and selects each match; if no item has the id, the
			// selection stays unchanged, and with duplicate ids the last match ends up selected.
			foreach (object o in comboBox.Items)
			{
				view = o as ParameterViewItem;
				if (view == null)
					continue;

				if (view.Id == parameterId)
				{
					comboBox.SelectedItem = o;
				}
			}
		}


		private void UpdateTimeRange(KeyValuePair<DateTime, DateTime> range)
		{
			this.tslTimeRange.Text = ValueConverter.TimeRangeToString(range);
		}


		private void LoadParameters(ICollection<uint> arguments)
		{
			// Both lists are cleared first. If the family data, the id set or the trend id array
			// is null, both selectors stay empty, and nothing is added unless both lists are
			// built.
			this.tcbParameter.Items.Clear();
			this.tcbArgument.Items.Clear();

			ParameterViewItem[] tmp1 = GetParameterList(m_DataModel.FamilyData, arguments);
			if (tmp1 == null)
				return;

			ParameterViewItem[] tmp2 = GetArgumentList(m_DataModel.FamilyData, arguments);
			if (tmp2 == null)
				return;

			this.tcbParameter.Items.AddRange(tmp1);
			this.tcbArgument.Items.AddRange(tmp2);
		}

		#endregion


        #region IDtvFamilyData methods wrappers

        /// <summary>
        /// Lists every trend id of the family data except those in the argument set, in the
        /// family's id order. It skips ids that have no trend, no trend object or no descriptor.
        /// Example: trends 1, 2, 3 with arguments {2} give items for 1 and 3. Returns null when the
        /// family data, the set or the id array is null, and an empty array when nothing qualifies.
        /// </summary>
        private static ParameterViewItem[] GetParameterList(IDtvFamilyData dtvFamilyData, ICollection<uint> arguments)
        {
            if (dtvFamilyData == null)
                return null;

            if (arguments == null)
                return null;

            uint[] keys = dtvFamilyData.TrendsIds;
            if (keys == null)
                return null;

            List<ParameterViewItem> views = new List<ParameterViewItem>(keys.Length);
            foreach (uint key in keys)
            {
                if (!dtvFamilyData.ContainsTrend(key))
                    continue;

                if (arguments.Contains(key))
                    continue;

                IDtvTrend dtvTrend = dtvFamilyData.GetTrend(key);
                if (dtvTrend == null)
                    continue;

                IDtvParameterDescriptor dtvParameterDescriptor = dtvTrend.ParameterDescriptor;
                if (dtvParameterDescriptor == null)
                    continue;

                views.Add(new ParameterViewItem(dtvParameterDescriptor.ParameterId, dtvParameterDescriptor.Name));
            }

            return views.ToArray();
        } // GetParameterList


        /// <summary>
        /// Lists the supplied ids in their own order, keeping only those with a trend and a
        /// descriptor in the family data. Unlike the parameter list, it does not read TrendsIds.
        /// </summary>
        private static ParameterViewItem[] GetArgumentList(IDtvFamilyData dtvFamilyData, ICollection<uint> arguments)
        {
            if (dtvFamilyData == null)
                return null;

            if (arguments == null)
                return null;

            List<ParameterViewItem> views = new List<ParameterViewItem>(arguments.Count);
            foreach (uint key in arguments)
            {
                if (!dtvFamilyData.ContainsTrend(key))
                    continue;

                IDtvTrend dtvTrend = dtvFamilyData.GetTrend(key);
                if (dtvTrend == null)
                    continue;

                IDtvParameterDescriptor dtvParameterDescriptor = dtvTrend.ParameterDescriptor;
                if (dtvParameterDescriptor == null)
                    continue;

                views.Add(new ParameterViewItem(dtvParameterDescriptor.ParameterId, dtvParameterDescriptor.Name));
            }

            return views.ToArray();
        } // GetArgumentList

        #endregion


        #region VS Component Designer generated code

		/// <summary>
		/// Builds a local toolbar holding the parameter label and selector, the argument label and
		/// selector, and the time-range label, and wires the Load handler. The label texts set here
		/// are replaced by LocalizeComponent on activation.
		/// </summary>
		private void InitializeComponent()
		{
			this.tslParameter = new System.Windows.Forms.ToolStripLabel();
			this.tcbParameter = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tslArgument = new System.Windows.Forms.ToolStripLabel();
			this.tcbArgument = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tslTimeRange = new System.Windows.Forms.ToolStripLabel();
			System.Windows.Forms.ToolStrip tbrMainToolbar = new System.Windows.Forms.ToolStrip();
			((System.ComponentModel.ISupportInitialize)(this.m_ActiveX)).BeginInit();
			tbrMainToolbar.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_ActiveX
			// 
			this.m_ActiveX.Size = new System.Drawing.Size(495, 351);
			// 
			// tbrMainToolbar
			// 
			tbrMainToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			tbrMainToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslParameter,
            this.tcbParameter,
            this.toolStripSeparator1,
            this.tslArgument,
            this.tcbArgument,
            this.toolStripSeparator2,
            this.tslTimeRange});
			tbrMainToolbar.Location = new System.Drawing.Point(0, 0);
			tbrMainToolbar.Name = "tbrMainToolbar";
			tbrMainToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			tbrMainToolbar.Size = new System.Drawing.Size(495, 25);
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
			this.tcbParameter.Size = new System.Drawing.Size(240, 25);
			this.tcbParameter.SelectedIndexChanged += new System.EventHandler(this.tcbParameter_SelectedIndexChanged);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// tslArgument
			// 
			this.tslArgument.Name = "tslArgument";
			this.tslArgument.Size = new System.Drawing.Size(59, 22);
			this.tslArgument.Text = "Аргумент:";
			// 
			// tcbArgument
			// 
			this.tcbArgument.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.tcbArgument.Name = "tcbArgument";
			this.tcbArgument.Size = new System.Drawing.Size(140, 25);
			this.tcbArgument.SelectedIndexChanged += new System.EventHandler(this.tcbArgument_SelectedIndexChanged);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// tslTimeRange
			// 
			this.tslTimeRange.Name = "tslTimeRange";
			this.tslTimeRange.Size = new System.Drawing.Size(15, 22);
			this.tslTimeRange.Text = "[]";
			// 
			// DtvoParameterDependenceFromParameterView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(tbrMainToolbar);
			this.Name = "DtvoParameterDependenceFromParameterView";
			this.Size = new System.Drawing.Size(495, 376);
			this.Load += new System.EventHandler(this.DtvoParameterDependenceFromParameterView_Load);
			((System.ComponentModel.ISupportInitialize)(this.m_ActiveX)).EndInit();
			tbrMainToolbar.ResumeLayout(false);
			tbrMainToolbar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	} // class DtvoParameterDependenceFromFreqView
}
