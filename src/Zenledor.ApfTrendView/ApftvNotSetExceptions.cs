/*
 * Three serializable, COM-visible exception types report that a trend family failed validation
 * because a trend lacks its time array, its parameter descriptor or its data array. Each class
 * puts its own fixed HResult in every public constructor, so COM callers can tell the failures
 * apart by code. The descriptor and data-array variants can also carry the identifier that failed
 * in Id.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Zenledor.ApfTrendView
{
    #region ApftvTimeArrayNotSetException

    [Serializable]
    [ComVisible(true)]
    public class ApftvTimeArrayNotSetException : Exception
    {
        public ApftvTimeArrayNotSetException()
            : base("ApftvTimeArrayNotSetException")
        {
            // The unsigned constant is larger than int.MaxValue, so the unchecked cast keeps its
            // bits as a negative int instead of failing when the build checks arithmetic overflow;
            // every public constructor below repeats this.
            this.HResult = unchecked((int)s_HResult);
        }

        public ApftvTimeArrayNotSetException(String message)
            : base(message)
        {
            this.HResult = unchecked((int)s_HResult);
        }

        public ApftvTimeArrayNotSetException(string message, Exception innerException)
            : base(message, innerException)
        {
            this.HResult = unchecked((int)s_HResult);
        }

        /// <summary>
        /// Deserialization leaves HResult to the base Exception, which restores it from the
        /// serialized data rather than from s_HResult.
        /// </summary>
        protected ApftvTimeArrayNotSetException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        /// <summary>
        /// Only the unchecked int view of this value is ever exposed, through HResult.
        /// </summary>
        private readonly static UInt32 s_HResult = 3992977409u;
    }

    #endregion

    #region  ApftvTrendParameterDescriptorNotSetException

    [Serializable]
    [ComVisible(true)]
    public class ApftvTrendParameterDescriptorNotSetException : Exception
    {
        public ApftvTrendParameterDescriptorNotSetException()
            : base("ApftvTrendParameterDescriptorNotSetException")
        {
            this.HResult = unchecked((int)s_HResult);
        }

        /// <summary>
        /// The model's validation calls this with the trend id whose descriptor is null; the
        /// message stays the type name.
        /// </summary>
        public ApftvTrendParameterDescriptorNotSetException(UInt32 id)
            : base("ApftvTrendParameterDescriptorNotSetException")
        {
            this.HResult = unchecked((int)s_HResult);
            m_Id = id;
        }

        public ApftvTrendParameterDescriptorNotSetException(String message)
            : base(message)
        {
            this.HResult = unchecked((int)s_HResult);
        }

        public ApftvTrendParameterDescriptorNotSetException(string message, Exception innerException)
            : base(message, innerException)
        {
            this.HResult = unchecked((int)s_HResult);
        }

        /// <summary>
        /// Stays UInt32.MaxValue unless the id constructor ran, so MaxValue in Id means no
        /// identifier was supplied.
        /// </summary>
        private readonly UInt32 m_Id = UInt32.MaxValue;
        public UInt32 Id { get { return m_Id; } }

        protected ApftvTrendParameterDescriptorNotSetException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        private readonly static UInt32 s_HResult = 3992977410u;
    }

    #endregion

    #region ApftvTrendDataArrayNotSetException

    [Serializable]
    [ComVisible(true)]
    public class ApftvTrendDataArrayNotSetException : Exception
    {
        public ApftvTrendDataArrayNotSetException()
            : base("ApftvTrendDataArrayNotSetException")
        {
            this.HResult = unchecked((int)s_HResult);
        }

        /// <summary>
        /// The model's validation passes the descriptor's ParameterId here, not the trend id it
        /// looked the trend up by.
        /// </summary>
        public ApftvTrendDataArrayNotSetException(UInt32 id)
            : base("ApftvTrendDataArrayNotSetException")
        {
            this.HResult = unchecked((int)s_HResult);
            m_Id = id;
        }


        public ApftvTrendDataArrayNotSetException(String message)
            : base(message)
        {
            this.HResult = unchecked((int)s_HResult);
        }

        public ApftvTrendDataArrayNotSetException(string message, Exception innerException)
            : base(message, innerException)
        {
            this.HResult = unchecked((int)s_HResult);
        }

        /// <summary>
        /// Same convention as the descriptor exception: UInt32.MaxValue means no id was given.
        /// </summary>
        private readonly UInt32 m_Id = UInt32.MaxValue;
        public UInt32 Id { get { return m_Id; } }

        protected ApftvTrendDataArrayNotSetException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        private readonly static UInt32 s_HResult = 3992977411u;
    }

    #endregion
}
