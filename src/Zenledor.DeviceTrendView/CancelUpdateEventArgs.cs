using System;

namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// Raised before a model commits; a handler that sets CancelReason makes the model throw that
    /// exception instead of committing.
    /// </summary>
    internal class CancelUpdateEventArgs : UpdateEventArgs
    {
        private Exception m_CancelReason;

        public CancelUpdateEventArgs(DtvoModelType modelType)
            : base(modelType)
        {
        }

        public Exception CancelReason
        {
            get { return m_CancelReason; }
            set { m_CancelReason = value; }
        }
    }
}
