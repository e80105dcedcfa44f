/*
 * Models the device-dependent user setting, the maximum Y-axis count, for one output device,
 * staging changes and committing them under update events that can be vetoed. Initialize stores
 * the control object, then immediately reads the value from it and commits, so the model starts in
 * a committed state that matches the control. Commit raises BeforeUpdate, then accepts the staged
 * value, which raises MaxCountAxeYChanged, and then raises AfterUpdate.
 */
using System;
using System.Runtime.CompilerServices;

using Zenledor.ApfTrendView.Tools;

namespace Zenledor.ApfTrendView.Model.TrendView
{
    /// <summary>
    /// Модель зависящих от устройства пользовательских свойств
    /// в программе визуализации трендов.
    /// </summary>
    /// <seealso cref="IApftvo_TrendsViewDevUserProp"/>
    /// <seealso cref="IApftvo_UpdateEvents"/>
    /// <seealso cref="IApftvo_Update"/>
    sealed internal class TrendsViewDevUserProp : IApftvo_TrendsViewDevUserProp, IApftvo_UpdateEvents, IApftvo_Update
    {
        #region IApftvo_Initailizable Members

        /// <summary>
        /// This must run before LoadValuesFromControl, which dereferences the stored control
        /// object. Because this method loads at once, a null argument makes the call throw
        /// NullReferenceException; otherwise it returns true.
        /// </summary>
        public bool Initialize(Zenledor.Astd_TndDO.ITrendsViewDevUserProp trendsViewDevUserProp, bool fScreen)
        {
            m_TrendsViewDevUserProp = trendsViewDevUserProp;

            // задание инициализирующих значений
            this.SetDefaultValues(fScreen);

            return true;
        }

        public void _Finalize()
        {
        }

        #endregion

        #region IApftvo_TrendsViewDevUserProp Members

        int IApftvo_TrendsViewDevUserProp.MaxCountAxeY
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get { return m_MaxCountAxeY.Value; }

            [System.Diagnostics.DebuggerStepThrough()]
            set { m_MaxCountAxeY.Value = value; }
        }

        #endregion IApftvo_TrendsViewDevUserProp Members

        #region IApftvo_Update Members

        /// <summary>
        /// If a BeforeUpdate handler sets CancelReason, the throw skips AcceptChanges and
        /// AfterUpdate. The staged value stays pending with IsChanged still true, so a later Commit
        /// applies it again.
        /// </summary>
        void IApftvo_Update.Commit()
        {
            this.OnBeforeUpdate();

            m_MaxCountAxeY.AcceptChanges();

            this.OnAfterUpdate();
        }

        #endregion IApftvo_Update Members

        private EventHandler<CancelUpdateEventArgs> BeforeUpdateEvent;
        private EventHandler<UpdateEventArgs> AfterUpdateEvent;
        private Zenledor.Astd_TndDO.ITrendsViewDevUserProp m_TrendsViewDevUserProp;

        #region IApftvo_UpdateEvents Members

        /// <summary>
        /// Synchronized accessors lock on this instance, so concurrent subscribe and unsubscribe
        /// calls cannot lose a handler.
        /// </summary>
        public event EventHandler<CancelUpdateEventArgs> BeforeUpdate
        {
            [System.Diagnostics.DebuggerStepThrough()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.BeforeUpdateEvent += value;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.BeforeUpdateEvent -= value;
            }
        }

        public event EventHandler<UpdateEventArgs> AfterUpdate
        {
            [System.Diagnostics.DebuggerStepThrough()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.AfterUpdateEvent += value;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.AfterUpdateEvent -= value;
            }
        }

        private void OnBeforeUpdate()
        {
            // Copying the delegate first means that a handler removed on another thread after the
            // null check cannot turn the invocation into a call on null.
            EventHandler<CancelUpdateEventArgs> dlg = this.BeforeUpdateEvent;
            if (dlg != null)
            {
                CancelUpdateEventArgs e = new CancelUpdateEventArgs(ApftvoModelType.DevUserProp);
                dlg(this, e);
                if (e.CancelReason != null)
                {
                    throw e.CancelReason;
                }
            }
        }

        private void OnAfterUpdate()
        {
            EventHandler<UpdateEventArgs> dlg = this.AfterUpdateEvent;
            if (dlg != null)
            {
                // Reports this model as DevUserProp, like BeforeUpdate.
                dlg(this, new UpdateEventArgs(ApftvoModelType.DevUserProp));
            }
        }

        #endregion IApftvo_UpdateEvents Members

        #region PropertiesAxis

        /// <summary>
        /// Forwarded to the tracked value, this event fires during Commit between BeforeUpdate and
        /// AfterUpdate. It also fires from Initialize for any handler already attached, since the
        /// first load stages a value.
        /// </summary>
        internal event EventHandler<ValueChangedEventArgs<int>> MaxCountAxeYChanged
        {
            [System.Diagnostics.DebuggerStepThrough()]
            add
            {
                m_MaxCountAxeY.ValueChanged += value;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            remove
            {
                m_MaxCountAxeY.ValueChanged -= value;
            }
        }

        #endregion Properties Axis

        #region Reading values from control

        /// <summary>
        /// Загрузка значений свойств из соответствующего COM-объекта.
        /// </summary>
        /// <seealso cref="SetDefaultValues"/>
        public void LoadValuesFromControl()
        {
            // This only stages the value. It becomes visible through MaxCountAxeY after Commit.
            m_MaxCountAxeY.Value = m_TrendsViewDevUserProp.MaxCountAxeY;
        }

        /// <summary>
        /// Загрузка значений свойств из COM-объекта с их последующей фиксацией.
        /// </summary>
        /// <param name="fScreen">
        /// Указатель на то, что значения относятся именно к экранной, а не
        /// принтерной части пользовательских настроек.
        /// </param>
        /// <seealso cref="LoadValuesFromControl"/>
        private void SetDefaultValues(bool fScreen)
        {
            this.LoadValuesFromControl();

            ((IApftvo_Update)this).Commit();
        }

        #endregion Reading values from control

        /// <summary>
        /// Starts at 0, the int default, until Initialize loads the control's value.
        /// </summary>
        private ChangeTrackingValue<int> m_MaxCountAxeY = new ChangeTrackingValue<int>();
    }
}
