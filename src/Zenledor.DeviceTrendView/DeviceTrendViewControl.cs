/*
 * Hosts the device trend view: builds five models, one embedded time-dependence view and three
 * modal forms that share those models, then wires controllers over them. The data model's change
 * events enable or disable the three toolbar buttons and set the hint text each button shows. A
 * button click goes through the state controller, which may cancel it; otherwise the matching form
 * opens modally while the embedded view is deactivated. The host drives the lifetime through
 * ActivateControl, DeactivateControl and the interface's ShutDown, and reaches the models and
 * controllers only through explicit IDeviceTrendViewObject members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using Zenledor.DeviceTrendView.Controller;
using Zenledor.DeviceTrendView.Model;
using Zenledor.ApfTrendView.Tools;
using Zenledor.DeviceTrendView.View;

namespace Zenledor.DeviceTrendView {
    using Zenledor.DeviceTrendView.Tools; // inside: this library's own Tools come before ApfTrendView's
    public partial class DeviceTrendViewControl : UserControl, IDeviceTrendViewObject {
        /// <summary>
        /// Order matters: views and forms take the models in their constructors, and controllers
        /// take both models and views, so models come first and controllers last.
        /// </summary>
        public DeviceTrendViewControl() {
            InitializeModel();
            InitializeView();
            InitializeController();

            // Runs after InitializeView because it needs the time view to exist; the data model
            // receives that view's X-axis trend view object.
            m_DataModel.SetTrendsViewX(m_ParameterDependenceFromTimeView.getTrendsViewX());                        
        }

        /// <summary>
        /// The components container owns the toolbar ToolTip created in InitializeComponent, so
        /// disposing it releases the tooltip too.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #region Модель

        /// <summary>
        /// Only the data model raises events this control handles; they keep the toolbar buttons
        /// and their hint strings in step with the loaded data.
        /// </summary>
        private void InitializeModel() {
            m_InitPropModel = new DtvoInitPropModel();
            m_ConfigurationModel = new DtvoConfigurationModel();
            m_ViewPropModel = new DtvoViewPropModel();
            m_UserPropModel = new DtvoUserPropModel();
            m_DataModel = new DtvoDataModel();
            // These subscriptions are made before any view exists, so an event raised during view
            // or controller construction would already reach the handlers.
            m_DataModel.FamilyDataChanged += DataModel_FamilyDataChanged;
            m_DataModel.ParametersForStationaryTrackChanged += DataModel_ParametersForStationaryTrackChanged;
            m_DataModel.ParametersForDependenceFromFreqChanged +=DataModel_ParametersForDependenceFromFreqChanged;
            m_DataModel.ParametersForDynamicTrackChanged += DataModel_ParametersForDynamicTrackChanged;
            m_DataModel.UseStopwaySearchChanged += DataModel_UseStopwaySearchChanged;
        }

        private DtvoInitPropModel m_InitPropModel;
        private DtvoConfigurationModel m_ConfigurationModel;
        private DtvoViewPropModel m_ViewPropModel;
        private DtvoUserPropModel m_UserPropModel;
        private DtvoDataModel m_DataModel;

        #endregion

        #region Виды

        /// <summary>
        /// InitializeComponent must run first because the toolbar, pane and tooltip fields used
        /// below are created there.
        /// </summary>
        private void InitializeView() {
            InitializeComponent();
            InitializeToolbar();
            InitializePane();
            InitializeForms();
            // Content starts hidden and only becomes visible in ActivateControl.
            HideContent( true );
        }

        /// <summary>
        /// All three buttons share the ViewSelected handler, which reads the DtvoView back from Tag
        /// to know which form to open.
        /// </summary>
        private void InitializeToolbar() {
            btnParameterDependenceFromFreqView.Tag = DtvoView.ParameterDependenceFromFreqView;
            btnStationaryTrackView.Tag = DtvoView.StationaryTrackView;
            btnDynamicTrackView.Tag = DtvoView.DynamicTrackView;
        }

        /// <summary>
        /// The time-dependence view is the one view embedded in the control; it fills pnlViews and
        /// stays there for the control's lifetime.
        /// </summary>
        private void InitializePane() {
            pnlViews.SuspendLayout();
            m_ParameterDependenceFromTimeView = new DtvoParameterDependenceFromTimeView(m_InitPropModel,
                                                                                        m_ConfigurationModel,
                                                                                        m_ViewPropModel,
                                                                                        m_UserPropModel,
                                                                                        m_DataModel);
            // The view is added hidden and shown only after it is docked, inside the suspended
            // layout of the panel.
            m_ParameterDependenceFromTimeView.Visible = false;
            m_ParameterDependenceFromTimeView.Dock = DockStyle.Fill;
            pnlViews.Controls.Add( m_ParameterDependenceFromTimeView );
            m_ParameterDependenceFromTimeView.Visible = true;
            pnlViews.ResumeLayout();
            pnlViews.PerformLayout();
        }

        /// <summary>
        /// The three forms are created once here and reused by SwitchToView through ShowDialog;
        /// they read and write the same model instances as the embedded view.
        /// </summary>
        private void InitializeForms() {
            m_DynamicTrackForm = new DtvoDynamicTrackForm(m_InitPropModel,
                                                          m_ConfigurationModel,
                                                          m_ViewPropModel,
                                                          m_UserPropModel,
                                                          m_DataModel);
            m_ParameterDependenceFromFreqForm = 
                new DtvoParameterDependenceFromFreqForm (m_InitPropModel,
                                                         m_ConfigurationModel,
                                                         m_ViewPropModel,
                                                         m_UserPropModel,
                                                         m_DataModel);
            m_StationaryTrackForm = new DtvoStationaryTrackForm(m_InitPropModel,
                                                                m_ConfigurationModel,
                                                                m_ViewPropModel,
                                                                m_UserPropModel,
                                                                m_DataModel);
        }

        private DtvoParameterDependenceFromTimeView m_ParameterDependenceFromTimeView;
        private DtvoDynamicTrackForm m_DynamicTrackForm;
        private DtvoParameterDependenceFromFreqForm m_ParameterDependenceFromFreqForm;
        private DtvoStationaryTrackForm m_StationaryTrackForm;

        /// <summary>
        /// Each flag records that the hint for its button is already shown, so repeated MouseMove
        /// events over the same button do not restart the tooltip.
        /// </summary>
        private bool m_ToolTipParameterDependenceShowing;
        /// <summary>
        /// Hint texts are empty while the matching button is enabled and hold a localized reason
        /// while it is disabled.
        /// </summary>
        private string m_ToolTipParameterDependenceString;
        private bool m_ToolTipStationaryTrackShowing;
        private string m_ToolTipStationaryTrackString;
        private bool m_ToolTipDynamicTrackShowing;
        private string m_ToolTipDynamicTrackString;

        #endregion

        #region Контроллер

        /// <summary>
        /// The state controller gets this control plus all five models as update-event sources, and
        /// it is consulted before each view switch.
        /// </summary>
        private void InitializeController() {
            var updateEvents = new List<IDtvo_UpdateEvents>();
            updateEvents.Add( m_InitPropModel );
            updateEvents.Add( m_ConfigurationModel );
            updateEvents.Add( m_ViewPropModel );
            updateEvents.Add( m_UserPropModel );
            updateEvents.Add( m_DataModel );
            m_StateController = new DtvoStateController( this, updateEvents );

            var views = new List<IDtvo_View>();
            views.Add( m_ParameterDependenceFromTimeView );
            // Property storage covers only the embedded time view, not the three modal forms.
            m_PropStorageController = new DtvoPropStorageController(m_InitPropModel, views);

            // The data controller is the one object that reaches every view and form, and ShutDown
            // uses it to clear the loaded family data.
            m_DataController = new DtvoDataController( m_DataModel, 
                                                       m_ParameterDependenceFromTimeView, 
                                                       m_ParameterDependenceFromFreqForm,
                                                       m_StationaryTrackForm, 
                                                       m_DynamicTrackForm );
        }

        private DtvoStateController m_StateController;
        private DtvoPropStorageController m_PropStorageController;
        private DtvoDataController m_DataController;

        #endregion

        #region Методы

        /// <summary>
        /// Must run after ActivateCulture so that ResourceLoaderStr returns strings for the
        /// selected culture; all three hints restart at the no-data text.
        /// </summary>
        private void LocalizeComponent() {
            btnParameterDependenceFromFreqView.Text = ResourceLoaderStr.GetString( "tsbParameterDependenceFromFreqView" );
            btnStationaryTrackView.Text = ResourceLoaderStr.GetString( "tsbStationaryTrackView" );
            SetDynamicTrackButtonText( m_DataModel.UseStopwaySearch );
            m_ToolTipParameterDependenceString = ResourceLoaderStr.GetString( "hintNoDataLoaded" );
            m_ToolTipStationaryTrackString = ResourceLoaderStr.GetString( "hintNoDataLoaded" );
            m_ToolTipDynamicTrackString = ResourceLoaderStr.GetString( "hintNoDataLoaded" );
        }

        /// <summary>
        /// Example: disabled with stopway search on gives the "hintNoDynamicTrackLoaded" text,
        /// disabled with it off gives "hintNoArgumentsLoaded", and enabled gives an empty hint.
        /// </summary>
        private void SetDynamicTrackButtonTooltip( bool enabled, bool useStopwaySearch ) {
            m_ToolTipDynamicTrackString = enabled
                                              ? ""
                                              : ResourceLoaderStr.GetString( useStopwaySearch
                                                                                 ? "hintNoDynamicTrackLoaded"
                                                                                 : "hintNoArgumentsLoaded" );
        }

        /// <summary>
        /// The dynamic-track caption depends on the stopway search mode, so it is refreshed both on
        /// localization and when that mode changes.
        /// </summary>
        private void SetDynamicTrackButtonText( bool useStopwaySearch ) {
            btnDynamicTrackView.Text = ResourceLoaderStr.GetString( useStopwaySearch
                                                                        ? "tsbStopwayDynamicTrackView"
                                                                        : "tsbCommonDynamicTrackView" );
        }

        /// <summary>
        /// Same pattern as the dynamic-track hint, but stopway mode selects
        /// "hintNoMonotonousArgumentsLoaded" instead.
        /// </summary>
        private void SetParameterDependenceButtonTooltip( bool enabled, bool useStopwaySearch ) {
            m_ToolTipParameterDependenceString = enabled
                                                     ? ""
                                                     : ResourceLoaderStr.GetString( useStopwaySearch
                                                                                        ? "hintNoMonotonousArgumentsLoaded"
                                                                                        : "hintNoArgumentsLoaded" );
        }

        /// <summary>
        /// Deactivates first so a repeated activation starts from the same reset state; buttons
        /// stay disabled until the data model's parameter events enable them.
        /// </summary>
        internal void ActivateControl() {
            DeactivateControl();
            ActivateCulture();
            LocalizeComponent();
            HideContent( false );
            btnParameterDependenceFromFreqView.Enabled = false;
            btnStationaryTrackView.Enabled = false;
            btnDynamicTrackView.Enabled = false;
            m_ParameterDependenceFromTimeView.ActivateControl();
        }

        /// <summary>
        /// Hides the toolbar and view panel before deactivating the embedded view and disabling all
        /// three buttons.
        /// </summary>
        internal void DeactivateControl() {
            HideContent( true );
            m_ParameterDependenceFromTimeView.DeactivateControl();
            btnParameterDependenceFromFreqView.Enabled = false;
            btnStationaryTrackView.Enabled = false;
            btnDynamicTrackView.Enabled = false;
        }

        /// <summary>
        /// The numeric Language value is passed as a culture identifier, so it must map to a
        /// culture CultureInfo knows or the constructor throws; text and graphics resources are
        /// switched together.
        /// </summary>
        private void ActivateCulture() {
            var cultureInfo = new System.Globalization.CultureInfo( (int)m_InitPropModel.Language );
            ResourceLoaderStr.CultureInfo = cultureInfo;
            ResourceLoaderGra.CultureInfo = cultureInfo;
        }

        /// <summary>
        /// ShowDialog blocks until the form closes, so the embedded view is inactive exactly while
        /// a form is open and is reactivated afterwards.
        /// </summary>
        internal void SwitchToView( DtvoView view ) {
            m_ParameterDependenceFromTimeView.DeactivateControl();

            // A DtvoView value without a case opens nothing, but the embedded view is still
            // deactivated and reactivated.
            switch (view) {
                case DtvoView.ParameterDependenceFromFreqView:
                    m_ParameterDependenceFromFreqForm.ShowDialog( this );
                    break;
                case DtvoView.StationaryTrackView:
                    m_StationaryTrackForm.ShowDialog( this );
                    break;
                case DtvoView.DynamicTrackView:
                    m_DynamicTrackForm.ShowDialog( this );
                    break;
            }

            m_ParameterDependenceFromTimeView.ActivateControl();
        }

        private void HideContent( bool hide ) {
            pnlMainToolbar.Visible = !hide;
            pnlViews.Visible = !hide;
        }

        /// <summary>
        /// Tooltips are driven from the panel's own MouseMove; e.Location is in panel coordinates,
        /// which GetChildAtPoint expects.
        /// </summary>
        private void OnToolBarMouseMove( object sender, MouseEventArgs e ) {
            var control = pnlMainToolbar.GetChildAtPoint( e.Location );

            // Over empty panel space all flags reset; for example, at x = 168 the cursor is in the
            // gap between the first button (5 to 165) and the second (171 to 331), so moving
            // between buttons clears the previous hint's flag.
            if (control == null) {
                m_ToolTipParameterDependenceShowing = false;
                m_ToolTipStationaryTrackShowing = false;
                m_ToolTipDynamicTrackShowing = false;
                tipMainToolbar.Active = false;
                return;
            }

            // The hint is shown only on the first move onto this button; later moves return early
            // until the flags are cleared.
            if (btnParameterDependenceFromFreqView.Equals( control )) {
                if (!m_ToolTipParameterDependenceShowing) {
                    m_ToolTipParameterDependenceShowing = true;
                    ShowToolTip( tipMainToolbar, control, m_ToolTipParameterDependenceString );
                }
                return;
            }

            if (btnStationaryTrackView.Equals( control )) {
                if (!m_ToolTipStationaryTrackShowing) {
                    m_ToolTipStationaryTrackShowing = true;
                    ShowToolTip( tipMainToolbar, control, m_ToolTipStationaryTrackString );
                }
                return;
            }

            // Even an empty hint string for an enabled button is passed to ShowToolTip and sets
            // the flag.
            if (btnDynamicTrackView.Equals( control )) {
                if (!m_ToolTipDynamicTrackShowing) {
                    m_ToolTipDynamicTrackShowing = true;
                    ShowToolTip( tipMainToolbar, control, m_ToolTipDynamicTrackString );
                }
            }
        }

        /// <summary>
        /// Leaving the toolbar clears every flag so the next entry onto a button shows its hint
        /// again.
        /// </summary>
        private void OnToolBarMouseLeave( object sender, EventArgs e ) {
            m_ToolTipParameterDependenceShowing = false;
            m_ToolTipStationaryTrackShowing = false;
            m_ToolTipDynamicTrackShowing = false;
            tipMainToolbar.Active = false;
        }

        /// <summary>
        /// The message is placed at x 0 and y equal to the control's height, just below its
        /// top-left corner; for a 23-pixel button it appears 23 pixels down, and stays for
        /// AutoPopDelay milliseconds.
        /// </summary>
        private static void ShowToolTip( ToolTip toolTip, Control control, string message ) {
            if (toolTip == null || control == null) return;

            // The tooltip is deactivated and given empty text on the control before being
            // reactivated with the real message.
            toolTip.Active = false;
            toolTip.Show( "", control );
            toolTip.Active = true;
            toolTip.Show( message, control, 0, control.Bounds.Height, toolTip.AutoPopDelay );
        }

        #endregion

        #region Обработчики событий модели

        /// <summary>
        /// Only the hint strings change here; the buttons' Enabled state is left to the three
        /// parameter-collection events.
        /// </summary>
        private void DataModel_FamilyDataChanged( Object sender, ValueChangedEventArgs<IDtvFamilyData> e ) {
            bool enabled = e.NewValue != null;
            m_ToolTipParameterDependenceString = enabled ? "" : ResourceLoaderStr.GetString( "hintNoDataLoaded" );
            m_ToolTipStationaryTrackString = enabled ? "" : ResourceLoaderStr.GetString( "hintNoDataLoaded" );
            m_ToolTipDynamicTrackString = enabled ? "" : ResourceLoaderStr.GetString( "hintNoDataLoaded" );
        }

        /// <summary>
        /// A null or empty collection disables the button; unlike the other two buttons this hint
        /// ignores the stopway search mode.
        /// </summary>
        private void DataModel_ParametersForStationaryTrackChanged( Object sender, ValueChangedEventArgs<ICollection<uint>> e ) {
            bool enabled = e.NewValue != null && e.NewValue.Count != 0;
            btnStationaryTrackView.Enabled = enabled;
            m_ToolTipStationaryTrackString = enabled ? "" : ResourceLoaderStr.GetString( "hintNoDataLoaded" );
        }

        private void DataModel_ParametersForDependenceFromFreqChanged( Object sender, ValueChangedEventArgs<ICollection<uint>> e ) {
            bool enabled = e.NewValue != null && e.NewValue.Count != 0;
            btnParameterDependenceFromFreqView.Enabled = enabled;
            SetParameterDependenceButtonTooltip( enabled, m_DataModel.UseStopwaySearch );
        }
        
        private void DataModel_ParametersForDynamicTrackChanged( Object sender, ValueChangedEventArgs<ICollection<uint>> e ) {
            bool enabled = e.NewValue != null && e.NewValue.Count != 0;
            btnDynamicTrackView.Enabled = enabled;
            SetDynamicTrackButtonTooltip( enabled, m_DataModel.UseStopwaySearch );
        }

        /// <summary>
        /// Uses the buttons' current Enabled state, so the hints switch wording without waiting for
        /// a parameter event.
        /// </summary>
        private void DataModel_UseStopwaySearchChanged(Object sender, ValueChangedEventArgs<bool> e ) {
            SetDynamicTrackButtonText( e.NewValue );
            SetDynamicTrackButtonTooltip( btnDynamicTrackView.Enabled, e.NewValue );
            SetParameterDependenceButtonTooltip( btnParameterDependenceFromFreqView.Enabled, e.NewValue );
        }
        #endregion

        #region Обработчики событий визуальных компонентов

        /// <summary>
        /// Clicks from a control without a DtvoView Tag are ignored; an undefined enum value
        /// asserts in debug builds and returns in any build.
        /// </summary>
        private void ViewSelected( object sender, EventArgs e ) {
            var control = sender as Control;
            if (control == null || control.Tag == null) return;

            bool viewDefined = Enum.IsDefined( typeof (DtvoView), control.Tag );

            if (!viewDefined) {
                Debug.Assert( false );
                return;
            }

            var view = (DtvoView) control.Tag;

            // The state controller may set Cancel to veto the switch, in which case no form opens
            // and the embedded view stays active.
            var cancelEventArgs = new CancelEventArgs();
            m_StateController.OnBeforeSwitchToView( view, cancelEventArgs );

            if (!cancelEventArgs.Cancel) SwitchToView( view );
        }

        #endregion

        #region IDeviceTrendViewObject Members

        /// <summary>
        /// The interface members are explicit, so models and controllers are reachable only through
        /// IDeviceTrendViewObject, not through the control's public surface.
        /// </summary>
        IDtvo_Init IDeviceTrendViewObject.Init {
            get { return m_InitPropModel; }
        }

        /// <summary>
        /// Algorithm, Data and DataState all return the same data model object through different
        /// interfaces.
        /// </summary>
        IDtvo_Algorithm IDeviceTrendViewObject.Algorithm {
            get { return m_DataModel; }
        }

        IDtvo_Configuration IDeviceTrendViewObject.Configuration {
            get { return m_ConfigurationModel; }
        }

        IDtvo_ViewProp IDeviceTrendViewObject.ViewProp {
            get { return m_ViewPropModel; }
        }

        IDtvo_UserProp IDeviceTrendViewObject.UserProp {
            get { return m_UserPropModel; }
        }

        IDtvo_PropStorage IDeviceTrendViewObject.PropStorage {
            get { return m_PropStorageController; }
        }

        IDtvo_Data IDeviceTrendViewObject.Data {
            get { return m_DataModel; }
        }

        IDtvo_DataState IDeviceTrendViewObject.DataState {
            get { return m_DataModel; }
        }

        /// <summary>
        /// Clears family data first, then ends the state controller's interaction, and only then
        /// writes the property streams.
        /// </summary>
        void IDeviceTrendViewObject.ShutDown() {
            m_DataController.ClearFamilyData();
            m_StateController.EndInteraction();
            m_PropStorageController.UpdatePropStreams();
        }
        #endregion
    }
}
