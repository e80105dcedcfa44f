/*
 * Keeps the settings of a device trend view (toolbars, fonts, time-axis labels, list size and
 * placement, trend options) as change-tracked values, each starting from a built-in default.
 * Callers change values through the interface setters, and the code reads them back through the
 * class's own read-only properties. Listeners subscribe to per-value change events, which are
 * passed straight to the tracked value objects. Commit raises BeforeUpdate, which a handler can
 * veto by setting an exception, then accepts the changes of every top-level value and of the three
 * nested groups, and finally raises AfterUpdate.
 */
using System;
using System.Drawing;
using Zenledor.ApfTrendView.Tools;

namespace Zenledor.DeviceTrendView.Model
{
    /// <summary>
    /// Setters exist only as explicit IDtvo_Configuration members, so code holding the concrete
    /// type can read settings but must go through the interface to change them.
    /// </summary>
    internal sealed class DtvoConfigurationModel : IDtvo_Configuration, IDtvo_Update, IDtvo_UpdateEvents
    {
        /// <summary>
        /// Groups the toolbar settings. Its Commit is an explicit IDtvo_Update member that the
        /// outer Commit calls after casting to the interface.
        /// </summary>
        internal class DtvoToolbars : IDtvo_Toolbars, IDtvo_Update
        {
            #region IDtvo_Toolbars Members

            /// <summary>
            /// The getter reads through the internal property and the setter writes the tracked
            /// value. The class has no other write path for these settings.
            /// </summary>
            bool IDtvo_Toolbars.Visible
            {
                get { return this.Visible; }
                set { m_Visible.Value = value; }
            }

            DtvoButtonTextStyle IDtvo_Toolbars.ButtonTextStyle
            {
                get { return this.ButtonTextStyle; }
                set { m_ButtonTextStyle.Value = value; }
            }

            bool IDtvo_Toolbars.ButtonLargeImages
            {
                get { return this.ButtonLargeImages; }
                set { m_ButtonLargeImages.Value = value; }
            }

            #endregion

            #region IDtvo_Update Members

            /// <summary>
            /// Accepts only this group's three values and raises no BeforeUpdate or AfterUpdate of
            /// its own. A caller who commits this group directly skips the veto step of the outer
            /// Commit.
            /// </summary>
            void IDtvo_Update.Commit()
            {
                m_Visible.AcceptChanges();
                m_ButtonTextStyle.AcceptChanges();
                m_ButtonLargeImages.AcceptChanges();
            }

            #endregion

            #region Internal Members

            internal bool Visible
            {
                get { return m_Visible.Value; }
            }

            internal DtvoButtonTextStyle ButtonTextStyle
            {
                get { return m_ButtonTextStyle.Value; }
            }

            internal bool ButtonLargeImages
            {
                get { return m_ButtonLargeImages.Value; }
            }

            /// <summary>
            /// The add and remove accessors hand the handler straight to the tracked value's
            /// ValueChanged event, so this class stores no handlers. When and how often the event
            /// fires depends wholly on ChangeTrackingValue.
            /// </summary>
            internal event EventHandler<ValueChangedEventArgs<bool>> VisibleChanged
            {
                add { m_Visible.ValueChanged += value; }
                remove { m_Visible.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<DtvoButtonTextStyle>> ButtonTextStyleChanged
            {
                add { m_ButtonTextStyle.ValueChanged += value; }
                remove { m_ButtonTextStyle.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<bool>> ButtonLargeImagesChanged
            {
                add { m_ButtonLargeImages.ValueChanged += value; }
                remove { m_ButtonLargeImages.ValueChanged -= value; }
            }

            #endregion

            #region Values

            /// <summary>
            /// Defaults are visible toolbars, button text at the bottom and small images. Each
            /// field is created once with the instance and never replaced, so subscriptions stay
            /// attached for the object's lifetime.
            /// </summary>
            private readonly ChangeTrackingValue<bool> m_Visible = new ChangeTrackingValue<bool>(true);
            private readonly ChangeTrackingValue<DtvoButtonTextStyle> m_ButtonTextStyle = new ChangeTrackingValue<DtvoButtonTextStyle>(DtvoButtonTextStyle.Bottom);
            private readonly ChangeTrackingValue<bool> m_ButtonLargeImages = new ChangeTrackingValue<bool>(false);

            #endregion
        }

        /// <summary>
        /// Groups the display settings for the argument (time) zone of the trend: visibility,
        /// colours, transparency, date and time format strings and millisecond display. It follows
        /// the same pattern as DtvoToolbars: the interface writes, internal getters read, and
        /// change events are forwarded.
        /// </summary>
        internal class DtvoTrendArgZoneProp : IDtvo_TrendArgZoneProp, IDtvo_Update
        {
            #region IDtvo_TrendArgZoneProp Members

            bool IDtvo_TrendArgZoneProp.Visible
            {
                get { return this.Visible; }
                set { m_Visible.Value = value; }
            }

            Color IDtvo_TrendArgZoneProp.TextColor
            {
                get { return this.TextColor; }
                set { m_TextColor.Value = value; }
            }

            Color IDtvo_TrendArgZoneProp.BackColor
            {
                get { return this.BackColor; }
                set { m_BackColor.Value = value; }
            }

            bool IDtvo_TrendArgZoneProp.BackColorTransparent
            {
                get { return this.BackColorTransparent; }
                set { m_BackColorTransparent.Value = value; }
            }

            string IDtvo_TrendArgZoneProp.DateFormat
            {
                get { return this.DateFormat; }
                set { m_DateFormat.Value = value; }
            }

            string IDtvo_TrendArgZoneProp.TimeFormat
            {
                get { return this.TimeFormat; }
                set { m_TimeFormat.Value = value; }
            }

            /// <summary>
            /// The setter writes m_mSecVisible, whose lower-case prefix differs from the other
            /// fields. The public name stays MSecVisible.
            /// </summary>
            bool IDtvo_TrendArgZoneProp.MSecVisible
            {
                get { return this.MSecVisible; }
                set { m_mSecVisible.Value = value; }
            }

            #endregion

            #region IDtvo_Update Members

            /// <summary>
            /// Accepts all seven values of this group in declaration order. Like the other nested
            /// groups, it raises no update events.
            /// </summary>
            void IDtvo_Update.Commit()
            {
                m_Visible.AcceptChanges();
                m_TextColor.AcceptChanges();
                m_BackColor.AcceptChanges();
                m_BackColorTransparent.AcceptChanges();
                m_DateFormat.AcceptChanges();
                m_TimeFormat.AcceptChanges();
                m_mSecVisible.AcceptChanges();
            }

            #endregion

            #region Internal Members

            internal bool Visible
            {
                get { return m_Visible.Value; }
            }

            internal Color TextColor
            {
                get { return m_TextColor.Value; }
            }

            internal Color BackColor
            {
                get { return m_BackColor.Value; }
            }

            internal bool BackColorTransparent
            {
                get { return m_BackColorTransparent.Value; }
            }

            /// <summary>
            /// The string comes back exactly as it was stored. This class does no validation or
            /// parsing of the format, so any string, including null, is accepted and returned.
            /// </summary>
            internal string DateFormat
            {
                get { return m_DateFormat.Value; }
            }

            internal string TimeFormat
            {
                get { return m_TimeFormat.Value; }
            }

            internal bool MSecVisible
            {
                get { return m_mSecVisible.Value; }
            }

            /// <summary>
            /// Each of the seven events forwards to the ValueChanged event of the matching tracked
            /// value, so handlers receive the typed ValueChangedEventArgs produced by that value.
            /// </summary>
            internal event EventHandler<ValueChangedEventArgs<bool>> VisibleChanged
            {
                add { m_Visible.ValueChanged += value; }
                remove { m_Visible.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<Color>> TextColorChanged
            {
                add { m_TextColor.ValueChanged += value; }
                remove { m_TextColor.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<Color>> BackColorChanged
            {
                add { m_BackColor.ValueChanged += value; }
                remove { m_BackColor.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<bool>> BackColorTransparentChanged
            {
                add { m_BackColorTransparent.ValueChanged += value; }
                remove { m_BackColorTransparent.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<string>> DateFormatChanged
            {
                add { m_DateFormat.ValueChanged += value; }
                remove { m_DateFormat.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<string>> TimeFormatChanged
            {
                add { m_TimeFormat.ValueChanged += value; }
                remove { m_TimeFormat.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<bool>> MSecVisibleChanged
            {
                add { m_mSecVisible.ValueChanged += value; }
                remove { m_mSecVisible.ValueChanged -= value; }
            }

            #endregion

            #region Values

            private readonly ChangeTrackingValue<bool> m_Visible = new ChangeTrackingValue<bool>(true);
            /// <summary>
            /// The colour defaults come from SystemColors, so they follow the system theme colours
            /// in effect when this instance is constructed.
            /// </summary>
            private readonly ChangeTrackingValue<Color> m_TextColor = new ChangeTrackingValue<Color>(SystemColors.ControlText);
            private readonly ChangeTrackingValue<Color> m_BackColor = new ChangeTrackingValue<Color>(SystemColors.ButtonFace);
            private readonly ChangeTrackingValue<bool> m_BackColorTransparent = new ChangeTrackingValue<bool>(true);
            /// <summary>
            /// The date and time format defaults are stored as literal strings and passed on
            /// unchanged. Whatever interprets them lives outside this class.
            /// </summary>
            private readonly ChangeTrackingValue<string> m_DateFormat = new ChangeTrackingValue<string>("dd/mm/yyyy");
            private readonly ChangeTrackingValue<string> m_TimeFormat = new ChangeTrackingValue<string>("hh:nn:ss");
            private readonly ChangeTrackingValue<bool> m_mSecVisible = new ChangeTrackingValue<bool>(false);

            #endregion
        }

        /// <summary>
        /// Groups the four fonts used for data values, data names, trend units and the trend
        /// argument zone. The same set-through-interface, read-through-internal and forwarded-event
        /// pattern applies here.
        /// </summary>
        internal class DtvoFonts : IDtvo_Fonts, IDtvo_Update
        {
            #region IDtvo_Fonts Members

            Font IDtvo_Fonts.DataValueFont
            {
                get { return this.DataValueFont; }
                set { m_DataValueFont.Value = value; }
            }

            Font IDtvo_Fonts.DataNameFont
            {
                get { return this.DataNameFont; }
                set { m_DataNameFont.Value = value; }
            }

            Font IDtvo_Fonts.TrendUnitFont
            {
                get { return this.TrendUnitFont; }
                set { m_TrendUnitFont.Value = value; }
            }

            Font IDtvo_Fonts.TrendArgZoneFont
            {
                get { return this.TrendArgZoneFont; }
                set { m_TrendArgZoneFont.Value = value; }
            }

            #endregion

            #region IDtvo_Update Members

            /// <summary>
            /// Accepts the four font values. The Font objects themselves are left as they are; only
            /// their tracked slots are committed.
            /// </summary>
            void IDtvo_Update.Commit()
            {
                m_DataValueFont.AcceptChanges();
                m_DataNameFont.AcceptChanges();
                m_TrendUnitFont.AcceptChanges();
                m_TrendArgZoneFont.AcceptChanges();
            }

            #endregion

            #region Internal Members

            internal Font DataValueFont
            {
                get { return m_DataValueFont.Value; }
            }

            internal Font DataNameFont
            {
                get { return m_DataNameFont.Value; }
            }

            internal Font TrendUnitFont
            {
                get { return m_TrendUnitFont.Value; }
            }

            internal Font TrendArgZoneFont
            {
                get { return m_TrendArgZoneFont.Value; }
            }

            internal event EventHandler<ValueChangedEventArgs<Font>> DataValueFontChanged
            {
                add { m_DataValueFont.ValueChanged += value; }
                remove { m_DataValueFont.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<Font>> DataNameFontChanged
            {
                add { m_DataNameFont.ValueChanged += value; }
                remove { m_DataNameFont.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<Font>> TrendUnitFontChanged
            {
                add { m_TrendUnitFont.ValueChanged += value; }
                remove { m_TrendUnitFont.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<Font>> TrendArgZoneFontChanged
            {
                add { m_TrendArgZoneFont.ValueChanged += value; }
                remove { m_TrendArgZoneFont.ValueChanged -= value; }
            }

            #endregion

            #region Values

            /// <summary>
            /// Each field builds its own Font, so the four defaults are equal in face, 10 pt size
            /// and style but are four separate objects. Every new DtvoFonts creates four new fonts.
            /// </summary>
            private readonly ChangeTrackingValue<Font> m_DataValueFont = new ChangeTrackingValue<Font>(new Font("Arial", 10.0F, FontStyle.Regular, GraphicsUnit.Point));
            private readonly ChangeTrackingValue<Font> m_DataNameFont = new ChangeTrackingValue<Font>(new Font("Arial", 10.0F, FontStyle.Regular, GraphicsUnit.Point));
            private readonly ChangeTrackingValue<Font> m_TrendUnitFont = new ChangeTrackingValue<Font>(new Font("Arial", 10.0F, FontStyle.Regular, GraphicsUnit.Point));
            private readonly ChangeTrackingValue<Font> m_TrendArgZoneFont = new ChangeTrackingValue<Font>(new Font("Arial", 10.0F, FontStyle.Regular, GraphicsUnit.Point));

            #endregion
        }

        /// <summary>
        /// Backed by a private delegate field instead of a field-like event, so OnBeforeUpdate can
        /// read the invocation list directly.
        /// </summary>
        public event EventHandler<CancelUpdateEventArgs> BeforeUpdate
        {
            add { m_BeforeUpdate += value; }
            remove { m_BeforeUpdate -= value; }
        }

        /// <summary>
        /// Raised only when Commit runs to the end, after all values and nested groups have
        /// accepted their changes.
        /// </summary>
        public event EventHandler<UpdateEventArgs> AfterUpdate
        {
            add { m_AfterUpdate += value; }
            remove { m_AfterUpdate -= value; }
        }

        /// <summary>
        /// Returns the same readonly nested instance on every call, so changes and subscriptions
        /// made through any reference affect this one model.
        /// </summary>
        IDtvo_Toolbars IDtvo_Configuration.Toolbars
        {
            get { return this.Toolbars; }
        }

        IDtvo_Fonts IDtvo_Configuration.Fonts
        {
            get { return this.Fonts; }
        }

        IDtvo_TrendArgZoneProp IDtvo_Configuration.TrendArgZoneProp
        {
            get { return this.TrendArgZoneProp; }
        }

        /// <summary>
        /// Like every setter in this class, it writes the tracked value without range checks. For
        /// example, a negative minimum height is stored as given.
        /// </summary>
        int IDtvo_Configuration.ListMinHeight
        {
            get { return this.ListMinHeight; }
            set { m_ListMinHeight.Value = value; }
        }

        int IDtvo_Configuration.ListMinWidth
        {
            get { return this.ListMinWidth; }
            set { m_ListMinWidth.Value = value; }
        }

        bool IDtvo_Configuration.ListBottom
        {
            get { return this.ListBottom; }
            set { m_ListBottom.Value = value; }
        }

        bool IDtvo_Configuration.ShowCheckBoxes
        {
            get { return this.ShowCheckBoxes; }
            set { m_ShowCheckBoxes.Value = value; }
        }

        bool IDtvo_Configuration.TrendAllowSetLimits
        {
            get { return this.TrendAllowSetLimits; }
            set { m_TrendAllowSetLimits.Value = value; }
        }

        /// <summary>
        /// Default is 4, set in m_TrendDataLength. What the length counts is decided by the code
        /// that reads it.
        /// </summary>
        int IDtvo_Configuration.TrendDataLength
        {
            get { return this.TrendDataLength; }
            set { m_TrendDataLength.Value = value; }
        }

        bool IDtvo_Configuration.EnableDragDrop
        {
            get { return this.EnableDragDrop; }
            set { m_EnableDragDrop.Value = value; }
        }

        /// <summary>
        /// Order matters. The veto check comes first so that a rejected update leaves every value
        /// uncommitted. Then come the seven top-level values, then the toolbar, font and
        /// argument-zone groups through an IDtvo_Update cast, because their Commit is explicitly
        /// implemented. AfterUpdate is raised last.
        /// </summary>
        public void Commit()
        {
            // If a BeforeUpdate handler sets CancelReason, this call throws it. Nothing below
            // runs: no value is accepted and AfterUpdate is not raised.
            this.OnBeforeUpdate();

            m_ListMinHeight.AcceptChanges();
            m_ListMinWidth.AcceptChanges();
            m_ListBottom.AcceptChanges();
            m_ShowCheckBoxes.AcceptChanges();
            m_TrendAllowSetLimits.AcceptChanges();
            m_TrendDataLength.AcceptChanges();
            m_EnableDragDrop.AcceptChanges();

            ((IDtvo_Update)m_Toolbars).Commit();
            ((IDtvo_Update)m_Fonts).Commit();
            ((IDtvo_Update)m_TrendArgZoneProp).Commit();

            // Reached only when OnBeforeUpdate did not throw. Each subscriber sees a model whose
            // changes have all been accepted.
            this.OnAfterUpdate();
        }

        /// <summary>
        /// Both start as null and stay null until a handler subscribes. The raise methods check for
        /// that before invoking.
        /// </summary>
        private EventHandler<CancelUpdateEventArgs> m_BeforeUpdate;
        private EventHandler<UpdateEventArgs> m_AfterUpdate;

        private readonly DtvoToolbars m_Toolbars = new DtvoToolbars();
        /// <summary>
        /// List minimum height and width both default to 200. The list is not placed at the bottom,
        /// checkboxes are shown, setting trend limits is allowed, and drag-and-drop is off.
        /// </summary>
        private readonly ChangeTrackingValue<int> m_ListMinHeight = new ChangeTrackingValue<int>(200);
        private readonly ChangeTrackingValue<int> m_ListMinWidth = new ChangeTrackingValue<int>(200);
        private readonly ChangeTrackingValue<bool> m_ListBottom = new ChangeTrackingValue<bool>(false);
        private readonly ChangeTrackingValue<bool> m_ShowCheckBoxes = new ChangeTrackingValue<bool>(true);
        private readonly ChangeTrackingValue<bool> m_TrendAllowSetLimits = new ChangeTrackingValue<bool>(true);
        private readonly ChangeTrackingValue<int> m_TrendDataLength = new ChangeTrackingValue<int>(4);
        private readonly ChangeTrackingValue<bool> m_EnableDragDrop = new ChangeTrackingValue<bool>(false);
        private readonly DtvoTrendArgZoneProp m_TrendArgZoneProp = new DtvoTrendArgZoneProp();
        private readonly DtvoFonts m_Fonts = new DtvoFonts();

        /// <summary>
        /// Exposes the concrete nested type, whose internal getters and change events are reachable
        /// from inside the assembly without casting to IDtvo_Toolbars.
        /// </summary>
        public DtvoToolbars Toolbars
        {
            get { return m_Toolbars; }
        }

        public DtvoFonts Fonts
        {
            get { return m_Fonts; }
        }

        public DtvoTrendArgZoneProp TrendArgZoneProp
        {
            get { return m_TrendArgZoneProp; }
        }

        /// <summary>
        /// Read-only here. The value changes only through IDtvo_Configuration.ListMinHeight.
        /// </summary>
        public int ListMinHeight
        {
            get { return m_ListMinHeight.Value; }
        }

        public int ListMinWidth
        {
            get { return m_ListMinWidth.Value; }
        }

        public bool ListBottom
        {
            get { return m_ListBottom.Value; }
        }

        public bool ShowCheckBoxes
        {
            get { return m_ShowCheckBoxes.Value; }
        }

        public bool TrendAllowSetLimits
        {
            get { return m_TrendAllowSetLimits.Value; }
        }

        public int TrendDataLength
        {
            get { return m_TrendDataLength.Value; }
        }

        public bool EnableDragDrop
        {
            get { return m_EnableDragDrop.Value; }
        }

        #region Internal Members

        /// <summary>
        /// The top-level change events forward to their tracked values in the same way the nested
        /// groups do. They are internal, so only code in this assembly can subscribe.
        /// </summary>
        internal event EventHandler<ValueChangedEventArgs<int>> ListMinHeightChanged
        {
            add { m_ListMinHeight.ValueChanged += value; }
            remove { m_ListMinHeight.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<int>> ListMinWidthChanged
        {
            add { m_ListMinWidth.ValueChanged += value; }
            remove { m_ListMinWidth.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<bool>> ListBottomChanged
        {
            add { m_ListBottom.ValueChanged += value; }
            remove { m_ListBottom.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<bool>> ShowCheckBoxesChanged
        {
            add { m_ShowCheckBoxes.ValueChanged += value; }
            remove { m_ShowCheckBoxes.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<bool>> TrendAllowSetLimitsChanged
        {
            add { m_TrendAllowSetLimits.ValueChanged += value; }
            remove { m_TrendAllowSetLimits.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<int>> TrendDataLengthChanged
        {
            add { m_TrendDataLength.ValueChanged += value; }
            remove { m_TrendDataLength.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<bool>> EnableDragDropChanged
        {
            add { m_EnableDragDrop.ValueChanged += value; }
            remove { m_EnableDragDrop.ValueChanged -= value; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Builds one CancelUpdateEventArgs and passes it to every subscribed handler in turn.
        /// CancelReason is checked only after the whole invocation list has run, so a value set by
        /// any handler, or overwritten by a later one, decides the outcome.
        /// </summary>
        private void OnBeforeUpdate()
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot leave a null delegate to be invoked.
            EventHandler<CancelUpdateEventArgs> a = m_BeforeUpdate;
            if (a != null)
            {
                // The args are created only when someone is subscribed. The model type
                // Configuration tells handlers which model is updating.
                CancelUpdateEventArgs e = new CancelUpdateEventArgs(DtvoModelType.Configuration);
                a(this, e);
                // The stored exception is thrown as is, out of Commit to its caller. Handlers veto
                // the update by supplying the exception rather than by returning a flag.
                if (e.CancelReason != null) throw e.CancelReason;
            }
        }

        /// <summary>
        /// Uses the same local-copy pattern as OnBeforeUpdate but has no veto. A handler that
        /// throws here propagates out of Commit after all changes have already been accepted.
        /// </summary>
        private void OnAfterUpdate()
        {
            EventHandler<UpdateEventArgs> a = m_AfterUpdate;
            if (a != null) a(this, new UpdateEventArgs(DtvoModelType.Configuration));
        }

        #endregion
    }
}
