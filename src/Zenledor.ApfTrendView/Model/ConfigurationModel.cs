/*
 * Holds the configuration settings as change-tracked values, grouped into a root object and three
 * nested sections for toolbars, fonts and the trend argument zone. Writes arrive only through the
 * explicit interface setters, which assign each tracked Value; the internal getters read it back,
 * and the internal events hand subscriptions straight to each value's ValueChanged. Commit first
 * raises BeforeUpdate, where a handler can veto by setting CancelReason. It then calls
 * AcceptChanges on every root value and Commit on each section, and finally raises AfterUpdate.
 * The nested sections have no update events of their own and are committed only through the root's
 * Commit.
 */
#region namespace Zenledor.ApfTrendView.Model
namespace Zenledor.ApfTrendView.Model
#endregion
{
#region Using Directives

using System;
using System.Drawing;

using ApfTV = Zenledor.ApfTrendView;
using Tools = Zenledor.ApfTrendView.Tools;

#endregion

    ///----------------------------------------------------------------------------
    /// class ConfigurationModel
    /// <summary>
    /// Model container class for 'Configuration'-Tag
    /// </summary>
    ///----------------------------------------------------------------------------
    internal sealed class ConfigurationModel : ApfTV.IApftvo_Configuration, ApfTV.IApftvo_Update, ApfTV.IApftvo_UpdateEvents
    {
        #region IApftvo_Configuration Members: getter and setter forwarders
        /// <summary>
        /// The three sections are readonly fields created with the model, so these getters always
        /// return the same instances, and interface callers edit settings on those shared objects.
        /// </summary>
        ApfTV.IApftvo_Toolbars ApfTV.IApftvo_Configuration.Toolbars { get { return Toolbars; } }
        ApfTV.IApftvo_Fonts ApfTV.IApftvo_Configuration.Fonts { get { return Fonts; } }
        ApfTV.IApftvo_TrendArgZoneProp ApfTV.IApftvo_Configuration.TrendArgZoneProp { get { return TrendArgZoneProp; } }

        /// <summary>
        /// Each setter writes straight into the tracked value. The matching public property has no
        /// setter, so code holding the concrete ConfigurationModel must cast to
        /// IApftvo_Configuration to change a setting.
        /// </summary>
        int ApfTV.IApftvo_Configuration.ListMinHeight { get { return ListMinHeight; } set { m_ListMinHeight.Value = value; } }
        int ApfTV.IApftvo_Configuration.ListMinWidth { get { return ListMinWidth; } set { m_ListMinWidth.Value = value; } }
        bool ApfTV.IApftvo_Configuration.ListBottom { get { return ListBottom; } set { m_ListBottom.Value = value; } }
        bool ApfTV.IApftvo_Configuration.ShowCheckBoxes { get { return ShowCheckBoxes; } set { m_ShowCheckBoxes.Value = value; } }
        bool ApfTV.IApftvo_Configuration.TrendAllowSetLimits { get { return TrendAllowSetLimits; } set { m_TrendAllowSetLimits.Value = value; } }

        /// <summary>
        /// TrendDataLength and EnableDragDrop follow the same forwarding pattern; no range or sign
        /// check happens here, so any int given to the setter reaches the tracked value unchanged.
        /// </summary>
        int ApfTV.IApftvo_Configuration.TrendDataLength { get { return TrendDataLength; } set { m_TrendDataLength.Value = value; } }
        bool ApfTV.IApftvo_Configuration.EnableDragDrop { get { return EnableDragDrop; } set { m_EnableDragDrop.Value = value; } }
        #endregion

        ///----------------------------------------------------------------------------
        /// public void Commit
        /// <summary>
        /// Commit
        /// </summary>
        ///----------------------------------------------------------------------------
        ///
        public void Commit()
        {
            // Runs before anything is accepted: if a BeforeUpdate handler leaves a CancelReason
            // set, that exception is thrown from here and none of the values or sections below are
            // touched.
            OnBeforeUpdate();

            // AcceptChanges is called on the seven root values one after another; if one throws,
            // the later values and all three sections stay unaccepted and AfterUpdate is not
            // raised.
            m_ListMinHeight.AcceptChanges();
            m_ListMinWidth.AcceptChanges();
            m_ListBottom.AcceptChanges();
            m_ShowCheckBoxes.AcceptChanges();
            m_TrendAllowSetLimits.AcceptChanges();
            m_TrendDataLength.AcceptChanges();
            m_EnableDragDrop.AcceptChanges();
            ((ApfTV.IApftvo_Update)m_Toolbars).Commit();
            ((ApfTV.IApftvo_Update)m_Fonts).Commit();
            ((ApfTV.IApftvo_Update)m_TrendArgZoneProp).Commit();

            // The sections implement Commit explicitly, hence the IApftvo_Update casts above. They
            // raise no events, so this is the one AfterUpdate notification for the whole
            // configuration, sent only after every section has committed.
            OnAfterUpdate();
        }

        #region IApftvo_UpdateEvents Members
        /// <summary>
        /// Both events carry ApftvoModelType.Configuration, so a handler shared between several
        /// models can tell which one is updating.
        /// </summary>
        public event EventHandler<ApfTV.CancelUpdateEventArgs> BeforeUpdate;
        public event EventHandler<ApfTV.UpdateEventArgs> AfterUpdate;
        #endregion

        private void OnBeforeUpdate()
        {
            // Copying the delegate to a local first means a subscriber removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            EventHandler<ApfTV.CancelUpdateEventArgs> handler = BeforeUpdate;
            if (handler != null)
            {
                // One args object is shared by every subscriber in the invocation list. A later
                // handler can therefore overwrite or clear a CancelReason set by an earlier one,
                // and only the value left after all handlers return counts.
                ApfTV.CancelUpdateEventArgs args = new ApfTV.CancelUpdateEventArgs(ApftvoModelType.Configuration);
                // Every subscriber runs before CancelReason is checked; if a handler throws
                // instead, the remaining handlers are skipped and that exception leaves Commit
                // directly.
                handler(this, args);
                if (args.CancelReason != null)
                {
                    // Throwing the stored exception aborts Commit and reaches its caller. With no
                    // subscribers this whole check is skipped, and Commit always goes on to accept
                    // the values.
                    throw args.CancelReason;
                }
            }
        }

        private void OnAfterUpdate()
        {
            // Uses the same local copy as OnBeforeUpdate; these args have no cancel field, so
            // AfterUpdate handlers cannot undo a completed commit.
            EventHandler<ApfTV.UpdateEventArgs> handler = AfterUpdate;
            if (handler != null)
            {
                handler(this, new ApfTV.UpdateEventArgs(ApftvoModelType.Configuration));
            }
        }

        ///----------------------------------------------------------------------------
        /// public ApftvoTrendArgZoneProp TrendArgZoneProp
        /// <summary>
        /// TrendArgZoneProp
        /// </summary>
        ///----------------------------------------------------------------------------
        public ApftvoTrendArgZoneProp TrendArgZoneProp
        {
            get { return m_TrendArgZoneProp; }
        }
        /// <summary>
        /// Created once with the model and never replaced, so a reference taken from the
        /// TrendArgZoneProp getter stays valid for the model's whole lifetime.
        /// </summary>
        private readonly ApftvoTrendArgZoneProp m_TrendArgZoneProp = new ApftvoTrendArgZoneProp();

        ///----------------------------------------------------------------------------
        /// public ApftvoToolbars Toolbars
        /// <summary>
        /// Toolbars
        /// </summary>
        ///----------------------------------------------------------------------------
        ///
        public ApftvoToolbars Toolbars
        {
            get { return m_Toolbars; }
        }
        private readonly ApftvoToolbars m_Toolbars = new ApftvoToolbars();

        ///----------------------------------------------------------------------------
        /// public ApftvoFonts Fonts
        /// <summary>
        /// Fonts
        /// </summary>
        ///----------------------------------------------------------------------------
        ///
        public ApftvoFonts Fonts
        {
            get { return m_Fonts; }
        }
        private readonly ApftvoFonts m_Fonts = new ApftvoFonts();

        ///----------------------------------------------------------------------------
        /// public int ListMinHeight
        /// <summary>
        /// ListMinHeight
        /// </summary>
        ///----------------------------------------------------------------------------
        ///
        public int ListMinHeight { get { return m_ListMinHeight.Value; } }
        /// <summary>
        /// Starts at 200 until a value is written through the IApftvo_Configuration setter.
        /// </summary>
        private readonly Tools.ChangeTrackingValue<int> m_ListMinHeight = new Tools.ChangeTrackingValue<int>(200);
        /// <summary>
        /// The add and remove accessors forward subscriptions straight to the tracked value, so the
        /// model keeps no delegate list of its own; when ValueChanged fires is decided by
        /// ChangeTrackingValue, not here.
        /// </summary>
        internal event EventHandler<Tools.ValueChangedEventArgs<int>> ListMinHeightChanged { add { m_ListMinHeight.ValueChanged += value; } remove { m_ListMinHeight.ValueChanged -= value; } }

        ///----------------------------------------------------------------------------
        /// public int ListMinWidth
        /// <summary>
        /// ListMinWidth
        /// </summary>
        ///----------------------------------------------------------------------------
        ///
        public int ListMinWidth { get { return m_ListMinWidth.Value; } }
        /// <summary>
        /// Same pattern as ListMinHeight, also starting at 200.
        /// </summary>
        private readonly Tools.ChangeTrackingValue<int> m_ListMinWidth = new Tools.ChangeTrackingValue<int>(200);
        internal event EventHandler<Tools.ValueChangedEventArgs<int>> ListMinWidthChanged { add { m_ListMinWidth.ValueChanged += value; } remove { m_ListMinWidth.ValueChanged -= value; } }

        ///----------------------------------------------------------------------------
        /// public bool ListBottom
        /// <summary>
        /// ListBottom
        /// </summary>
        ///----------------------------------------------------------------------------
        ///
        public bool ListBottom { get { return m_ListBottom.Value; } }
        /// <summary>
        /// Starts false; like every root setting, it can only be changed through the interface
        /// setter.
        /// </summary>
        private readonly Tools.ChangeTrackingValue<bool> m_ListBottom = new Tools.ChangeTrackingValue<bool>(false);
        internal event EventHandler<Tools.ValueChangedEventArgs<bool>> ListBottomChanged { add { m_ListBottom.ValueChanged += value; } remove { m_ListBottom.ValueChanged -= value; } }

        ///----------------------------------------------------------------------------
        /// public bool ShowCheckBoxes
        /// <summary>
        /// ShowCheckBoxes
        /// </summary>
        ///----------------------------------------------------------------------------
        ///
        public bool ShowCheckBoxes { get { return m_ShowCheckBoxes.Value; } }
        /// <summary>
        /// Starts true, as does TrendAllowSetLimits below.
        /// </summary>
        private readonly Tools.ChangeTrackingValue<bool> m_ShowCheckBoxes = new Tools.ChangeTrackingValue<bool>(true);
        internal event EventHandler<Tools.ValueChangedEventArgs<bool>> ShowCheckBoxesChanged { add { m_ShowCheckBoxes.ValueChanged += value; } remove { m_ShowCheckBoxes.ValueChanged -= value; } }

        ///----------------------------------------------------------------------------
        /// public bool TrendAllowSetLimits
        /// <summary>
        /// TrendAllowSetLimits
        /// </summary>
        ///----------------------------------------------------------------------------
        ///
        public bool TrendAllowSetLimits { get { return m_TrendAllowSetLimits.Value; } }
        private readonly Tools.ChangeTrackingValue<bool> m_TrendAllowSetLimits = new Tools.ChangeTrackingValue<bool>(true);
        internal event EventHandler<Tools.ValueChangedEventArgs<bool>> TrendAllowSetLimitsChanged { add { m_TrendAllowSetLimits.ValueChanged += value; } remove { m_TrendAllowSetLimits.ValueChanged -= value; } }

        ///----------------------------------------------------------------------------
        /// public int TrendDataLength
        /// <summary>
        /// TrendDataLength
        /// </summary>
        ///----------------------------------------------------------------------------
        ///
        public int TrendDataLength { get { return m_TrendDataLength.Value; } }
        /// <summary>
        /// Starts at 4; this model enforces no bounds on the value, so zero or a negative int
        /// passed to the interface setter is stored as given.
        /// </summary>
        private readonly Tools.ChangeTrackingValue<int> m_TrendDataLength = new Tools.ChangeTrackingValue<int>(4);
        internal event EventHandler<Tools.ValueChangedEventArgs<int>> TrendDataLengthChanged { add { m_TrendDataLength.ValueChanged += value; } remove { m_TrendDataLength.ValueChanged -= value; } }

        /// <summary>
        /// Follows the same forwarding pattern as the documented settings; it starts false and is
        /// accepted together with the others in Commit.
        /// </summary>
        public bool EnableDragDrop { get { return m_EnableDragDrop.Value; } }
        private readonly Tools.ChangeTrackingValue<bool> m_EnableDragDrop = new Tools.ChangeTrackingValue<bool>(false);
        internal event EventHandler<Tools.ValueChangedEventArgs<bool>> EnableDragDropChanged { add { m_EnableDragDrop.ValueChanged += value; } remove { m_EnableDragDrop.ValueChanged -= value; } }

        ///----------------------------------------------------------------------------
        /// class ApftvoTrendArgZoneProp
        /// <summary>
        /// Model container class for 'TrendArgZoneProp'-Tag
        /// </summary>
        ///----------------------------------------------------------------------------
        internal class ApftvoTrendArgZoneProp : ApfTV.IApftvo_TrendArgZoneProp, ApfTV.IApftvo_Update
        {
            #region IApftvo_TrendArgZoneProp Members: getter and setter forwarders
            /// <summary>
            /// These explicit interface setters are the only write path into this section. The
            /// internal getters are read-only, so code inside the assembly can read values but must
            /// go through IApftvo_TrendArgZoneProp to change them.
            /// </summary>
            bool ApfTV.IApftvo_TrendArgZoneProp.Visible { get { return Visible; } set { m_Visible.Value = value; } }
            Color ApfTV.IApftvo_TrendArgZoneProp.TextColor { get { return TextColor; } set { m_TextColor.Value = value; } }
            Color ApfTV.IApftvo_TrendArgZoneProp.BackColor { get { return BackColor; } set { m_BackColor.Value = value; } }
            bool ApfTV.IApftvo_TrendArgZoneProp.BackColorTransparent { get { return BackColorTransparent; } set { m_BackColorTransparent.Value = value; } }
            string ApfTV.IApftvo_TrendArgZoneProp.DateFormat { get { return DateFormat; } set { m_DateFormat.Value = value; } }
            string ApfTV.IApftvo_TrendArgZoneProp.TimeFormat { get { return TimeFormat; } set { m_TimeFormat.Value = value; } }
            /// <summary>
            /// The interface's MSecVisible property writes to m_mSecVisible, the one field in this
            /// section whose name differs in case from its property.
            /// </summary>
            bool ApfTV.IApftvo_TrendArgZoneProp.MSecVisible { get { return MSecVisible; } set { m_mSecVisible.Value = value; } }
            #endregion

            /// <summary>
            /// Accepts all seven values of this section. ConfigurationModel.Commit calls it through
            /// an IApftvo_Update cast, and it raises no BeforeUpdate or AfterUpdate of its own.
            /// </summary>
            void ApfTV.IApftvo_Update.Commit()
            {
                m_Visible.AcceptChanges();
                m_TextColor.AcceptChanges();
                m_BackColor.AcceptChanges();
                m_BackColorTransparent.AcceptChanges();
                m_DateFormat.AcceptChanges();
                m_TimeFormat.AcceptChanges();
                m_mSecVisible.AcceptChanges();
            }

            internal bool Visible { get { return m_Visible.Value; } }
            private readonly Tools.ChangeTrackingValue<bool> m_Visible = new Tools.ChangeTrackingValue<bool>(true);
            internal event EventHandler<Tools.ValueChangedEventArgs<bool>> VisibleChanged { add { m_Visible.ValueChanged += value; } remove { m_Visible.ValueChanged -= value; } }

            internal Color TextColor { get { return m_TextColor.Value; } }
            /// <summary>
            /// The default colors are the system colors ControlText for text and ButtonFace for the
            /// background.
            /// </summary>
            private readonly Tools.ChangeTrackingValue<Color> m_TextColor = new Tools.ChangeTrackingValue<Color>(SystemColors.ControlText);
            internal event EventHandler<Tools.ValueChangedEventArgs<Color>> TextColorChanged { add { m_TextColor.ValueChanged += value; } remove { m_TextColor.ValueChanged -= value; } }


            internal Color BackColor { get { return m_BackColor.Value; } }
            private readonly Tools.ChangeTrackingValue<Color> m_BackColor = new Tools.ChangeTrackingValue<Color>(SystemColors.ButtonFace);
            internal event EventHandler<Tools.ValueChangedEventArgs<Color>> BackColorChanged { add { m_BackColor.ValueChanged += value; } remove { m_BackColor.ValueChanged -= value; } }

            internal bool BackColorTransparent { get { return m_BackColorTransparent.Value; } }
            /// <summary>
            /// Starts true. BackColor and this flag are stored independently, and neither setter
            /// changes the other.
            /// </summary>
            private readonly Tools.ChangeTrackingValue<bool> m_BackColorTransparent = new Tools.ChangeTrackingValue<bool>(true);
            internal event EventHandler<Tools.ValueChangedEventArgs<bool>> BackColorTransparentChanged { add { m_BackColorTransparent.ValueChanged += value; } remove { m_BackColorTransparent.ValueChanged -= value; } }

            internal string DateFormat { get { return m_DateFormat.Value; } }
            /// <summary>
            /// Both format strings are stored exactly as given; this class neither parses nor
            /// validates them.
            /// </summary>
            private readonly Tools.ChangeTrackingValue<string> m_DateFormat = new Tools.ChangeTrackingValue<string>("dd/mm/yyyy");
            internal event EventHandler<Tools.ValueChangedEventArgs<string>> DateFormatChanged { add { m_DateFormat.ValueChanged += value; } remove { m_DateFormat.ValueChanged -= value; } }

            internal string TimeFormat { get { return m_TimeFormat.Value; } }
            private readonly Tools.ChangeTrackingValue<string> m_TimeFormat = new Tools.ChangeTrackingValue<string>("hh:nn:ss");
            internal event EventHandler<Tools.ValueChangedEventArgs<string>> TimeFormatChanged { add { m_TimeFormat.ValueChanged += value; } remove { m_TimeFormat.ValueChanged -= value; } }

            internal bool MSecVisible { get { return m_mSecVisible.Value; } }
            /// <summary>
            /// Starts false.
            /// </summary>
            private readonly Tools.ChangeTrackingValue<bool> m_mSecVisible = new Tools.ChangeTrackingValue<bool>(false);
            internal event EventHandler<Tools.ValueChangedEventArgs<bool>> MSecVisibleChanged { add { m_mSecVisible.ValueChanged += value; } remove { m_mSecVisible.ValueChanged -= value; } }
        } // ApftvoTrendArgZoneProp

        ///----------------------------------------------------------------------------
        /// class ApftvoToolbars
        /// <summary>
        /// Model container class for 'Toolbars'-Tag
        /// </summary>
        ///----------------------------------------------------------------------------
        internal class ApftvoToolbars : ApfTV.IApftvo_Toolbars, ApfTV.IApftvo_Update
        {
            #region IApftvo_Toolbars Members: getter and setter forwarders
            /// <summary>
            /// This is the write path for the toolbar section: each setter assigns the tracked
            /// value, and Commit below accepts all three.
            /// </summary>
            bool ApfTV.IApftvo_Toolbars.Visible { get { return Visible; } set { m_Visible.Value = value; } }
            ApftvoButtonTextStyle ApfTV.IApftvo_Toolbars.ButtonTextStyle { get { return ButtonTextStyle; } set { m_ButtonTextStyle.Value = value; } }
            bool ApfTV.IApftvo_Toolbars.ButtonLargeImages { get { return ButtonLargeImages; } set { m_ButtonLargeImages.Value = value; } }
            #endregion

            void ApfTV.IApftvo_Update.Commit()
            {
                m_Visible.AcceptChanges();
                m_ButtonTextStyle.AcceptChanges();
                m_ButtonLargeImages.AcceptChanges();
            }

            internal bool Visible { get { return m_Visible.Value; } }
            private readonly Tools.ChangeTrackingValue<bool> m_Visible = new Tools.ChangeTrackingValue<bool>(true);
            internal event EventHandler<Tools.ValueChangedEventArgs<bool>> VisibleChanged { add { m_Visible.ValueChanged += value; } remove { m_Visible.ValueChanged -= value; } }

            internal ApftvoButtonTextStyle ButtonTextStyle { get { return m_ButtonTextStyle.Value; } }
            /// <summary>
            /// Button text placement defaults to ApftvoButtonTextStyle.Bottom.
            /// </summary>
            private readonly Tools.ChangeTrackingValue<ApftvoButtonTextStyle> m_ButtonTextStyle = new Tools.ChangeTrackingValue<ApftvoButtonTextStyle>(ApftvoButtonTextStyle.Bottom);
            internal event EventHandler<Tools.ValueChangedEventArgs<ApftvoButtonTextStyle>> ButtonTextStyleChanged { add { m_ButtonTextStyle.ValueChanged += value; } remove { m_ButtonTextStyle.ValueChanged -= value; } }

            internal bool ButtonLargeImages { get { return m_ButtonLargeImages.Value; } }
            private readonly Tools.ChangeTrackingValue<bool> m_ButtonLargeImages = new Tools.ChangeTrackingValue<bool>(false);
            internal event EventHandler<Tools.ValueChangedEventArgs<bool>> ButtonLargeImagesChanged { add { m_ButtonLargeImages.ValueChanged += value; } remove { m_ButtonLargeImages.ValueChanged -= value; } }

            /// <summary>
            /// This is a plain ToolStrip reference, not change tracked. It has no change event and
            /// Commit does not touch it, so an assignment is visible at once to every reader of
            /// this section.
            /// </summary>
            private System.Windows.Forms.ToolStrip m_ToolBarTimeView;
            internal System.Windows.Forms.ToolStrip ToolBarTimeView
            {
                get { return m_ToolBarTimeView; }
                set { m_ToolBarTimeView = value; }
            }
        } // ApftvoToolbars

        ///----------------------------------------------------------------------------
        /// class ApftvoFonts
        /// <summary>
        /// Model container class for 'Fonts'-Tag
        /// </summary>
        ///----------------------------------------------------------------------------
        internal class ApftvoFonts : ApfTV.IApftvo_Fonts, ApfTV.IApftvo_Update
        {
            #region IApftvo_Fonts Members: getter and setter forwarders
            /// <summary>
            /// The four font settings use the same write-through pattern and are accepted together
            /// by Commit below.
            /// </summary>
            Font ApfTV.IApftvo_Fonts.DataValueFont { get { return DataValueFont; } set { m_DataValueFont.Value = value; } }
            Font ApfTV.IApftvo_Fonts.DataNameFont { get { return DataNameFont; } set { m_DataNameFont.Value = value; } }
            Font ApfTV.IApftvo_Fonts.TrendUnitFont { get { return TrendUnitFont; } set { m_TrendUnitFont.Value = value; } }
            Font ApfTV.IApftvo_Fonts.TrendArgZoneFont { get { return TrendArgZoneFont; } set { m_TrendArgZoneFont.Value = value; } }
            #endregion

            void ApfTV.IApftvo_Update.Commit()
            {
                m_DataValueFont.AcceptChanges();
                m_DataNameFont.AcceptChanges();
                m_TrendUnitFont.AcceptChanges();
                m_TrendArgZoneFont.AcceptChanges();
            }

            internal Font DataValueFont { get { return m_DataValueFont.Value; } }
            /// <summary>
            /// Each tracked font starts with its own new Arial 10 pt regular Font, so the four
            /// defaults are separate objects even though they look alike, and replacing one leaves
            /// the others untouched.
            /// </summary>
            private readonly Tools.ChangeTrackingValue<Font> m_DataValueFont = new Tools.ChangeTrackingValue<Font>(new Font("Arial", 10, FontStyle.Regular, GraphicsUnit.Point));
            internal event EventHandler<Tools.ValueChangedEventArgs<Font>> DataValueFontChanged { add { m_DataValueFont.ValueChanged += value; } remove { m_DataValueFont.ValueChanged -= value; } }

            internal Font DataNameFont { get { return m_DataNameFont.Value; } }
            private readonly Tools.ChangeTrackingValue<Font> m_DataNameFont = new Tools.ChangeTrackingValue<Font>(new Font("Arial", 10, FontStyle.Regular, GraphicsUnit.Point));
            internal event EventHandler<Tools.ValueChangedEventArgs<Font>> DataNameFontChanged { add { m_DataNameFont.ValueChanged += value; } remove { m_DataNameFont.ValueChanged -= value; } }

            internal Font TrendUnitFont { get { return m_TrendUnitFont.Value; } }
            private readonly Tools.ChangeTrackingValue<Font> m_TrendUnitFont = new Tools.ChangeTrackingValue<Font>(new Font("Arial", 10, FontStyle.Regular, GraphicsUnit.Point));
            internal event EventHandler<Tools.ValueChangedEventArgs<Font>> TrendUnitFontChanged { add { m_TrendUnitFont.ValueChanged += value; } remove { m_TrendUnitFont.ValueChanged -= value; } }

            internal Font TrendArgZoneFont { get { return m_TrendArgZoneFont.Value; } }
            private readonly Tools.ChangeTrackingValue<Font> m_TrendArgZoneFont = new Tools.ChangeTrackingValue<Font>(new Font("Arial", 10, FontStyle.Regular, GraphicsUnit.Point));
            internal event EventHandler<Tools.ValueChangedEventArgs<Font>> TrendArgZoneFontChanged { add { m_TrendArgZoneFont.ValueChanged += value; } remove { m_TrendArgZoneFont.ValueChanged -= value; } }

        } // ApftvoFonts
    } // ConfigurationModel
}
