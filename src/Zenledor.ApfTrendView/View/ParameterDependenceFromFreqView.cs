/*
 * Hosts a trend view that plots one chosen parameter against one chosen argument, with two toolbar
 * drop-downs for those choices and a label showing the active time range. Data-model events refill
 * both lists, update the range label and pass new plot data to the base view. Choosing an item
 * updates Parameter or Argument, which re-syncs the combo and raises ParameterChanged with the
 * pair of ids. Subscriptions are made in the model-taking constructor and removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenledor.ApfTrendView.Model;
using Zenledor.ApfTrendView.Tools;
using UnsafeNativeMethods = Zenledor.ApfTrendView.Tools.UnsafeNativeMethods;

namespace Zenledor.ApfTrendView.View
{
    internal class ParameterDependenceFromFreqView : ApftvoTrendView
    {
        private IContainer components;
        private ToolStripLabel tslParameter;
        private ToolStripComboBox tcbParameter;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel tslArgument;
        private ToolStripComboBox tcbArgument;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripLabel tslTimeRange;
        /// <summary>
        /// Starting at UInt32.MaxValue means the first assignment of a real id passes the setter's
        /// inequality check and raises ParameterChanged.
        /// </summary>
        private uint m_Parameter = UInt32.MaxValue;
        private uint m_Argument = UInt32.MaxValue;
        /// <summary>
        /// The pair carries the parameter id as key and the argument id as value, and is raised
        /// whenever either one changes.
        /// </summary>
        internal event EventHandler<ValueChangedEventArgs<KeyValuePair<uint, uint>>> ParameterChanged;
        
        /// <summary>
        /// The Russian label texts set here are replaced by resource strings in LocalizeComponent
        /// when the view is activated.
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
            var tbrMainToolbar = new ToolStrip();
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
            // ParameterDependenceFromFreqView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tbrMainToolbar);
            this.Name = "ParameterDependenceFromFreqView";
            this.Size = new System.Drawing.Size(495, 376);
            this.Load += new System.EventHandler(this.ParameterDependenceFromParameterView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_ActiveX)).EndInit();
            tbrMainToolbar.ResumeLayout(false);
            tbrMainToolbar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        /// <summary>
        /// This constructor builds the controls but subscribes to no model events.
        /// </summary>
        public ParameterDependenceFromFreqView()
        {
            InitializeComponent();
        }

        public ParameterDependenceFromFreqView(InitPropModel initPropModel,
                                               ConfigurationModel configurationModel,
                                               ViewPropModel viewPropModel,
                                               UserPropModel userPropModel,
                                               DataModel dataModel)
            : base(initPropModel, configurationModel, viewPropModel, userPropModel, dataModel)
        {
            InitializeComponent();
            SubscribeToEvents();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Unsubscribing lets the data model drop its references to this disposed view.
                UnsubscribeFromEvents();
            }
            base.Dispose(disposing);
        }

        private void SubscribeToEvents()
        {
            m_DataModel.DynamicTrackActiveTimeRangeChanged += DataModel_DynamicTrackActiveTimeRangeChanged;
            m_DataModel.ParametersForDependenceFromFreqChanged += DataModel_ParametersForDependenceFromFreqChanged;
            // The frequency-dependence data event is handled by the method named for parameter
            // dependence, which passes the new data to LoadData.
            m_DataModel.ParameterDependenceFromFreqChanged += DataModel_ParameterDependenceFromParameterChanged;
        }

        private void UnsubscribeFromEvents()
        {
            // The early return keeps Dispose from dereferencing an absent model.
            if (m_DataModel == null)
            {
                return;
            }
            m_DataModel.DynamicTrackActiveTimeRangeChanged -= DataModel_DynamicTrackActiveTimeRangeChanged;
            m_DataModel.ParametersForDependenceFromFreqChanged -= DataModel_ParametersForDependenceFromFreqChanged;
            m_DataModel.ParameterDependenceFromFreqChanged -= DataModel_ParameterDependenceFromParameterChanged;
        }

        public override ApftvoView ViewType
        {
            get
            {
                return ApftvoView.ParameterDependenceFromFreqView;
            }
        }

        public override void ActivateControl()
        {
            base.ActivateControl();
            LocalizeComponent();
            // The view object is expected to support ITrendsListProp, because its methods are
            // called without a null check. The list goes to the bottom and check boxes are hidden.
            var trendsListProp = m_ViewObject as ASTD_TrendsView.ITrendsListProp;
            trendsListProp.setListBottom(true);
            trendsListProp.showCheckBoxes(false);
        }
        
        private void LocalizeComponent()
        {
            this.tslParameter.Text = ResourceLoaderStr.GetString("tslParameter");
            this.tslArgument.Text = ResourceLoaderStr.GetString("tslArgument");
        }
        
        /// <summary>
        /// Returns null when no user storage is set. Otherwise it returns this view's own
        /// sub-storage, and ViewPropStorage below works the same way.
        /// </summary>
        protected override UnsafeNativeMethods.IStorage UserPropStorage
        {
            get
            {
                if (m_InitPropModel.UserPropStorage == null)
                {
                    return null;
                }
                return m_InitPropModel.UserPropStorage.ParameterDependenceFromFreqViewStorage;
            }
        }
        
        protected override UnsafeNativeMethods.IStorage ViewPropStorage
        {
            get
            {
                if (m_InitPropModel.ViewPropStorage == null)
                {
                    return null;
                }
                return m_InitPropModel.ViewPropStorage.ParameterDependenceFromFreqViewStorage;
            }
        }
        
        private void ParameterDependenceFromParameterView_Load(object sender,
                                                               EventArgs e)
        {
            // Selecting index 0 in each combo runs its SelectedIndexChanged handler.
            // ParameterChanged is then raised twice: first with the chosen parameter and the
            // argument still UInt32.MaxValue, then with both ids set.
            LoadParameters(m_DataModel.ParametersForDependenceFromFreq);
            if (tcbParameter.Items.Count != 0)
            {
                tcbParameter.SelectedIndex = 0;
            }
            if (tcbArgument.Items.Count != 0)
            {
                tcbArgument.SelectedIndex = 0;
            }
            UpdateTimeRange(m_DataModel.DynamicTrackActiveTimeRange);
        }

        private void DataModel_DynamicTrackActiveTimeRangeChanged(object sender,
                                                                  ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>> e)
        {
            UpdateTimeRange(e.NewValue);
        }

        private void DataModel_ParametersForDependenceFromFreqChanged(object sender,
                                                                   ValueChangedEventArgs<ICollection<uint>> e)
        {
            LoadParameters(e.NewValue);
        }

        private void DataModel_ParameterDependenceFromParameterChanged(object sender,
                                                                       ValueChangedEventArgs<ASTD_TrendsView.IOLEFamilyData> e)
        {
            LoadData(e.NewValue);
        }
        
        private void tcbParameter_SelectedIndexChanged(object sender,
                                                       EventArgs e)
        {
            // A null selection after the items are cleared is ignored, so Parameter keeps its last
            // id.
            var parameterViewItem = tcbParameter.SelectedItem as ParameterViewItem;
            if (parameterViewItem == null)
            {
                return;
            }
            Parameter = parameterViewItem.Id;
        }

        private void tcbArgument_SelectedIndexChanged(object sender,
                                                      EventArgs e)
        {
            var parameterViewItem = tcbArgument.SelectedItem as ParameterViewItem;
            if (parameterViewItem == null)
            {
                return;
            }
            Argument = parameterViewItem.Id;
        }

        internal uint Parameter
        {
            get
            {
                return m_Parameter;
            }
            set
            {
                if (m_Parameter != value)
                {
                    // The field is stored before UpdateSelector changes the combo. The selection
                    // event that follows sets the same value again and stops at the inequality
                    // check, with no second event.
                    m_Parameter = value;
                    UpdateSelector(tcbParameter, m_Parameter);
                    OnParameterChanged(value, m_Argument);
                }
            }
        }
        
        internal uint Argument
        {
            get
            {
                return m_Argument;
            }
            set
            {
                if (m_Argument != value)
                {
                    m_Argument = value;
                    UpdateSelector(tcbArgument, m_Argument);
                    OnParameterChanged(m_Parameter, value);
                }
            }
        }
        
        private void OnParameterChanged(uint idParameter,
                                        uint idArgument)
        {
            // Copying the delegate to a local keeps a handler removed between the check and the
            // call from causing a null invocation.
            EventHandler<ValueChangedEventArgs<KeyValuePair<uint, uint>>> handler = ParameterChanged;
            if (handler != null)
            {
                var newValue = new KeyValuePair<uint, uint>(idParameter, idArgument);
                handler(this, new ValueChangedEventArgs<KeyValuePair<uint, uint>>(newValue));
            }
        }

        /// <summary>
        /// These configuration hooks do nothing, so this view writes no list layout, check box,
        /// size or colour settings into its models.
        /// </summary>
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

        protected override void SetViewPropModelScreenLineTrendColorsAndStyles(Color[] colors,
                                                                               ApftvoPenStyle[] styles)
        {
        }

        private static void UpdateSelector(ToolStripComboBox comboBox,
                                           uint parameterId)
        {
            // When the wanted id is already selected, nothing is set, which avoids another
            // SelectedIndexChanged.
            var currentItem = comboBox.SelectedItem as ParameterViewItem;
            if (currentItem != null && currentItem.Id == parameterId)
            {
                return;
            }
            // Every item is scanned, so with duplicate ids the last match is selected. If nothing
            // matches, the current selection stays.
            foreach (var item in comboBox.Items.OfType<object>())
            {
                currentItem = item as ParameterViewItem;
                if (currentItem != null && currentItem.Id == parameterId)
                {
                    comboBox.SelectedItem = item;
                }
            }
        }

        private void UpdateTimeRange(KeyValuePair<DateTime, DateTime> range)
        {
            this.tslTimeRange.Text = ValueConverter.TimeRangeToString(range);
        }

        private void LoadParameters(ICollection<uint> arguments)
        {
            // Both combos are cleared first, so if either list comes back null, both stay empty.
            // Parameter and Argument keep their old ids.
            this.tcbParameter.Items.Clear();
            this.tcbArgument.Items.Clear();
            var parameterController = GetParameterList(m_DataModel.FamilyData, arguments);
            if (parameterController == null)
            {
                return;
            }
            var argumentController = GetArgumentList(m_DataModel.FamilyData, arguments);
            if (argumentController == null)
            {
                return;
            }
            // Example: family trends {1, 2, 3} and arguments {3, 5} give parameters from trends 1
            // and 2, and an argument from trend 3 only, because 5 is not in the family.
            tcbParameter.Items.AddRange(parameterController);
            tcbArgument.Items.AddRange(argumentController);
        }

        /// <summary>
        /// Lists every family trend whose id is not among the arguments. Trends that are missing,
        /// null or have no descriptor are skipped, and null is returned if the family, the
        /// arguments or the trend ids are null.
        /// </summary>
        private static ParameterViewItem[] GetParameterList(IApftvFamilyData apftvFamilyData,
                                                            ICollection<uint> arguments)
        {
            if (apftvFamilyData == null)
            {
                return null;
            }
            if (arguments == null)
            {
                return null;
            }
            uint[] trendIds = apftvFamilyData.TrendsIds;
            if (trendIds == null)
            {
                return null;
            }
            var parameters = new List<ParameterViewItem>(trendIds.Length);
            foreach (uint trndId in trendIds)
            {
                if (!apftvFamilyData.ContainsTrend(trndId) ||
                    arguments.Contains(trndId))
                {
                    continue;
                }
                IApftvTrend trend = apftvFamilyData.GetTrend(trndId);
                if (trend == null)
                {
                    continue;
                }
                IApftvParameterDescriptor parameterDescriptor = trend.ParameterDescriptor;
                if (parameterDescriptor == null)
                {
                    continue;
                }
                // Items are filtered by trend id but carry the descriptor's ParameterId, and that
                // is the id stored in Parameter.
                parameters.Add(new ParameterViewItem(parameterDescriptor.ParameterId,
                                                     parameterDescriptor.Name));
            }
            return parameters.ToArray();
        }

        /// <summary>
        /// Builds items only for argument ids that resolve to a trend with a descriptor, keeping
        /// the order of the argument collection.
        /// </summary>
        private static ParameterViewItem[] GetArgumentList(IApftvFamilyData apftvFamilyData,
                                                           ICollection<uint> arguments)
        {
            if (apftvFamilyData == null)
            {
                return null;
            }
            if (arguments == null)
            {
                return null;
            }
            var parameters = new List<ParameterViewItem>(arguments.Count);
            foreach (uint trndId in arguments)
            {
                if (!apftvFamilyData.ContainsTrend(trndId))
                {
                    continue;
                }
                IApftvTrend trend = apftvFamilyData.GetTrend(trndId);
                if (trend == null)
                {
                    continue;
                }
                IApftvParameterDescriptor parameterDescriptor = trend.ParameterDescriptor;
                if (parameterDescriptor == null)
                {
                    continue;
                }
                parameters.Add(new ParameterViewItem(parameterDescriptor.ParameterId,
                                                     parameterDescriptor.Name));
            }
            return parameters.ToArray();
        }
    }
}
