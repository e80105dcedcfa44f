using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// Wird ausgelöst, wenn bereits initialisiert wurde.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class DtvAlreadyInitException : Exception
    {
        /// <summary>
        /// The HRESULT is stored unsigned so the hex literal can be written as is; unchecked
        /// reinterprets the bits as a negative int, e.g. 0xEE00000A becomes -301989878, without an
        /// overflow error.
        /// </summary>
        private static readonly uint s_HResult = 0xEE00000Au; // Der HResult-Wert der Ausnahme

        public DtvAlreadyInitException()
            : base("DtvAlreadyInitException")
        {
            // Setting HResult lets COM callers tell this error apart from other exceptions by its
            // code.
            HResult = unchecked((int)s_HResult);
        }

        public DtvAlreadyInitException(string message)
            : base(message)
        {
            HResult = unchecked((int)s_HResult);
        }

        public DtvAlreadyInitException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = unchecked((int)s_HResult);
        }

        /// <summary>
        /// Serialization constructor; HResult is restored from the serialized data, so it is not
        /// set again here.
        /// </summary>
        protected DtvAlreadyInitException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Wird ausgelöst, wenn noch nicht initialisiert wurde.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class DtvNotInitException : Exception
    {
        /// <summary>
        /// Differs from the already-initialized code only in the last digits, so COM callers can
        /// tell the two errors apart by HRESULT alone.
        /// </summary>
        private static readonly uint s_HResult = 0xEE000010u; // Der HResult-Wert der Ausnahme

        public DtvNotInitException()
            : base("DtvNotInitException")
        {
            HResult = unchecked((int)s_HResult);
        }

        public DtvNotInitException(string message)
            : base(message)
        {
            HResult = unchecked((int)s_HResult);
        }

        public DtvNotInitException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = unchecked((int)s_HResult);
        }

        /// <summary>
        /// Required so the exception can cross AppDomain or remoting boundaries, as [Serializable]
        /// promises.
        /// </summary>
        protected DtvNotInitException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
