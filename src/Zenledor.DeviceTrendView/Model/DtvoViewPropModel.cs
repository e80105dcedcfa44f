/*
 * Holds the trend display's view properties as two graph property sets of the same type, one for
 * screen and one for printer, each made of pane, axis and line groups. Every setting is a
 * ChangeTrackingValue: callers write through the explicit IDtvo_* setters, while internal readers
 * use the typed getters and subscribe to per-setting change events, which are forwarded to the
 * tracked value's own ValueChanged event. A commit on the outer model raises BeforeUpdate, commits
 * screen and then printer, and then raises AfterUpdate. Each graph set commits its pane, axis and
 * line groups, and these call AcceptChanges on every tracked value they own.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

using Zenledor.ApfTrendView.Tools;

namespace Zenledor.DeviceTrendView.Model
{
	/// <summary>
	/// Model for view properties.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	internal sealed class DtvoViewPropModel : IDtvo_ViewProp, IDtvo_Update, IDtvo_UpdateEvents
	{
		// Event for before-update notification.
		public event EventHandler<CancelUpdateEventArgs> BeforeUpdate;

		// Event for after-update notification.
		public event EventHandler<UpdateEventArgs> AfterUpdate;

		// Screen graph properties.
		private readonly DtvoGraphProp m_Screen = new DtvoGraphProp();

		// Printer graph properties.
		private readonly DtvoGraphProp m_Printer = new DtvoGraphProp();

		/// <summary>
		/// Callers that hold only IDtvo_ViewProp get the same instance that Screen returns, typed
		/// as its interface, so they reach the setters but not the typed getters and change events.
		/// </summary>
		IDtvo_GraphProp IDtvo_ViewProp.Screen
		{
			get { return Screen; }
		}

		/// <summary>
		/// This returns the same instance as Printer, typed as its interface.
		/// </summary>
		IDtvo_GraphProp IDtvo_ViewProp.Printer
		{
			get { return Printer; }
		}

		/// <summary>
		/// Both graph sets are built by field initializers, so the model is complete once it is
		/// constructed.
		/// </summary>
		public DtvoViewPropModel()
		{
		}

		/// <summary>
		/// The commit runs in a fixed order. BeforeUpdate comes first, so a handler's cancel reason
		/// is thrown before any value is accepted. Then screen is committed before printer, and
		/// AfterUpdate is raised only after both returned. If BeforeUpdate throws, neither set is
		/// committed and AfterUpdate is not raised.
		/// </summary>
		void IDtvo_Update.Commit()
		{
			// An exception thrown by OnBeforeUpdate leaves Commit unchanged, with nothing after
			// this line running.
			OnBeforeUpdate();

			((IDtvo_Update)m_Screen).Commit();
			((IDtvo_Update)m_Printer).Commit();

			OnAfterUpdate();
		}

		/// <summary>
		/// Gets screen graph properties.
		/// </summary>
		internal DtvoGraphProp Screen
		{
			get { return m_Screen; }
		}

		/// <summary>
		/// Gets printer graph properties.
		/// </summary>
		internal DtvoGraphProp Printer
		{
			get { return m_Printer; }
		}

		/// <summary>
		/// Raises the BeforeUpdate event.
		/// </summary>
		private void OnBeforeUpdate()
		{
			// The delegate is copied to a local first, so a handler that unsubscribes between the
			// null check and the call cannot lead to a null invocation.
			EventHandler<CancelUpdateEventArgs> eh = BeforeUpdate;
			if (eh != null)
			{
				// All subscribers receive this one args object, tagged with the ViewProp model
				// type.
				CancelUpdateEventArgs e = new CancelUpdateEventArgs(DtvoModelType.ViewProp);
				eh(this, e);
				// CancelReason is read only after every handler has run, and a non-null reason is
				// thrown as it is. With no subscribers the update cannot be cancelled.
				if (e.CancelReason != null)
					throw e.CancelReason;
			}
		}

		/// <summary>
		/// Raises the AfterUpdate event.
		/// </summary>
		private void OnAfterUpdate()
		{
			// The same local-copy pattern is used here. AfterUpdate carries no cancel option, only
			// the ViewProp tag identifying the source.
			EventHandler<UpdateEventArgs> eh = AfterUpdate;
			if (eh != null)
				eh(this, new UpdateEventArgs(DtvoModelType.ViewProp));
		}

		/// <summary>
		/// Holds pane properties.
		/// </summary>
		internal class DtvoPaneProp : IDtvo_PaneProp, IDtvo_Update
		{
			// Grid visibility.
			private readonly ChangeTrackingValue<bool> m_GridVisible = new ChangeTrackingValue<bool>(true);

			// Pane background color.
			private readonly ChangeTrackingValue<Color> m_BackColor = new ChangeTrackingValue<Color>(SystemColors.ButtonFace);

			// Pane frame color.
			private readonly ChangeTrackingValue<Color> m_FrameColor = new ChangeTrackingValue<Color>(SystemColors.ControlText);

			/// <summary>
			/// Each setter only stores the new value in its tracked field; AcceptChanges for it is
			/// left to Commit.
			/// </summary>
			void IDtvo_PaneProp.SetGridVisible(bool visible)
			{
				m_GridVisible.Value = visible;
			}

			void IDtvo_PaneProp.SetBackColor(Color color)
			{
				m_BackColor.Value = color;
			}

			void IDtvo_PaneProp.SetFrameColor(Color color)
			{
				m_FrameColor.Value = color;
			}

			/// <summary>
			/// This accepts the pending changes of all three pane values. Within this class it runs
			/// only from DtvoGraphProp's commit.
			/// </summary>
			void IDtvo_Update.Commit()
			{
				m_GridVisible.AcceptChanges();
				m_BackColor.AcceptChanges();
				m_FrameColor.AcceptChanges();
			}

			internal bool GridVisible
			{
				get { return m_GridVisible.Value; }
			}

			/// <summary>
			/// The event accessors forward each subscription straight to the tracked value, so the
			/// handlers live there and the class keeps no delegate field of its own.
			/// </summary>
			internal event EventHandler<ValueChangedEventArgs<bool>> GridVisibleChanged
			{
				add { m_GridVisible.ValueChanged += value; }
				remove { m_GridVisible.ValueChanged -= value; }
			}

			internal Color BackColor
			{
				get { return m_BackColor.Value; }
			}

			internal event EventHandler<ValueChangedEventArgs<Color>> BackColorChanged
			{
				add { m_BackColor.ValueChanged += value; }
				remove { m_BackColor.ValueChanged -= value; }
			}

			internal Color FrameColor
			{
				get { return m_FrameColor.Value; }
			}

			internal event EventHandler<ValueChangedEventArgs<Color>> FrameColorChanged
			{
				add { m_FrameColor.ValueChanged += value; }
				remove { m_FrameColor.ValueChanged -= value; }
			}
		}

		/// <summary>
		/// Holds axis properties.
		/// </summary>
		internal class DtvoAxisProp : IDtvo_AxisProp, IDtvo_Update
		{
			// Color.
			private readonly ChangeTrackingValue<Color> m_Color = new ChangeTrackingValue<Color>(Color.Blue);

			// Text color.
			private readonly ChangeTrackingValue<Color> m_TextColor = new ChangeTrackingValue<Color>(SystemColors.ControlText);

			// Text height.
			private readonly ChangeTrackingValue<int> m_TextHeight = new ChangeTrackingValue<int>(10);

			/// <summary>
			/// The defaults from the field initializers are a blue axis, ControlText-colored text
			/// and a text height of 10.
			/// </summary>
			void IDtvo_AxisProp.SetColor(Color color)
			{
				m_Color.Value = color;
			}

			void IDtvo_AxisProp.SetTextColor(Color color)
			{
				m_TextColor.Value = color;
			}

			void IDtvo_AxisProp.SetTextHeight(int height)
			{
				m_TextHeight.Value = height;
			}

			/// <summary>
			/// This accepts color, text color and text height together, as part of the enclosing
			/// graph set's commit.
			/// </summary>
			void IDtvo_Update.Commit()
			{
				m_Color.AcceptChanges();
				m_TextColor.AcceptChanges();
				m_TextHeight.AcceptChanges();
			}

			internal Color Color
			{
				get { return m_Color.Value; }
			}

			internal event EventHandler<ValueChangedEventArgs<Color>> ColorChanged
			{
				add { m_Color.ValueChanged += value; }
				remove { m_Color.ValueChanged -= value; }
			}

			internal Color TextColor
			{
				get { return m_TextColor.Value; }
			}

			internal event EventHandler<ValueChangedEventArgs<Color>> TextColorChanged
			{
				add { m_TextColor.ValueChanged += value; }
				remove { m_TextColor.ValueChanged -= value; }
			}

			internal int TextHeight
			{
				get { return m_TextHeight.Value; }
			}

			internal event EventHandler<ValueChangedEventArgs<int>> TextHeightChanged
			{
				add { m_TextHeight.ValueChanged += value; }
				remove { m_TextHeight.ValueChanged -= value; }
			}
		}

		/// <summary>
		/// Holds line properties.
		/// </summary>
		internal class DtvoLineProp : IDtvo_LineProp, IDtvo_Update
		{
			/// <summary>
			/// Builds the per-trend defaults: 32 colors, all Blue, and 32 pen styles, all Solid,
			/// one slot for each trend index. The arrays are filled before they are wrapped, so
			/// each tracked value starts fully populated rather than holding the Color.Empty
			/// entries that new Color[32] gives.
			/// </summary>
			internal DtvoLineProp()
			{
				Color[] trendColors = new Color[32];
				for (int i = 0; i < trendColors.Length; i++)
					trendColors[i] = Color.Blue;
				// Field initializers run before this body, so the scalar settings are already set
				// here. The two array fields have no initializer and are assigned only in this
				// constructor, which readonly allows.
				m_TrendColors = new ChangeTrackingValue<Color[]>(trendColors);

				DtvoPenStyle[] trendStyles = new DtvoPenStyle[32];
				for (int i = 0; i < trendStyles.Length; i++)
					trendStyles[i] = DtvoPenStyle.Solid;
				m_TrendStyles = new ChangeTrackingValue<DtvoPenStyle[]>(trendStyles);
			}

			// Appraisal trendline width.
			private readonly ChangeTrackingValue<int> m_TrendApprLineWidth = new ChangeTrackingValue<int>(1);

			// Appraisal trendline style.
			private readonly ChangeTrackingValue<DtvoPenStyle> m_TrendApprLineStyle = new ChangeTrackingValue<DtvoPenStyle>(DtvoPenStyle.Dash);

			// Prognose trendline width.
			private readonly ChangeTrackingValue<int> m_TrendPrognosLineWidth = new ChangeTrackingValue<int>(1);

			// Prognose trendline style.
			private readonly ChangeTrackingValue<DtvoPenStyle> m_TrendPrognosLineStyle = new ChangeTrackingValue<DtvoPenStyle>(DtvoPenStyle.DashDot);

			// Level line color.
			private readonly ChangeTrackingValue<Color> m_TrendLevelLineColor = new ChangeTrackingValue<Color>(Color.Silver);

			// Level line width.
			private readonly ChangeTrackingValue<int> m_TrendLevelLineWidth = new ChangeTrackingValue<int>(1);

			// Level line style.
			private readonly ChangeTrackingValue<DtvoPenStyle> m_TrendLevelLineStyle = new ChangeTrackingValue<DtvoPenStyle>(DtvoPenStyle.Solid);

			// Active arrow width.
			private readonly ChangeTrackingValue<int> m_TrendActiveWidth = new ChangeTrackingValue<int>(3);

			// Nonactive arrow width.
			private readonly ChangeTrackingValue<int> m_TrendNonActiveWidth = new ChangeTrackingValue<int>(1);

			// Trend array active colors.
			private readonly ChangeTrackingValue<Color[]> m_TrendColors;

			// Trend array styles.
			private readonly ChangeTrackingValue<DtvoPenStyle[]> m_TrendStyles;

			// Line of nonactive tracks color.
			private readonly ChangeTrackingValue<Color> m_TrackNonActiveColor = new ChangeTrackingValue<Color>(Color.Red);

			// Line of active track color.
			private readonly ChangeTrackingValue<Color> m_TrackActiveColor = new ChangeTrackingValue<Color>(Color.Silver);

			/// <summary>
			/// The line defaults are width 1 for appraisal, prognosis and level lines, Dash and
			/// DashDot for appraisal and prognosis, silver solid level lines, and arrow widths of 3
			/// when active and 1 when not.
			/// </summary>
			void IDtvo_LineProp.SetTrendApprLineWidth(int width)
			{
				m_TrendApprLineWidth.Value = width;
			}

			void IDtvo_LineProp.SetTrendApprLineStyle(DtvoPenStyle style)
			{
				m_TrendApprLineStyle.Value = style;
			}

			void IDtvo_LineProp.SetTrendPrognosLineWidth(int width)
			{
				m_TrendPrognosLineWidth.Value = width;
			}

			void IDtvo_LineProp.SetTrendPrognosLineStyle(DtvoPenStyle style)
			{
				m_TrendPrognosLineStyle.Value = style;
			}

			void IDtvo_LineProp.SetTrendLevelLineColor(Color color)
			{
				m_TrendLevelLineColor.Value = color;
			}

			void IDtvo_LineProp.SetTrendLevelLineWidth(int width)
			{
				m_TrendLevelLineWidth.Value = width;
			}

			void IDtvo_LineProp.SetTrendLevelLineStyle(DtvoPenStyle style)
			{
				m_TrendLevelLineStyle.Value = style;
			}

			void IDtvo_LineProp.SetTrendActiveWidth(int width)
			{
				m_TrendActiveWidth.Value = width;
			}

			void IDtvo_LineProp.SetTrendNonActiveWidth(int width)
			{
				m_TrendNonActiveWidth.Value = width;
			}

			/// <summary>
			/// Replaces the whole color array in a single assignment. This class has no setter for
			/// one entry, so changing a single trend's color means passing a full array.
			/// </summary>
			void IDtvo_LineProp.SetTrendColors(Color[] colors)
			{
				m_TrendColors.Value = colors;
			}

			/// <summary>
			/// Styles are replaced as a whole array, in the same way as colors.
			/// </summary>
			void IDtvo_LineProp.SetTrendStyles(DtvoPenStyle[] styles)
			{
				m_TrendStyles.Value = styles;
			}

			void IDtvo_LineProp.SetTrackNonActiveColor(Color color)
			{
				m_TrackNonActiveColor.Value = color;
			}

			void IDtvo_LineProp.SetTrackActiveColor(Color color)
			{
				m_TrackActiveColor.Value = color;
			}

			/// <summary>
			/// Accepts all 13 line settings, including both arrays. A setting added to this class
			/// must also be added here, or its changes are never accepted.
			/// </summary>
			void IDtvo_Update.Commit()
			{
				m_TrendApprLineWidth.AcceptChanges();
				m_TrendApprLineStyle.AcceptChanges();
				m_TrendPrognosLineWidth.AcceptChanges();
				m_TrendPrognosLineStyle.AcceptChanges();
				m_TrendLevelLineColor.AcceptChanges();
				m_TrendLevelLineWidth.AcceptChanges();
				m_TrendLevelLineStyle.AcceptChanges();
				m_TrendActiveWidth.AcceptChanges();
				m_TrendNonActiveWidth.AcceptChanges();
				m_TrendColors.AcceptChanges();
				m_TrendStyles.AcceptChanges();
				m_TrackNonActiveColor.AcceptChanges();
				m_TrackActiveColor.AcceptChanges();
			}

			internal int TrendApprLineWidth
			{
				get { return m_TrendApprLineWidth.Value; }
			}

			internal event EventHandler<ValueChangedEventArgs<int>> TrendApprLineWidthChanged
			{
				add { m_TrendApprLineWidth.ValueChanged += value; }
				remove { m_TrendApprLineWidth.ValueChanged -= value; }
			}

			internal DtvoPenStyle TrendApprLineStyle
			{
				get { return m_TrendApprLineStyle.Value; }
			}

			internal event EventHandler<ValueChangedEventArgs<DtvoPenStyle>> TrendApprLineStyleChanged
			{
				add { m_TrendApprLineStyle.ValueChanged += value; }
				remove { m_TrendApprLineStyle.ValueChanged -= value; }
			}

			internal int TrendPrognosLineWidth
			{
				get { return m_TrendPrognosLineWidth.Value; }
			}

			internal event EventHandler<ValueChangedEventArgs<int>> TrendPrognosLineWidthChanged
			{
				add { m_TrendPrognosLineWidth.ValueChanged += value; }
				remove { m_TrendPrognosLineWidth.ValueChanged -= value; }
			}

			internal DtvoPenStyle TrendPrognosLineStyle
			{
				get { return m_TrendPrognosLineStyle.Value; }
			}

			internal event EventHandler<ValueChangedEventArgs<DtvoPenStyle>> TrendPrognosLineStyleChanged
			{
				add { m_TrendPrognosLineStyle.ValueChanged += value; }
				remove { m_TrendPrognosLineStyle.ValueChanged -= value; }
			}

			internal Color TrendLevelLineColor
			{
				get { return m_TrendLevelLineColor.Value; }
			}

			internal event EventHandler<ValueChangedEventArgs<Color>> TrendLevelLineColorChanged
			{
				add { m_TrendLevelLineColor.ValueChanged += value; }
				remove { m_TrendLevelLineColor.ValueChanged -= value; }
			}

			internal int TrendLevelLineWidth
			{
				get { return m_TrendLevelLineWidth.Value; }
			}

			internal event EventHandler<ValueChangedEventArgs<int>> TrendLevelLineWidthChanged
			{
				add { m_TrendLevelLineWidth.ValueChanged += value; }
				remove { m_TrendLevelLineWidth.ValueChanged -= value; }
			}

			internal DtvoPenStyle TrendLevelLineStyle
			{
				get { return m_TrendLevelLineStyle.Value; }
			}

			internal event EventHandler<ValueChangedEventArgs<DtvoPenStyle>> TrendLevelLineStyleChanged
			{
				add { m_TrendLevelLineStyle.ValueChanged += value; }
				remove { m_TrendLevelLineStyle.ValueChanged -= value; }
			}

			internal int TrendActiveWidth
			{
				get { return m_TrendActiveWidth.Value; }
			}

			internal event EventHandler<ValueChangedEventArgs<int>> TrendActiveWidthChanged
			{
				add { m_TrendActiveWidth.ValueChanged += value; }
				remove { m_TrendActiveWidth.ValueChanged -= value; }
			}

			internal int TrendNonActiveWidth
			{
				get { return m_TrendNonActiveWidth.Value; }
			}

			internal event EventHandler<ValueChangedEventArgs<int>> TrendNonActiveWidthChanged
			{
				add { m_TrendNonActiveWidth.ValueChanged += value; }
				remove { m_TrendNonActiveWidth.ValueChanged -= value; }
			}

			/// <summary>
			/// The getter returns the array held by the tracked value, indexed by trend number.
			/// </summary>
			internal Color[] TrendColors
			{
				get { return m_TrendColors.Value; }
			}

			/// <summary>
			/// As with the scalar settings, subscribers are attached to the tracked value's
			/// ValueChanged event rather than stored in this class.
			/// </summary>
			internal event EventHandler<ValueChangedEventArgs<Color[]>> TrendColorsChanged
			{
				add { m_TrendColors.ValueChanged += value; }
				remove { m_TrendColors.ValueChanged -= value; }
			}

			internal DtvoPenStyle[] TrendStyles
			{
				get { return m_TrendStyles.Value; }
			}

			internal event EventHandler<ValueChangedEventArgs<DtvoPenStyle[]>> TrendStylesChanged
			{
				add { m_TrendStyles.ValueChanged += value; }
				remove { m_TrendStyles.ValueChanged -= value; }
			}

			internal Color TrackNonActiveColor
			{
				get { return m_TrackNonActiveColor.Value; }
			}

			internal event EventHandler<ValueChangedEventArgs<Color>> TrackNonActiveColorChanged
			{
				add { m_TrackNonActiveColor.ValueChanged += value; }
				remove { m_TrackNonActiveColor.ValueChanged -= value; }
			}

			internal Color TrackActiveColor
			{
				get { return m_TrackActiveColor.Value; }
			}

			internal event EventHandler<ValueChangedEventArgs<Color>> TrackActiveColorChanged
			{
				add { m_TrackActiveColor.ValueChanged += value; }
				remove { m_TrackActiveColor.ValueChanged -= value; }
			}
		}

		/// <summary>
		/// Holds graph properties.
		/// </summary>
		internal class DtvoGraphProp : IDtvo_GraphProp, IDtvo_Update
		{
			// Pane properties.
			private readonly DtvoPaneProp m_PaneProp = new DtvoPaneProp();

			// Axis properties.
			private readonly DtvoAxisProp m_AxisProp = new DtvoAxisProp();

			// Line properties.
			private readonly DtvoLineProp m_LineProp = new DtvoLineProp();

			/// <summary>
			/// As on the outer model, the interface members return the same instances as the typed
			/// PaneProp, AxisProp and LineProp properties.
			/// </summary>
			IDtvo_PaneProp IDtvo_GraphProp.PaneProp
			{
				get { return PaneProp; }
			}

			IDtvo_AxisProp IDtvo_GraphProp.AxisProp
			{
				get { return AxisProp; }
			}

			IDtvo_LineProp IDtvo_GraphProp.LineProp
			{
				get { return LineProp; }
			}

			/// <summary>
			/// The three groups are created by field initializers, so each graph set owns its own
			/// independent pane, axis and line objects.
			/// </summary>
			public DtvoGraphProp()
			{
			}

			/// <summary>
			/// Commits pane, axis and then line settings. The outer model calls this once for the
			/// screen set and once for the printer set.
			/// </summary>
			void IDtvo_Update.Commit()
			{
				((IDtvo_Update)m_PaneProp).Commit();
				((IDtvo_Update)m_AxisProp).Commit();
				((IDtvo_Update)m_LineProp).Commit();
			}

			/// <summary>
			/// Gets pane properties.
			/// </summary>
			internal DtvoPaneProp PaneProp
			{
				get { return m_PaneProp; }
			}

			/// <summary>
			/// Gets axis properties.
			/// </summary>
			internal DtvoAxisProp AxisProp
			{
				get { return m_AxisProp; }
			}

			/// <summary>
			/// Gets line properties.
			/// </summary>
			internal DtvoLineProp LineProp
			{
				get { return m_LineProp; }
			}
		}
	}
}
