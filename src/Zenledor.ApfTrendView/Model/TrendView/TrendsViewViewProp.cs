/*
 * Holds the trend view's appearance settings in eight sections: pane, axes, continuous and
 * discrete lines, manual and automatic cursor labels, legend list, and date and time. They are
 * handed out through IApftvo_TrendsViewViewProp. Initialize stores the control-side
 * ITrendsViewViewProp, copies its current values into the sections, sets fixed legend fonts and
 * then commits. Commit raises BeforeUpdate, has each section accept its changes, and raises
 * AfterUpdate, so a subscriber can stop a commit by setting a cancel reason. The pane section,
 * defined below, keeps each value in a change-tracking wrapper and exposes that wrapper's
 * ValueChanged event.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using Zenledor.Astd_TndDO;

namespace Zenledor.ApfTrendView.Model.TrendView
{
    // TrendsViewViewProp
    // Свойства внешнего вида TrendsView
    internal sealed class TrendsViewViewProp : IApftvo_TrendsViewViewProp,
                                                   IApftvo_Update,
                                                   IApftvo_UpdateEvents
    {
        #region Поля

        // Свойства внешнего вида элемента управления
        private ITrendsViewViewProp          m_TrendsViewViewProp;

        // Секции свойств внешнего вида
        private TrendsViewPaneProp           m_Panel =
            new TrendsViewPaneProp();
        /// <summary>
        /// Sections are created with the object and not reassigned afterwards, so the getters never
        /// return null and the same instances are refilled by each LoadValuesFromControl call.
        /// </summary>
        private TrendsViewAxisProp           m_Axis =
            new TrendsViewAxisProp();
        private TrendsViewLineProp           m_LineContinueTrends =
            new TrendsViewLineProp();
        /// <summary>
        /// Continuous and discrete trends use separate instances of the same line section type, so
        /// their colors and widths are set independently.
        /// </summary>
        private TrendsViewLineProp           m_LineDiscreteTrends =
            new TrendsViewLineProp();
        private TrendsViewLabelProp          m_LabelHand =
            new TrendsViewLabelProp();
        /// <summary>
        /// Manual and automatic cursor labels likewise get separate label sections.
        /// </summary>
        private TrendsViewLabelProp          m_LabelAuto =
            new TrendsViewLabelProp();
        private TrendsViewListProp           m_List =
            new TrendsViewListProp();
        private TrendsViewDateTimeProp       m_DateTime =
            new TrendsViewDateTimeProp();

        #endregion


        #region Методы - конструкторы, деструкторы

        // инициализация
        public Boolean Initialize(ITrendsViewViewProp trendsViewViewProp, Boolean fScreen)
        {
            // Must be stored before SetDefaultValues, which reads every copied section's starting
            // value from this object.
            m_TrendsViewViewProp = trendsViewViewProp;
            // SetDefaultValues ends with a Commit, so BeforeUpdate and AfterUpdate fire during
            // Initialize for any handler already attached. A cancel reason set at that point
            // leaves Initialize as an exception.
            SetDefaultValues(fScreen);
            // Reached, and true returned, whenever the defaults load without an exception.
            return true;
        }

        // деинициализация
        public void _Finalize() { }

        #endregion


        #region управление

        // Фон, рамка
        IApftvo_TrendsViewPaneProp IApftvo_TrendsViewViewProp.Panel
        {
            // Returns the section object itself, so settings written through it change this model
            // directly; Commit is what makes each section accept them.
            get { return m_Panel; }
        }

        // Оси, числа, единицы измерения
        IApftvo_TrendsViewAxisProp IApftvo_TrendsViewViewProp.Axis
        {
            get { return m_Axis; }
        }

        // Графики непрерывных трендов
        IApftvo_TrendsViewLineProp IApftvo_TrendsViewViewProp.LineContinueTrends
        {
            get { return m_LineContinueTrends; }
        }

        // Графики дискретных трендов
        IApftvo_TrendsViewLineProp IApftvo_TrendsViewViewProp.LineDiscreteTrends
        {
            get { return m_LineDiscreteTrends; }
        }

        // Ручная установка курсора
        IApftvo_TrendsViewLabelProp IApftvo_TrendsViewViewProp.LabelHand
        {
            get { return m_LabelHand; }
        }

        // Автоматическая установка курсора
        IApftvo_TrendsViewLabelProp IApftvo_TrendsViewViewProp.LabelAuto
        {
            get { return m_LabelAuto; }
        }

        // Параметры обозначений выбранных трендов
        IApftvo_TrendsViewListProp IApftvo_TrendsViewViewProp.List
        {
            get { return m_List; }
        }

        // Дата и время
        IApftvo_TrendsViewDateTimeProp IApftvo_TrendsViewViewProp.DateTime
        {
            get { return m_DateTime; }
        }

        // Обновление элемента управления
        void IApftvo_Update.Commit()
        {
            // Raised first. If a subscriber sets CancelReason, the exception thrown here stops the
            // commit before any section accepts its changes.
            OnBeforeUpdate();

            // Обновление секций
            ((IApftvo_Update)m_Panel).Commit();
            ((IApftvo_Update)m_Axis).Commit();
            ((IApftvo_Update)m_LineContinueTrends).Commit();
            ((IApftvo_Update)m_LineDiscreteTrends).Commit();
            ((IApftvo_Update)m_LabelHand).Commit();
            ((IApftvo_Update)m_LabelAuto).Commit();
            ((IApftvo_Update)m_List).Commit();
            ((IApftvo_Update)m_DateTime).Commit();

            // Reached only when every section committed without throwing.
            OnAfterUpdate();
        }

        #endregion
        
        #region события

        // Получение уведомления перед обновлением свойств Представления
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event EventHandler<CancelUpdateEventArgs> BeforeUpdate;

        // Получение уведомления после обновления свойств Представления
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event EventHandler<UpdateEventArgs> AfterUpdate;

        // инициализация события BeforeUpdate
        private void OnBeforeUpdate()
        {
            // Copying the event into a local before the null test keeps a handler removed on
            // another thread from turning the call into a null invocation.
            EventHandler<CancelUpdateEventArgs> handler = this.BeforeUpdate;

            if (handler != null)
            {
                // The args name ViewProp as the model type, letting a shared handler tell which
                // model is updating.
                CancelUpdateEventArgs e = new CancelUpdateEventArgs(ApftvoModelType.ViewProp);
                handler(this, e);
                // A non-null CancelReason is thrown as is, so the caller of Commit receives the
                // subscriber's own exception. With several subscribers sharing one args object,
                // the value left after all of them have run decides.
                if (e.CancelReason != null) // если необходимо отменить обновление
                    throw e.CancelReason;
            }
        }

        // инициализация события AfterUpdate
        private void OnAfterUpdate()
        {
            // Same local-copy pattern as OnBeforeUpdate. Nothing here can cancel, since the
            // sections have already committed.
            EventHandler<UpdateEventArgs> handler = this.AfterUpdate;
            if (handler != null)
            {
                handler(this, new UpdateEventArgs(ApftvoModelType.ViewProp));
            }
        }

        #endregion
        
        #region методы

        /// <summary>
        /// Public, so the model can be refilled from the control at any time. It overwrites the
        /// pane, axis, both line, both label and date-time sections, leaves the legend list
        /// untouched, and does not commit.
        /// </summary>
        public void LoadValuesFromControl()
        {
            // Фон, рамка
            IApftvo_TrendsViewPaneProp panel = m_Panel as IApftvo_TrendsViewPaneProp;
            {
                // Each value goes through the section's interface setter, which for the pane
                // section writes into its change-tracking wrapper.
                panel.VisibleGrid =  m_TrendsViewViewProp.Panel.VisibleGrid;
                panel.BackColor =  m_TrendsViewViewProp.Panel.BackColor;
                panel.FrameColor =  m_TrendsViewViewProp.Panel.FrameColor;
            }

            // Оси, числа, единицы измерения
            IApftvo_TrendsViewAxisProp axis = m_Axis as IApftvo_TrendsViewAxisProp;
            {
                // Axis colors and text height are copied as read, with no range check here.
                axis.AxisColor =  m_TrendsViewViewProp.Axis.AxisColor;
                axis.TextColor =  m_TrendsViewViewProp.Axis.TextColor;
                axis.TextHeight =  m_TrendsViewViewProp.Axis.TextHeight;
                axis.ScalingColor =  m_TrendsViewViewProp.Axis.ScalingColor;
            }

            // Графики непрерывных трендов
            IApftvo_TrendsViewLineProp lineContinueTrends = m_LineContinueTrends as IApftvo_TrendsViewLineProp;
            {
                // Normal and active graph line widths are copied separately, so the highlighted
                // trend can be drawn with a different width from the rest.
                lineContinueTrends.GraphColor =  m_TrendsViewViewProp.LineContinueTrends.GraphColor;
                lineContinueTrends.GraphStyle =  m_TrendsViewViewProp.LineContinueTrends.GraphStyle;
                lineContinueTrends.CursorColor =  m_TrendsViewViewProp.LineContinueTrends.CursorColor;
                lineContinueTrends.GraphLineWidth =  m_TrendsViewViewProp.LineContinueTrends.GraphLineWidth;
                lineContinueTrends.ActiveGraphLineWidth =  m_TrendsViewViewProp.LineContinueTrends.ActiveGraphLineWidth;
            }

            // Графики дискретных трендов
            IApftvo_TrendsViewLineProp lineDiscreteTrends = m_LineDiscreteTrends as IApftvo_TrendsViewLineProp;
            {
                // The same five values as the continuous section, read from the control's
                // discrete-trend line settings.
                lineDiscreteTrends.GraphColor =  m_TrendsViewViewProp.LineDiscreteTrends.GraphColor;
                lineDiscreteTrends.GraphStyle =  m_TrendsViewViewProp.LineDiscreteTrends.GraphStyle;
                lineDiscreteTrends.CursorColor =  m_TrendsViewViewProp.LineDiscreteTrends.CursorColor;
                lineDiscreteTrends.GraphLineWidth =  m_TrendsViewViewProp.LineDiscreteTrends.GraphLineWidth;
                lineDiscreteTrends.ActiveGraphLineWidth =  m_TrendsViewViewProp.LineDiscreteTrends.ActiveGraphLineWidth;
            }

            // Ручная установка курсора
            IApftvo_TrendsViewLabelProp labelHand = m_LabelHand as IApftvo_TrendsViewLabelProp;
            {
                // Transparent is copied alongside BackColor; how the two combine is decided inside
                // the label section.
                labelHand.TextColor =  m_TrendsViewViewProp.LabelHand.TextColor;
                labelHand.BackColor =  m_TrendsViewViewProp.LabelHand.BackColor;
                labelHand.Transparent =  m_TrendsViewViewProp.LabelHand.Transparent;
                labelHand.TextHeight =  m_TrendsViewViewProp.LabelHand.TextHeight;
            }

            // Автоматическая установка курсора
            IApftvo_TrendsViewLabelProp labelAuto = m_LabelAuto as IApftvo_TrendsViewLabelProp;
            {
                labelAuto.TextColor =  m_TrendsViewViewProp.LabelAuto.TextColor;
                labelAuto.BackColor =  m_TrendsViewViewProp.LabelAuto.BackColor;
                labelAuto.Transparent =  m_TrendsViewViewProp.LabelAuto.Transparent;
                labelAuto.TextHeight =  m_TrendsViewViewProp.LabelAuto.TextHeight;
            }

            // Дата и время
            IApftvo_TrendsViewDateTimeProp dateTime = m_DateTime as IApftvo_TrendsViewDateTimeProp;
            {
                // The date, time and combined date-time formats are copied without validation.
                dateTime.DateFormat = m_TrendsViewViewProp.DateTime.DateFormat;
                dateTime.TimeFormat = m_TrendsViewViewProp.DateTime.TimeFormat;
                dateTime.DateTimeFormat = m_TrendsViewViewProp.DateTime.DateTimeFormat;
            }
        }

        // установка внешнего вида по умолчанию
        private void SetDefaultValues(Boolean fScreen)
        {
            // Control values load first, so the legend fonts below are the only defaults set
            // independently, and the Commit at the end accepts everything in one pass.
            LoadValuesFromControl();

            // Параметры обозначений выбранных трендов
            IApftvo_TrendsViewListProp list = m_List as IApftvo_TrendsViewListProp;
            {
                // Legend fonts are fixed here rather than read from the control. Each line creates
                // its own Font instance for name, value and unit text.
                list.NameFont = new Font("Microsoft Sans Serif", 15, FontStyle.Regular);
                list.ValueFont = new Font("Microsoft Sans Serif", 15, FontStyle.Regular);
                list.UnitFont = new Font("Microsoft Sans Serif", 15, FontStyle.Regular);
            }

            ((IApftvo_Update)this).Commit();
        }

        #endregion
    }

    // TrendsViewPaneProp
    // Секция представления Фон, рамка свойств внешнего вида TrendsView
    internal sealed class TrendsViewPaneProp : IApftvo_TrendsViewPaneProp,
                                               IApftvo_Update
    {
        #region Поля

        // предустановки
        private Tools.ChangeTrackingValue<Boolean> m_VisibleGrid =
            new Tools.ChangeTrackingValue<bool>();     // сетка
        /// <summary>
        /// Each pane value lives in its own change-tracking wrapper from Tools. The properties
        /// below read and write its Value, and Commit calls AcceptChanges on all three.
        /// </summary>
        private Tools.ChangeTrackingValue<Color> m_BackColor =
            new Tools.ChangeTrackingValue<Color>();    // фон
        private Tools.ChangeTrackingValue<Color> m_FrameColor =
            new Tools.ChangeTrackingValue<Color>();    // рамка

        #endregion

        #region Предустановки

        /// <summary>
        /// Exposes the wrapper's own ValueChanged event. Subscribing here attaches directly to
        /// m_VisibleGrid, so no forwarding delegate is kept in this class.
        /// </summary>
        internal event EventHandler<Tools.ValueChangedEventArgs<Boolean>> VisibleGridChanged
        {
            add { m_VisibleGrid.ValueChanged += value; }
            remove { m_VisibleGrid.ValueChanged -= value; }
        }

        internal event EventHandler<Tools.ValueChangedEventArgs<Color>> BackColorChanged
        {
            add { m_BackColor.ValueChanged += value; }
            remove { m_BackColor.ValueChanged -= value; }
        }

        internal event EventHandler<Tools.ValueChangedEventArgs<Color>> FrameColorChanged
        {
            add { m_FrameColor.ValueChanged += value; }
            remove { m_FrameColor.ValueChanged -= value; }
        }

        #endregion

        #region управление - свойства

        // Сетка
        Boolean IApftvo_TrendsViewPaneProp.VisibleGrid
        {
            // Reads and writes go straight to the wrapper's Value. Any change tracking or
            // notification happens inside the wrapper.
            get { return m_VisibleGrid.Value; }
            set { m_VisibleGrid.Value = value; }
        }

        // Фон
        Color IApftvo_TrendsViewPaneProp.BackColor
        {
            get { return m_BackColor.Value; }
            set { m_BackColor.Value = value; }
        }

        // Рамка
        Color IApftvo_TrendsViewPaneProp.FrameColor
        {
            get { return m_FrameColor.Value; }
            set { m_FrameColor.Value = value; }
        }

        #endregion

        #region управление - методы

        // Обновление
        void IApftvo_Update.Commit()
        {
            // Accepts the changes of all three wrappers; the parent's Commit calls this for the
            // pane section.
            m_VisibleGrid.AcceptChanges();
            m_BackColor.AcceptChanges();
            m_FrameColor.AcceptChanges();
        }

        #endregion
    }
}
