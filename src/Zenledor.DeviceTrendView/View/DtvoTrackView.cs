/*
 * Wraps an ActiveX track-view control in a WinForms UserControl and keeps it in step with five
 * model objects. The constructor builds the hosted control and then pushes every current model
 * value into it. Only after that does it subscribe to the models' change events, so each later
 * model change is forwarded through one setter into the control's COM property interfaces.
 * ActivateControl must run before the IDtvo_View storage methods can be used. Data is loaded
 * through LoadData, which always clears the control's data first.
 */
using Zenledor.ApfTrendView.Tools; // ApfTrendView's; this library's own Tools, used inside, come first

namespace Zenledor.DeviceTrendView.View
{
    using System;
    using System.Windows.Forms;
    using System.Diagnostics;
    using Zenledor.DeviceTrendView.Model;
    using Zenledor.DeviceTrendView.Tools;
    using System.Drawing;
    using SysaBex;
    using VO_DomainObjects;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Virtual members such as ViewType, ActivateControl, DeactivateControl and the two storage
    /// properties let subclasses pick the view kind and the storage streams. The setters and event
    /// handlers in this class are private and fixed.
    /// </summary>
    internal class DtvoTrackView : UserControl, IDtvo_View
    {
        #region Fields

        /// <summary>
        /// Fill-docked panel created in InitializeComponent. It is the parent that
        /// InitializeActiveX adds the hosted control to, so it must exist before that call.
        /// </summary>
        Panel pnlActiveX;
        /// <summary>
        /// The four readonly model fields stay null when the parameterless constructor is used. The
        /// Unsubscribe methods therefore check for null before detaching.
        /// </summary>
        protected readonly DtvoUserPropModel m_UserPropModel;
        protected readonly DtvoConfigurationModel m_ConfigurationModel;
        protected readonly DtvoInitPropModel m_InitPropModel;
        protected readonly DtvoDataModel m_DataModel;

        /// <summary>
        /// WinForms host for the ActiveX wrapper. Its Dock, TabIndex and parent are set in
        /// InitializeActiveX.
        /// </summary>
        protected AxHost m_ActiveX;
        /// <summary>
        /// COM view object taken from m_ActiveX.GetOcx(). Every setter, data method and storage
        /// method reaches the control through this interface.
        /// </summary>
        protected IJalveno_TrackViewObject m_ViewObject;
        /// <summary>
        /// Set to true only at the end of ActivateControl and reset by DeactivateControl. The four
        /// IDtvo_View storage methods throw while it is false.
        /// </summary>
        protected bool m_Activated;
        /// <summary>
        /// Source of the screen and printer axis, line and pane settings that RefreshViewPropView
        /// pushes and the ViewProp handlers forward.
        /// </summary>
        protected readonly DtvoViewPropModel m_ViewPropModel;

        #endregion


        #region UserPropModel

        /// <summary>
        /// Pushes every user-property value into the control in one pass. It is used at
        /// construction, before the change events are hooked, so the control starts out matching
        /// the model.
        /// </summary>
        void RefreshUserPropView()
        {
            SetUserPropModelFixedCursor(m_UserPropModel.FixedCursor);
            SetUserPropModelTrackSortType(m_UserPropModel.TrackSortType);
            SetUserPropModelTrackFrequency(m_UserPropModel.TrackFrequencyUnit);
            SetUserPropModelLevelLinesVisible(m_UserPropModel.AdditionalLinesShowing.LevelLinesVisible);
            SetUserPropModelTrackAutoLabelsVisible(m_UserPropModel.AdditionalLinesShowing.TrackAutoLabelsVisible);
            SetUserPropModelTrackDifferentialVectorVisible(
                m_UserPropModel.AdditionalLinesShowing.TrackDifferentialVectorVisible);
            SetUserPropModelTrackDispersionCircleVisible(m_UserPropModel.AdditionalLinesShowing.TrackDispersionCircleVisible);
            SetUserPropModelTrackBaseVectorVisible(m_UserPropModel.AdditionalLinesShowing.TrackBaseVectorVisible);
            // Argument and value visibility are passed together because the control holds them as
            // one combined composition value.
            SetUserPropModelLabelsArgumentValueVisible(m_UserPropModel.LabelsProp.ArgumentVisible,
                                                       m_UserPropModel.LabelsProp.ValueVisible);
            SetUserPropModelLabelsDirection(m_UserPropModel.LabelsProp.Direction);
        }

        /// <summary>
        /// Each handler attached here is detached by UnsubscribeFromUserPropEvents. The two lists
        /// must stay paired so that Dispose leaves no handler on a model that outlives this
        /// control.
        /// </summary>
        void SubscribeToUserPropEvents()
        {
            m_UserPropModel.FixedCursorChanged += UserPropModel_FixedCursorChanged;
            m_UserPropModel.TrackFrequencyUnitChanged += UserPropModel_TrackFrequencyUnitChanged;
            m_UserPropModel.TrackSortTypeChanged += UserPropModel_TrackSortTypeChanged;
            m_UserPropModel.AdditionalLinesShowing.LevelLinesVisibleChanged += UserPropModel_LevelLinesVisibleChanged;
            m_UserPropModel.AdditionalLinesShowing.TrackBaseVectorVisibleChanged += UserPropModel_TrackBaseVectorVisibleChanged;
            m_UserPropModel.AdditionalLinesShowing.TrackDispersionCircleVisibleChanged += UserPropModel_TrackDispersionCircleVisibleChanged;
            m_UserPropModel.AdditionalLinesShowing.TrackDifferentialVectorVisibleChanged += UserPropModel_TrackDifferentialVectorVisibleChanged;
            m_UserPropModel.AdditionalLinesShowing.TrackAutoLabelsVisibleChanged += UserPropModel_TrackAutoLabelsVisibleChanged;
            m_UserPropModel.LabelsProp.DirectionChanged += UserPropModel_LabelsDirectionChanged;
            m_UserPropModel.LabelsProp.ValueVisibleChanged += UserPropModel_LabelsValueVisibleChanged;
            m_UserPropModel.LabelsProp.ArgumentVisibleChanged += UserPropModel_LabelsArgumentVisibleChanged;
        }

        

        /// <summary>
        /// The null check covers a control built with the parameterless constructor. Dispose still
        /// calls this method in that case.
        /// </summary>
        void UnsubscribeFromUserPropEvents()
        {
            if (m_UserPropModel == null)
                return;
            m_UserPropModel.FixedCursorChanged -= UserPropModel_FixedCursorChanged;
            m_UserPropModel.TrackFrequencyUnitChanged -= UserPropModel_TrackFrequencyUnitChanged;
            m_UserPropModel.TrackSortTypeChanged -= UserPropModel_TrackSortTypeChanged;
            m_UserPropModel.AdditionalLinesShowing.LevelLinesVisibleChanged -= UserPropModel_LevelLinesVisibleChanged;
            m_UserPropModel.AdditionalLinesShowing.TrackBaseVectorVisibleChanged -= UserPropModel_TrackBaseVectorVisibleChanged;
            m_UserPropModel.AdditionalLinesShowing.TrackDispersionCircleVisibleChanged -= UserPropModel_TrackDispersionCircleVisibleChanged;
            m_UserPropModel.AdditionalLinesShowing.TrackDifferentialVectorVisibleChanged -= UserPropModel_TrackDifferentialVectorVisibleChanged;
            m_UserPropModel.AdditionalLinesShowing.TrackAutoLabelsVisibleChanged -= UserPropModel_TrackAutoLabelsVisibleChanged;
            m_UserPropModel.LabelsProp.DirectionChanged -= UserPropModel_LabelsDirectionChanged;
            m_UserPropModel.LabelsProp.ValueVisibleChanged -= UserPropModel_LabelsValueVisibleChanged;
            m_UserPropModel.LabelsProp.ArgumentVisibleChanged -= UserPropModel_LabelsArgumentVisibleChanged;
        }

        /// <summary>
        /// Walks UserProp, then Cursor, and sets the Fixed flag. Unlike the configuration and
        /// view-property setters, no Commit call follows.
        /// </summary>
        void SetUserPropModelFixedCursor(bool fixedCursor)
        {
            ITrackVO_UserProp up = m_ViewObject.UserProp();
            Debug.Assert(up != null);

            ITVO_Prop_Cursor cp = up.Cursor();
            Debug.Assert(cp != null);

            cp.Fixed = fixedCursor;
        }

        private void UserPropModel_FixedCursorChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetUserPropModelFixedCursor(e.NewValue);
        }

        /// <summary>
        /// True is passed straight through to the control's Sort call as the ascending flag.
        /// </summary>
        void SetUserPropModelTrackSortType(bool ascending)
        {
            ITrackVO_UserProp up = m_ViewObject.UserProp();
            Debug.Assert(up != null);

            up.Sort(ascending);
        }

        private void UserPropModel_TrackSortTypeChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetUserPropModelTrackSortType(e.NewValue);
        }

        /// <summary>
        /// The model's frequency-unit enum is turned into the control's unit type by ValueConverter
        /// before it is assigned.
        /// </summary>
        void SetUserPropModelTrackFrequency(DtvoFrequencyUnits unit)
        {
            ITrackVO_UserProp up = m_ViewObject.UserProp();
            Debug.Assert(up != null);

            up.FrequencyUnit = ValueConverter.DtvoFrequencyUnitsToEN_UNIT_TYPES_tag(unit);
        }

        private void UserPropModel_TrackFrequencyUnitChanged(object sender, ValueChangedEventArgs<DtvoFrequencyUnits> e)
        {
            SetUserPropModelTrackFrequency(e.NewValue);
        }

        /// <summary>
        /// The model's level-lines flag maps onto the control's reference-levels switch under
        /// AddingLines.
        /// </summary>
        void SetUserPropModelLevelLinesVisible(bool visible)
        {
            ITrackVO_UserProp up = m_ViewObject.UserProp();
            Debug.Assert(up != null);

            ITVO_Prop_AddingLines alp = up.AddingLines();
            Debug.Assert(alp != null);

            alp.EnableReferenceLevels(visible);
        }

        private void UserPropModel_LevelLinesVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetUserPropModelLevelLinesVisible(e.NewValue);
        }

        /// <summary>
        /// Shows or hides automatic track labels through the same AddingLines interface as the
        /// other additional-line setters.
        /// </summary>
        void SetUserPropModelTrackAutoLabelsVisible(bool visible)
        {
            ITrackVO_UserProp up = m_ViewObject.UserProp();
            Debug.Assert(up != null);

            ITVO_Prop_AddingLines alp = up.AddingLines();
            Debug.Assert(alp != null);

            alp.EnableAutoLabels(visible);
        }

        private void UserPropModel_TrackAutoLabelsVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetUserPropModelTrackAutoLabelsVisible(e.NewValue);
        }

        void SetUserPropModelTrackDifferentialVectorVisible(bool visible)
        {
            ITrackVO_UserProp up = m_ViewObject.UserProp();
            Debug.Assert(up != null);

            ITVO_Prop_AddingLines alp = up.AddingLines();
            Debug.Assert(alp != null);

            alp.EnableDifferentialVector(visible);
        }

        private void UserPropModel_TrackDifferentialVectorVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetUserPropModelTrackDifferentialVectorVisible(e.NewValue);
        }

        void SetUserPropModelTrackDispersionCircleVisible(bool visible)
        {
            ITrackVO_UserProp up = m_ViewObject.UserProp();
            Debug.Assert(up != null);

            ITVO_Prop_AddingLines alp = up.AddingLines();
            Debug.Assert(alp != null);

            alp.EnableDispersionCircle(visible);
        }

        private void UserPropModel_TrackDispersionCircleVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetUserPropModelTrackDispersionCircleVisible(e.NewValue);
        }

        void SetUserPropModelTrackBaseVectorVisible(bool visible)
        {
            ITrackVO_UserProp up = m_ViewObject.UserProp();
            Debug.Assert(up != null);

            ITVO_Prop_AddingLines alp = up.AddingLines();
            Debug.Assert(alp != null);

            alp.EnableBaseVector(visible);
        }

        private void UserPropModel_TrackBaseVectorVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetUserPropModelTrackBaseVectorVisible(e.NewValue);
        }

        /// <summary>
        /// ValueConverter folds the two booleans into one composition enum, which is stored as an
        /// int in the labels' Composition property.
        /// </summary>
        void SetUserPropModelLabelsArgumentValueVisible(bool visibleArgument, bool visibleValue)
        {
            ITrackVO_UserProp up = m_ViewObject.UserProp();
            Debug.Assert(up != null);

            ITVO_Prop_Labels lp = up.Labels();
            Debug.Assert(lp != null);

            lp.Composition = (int)ValueConverter.LabelArgumentValueVisibilityTo_LABEL_COMPOSITION(visibleArgument,
                                                                                                  visibleValue);
        }

        /// <summary>
        /// Only the argument flag arrives in the event. The current value flag is read back from
        /// the model so this change does not reset it.
        /// </summary>
        private void UserPropModel_LabelsArgumentVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetUserPropModelLabelsArgumentValueVisible(e.NewValue, m_UserPropModel.LabelsProp.ValueVisible);
        }

        /// <summary>
        /// Mirror of the argument handler. The argument flag is re-read from the model and the new
        /// value flag comes from the event.
        /// </summary>
        private void UserPropModel_LabelsValueVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetUserPropModelLabelsArgumentValueVisible(m_UserPropModel.LabelsProp.ArgumentVisible, e.NewValue);
        }

        /// <summary>
        /// The control's Direction flag is the negation of the model flag. For example,
        /// horizontal=true writes Direction=false, and horizontal=false writes true.
        /// </summary>
        void SetUserPropModelLabelsDirection(bool horizontal)
        {
            ITrackVO_UserProp up = m_ViewObject.UserProp();
            Debug.Assert(up != null);

            ITVO_Prop_Labels lp = up.Labels();
            Debug.Assert(lp != null);

            lp.Direction = !horizontal;
        }

        private void UserPropModel_LabelsDirectionChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetUserPropModelLabelsDirection(e.NewValue);
        }

        #endregion


        #region Configuration

        /// <summary>
        /// Pushes toolbar and font settings into the control. Each setter commits on its own, so
        /// this pass makes five separate Commit calls.
        /// </summary>
        void RefreshConfigurationView()
        {
            SetConfigurationModelToolbarVisible(m_ConfigurationModel.Toolbars.Visible);
            SetConfigurationModelButtonLargeImages(m_ConfigurationModel.Toolbars.ButtonLargeImages);
            SetConfigurationModelButtonTextStyle(m_ConfigurationModel.Toolbars.ButtonTextStyle);
            SetConfigurationModelDataValueFont(m_ConfigurationModel.Fonts.DataValueFont);
            SetConfigurationModelDataNameFont(m_ConfigurationModel.Fonts.DataNameFont);
        }

        /// <summary>
        /// Paired one-to-one with UnsubscribeFromConfigurationEvents. Only the Toolbars and Fonts
        /// sub-objects are watched.
        /// </summary>
        void SubscribeToConfigurationEvents()
        {
            m_ConfigurationModel.Toolbars.VisibleChanged += ConfigurationModel_ToolbarVisibleChanged;
            m_ConfigurationModel.Toolbars.ButtonLargeImagesChanged += ConfigurationModel_ButtonLargeImagesChanged;
            m_ConfigurationModel.Toolbars.ButtonTextStyleChanged += ConfigurationModel_ButtonTextStyleChanged;
            m_ConfigurationModel.Fonts.DataNameFontChanged += ConfigurationModel_DataNameFontChanged;
            m_ConfigurationModel.Fonts.DataValueFontChanged += ConfigurationModel_DataValueFontChanged;
        }

        /// <summary>
        /// Returns early when the model is null, so Dispose works after the parameterless
        /// constructor.
        /// </summary>
        void UnsubscribeFromConfigurationEvents()
        {
            if (m_ConfigurationModel == null)
                return;
            m_ConfigurationModel.Toolbars.VisibleChanged -= ConfigurationModel_ToolbarVisibleChanged;
            m_ConfigurationModel.Toolbars.ButtonLargeImagesChanged -= ConfigurationModel_ButtonLargeImagesChanged;
            m_ConfigurationModel.Toolbars.ButtonTextStyleChanged -= ConfigurationModel_ButtonTextStyleChanged;
            m_ConfigurationModel.Fonts.DataNameFontChanged -= ConfigurationModel_DataNameFontChanged;
            m_ConfigurationModel.Fonts.DataValueFontChanged -= ConfigurationModel_DataValueFontChanged;
        }

        /// <summary>
        /// Every configuration setter follows the same pattern: change one setting on the
        /// Configuration interface, then Commit it straight away.
        /// </summary>
        void SetConfigurationModelToolbarVisible(bool visible)
        {
            ITrackVO_Config cp = m_ViewObject.Configuration();
            Debug.Assert(cp != null);

            cp.EnableToolbar(visible);
            cp.Commit();
        }

        private void ConfigurationModel_ToolbarVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetConfigurationModelToolbarVisible(e.NewValue);
        }

        void SetConfigurationModelButtonLargeImages(bool largeImages)
        {
            ITrackVO_Config cp = m_ViewObject.Configuration();
            Debug.Assert(cp != null);

            // The boolean is handed on unchanged as the image-size switch.
            cp.SetImageSize(largeImages);
            cp.Commit();
        }

        private void ConfigurationModel_ButtonLargeImagesChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetConfigurationModelButtonLargeImages(e.NewValue);
        }

        void SetConfigurationModelButtonTextStyle(DtvoButtonTextStyle style)
        {
            ITrackVO_Config cp = m_ViewObject.Configuration();
            Debug.Assert(cp != null);

            // The model style is mapped to the control's button-text-style enum and then widened
            // to uint for the COM call.
            cp.SetBtnTextStyle((uint)ValueConverter.DtvoButtonTextStyleTo_BTN_TEXT_STYLE(style));
            cp.Commit();
        }

        private void ConfigurationModel_ButtonTextStyleChanged(object sender, ValueChangedEventArgs<DtvoButtonTextStyle> e)
        {
            SetConfigurationModelButtonTextStyle(e.NewValue);
        }

        void SetConfigurationModelDataValueFont(Font font)
        {
            ITrackVO_Config cp = m_ViewObject.Configuration();
            Debug.Assert(cp != null);

            // The (uint) cast drops any fractional size. For example, a 9.75 size becomes 9 and
            // 8.25 becomes 8. The style bits come from ValueConverter, and the face name is passed
            // as is.
            cp.SetListValueFont((uint)font.Size,
                                (uint)ValueConverter.FontTotag_FONT_STYLE(font), font.Name);
            cp.Commit();
        }

        private void ConfigurationModel_DataValueFontChanged(object sender, ValueChangedEventArgs<Font> e)
        {
            SetConfigurationModelDataValueFont(e.NewValue);
        }

        void SetConfigurationModelDataNameFont(Font font)
        {
            ITrackVO_Config cp = m_ViewObject.Configuration();
            Debug.Assert(cp != null);

            // Same conversion as the value font, applied to the font of the data-name list.
            cp.SetListDataFont(
                (uint)font.Size,
                (uint)ValueConverter.FontTotag_FONT_STYLE(font), font.Name);
            cp.Commit();
        }

        private void ConfigurationModel_DataNameFontChanged(object sender, ValueChangedEventArgs<Font> e)
        {
            SetConfigurationModelDataNameFont(e.NewValue);
        }

        #endregion



        /// <summary>
        /// Disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the panel and the hosted ActiveX control without any models, so no refresh or
        /// subscription happens on this path.
        /// </summary>
        public DtvoTrackView()
        {
            InitializeView();
        }

        /// <summary>
        /// Chaining to this() builds the control first. m_ViewObject therefore exists before
        /// RefreshView writes to it.
        /// </summary>
        public DtvoTrackView(DtvoInitPropModel initPropModel, DtvoConfigurationModel configurationModel,
            DtvoViewPropModel viewPropModel, DtvoUserPropModel userPropModel, DtvoDataModel dataModel)
            : this()
        {
            Debug.Assert(initPropModel != null);
            m_InitPropModel = initPropModel;
            Debug.Assert(configurationModel != null);
            m_ConfigurationModel = configurationModel;
            Debug.Assert(viewPropModel != null);
            m_ViewPropModel = viewPropModel;
            Debug.Assert(userPropModel != null);
            m_UserPropModel = userPropModel;
            Debug.Assert(dataModel != null);
            m_DataModel = dataModel;
            // Current model values are pushed before subscribing. A change event cannot reach the
            // control before its initial state has been written.
            RefreshView();
            SubscribeToEvents();
        }

        /// <summary>
        /// InitializeComponent must run first because InitializeActiveX adds the host to
        /// pnlActiveX.
        /// </summary>
        void InitializeView()
        {
            InitializeComponent();
            InitializeActiveX();
        }

        /// <summary>
        /// Both references are reset first so a partly built state is null rather than stale.
        /// </summary>
        void InitializeActiveX()
        {
            m_ActiveX = null;
            m_ViewObject = null;

            // Layout of the panel is suspended while the host is configured and added, then
            // resumed and forced once at the end.
            pnlActiveX.SuspendLayout();
            // The host's property changes are placed between the ISupportInitialize BeginInit and
            // EndInit calls, and it is added to the panel in the same span.
            m_ActiveX = new AxSysaBex.AxQUAVADORWrapper();
            ((System.ComponentModel.ISupportInitialize)(m_ActiveX)).BeginInit();
            m_ActiveX.Dock = DockStyle.Fill;
            m_ActiveX.TabIndex = 0;
            pnlActiveX.Controls.Add(m_ActiveX);
            ((System.ComponentModel.ISupportInitialize)(m_ActiveX)).EndInit();
            pnlActiveX.ResumeLayout(true);
            pnlActiveX.PerformLayout();

            // The COM view object is fetched only after the host has been initialised and
            // parented. It is cast to the track-view interface that the rest of the class uses.
            m_ViewObject = (IJalveno_TrackViewObject)m_ActiveX.GetOcx();
        }

        /// <summary>
        /// On explicit disposal all model handlers are detached before the base control is torn
        /// down. The models can then drop their references to this view.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (components != null)
                    components.Dispose();
                UnsubscribeFromEvents();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The enum value is passed as uint to the control's Init.setMode. Subclasses call this to
        /// choose a mode.
        /// </summary>
        protected void SetWorkMode(_WORK_MODE mode)
        {
            ITrackVO_Init init = m_ViewObject.Init();
            Debug.Assert(init != null);

            init.setMode((uint)mode);
        }

        /// <summary>
        /// Order is configuration, then user properties, then view properties. Each step writes
        /// straight into the control.
        /// </summary>
        void RefreshView()
        {
            RefreshConfigurationView();
            RefreshUserPropView();
            RefreshViewPropView();
        }

        /// <summary>
        /// Subscribes the three model groups. The matching removal is in UnsubscribeFromEvents.
        /// </summary>
        void SubscribeToEvents()
        {
            SubscribeToConfigurationEvents();
            SubscribeToViewPropEvents();
            SubscribeToUserPropEvents();
        }

        /// <summary>
        /// Each Unsubscribe call checks its own model for null, so this is harmless after the
        /// parameterless constructor.
        /// </summary>
        void UnsubscribeFromEvents()
        {
            UnsubscribeFromConfigurationEvents();
            UnsubscribeFromViewPropEvents();
            UnsubscribeFromUserPropEvents();
        }

        /// <summary>
        /// Subclasses override this to report a different view kind.
        /// </summary>
        public virtual DtvoView ViewType
        {
            get { return DtvoView.ParameterDependenceFromTimeView; }
        }

        /// <summary>
        /// Starts by deactivating, so calling this twice shuts the control down and then sets it up
        /// again. The control is not initialised on top of itself.
        /// </summary>
        public virtual void ActivateControl()
        {

            DeactivateControl();

            ITrackVO_Init init = m_ViewObject.Init();
            Debug.Assert(init != null);

            // The language comes from the init-property model and is set before storage and panels
            // are configured.
            init.setLanguage(m_InitPropModel.Language);

            ITrackVO_Storage storage = m_ViewObject.Storage();
            Debug.Assert(storage != null);

            // The two storage properties return null here. Subclasses can override them to supply
            // streams for user and view properties.
            storage.InitStorage(UserPropStorage, ViewPropStorage);

            ITrackVO_Config cfg = m_ViewObject.Configuration();

            // Combines three panel flags into one bit mask for EnablePanels. Panels not listed are
            // not enabled.
            tagTVO_VIEW_PANEL panels = tagTVO_VIEW_PANEL.VP_TOOLBAR_PANEL | tagTVO_VIEW_PANEL.VP_GRAPH_PANEL | tagTVO_VIEW_PANEL.VP_INFO_PANEL;
            cfg.EnablePanels((uint)panels);

            Debug.Assert(cfg != null);

            // Drag-and-drop adding and removing are both turned off. One Commit then applies the
            // panel and drag-drop settings together.
            cfg.EnableDragDropAdd(false);
            cfg.EnableDragDropDelete(false);
            cfg.Commit();

            // The flag is set last, so an exception in the earlier calls leaves the control marked
            // inactive.
            m_Activated = true;

        }

        #region IDtvo_View Members

        /// <summary>
        /// Throws DtvNotInitException until ActivateControl has run. The interop IStorage is cast
        /// to the control's storage type before the call.
        /// </summary>
        void IDtvo_View.SaveUserProp(UnsafeNativeMethods.IStorage storage)
        {
            if (!m_Activated)
                throw new DtvNotInitException();

            ITrackVO_Storage s = m_ViewObject.Storage();
            Debug.Assert(s != null);

            s.SaveUserProp((IStorage)storage);
        }

        /// <summary>
        /// Same activation rule as SaveUserProp, but it reads user properties from the storage.
        /// </summary>
        void IDtvo_View.LoadUserProp(UnsafeNativeMethods.IStorage storage)
        {
            if (!m_Activated)
                throw new DtvNotInitException();

            ITrackVO_Storage s = m_ViewObject.Storage();
            Debug.Assert(s != null);

            s.LoadUserProp((IStorage)storage);
        }

        /// <summary>
        /// Saves view properties through the control's storage interface after the same activation
        /// check.
        /// </summary>
        void IDtvo_View.SaveViewProp(UnsafeNativeMethods.IStorage storage)
        {
            if (!m_Activated)
                throw new DtvNotInitException();

            ITrackVO_Storage s = m_ViewObject.Storage();
            Debug.Assert(s != null);

            s.SaveViewProp((IStorage)storage);
        }

        /// <summary>
        /// Loads view properties. It throws DtvNotInitException before activation.
        /// </summary>
        void IDtvo_View.LoadViewProp(UnsafeNativeMethods.IStorage storage)
        {
            if (!m_Activated)
                throw new DtvNotInitException();

            ITrackVO_Storage s = m_ViewObject.Storage();
            Debug.Assert(s != null);

            s.LoadViewProp((IStorage)storage);
        }

        #endregion

        /// <summary>
        /// Calls ShutDown only when the control is active. Repeated calls are therefore no-ops, and
        /// m_Activated is reset so the storage methods throw again.
        /// </summary>
        public virtual void DeactivateControl()
        {
            if (m_Activated)
            {
                m_ViewObject.ShutDown();
                m_Activated = false;
            }
        }

        /// <summary>
        /// Default of null, passed to InitStorage in ActivateControl.
        /// </summary>
        protected virtual IStorage UserPropStorage
        {
            get { return null; }
        }

        /// <summary>
        /// Default of null for the view-property storage, overridable like UserPropStorage.
        /// </summary>
        protected virtual IStorage ViewPropStorage
        {
            get { return null; }
        }

        /// <summary>
        /// Clears any earlier data before the null checks. A null parameter or track argument
        /// therefore leaves the view empty, not showing old data.
        /// </summary>
        protected void LoadData(IJalvenoDict_ParamProp paramProp, IAstdDict_TrackData trackData)
        {
            ClearData();
            if (paramProp == null) return;

            if (trackData == null) return;

            ITrackVO_Data d = m_ViewObject.Data();
            Debug.Assert(d != null);

            // The parameter is defined first. UnknownWrapper(null) marshals a null as an
            // IUnknown-typed COM argument in place of custom properties.
            d.DefineParameter(paramProp, new UnknownWrapper(null));
            // One track is added and then committed. With several tracks, the array overload is
            // used instead.
            d.Add(trackData);
            
            d.Commit();
        }

        /// <summary>
        /// Needs all three arguments non-null. An empty array still defines the parameter and
        /// commits with no tracks.
        /// </summary>
        protected void LoadData(IJalvenoDict_ParamProp paramProp, object paramCustomProp, IAstdDict_TrackData[] trackDatas)
        {
            ClearData();
            if (paramProp == null) return;
            if (paramCustomProp == null) return;
            if (trackDatas == null) return;

            ITrackVO_Data d = m_ViewObject.Data();
            Debug.Assert(d != null);

            d.DefineParameter(paramProp, paramCustomProp);
            // Tracks are added in array order, and one Commit at the end applies them all.
            foreach (IAstdDict_TrackData td in trackDatas)
                d.Add(td);
            d.Commit();
        }

        /// <summary>
        /// When Count is 0 it returns without calling RemoveAll or Commit. LoadData can then call
        /// it every time without an extra commit on an empty view.
        /// </summary>
        protected void ClearData()
        {
            ITrackVO_Data d = m_ViewObject.Data();
            Debug.Assert(d != null);

            if (d.Count == 0)
                return;

            d.RemoveAll();
            d.Commit();
        }

        #region ViewPropModel

        /// <summary>
        /// Pushes the eight screen settings and then the same eight for the printer. Every setter
        /// commits its own change.
        /// </summary>
        void RefreshViewPropView()
        {
            SetViewPropModelScreenAxisTextHeight(m_ViewPropModel.Screen.AxisProp.TextHeight);
            SetViewPropModelScreenAxisTextColor(m_ViewPropModel.Screen.AxisProp.TextColor);
            SetViewPropModelScreenAxisColor(m_ViewPropModel.Screen.AxisProp.Color);
            SetViewPropModelScreenLineTrackActiveColor(m_ViewPropModel.Screen.LineProp.TrackActiveColor);
            SetViewPropModelScreenLineTrackNonActiveColor(m_ViewPropModel.Screen.LineProp.TrackNonActiveColor);
            SetViewPropModelScreenPaneBackColor(m_ViewPropModel.Screen.PaneProp.BackColor);
            SetViewPropModelScreenPaneFrameColor(m_ViewPropModel.Screen.PaneProp.FrameColor);
            SetViewPropModelScreenPaneGridVisible(m_ViewPropModel.Screen.PaneProp.GridVisible);

            SetViewPropModelPrinterAxisTextHeight(m_ViewPropModel.Printer.AxisProp.TextHeight);
            SetViewPropModelPrinterAxisTextColor(m_ViewPropModel.Printer.AxisProp.TextColor);
            SetViewPropModelPrinterAxisColor(m_ViewPropModel.Printer.AxisProp.Color);
            SetViewPropModelPrinterLineTrackActiveColor(m_ViewPropModel.Printer.LineProp.TrackActiveColor);
            SetViewPropModelPrinterLineTrackNonActiveColor(m_ViewPropModel.Printer.LineProp.TrackNonActiveColor);
            SetViewPropModelPrinterPaneBackColor(m_ViewPropModel.Printer.PaneProp.BackColor);
            SetViewPropModelPrinterPaneFrameColor(m_ViewPropModel.Printer.PaneProp.FrameColor);
            SetViewPropModelPrinterPaneGridVisible(m_ViewPropModel.Printer.PaneProp.GridVisible);
        }

        /// <summary>
        /// Screen and printer handlers are attached separately so each half has a matching removal
        /// method.
        /// </summary>
        void SubscribeToViewPropEvents()
        {
            SubscribeToScreenPropEvents();
            SubscribeToPrinterPropEvents();
        }

        void UnsubscribeFromViewPropEvents()
        {
            UnsubscribeFromScreenPropEvents();
            UnsubscribeFromPrinterPropEvents();
        }

        void SubscribeToScreenPropEvents()
        {
            m_ViewPropModel.Screen.AxisProp.ColorChanged += ViewPropModel_Screen_AxisColorChanged;
            m_ViewPropModel.Screen.AxisProp.TextColorChanged += ViewPropModel_Screen_AxisTextColorChanged;
            m_ViewPropModel.Screen.AxisProp.TextHeightChanged += ViewPropModel_Screen_AxisTextHeightChanged;
            m_ViewPropModel.Screen.LineProp.TrackActiveColorChanged += ViewPropModel_Screen_LineTrackActiveColorChanged;
            m_ViewPropModel.Screen.LineProp.TrackNonActiveColorChanged += ViewPropModel_Screen_LineTrackNonActiveColorChanged;
            m_ViewPropModel.Screen.PaneProp.BackColorChanged += ViewPropModel_Screen_PaneBackColorChanged;
            m_ViewPropModel.Screen.PaneProp.FrameColorChanged += ViewPropModel_Screen_PaneFrameColorChanged;
            m_ViewPropModel.Screen.PaneProp.GridVisibleChanged += ViewPropModel_Screen_PaneGridVisibleChanged;
        }



        /// <summary>
        /// The null check allows this to run during Dispose after the parameterless constructor.
        /// </summary>
        void UnsubscribeFromScreenPropEvents()
        {
            if (m_ViewPropModel == null)
                return;
            m_ViewPropModel.Screen.AxisProp.ColorChanged -= ViewPropModel_Screen_AxisColorChanged;
            m_ViewPropModel.Screen.AxisProp.TextColorChanged -= ViewPropModel_Screen_AxisTextColorChanged;
            m_ViewPropModel.Screen.AxisProp.TextHeightChanged -= ViewPropModel_Screen_AxisTextHeightChanged;
            m_ViewPropModel.Screen.LineProp.TrackActiveColorChanged -= ViewPropModel_Screen_LineTrackActiveColorChanged;
            m_ViewPropModel.Screen.LineProp.TrackNonActiveColorChanged -= ViewPropModel_Screen_LineTrackNonActiveColorChanged;
            m_ViewPropModel.Screen.PaneProp.BackColorChanged -= ViewPropModel_Screen_PaneBackColorChanged;
            m_ViewPropModel.Screen.PaneProp.FrameColorChanged -= ViewPropModel_Screen_PaneFrameColorChanged;
            m_ViewPropModel.Screen.PaneProp.GridVisibleChanged -= ViewPropModel_Screen_PaneGridVisibleChanged;
        }

        void SubscribeToPrinterPropEvents()
        {
            m_ViewPropModel.Printer.AxisProp.ColorChanged += ViewPropModel_Printer_AxisColorChanged;
            m_ViewPropModel.Printer.AxisProp.TextColorChanged += ViewPropModel_Printer_AxisTextColorChanged;
            m_ViewPropModel.Printer.AxisProp.TextHeightChanged += ViewPropModel_Printer_AxisTextHeightChanged;
            m_ViewPropModel.Printer.LineProp.TrackActiveColorChanged += ViewPropModel_Printer_LineTrackActiveColorChanged;
            m_ViewPropModel.Printer.LineProp.TrackNonActiveColorChanged += ViewPropModel_Printer_LineTrackNonActiveColorChanged;
            m_ViewPropModel.Printer.PaneProp.BackColorChanged += ViewPropModel_Printer_PaneBackColorChanged;
            m_ViewPropModel.Printer.PaneProp.FrameColorChanged += ViewPropModel_Printer_PaneFrameColorChanged;
            m_ViewPropModel.Printer.PaneProp.GridVisibleChanged += ViewPropModel_Printer_PaneGridVisibleChanged;
        }



        /// <summary>
        /// Same null guard as the screen variant, detaching the eight printer handlers.
        /// </summary>
        void UnsubscribeFromPrinterPropEvents()
        {
            if (m_ViewPropModel == null)
                return;
            m_ViewPropModel.Printer.AxisProp.ColorChanged -= ViewPropModel_Printer_AxisColorChanged;
            m_ViewPropModel.Printer.AxisProp.TextColorChanged -= ViewPropModel_Printer_AxisTextColorChanged;
            m_ViewPropModel.Printer.AxisProp.TextHeightChanged -= ViewPropModel_Printer_AxisTextHeightChanged;
            m_ViewPropModel.Printer.LineProp.TrackActiveColorChanged -= ViewPropModel_Printer_LineTrackActiveColorChanged;
            m_ViewPropModel.Printer.LineProp.TrackNonActiveColorChanged -= ViewPropModel_Printer_LineTrackNonActiveColorChanged;
            m_ViewPropModel.Printer.PaneProp.BackColorChanged -= ViewPropModel_Printer_PaneBackColorChanged;
            m_ViewPropModel.Printer.PaneProp.FrameColorChanged -= ViewPropModel_Printer_PaneFrameColorChanged;
            m_ViewPropModel.Printer.PaneProp.GridVisibleChanged -= ViewPropModel_Printer_PaneGridVisibleChanged;
        }

        /// <summary>
        /// Every view-property setter follows the path ViewProp, then Screen or Printer, then the
        /// axis, line or pane interface. It sets one value and commits the whole ViewProp.
        /// </summary>
        void SetViewPropModelScreenAxisTextHeight(int height)
        {
            ITrackVO_ViewProp vp = m_ViewObject.ViewProp();
            Debug.Assert(vp != null);

            ITVO_DeviceViewProp dp = vp.Screen;
            Debug.Assert(dp != null);

            ITVO_AxisProp ap = dp.AxisProp;
            Debug.Assert(ap != null);

            // The height is passed through unchanged as an int.
            ap.TextHeight = height;
            vp.Commit();
        }

        private void ViewPropModel_Screen_AxisTextHeightChanged(object sender, ValueChangedEventArgs<int> e)
        {
            SetViewPropModelScreenAxisTextHeight(e.NewValue);
        }

        void SetViewPropModelScreenAxisTextColor(Color color)
        {
            ITrackVO_ViewProp vp = m_ViewObject.ViewProp();
            Debug.Assert(vp != null);

            ITVO_DeviceViewProp dp = vp.Screen;
            Debug.Assert(dp != null);

            ITVO_AxisProp ap = dp.AxisProp;
            Debug.Assert(ap != null);

            // ToWin32 gives a COLORREF in 0x00BBGGRR order. For example, Color.Red (255,0,0)
            // becomes 0x000000FF, or 255, and is then stored as uint.
            ap.TextColor = (uint)ColorTranslator.ToWin32(color);
            vp.Commit();
        }

        private void ViewPropModel_Screen_AxisTextColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelScreenAxisTextColor(e.NewValue);
        }

        void SetViewPropModelScreenAxisColor(Color color)
        {
            ITrackVO_ViewProp vp = m_ViewObject.ViewProp();
            Debug.Assert(vp != null);

            ITVO_DeviceViewProp dp = vp.Screen;
            Debug.Assert(dp != null);

            ITVO_AxisProp ap = dp.AxisProp;
            Debug.Assert(ap != null);

            ap.Color = (uint)ColorTranslator.ToWin32(color);
            vp.Commit();
        }

        private void ViewPropModel_Screen_AxisColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelScreenAxisColor(e.NewValue);
        }

        void SetViewPropModelScreenLineTrackActiveColor(Color color)
        {
            ITrackVO_ViewProp vp = m_ViewObject.ViewProp();
            Debug.Assert(vp != null);

            ITVO_DeviceViewProp dp = vp.Screen;
            Debug.Assert(dp != null);

            ITVO_LineProp lp = dp.LineProp;
            Debug.Assert(lp != null);

            // The model's active-track colour goes to the control's ActiveChartColor.
            lp.ActiveChartColor = (uint)ColorTranslator.ToWin32(color);
            vp.Commit();
        }

        private void ViewPropModel_Screen_LineTrackActiveColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelScreenLineTrackActiveColor(e.NewValue);
        }

        void SetViewPropModelScreenLineTrackNonActiveColor(Color color)
        {
            ITrackVO_ViewProp vp = m_ViewObject.ViewProp();
            Debug.Assert(vp != null);

            ITVO_DeviceViewProp dp = vp.Screen;
            Debug.Assert(dp != null);

            ITVO_LineProp lp = dp.LineProp;
            Debug.Assert(lp != null);

            // The model's non-active track colour maps to the control's plain ChartColor.
            lp.ChartColor = (uint)ColorTranslator.ToWin32(color);
            vp.Commit();
        }

        private void ViewPropModel_Screen_LineTrackNonActiveColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelScreenLineTrackNonActiveColor(e.NewValue);
        }

        void SetViewPropModelScreenPaneBackColor(Color color)
        {
            ITrackVO_ViewProp vp = m_ViewObject.ViewProp();
            Debug.Assert(vp != null);

            ITVO_DeviceViewProp dp = vp.Screen;
            Debug.Assert(dp != null);

            ITVO_PaneProp pp = dp.PaneProp;
            Debug.Assert(pp != null);

            // Pane background uses the same ToWin32 COLORREF conversion as the axis colours.
            pp.BackColor = (uint)ColorTranslator.ToWin32(color);
            vp.Commit();
        }

        private void ViewPropModel_Screen_PaneBackColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelScreenPaneBackColor(e.NewValue);
        }

        void SetViewPropModelScreenPaneFrameColor(Color color)
        {
            ITrackVO_ViewProp vp = m_ViewObject.ViewProp();
            Debug.Assert(vp != null);

            ITVO_DeviceViewProp dp = vp.Screen;
            Debug.Assert(dp != null);

            ITVO_PaneProp pp = dp.PaneProp;
            Debug.Assert(pp != null);

            pp.FrameColor = (uint)ColorTranslator.ToWin32(color);
            vp.Commit();
        }

        private void ViewPropModel_Screen_PaneFrameColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelScreenPaneFrameColor(e.NewValue);
        }

        void SetViewPropModelScreenPaneGridVisible(bool visible)
        {
            ITrackVO_ViewProp vp = m_ViewObject.ViewProp();
            Debug.Assert(vp != null);

            ITVO_DeviceViewProp dp = vp.Screen;
            Debug.Assert(dp != null);

            ITVO_PaneProp pp = dp.PaneProp;
            Debug.Assert(pp != null);

            // The model's GridVisible flag goes to the pane's Grid property.
            pp.Grid = visible;
            vp.Commit();
        }

        private void ViewPropModel_Screen_PaneGridVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetViewPropModelScreenPaneGridVisible(e.NewValue);
        }

        /// <summary>
        /// Printer counterpart of the screen setter. It reads vp.Printer instead of vp.Screen and
        /// otherwise does the same.
        /// </summary>
        void SetViewPropModelPrinterAxisTextHeight(int height)
        {
            ITrackVO_ViewProp vp = m_ViewObject.ViewProp();
            Debug.Assert(vp != null);

            ITVO_DeviceViewProp dp = vp.Printer;
            Debug.Assert(dp != null);

            ITVO_AxisProp ap = dp.AxisProp;
            Debug.Assert(ap != null);

            ap.TextHeight = height;
            vp.Commit();
        }

        private void ViewPropModel_Printer_AxisTextHeightChanged(object sender, ValueChangedEventArgs<int> e)
        {
            SetViewPropModelPrinterAxisTextHeight(e.NewValue);
        }

        void SetViewPropModelPrinterAxisTextColor(Color color)
        {
            ITrackVO_ViewProp vp = m_ViewObject.ViewProp();
            Debug.Assert(vp != null);

            ITVO_DeviceViewProp dp = vp.Printer;
            Debug.Assert(dp != null);

            ITVO_AxisProp ap = dp.AxisProp;
            Debug.Assert(ap != null);

            ap.TextColor = (uint)ColorTranslator.ToWin32(color);
            vp.Commit();
        }

        private void ViewPropModel_Printer_AxisTextColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelPrinterAxisTextColor(e.NewValue);
        }

        void SetViewPropModelPrinterAxisColor(Color color)
        {
            ITrackVO_ViewProp vp = m_ViewObject.ViewProp();
            Debug.Assert(vp != null);

            ITVO_DeviceViewProp dp = vp.Printer;
            Debug.Assert(dp != null);

            ITVO_AxisProp ap = dp.AxisProp;
            Debug.Assert(ap != null);

            ap.Color = (uint)ColorTranslator.ToWin32(color);
            vp.Commit();
        }

        private void ViewPropModel_Printer_AxisColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelPrinterAxisColor(e.NewValue);
        }

        void SetViewPropModelPrinterLineTrackActiveColor(Color color)
        {
            ITrackVO_ViewProp vp = m_ViewObject.ViewProp();
            Debug.Assert(vp != null);

            ITVO_DeviceViewProp dp = vp.Printer;
            Debug.Assert(dp != null);

            ITVO_LineProp lp = dp.LineProp;
            Debug.Assert(lp != null);

            // The printer active-track colour maps to ActiveChartColor, as on screen.
            lp.ActiveChartColor = (uint)ColorTranslator.ToWin32(color);
            vp.Commit();
        }

        private void ViewPropModel_Printer_LineTrackActiveColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelPrinterLineTrackActiveColor(e.NewValue);
        }

        void SetViewPropModelPrinterLineTrackNonActiveColor(Color color)
        {
            ITrackVO_ViewProp vp = m_ViewObject.ViewProp();
            Debug.Assert(vp != null);

            ITVO_DeviceViewProp dp = vp.Printer;
            Debug.Assert(dp != null);

            ITVO_LineProp lp = dp.LineProp;
            Debug.Assert(lp != null);

            // The printer non-active track colour goes to ChartColor.
            lp.ChartColor = (uint)ColorTranslator.ToWin32(color);
            vp.Commit();
        }

        private void ViewPropModel_Printer_LineTrackNonActiveColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelPrinterLineTrackNonActiveColor(e.NewValue);
        }

        void SetViewPropModelPrinterPaneBackColor(Color color)
        {
            ITrackVO_ViewProp vp = m_ViewObject.ViewProp();
            Debug.Assert(vp != null);

            ITVO_DeviceViewProp dp = vp.Printer;
            Debug.Assert(dp != null);

            ITVO_PaneProp pp = dp.PaneProp;
            Debug.Assert(pp != null);

            pp.BackColor = (uint)ColorTranslator.ToWin32(color);
            vp.Commit();
        }

        private void ViewPropModel_Printer_PaneBackColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelPrinterPaneBackColor(e.NewValue);
        }

        void SetViewPropModelPrinterPaneFrameColor(Color color)
        {
            ITrackVO_ViewProp vp = m_ViewObject.ViewProp();
            Debug.Assert(vp != null);

            ITVO_DeviceViewProp dp = vp.Printer;
            Debug.Assert(dp != null);

            ITVO_PaneProp pp = dp.PaneProp;
            Debug.Assert(pp != null);

            pp.FrameColor = (uint)ColorTranslator.ToWin32(color);
            vp.Commit();
        }

        private void ViewPropModel_Printer_PaneFrameColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelPrinterPaneFrameColor(e.NewValue);
        }

        void SetViewPropModelPrinterPaneGridVisible(bool visible)
        {
            ITrackVO_ViewProp vp = m_ViewObject.ViewProp();
            Debug.Assert(vp != null);

            ITVO_DeviceViewProp dp = vp.Printer;
            Debug.Assert(dp != null);

            ITVO_PaneProp pp = dp.PaneProp;
            Debug.Assert(pp != null);

            // Printer grid flag, committed through the same ViewProp object as the screen
            // settings.
            pp.Grid = visible;
            vp.Commit();
        }

        private void ViewPropModel_Printer_PaneGridVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetViewPropModelPrinterPaneGridVisible(e.NewValue);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Creates pnlActiveX docked to fill the control at the design size. InitializeView calls
        /// this before InitializeActiveX, which needs the panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlActiveX = new Panel();
            this.SuspendLayout();
            // pnlActiveX
            this.pnlActiveX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlActiveX.Location = new System.Drawing.Point(0, 0);
            this.pnlActiveX.Name = "pnlActiveX";
            this.pnlActiveX.Size = new System.Drawing.Size(627, 376);
            this.pnlActiveX.TabIndex = 0;
            // DtvoTrackView
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlActiveX);
            this.Name = "DtvoTrackView";
            this.Size = new System.Drawing.Size(627, 376);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
