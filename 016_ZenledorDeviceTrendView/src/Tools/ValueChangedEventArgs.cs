using System;

namespace Zenledor.DeviceTrendView.Tools
{
    /// <summary>
    /// Carries the value a tracked member holds after a change was accepted.
    /// </summary>
    internal class ValueChangedEventArgs<T> : EventArgs
    {
        private readonly T m_NewValue;

        public ValueChangedEventArgs(T newValue)
        {
            m_NewValue = newValue;
        }

        public T NewValue
        {
            get { return m_NewValue; }
        }
    }
}
