/*
 * Hosts an ActiveX track-view object inside a WinForms user control and keeps it in step with the
 * configuration, view-property and user-property models. The model constructor first builds the
 * panel and the ActiveX host. It then stores the models, pushes every current model value into the
 * view object through the Refresh methods, and subscribes to the models' change events so each
 * later change goes through the matching Set method. ActivateControl must run before the four
 * storage Save/Load methods, which check the shared m_Activated flag, and DeactivateControl clears
 * that flag. Subclasses use the protected LoadData and ClearData to replace the displayed
 * parameter and tracks, and Dispose removes every model subscription.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Zenledor.ApfTrendView.Tools;
using Zenledor.ApfTrendView.Model;
using System.Runtime.InteropServices;


namespace Zenledor.ApfTrendView.View
{
    /// <summary>
    /// Base view control. Subclasses can override ViewType, ActivateControl, DeactivateControl and
    /// the two storage properties, and can drive the view object through SetWorkMode, LoadData and
    /// ClearData.
    /// </summary>
    internal class ApftvoTrackView : UserControl
    {
        #region members
        #region fields
        /// <summary>
        /// Source of toolbar and font settings. It is readonly and set only by the model
        /// constructor, so it stays null under the parameterless constructor; that is why
        /// UnsubscribeFromConfigurationEvents checks it for null.
        /// </summary>
        protected readonly ConfigurationModel m_ConfigurationModel;
        /// <summary>
        /// Screen and printer drawing settings (axis, line and pane). It is null under the
        /// parameterless constructor and is guarded the same way when unsubscribing.
        /// </summary>
        protected readonly ViewPropModel m_ViewPropModel;
        /// <summary>
        /// Designer container; Dispose disposes it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Docked panel that InitializeComponent creates and InitializeActiveX fills with the
        /// ActiveX host.
        /// </summary>
        private System.Windows.Forms.Panel pnlActiveX;
        /// <summary>
        /// Cursor, sort, frequency-unit, additional-line and label settings, forwarded to the view
        /// object's user-property interface.
        /// </summary>
        protected readonly UserPropModel m_UserPropModel;
        /// <summary>
        /// Read only in ActivateControl, which passes its Language to the view object's init
        /// interface.
        /// </summary>
        protected readonly InitPropModel m_InitPropModel;
        protected readonly DataModel m_DataModel;

        /// <summary>
        /// WinForms host for the ActiveX control. It is created in InitializeActiveX and placed
        /// inside pnlActiveX.
        /// </summary>
        protected System.Windows.Forms.AxHost m_ActiveX = null;
        /// <summary>
        /// COM view object taken from the host's GetOcx. Every Set, storage and data method goes
        /// through it, so they all rely on InitializeActiveX having run; both constructors make
        /// sure it has.
        /// </summary>
        protected SysaBex.IJalveno_TrackViewObject m_ViewObject = null;

        /// <summary>
        /// True from a completed ActivateControl until the next DeactivateControl. The four storage
        /// methods throw ApftvNotInitException while it is false.
        /// </summary>
        protected bool m_Activated = false;
        #endregion
        #region methods

        #region Refresh functions
        /// <summary>
        /// Pushes the current toolbar and font settings into the view object. Each setter opens and
        /// commits its own configuration adapter, so this makes five separate commits in the order
        /// shown.
        /// </summary>
        private void RefreshConfigurationView()
        {
            SetConfigurationModelToolbarVisible(m_ConfigurationModel.Toolbars.Visible);
            SetConfigurationModelButtonLargeImages(m_ConfigurationModel.Toolbars.ButtonLargeImages);
            SetConfigurationModelButtonTextStyle(m_ConfigurationModel.Toolbars.ButtonTextStyle);

            SetConfigurationModelDataValueFont(m_ConfigurationModel.Fonts.DataValueFont);
            SetConfigurationModelDataNameFont(m_ConfigurationModel.Fonts.DataNameFont);            
        }
        #endregion

        #region Events
        /// <summary>
        /// Wires each configuration change event to a handler that sends the new value through the
        /// same setter the refresh uses. There is no null check here, so it must only run once a
        /// configuration model has been supplied, as the model constructor does.
        /// </summary>
        private void SubscribeToConfigurationEvents()
        {
            m_ConfigurationModel.Toolbars.VisibleChanged += new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool>>(ConfigurationModel_ToolbarVisibleChanged);
            m_ConfigurationModel.Toolbars.ButtonLargeImagesChanged += new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool>>(ConfigurationModel_ButtonLargeImagesChanged);
            m_ConfigurationModel.Toolbars.ButtonTextStyleChanged += new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<ApftvoButtonTextStyle>>(ConfigurationModel_ButtonTextStyleChanged);

            m_ConfigurationModel.Fonts.DataNameFontChanged += new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Font>>(ConfigurationModel_DataNameFontChanged);
            m_ConfigurationModel.Fonts.DataValueFontChanged += new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Font>>(ConfigurationModel_DataValueFontChanged);
        }

        /// <summary>
        /// Removes exactly the five handlers added by SubscribeToConfigurationEvents. The early
        /// return lets Dispose run on controls built with the parameterless constructor, where no
        /// model was stored.
        /// </summary>
        private void UnsubscribeFromConfigurationEvents()
        {
            if (m_ConfigurationModel == null)
            {
                return;
            }                        

            m_ConfigurationModel.Toolbars.VisibleChanged -= ConfigurationModel_ToolbarVisibleChanged;
            m_ConfigurationModel.Toolbars.ButtonLargeImagesChanged -= ConfigurationModel_ButtonLargeImagesChanged;
            m_ConfigurationModel.Toolbars.ButtonTextStyleChanged -= ConfigurationModel_ButtonTextStyleChanged;

            m_ConfigurationModel.Fonts.DataNameFontChanged -= ConfigurationModel_DataNameFontChanged;
            m_ConfigurationModel.Fonts.DataValueFontChanged -= ConfigurationModel_DataValueFontChanged;
        }

        #region Toolbars
        /// <summary>
        /// Every toolbar and font setter follows one pattern: fetch a fresh configuration adapter
        /// from the view object, write one setting, then Commit it.
        /// </summary>
        private void SetConfigurationModelToolbarVisible(bool visible)
        {
            SysaBex.ITrackVO_Config configAdapter = m_ViewObject.Configuration();
            configAdapter.EnableToolbar(visible);
            configAdapter.Commit();
        }

        /// <summary>
        /// Change path for later edits: the handler ignores the sender and any old value and
        /// forwards only NewValue.
        /// </summary>
        private void ConfigurationModel_ToolbarVisibleChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool> e)
        {
            SetConfigurationModelToolbarVisible(e.NewValue);
        }

        /// <summary>
        /// The model's flag goes unchanged to SetImageSize, followed by its own Commit.
        /// </summary>
        private void SetConfigurationModelButtonLargeImages(bool largeImages)
        {
            SysaBex.ITrackVO_Config configAdapter = m_ViewObject.Configuration();
            configAdapter.SetImageSize(largeImages);
            configAdapter.Commit();
        }

        /// <summary>
        /// Forwards the new image-size flag through the same setter RefreshConfigurationView uses.
        /// </summary>
        private void ConfigurationModel_ButtonLargeImagesChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool> e)
        {
            SetConfigurationModelButtonLargeImages(e.NewValue);
        }

        /// <summary>
        /// ValueConverter maps the model enum to the view object's button text style, and the
        /// result is cast to uint because the adapter takes an unsigned value.
        /// </summary>
        private void SetConfigurationModelButtonTextStyle(ApftvoButtonTextStyle style)
        {
            SysaBex.ITrackVO_Config configAdapter = m_ViewObject.Configuration();
            configAdapter.SetBtnTextStyle((uint)ValueConverter.ApftvoButtonTextStyleTo_BTN_TEXT_STYLE(style));
            configAdapter.Commit();
        }

        /// <summary>
        /// Forwards the new text style; the conversion happens inside the setter, so the handler
        /// stays a one-line pass-through.
        /// </summary>
        private void ConfigurationModel_ButtonTextStyleChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<ApftvoButtonTextStyle> e)
        {
            SetConfigurationModelButtonTextStyle(e.NewValue);
        }
        #endregion

        #region Fonts
        /// <summary>
        /// Sends size, style flags and face name for the list value font. The style flags come from
        /// ValueConverter.
        /// </summary>
        private void SetConfigurationModelDataValueFont(Font font)
        {
            SysaBex.ITrackVO_Config configAdapter = m_ViewObject.Configuration();
            // (uint)font.Size truncates the float size, which is in the font's own unit. For
            // example, 8.25 is sent as 8, 11.9 as 11 and 0.5 as 0.
            configAdapter.SetListValueFont((uint)font.Size, (uint)ValueConverter.FontTotag_FONT_STYLE(font), font.Name);
            configAdapter.Commit();        
        }

        /// <summary>
        /// Forwards the new value font; a new Font object arrives as NewValue and only its size,
        /// style and name are read.
        /// </summary>
        private void ConfigurationModel_DataValueFontChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Font> e)
        {
            SetConfigurationModelDataValueFont(e.NewValue);
        }

        /// <summary>
        /// Same size truncation and style conversion as the value font, but the result goes through
        /// SetListDataFont.
        /// </summary>
        private void SetConfigurationModelDataNameFont(Font font)
        {
            SysaBex.ITrackVO_Config configAdapter = m_ViewObject.Configuration();
            configAdapter.SetListDataFont((uint)font.Size, (uint)ValueConverter.FontTotag_FONT_STYLE(font), font.Name);
            configAdapter.Commit();                    
        }

        /// <summary>
        /// Forwards the new data-name font to SetConfigurationModelDataNameFont.
        /// </summary>
        private void ConfigurationModel_DataNameFontChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Font> e)
        {
            SetConfigurationModelDataNameFont(e.NewValue);
        }
        #endregion
        #endregion

        /// <summary>
        /// Pushes all eight screen settings, then the same eight for the printer. Each setter
        /// commits on its own, so the view object receives sixteen separate commits.
        /// </summary>
        private void RefreshViewPropView()
        {
            #region Screen
            SetViewPropModelScreenAxisTextHeight(m_ViewPropModel.Screen.AxisProp.TextHeight);
            SetViewPropModelScreenAxisTextColor(m_ViewPropModel.Screen.AxisProp.TextColor);
            SetViewPropModelScreenAxisColor(m_ViewPropModel.Screen.AxisProp.Color);

            SetViewPropModelScreenLineTrackActiveColor(m_ViewPropModel.Screen.LineProp.TrackActiveColor);
            SetViewPropModelScreenLineTrackNonActiveColor(m_ViewPropModel.Screen.LineProp.TrackNonActiveColor);

            SetViewPropModelScreenPaneBackColor(m_ViewPropModel.Screen.PaneProp.BackColor);
            SetViewPropModelScreenPaneFrameColor(m_ViewPropModel.Screen.PaneProp.FrameColor);
            SetViewPropModelScreenPaneGridVisible(m_ViewPropModel.Screen.PaneProp.GridVisible);
            #endregion

            #region Printer
            SetViewPropModelPrinterAxisTextHeight(m_ViewPropModel.Printer.AxisProp.TextHeight);
            SetViewPropModelPrinterAxisTextColor(m_ViewPropModel.Printer.AxisProp.TextColor);
            SetViewPropModelPrinterAxisColor(m_ViewPropModel.Printer.AxisProp.Color);

            SetViewPropModelPrinterLineTrackActiveColor(m_ViewPropModel.Printer.LineProp.TrackActiveColor);
            SetViewPropModelPrinterLineTrackNonActiveColor(m_ViewPropModel.Printer.LineProp.TrackNonActiveColor);

            SetViewPropModelPrinterPaneBackColor(m_ViewPropModel.Printer.PaneProp.BackColor);
            SetViewPropModelPrinterPaneFrameColor(m_ViewPropModel.Printer.PaneProp.FrameColor);
            SetViewPropModelPrinterPaneGridVisible(m_ViewPropModel.Printer.PaneProp.GridVisible);
            #endregion
        }

        /// <summary>
        /// Subscribes the screen handlers before the printer handlers. Neither group checks
        /// m_ViewPropModel for null, so this needs a supplied model.
        /// </summary>
        private void SubscribeToViewPropEvents()
        {
            SubscribeToScreenPropEvents();
            SubscribeToPrinterPropEvents();
        }

        /// <summary>
        /// Each half returns early when m_ViewPropModel is null, so on a control without models
        /// this call does nothing.
        /// </summary>
        private void UnsubscribeFromViewPropEvents()
        {
            UnsubscribeFromScreenPropEvents();
            UnsubscribeFromPrinterPropEvents();
        }

        #region ScreenDevice        
        /// <summary>
        /// Registers eight handlers for the screen device: three axis, two line and three pane
        /// properties.
        /// </summary>
        private void SubscribeToScreenPropEvents()
        {
            m_ViewPropModel.Screen.AxisProp.ColorChanged += new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color>>(ViewPropModel_Screen_AxisColorChanged);
            m_ViewPropModel.Screen.AxisProp.TextColorChanged += new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color>>(ViewPropModel_Screen_AxisTextColorChanged);
            m_ViewPropModel.Screen.AxisProp.TextHeightChanged += new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<int>>(ViewPropModel_Screen_AxisTextHeightChanged);

            m_ViewPropModel.Screen.LineProp.TrackActiveColorChanged += new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color>>(ViewPropModel_Screen_LineTrackActiveColorChanged);
            m_ViewPropModel.Screen.LineProp.TrackNonActiveColorChanged += new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color>>(ViewPropModel_Screen_LineTrackNonActiveColorChanged);

            m_ViewPropModel.Screen.PaneProp.BackColorChanged += new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color>>(ViewPropModel_Screen_PaneBackColorChanged);
            m_ViewPropModel.Screen.PaneProp.FrameColorChanged += new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color>>(ViewPropModel_Screen_PaneFrameColorChanged);
            m_ViewPropModel.Screen.PaneProp.GridVisibleChanged += new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool>>(ViewPropModel_Screen_PaneGridVisibleChanged);            
        }        

        /// <summary>
        /// Mirrors SubscribeToScreenPropEvents handler for handler.
        /// </summary>
        private void UnsubscribeFromScreenPropEvents()
        {
            if (m_ViewPropModel == null)
            {
                return;
            }

            m_ViewPropModel.Screen.AxisProp.ColorChanged -= ViewPropModel_Screen_AxisColorChanged;
            m_ViewPropModel.Screen.AxisProp.TextColorChanged -= ViewPropModel_Screen_AxisTextColorChanged;
            m_ViewPropModel.Screen.AxisProp.TextHeightChanged -= ViewPropModel_Screen_AxisTextHeightChanged;

            m_ViewPropModel.Screen.LineProp.TrackActiveColorChanged -= ViewPropModel_Screen_LineTrackActiveColorChanged;
            m_ViewPropModel.Screen.LineProp.TrackNonActiveColorChanged -= ViewPropModel_Screen_LineTrackNonActiveColorChanged;

            m_ViewPropModel.Screen.PaneProp.BackColorChanged -= ViewPropModel_Screen_PaneBackColorChanged;
            m_ViewPropModel.Screen.PaneProp.FrameColorChanged -= ViewPropModel_Screen_PaneFrameColorChanged;
            m_ViewPropModel.Screen.PaneProp.GridVisibleChanged -= ViewPropModel_Screen_PaneGridVisibleChanged;
        }
    
        #region AxisProp
        /// <summary>
        /// Each screen setter walks ViewProp(), then Screen, then one sub-adapter, writes one
        /// property and commits on the top-level view-prop adapter rather than on the sub-adapter.
        /// </summary>
        private void SetViewPropModelScreenAxisTextHeight(int height)
        {
            SysaBex.ITrackVO_ViewProp viewPropAdapter = m_ViewObject.ViewProp();
            SysaBex.ITVO_DeviceViewProp deviceViewPropAdapter = viewPropAdapter.Screen;
            SysaBex.ITVO_AxisProp axisPropAdapter = deviceViewPropAdapter.AxisProp;
            // The height is passed as an int with no range check in this code.
            axisPropAdapter.TextHeight = height;            
            viewPropAdapter.Commit();
        }

        /// <summary>
        /// Forwards the new screen axis text height.
        /// </summary>
        private void ViewPropModel_Screen_AxisTextHeightChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<int> e)
        {
            SetViewPropModelScreenAxisTextHeight(e.NewValue);
        }

        private void SetViewPropModelScreenAxisTextColor(Color color)
        {
            SysaBex.ITrackVO_ViewProp viewPropAdapter = m_ViewObject.ViewProp();
            SysaBex.ITVO_DeviceViewProp deviceViewPropAdapter = viewPropAdapter.Screen;
            SysaBex.ITVO_AxisProp axisPropAdapter = deviceViewPropAdapter.AxisProp;
            // ColorTranslator.ToWin32 packs the color as 0x00BBGGRR and ignores alpha. For
            // example, Color.FromArgb(255, 0, 128) becomes 0x008000FF, and the uint cast keeps
            // that bit pattern.
            axisPropAdapter.TextColor = (uint)ColorTranslator.ToWin32(color);
            viewPropAdapter.Commit();        
        }

        /// <summary>
        /// Forwards the new screen axis text color; the COLORREF conversion happens in the setter.
        /// </summary>
        private void ViewPropModel_Screen_AxisTextColorChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelScreenAxisTextColor(e.NewValue);
        }

        private void SetViewPropModelScreenAxisColor(Color color)
        {
            SysaBex.ITrackVO_ViewProp viewPropAdapter = m_ViewObject.ViewProp();
            SysaBex.ITVO_DeviceViewProp deviceViewPropAdapter = viewPropAdapter.Screen;
            SysaBex.ITVO_AxisProp axisPropAdapter = deviceViewPropAdapter.AxisProp;
            // Same COLORREF conversion as the text color, written to the axis Color property.
            axisPropAdapter.Color = (uint)ColorTranslator.ToWin32(color);
            viewPropAdapter.Commit();
        }

        /// <summary>
        /// Forwards the new screen axis color.
        /// </summary>
        private void ViewPropModel_Screen_AxisColorChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelScreenAxisColor(e.NewValue);
        }
        #endregion

        #region LinesProp
        /// <summary>
        /// The model's active-track color is written to the line adapter's ActiveChartColor.
        /// </summary>
        private void SetViewPropModelScreenLineTrackActiveColor(Color color)
        {
            SysaBex.ITrackVO_ViewProp viewPropAdapter = m_ViewObject.ViewProp();
            SysaBex.ITVO_DeviceViewProp deviceViewPropAdapter = viewPropAdapter.Screen;
            SysaBex.ITVO_LineProp linePropAdapter = deviceViewPropAdapter.LineProp;
            linePropAdapter.ActiveChartColor = (uint)ColorTranslator.ToWin32(color);
            viewPropAdapter.Commit();
        }

        /// <summary>
        /// Forwards the new screen active-track color.
        /// </summary>
        private void ViewPropModel_Screen_LineTrackActiveColorChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelScreenLineTrackActiveColor(e.NewValue);
        }

        /// <summary>
        /// The model's non-active track color is written to the line adapter's ChartColor.
        /// </summary>
        private void SetViewPropModelScreenLineTrackNonActiveColor(Color color)
        {
            SysaBex.ITrackVO_ViewProp viewPropAdapter = m_ViewObject.ViewProp();
            SysaBex.ITVO_DeviceViewProp deviceViewPropAdapter = viewPropAdapter.Screen;
            SysaBex.ITVO_LineProp linePropAdapter = deviceViewPropAdapter.LineProp;
            linePropAdapter.ChartColor = (uint)ColorTranslator.ToWin32(color);
            viewPropAdapter.Commit();
        }

        /// <summary>
        /// Forwards the new screen non-active track color.
        /// </summary>
        private void ViewPropModel_Screen_LineTrackNonActiveColorChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelScreenLineTrackNonActiveColor(e.NewValue);
        }
        #endregion

        #region PaneProp
        /// <summary>
        /// Pane background color, converted with ToWin32 like the other colors before Commit.
        /// </summary>
        private void SetViewPropModelScreenPaneBackColor(Color color)
        {
            SysaBex.ITrackVO_ViewProp viewPropAdapter = m_ViewObject.ViewProp();
            SysaBex.ITVO_DeviceViewProp deviceViewPropAdapter = viewPropAdapter.Screen;
            SysaBex.ITVO_PaneProp panePropAdapter = deviceViewPropAdapter.PaneProp;
            panePropAdapter.BackColor = (uint)ColorTranslator.ToWin32(color);
            viewPropAdapter.Commit();
        }

        /// <summary>
        /// Forwards the new screen pane background color.
        /// </summary>
        private void ViewPropModel_Screen_PaneBackColorChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelScreenPaneBackColor(e.NewValue);
        }

        /// <summary>
        /// Pane frame color, converted the same way.
        /// </summary>
        private void SetViewPropModelScreenPaneFrameColor(Color color)
        {
            SysaBex.ITrackVO_ViewProp viewPropAdapter = m_ViewObject.ViewProp();
            SysaBex.ITVO_DeviceViewProp deviceViewPropAdapter = viewPropAdapter.Screen;
            SysaBex.ITVO_PaneProp panePropAdapter = deviceViewPropAdapter.PaneProp;
            panePropAdapter.FrameColor = (uint)ColorTranslator.ToWin32(color);
            viewPropAdapter.Commit();
        }

        private void ViewPropModel_Screen_PaneFrameColorChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelScreenPaneFrameColor(e.NewValue);
        }

        /// <summary>
        /// Grid visibility is a plain bool assigned to Grid, so it needs no conversion before
        /// Commit.
        /// </summary>
        private void SetViewPropModelScreenPaneGridVisible(bool visible)
        {
            SysaBex.ITrackVO_ViewProp viewPropAdapter = m_ViewObject.ViewProp();
            SysaBex.ITVO_DeviceViewProp deviceViewPropAdapter = viewPropAdapter.Screen;
            SysaBex.ITVO_PaneProp panePropAdapter = deviceViewPropAdapter.PaneProp;
            panePropAdapter.Grid = visible;
            viewPropAdapter.Commit();

        }

        /// <summary>
        /// Forwards the new screen grid flag.
        /// </summary>
        private void ViewPropModel_Screen_PaneGridVisibleChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool> e)
        {
            SetViewPropModelScreenPaneGridVisible(e.NewValue);
        }
        #endregion
        #endregion
        #region PrinterDevice        
        /// <summary>
        /// Registers the printer versions of the eight screen handlers. They are separate methods,
        /// so a screen change never touches the printer settings and the reverse.
        /// </summary>
        private void SubscribeToPrinterPropEvents()
        {
            m_ViewPropModel.Printer.AxisProp.ColorChanged +=new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color>>(ViewPropModel_Printer_AxisColorChanged);
            m_ViewPropModel.Printer.AxisProp.TextColorChanged +=new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color>>(ViewPropModel_Printer_AxisTextColorChanged);
            m_ViewPropModel.Printer.AxisProp.TextHeightChanged +=new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<int>>(ViewPropModel_Printer_AxisTextHeightChanged);

            m_ViewPropModel.Printer.LineProp.TrackActiveColorChanged +=new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color>>(ViewPropModel_Printer_LineTrackActiveColorChanged);
            m_ViewPropModel.Printer.LineProp.TrackNonActiveColorChanged +=new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color>>(ViewPropModel_Printer_LineTrackNonActiveColorChanged);
            
            m_ViewPropModel.Printer.PaneProp.BackColorChanged +=new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color>>(ViewPropModel_Printer_PaneBackColorChanged);
            m_ViewPropModel.Printer.PaneProp.FrameColorChanged +=new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color>>(ViewPropModel_Printer_PaneFrameColorChanged);
            m_ViewPropModel.Printer.PaneProp.GridVisibleChanged +=new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool>>(ViewPropModel_Printer_PaneGridVisibleChanged);
        }

        /// <summary>
        /// Mirrors SubscribeToPrinterPropEvents, with the same null guard as the screen version.
        /// </summary>
        private void UnsubscribeFromPrinterPropEvents()
        {
            if (m_ViewPropModel == null)
            {
                return;
            }

            m_ViewPropModel.Printer.AxisProp.ColorChanged -= ViewPropModel_Printer_AxisColorChanged;            
            m_ViewPropModel.Printer.AxisProp.TextColorChanged -= ViewPropModel_Printer_AxisTextColorChanged;            
            m_ViewPropModel.Printer.AxisProp.TextHeightChanged -= ViewPropModel_Printer_AxisTextHeightChanged;

            m_ViewPropModel.Printer.LineProp.TrackActiveColorChanged -= ViewPropModel_Printer_LineTrackActiveColorChanged;
            m_ViewPropModel.Printer.LineProp.TrackNonActiveColorChanged -= ViewPropModel_Printer_LineTrackNonActiveColorChanged;
            
            m_ViewPropModel.Printer.PaneProp.BackColorChanged -= ViewPropModel_Printer_PaneBackColorChanged;
            m_ViewPropModel.Printer.PaneProp.FrameColorChanged -= ViewPropModel_Printer_PaneFrameColorChanged;                        
            m_ViewPropModel.Printer.PaneProp.GridVisibleChanged -= ViewPropModel_Printer_PaneGridVisibleChanged;
        }

        #region AxisProp
        /// <summary>
        /// The printer setters match the screen setters, except that they go through
        /// viewPropAdapter.Printer instead of Screen.
        /// </summary>
        private void SetViewPropModelPrinterAxisTextHeight(int height)
        {
            SysaBex.ITrackVO_ViewProp viewPropAdapter = m_ViewObject.ViewProp();
            SysaBex.ITVO_DeviceViewProp deviceViewPropAdapter = viewPropAdapter.Printer;
            SysaBex.ITVO_AxisProp axisPropAdapter = deviceViewPropAdapter.AxisProp;
            axisPropAdapter.TextHeight = height;
            viewPropAdapter.Commit();
        }

        /// <summary>
        /// Forwards the new printer axis text height.
        /// </summary>
        private void ViewPropModel_Printer_AxisTextHeightChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<int> e)
        {
            SetViewPropModelPrinterAxisTextHeight(e.NewValue);
        }

        /// <summary>
        /// Printer axis text color, converted to 0x00BBGGRR with ToWin32.
        /// </summary>
        private void SetViewPropModelPrinterAxisTextColor(Color color)
        {
            SysaBex.ITrackVO_ViewProp viewPropAdapter = m_ViewObject.ViewProp();
            SysaBex.ITVO_DeviceViewProp deviceViewPropAdapter = viewPropAdapter.Printer;
            SysaBex.ITVO_AxisProp axisPropAdapter = deviceViewPropAdapter.AxisProp;
            axisPropAdapter.TextColor = (uint)ColorTranslator.ToWin32(color);
            viewPropAdapter.Commit();
        }

        private void ViewPropModel_Printer_AxisTextColorChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelPrinterAxisTextColor(e.NewValue);
        }

        /// <summary>
        /// Printer axis color, converted the same way.
        /// </summary>
        private void SetViewPropModelPrinterAxisColor(Color color)
        {
            SysaBex.ITrackVO_ViewProp viewPropAdapter = m_ViewObject.ViewProp();
            SysaBex.ITVO_DeviceViewProp deviceViewPropAdapter = viewPropAdapter.Printer;
            SysaBex.ITVO_AxisProp axisPropAdapter = deviceViewPropAdapter.AxisProp;
            axisPropAdapter.Color = (uint)ColorTranslator.ToWin32(color);
            viewPropAdapter.Commit();
        }

        private void ViewPropModel_Printer_AxisColorChanged(object sender,Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelPrinterAxisColor(e.NewValue);
        }
        #endregion

        #region LinesProp
        /// <summary>
        /// Same mapping as the screen version: the active track color goes to ActiveChartColor.
        /// </summary>
        private void SetViewPropModelPrinterLineTrackActiveColor(Color color)
        {
            SysaBex.ITrackVO_ViewProp viewPropAdapter = m_ViewObject.ViewProp();
            SysaBex.ITVO_DeviceViewProp deviceViewPropAdapter = viewPropAdapter.Printer;
            SysaBex.ITVO_LineProp linePropAdapter = deviceViewPropAdapter.LineProp;
            linePropAdapter.ActiveChartColor = (uint)ColorTranslator.ToWin32(color);
            viewPropAdapter.Commit();

        }

        private void ViewPropModel_Printer_LineTrackActiveColorChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelPrinterLineTrackActiveColor(e.NewValue);
        }

        /// <summary>
        /// The printer non-active track color goes to ChartColor.
        /// </summary>
        private void SetViewPropModelPrinterLineTrackNonActiveColor(Color color)
        {
            SysaBex.ITrackVO_ViewProp viewPropAdapter = m_ViewObject.ViewProp();
            SysaBex.ITVO_DeviceViewProp deviceViewPropAdapter = viewPropAdapter.Printer;
            SysaBex.ITVO_LineProp linePropAdapter = deviceViewPropAdapter.LineProp;
            linePropAdapter.ChartColor = (uint)ColorTranslator.ToWin32(color);
            viewPropAdapter.Commit();
        }

        private void ViewPropModel_Printer_LineTrackNonActiveColorChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelPrinterLineTrackNonActiveColor(e.NewValue);
        }
        #endregion

        #region PaneProp
        /// <summary>
        /// Printer pane background, converted with ToWin32 and committed.
        /// </summary>
        private void SetViewPropModelPrinterPaneBackColor(Color color)
        {
            SysaBex.ITrackVO_ViewProp viewPropAdapter = m_ViewObject.ViewProp();
            SysaBex.ITVO_DeviceViewProp deviceViewPropAdapter = viewPropAdapter.Printer;
            SysaBex.ITVO_PaneProp panePropAdapter = deviceViewPropAdapter.PaneProp;
            panePropAdapter.BackColor = (uint)ColorTranslator.ToWin32(color);
            viewPropAdapter.Commit();
        }

        private void ViewPropModel_Printer_PaneBackColorChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelPrinterPaneBackColor(e.NewValue);
        }

        /// <summary>
        /// Printer pane frame color, converted the same way.
        /// </summary>
        private void SetViewPropModelPrinterPaneFrameColor(Color color)
        {
            SysaBex.ITrackVO_ViewProp viewPropAdapter = m_ViewObject.ViewProp();
            SysaBex.ITVO_DeviceViewProp deviceViewPropAdapter = viewPropAdapter.Printer;
            SysaBex.ITVO_PaneProp panePropAdapter = deviceViewPropAdapter.PaneProp;
            panePropAdapter.FrameColor = (uint)ColorTranslator.ToWin32(color);
            viewPropAdapter.Commit();
        }

        private void ViewPropModel_Printer_PaneFrameColorChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<Color> e)
        {
            SetViewPropModelPrinterPaneFrameColor(e.NewValue);
        }

        /// <summary>
        /// Printer grid flag, assigned directly and committed like the other view-prop setters.
        /// </summary>
        private void SetViewPropModelPrinterPaneGridVisible(bool visible)
        {
            SysaBex.ITrackVO_ViewProp viewPropAdapter = m_ViewObject.ViewProp();
            SysaBex.ITVO_DeviceViewProp deviceViewPropAdapter = viewPropAdapter.Printer;
            SysaBex.ITVO_PaneProp panePropAdapter = deviceViewPropAdapter.PaneProp;
            panePropAdapter.Grid = visible;
            viewPropAdapter.Commit();

        }

        private void ViewPropModel_Printer_PaneGridVisibleChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool> e)
        {
            SetViewPropModelPrinterPaneGridVisible(e.NewValue);
        }
        #endregion
        #endregion
        #endregion

        #region InitializeComponents

        /// <summary>
        /// Designer layout: one panel that fills the 627 by 376 control. InitializeActiveX later
        /// puts the ActiveX host into it.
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
            this.pnlActiveX.Size = new System.Drawing.Size(627, 376);
            this.pnlActiveX.TabIndex = 0;
            // 
            // ApftvoTrackView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlActiveX);
            this.Name = "ApftvoTrackView";
            this.Size = new System.Drawing.Size(627, 376);
            this.ResumeLayout(false);

        }

        # endregion

        /// <summary>
        /// Pushes all user settings. Unlike the configuration and view-prop setters, none of the
        /// user-prop setters calls Commit after writing.
        /// </summary>
        private void RefreshUserPropView()
        {
            SetUserPropModelFixedCursor(m_UserPropModel.FixedCursor);

            SetUserPropModelTrackSortType(m_UserPropModel.TrackSortType);
            SetUserPropModelTrackFrequency(m_UserPropModel.TrackFrequencyUnit);

            SetUserPropModelLevelLinesVisible(m_UserPropModel.AdditionalLinesShowing.LevelLinesVisible);
            SetUserPropModelTrackAutoLabelsVisible(m_UserPropModel.AdditionalLinesShowing.TrackAutoLabelsVisible);
            SetUserPropModelTrackDifferentialVectorVisible(m_UserPropModel.AdditionalLinesShowing.TrackDifferentialVectorVisible);
            SetUserPropModelTrackDispersionCircleVisible(m_UserPropModel.AdditionalLinesShowing.TrackDispersionCircleVisible);
            SetUserPropModelTrackBaseVectorVisible(m_UserPropModel.AdditionalLinesShowing.TrackBaseVectorVisible);

            // Argument and value visibility are sent together because the setter folds them into a
            // single label-composition value.
            SetUserPropModelLabelsArgumentValueVisible(m_UserPropModel.LabelsProp.ArgumentVisible,m_UserPropModel.LabelsProp.ValueVisible);
            SetUserPropModelLabelsDirection(m_UserPropModel.LabelsProp.Direction);
        }

        /// <summary>
        /// Wires eleven user-prop events. The argument-visible and value-visible label events both
        /// end in the single composition setter.
        /// </summary>
        private void SubscribeToUserPropEvents()
        {
            m_UserPropModel.FixedCursorChanged += new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool>>(UserPropModel_FixedCursorChanged);

            m_UserPropModel.TrackFrequencyUnitChanged += new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<ApftvoFrequencyUnits>>(UserPropModel_TrackFrequencyUnitChanged);
            m_UserPropModel.TrackSortTypeChanged += new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool>>(UserPropModel_TrackSortTypeChanged);

            m_UserPropModel.AdditionalLinesShowing.LevelLinesVisibleChanged += new EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool>>(UserPropModel_LevelLinesVisibleChanged);
            m_UserPropModel.AdditionalLinesShowing.TrackBaseVectorVisibleChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_TrackBaseVectorVisibleChanged);
            m_UserPropModel.AdditionalLinesShowing.TrackDispersionCircleVisibleChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_TrackDispersionCircleVisibleChanged);
            m_UserPropModel.AdditionalLinesShowing.TrackDifferentialVectorVisibleChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_TrackDifferentialVectorVisibleChanged);
            m_UserPropModel.AdditionalLinesShowing.TrackAutoLabelsVisibleChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_TrackAutoLabelsVisibleChanged);

            m_UserPropModel.LabelsProp.DirectionChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_LabelsDirectionChanged);
            m_UserPropModel.LabelsProp.ValueVisibleChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_LabelsValueVisibleChanged);
            m_UserPropModel.LabelsProp.ArgumentVisibleChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_LabelsArgumentVisibleChanged);
        }

        /// <summary>
        /// Removes the same eleven handlers, and returns at once when no user model was stored.
        /// </summary>
        private void UnsubscribeFromUserPropEvents()
        {
            if (m_UserPropModel == null)
            {
                return;
            }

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

        #region Cursor
        /// <summary>
        /// Sets the cursor's Fixed flag through the cursor sub-adapter returned by
        /// UserProp().Cursor().
        /// </summary>
        private void SetUserPropModelFixedCursor(bool fixedCursor)
        {
            SysaBex.ITrackVO_UserProp userPropAdapter = m_ViewObject.UserProp();
            SysaBex.ITVO_Prop_Cursor cursorPropAdapter = userPropAdapter.Cursor();
            cursorPropAdapter.Fixed = fixedCursor;
            //no commit 
        }

        /// <summary>
        /// Forwards the new fixed-cursor flag.
        /// </summary>
        private void UserPropModel_FixedCursorChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool> e)
        {
            SetUserPropModelFixedCursor(e.NewValue);
        }
        #endregion

        #region Track

        /// <summary>
        /// Calls Sort with the flag instead of assigning a property; the model's bool is passed as
        /// the ascending argument.
        /// </summary>
        private void SetUserPropModelTrackSortType(bool ascending)
        {
            SysaBex.ITrackVO_UserProp userPropAdapter = m_ViewObject.UserProp();
            userPropAdapter.Sort(ascending);
        }

        /// <summary>
        /// Forwards the new sort flag, so each change calls Sort again on the view object.
        /// </summary>
        private void UserPropModel_TrackSortTypeChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool> e)
        {
            SetUserPropModelTrackSortType(e.NewValue);
        }

        /// <summary>
        /// ValueConverter turns the model's unit enum into the view object's unit type before the
        /// assignment.
        /// </summary>
        private void SetUserPropModelTrackFrequency(ApftvoFrequencyUnits unit)
        {
            SysaBex.ITrackVO_UserProp userPropAdapter = m_ViewObject.UserProp();
            userPropAdapter.FrequencyUnit = ValueConverter.ApftvoFrequencyUnitsToEN_UNIT_TYPES_tag(unit);
        }

        /// <summary>
        /// Forwards the new frequency unit.
        /// </summary>
        private void UserPropModel_TrackFrequencyUnitChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<ApftvoFrequencyUnits> e)
        {
            SetUserPropModelTrackFrequency(e.NewValue);
        }
        #endregion 

        #region AdditionalLines
        /// <summary>
        /// Each additional-line setter fetches the adding-lines sub-adapter and calls one Enable
        /// method. The model's LevelLinesVisible maps to EnableReferenceLevels.
        /// </summary>
        private void SetUserPropModelLevelLinesVisible(bool visible)
        {
            SysaBex.ITrackVO_UserProp userPropAdapter = m_ViewObject.UserProp();
            SysaBex.ITVO_Prop_AddingLines propAddingAdapter = userPropAdapter.AddingLines();
            propAddingAdapter.EnableReferenceLevels(visible);
        }

        /// <summary>
        /// Forwards the new level-lines flag.
        /// </summary>
        private void UserPropModel_LevelLinesVisibleChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool> e)
        {
            SetUserPropModelLevelLinesVisible(e.NewValue);
        }

        /// <summary>
        /// Auto-label visibility maps to EnableAutoLabels.
        /// </summary>
        private void SetUserPropModelTrackAutoLabelsVisible(bool visible)
        {
            SysaBex.ITrackVO_UserProp userPropAdapter = m_ViewObject.UserProp();
            SysaBex.ITVO_Prop_AddingLines propAddingAdapter = userPropAdapter.AddingLines();
            propAddingAdapter.EnableAutoLabels(visible);
        }

        private void UserPropModel_TrackAutoLabelsVisibleChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool> e)
        {
            SetUserPropModelTrackAutoLabelsVisible(e.NewValue);
        }

        /// <summary>
        /// Differential-vector visibility maps to EnableDifferentialVector.
        /// </summary>
        private void SetUserPropModelTrackDifferentialVectorVisible(bool visible)
        {
            SysaBex.ITrackVO_UserProp userPropAdapter = m_ViewObject.UserProp();
            SysaBex.ITVO_Prop_AddingLines propAddingAdapter = userPropAdapter.AddingLines();
            propAddingAdapter.EnableDifferentialVector(visible);
        }

        private void UserPropModel_TrackDifferentialVectorVisibleChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool> e)
        {
            SetUserPropModelTrackDifferentialVectorVisible(e.NewValue);
        }

        /// <summary>
        /// Dispersion-circle visibility maps to EnableDispersionCircle.
        /// </summary>
        private void SetUserPropModelTrackDispersionCircleVisible(bool visible)
        {
            SysaBex.ITrackVO_UserProp userPropAdapter = m_ViewObject.UserProp();
            SysaBex.ITVO_Prop_AddingLines propAddingAdapter = userPropAdapter.AddingLines();
            propAddingAdapter.EnableDispersionCircle(visible);
        }

        private void UserPropModel_TrackDispersionCircleVisibleChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool> e)
        {
            SetUserPropModelTrackDispersionCircleVisible(e.NewValue);
        }

        /// <summary>
        /// Base-vector visibility maps to EnableBaseVector.
        /// </summary>
        private void SetUserPropModelTrackBaseVectorVisible(bool visible)
        {
            SysaBex.ITrackVO_UserProp userPropAdapter = m_ViewObject.UserProp();
            SysaBex.ITVO_Prop_AddingLines propAddingAdapter = userPropAdapter.AddingLines();
            propAddingAdapter.EnableBaseVector(visible);
        }

        private void UserPropModel_TrackBaseVectorVisibleChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool> e)
        {
            SetUserPropModelTrackBaseVectorVisible(e.NewValue);
        }        
        #endregion // AdditionalLines

        #region LabelsProp
        /// <summary>
        /// ValueConverter folds the two visibility flags into one label-composition value, cast to
        /// int for the adapter. Changing either flag rewrites the whole composition.
        /// </summary>
        private void SetUserPropModelLabelsArgumentValueVisible(bool visibleArgument, bool visibleValue)
        {
            SysaBex.ITrackVO_UserProp userPropAdapter = m_ViewObject.UserProp();
            SysaBex.ITVO_Prop_Labels propLabelsAdapter = userPropAdapter.Labels();
            propLabelsAdapter.Composition = (int)ValueConverter.LabelArgumentValueVisibilityTo_LABEL_COMPOSITION(visibleArgument, visibleValue);
        }

        private void UserPropModel_LabelsArgumentVisibleChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool> e)
        {
            // Pairs the new argument flag with the model's current value flag, so the unchanged
            // half of the composition is sent again as the model holds it.
            SetUserPropModelLabelsArgumentValueVisible(e.NewValue, m_UserPropModel.LabelsProp.ValueVisible);
        }

        private void UserPropModel_LabelsValueVisibleChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool> e)
        {
            // Mirror of the argument handler: the new value flag plus the model's current argument
            // flag.
            SetUserPropModelLabelsArgumentValueVisible(m_UserPropModel.LabelsProp.ArgumentVisible, e.NewValue);
        }

        /// <summary>
        /// The view object's Direction is the inverse of the model's flag: horizontal true sends
        /// false, and horizontal false sends true.
        /// </summary>
        private void SetUserPropModelLabelsDirection(bool horizontal)
        {
            SysaBex.ITrackVO_UserProp userPropAdapter = m_ViewObject.UserProp();
            SysaBex.ITVO_Prop_Labels propLabelsAdapter = userPropAdapter.Labels();
            propLabelsAdapter.Direction = !horizontal;
        }

        private void UserPropModel_LabelsDirectionChanged(object sender, Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool> e)
        {
            // Forwards the new horizontal flag; the setter does the inversion.
            SetUserPropModelLabelsDirection(e.NewValue);
        }
        #endregion
        
        #region constructor
        /// <summary>
        /// Builds only the panel and the ActiveX. No models are stored, refreshed or subscribed, so
        /// all model fields stay null.
        /// </summary>
        public ApftvoTrackView()
        {
            InitializeView();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the view object exists before RefreshView
        /// writes to it.
        /// </summary>
        public ApftvoTrackView(InitPropModel initPropModel,
            ConfigurationModel configurationModel,
            ViewPropModel viewPropModel,
            UserPropModel userPropModel,
            DataModel dataModel)
            : this()
        {
            m_InitPropModel = initPropModel;
            m_ConfigurationModel = configurationModel;
            m_ViewPropModel = viewPropModel;
            m_UserPropModel = userPropModel;
            m_DataModel = dataModel;

            // Current values are pushed first, and only then are change handlers attached. A null
            // configuration, user or view model makes RefreshView throw NullReferenceException
            // here. All of this happens before any ActivateControl call.
            RefreshView();
            SubscribeToEvents();
        }      
        #endregion
       
        #region functions
        /// <summary>
        /// Order matters: InitializeComponent creates pnlActiveX, which InitializeActiveX then
        /// fills.
        /// </summary>
        private void InitializeView()
        {            
            InitializeComponent();
            InitializeActiveX();
        }

        /// <summary>
        /// Creates the ActiveX host and docks it into pnlActiveX, with layout suspended and a
        /// BeginInit/EndInit pair around the setup, then fetches the underlying COM object.
        /// </summary>
        private void InitializeActiveX()
        {
            // m_ViewObject is cleared first, so it cannot keep pointing at an earlier object if a
            // later step throws.
            m_ActiveX = null;
            m_ViewObject = null;
            this.pnlActiveX.SuspendLayout();
                        
            m_ActiveX = new AxSysaBex.AxQUAVADORWrapper();
            ((System.ComponentModel.ISupportInitialize)(m_ActiveX)).BeginInit();

            m_ActiveX.Dock = System.Windows.Forms.DockStyle.Fill;
            m_ActiveX.TabIndex = 0;
            this.pnlActiveX.Controls.Add(m_ActiveX);
            ((System.ComponentModel.ISupportInitialize)(m_ActiveX)).EndInit();

            this.pnlActiveX.ResumeLayout(true);
            this.pnlActiveX.PerformLayout();           
            
            // GetOcx is called only after the host has been added to the panel and its EndInit has
            // run. The cast throws InvalidCastException if the returned object does not support
            // the view interface.
            m_ViewObject = (SysaBex.IJalveno_TrackViewObject)m_ActiveX.GetOcx();
        }

        /// <summary>
        /// Model handlers are removed only on explicit disposal, so the models stop holding
        /// delegates that point at this control. The ActiveX host lives inside pnlActiveX, which
        /// the base Control disposal handles as a child control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                UnsubscribeFromEvents();
            }           
            base.Dispose(disposing);
        }

        /// <summary>
        /// Casts the work-mode enum to uint and passes it to the init interface's setMode. It does
        /// not check m_Activated.
        /// </summary>
        protected void SetWorkMode(SysaBex._WORK_MODE mode)
        {
            SysaBex.ITrackVO_Init Init = m_ViewObject.Init();
            Init.setMode((uint)mode);            
        }

        /// <summary>
        /// Order: configuration first, then user properties, then view properties.
        /// </summary>
        private void RefreshView()
        {
            RefreshConfigurationView();
            RefreshUserPropView();
            RefreshViewPropView();
        }

        /// <summary>
        /// Subscribes configuration, view-prop and user-prop handlers in that order. Each group
        /// touches only its own model.
        /// </summary>
        private void SubscribeToEvents()
        {
            SubscribeToConfigurationEvents();
            SubscribeToViewPropEvents();
            SubscribeToUserPropEvents();
        }

        /// <summary>
        /// Each unsubscribe method checks its own model for null, so this also runs for controls
        /// built without models.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            UnsubscribeFromConfigurationEvents();
            UnsubscribeFromViewPropEvents();
            UnsubscribeFromUserPropEvents();            
        }        
        #endregion
        #endregion members

        #region IApftvo_View Members
        #region properties
        /// <summary>
        /// Returns a fixed value here; it is virtual so a subclass can report another view kind.
        /// </summary>
        public virtual ApftvoView ViewType
        {
            get
            {
                return ApftvoView.ParameterDependenceFromTimeView;
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Calls DeactivateControl first, so activating an active control shuts the view object
        /// down before setting it up again. It then sets the language, hands the two storage
        /// properties (null unless overridden) to InitStorage, enables only the toolbar and graph
        /// panels, turns off drag-and-drop add and delete, and commits. m_Activated is set last, so
        /// if any step throws, the control stays marked inactive.
        /// </summary>
        public virtual void ActivateControl()
        {
            DeactivateControl();
            SysaBex.ITrackVO_Init View = m_ViewObject.Init();
            View.setLanguage(m_InitPropModel.Language);
            SysaBex.ITrackVO_Storage Storage = m_ViewObject.Storage();
            Storage.InitStorage(UserPropStorage, ViewPropStorage);
            SysaBex.ITrackVO_Config Config = m_ViewObject.Configuration();
            // The two panel flags are OR-ed into one mask and cast to uint for EnablePanels.
            Config.EnablePanels((uint)(SysaBex.tagTVO_VIEW_PANEL.VP_TOOLBAR_PANEL | SysaBex.tagTVO_VIEW_PANEL.VP_GRAPH_PANEL));
            Config.EnableDragDropAdd(false);
            Config.EnableDragDropDelete(false);
            Config.Commit();            

            m_Activated = true;
        }

        /// <summary>
        /// Writes the view object's user properties into the given storage. The tools IStorage is
        /// cast to the view object's IStorage type, and the cast throws InvalidCastException if the
        /// object does not implement it.
        /// </summary>
        public void SaveUserProp(Zenledor.ApfTrendView.Tools.UnsafeNativeMethods.IStorage storage)
        {
            if (!m_Activated)
            { 
                throw new ApftvNotInitException();
            }
            SysaBex.ITrackVO_Storage Storage = m_ViewObject.Storage();
            Storage.SaveUserProp((SysaBex.IStorage)storage);
        }

        /// <summary>
        /// Reads user properties back from the storage, with the same activation check and cast as
        /// SaveUserProp.
        /// </summary>
        public void LoadUserProp(Zenledor.ApfTrendView.Tools.UnsafeNativeMethods.IStorage storage)
        {
            if (!m_Activated)
            { 
                throw new ApftvNotInitException();
            }
            SysaBex.ITrackVO_Storage Storage = m_ViewObject.Storage();
            Storage.LoadUserProp((SysaBex.IStorage)storage);
        }

        /// <summary>
        /// Writes view properties to the storage; it fails the same way as SaveUserProp when the
        /// control is inactive.
        /// </summary>
        public void SaveViewProp(Zenledor.ApfTrendView.Tools.UnsafeNativeMethods.IStorage storage)
        {
            if (!m_Activated)
            {
                throw new ApftvNotInitException();
            }
            SysaBex.ITrackVO_Storage Storage = m_ViewObject.Storage();
            Storage.SaveViewProp((SysaBex.IStorage)storage);
        }

        /// <summary>
        /// Reads view properties from the storage, guarded by the same activation check.
        /// </summary>
        public void LoadViewProp(Zenledor.ApfTrendView.Tools.UnsafeNativeMethods.IStorage storage)
        {
            if (!m_Activated)
            {
                throw new ApftvNotInitException();
            }
            SysaBex.ITrackVO_Storage Storage = m_ViewObject.Storage();
            Storage.LoadViewProp((SysaBex.IStorage)storage);
        }

        /// <summary>
        /// Has no effect unless the control is active, so ShutDown runs at most once per
        /// activation, and calling this before any activation does nothing.
        /// </summary>
        public virtual void DeactivateControl()
        {
            if (m_Activated)
            {
                //Closing the connection to the ApfView from within the Shutdown
                m_ViewObject.ShutDown();
                m_Activated = false;
            }
        }

        /// <summary>
        /// Storage handed to InitStorage during activation. This class returns null; a subclass can
        /// override it to supply one.
        /// </summary>
        protected virtual SysaBex.IStorage UserPropStorage
        {
            get 
            {
                return null;
            }
        }

        /// <summary>
        /// View-property storage for InitStorage; null here and overridable the same way.
        /// </summary>
        protected virtual SysaBex.IStorage ViewPropStorage
        {
            get 
            {
                return null;
            }
        }
        #endregion

        #region Data

        
        /// <summary>
        /// Clears the current data and loads the given ParamProp and TrackData.
        /// </summary>        
        /// <param name="paramProp"></param>
        /// <param name="trackData"></param>
        protected void LoadData(VO_DomainObjects.IAstdDict_ParamProp paramProp, VO_DomainObjects.IAstdDict_TrackData trackData)
        {
            // ClearData runs before the null checks, so a call with a null argument leaves the
            // view empty rather than unchanged.
            ClearData();

            if (paramProp == null)
            {
                return;
            }

            if (trackData == null)
            {
                return;
            }

            SysaBex.ITrackVO_Data TrackViewData = m_ViewObject.Data();

            // UnknownWrapper(null) makes the interop marshaler pass a null IUnknown as the
            // custom-property argument.
            TrackViewData.DefineParameter((SysaBex.IJalvenoDict_ParamProp)paramProp, new UnknownWrapper(null));
            // One track is added, and the following single Commit applies the parameter and the
            // track together.
            TrackViewData.Add(trackData);
            TrackViewData.Commit();
        }

        /// <summary>
        /// Clears the current data and loads the given ParamProp and TrackData.
        /// </summary>     
        /// <param name="paramProp"></param>
        /// <param name="paramCustomProp"></param>
        /// <param name="trackDatas"></param>
        protected void LoadData(VO_DomainObjects.IAstdDict_ParamProp paramProp, object paramCustomProp, VO_DomainObjects.IAstdDict_TrackData[] trackDatas)
        {
            // Same clear-first rule as the single-track overload; here a null custom property also
            // stops the load after the clear.
            ClearData();

            if (paramProp == null)
            {
                return;
            }

            if (paramCustomProp == null)
            {
                return;
            }

            if (trackDatas == null)
            {
                return;
            }

            SysaBex.ITrackVO_Data TrackViewData = m_ViewObject.Data();

            // The custom-property object is passed through as is, with no wrapper.
            TrackViewData.DefineParameter((SysaBex.IJalvenoDict_ParamProp)paramProp, paramCustomProp);
            // Every track is added before one Commit. An empty array defines the parameter and
            // commits with no tracks.
            foreach (VO_DomainObjects.IAstdDict_TrackData trackData in trackDatas)
            {
                TrackViewData.Add(trackData);
            }
            TrackViewData.Commit();
        }
        #endregion

       /// <summary>
       /// clears all data and displays the empty view
       /// if data was present previously
       /// </summary>
        protected void ClearData()
        {
            // When Count is zero, RemoveAll and Commit are skipped, so clearing an already empty
            // view sends nothing to the view object.
            SysaBex.ITrackVO_Data TrackViewData = m_ViewObject.Data();
            if (TrackViewData.Count == 0)
            {
                // no need to clear the data if there were no data
                return;
            }            
            TrackViewData.RemoveAll();
            TrackViewData.Commit();            
        }
        #endregion
    }
}
