using System;
using System.ComponentModel;

namespace Zenledor.DeviceTrendView.Tools
{
    /// <summary>
    /// A value whose setter only stages a new value: Value keeps the accepted one until
    /// AcceptChanges, which takes the staged value and raises ValueChanged; RejectChanges drops it.
    /// </summary>
    internal class ChangeTrackingValue<T> : IRevertibleChangeTracking
    {
        private EventHandler<ValueChangedEventArgs<T>> m_ValueChanged;
        private bool m_IsChanged;
        private T m_CurrentValue;
        private T m_NewValue;

        public ChangeTrackingValue()
        {
        }

        public ChangeTrackingValue(T value)
        {
            m_CurrentValue = value;
        }

        /// <summary>
        /// Does nothing when no value was staged; a staged value equal to the current one still
        /// counts as a change and raises ValueChanged.
        /// </summary>
        public void AcceptChanges()
        {
            if (m_IsChanged)
            {
                m_CurrentValue = m_NewValue;
                m_IsChanged = false;
                m_NewValue = default(T);
                OnValueChanged();
            }
        }

        public bool IsChanged
        {
            get { return m_IsChanged; }
        }

        public void RejectChanges()
        {
            if (m_IsChanged)
            {
                m_IsChanged = false;
                m_NewValue = default(T);
            }
        }

        public event EventHandler<ValueChangedEventArgs<T>> ValueChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_ValueChanged += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_ValueChanged -= value; }
        }

        protected virtual void OnValueChanged()
        {
            EventHandler<ValueChangedEventArgs<T>> handler = m_ValueChanged;
            if (handler != null)
                handler(this, new ValueChangedEventArgs<T>(m_CurrentValue));
        }

        /// <summary>
        /// Reads the accepted value; writing stages a new one (a second write overwrites it).
        /// </summary>
        public T Value
        {
            get { return m_CurrentValue; }
            set
            {
                m_NewValue = value;
                m_IsChanged = true;
            }
        }

        /// <summary>
        /// The staged value, default(T) when nothing is staged.
        /// </summary>
        public T NewValue
        {
            get { return m_NewValue; }
        }
    }
}
