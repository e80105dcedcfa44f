/*
 * Holds the view settings as a tree of change-tracked values: one screen and one printer graph
 * set, each with its own pane, axis and line settings, every setting wrapped in a
 * ChangeTrackingValue. Clients write through the explicit interface setters, and code in this
 * assembly reads the current values and subscribes to per-setting change events through the
 * internal getters and event accessors. A top-level Commit first raises BeforeUpdate, whose
 * handlers can veto by setting a cancel reason. It then cascades Commit down to every tracked
 * value through AcceptChanges, and finally raises AfterUpdate. The screen and printer trees are
 * separate instances, so changes to one never reach the other.
 */
using System;


namespace Zenledor.ApfTrendView.Model
{
    /// <summary>
    /// Represents the change tracking model of the view properties.
    /// </summary>
    internal sealed class ViewPropModel : IApftvo_ViewProp, IApftvo_Update, IApftvo_UpdateEvents
    {

        /// <summary>
        /// The interface view exposes only IApftvo_GraphProp, while code in this assembly uses the
        /// Screen property below to get the concrete GraphProp with its internal getters and
        /// events; both return the same m_Screen instance.
        /// </summary>
        IApftvo_GraphProp IApftvo_ViewProp.Screen
        {
            get
            {
                return this.Screen;
            }
        }

        /// <summary>
        /// Returns the same m_Printer instance as the internal Printer property, upcast to the
        /// interface type.
        /// </summary>
        IApftvo_GraphProp IApftvo_ViewProp.Printer
        {
            get
            {
                return this.Printer;
            }
        }

        #region Impl. of IApftvo_Update

        /// <summary>
        /// Commits all changes to the model.
        /// This also notifies observers and resets the change tracking flag.
        /// </summary>
        void IApftvo_Update.Commit()
        {
            // BeforeUpdate runs before anything is committed, so a handler that sets CancelReason
            // makes this throw before either sub-model calls AcceptChanges, and AfterUpdate is
            // then not raised.
            this.OnBeforeUpdate();
            ((IApftvo_Update)(this.m_Screen)).Commit();
            ((IApftvo_Update)(this.m_Printer)).Commit();
            // This is reached only if the veto check and both sub-model commits returned without
            // throwing, so AfterUpdate observers never see a partly committed model reported as
            // done.
            this.OnAfterUpdate();
        }

        #endregion

        #region Impl. of IApftvo_UpdateEvents

        /// <summary>
        /// Notifies the client before the model is updated.
        /// In case of an error the handler sets the cancel reason to an
        /// exception that contains the reason. That exception is thrown
        /// to notify the client what went wrong.
        /// </summary>
        public event EventHandler<CancelUpdateEventArgs> BeforeUpdate;

        /// <summary>
        /// Notifies the client, that the model was updated.
        /// </summary>
        public event EventHandler<UpdateEventArgs> AfterUpdate;

        #endregion

        /// <summary>
        /// Gets the screen sub-model.
        /// </summary>
        internal ViewPropModel.GraphProp Screen
        {
            // Returns the same readonly instance for the object's whole lifetime, so subscriptions
            // made on it stay attached.
            get
            {
                return this.m_Screen;
            }
        }

        /// <summary>
        /// Gets the printer sub-model.
        /// </summary>
        internal ViewPropModel.GraphProp Printer
        {
            get
            {
                return this.m_Printer;
            }
        }

        /// <summary>
        /// Raises the BeforeUpdate event.
        /// </summary>
        private void OnBeforeUpdate()
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a null invocation.
            EventHandler<CancelUpdateEventArgs> beforeUpdate = this.BeforeUpdate;
            if (beforeUpdate != null)
            {
                // The event args are created only when at least one handler is attached; with no
                // subscribers the update can never be vetoed.
                CancelUpdateEventArgs e = new CancelUpdateEventArgs(ApftvoModelType.ViewProp);
                beforeUpdate(this, e);
                // A multicast delegate runs all handlers in order on the same args object, so only
                // the CancelReason left after the last handler returns decides the outcome.
                if (e.CancelReason != null)
                {
                    // The handler's own exception object is thrown unchanged, so the caller of
                    // Commit receives whatever exception type the vetoing handler chose.
                    throw e.CancelReason;
                }
            }
        }

        /// <summary>
        /// Raises the AfterUpdate event.
        /// </summary>
        private void OnAfterUpdate()
        {
            // Uses the same local-copy pattern as OnBeforeUpdate, but nothing is checked after the
            // handlers run because this notification cannot cancel anything.
            EventHandler<UpdateEventArgs> afterUpdate = this.AfterUpdate;
            if (afterUpdate != null)
            {
                // A fresh args object tagged with ApftvoModelType.ViewProp is built on each raise,
                // so handlers shared by several models can tell which model was committed.
                afterUpdate(this, new UpdateEventArgs(ApftvoModelType.ViewProp));
            }
        }

        /// <summary>
        /// The field is readonly and created with the object, so Screen never returns null and
        /// always returns the same graph tree.
        /// </summary>
        private readonly ViewPropModel.GraphProp m_Screen = new ViewPropModel.GraphProp();
        /// <summary>
        /// A separate instance from m_Screen, so printer settings start with the same defaults but
        /// are set, committed and observed on their own.
        /// </summary>
        private readonly ViewPropModel.GraphProp m_Printer = new ViewPropModel.GraphProp();

        /// <summary>
        /// Nested class for the graph properties.
        /// </summary>
        internal class GraphProp: IApftvo_GraphProp, IApftvo_Update
        {

            /// <summary>
            /// Groups one pane, one axis and one line sub-model; the interface members return the
            /// same instances as the internal properties below, only typed as their interfaces.
            /// </summary>
            IApftvo_PaneProp IApftvo_GraphProp.PaneProp
            {
                get
                {
                    return this.PaneProp;
                }
            }

            IApftvo_AxisProp IApftvo_GraphProp.AxisProp
            {
                get
                {
                    return this.AxisProp;
                }
            }

            IApftvo_LineProp IApftvo_GraphProp.LineProp
            {
                get
                {
                    return this.LineProp;
                }
            }


            #region Impl. of IApftvo_Update
            /// <summary>
            /// Cascades the commit to pane, axis and line in that order; no event is raised here,
            /// because the owning ViewPropModel raises BeforeUpdate and AfterUpdate around the
            /// whole tree.
            /// </summary>
            void IApftvo_Update.Commit()
            {
                ((IApftvo_Update)(this.m_PaneProp)).Commit();
                ((IApftvo_Update)(this.m_AxisProp)).Commit();
                ((IApftvo_Update)(this.m_LineProp)).Commit();
            }
            #endregion

            /// <summary>
            /// Internal callers get the concrete ApftvoPaneProp so they can read values and
            /// subscribe to its change events, which the interface type does not offer.
            /// </summary>
            internal ViewPropModel.ApftvoPaneProp PaneProp
            {
                get
                {
                    return m_PaneProp;
                }
            }

            internal ViewPropModel.ApftvoAxisProp AxisProp
            {
                get
                {
                    return m_AxisProp;
                }
            }

            internal ViewPropModel.ApftvoLineProp LineProp
            {
                get
                {
                    return m_LineProp;
                }
            }

            /// <summary>
            /// All three sub-models are readonly and built with the GraphProp, so each graph owns
            /// its own set and the references returned by the getters never change.
            /// </summary>
            private readonly ViewPropModel.ApftvoPaneProp m_PaneProp = new ViewPropModel.ApftvoPaneProp();
            private readonly ViewPropModel.ApftvoAxisProp m_AxisProp = new ViewPropModel.ApftvoAxisProp();
            private readonly ViewPropModel.ApftvoLineProp m_LineProp = new ViewPropModel.ApftvoLineProp();
        }


        /// <summary>
        /// Nested class to track changes in the ApftvoLineProps.
        /// </summary>
        internal class ApftvoLineProp: IApftvo_LineProp, IApftvo_Update
        {
            /// <summary>
            /// Creates a new instance of the ApftvoLineProp class.
            /// </summary>
            internal ApftvoLineProp()
            {
                // create the colors/styles array using 32 items.
                const int itemCount = 32;

                // The 32-slot array is built here rather than in a field initializer because every
                // slot must be filled. Field initializers run before this body, so the other
                // tracked values already exist at this point.
                System.Drawing.Color[] colors = new System.Drawing.Color[itemCount];
                for (int i = 0; i < colors.Length; ++i)
                {
                    // Each of the 32 default trend colors is Blue until a client calls
                    // SetTrendColors.
                    colors[i] = System.Drawing.Color.Blue;
                }
                // The filled array becomes the initial value of the tracked colors.
                this.m_TrendColors = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<System.Drawing.Color[]>(colors);

                // Built the same way as the colors, with the same 32-item length, so color and
                // style slot i start out describing the same trend.
                ApftvoPenStyle[] styles = new ApftvoPenStyle[itemCount];
                for (int i = 0; i < styles.Length; ++i)
                {
                    styles[i] = ApftvoPenStyle.Solid;
                }
                // After this assignment every one of the 13 tracked fields is set, and Commit may
                // call AcceptChanges on all of them.
                this.m_TrendStyles = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<ApftvoPenStyle[]>(styles);
            }

            #region Impl. of IApftvo_LineProp

            /// <summary>
            /// Each setter only assigns the tracked Value and does no range check here. The change
            /// is not accepted until Commit calls AcceptChanges, so several setters can be called
            /// and then committed together.
            /// </summary>
            void IApftvo_LineProp.SetTrendApprLineWidth(int width)
            {
                this.m_TrendApprLineWidth.Value = width;
            }

            void IApftvo_LineProp.SetTrendApprLineStyle(ApftvoPenStyle style)
            {
                this.m_TrendApprLineStyle.Value = style;
            }

            void IApftvo_LineProp.SetTrendPrognosLineWidth(int width)
            {
                this.m_TrendPrognosLineWidth.Value = width;
            }

            void IApftvo_LineProp.SetTrendPrognosLineStyle(ApftvoPenStyle style)
            {
                this.m_TrendPrognosLineStyle.Value = style;
            }

            void IApftvo_LineProp.SetTrendLevelLineColor(System.Drawing.Color color)
            {
                this.m_TrendLevelLineColor.Value = color;
            }

            void IApftvo_LineProp.SetTrendLevelLineWidth(int width)
            {
                this.m_TrendLevelLineWidth.Value = width;
            }

            void IApftvo_LineProp.SetTrendLevelLineStyle(ApftvoPenStyle style)
            {
                this.m_TrendLevelLineStyle.Value = style;
            }

            void IApftvo_LineProp.SetTrendActiveWidth(int width)
            {
                this.m_TrendActiveWidth.Value = width;
            }

            void IApftvo_LineProp.SetTrendNonActiveWidth(int width)
            {
                this.m_TrendNonActiveWidth.Value = width;
            }

            /// <summary>
            /// The array goes straight to the tracked value with no length check of its own, so an
            /// array of other than 32 items replaces the default as given.
            /// </summary>
            void IApftvo_LineProp.SetTrendColors(System.Drawing.Color[] colors)
            {
                this.m_TrendColors.Value = colors;
            }

            /// <summary>
            /// Like SetTrendColors, this stores the caller's array as it stands; nothing here ties
            /// its length to the colors array.
            /// </summary>
            void IApftvo_LineProp.SetTrendStyles(ApftvoPenStyle[] styles)
            {
                this.m_TrendStyles.Value = styles;
            }

            void IApftvo_LineProp.SetTrackNonActiveColor(System.Drawing.Color color)
            {
                this.m_TrackNonActiveColor.Value = color;
            }

            void IApftvo_LineProp.SetTrackActiveColor(System.Drawing.Color color)
            {
                this.m_TrackActiveColor.Value = color;
            }
            #endregion

            #region Impl. of IApftvo_Update
            /// <summary>
            /// Accepts all 13 tracked values one after another. A new setting added to this class
            /// needs its own line here too, or its changes would never be accepted by Commit.
            /// </summary>
            void IApftvo_Update.Commit()
            {
                this.m_TrendApprLineWidth.AcceptChanges();
                this.m_TrendApprLineStyle.AcceptChanges();
                this.m_TrendPrognosLineWidth.AcceptChanges();
                this.m_TrendPrognosLineStyle.AcceptChanges();
                this.m_TrendLevelLineColor.AcceptChanges();
                this.m_TrendLevelLineWidth.AcceptChanges();
                this.m_TrendLevelLineStyle.AcceptChanges();
                this.m_TrendActiveWidth.AcceptChanges();
                this.m_TrendNonActiveWidth.AcceptChanges();
                this.m_TrendColors.AcceptChanges();
                this.m_TrendStyles.AcceptChanges();
                this.m_TrackNonActiveColor.AcceptChanges();
                this.m_TrackActiveColor.AcceptChanges();
            }
            #endregion

            #region Get model data

            /// <summary>
            /// Getters read the tracked Value directly, so they reflect whatever the
            /// ChangeTrackingValue reports at the moment of the call.
            /// </summary>
            internal int TrendApprLineWidth
            {
                get
                {
                    return this.m_TrendApprLineWidth.Value;
                }
            }

            internal ApftvoPenStyle TrendApprLineStyle
            {
                get
                {
                    return this.m_TrendApprLineStyle.Value;
                }
            }

            internal int TrendPrognosLineWidth
            {
                get
                {
                    return this.m_TrendPrognosLineWidth.Value;
                }
            }

            internal ApftvoPenStyle TrendPrognosLineStyle
            {
                get
                {
                    return this.m_TrendPrognosLineStyle.Value;
                }
            }

            internal System.Drawing.Color TrendLevelLineColor
            {
                get
                {
                    return this.m_TrendLevelLineColor.Value;
                }
            }

            internal int TrendLevelLineWidth
            {
                get
                {
                    return this.m_TrendLevelLineWidth.Value;
                }
            }

            internal ApftvoPenStyle TrendLevelLineStyle
            {
                get
                {
                    return this.m_TrendLevelLineStyle.Value;
                }
            }

            internal int TrendActiveWidth
            {
                get
                {
                    return this.m_TrendActiveWidth.Value;
                }
            }

            internal int TrendNonActiveWidth
            {
                get
                {
                    return this.m_TrendNonActiveWidth.Value;
                }
            }

            /// <summary>
            /// Returns whatever array the tracked value currently holds, which is either the
            /// 32-item default or the array last passed to SetTrendColors.
            /// </summary>
            internal System.Drawing.Color[] TrendColors
            {
                get
                {
                    return this.m_TrendColors.Value;
                }
            }

            internal ApftvoPenStyle[] TrendStyles
            {
                get
                {
                    return this.m_TrendStyles.Value;
                }
            }

            internal System.Drawing.Color TrackNonActiveColor
            {
                get
                {
                    return this.m_TrackNonActiveColor.Value;
                }
            }

            internal System.Drawing.Color TrackActiveColor
            {
                get
                {
                    return this.m_TrackActiveColor.Value;
                }
            }
            #endregion

            #region Get model events

            /// <summary>
            /// The event has no backing delegate in this class: add and remove forward to the
            /// tracked value's ValueChanged event, so the ChangeTrackingValue decides when handlers
            /// run and what arguments they get.
            /// </summary>
            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<int>> TrendApprLineWidthChanged
            {
                add
                {
                    this.m_TrendApprLineWidth.ValueChanged += value;
                }
                remove
                {
                    this.m_TrendApprLineWidth.ValueChanged -= value;
                }
            }

            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<ApftvoPenStyle>> TrendApprLineStyleChanged
            {
                add
                {
                    this.m_TrendApprLineStyle.ValueChanged += value;
                }
                remove
                {
                    this.m_TrendApprLineStyle.ValueChanged -= value;
                }
            }

            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<int>> TrendPrognosLineWidthChanged
            {
                add
                {
                    this.m_TrendPrognosLineWidth.ValueChanged += value;
                }
                remove
                {
                    this.m_TrendPrognosLineWidth.ValueChanged -= value;
                }
            }

            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<ApftvoPenStyle>> TrendPrognosLineStyleChanged
            {
                add
                {
                    this.m_TrendPrognosLineStyle.ValueChanged += value;
                }
                remove
                {
                    this.m_TrendPrognosLineStyle.ValueChanged -= value;
                }
            }

            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<System.Drawing.Color>> TrendLevelLineColorChanged
            {
                add
                {
                    this.m_TrendLevelLineColor.ValueChanged += value;
                }
                remove
                {
                    this.m_TrendLevelLineColor.ValueChanged -= value;
                }
            }

            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<int>> TrendLevelLineWidthChanged
            {
                add
                {
                    this.m_TrendLevelLineWidth.ValueChanged += value;
                }
                remove
                {
                    this.m_TrendLevelLineWidth.ValueChanged -= value;
                }
            }

            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<ApftvoPenStyle>> TrendLevelLineStyleChanged
            {
                add
                {
                    this.m_TrendLevelLineStyle.ValueChanged += value;
                }
                remove
                {
                    this.m_TrendLevelLineStyle.ValueChanged -= value;
                }
            }

            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<int>> TrendActiveWidthChanged
            {
                add
                {
                    this.m_TrendActiveWidth.ValueChanged += value;
                }
                remove
                {
                    this.m_TrendActiveWidth.ValueChanged -= value;
                }
            }

            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<int>> TrendNonActiveWidthChanged
            {
                add
                {
                    this.m_TrendNonActiveWidth.ValueChanged += value;
                }
                remove
                {
                    this.m_TrendNonActiveWidth.ValueChanged -= value;
                }
            }

            /// <summary>
            /// Forwarded like the scalar events; the event args carry the color array type,
            /// matching the tracked value.
            /// </summary>
            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<System.Drawing.Color[]>> TrendColorsChanged
            {
                add
                {
                    this.m_TrendColors.ValueChanged += value;
                }
                remove
                {
                    this.m_TrendColors.ValueChanged -= value;
                }
            }

            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<ApftvoPenStyle[]>> TrendStylesChanged
            {
                add
                {
                    this.m_TrendStyles.ValueChanged += value;
                }
                remove
                {
                    this.m_TrendStyles.ValueChanged -= value;
                }
            }

            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<System.Drawing.Color>> TrackNonActiveColorChanged
            {
                add
                {
                    this.m_TrackNonActiveColor.ValueChanged += value;
                }
                remove
                {
                    this.m_TrackNonActiveColor.ValueChanged -= value;
                }
            }

            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<System.Drawing.Color>> TrackActiveColorChanged
            {
                add
                {
                    this.m_TrackActiveColor.ValueChanged += value;
                }
                remove
                {
                    this.m_TrackActiveColor.ValueChanged -= value;
                }
            }
            #endregion

            // initialize change tracking values
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<int> m_TrendApprLineWidth = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<int>(1);
            /// <summary>
            /// Line defaults: the approximation line is width 1 and dashed, the prognosis line is
            /// width 1 and dash-dot, and the level line is Silver, width 1 and solid.
            /// </summary>
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<ApftvoPenStyle> m_TrendApprLineStyle = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<ApftvoPenStyle>(ApftvoPenStyle.Dash);
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<int> m_TrendPrognosLineWidth = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<int>(1);
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<ApftvoPenStyle> m_TrendPrognosLineStyle = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<ApftvoPenStyle>(ApftvoPenStyle.DashDot);
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<System.Drawing.Color> m_TrendLevelLineColor = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<System.Drawing.Color>(System.Drawing.Color.Silver);
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<int> m_TrendLevelLineWidth = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<int>(1);
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<ApftvoPenStyle> m_TrendLevelLineStyle = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<ApftvoPenStyle>(ApftvoPenStyle.Solid);
            /// <summary>
            /// The active trend defaults to width 3 against 1 for non-active trends, so the active
            /// trend starts out drawn thicker.
            /// </summary>
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<int> m_TrendActiveWidth = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<int>(3);
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<int> m_TrendNonActiveWidth = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<int>(1);
            /// <summary>
            /// Unlike the other fields, this one and m_TrendStyles have no initializer and are
            /// assigned in the constructor, where their arrays are filled.
            /// </summary>
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<System.Drawing.Color[]> m_TrendColors;
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<ApftvoPenStyle[]> m_TrendStyles;
            /// <summary>
            /// The non-active track color defaults to Red and the active one to Silver, the same
            /// Silver as the level line default.
            /// </summary>
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<System.Drawing.Color> m_TrackNonActiveColor = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<System.Drawing.Color>(System.Drawing.Color.Red);
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<System.Drawing.Color> m_TrackActiveColor = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<System.Drawing.Color>(System.Drawing.Color.Silver);
        }


        /// <summary>
        /// Nested class to track changes in the ApftvoAxisProps.
        /// </summary>
        internal class ApftvoAxisProp: IApftvo_AxisProp, IApftvo_Update
        {
            #region Impl. of IApftvo_AxisProp

            /// <summary>
            /// Axis setters follow the same pattern as the line setters: they assign the tracked
            /// Value with no checks here and leave acceptance to Commit.
            /// </summary>
            void IApftvo_AxisProp.SetColor(System.Drawing.Color color)
            {
                this.m_Color.Value = color;
            }

            void IApftvo_AxisProp.SetTextColor(System.Drawing.Color color)
            {
                this.m_TextColor.Value = color;
            }

            void IApftvo_AxisProp.SetTextHeight(int height)
            {
                this.m_TextHeight.Value = height;
            }
            #endregion

            #region Impl. of IApftvo_Update
            /// <summary>
            /// Accepts each of the three axis values. A new axis setting must be added here as well
            /// as in its setter, getter and event.
            /// </summary>
            void IApftvo_Update.Commit()
            {
                this.m_Color.AcceptChanges();
                this.m_TextColor.AcceptChanges();
                this.m_TextHeight.AcceptChanges();
            }
            #endregion

            #region Get model data

            /// <summary>
            /// Reads the axis color from its tracked value, which starts as Blue.
            /// </summary>
            internal System.Drawing.Color Color
            {
                get
                {
                    return this.m_Color.Value;
                }
            }

            internal System.Drawing.Color TextColor
            {
                get
                {
                    return this.m_TextColor.Value;
                }
            }

            internal int TextHeight
            {
                get
                {
                    return this.m_TextHeight.Value;
                }
            }
            #endregion

            #region Get model events

            /// <summary>
            /// Forwards the subscription to m_Color's ValueChanged, so a handler added here is
            /// attached to that tracked value itself.
            /// </summary>
            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<System.Drawing.Color>> ColorChanged
            {
                add
                {
                    this.m_Color.ValueChanged += value;
                }
                remove
                {
                    this.m_Color.ValueChanged -= value;
                }
            }

            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<System.Drawing.Color>> TextColorChanged
            {
                add
                {
                    this.m_TextColor.ValueChanged += value;
                }
                remove
                {
                    this.m_TextColor.ValueChanged -= value;
                }
            }

            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<int>> TextHeightChanged
            {
                add
                {
                    this.m_TextHeight.ValueChanged += value;
                }
                remove
                {
                    this.m_TextHeight.ValueChanged -= value;
                }
            }
            #endregion

            // initialize change tracking values
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<System.Drawing.Color> m_Color = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<System.Drawing.Color>(System.Drawing.Color.Blue);
            /// <summary>
            /// SystemColors.ControlText follows the system color settings, so the default axis text
            /// color depends on the machine's theme. The text height defaults to 10.
            /// </summary>
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<System.Drawing.Color> m_TextColor = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<System.Drawing.Color>(System.Drawing.SystemColors.ControlText);
            /// <summary>
            /// The default text height is 10; the setter stores any int given.
            /// </summary>
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<int> m_TextHeight = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<int>(10);
        }


        /// <summary>
        /// Nested class to track changes in the ApftvoPaneProps.
        /// </summary>
        internal class ApftvoPaneProp: IApftvo_PaneProp, IApftvo_Update
        {

            #region Impl. of IApftvo_PaneProp

            /// <summary>
            /// Pane setters assign the tracked value only; the grid, back color and frame color
            /// changes are accepted when Commit runs.
            /// </summary>
            void IApftvo_PaneProp.SetGridVisible(bool visible)
            {
                this.m_GridVisible.Value = visible;
            }

            void IApftvo_PaneProp.SetBackColor(System.Drawing.Color color)
            {
                this.m_BackColor.Value = color;
            }

            void IApftvo_PaneProp.SetFrameColor(System.Drawing.Color color)
            {
                this.m_FrameColor.Value = color;
            }
            #endregion

            #region Impl. Of IApftvo_Update

            /// <summary>
            /// Accepts the three pane values; this is the first sub-model GraphProp commits, before
            /// the axis and line sub-models.
            /// </summary>
            void IApftvo_Update.Commit()
            {
                this.m_GridVisible.AcceptChanges();
                this.m_BackColor.AcceptChanges();
                this.m_FrameColor.AcceptChanges();
            }
            #endregion

            #region Get model data

            /// <summary>
            /// The grid starts visible, since the tracked value is created with true.
            /// </summary>
            internal bool GridVisible
            {
                get
                {
                    return this.m_GridVisible.Value;
                }
            }

            internal System.Drawing.Color BackColor
            {
                get
                {
                    return this.m_BackColor.Value;
                }
            }

            internal System.Drawing.Color FrameColor
            {
                get
                {
                    return this.m_FrameColor.Value;
                }
            }
            #endregion

            #region Get model events

            /// <summary>
            /// Forwards to m_GridVisible's ValueChanged in the same way as the other change events.
            /// </summary>
            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<bool>> GridVisibleChanged
            {
                add
                {
                    this.m_GridVisible.ValueChanged += value;
                }
                remove
                {
                    this.m_GridVisible.ValueChanged -= value;
                }
            }

            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<System.Drawing.Color>> BackColorChanged
            {
                add
                {
                    this.m_BackColor.ValueChanged += value;
                }
                remove
                {
                    this.m_BackColor.ValueChanged -= value;
                }
            }

            internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<System.Drawing.Color>> FrameColorChanged
            {
                add
                {
                    this.m_FrameColor.ValueChanged += value;
                }
                remove
                {
                    this.m_FrameColor.ValueChanged -= value;
                }
            }
            #endregion

            // initialize change tracking values
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<bool> m_GridVisible = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<bool>(true);
            /// <summary>
            /// The back color defaults to SystemColors.ButtonFace, so like the other system-color
            /// defaults it follows the machine's color settings.
            /// </summary>
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<System.Drawing.Color> m_BackColor = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<System.Drawing.Color>(System.Drawing.SystemColors.ButtonFace);
            /// <summary>
            /// The frame color defaults to ControlText, the same default the axis text color uses.
            /// </summary>
            private readonly Zenledor.ApfTrendView.Tools.ChangeTrackingValue<System.Drawing.Color> m_FrameColor = new Zenledor.ApfTrendView.Tools.ChangeTrackingValue<System.Drawing.Color>(System.Drawing.SystemColors.ControlText);
        }
    }
}
