/*
 * Defines the library's COM-visible exception types. Each one sets its own HResult in every public
 * constructor, whatever message or inner exception is passed, so a COM caller can tell the
 * failures apart by code alone. Some carry one extra read-only value, a uint Id or an int Count,
 * which only the constructor taking that value fills in. Otherwise the value keeps a maximum
 * sentinel, so handlers can see that the exception was raised without one.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
namespace Zenledor.ApfTrendView
{
    /// <summary>
    /// Serializable together with the protected serialization constructor lets the type go through
    /// .NET serialization, and ComVisible exposes it to COM clients.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class ApftvParameterUnitDescriptorNotFoundException : Exception
    {
        /// <summary>
        /// Stays uint.MaxValue unless the uint constructor supplies an id, so that value means "no
        /// id given". An explicit id of uint.MaxValue cannot be told apart from it.
        /// </summary>
        private readonly uint m_Id = uint.MaxValue;
        /// <summary>
        /// The hex literal is larger than int.MaxValue, so C# types it as uint, and the unchecked
        /// round trip through int keeps the same bits. Its top bit is set, so the int stored in
        /// HResult is negative, which is how COM marks a failure code.
        /// </summary>
        private static readonly uint s_HResult = unchecked((uint) (int) 0xEE000004);

        /// <summary>
        /// Uses the type name as the message, as the id constructor does. The string and
        /// inner-exception constructors keep the caller's message instead.
        /// </summary>
        public ApftvParameterUnitDescriptorNotFoundException()
            : base("ApftvParameterUnitDescriptorNotFoundException")
        {
            HResult = (int) s_HResult;
        }

        /// <summary>
        /// The only constructor that records an id. Its message is the same fixed type name as the
        /// parameterless one.
        /// </summary>
        public ApftvParameterUnitDescriptorNotFoundException(uint id)
            : base("ApftvParameterUnitDescriptorNotFoundException")
        {
            HResult = (int) s_HResult;
            m_Id = id;
        }

        public ApftvParameterUnitDescriptorNotFoundException(string message)
            : base(message)
        {
            HResult = (int) s_HResult;
        }

        /// <summary>
        /// The base class keeps the inner exception, but HResult is still overwritten with this
        /// type's code rather than taken from the inner exception.
        /// </summary>
        public ApftvParameterUnitDescriptorNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = (int) s_HResult;
        }

        /// <summary>
        /// Returns uint.MaxValue for instances built by any constructor other than the uint one.
        /// </summary>
        public uint Id
        {
            get { return m_Id; }
        }

        /// <summary>
        /// Sets no HResult itself; the base deserialization constructor restores the HResult that
        /// was stored with the exception.
        /// </summary>
        protected ApftvParameterUnitDescriptorNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Same shape as the unit-descriptor exception above: its own HResult and an optional uint Id
    /// that defaults to uint.MaxValue.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class ApftvArraysSizesDifferentException : Exception
    {
        private readonly uint m_Id = uint.MaxValue;
        private static readonly uint s_HResult = unchecked((uint) (int) 0xEE000005);

        public ApftvArraysSizesDifferentException()
            : base("ApftvArraysSizesDifferentException")
        {
            HResult = (int) s_HResult;
        }

        public ApftvArraysSizesDifferentException(uint id)
            : base("ApftvArraysSizesDifferentException")
        {
            HResult = (int) s_HResult;
            m_Id = id;
        }

        public ApftvArraysSizesDifferentException(string message)
            : base(message)
        {
            HResult = (int) s_HResult;
        }

        public ApftvArraysSizesDifferentException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = (int) s_HResult;
        }

        public uint Id
        {
            get { return m_Id; }
        }

        protected ApftvArraysSizesDifferentException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Same Id pattern again, with the next HResult in the sequence.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class ApftvTrackParameterDescriptorNotFoundException : Exception
    {
        private readonly uint m_Id = uint.MaxValue;
        private static readonly uint s_HResult = unchecked((uint) (int) 0xEE000006);

        public ApftvTrackParameterDescriptorNotFoundException()
            : base("ApftvTrackParameterDescriptorNotFoundException")
        {
            HResult = (int) s_HResult;
        }

        public ApftvTrackParameterDescriptorNotFoundException(uint id)
            : base("ApftvTrackParameterDescriptorNotFoundException")
        {
            HResult = (int) s_HResult;
            m_Id = id;
        }

        public ApftvTrackParameterDescriptorNotFoundException(string message)
            : base(message)
        {
            HResult = (int) s_HResult;
        }

        public ApftvTrackParameterDescriptorNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = (int) s_HResult;
        }

        public uint Id
        {
            get { return m_Id; }
        }

        protected ApftvTrackParameterDescriptorNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Carries an int Count instead of an Id. The count defaults to int.MaxValue whenever the int
    /// constructor is not the one used.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class ApftvWrongNumberOfUnitDescriptorsException : Exception
    {
        private readonly int m_Count = int.MaxValue;
        private static readonly uint s_HResult = unchecked((uint) (int) 0xEE000007);

        public ApftvWrongNumberOfUnitDescriptorsException()
            : base("ApftvWrongNumberOfUnitDescriptorsException")
        {
            HResult = (int) s_HResult;
        }

        public ApftvWrongNumberOfUnitDescriptorsException(int count)
            : base("ApftvWrongNumberOfUnitDescriptorsException")
        {
            HResult = (int) s_HResult;
            m_Count = count;
        }

        public ApftvWrongNumberOfUnitDescriptorsException(string message)
            : base(message)
        {
            HResult = (int) s_HResult;
        }

        public ApftvWrongNumberOfUnitDescriptorsException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = (int) s_HResult;
        }

        public int Count
        {
            get { return m_Count; }
        }

        protected ApftvWrongNumberOfUnitDescriptorsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Same Count pattern as the unit-descriptor count exception, with its own HResult.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class ApftvWrongNumberOfTrendsException : Exception
    {
        private readonly int m_Count = int.MaxValue;
        private static readonly uint s_HResult = unchecked((uint) (int) 0xEE000008);

        public ApftvWrongNumberOfTrendsException()
            : base("ApftvWrongNumberOfTrendsException")
        {
            HResult = (int) s_HResult;
        }

        public ApftvWrongNumberOfTrendsException(int count)
            : base("ApftvWrongNumberOfTrendsException")
        {
            HResult = (int) s_HResult;
            m_Count = count;
        }

        public ApftvWrongNumberOfTrendsException(string message)
            : base(message)
        {
            HResult = (int) s_HResult;
        }

        public ApftvWrongNumberOfTrendsException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = (int) s_HResult;
        }

        public int Count
        {
            get { return m_Count; }
        }

        protected ApftvWrongNumberOfTrendsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Same Id pattern, defaulting to uint.MaxValue when no id is passed.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class ApftvWrongParameterRegionsException : Exception
    {
        private readonly uint m_Id = uint.MaxValue;
        private static readonly uint s_HResult = unchecked((uint) (int) 0xEE000009);

        public ApftvWrongParameterRegionsException()
            : base("ApftvWrongParameterRegionsException")
        {
            HResult = (int) s_HResult;
        }

        public ApftvWrongParameterRegionsException(uint id)
            : base("ApftvWrongParameterRegionsException")
        {
            HResult = (int) s_HResult;
            m_Id = id;
        }

        public ApftvWrongParameterRegionsException(string message)
            : base(message)
        {
            HResult = (int) s_HResult;
        }

        public ApftvWrongParameterRegionsException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = (int) s_HResult;
        }

        public uint Id
        {
            get { return m_Id; }
        }

        protected ApftvWrongParameterRegionsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Carries no extra value, so it has no id or count constructor; apart from the message, only
    /// its HResult identifies it.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class ApftvAlreadyInitException : Exception
    {
        private static readonly uint s_HResult = unchecked((uint) (int) 0xEE00000A);

        public ApftvAlreadyInitException()
            : base("ApftvAlreadyInitException")
        {
            HResult = (int) s_HResult;
        }

        public ApftvAlreadyInitException(string message)
            : base(message)
        {
            HResult = (int) s_HResult;
        }

        public ApftvAlreadyInitException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = (int) s_HResult;
        }

        protected ApftvAlreadyInitException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Same shape as the already-initialised exception, but with a different HResult.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class ApftvNotInitException : Exception
    {
        private static readonly uint s_HResult = unchecked((uint) (int) 0xEE000010);

        public ApftvNotInitException()
            : base("ApftvNotInitException")
        {
            HResult = (int) s_HResult;
        }

        public ApftvNotInitException(string message)
            : base(message)
        {
            HResult = (int) s_HResult;
        }

        public ApftvNotInitException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = (int) s_HResult;
        }

        protected ApftvNotInitException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
