using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using ASTD_TrendsView;
using Zenledor.DeviceTrendView.Model;
using Zenledor.ApfTrendView.Tools;

namespace Zenledor.DeviceTrendView.View
{
	using Zenledor.DeviceTrendView.Tools; // inside: this library's own Tools come before ApfTrendView's
	/// <summary> 
	/// Implementation of trend view of parameter dependence from time.
	/// </summary>	
	internal partial class DtvoTrendView : UserControl, IDtvo_View
	{
		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public DtvoTrendView()
		{
			// The ActiveX host must exist before the model constructor runs, because RefreshView
			// immediately casts m_ViewObject to OCX interfaces.
			InitializeView();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="initPropModel">Model with device initialization properties.</param>
		/// <param name="configurationModel">Model with configuration properties.</param>
		/// <param name="viewPropModel">Model with object representation properties.</param>
		/// <param name="userPropModel">Model with trend user properties.</param>
		/// <param name="dataModel">Model with time-dependent parameter.</param>
		public DtvoTrendView(
			DtvoInitPropModel initPropModel,
			DtvoConfigurationModel configurationModel,
			DtvoViewPropModel viewPropModel,
			DtvoUserPropModel userPropModel,
			DtvoDataModel dataModel
			)
			: this()
		{
			// Debug.Assert is compiled only into debug builds. In a release build a null model
			// passes through here and fails later, on first use in RefreshView.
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

			// The OCX is first brought fully in line with the current model values, and only then
			// are change events attached. Changes made after this point are forwarded one at a
			// time by the handlers.
			RefreshView();
			// Handlers are attached to the model objects. Dispose detaches them, so a model that
			// outlives this control does not keep calling into a disposed OCX.
			SubscribeToEvents();
		}

		/// <summary>
		/// Initializes all controls.
		/// </summary>
		private void InitializeView()
		{
			// The designer controls must be built first, because InitializeActiveX adds the
			// ActiveX host into pnlActiveX.
			InitializeComponent();
			// m_ViewObject is assigned only here. Every setter in this class depends on it being
			// non-null.
			InitializeActiveX();
		}
		#endregion

		#region Fields
		/// <summary>
		/// Internal object of trend view control.
		/// </summary>
		protected AxHost m_ActiveX;

		/// <summary>
		/// OCX object obtained as resulting object of<see cref="AxHost"/> class.
		/// </summary>
		protected ITrendsViewX m_ViewObject;

		/// <summary>
		/// Indicates whether or not trend view object is ready for interaction with its OCX wrapper.<para/>
		/// True if it is, otherwise false.
		/// </summary>
		protected bool m_Activated;

		/// <summary>
		/// Model with configuration properties.
		/// </summary>
		protected readonly DtvoConfigurationModel m_ConfigurationModel;

		/// <summary>
		/// Model with trend user properties.
		/// </summary>
		protected readonly DtvoUserPropModel m_UserPropModel;

		/// <summary>
		/// Model with device initialization properties.
		/// </summary>
		protected readonly DtvoInitPropModel m_InitPropModel;

		/// <summary>
		/// Model with time-dependent parameter and related properties.
		/// </summary>
		protected readonly DtvoDataModel m_DataModel;

		/// <summary>
		/// Model with object representation properties.
		/// </summary>
		protected readonly DtvoViewPropModel m_ViewPropModel;
		#endregion

		#region Methods (configuration)
		/// <summary>
		/// Updates trend view with the values from the configuration model.
		/// </summary>
		private void RefreshConfigurationView()
		{
			// list
			SetConfigurationModelShowCheckBoxes(m_ConfigurationModel.ShowCheckBoxes);
			// Each setter sends one value to the OCX, so the order within this list has no
			// dependency except where a setter reads another model value.
			SetConfigurationModelListBottom(m_ConfigurationModel.ListBottom);
			SetConfigurationModelListMinWidth(m_ConfigurationModel.ListMinWidth);
			SetConfigurationModelListMinHeight(m_ConfigurationModel.ListMinHeight);

			// data
			SetConfigurationModelTrendDataLength(m_ConfigurationModel.TrendDataLength);
			SetConfigurationModelTrendAllowSetLimits(m_ConfigurationModel.TrendAllowSetLimits);

			// toolbars
			SetConfigurationModelToolbarVisible(m_ConfigurationModel.Toolbars.Visible);
			SetConfigurationModelButtonLargeImages(m_ConfigurationModel.Toolbars.ButtonLargeImages);
			SetConfigurationModelButtonTextStyle(m_ConfigurationModel.Toolbars.ButtonTextStyle);

			// fonts
			SetConfigurationModelTrendUnitFontChanged(m_ConfigurationModel.Fonts.TrendUnitFont);
			// The arg zone font setter also sends the current arg zone text color, because the OCX
			// takes font and color in a single call.
			SetConfigurationModelTrendArgZoneFont(m_ConfigurationModel.Fonts.TrendArgZoneFont);
			SetConfigurationModelDataValueFont(m_ConfigurationModel.Fonts.DataValueFont);
			SetConfigurationModelDataNameFont(m_ConfigurationModel.Fonts.DataNameFont);

			// arg zone properties
			SetConfigurationModelTrendArgZoneVisible(m_ConfigurationModel.TrendArgZoneProp.Visible);
			SetConfigurationModelTrendArgZoneTimeFormat(m_ConfigurationModel.TrendArgZoneProp.TimeFormat);
			// The text color setter resends the current arg zone font along with the new color.
			SetConfigurationModelTrendArgZoneTextColor(m_ConfigurationModel.TrendArgZoneProp.TextColor);
			SetConfigurationModelTrendArgZoneMSecVisible(m_ConfigurationModel.TrendArgZoneProp.MSecVisible);
			SetConfigurationModelTrendArgZoneDateFormat(m_ConfigurationModel.TrendArgZoneProp.DateFormat);
			// The arg zone BackColor is not pushed during refresh. It reaches the OCX only through
			// its change event.
			SetConfigurationModelTrendArgZoneBackColorTransparent(m_ConfigurationModel.TrendArgZoneProp.BackColorTransparent);
		}

		/// <summary>
		/// Subscribes to the configuration model events.
		/// </summary>
		private void SubscribeToConfigurationEvents()
		{
			// Every handler added here must have a matching removal in
			// UnsubscribeFromConfigurationEvents. Otherwise the model keeps this control reachable
			// after Dispose.
			m_ConfigurationModel.ListMinHeightChanged +=
				new EventHandler<ValueChangedEventArgs<int>>(ConfigurationModel_ListMinHeightChanged);
			m_ConfigurationModel.ListMinWidthChanged +=
				new EventHandler<ValueChangedEventArgs<int>>(ConfigurationModel_ListMinWidthChanged);
			m_ConfigurationModel.ListBottomChanged +=
				new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_ListBottomChanged);
			m_ConfigurationModel.ShowCheckBoxesChanged +=
				new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_ShowCheckBoxesChanged);

			m_ConfigurationModel.TrendDataLengthChanged +=
				new EventHandler<ValueChangedEventArgs<int>>(ConfigurationModel_TrendDataLengthChanged);
			m_ConfigurationModel.TrendAllowSetLimitsChanged +=
				new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_TrendAllowSetLimitsChanged);

			m_ConfigurationModel.Toolbars.VisibleChanged +=
				new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_ToolbarVisibleChanged);
			m_ConfigurationModel.Toolbars.ButtonLargeImagesChanged +=
				new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_ButtonLargeImagesChanged);
			m_ConfigurationModel.Toolbars.ButtonTextStyleChanged +=
				new EventHandler<ValueChangedEventArgs<DtvoButtonTextStyle>>(ConfigurationModel_ButtonTextStyleChanged);

			m_ConfigurationModel.Fonts.DataNameFontChanged +=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Font>>(ConfigurationModel_DataNameFontChanged);
			m_ConfigurationModel.Fonts.DataValueFontChanged +=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Font>>(ConfigurationModel_DataValueFontChanged);
			m_ConfigurationModel.Fonts.TrendArgZoneFontChanged +=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Font>>(ConfigurationModel_TrendArgZoneFontChanged);
			m_ConfigurationModel.Fonts.TrendUnitFontChanged +=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Font>>(ConfigurationModel_TrendUnitFontChanged);

			m_ConfigurationModel.TrendArgZoneProp.BackColorChanged +=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ConfigurationModel_TrendArgZoneBackColorChanged);
			m_ConfigurationModel.TrendArgZoneProp.BackColorTransparentChanged +=
				new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_TrendArgZoneBackColorTransparentChanged);
			m_ConfigurationModel.TrendArgZoneProp.DateFormatChanged +=
				new EventHandler<ValueChangedEventArgs<string>>(ConfigurationModel_TrendArgZoneDateFormatChanged);
			m_ConfigurationModel.TrendArgZoneProp.MSecVisibleChanged +=
				new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_TrendArgZoneMSecVisibleChanged);
			m_ConfigurationModel.TrendArgZoneProp.TextColorChanged +=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ConfigurationModel_TrendArgZoneTextColorChanged);
			m_ConfigurationModel.TrendArgZoneProp.TimeFormatChanged +=
				new EventHandler<ValueChangedEventArgs<string>>(ConfigurationModel_TrendArgZoneTimeFormatChanged);
			m_ConfigurationModel.TrendArgZoneProp.VisibleChanged +=
				new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_TrendArgZoneVisibleChanged);
		}

		/// <summary>
		/// Unsubscribes from the configuration model events.
		/// </summary>
		private void UnsubscribeFromConfigurationEvents()
		{
			// A control built with the parameterless constructor has null models. Dispose can
			// still call this, so the null check avoids a NullReferenceException there.
			if (m_ConfigurationModel == null)
				return;
			m_ConfigurationModel.ListMinHeightChanged -=
				new EventHandler<ValueChangedEventArgs<int>>(ConfigurationModel_ListMinHeightChanged);
			m_ConfigurationModel.ListMinWidthChanged -=
				new EventHandler<ValueChangedEventArgs<int>>(ConfigurationModel_ListMinWidthChanged);
			m_ConfigurationModel.ListBottomChanged -=
				new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_ListBottomChanged);
			m_ConfigurationModel.ShowCheckBoxesChanged -=
				new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_ShowCheckBoxesChanged);

			m_ConfigurationModel.TrendDataLengthChanged -=
				new EventHandler<ValueChangedEventArgs<int>>(ConfigurationModel_TrendDataLengthChanged);
			m_ConfigurationModel.TrendAllowSetLimitsChanged -=
				new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_TrendAllowSetLimitsChanged);

			m_ConfigurationModel.Toolbars.VisibleChanged -=
				new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_ToolbarVisibleChanged);
			m_ConfigurationModel.Toolbars.ButtonLargeImagesChanged -=
				new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_ButtonLargeImagesChanged);
			m_ConfigurationModel.Toolbars.ButtonTextStyleChanged -=
				new EventHandler<ValueChangedEventArgs<DtvoButtonTextStyle>>(ConfigurationModel_ButtonTextStyleChanged);

			m_ConfigurationModel.Fonts.DataNameFontChanged -=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Font>>(ConfigurationModel_DataNameFontChanged);
			m_ConfigurationModel.Fonts.DataValueFontChanged -=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Font>>(ConfigurationModel_DataValueFontChanged);
			m_ConfigurationModel.Fonts.TrendArgZoneFontChanged -=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Font>>(ConfigurationModel_TrendArgZoneFontChanged);
			m_ConfigurationModel.Fonts.TrendUnitFontChanged -=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Font>>(ConfigurationModel_TrendUnitFontChanged);

			m_ConfigurationModel.TrendArgZoneProp.BackColorChanged -=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ConfigurationModel_TrendArgZoneBackColorChanged);
			m_ConfigurationModel.TrendArgZoneProp.BackColorTransparentChanged -=
				new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_TrendArgZoneBackColorTransparentChanged);
			m_ConfigurationModel.TrendArgZoneProp.DateFormatChanged -=
				new EventHandler<ValueChangedEventArgs<string>>(ConfigurationModel_TrendArgZoneDateFormatChanged);
			m_ConfigurationModel.TrendArgZoneProp.MSecVisibleChanged -=
				new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_TrendArgZoneMSecVisibleChanged);
			m_ConfigurationModel.TrendArgZoneProp.TextColorChanged -=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ConfigurationModel_TrendArgZoneTextColorChanged);
			m_ConfigurationModel.TrendArgZoneProp.TimeFormatChanged -=
				new EventHandler<ValueChangedEventArgs<string>>(ConfigurationModel_TrendArgZoneTimeFormatChanged);
			m_ConfigurationModel.TrendArgZoneProp.VisibleChanged -=
				new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_TrendArgZoneVisibleChanged);
		}

		#region List
		/// <summary>
		/// Updates trend view with the ShowCheckBoxes value from the configuration model.
		/// </summary>
		/// <param name="show">True if the check-boxes should be shown, otherwise false.</param>
		protected virtual void SetConfigurationModelShowCheckBoxes(bool show)
		{
			// The OCX exposes its settings through several COM interfaces. The as-cast yields null
			// if this one is not implemented, and only a debug build reports that before the call
			// fails.
			ITrendsListProp view = m_ViewObject as ITrendsListProp;
			Debug.Assert(view != null);
			view.showCheckBoxes(show);
		}

		private void ConfigurationModel_ShowCheckBoxesChanged(object sender, ValueChangedEventArgs<bool> e)
		{
			SetConfigurationModelShowCheckBoxes(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the ListBottom value from the configuration model.
		/// </summary>
		/// <param name="bottom">True if the list should be placed at the bottom, otherwise false.</param>
		protected virtual void SetConfigurationModelListBottom(bool bottom)
		{
			ITrendsListProp view = m_ViewObject as ITrendsListProp;
			Debug.Assert(view != null);
			view.setListBottom(bottom);
		}

		private void ConfigurationModel_ListBottomChanged(object sender, ValueChangedEventArgs<bool> e)
		{
			SetConfigurationModelListBottom(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the ListMinWidth value from the configuration model.
		/// </summary>
		/// <param name="width">The minimum width of the list.</param>
		protected virtual void SetConfigurationModelListMinWidth(int width)
		{
			ITrendsListProp view = m_ViewObject as ITrendsListProp;
			Debug.Assert(view != null);
			view.setMinListWidth(width);
		}

		private void ConfigurationModel_ListMinWidthChanged(object sender, ValueChangedEventArgs<int> e)
		{
			SetConfigurationModelListMinWidth(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the ListMinHeight value from the configuration model.
		/// </summary>
		/// <param name="height">The minimum height of the list.</param>
		protected virtual void SetConfigurationModelListMinHeight(int height)
		{
			ITrendsListProp view = m_ViewObject as ITrendsListProp;
			Debug.Assert(view != null);
			view.setMinListHeight(height);
		}

		private void ConfigurationModel_ListMinHeightChanged(object sender, ValueChangedEventArgs<int> e)
		{
			SetConfigurationModelListMinHeight(e.NewValue);
		}
		#endregion

		#region Data
		/// <summary>
		/// Updates trend view with the TrendDataLength value from the configuration model.
		/// </summary>
		/// <param name="dataLength">Recording data length in sec.</param>
		private void SetConfigurationModelTrendDataLength(int dataLength)
		{
			ITrendsListProp view = m_ViewObject as ITrendsListProp;
			Debug.Assert(view != null);
			view.setDataLength(dataLength);
		}

		private void ConfigurationModel_TrendDataLengthChanged(object sender, ValueChangedEventArgs<int> e)
		{
			SetConfigurationModelTrendDataLength(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the TrendAllowSetLimits value from the configuration model.
		/// </summary>
		/// <param name="allowSetLimits">True if a trend view control can be used to change time and parameter limits, otherwise false.</param>
		private void SetConfigurationModelTrendAllowSetLimits(bool allowSetLimits)
		{
			ITrendsFamilyProp view = m_ViewObject as ITrendsFamilyProp;
			Debug.Assert(view != null);
			view.allowSetLimits(allowSetLimits);
		}

		private void ConfigurationModel_TrendAllowSetLimitsChanged(object sender, ValueChangedEventArgs<bool> e)
		{
			SetConfigurationModelTrendAllowSetLimits(e.NewValue);
		}
		#endregion

		#region Toolbars
		/// <summary>
		/// Updates trend view with the Toolbars\Visible value from the configuration model.
		/// </summary>
		/// <param name="visible">True if the toolbar is visible, otherwise false.</param>
		private void SetConfigurationModelToolbarVisible(bool visible)
		{
			IToolBarProp view = m_ViewObject as IToolBarProp;
			Debug.Assert(view != null);
			view.showToolBar(visible);
		}

		private void ConfigurationModel_ToolbarVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
		{
			SetConfigurationModelToolbarVisible(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the Toolbars\ButtonLargeImages value from the configuration model.
		/// </summary>
		/// <param name="largeImages">True if large images should be used, otherwise false.</param>
		private void SetConfigurationModelButtonLargeImages(bool largeImages)
		{
			IToolBarProp view = m_ViewObject as IToolBarProp;
			Debug.Assert(view != null);
			view.setLargeImages(largeImages);
		}

		private void ConfigurationModel_ButtonLargeImagesChanged(object sender, ValueChangedEventArgs<bool> e)
		{
			SetConfigurationModelButtonLargeImages(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the Toolbars\ButtonTextStyle value from the configuration model.
		/// </summary>
		/// <param name="style">Style of text at buttons.</param>
		private void SetConfigurationModelButtonTextStyle(DtvoButtonTextStyle style)
		{
			IToolBarProp view = m_ViewObject as IToolBarProp;
			Debug.Assert(view != null);
			// The model enum is converted to the OCX enum through ValueConverter rather than cast,
			// so the two enums need not share numeric values.
			view.setBtnTextStyle(ValueConverter.DtvoButtonTextStyleToeBtnTextStyle(style));
		}

		private void ConfigurationModel_ButtonTextStyleChanged(object sender, ValueChangedEventArgs<DtvoButtonTextStyle> e)
		{
			SetConfigurationModelButtonTextStyle(e.NewValue);
		}
		#endregion

		#region Fonts
		/// <summary>
		/// Updates trend view with the Fonts\TrendUnitFont value from the configuration model.
		/// </summary>
		/// <param name="font">Font of axis labels.</param>
		private void SetConfigurationModelTrendUnitFontChanged(System.Drawing.Font font)
		{
			ITrendsListProp view = m_ViewObject as ITrendsListProp;
			Debug.Assert(view != null);
			// font.Size is a float in points and is truncated toward zero, so 8.25 becomes 8 and
			// 9.75 becomes 9. unchecked keeps only the low 8 bits of the style value for the byte
			// argument.
			view.setUnitFont(
				font.Name,
				unchecked((int)font.Size),
				unchecked((byte)ValueConverter.FontToeFontStyle(font))
				);
		}

		private void ConfigurationModel_TrendUnitFontChanged(object sender, ValueChangedEventArgs<System.Drawing.Font> e)
		{
			SetConfigurationModelTrendUnitFontChanged(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the Fonts\TrendArgZoneFont value from the configuration model.
		/// </summary>
		/// <param name="font">Font of time zone.</param>
		private void SetConfigurationModelTrendArgZoneFont(System.Drawing.Font font)
		{
			IArgZoneProp view = m_ViewObject as IArgZoneProp;
			Debug.Assert(view != null);
			// The current text color goes along with the new font, because setArgFont replaces
			// both at once.
			view.setArgFont(
				font.Name,
				unchecked((int)font.Size),
				unchecked((byte)ValueConverter.FontToeFontStyle(font)),
				System.Drawing.ColorTranslator.ToWin32(m_ConfigurationModel.TrendArgZoneProp.TextColor)
				);
		}

		private void ConfigurationModel_TrendArgZoneFontChanged(object sender, ValueChangedEventArgs<System.Drawing.Font> e)
		{
			SetConfigurationModelTrendArgZoneFont(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the Fonts\DataValueFont value from the configuration model.
		/// </summary>
		/// <param name="font">Font of data value.</param>
		private void SetConfigurationModelDataValueFont(System.Drawing.Font font)
		{
			ITrendsListProp view = m_ViewObject as ITrendsListProp;
			Debug.Assert(view != null);
			view.setDataFont(
				font.Name,
				unchecked((int)font.Size),
				unchecked((byte)ValueConverter.FontToeFontStyle(font))
				);
		}

		private void ConfigurationModel_DataValueFontChanged(object sender, ValueChangedEventArgs<System.Drawing.Font> e)
		{
			SetConfigurationModelDataValueFont(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the Fonts\DataNameFont value from the configuration model.
		/// </summary>
		/// <param name="font">Font of data name.</param>
		private void SetConfigurationModelDataNameFont(System.Drawing.Font font)
		{
			ITrendsListProp view = m_ViewObject as ITrendsListProp;
			Debug.Assert(view != null);
			view.setTrendFont(
				font.Name,
				unchecked((int)font.Size),
				unchecked((byte)ValueConverter.FontToeFontStyle(font))
				);
		}

		private void ConfigurationModel_DataNameFontChanged(object sender, ValueChangedEventArgs<System.Drawing.Font> e)
		{
			SetConfigurationModelDataNameFont(e.NewValue);
		}
		#endregion

		#region Arg Zone
		/// <summary>
		/// Updates trend view with the TrendArgZoneProp\Visible value from the configuration model.
		/// </summary>
		/// <param name="visible">True if a trend view control should show time zone, otherwise false.</param>
		private void SetConfigurationModelTrendArgZoneVisible(bool visible)
		{
			IArgZoneProp view = m_ViewObject as IArgZoneProp;
			Debug.Assert(view != null);
			view.showArgZone(visible);
		}

		private void ConfigurationModel_TrendArgZoneVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
		{
			SetConfigurationModelTrendArgZoneVisible(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the TrendArgZoneProp\TimeFormat value from the configuration model.
		/// </summary>
		/// <param name="format">The time format string.</param>
		private void SetConfigurationModelTrendArgZoneTimeFormat(string format)
		{
			IArgZoneProp view = m_ViewObject as IArgZoneProp;
			Debug.Assert(view != null);
			view.setTimeFormat(format);
		}

		private void ConfigurationModel_TrendArgZoneTimeFormatChanged(object sender, ValueChangedEventArgs<string> e)
		{
			SetConfigurationModelTrendArgZoneTimeFormat(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the TrendArgZoneProp\TextColor value from the configuration model.
		/// </summary>
		/// <param name="color">The text color of the time zone.</param>
		private void SetConfigurationModelTrendArgZoneTextColor(System.Drawing.Color color)
		{
			IArgZoneProp view = m_ViewObject as IArgZoneProp;
			Debug.Assert(view != null);
			// The new color is sent together with the arg zone font taken from the configuration
			// model, because the OCX has no separate color setter for the arg zone.
			view.setArgFont(
				m_ConfigurationModel.Fonts.TrendArgZoneFont.Name,
				unchecked((int)m_ConfigurationModel.Fonts.TrendArgZoneFont.Size),
				unchecked((byte)ValueConverter.FontToeFontStyle(m_ConfigurationModel.Fonts.TrendArgZoneFont)),
				System.Drawing.ColorTranslator.ToWin32(color)
				);
		}

		private void ConfigurationModel_TrendArgZoneTextColorChanged(object sender, ValueChangedEventArgs<System.Drawing.Color> e)
		{
			SetConfigurationModelTrendArgZoneTextColor(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the TrendArgZoneProp\MSecVisible value from the configuration model.
		/// </summary>
		/// <param name="visible">True if the milli seconds should be displayed, otherwise false.</param>
		private void SetConfigurationModelTrendArgZoneMSecVisible(bool visible)
		{
			IArgZoneProp view = m_ViewObject as IArgZoneProp;
			Debug.Assert(view != null);
			view.showMSec(visible);
		}

		private void ConfigurationModel_TrendArgZoneMSecVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
		{
			SetConfigurationModelTrendArgZoneMSecVisible(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the TrendArgZoneProp\DateFormat value from the configuration model.
		/// </summary>
		/// <param name="format">The date format string.</param>
		private void SetConfigurationModelTrendArgZoneDateFormat(string format)
		{
			IArgZoneProp view = m_ViewObject as IArgZoneProp;
			Debug.Assert(view != null);
			view.setDateFormat(format);
		}

		private void ConfigurationModel_TrendArgZoneDateFormatChanged(object sender, ValueChangedEventArgs<string> e)
		{
			SetConfigurationModelTrendArgZoneDateFormat(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the TrendArgZoneProp\BackColorTransparent value from the configuration model.
		/// </summary>
		/// <param name="transparent">True if the back color should be transparent (the back color is not used), otherwise false.</param>
		private void SetConfigurationModelTrendArgZoneBackColorTransparent(bool transparent)
		{
			IArgZoneProp view = m_ViewObject as IArgZoneProp;
			Debug.Assert(view != null);
			view.setArgBkTransparent(transparent);
		}

		private void ConfigurationModel_TrendArgZoneBackColorTransparentChanged(object sender, ValueChangedEventArgs<bool> e)
		{
			SetConfigurationModelTrendArgZoneBackColorTransparent(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the TrendArgZoneProp\BackColor value from the configuration model.
		/// </summary>
		/// <param name="color">The back color of the time zone.</param>
		private void SetConfigurationModelTrendArgZoneBackColor(System.Drawing.Color color)
		{
			IArgZoneProp view = m_ViewObject as IArgZoneProp;
			Debug.Assert(view != null);
			view.setArgBkColor(System.Drawing.ColorTranslator.ToWin32(color));
		}

		private void ConfigurationModel_TrendArgZoneBackColorChanged(object sender, ValueChangedEventArgs<System.Drawing.Color> e)
		{
			SetConfigurationModelTrendArgZoneBackColor(e.NewValue);
		}
		#endregion
		#endregion

		#region Methods (user properties)
		/// <summary>
		/// Updates trend view with the values from the user properties model.
		/// </summary>
		private void RefreshUserPropView()
		{
			// User properties are all single-value setters, so the order of the steps that follow
			// is free.
			SetUserPropModelFixedCursor(m_UserPropModel.FixedCursor);

			SetUserPropModelLevelLinesVisible(m_UserPropModel.AdditionalLinesShowing.LevelLinesVisible);
			SetUserPropModelTrendPrognosisLineVisible(m_UserPropModel.AdditionalLinesShowing.TrendPrognosisLineVisible);
			SetUserPropModelTrendApproximationLineVisible(m_UserPropModel.AdditionalLinesShowing.TrendApproximationLineVisible);

			// The three label settings are independent OCX calls on ITndLabels.
			SetUserPropModelLabelsArgumentVisible(m_UserPropModel.LabelsProp.ArgumentVisible);
			SetUserPropModelLabelsValueVisible(m_UserPropModel.LabelsProp.ValueVisible);
			// Direction is a bool where true means horizontal.
			SetUserPropModelLabelsDirection(m_UserPropModel.LabelsProp.Direction);
		}

		/// <summary>
		/// Subscribes to the properties model events.
		/// </summary>
		private void SubscribeToUserPropEvents()
		{
			m_UserPropModel.FixedCursorChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_FixedCursorChanged);

			m_UserPropModel.AdditionalLinesShowing.LevelLinesVisibleChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_LevelLinesVisibleChanged);
			m_UserPropModel.AdditionalLinesShowing.TrendApproximationLineVisibleChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_TrendApproximationLineVisibleChanged);
			m_UserPropModel.AdditionalLinesShowing.TrendPrognosisLineVisibleChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_TrendPrognosisLineVisibleChanged);

			m_UserPropModel.LabelsProp.DirectionChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_LabelsDirectionChanged);
			m_UserPropModel.LabelsProp.ValueVisibleChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_LabelsValueVisibleChanged);
			m_UserPropModel.LabelsProp.ArgumentVisibleChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_LabelsArgumentVisibleChanged);
		}

		/// <summary>
		/// Unsubscribes from the properties model events.
		/// </summary>
		private void UnsubscribeFromUserPropEvents()
		{
			// This returns early for the same parameterless-constructor case as the configuration
			// models.
			if (m_UserPropModel == null)
				return;
			m_UserPropModel.FixedCursorChanged -= new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_FixedCursorChanged);

			m_UserPropModel.AdditionalLinesShowing.LevelLinesVisibleChanged -= new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_LevelLinesVisibleChanged);
			m_UserPropModel.AdditionalLinesShowing.TrendApproximationLineVisibleChanged -= new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_TrendApproximationLineVisibleChanged);
			m_UserPropModel.AdditionalLinesShowing.TrendPrognosisLineVisibleChanged -= new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_TrendPrognosisLineVisibleChanged);

			m_UserPropModel.LabelsProp.DirectionChanged -= new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_LabelsDirectionChanged);
			m_UserPropModel.LabelsProp.ValueVisibleChanged -= new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_LabelsValueVisibleChanged);
			m_UserPropModel.LabelsProp.ArgumentVisibleChanged -= new EventHandler<ValueChangedEventArgs<bool>>(UserPropModel_LabelsArgumentVisibleChanged);
		}

		/// <summary>
		/// Updates trend view with the FixedCursor value from the properties model.
		/// </summary>
		/// <param name="fixedCursor">True if the cursor should be fixed, otherwise false.</param>
		private void SetUserPropModelFixedCursor(bool fixedCursor)
		{
			// The fixed cursor setting is on ITndGraph, a different interface from the lines and
			// labels.
			ITndGraph view = m_ViewObject as ITndGraph;
			Debug.Assert(view != null);
			view.setFixedCursor(fixedCursor);
		}

		private void UserPropModel_FixedCursorChanged(object sender, ValueChangedEventArgs<bool> e)
		{
			SetUserPropModelFixedCursor(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the AdditionalLinesShowing\LevelLinesVisible value from the properties model.
		/// </summary>
		/// <param name="visible">True if the level lines should be visible, otherwise false.</param>
		private void SetUserPropModelLevelLinesVisible(bool visible)
		{
			ITndLines view = m_ViewObject as ITndLines;
			Debug.Assert(view != null);
			view.showLevelLines(visible);
		}

		private void UserPropModel_LevelLinesVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
		{
			SetUserPropModelLevelLinesVisible(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the AdditionalLinesShowing\TrendPrognosisLineVisible value from the properties model.
		/// </summary>
		/// <param name="visible">True if the trend prognosis line should be visible, otherwise false.</param>
		private void SetUserPropModelTrendPrognosisLineVisible(bool visible)
		{
			ITndLines view = m_ViewObject as ITndLines;
			Debug.Assert(view != null);
			view.showPrognosisLine(visible);
		}

		private void UserPropModel_TrendPrognosisLineVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
		{
			SetUserPropModelTrendPrognosisLineVisible(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the AdditionalLinesShowing\TrendApproximationLineVisible value from the properties model.
		/// </summary>
		/// <param name="visible">True if the trend approximation line should be visible, otherwise false.</param>
		private void SetUserPropModelTrendApproximationLineVisible(bool visible)
		{
			ITndLines view = m_ViewObject as ITndLines;
			Debug.Assert(view != null);
			view.showApproximationLine(visible);
		}

		private void UserPropModel_TrendApproximationLineVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
		{
			SetUserPropModelTrendApproximationLineVisible(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the LabelsProp\ArgumentVisible value from the properties model.
		/// </summary>
		/// <param name="visible">True if the argument label of the data cursor should be visible, otherwise false.</param>
		private void SetUserPropModelLabelsArgumentVisible(bool visible)
		{
			ITndLabels view = m_ViewObject as ITndLabels;
			Debug.Assert(view != null);
			view.showLabelArg(visible);
		}

		private void UserPropModel_LabelsArgumentVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
		{
			SetUserPropModelLabelsArgumentVisible(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the LabelsProp\ValueVisible value from the properties model.
		/// </summary>
		/// <param name="visible">True if the value label of the data cursor should be visible, otherwise false</param>
		private void SetUserPropModelLabelsValueVisible(bool visible)
		{
			ITndLabels view = m_ViewObject as ITndLabels;
			Debug.Assert(view != null);
			view.showLabelValue(visible);
		}

		private void UserPropModel_LabelsValueVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
		{
			SetUserPropModelLabelsValueVisible(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the LabelsProp\Direction value from the properties model.
		/// </summary>
		/// <param name="horizontal">True if the labels alignment should be horizontal, otherwise false.</param>
		private void SetUserPropModelLabelsDirection(bool horizontal)
		{
			ITndLabels view = m_ViewObject as ITndLabels;
			Debug.Assert(view != null);
			view.setLabelDirection(horizontal);
		}

		private void UserPropModel_LabelsDirectionChanged(object sender, ValueChangedEventArgs<bool> e)
		{
			SetUserPropModelLabelsDirection(e.NewValue);
		}
		#endregion

		#region Methods (view properties)
		/// <summary>
		/// Updates trend view with the values from the <see cref="DtvoViewPropModel"/>.
		/// </summary>
		private void RefreshViewPropView()
		{
			// Screen and printer settings go to separate OCX interfaces, the _scr and _prn
			// families. Changing one never affects the other.
			SetViewPropModelScreenAxisTextHeightAndColor(m_ViewPropModel.Screen.AxisProp.TextHeight, m_ViewPropModel.Screen.AxisProp.TextColor);
			SetViewPropModelScreenAxisColor(m_ViewPropModel.Screen.AxisProp.Color);

			SetViewPropModelScreenLineTrendActiveWidth(m_ViewPropModel.Screen.LineProp.TrendActiveWidth);
			SetViewPropModelScreenLineTrendNonActiveWidth(m_ViewPropModel.Screen.LineProp.TrendNonActiveWidth);
			// Paired values are read together from the model so that the OCX gets a consistent
			// combination in one call.
			SetViewPropModelScreenLineTrendApprLineStyleAndWidth(m_ViewPropModel.Screen.LineProp.TrendApprLineStyle, m_ViewPropModel.Screen.LineProp.TrendApprLineWidth);
			SetViewPropModelScreenLineTrendLevelLineStyleAndWidthAndColor(m_ViewPropModel.Screen.LineProp.TrendLevelLineStyle, m_ViewPropModel.Screen.LineProp.TrendLevelLineWidth, m_ViewPropModel.Screen.LineProp.TrendLevelLineColor);
			SetViewPropModelScreenLineTrendPrognosLineStyleAndWidth(m_ViewPropModel.Screen.LineProp.TrendPrognosLineStyle, m_ViewPropModel.Screen.LineProp.TrendPrognosLineWidth);
			// This is skipped inside the setter while either array is null.
			SetViewPropModelScreenLineTrendColorsAndStyles(m_ViewPropModel.Screen.LineProp.TrendColors, m_ViewPropModel.Screen.LineProp.TrendStyles);

			SetViewPropModelScreenPaneBackColor(m_ViewPropModel.Screen.PaneProp.BackColor);
			SetViewPropModelScreenPaneFrameColor(m_ViewPropModel.Screen.PaneProp.FrameColor);
			SetViewPropModelScreenPaneGridVisible(m_ViewPropModel.Screen.PaneProp.GridVisible);

			// The printer block mirrors the screen block one for one.
			SetViewPropModelPrinterAxisTextHeightAndColor(m_ViewPropModel.Printer.AxisProp.TextHeight, m_ViewPropModel.Printer.AxisProp.TextColor);
			SetViewPropModelPrinterAxisColor(m_ViewPropModel.Printer.AxisProp.Color);

			SetViewPropModelPrinterLineTrendActiveWidth(m_ViewPropModel.Printer.LineProp.TrendActiveWidth);
			SetViewPropModelPrinterLineTrendNonActiveWidth(m_ViewPropModel.Printer.LineProp.TrendNonActiveWidth);
			SetViewPropModelPrinterLineTrendApprLineStyleAndWidth(m_ViewPropModel.Printer.LineProp.TrendApprLineStyle, m_ViewPropModel.Printer.LineProp.TrendApprLineWidth);
			SetViewPropModelPrinterLineTrendLevelLineStyleAndWidthAndColor(m_ViewPropModel.Printer.LineProp.TrendLevelLineStyle, m_ViewPropModel.Printer.LineProp.TrendLevelLineWidth, m_ViewPropModel.Printer.LineProp.TrendLevelLineColor);
			SetViewPropModelPrinterLineTrendPrognosLineStyleAndWidth(m_ViewPropModel.Printer.LineProp.TrendPrognosLineStyle, m_ViewPropModel.Printer.LineProp.TrendPrognosLineWidth);
			SetViewPropModelPrinterLineTrendColorsAndStyles(m_ViewPropModel.Printer.LineProp.TrendColors, m_ViewPropModel.Printer.LineProp.TrendStyles);

			SetViewPropModelPrinterPaneBackColor(m_ViewPropModel.Printer.PaneProp.BackColor);
			SetViewPropModelPrinterPaneFrameColor(m_ViewPropModel.Printer.PaneProp.FrameColor);
			SetViewPropModelPrinterPaneGridVisible(m_ViewPropModel.Printer.PaneProp.GridVisible);
		}

		/// <summary>
		/// Converts an array of pen colors to the OLE integer array, which is suitable for the OCX object.
		/// </summary>
		/// <param name="colors">Array of pen color.</param>
		/// <returns>Array of OLE pen color.</returns>
		private static int[] MakeColorIntArray(System.Drawing.Color[] colors)
		{
			// The result has one entry per input color in the same order, each in 0x00BBGGRR form
			// with alpha dropped. A null array is not handled here; the callers check for null
			// first.
			return Array.ConvertAll<System.Drawing.Color, int>(colors, System.Drawing.ColorTranslator.ToWin32);
		}

		/// <summary>
		/// Converts an array of pen styles to the OLE integer array, which is suitable for the OCX object.
		/// </summary>
		/// <param name="styles">Array of pen styles.</param>
		/// <returns>Array of OLE pen styles.</returns>
		private static int[] MakePenStyleIntArray(DtvoPenStyle[] styles)
		{
			// Each style is mapped through ValueConverter, so entry i of the result corresponds to
			// entry i of the input.
			return Array.ConvertAll<DtvoPenStyle, int>(styles, ValueConverter.DtvoPenStyleToePenStyle);
		}


		/// <summary>
		/// Subscribes to the view properties events.
		/// </summary>
		private void SubscribeToViewPropEvents()
		{
			// screen
			SubscribeToScreenPropEvents();

			// printer
			SubscribeToPrinterPropEvents();
		}

		/// <summary>
		/// Unsubscribes from the view properties events.
		/// </summary>
		private void UnsubscribeFromViewPropEvents()
		{
			// screen
			UnsubscribeFromScreenPropEvents();

			// printer
			UnsubscribeFromPrinterPropEvents();
		}

		/// <summary>
		/// Subscribes to view properties common for screen.
		/// </summary>
		private void SubscribeToScreenPropEvents()
		{
			m_ViewPropModel.Screen.AxisProp.ColorChanged +=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Screen_AxisColorChanged);
			m_ViewPropModel.Screen.AxisProp.TextColorChanged +=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Screen_AxisTextColorChanged);
			m_ViewPropModel.Screen.AxisProp.TextHeightChanged +=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Screen_AxisTextHeightChanged);

			m_ViewPropModel.Screen.LineProp.TrendActiveWidthChanged +=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Screen_LineTrendActiveWidthChanged);
			m_ViewPropModel.Screen.LineProp.TrendApprLineStyleChanged +=
				new EventHandler<ValueChangedEventArgs<DtvoPenStyle>>(ViewPropModel_Screen_LineTrendApprLineStyleChanged);
			m_ViewPropModel.Screen.LineProp.TrendApprLineWidthChanged +=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Screen_LineTrendApprLineWidthChanged);
			m_ViewPropModel.Screen.LineProp.TrendColorsChanged +=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color[]>>(ViewPropModel_Screen_LineTrendColorsChanged);
			m_ViewPropModel.Screen.LineProp.TrendLevelLineColorChanged +=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Screen_LineTrendLevelLineColorChanged);
			m_ViewPropModel.Screen.LineProp.TrendLevelLineStyleChanged +=
				new EventHandler<ValueChangedEventArgs<DtvoPenStyle>>(ViewPropModel_Screen_LineTrendLevelLineStyleChanged);
			m_ViewPropModel.Screen.LineProp.TrendLevelLineWidthChanged +=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Screen_LineTrendLevelLineWidthChanged);
			m_ViewPropModel.Screen.LineProp.TrendNonActiveWidthChanged +=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Screen_LineTrendNonActiveWidthChanged);
			m_ViewPropModel.Screen.LineProp.TrendPrognosLineStyleChanged +=
				new EventHandler<ValueChangedEventArgs<DtvoPenStyle>>(ViewPropModel_Screen_LineTrendPrognosLineStyleChanged);
			m_ViewPropModel.Screen.LineProp.TrendPrognosLineWidthChanged +=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Screen_LineTrendPrognosLineWidthChanged);
			m_ViewPropModel.Screen.LineProp.TrendStylesChanged +=
				new EventHandler<ValueChangedEventArgs<DtvoPenStyle[]>>(ViewPropModel_Screen_LineTrendStylesChanged);

			m_ViewPropModel.Screen.PaneProp.BackColorChanged +=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Screen_PaneBackColorChanged);
			m_ViewPropModel.Screen.PaneProp.FrameColorChanged +=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Screen_PaneFrameColorChanged);
			m_ViewPropModel.Screen.PaneProp.GridVisibleChanged +=
				new EventHandler<ValueChangedEventArgs<bool>>(ViewPropModel_Screen_PaneGridVisibleChanged);
		}

		/// <summary>
		/// Unsubscribes from view properties common for screen.
		/// </summary>
		private void UnsubscribeFromScreenPropEvents()
		{
			// The null check lets Dispose run on a view created without models.
			if (m_ViewPropModel == null)
				return;
			m_ViewPropModel.Screen.AxisProp.ColorChanged -=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Screen_AxisColorChanged);
			m_ViewPropModel.Screen.AxisProp.TextColorChanged -=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Screen_AxisTextColorChanged);
			m_ViewPropModel.Screen.AxisProp.TextHeightChanged -=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Screen_AxisTextHeightChanged);

			m_ViewPropModel.Screen.LineProp.TrendActiveWidthChanged -=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Screen_LineTrendActiveWidthChanged);
			m_ViewPropModel.Screen.LineProp.TrendApprLineStyleChanged -=
				new EventHandler<ValueChangedEventArgs<DtvoPenStyle>>(ViewPropModel_Screen_LineTrendApprLineStyleChanged);
			m_ViewPropModel.Screen.LineProp.TrendApprLineWidthChanged -=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Screen_LineTrendApprLineWidthChanged);
			m_ViewPropModel.Screen.LineProp.TrendColorsChanged -=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color[]>>(ViewPropModel_Screen_LineTrendColorsChanged);
			m_ViewPropModel.Screen.LineProp.TrendLevelLineColorChanged -=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Screen_LineTrendLevelLineColorChanged);
			m_ViewPropModel.Screen.LineProp.TrendLevelLineStyleChanged -=
				new EventHandler<ValueChangedEventArgs<DtvoPenStyle>>(ViewPropModel_Screen_LineTrendLevelLineStyleChanged);
			m_ViewPropModel.Screen.LineProp.TrendLevelLineWidthChanged -=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Screen_LineTrendLevelLineWidthChanged);
			m_ViewPropModel.Screen.LineProp.TrendNonActiveWidthChanged -=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Screen_LineTrendNonActiveWidthChanged);
			m_ViewPropModel.Screen.LineProp.TrendPrognosLineStyleChanged -=
				new EventHandler<ValueChangedEventArgs<DtvoPenStyle>>(ViewPropModel_Screen_LineTrendPrognosLineStyleChanged);
			m_ViewPropModel.Screen.LineProp.TrendPrognosLineWidthChanged -=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Screen_LineTrendPrognosLineWidthChanged);
			m_ViewPropModel.Screen.LineProp.TrendStylesChanged -=
				new EventHandler<ValueChangedEventArgs<DtvoPenStyle[]>>(ViewPropModel_Screen_LineTrendStylesChanged);

			m_ViewPropModel.Screen.PaneProp.BackColorChanged -=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Screen_PaneBackColorChanged);
			m_ViewPropModel.Screen.PaneProp.FrameColorChanged -=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Screen_PaneFrameColorChanged);
			m_ViewPropModel.Screen.PaneProp.GridVisibleChanged -=
				new EventHandler<ValueChangedEventArgs<bool>>(ViewPropModel_Screen_PaneGridVisibleChanged);
		}

		/// <summary>
		/// Subscribes to view properties common for printer.
		/// </summary>
		private void SubscribeToPrinterPropEvents()
		{
			m_ViewPropModel.Printer.AxisProp.ColorChanged +=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Printer_AxisColorChanged);
			m_ViewPropModel.Printer.AxisProp.TextColorChanged +=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Printer_AxisTextColorChanged);
			m_ViewPropModel.Printer.AxisProp.TextHeightChanged +=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Printer_AxisTextHeightChanged);

			m_ViewPropModel.Printer.LineProp.TrendActiveWidthChanged +=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Printer_LineTrendActiveWidthChanged);
			m_ViewPropModel.Printer.LineProp.TrendApprLineStyleChanged +=
				new EventHandler<ValueChangedEventArgs<DtvoPenStyle>>(ViewPropModel_Printer_LineTrendApprLineStyleChanged);
			m_ViewPropModel.Printer.LineProp.TrendApprLineWidthChanged +=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Printer_LineTrendApprLineWidthChanged);
			m_ViewPropModel.Printer.LineProp.TrendColorsChanged +=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color[]>>(ViewPropModel_Printer_LineTrendColorsChanged);
			m_ViewPropModel.Printer.LineProp.TrendLevelLineColorChanged +=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Printer_LineTrendLevelLineColorChanged);
			m_ViewPropModel.Printer.LineProp.TrendLevelLineStyleChanged +=
				new EventHandler<ValueChangedEventArgs<DtvoPenStyle>>(ViewPropModel_Printer_LineTrendLevelLineStyleChanged);
			m_ViewPropModel.Printer.LineProp.TrendLevelLineWidthChanged +=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Printer_LineTrendLevelLineWidthChanged);
			m_ViewPropModel.Printer.LineProp.TrendNonActiveWidthChanged +=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Printer_LineTrendNonActiveWidthChanged);
			m_ViewPropModel.Printer.LineProp.TrendPrognosLineStyleChanged +=
				new EventHandler<ValueChangedEventArgs<DtvoPenStyle>>(ViewPropModel_Printer_LineTrendPrognosLineStyleChanged);
			m_ViewPropModel.Printer.LineProp.TrendPrognosLineWidthChanged +=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Printer_LineTrendPrognosLineWidthChanged);
			m_ViewPropModel.Printer.LineProp.TrendStylesChanged +=
				new EventHandler<ValueChangedEventArgs<DtvoPenStyle[]>>(ViewPropModel_Printer_LineTrendStylesChanged);

			m_ViewPropModel.Printer.PaneProp.BackColorChanged +=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Printer_PaneBackColorChanged);
			m_ViewPropModel.Printer.PaneProp.FrameColorChanged +=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Printer_PaneFrameColorChanged);
			m_ViewPropModel.Printer.PaneProp.GridVisibleChanged +=
				new EventHandler<ValueChangedEventArgs<bool>>(ViewPropModel_Printer_PaneGridVisibleChanged);
		}

		/// <summary>
		/// Unsubscribes from view properties common for printer.
		/// </summary>
		private void UnsubscribeFromPrinterPropEvents()
		{
			// The printer unsubscribe has the same guard as the screen one, since both are called
			// from UnsubscribeFromViewPropEvents.
			if (m_ViewPropModel == null)
				return;
			m_ViewPropModel.Printer.AxisProp.ColorChanged -=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Printer_AxisColorChanged);
			m_ViewPropModel.Printer.AxisProp.TextColorChanged -=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Printer_AxisTextColorChanged);
			m_ViewPropModel.Printer.AxisProp.TextHeightChanged -=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Printer_AxisTextHeightChanged);

			m_ViewPropModel.Printer.LineProp.TrendActiveWidthChanged -=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Printer_LineTrendActiveWidthChanged);
			m_ViewPropModel.Printer.LineProp.TrendApprLineStyleChanged -=
				new EventHandler<ValueChangedEventArgs<DtvoPenStyle>>(ViewPropModel_Printer_LineTrendApprLineStyleChanged);
			m_ViewPropModel.Printer.LineProp.TrendApprLineWidthChanged -=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Printer_LineTrendApprLineWidthChanged);
			m_ViewPropModel.Printer.LineProp.TrendColorsChanged -=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color[]>>(ViewPropModel_Printer_LineTrendColorsChanged);
			m_ViewPropModel.Printer.LineProp.TrendLevelLineColorChanged -=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Printer_LineTrendLevelLineColorChanged);
			m_ViewPropModel.Printer.LineProp.TrendLevelLineStyleChanged -=
				new EventHandler<ValueChangedEventArgs<DtvoPenStyle>>(ViewPropModel_Printer_LineTrendLevelLineStyleChanged);
			m_ViewPropModel.Printer.LineProp.TrendLevelLineWidthChanged -=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Printer_LineTrendLevelLineWidthChanged);
			m_ViewPropModel.Printer.LineProp.TrendNonActiveWidthChanged -=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Printer_LineTrendNonActiveWidthChanged);
			m_ViewPropModel.Printer.LineProp.TrendPrognosLineStyleChanged -=
				new EventHandler<ValueChangedEventArgs<DtvoPenStyle>>(ViewPropModel_Printer_LineTrendPrognosLineStyleChanged);
			m_ViewPropModel.Printer.LineProp.TrendPrognosLineWidthChanged -=
				new EventHandler<ValueChangedEventArgs<int>>(ViewPropModel_Printer_LineTrendPrognosLineWidthChanged);
			m_ViewPropModel.Printer.LineProp.TrendStylesChanged -=
				new EventHandler<ValueChangedEventArgs<DtvoPenStyle[]>>(ViewPropModel_Printer_LineTrendStylesChanged);

			m_ViewPropModel.Printer.PaneProp.BackColorChanged -=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Printer_PaneBackColorChanged);
			m_ViewPropModel.Printer.PaneProp.FrameColorChanged -=
				new EventHandler<ValueChangedEventArgs<System.Drawing.Color>>(ViewPropModel_Printer_PaneFrameColorChanged);
			m_ViewPropModel.Printer.PaneProp.GridVisibleChanged -=
				new EventHandler<ValueChangedEventArgs<bool>>(ViewPropModel_Printer_PaneGridVisibleChanged);
		}

		/// <summary>
		/// Updates trend view with the AxisProp\TextHeight and AxisProp\TextColor value from the properties model for screen.
		/// </summary>
		/// <param name="height">The axis text height.</param>
		/// <param name="color">The axis text color.</param>
		private void SetViewPropModelScreenAxisTextHeightAndColor(int height, System.Drawing.Color color)
		{
			IDataScreenProp view = m_ViewObject as IDataScreenProp;
			Debug.Assert(view != null);
			view.setAxeTextProp_scr(System.Drawing.ColorTranslator.ToWin32(color), height);
		}

		private void ViewPropModel_Screen_AxisTextHeightChanged(object sender, ValueChangedEventArgs<int> e)
		{
			// The OCX sets axis text height and color together, so the unchanged color is read
			// from the model to go with the new height.
			SetViewPropModelScreenAxisTextHeightAndColor(e.NewValue, m_ViewPropModel.Screen.AxisProp.TextColor);
		}

		private void ViewPropModel_Screen_AxisTextColorChanged(object sender, ValueChangedEventArgs<System.Drawing.Color> e)
		{
			// Likewise, the current height is read from the model so that a color change does not
			// reset the text height.
			SetViewPropModelScreenAxisTextHeightAndColor(m_ViewPropModel.Screen.AxisProp.TextHeight, e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the AxisProp\Color value from the properties model for screen.
		/// </summary>
		/// <param name="color">The axis color.</param>
		private void SetViewPropModelScreenAxisColor(System.Drawing.Color color)
		{
			IDataScreenProp view = m_ViewObject as IDataScreenProp;
			Debug.Assert(view != null);
			view.setAxeColor_scr(System.Drawing.ColorTranslator.ToWin32(color));
		}

		private void ViewPropModel_Screen_AxisColorChanged(object sender, ValueChangedEventArgs<System.Drawing.Color> e)
		{
			SetViewPropModelScreenAxisColor(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the LineProp\TrendActiveWidth value from the properties model for screen.
		/// </summary>
		/// <param name="width">The width of active trend lines.</param>
		private void SetViewPropModelScreenLineTrendActiveWidth(int width)
		{
			IDataScreenProp view = m_ViewObject as IDataScreenProp;
			Debug.Assert(view != null);
			view.setActiveTrendWidth_scr(width);
		}

		private void ViewPropModel_Screen_LineTrendActiveWidthChanged(object sender, ValueChangedEventArgs<int> e)
		{
			SetViewPropModelScreenLineTrendActiveWidth(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the LineProp\TrendNonActiveWidth value from the properties model for screen.
		/// </summary>
		/// <param name="width">The width of other trend lines.</param>
		private void SetViewPropModelScreenLineTrendNonActiveWidth(int width)
		{
			IDataScreenProp view = m_ViewObject as IDataScreenProp;
			Debug.Assert(view != null);
			view.setNonActiveTrendWidth_scr(width);
		}

		private void ViewPropModel_Screen_LineTrendNonActiveWidthChanged(object sender, ValueChangedEventArgs<int> e)
		{
			SetViewPropModelScreenLineTrendNonActiveWidth(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the LineProp\TrendApprLineStyle and LineProp\TrendApprLineWidth value from the
		/// properties model for screen.
		/// </summary>
		/// <param name="style">The style of trend approximation line.</param>
		/// <param name="width">The width of trend approximation line.</param>
		private void SetViewPropModelScreenLineTrendApprLineStyleAndWidth(DtvoPenStyle style, int width)
		{
			IDataScreenProp view = m_ViewObject as IDataScreenProp;
			Debug.Assert(view != null);
			// The converter returns an int, which is then cast to the OCX pen style enum. Note
			// that width comes before style in this call.
			view.setApprLineProp_scr(width, (ePenStyle)ValueConverter.DtvoPenStyleToePenStyle(style));
		}

		private void ViewPropModel_Screen_LineTrendApprLineStyleChanged(object sender, ValueChangedEventArgs<DtvoPenStyle> e)
		{
			// The approximation line style and width share one OCX call, so the other value is
			// taken from the model.
			SetViewPropModelScreenLineTrendApprLineStyleAndWidth(e.NewValue, m_ViewPropModel.Screen.LineProp.TrendApprLineWidth);
		}

		private void ViewPropModel_Screen_LineTrendApprLineWidthChanged(object sender, ValueChangedEventArgs<int> e)
		{
			SetViewPropModelScreenLineTrendApprLineStyleAndWidth(m_ViewPropModel.Screen.LineProp.TrendApprLineStyle, e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the LineProp\TrendLevelLineStyle, LineProp\TrendLevelLineWidth and
		/// LineProp\TrendLevelLineColor value from the properties model for screen.
		/// </summary>
		/// <param name="style">The style of trend level line.</param>
		/// <param name="width">The width of trend level line.</param>
		/// <param name="color">The color of trend level line.</param>
		private void SetViewPropModelScreenLineTrendLevelLineStyleAndWidthAndColor(DtvoPenStyle style, int width, System.Drawing.Color color)
		{
			IDataScreenProp view = m_ViewObject as IDataScreenProp;
			Debug.Assert(view != null);
			// For level lines the argument order is color, then width, then style, which differs
			// from the order of this method's own parameters.
			view.setLevelLineProp_scr(
				System.Drawing.ColorTranslator.ToWin32(color),
				width,
				(ePenStyle)ValueConverter.DtvoPenStyleToePenStyle(style)
				);
		}

		private void ViewPropModel_Screen_LineTrendLevelLineColorChanged(object sender, ValueChangedEventArgs<System.Drawing.Color> e)
		{
			// Each of the three level line handlers resends all three values, filling the two
			// unchanged ones from the model.
			SetViewPropModelScreenLineTrendLevelLineStyleAndWidthAndColor(
				m_ViewPropModel.Screen.LineProp.TrendLevelLineStyle,
				m_ViewPropModel.Screen.LineProp.TrendLevelLineWidth,
				e.NewValue
				);
		}

		private void ViewPropModel_Screen_LineTrendLevelLineStyleChanged(object sender, ValueChangedEventArgs<DtvoPenStyle> e)
		{
			SetViewPropModelScreenLineTrendLevelLineStyleAndWidthAndColor(
				e.NewValue,
				m_ViewPropModel.Screen.LineProp.TrendLevelLineWidth,
				m_ViewPropModel.Screen.LineProp.TrendLevelLineColor
				);
		}

		private void ViewPropModel_Screen_LineTrendLevelLineWidthChanged(object sender, ValueChangedEventArgs<int> e)
		{
			SetViewPropModelScreenLineTrendLevelLineStyleAndWidthAndColor(
				m_ViewPropModel.Screen.LineProp.TrendLevelLineStyle,
				e.NewValue,
				m_ViewPropModel.Screen.LineProp.TrendLevelLineColor
				);
		}

		/// <summary>
		/// Updates trend view with the LineProp\TrendPrognosLineStyle and LineProp\TrendPrognosLineWidth value from the
		/// properties model for screen.
		/// </summary>
		/// <param name="style">The style of trend prognosis line.</param>
		/// <param name="width">The width of trend prognosis line.</param>
		private void SetViewPropModelScreenLineTrendPrognosLineStyleAndWidth(DtvoPenStyle style, int width)
		{
			IDataScreenProp view = m_ViewObject as IDataScreenProp;
			Debug.Assert(view != null);
			view.setPrognosLineProp_scr(width, (ePenStyle)ValueConverter.DtvoPenStyleToePenStyle(style));
		}

		private void ViewPropModel_Screen_LineTrendPrognosLineStyleChanged(object sender, ValueChangedEventArgs<DtvoPenStyle> e)
		{
			// Style and width for the prognosis line travel together, so the unchanged one is read
			// from the model.
			SetViewPropModelScreenLineTrendPrognosLineStyleAndWidth(e.NewValue, m_ViewPropModel.Screen.LineProp.TrendPrognosLineWidth);
		}

		private void ViewPropModel_Screen_LineTrendPrognosLineWidthChanged(object sender, ValueChangedEventArgs<int> e)
		{
			SetViewPropModelScreenLineTrendPrognosLineStyleAndWidth(m_ViewPropModel.Screen.LineProp.TrendPrognosLineStyle, e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the LineProp\TrendColors and LineProp\TrendStyles value from the properties model for screen.
		/// </summary>
		/// <param name="colors">The colors of main trend lines.</param>
		/// <param name="styles">The styles of main trend lines.</param>
		protected virtual void SetViewPropModelScreenLineTrendColorsAndStyles(System.Drawing.Color[] colors, DtvoPenStyle[] styles)
		{
			// Colors and styles are sent as one pair of arrays. If either is still null the call
			// is skipped, and the OCX keeps its previous pens until both are set.
			if (colors == null || styles == null)
				return;
			IDataScreenProp view = m_ViewObject as IDataScreenProp;
			Debug.Assert(view != null);
			// Both arrays keep their input length, element for element. For example, three colors
			// and two styles are passed as three and two ints; nothing here checks that the
			// lengths match.
			view.setTrendsProp_scr(MakeColorIntArray(colors), MakePenStyleIntArray(styles));
		}

		private void ViewPropModel_Screen_LineTrendColorsChanged(object sender, ValueChangedEventArgs<System.Drawing.Color[]> e)
		{
			// A change to only the colors resends them with the current styles from the model.
			SetViewPropModelScreenLineTrendColorsAndStyles(e.NewValue, m_ViewPropModel.Screen.LineProp.TrendStyles);
		}

		private void ViewPropModel_Screen_LineTrendStylesChanged(object sender, ValueChangedEventArgs<DtvoPenStyle[]> e)
		{
			// A change to only the styles resends them with the current colors from the model.
			SetViewPropModelScreenLineTrendColorsAndStyles(m_ViewPropModel.Screen.LineProp.TrendColors, e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the PaneProp\BackColor value from the properties model for screen.
		/// </summary>
		/// <param name="color">The back color of plot area.</param>
		private void SetViewPropModelScreenPaneBackColor(System.Drawing.Color color)
		{
			IDataScreenProp view = m_ViewObject as IDataScreenProp;
			Debug.Assert(view != null);
			view.setBackColor_scr(System.Drawing.ColorTranslator.ToWin32(color));
		}

		private void ViewPropModel_Screen_PaneBackColorChanged(object sender, ValueChangedEventArgs<System.Drawing.Color> e)
		{
			SetViewPropModelScreenPaneBackColor(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the PaneProp\FrameColor value from the properties model for screen.
		/// </summary>
		/// <param name="color">The frame color of plot area.</param>
		private void SetViewPropModelScreenPaneFrameColor(System.Drawing.Color color)
		{
			IDataScreenProp view = m_ViewObject as IDataScreenProp;
			Debug.Assert(view != null);
			view.setFrameColor_scr(System.Drawing.ColorTranslator.ToWin32(color));
		}

		private void ViewPropModel_Screen_PaneFrameColorChanged(object sender, ValueChangedEventArgs<System.Drawing.Color> e)
		{
			SetViewPropModelScreenPaneFrameColor(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the PaneProp\GridVisible value from the properties model for screen.
		/// </summary>
		/// <param name="visible">True if the grid should be visible, otherwise false.</param>
		private void SetViewPropModelScreenPaneGridVisible(bool visible)
		{
			IDataScreenProp view = m_ViewObject as IDataScreenProp;
			Debug.Assert(view != null);
			view.setGrid_scr(visible);
		}

		private void ViewPropModel_Screen_PaneGridVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
		{
			SetViewPropModelScreenPaneGridVisible(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the AxisProp\TextHeight and AxisProp\TextColor value from the properties model for printer.
		/// </summary>
		/// <param name="height">The axis text height.</param>
		/// <param name="color">The axis text color.</param>
		private void SetViewPropModelPrinterAxisTextHeightAndColor(int height, System.Drawing.Color color)
		{
			IDataPrintProp view = m_ViewObject as IDataPrintProp;
			Debug.Assert(view != null);
			// The printer axis text call mirrors the screen one: color first, then height.
			view.setAxeTextProp_prn(System.Drawing.ColorTranslator.ToWin32(color), height);
		}

		private void ViewPropModel_Printer_AxisTextHeightChanged(object sender, ValueChangedEventArgs<int> e)
		{
			// The printer axis height and color share one OCX call, so the other value comes from
			// the printer model.
			SetViewPropModelPrinterAxisTextHeightAndColor(e.NewValue, m_ViewPropModel.Printer.AxisProp.TextColor);
		}

		private void ViewPropModel_Printer_AxisTextColorChanged(object sender, ValueChangedEventArgs<System.Drawing.Color> e)
		{
			// The current printer height is read from the model to go with the new color.
			SetViewPropModelPrinterAxisTextHeightAndColor(m_ViewPropModel.Printer.AxisProp.TextHeight, e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the AxisProp\Color value from the properties model for printer.
		/// </summary>
		/// <param name="color">The axis color.</param>
		private void SetViewPropModelPrinterAxisColor(System.Drawing.Color color)
		{
			IDataPrintProp view = m_ViewObject as IDataPrintProp;
			Debug.Assert(view != null);
			view.setAxeColor_prn(System.Drawing.ColorTranslator.ToWin32(color));
		}

		private void ViewPropModel_Printer_AxisColorChanged(object sender, ValueChangedEventArgs<System.Drawing.Color> e)
		{
			SetViewPropModelPrinterAxisColor(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the LineProp\TrendActiveWidth value from the properties model for printer.
		/// </summary>
		/// <param name="width">The width of active trend lines.</param>
		private void SetViewPropModelPrinterLineTrendActiveWidth(int width)
		{
			IDataPrintProp view = m_ViewObject as IDataPrintProp;
			Debug.Assert(view != null);
			view.setActiveTrendWidth_prn(width);
		}

		private void ViewPropModel_Printer_LineTrendActiveWidthChanged(object sender, ValueChangedEventArgs<int> e)
		{
			SetViewPropModelPrinterLineTrendActiveWidth(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the LineProp\TrendNonActiveWidth value from the properties model for printer.
		/// </summary>
		/// <param name="width">The width of other trend lines.</param>
		private void SetViewPropModelPrinterLineTrendNonActiveWidth(int width)
		{
			IDataPrintProp view = m_ViewObject as IDataPrintProp;
			Debug.Assert(view != null);
			view.setNonActiveTrendWidth_prn(width);
		}

		private void ViewPropModel_Printer_LineTrendNonActiveWidthChanged(object sender, ValueChangedEventArgs<int> e)
		{
			SetViewPropModelPrinterLineTrendNonActiveWidth(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the LineProp\TrendApprLineStyle and LineProp\TrendApprLineWidth value from the
		/// properties model for printer.
		/// </summary>
		/// <param name="style">The style of trend approximation line.</param>
		/// <param name="width">The width of trend approximation line.</param>
		private void SetViewPropModelPrinterLineTrendApprLineStyleAndWidth(DtvoPenStyle style, int width)
		{
			IDataPrintProp view = m_ViewObject as IDataPrintProp;
			Debug.Assert(view != null);
			// This mirrors the screen approximation line call, with width before style.
			view.setApprLineProp_prn(width, (ePenStyle)ValueConverter.DtvoPenStyleToePenStyle(style));
		}

		private void ViewPropModel_Printer_LineTrendApprLineStyleChanged(object sender, ValueChangedEventArgs<DtvoPenStyle> e)
		{
			// The unchanged printer width is read from the model to accompany the new style.
			SetViewPropModelPrinterLineTrendApprLineStyleAndWidth(e.NewValue, m_ViewPropModel.Printer.LineProp.TrendApprLineWidth);
		}

		private void ViewPropModel_Printer_LineTrendApprLineWidthChanged(object sender, ValueChangedEventArgs<int> e)
		{
			SetViewPropModelPrinterLineTrendApprLineStyleAndWidth(m_ViewPropModel.Printer.LineProp.TrendApprLineStyle, e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the LineProp\TrendLevelLineStyle, LineProp\TrendLevelLineWidth and
		/// LineProp\TrendLevelLineColor value from the properties model for printer.
		/// </summary>
		/// <param name="style">The style of trend level line.</param>
		/// <param name="width">The width of trend level line.</param>
		/// <param name="color">The color of trend level line.</param>
		private void SetViewPropModelPrinterLineTrendLevelLineStyleAndWidthAndColor(DtvoPenStyle style, int width, System.Drawing.Color color)
		{
			IDataPrintProp view = m_ViewObject as IDataPrintProp;
			Debug.Assert(view != null);
			// Argument order is color, width, style, the same as for the screen level line.
			view.setLevelLineProp_prn(
				System.Drawing.ColorTranslator.ToWin32(color),
				width,
				(ePenStyle)ValueConverter.DtvoPenStyleToePenStyle(style)
				);
		}

		private void ViewPropModel_Printer_LineTrendLevelLineColorChanged(object sender, ValueChangedEventArgs<System.Drawing.Color> e)
		{
			// All three printer level line values are resent, with the two unchanged ones taken
			// from the printer model.
			SetViewPropModelPrinterLineTrendLevelLineStyleAndWidthAndColor(
				m_ViewPropModel.Printer.LineProp.TrendLevelLineStyle,
				m_ViewPropModel.Printer.LineProp.TrendLevelLineWidth,
				e.NewValue
				);
		}

		private void ViewPropModel_Printer_LineTrendLevelLineStyleChanged(object sender, ValueChangedEventArgs<DtvoPenStyle> e)
		{
			SetViewPropModelPrinterLineTrendLevelLineStyleAndWidthAndColor(
				e.NewValue,
				m_ViewPropModel.Printer.LineProp.TrendLevelLineWidth,
				m_ViewPropModel.Printer.LineProp.TrendLevelLineColor
				);
		}

		private void ViewPropModel_Printer_LineTrendLevelLineWidthChanged(object sender, ValueChangedEventArgs<int> e)
		{
			SetViewPropModelPrinterLineTrendLevelLineStyleAndWidthAndColor(
				m_ViewPropModel.Printer.LineProp.TrendLevelLineStyle,
				e.NewValue,
				m_ViewPropModel.Printer.LineProp.TrendLevelLineColor
				);
		}

		/// <summary>
		/// Updates trend view with the LineProp\TrendPrognosLineStyle and LineProp\TrendPrognosLineWidth value from the
		/// properties model for printer.
		/// </summary>
		/// <param name="style">The style of trend prognosis line.</param>
		/// <param name="width">The width of trend prognosis line.</param>
		private void SetViewPropModelPrinterLineTrendPrognosLineStyleAndWidth(DtvoPenStyle style, int width)
		{
			IDataPrintProp view = m_ViewObject as IDataPrintProp;
			Debug.Assert(view != null);
			view.setPrognosLineProp_prn(width, (ePenStyle)ValueConverter.DtvoPenStyleToePenStyle(style));
		}

		private void ViewPropModel_Printer_LineTrendPrognosLineStyleChanged(object sender, ValueChangedEventArgs<DtvoPenStyle> e)
		{
			// The current printer prognosis width is paired with the new style.
			SetViewPropModelPrinterLineTrendPrognosLineStyleAndWidth(e.NewValue, m_ViewPropModel.Printer.LineProp.TrendPrognosLineWidth);
		}

		private void ViewPropModel_Printer_LineTrendPrognosLineWidthChanged(object sender, ValueChangedEventArgs<int> e)
		{
			SetViewPropModelPrinterLineTrendPrognosLineStyleAndWidth(m_ViewPropModel.Printer.LineProp.TrendPrognosLineStyle, e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the LineProp\TrendColors and LineProp\TrendStyles value from the properties model for printer.
		/// </summary>
		/// <param name="colors">The colors of main trend lines.</param>
		/// <param name="styles">The styles of main trend lines.</param>
		private void SetViewPropModelPrinterLineTrendColorsAndStyles(System.Drawing.Color[] colors, DtvoPenStyle[] styles)
		{
			// The printer pens are skipped while either array is null, the same rule as for the
			// screen pens.
			if (colors == null || styles == null)
				return;
			IDataPrintProp view = m_ViewObject as IDataPrintProp;
			Debug.Assert(view != null);
			view.setTrendsProp_prn(MakeColorIntArray(colors), MakePenStyleIntArray(styles));
		}

		private void ViewPropModel_Printer_LineTrendColorsChanged(object sender, ValueChangedEventArgs<System.Drawing.Color[]> e)
		{
			// New printer colors are paired with the current printer styles from the model.
			SetViewPropModelPrinterLineTrendColorsAndStyles(e.NewValue, m_ViewPropModel.Printer.LineProp.TrendStyles);
		}

		private void ViewPropModel_Printer_LineTrendStylesChanged(object sender, ValueChangedEventArgs<DtvoPenStyle[]> e)
		{
			// New printer styles are paired with the current printer colors from the model.
			SetViewPropModelPrinterLineTrendColorsAndStyles(m_ViewPropModel.Printer.LineProp.TrendColors, e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the PaneProp\BackColor value from the properties model for printer.
		/// </summary>
		/// <param name="color">The back color of plot area.</param>
		private void SetViewPropModelPrinterPaneBackColor(System.Drawing.Color color)
		{
			IDataPrintProp view = m_ViewObject as IDataPrintProp;
			Debug.Assert(view != null);
			view.setBackColor_prn(System.Drawing.ColorTranslator.ToWin32(color));
		}

		private void ViewPropModel_Printer_PaneBackColorChanged(object sender, ValueChangedEventArgs<System.Drawing.Color> e)
		{
			SetViewPropModelPrinterPaneBackColor(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the PaneProp\FrameColor value from the properties model for printer.
		/// </summary>
		/// <param name="color">The frame color of plot area.</param>
		private void SetViewPropModelPrinterPaneFrameColor(System.Drawing.Color color)
		{
			IDataPrintProp view = m_ViewObject as IDataPrintProp;
			Debug.Assert(view != null);
			view.setFrameColor_prn(System.Drawing.ColorTranslator.ToWin32(color));
		}

		private void ViewPropModel_Printer_PaneFrameColorChanged(object sender, ValueChangedEventArgs<System.Drawing.Color> e)
		{
			SetViewPropModelPrinterPaneFrameColor(e.NewValue);
		}

		/// <summary>
		/// Updates trend view with the PaneProp\GridVisible value from the properties model for printer.
		/// </summary>
		/// <param name="visible">True if the grid should be visible, otherwise false.</param>
		private void SetViewPropModelPrinterPaneGridVisible(bool visible)
		{
			IDataPrintProp view = m_ViewObject as IDataPrintProp;
			Debug.Assert(view != null);
			view.setGrid_prn(visible);
		}

		private void ViewPropModel_Printer_PaneGridVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
		{
			SetViewPropModelPrinterPaneGridVisible(e.NewValue);
		}
		#endregion

		#region IDtvo_View Members (trend view object methods)
		/// <summary>
		/// Returns the OCX object of the trend view.
		/// </summary>
		public ITrendsViewX getTrendsViewX()
		{
			// This is the wrapper's OCX object obtained in InitializeActiveX. It is the same
			// object every ITrendsListProp, IArgZoneProp and similar cast in this class is made
			// on.
			return m_ViewObject;
		}

		/// <summary>
		/// Type of the view.
		/// </summary>
		public virtual DtvoView ViewType
		{
			get
			{
				// Derived views override this so callers can tell the view kinds apart. This class
				// always reports the time-dependence view.
				return DtvoView.ParameterDependenceFromTimeView;
			}
		}

		/// <summary>
		/// Initializes a trend view to interact with its OCX object wrapper (_DtvTrendView) using<see cref="AxHost"/>.
		/// </summary>
		public virtual void ActivateControl()
		{
			// clear everything
			DeactivateControl();

			// initialize OCX
			m_ViewObject.init(null, m_InitPropModel.Language, null, this.UserPropStorage);
			IViewProp viewTmp = m_ViewObject as IViewProp;
			Debug.Assert(viewTmp != null);
			// View properties are loaded right after init and before m_Activated is set. An
			// exception here leaves the control marked not ready, so Save/Load calls will keep
			// throwing DtvNotInitException.
			viewTmp.loadProp(this.ViewPropStorage);

			// disable drag and drop
			IDragDropProp DnD = m_ViewObject as IDragDropProp;
			Debug.Assert(DnD != null);
			// The OCX may refuse these drag and drop calls. Their exceptions are swallowed so that
			// activation still completes and the flag below is set.
			try
			{
				DnD.enableDragDropAdd(false);
				DnD.enableDragDropDelete(false);
			}
			catch { }

			// indicate OCX is ready
			m_Activated = true;
		}

		/// <summary>
		/// Calls the corresponding method of OCX (_DtvTrendView).
		/// </summary>
		/// <param name="storage">A OLE-storage object allocated for the whole device.</param>
		void IDtvo_View.SaveUserProp(UnsafeNativeMethods.IStorage storage)
		{
			// Every storage call requires a prior ActivateControl. Calling before that throws
			// instead of reaching an OCX that was never initialised.
			if (!m_Activated)
				throw new DtvNotInitException();
			IUserProp view = m_ViewObject as IUserProp;
			Debug.Assert(view != null);
			view.saveUserProp(storage);
		}

		/// <summary>
		/// Calls the corresponding method of OCX (_DtvTrendView).
		/// </summary>
		/// <param name="storage">A OLE-storage object allocated for the whole device.</param>
		void IDtvo_View.LoadUserProp(UnsafeNativeMethods.IStorage storage)
		{
			// This has the same readiness rule as SaveUserProp: it throws until ActivateControl
			// has completed.
			if (!m_Activated)
				throw new DtvNotInitException();
			IUserProp view = m_ViewObject as IUserProp;
			Debug.Assert(view != null);
			view.loadUserProp(storage);
		}

		/// <summary>
		/// Calls the corresponding method of OCX (_DtvTrendView).
		/// </summary>
		/// <param name="storage">A OLE-storage object allocated for the whole device.</param>
		void IDtvo_View.SaveViewProp(UnsafeNativeMethods.IStorage storage)
		{
			// Saving view properties is refused until activation, because the OCX has no loaded
			// properties before then.
			if (!m_Activated)
				throw new DtvNotInitException();
			IViewProp view = m_ViewObject as IViewProp;
			Debug.Assert(view != null);
			view.saveProp(storage);
		}

		/// <summary>
		/// Calls the corresponding method of OCX (_DtvTrendView).
		/// </summary>
		/// <param name="storage">A OLE-storage object allocated for the whole device.</param>
		void IDtvo_View.LoadViewProp(UnsafeNativeMethods.IStorage storage)
		{
			// Loading view properties is refused until activation, which keeps init and loadProp
			// ordered before any external load.
			if (!m_Activated)
				throw new DtvNotInitException();
			IViewProp view = m_ViewObject as IViewProp;
			Debug.Assert(view != null);
			view.loadProp(storage);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Deactivetes OCX object and clears trend view.
		/// </summary>
		public virtual void DeactivateControl()
		{
			// if OCX is ready...
			if (m_Activated)
			{
				// save view properties
				IViewProp view = m_ViewObject as IViewProp;
				Debug.Assert(view != null);
				// View properties are written to the overridable storage before the flag is
				// cleared. With the base null storage, the OCX receives null.
				view.saveProp(this.ViewPropStorage);
				// indicate OCX is not ready
				m_Activated = false;
			}
		}

		/// <summary>
		/// A OLE-storage object for the storage of user properties.<para/>
		/// May be null.
		/// </summary>
		protected virtual UnsafeNativeMethods.IStorage UserPropStorage
		{
			get
			{
				// The base view keeps no user properties. A derived view overrides this to give
				// the OCX a storage at init time.
				return null;
			}
		}

		/// <summary>
		/// A OLE-storage object for the storage of view properties.<para/>
		/// May be null.
		/// </summary>
		protected virtual UnsafeNativeMethods.IStorage ViewPropStorage
		{
			get
			{
				// The base view keeps no view properties. Both ActivateControl and
				// DeactivateControl pass this value to the OCX.
				return null;
			}
		}

		/// <summary>
		/// Checks if the given array contains the given id, i.e. if an OLE tag with such id is already shown 
		/// in this trend view.
		/// </summary>
		/// <param name="tagIDArray">The array to be checked.</param>
		/// <param name="TagId">OLE tag id.</param>
		/// <returns>True if the array contains the given id, otherwise false.</returns>
		protected bool HasInTagShowingIDSArray(TagID_Array tagIDArray, uint TagId)
		{
			// This is a linear scan over the OLE array, so its cost grows with the number of shown
			// tags. A null array counts as containing nothing.
			if (tagIDArray != null)
				for (int i = 0; i < tagIDArray.OLE_GetCount(); i++)
					if (tagIDArray.get_OLE_GetAt(i).CompareTo(TagId) == 0)
						return true;
			return false;
		}

		/// <summary>
		/// Checks if the given OLE family data objects are equal, i.e. if they have the same OLE tags.
		/// </summary>
		/// <param name="data1">The first OLE family data object.</param>
		/// <param name="data2">The second OLE family data object.</param>
		/// <returns>True if the objects are equal, otherwise false.</returns>
		protected bool EqualsExIOLEFamilyData(IOLEFamilyData data1, IOLEFamilyData data2)
		{
			// A null on either side counts as "not equal", which makes the caller treat the data
			// as new.
			if (data1 == null || data2 == null)
				return false;
			// The comparison is positional: two families holding the same tag ids in a different
			// order are reported as different.
			if (data1.TagCount != data2.TagCount)
				return false;
			for (ushort i = 0; i < data1.TagCount; i++)
			{
				Trend trend1 = data1.get_TrendByIndex(i);
				Trend trend2 = data2.get_TrendByIndex(i);
				if (trend1 == null || trend2 == null)
					return false;
				// Only tag ids are compared, so families with the same tags but different samples
				// count as equal.
				if (trend1.Header.Data.fTagID != trend2.Header.Data.fTagID)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Loads OLE family data into the OCX object of the trend view.
		/// </summary>
		/// <param name="familyData">OLE family data.</param>
		protected void LoadData(IOLEFamilyData familyData)
		{
			// A null family means "show nothing": the view is cleared and no OCX state is read.
			if (familyData == null)
			{
				ClearData();
				return;
			}
			object list = null;
			ITrendsFamily view = null;
			try
			{
				// The OCX is taken fresh from the host here instead of from m_ViewObject, and it
				// is cast directly, so a wrong interface throws inside the try rather than
				// yielding null.
				view = (ITrendsFamily)m_ActiveX.GetOcx();
				Debug.Assert(view != null);
				if (view != null)
				{
					// The OCX hands the current family back through an out parameter, which may be
					// null when nothing has been loaded yet. In that case the comparison, the
					// release and the read of the shown trends are all skipped, so list stays
					// null.
					view.getFamily(out object oleFamilyData);
					if (oleFamilyData != null)
					{
						IOLEFamilyData currentFamilyData = (IOLEFamilyData)oleFamilyData;
						// The comparison is used only to decide whether the new family must be
						// loaded before the shown trends are read back. That way the list reflects
						// the tags the OCX holds right now.
						if (!EqualsExIOLEFamilyData(currentFamilyData, familyData))
							view.loadFamily(familyData);
						// GetIUnknownForObject adds a COM reference, and this Release gives it
						// back. The net count on the returned family object is therefore
						// unchanged, and the runtime callable wrapper still owns its own
						// reference.
						System.Runtime.InteropServices.Marshal.Release(System.Runtime.InteropServices.Marshal.GetIUnknownForObject(oleFamilyData));
						// This captures which tags are ticked before the data is cleared, so their
						// visibility can be restored after the reload below.
						view.getShowingTrends(out list);
					}
				}
			}
			catch { }
			// The view is always cleared and the given family reloaded, whether or not the
			// comparison above already loaded it.
			ClearData();
			view.loadFamily(familyData);
			// initialize the check-boxes
			TagID_Array idArray = (TagID_Array)list;
			// With a null list no showTrend call is made, so the OCX keeps its own default
			// visibility for every tag.
			int count = 0;
			if (idArray != null)
				count = idArray.OLE_GetCount();
			if (idArray != null)
			{
				// When some tags were shown before, each tag of the new family is shown only if
				// its id was in that list. For example, if ids 3 and 7 were ticked and the new
				// family holds 3, 5 and 7, then 3 and 7 stay visible and 5 is hidden.
				if (count != 0)
					for (ushort i = 0; i < familyData.TagCount; i++)
					{
						Trend trend = familyData.get_TrendByIndex(i);
						// Null trend entries are skipped rather than aborting the loop, so the
						// remaining tags still get their visibility set.
						if (trend != null)
							view.showTrend(trend.Header.Data.fTagID, HasInTagShowingIDSArray(idArray, trend.Header.Data.fTagID));
					}
				else
					for (ushort i = 0; i < familyData.TagCount; i++)
					{
						Trend trend = familyData.get_TrendByIndex(i);
						if (trend != null)
							view.showTrend(trend.Header.Data.fTagID, false);
					}
			}
			// This gives back the reference added by GetIUnknownForObject on the shown-trends
			// array, matching the release done for the family object above.
			if (list != null)
				System.Runtime.InteropServices.Marshal.Release(System.Runtime.InteropServices.Marshal.GetIUnknownForObject(list));
		}

		/// <summary>
		/// Executes corresponding method of OCX of a trend view.
		/// </summary>
		protected void ClearData()
		{
			ITrendsFamily view = m_ViewObject as ITrendsFamily;
			Debug.Assert(view != null);
			// Clearing removes the loaded data from the OCX; LoadData calls this both for a null
			// family and before every reload.
			view.clearData();
		}
		#endregion
	}
}
