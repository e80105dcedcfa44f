using System;
using System.ComponentModel;

namespace Zenledor.ApfTrendView.Tools
{
    /// <summary>
    /// Вспомогательный тип, инкапсулирующий информацию об изменении значения.
    /// </summary>
    /// <typeparam name="T">
    /// Тип отслеживаемого значения.
    /// </typeparam>
    internal class ValueChangedEventArgs<T> : EventArgs
    {
        readonly T m_NewValue = default(T);

        /// <summary>Конструктор класса.</summary>
        /// <param name="newValue">
        /// Текущее значение.
        /// </param>
        public ValueChangedEventArgs(T newValue)
        {
            m_NewValue = newValue;
        }

        /// <summary>
        /// Получает текущее значение.
        /// </summary>
        public T NewValue
        {
            get { return this.m_NewValue; }
        }
    }

    /// <summary>
    /// Вспомогательный тип, позволяющий отслеживать изменения в значении
    /// параметра-члена.
    /// </summary>
    /// <typeparam name="T">Тип отслеживаемого значения.</typeparam>
    /// <remarks>
    /// <para>
    /// Тип реализует возможность отмены внесённых в значение изменений.
    /// </para>
    /// </remarks>
    internal class ChangeTrackingValue<T> : IRevertibleChangeTracking
    {
        /// <summary>
        /// Holds the subscribers of ValueChanged; read into a local before invoking so a concurrent
        /// unsubscribe cannot null it between the check and the call.
        /// </summary>
        private EventHandler<ValueChangedEventArgs<T>> ValueChangedEvent;
        private bool m_IsChanged;
        private T m_CurrentValue = default(T);
        private T m_NewValue = default(T);

        /// <summary>Конструктор класса.</summary>
        public ChangeTrackingValue()
        {
        }

        /// <summary>Конструктор класса.</summary>
        /// <param name="value">Инициализирующеее значение.</param>
        public ChangeTrackingValue(T value)
        {
            this.m_CurrentValue = value;
        }

        /// <summary>
        /// Фиксация произведённых изменений.
        /// </summary>
        public void AcceptChanges()
        {
            // Nothing happens when no value was set, so committing twice raises the event once.
            // Setting the same value as the current one still counts as a change and still raises
            // the event.
            if (this.m_IsChanged)
            {
                this.m_CurrentValue = this.m_NewValue;
                this.m_IsChanged = false;
                // The pending slot is cleared so NewValue reads as default(T) after a commit, for
                // example 0 for int.
                this.m_NewValue = default(T);
                this.OnValueChanged();
            }
        }

        /// <summary>
        /// Выдаёт информацию об изменении значения после его последней
        /// фиксации.
        /// </summary>
        public bool IsChanged
        {
            get { return this.m_IsChanged; }
        }

        /// <summary>
        /// Возвращение состояния, отвечающего фиксированному значению.
        /// </summary>
        public void RejectChanges()
        {
            // Only the pending value is dropped; the committed value and subscribers are
            // untouched, and no event is raised.
            if (this.m_IsChanged)
            {
                this.m_IsChanged = false;
                this.m_NewValue = default(T);
            }
        }

        /// <summary>
        /// Событие происходящее, когда значение отслеживаемого
        /// параметра-члена изменяется.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<T>> ValueChanged
        {
            // Synchronized locks on this instance, so add and remove serialize against each other
            // but not against OnValueChanged.
            [System.Diagnostics.DebuggerStepThrough()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.ValueChangedEvent += value;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.ValueChangedEvent -= value;
            }
        }

        /// <summary>
        /// Порождает событие, указывающее об изменении значения.
        /// </summary>
        protected virtual void OnValueChanged()
        {
            EventHandler<ValueChangedEventArgs<T>> dlg = this.ValueChangedEvent;
            if (dlg != null)
            {
                dlg(this, new ValueChangedEventArgs<T>(this.m_CurrentValue));
            }
        }

        /// <summary>
        /// Значение, отслежиаемое типом.
        /// </summary>
        public T Value
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get { return this.m_CurrentValue; }

            // The setter only stores a pending value; Value keeps returning the old committed
            // value until AcceptChanges. A second set before commit overwrites the first.
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                this.m_NewValue = value;
                this.m_IsChanged = true;
            }
        }

        /// <summary>
        /// Новое, ещё не зафиксированное значение.
        /// </summary>
        public T NewValue
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get { return this.m_NewValue; }
        }
    }
}
