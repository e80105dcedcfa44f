/*
 * Declares nine serializable, COM-visible exception types for trend data problems that all follow
 * one pattern. Every non-serialization constructor sets HResult to a constant of its own class,
 * and the parameterless and numeric constructors use the class name as the message. Seven types
 * also carry an unsigned id and two carry a signed count, each defaulting to its type's maximum
 * value unless the id or count constructor supplies one. The time-array exception carries neither.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Zenledor.DeviceTrendView {
    /// <summary>
    /// Carries no id, since it reports an absent time array rather than a problem with one
    /// parameter.
    /// </summary>
    [Serializable]
    [ComVisible( true )]
    public class DtvTimeArrayNotSetException : Exception {
        /// <summary>
        /// The constant is above Int32.MaxValue, so the cast in each constructor keeps the bit
        /// pattern and yields a negative HResult in C#'s default unchecked context.
        /// </summary>
        private static readonly UInt32 s_HResult = 0xEE000001;

        public DtvTimeArrayNotSetException() : base( "DtvTimeArrayNotSetException" ) {
            HResult = (Int32)s_HResult;
        }

        public DtvTimeArrayNotSetException( String message ) : base( message ) {
            HResult = (Int32)s_HResult;
        }

        public DtvTimeArrayNotSetException( String message, Exception innerException ) : base( message, innerException ) {
            HResult = (Int32)s_HResult;
        }

        /// <summary>
        /// Used by serialization to rebuild the exception; the base Exception constructor reads the
        /// standard fields from info.
        /// </summary>
        protected DtvTimeArrayNotSetException( SerializationInfo info, StreamingContext context )
            : base( info, context ) {
        }
    }

    /// <summary>
    /// The id identifies the trend parameter whose descriptor was missing.
    /// </summary>
    [Serializable]
    [ComVisible( true )]
    public class DtvTrendParameterDescriptorNotSetException : Exception {
        /// <summary>
        /// 0xFFFFFFFF is UInt32.MaxValue and stays as the Id unless the id constructor runs.
        /// </summary>
        private readonly UInt32 m_Id = 0xFFFFFFFF;
        private static readonly UInt32 s_HResult = 0xEE000002;

        public DtvTrendParameterDescriptorNotSetException() : base( "DtvTrendParameterDescriptorNotSetException" ) {
            HResult = (Int32)s_HResult;
        }

        /// <summary>
        /// Only this constructor sets the id; the message constructors keep the default.
        /// </summary>
        public DtvTrendParameterDescriptorNotSetException( UInt32 id ) : base( "DtvTrendParameterDescriptorNotSetException" ) {
            HResult = (Int32)s_HResult;
            m_Id = id;
        }

        public DtvTrendParameterDescriptorNotSetException( String message ) : base( message ) {
            HResult = (Int32)s_HResult;
        }

        public DtvTrendParameterDescriptorNotSetException( String message, Exception innerException )
            : base( message, innerException ) {
            HResult = (Int32)s_HResult;
        }

        /// <summary>
        /// Read-only; returns the default when the exception was built from a message.
        /// </summary>
        public UInt32 Id {
            get { return m_Id; }
        }

        protected DtvTrendParameterDescriptorNotSetException( SerializationInfo info, StreamingContext context )
            : base( info, context ) {
        }
    }

    /// <summary>
    /// Same shape as the descriptor exception, with its own HResult constant and an id for the
    /// trend whose data array was missing.
    /// </summary>
    [Serializable]
    [ComVisible( true )]
    public class DtvTrendDataArrayNotSetException : Exception {
        /// <summary>
        /// Keeps the UInt32.MaxValue default unless built with an id.
        /// </summary>
        private readonly UInt32 m_Id = 0xFFFFFFFF;
        private static readonly UInt32 s_HResult = 0xEE000003;

        public DtvTrendDataArrayNotSetException() : base( "DtvTrendDataArrayNotSetException" ) {
            HResult = (Int32)s_HResult;
        }

        public DtvTrendDataArrayNotSetException( UInt32 id )
            : base( "DtvTrendDataArrayNotSetException" ) {
            HResult = (Int32)s_HResult;
            m_Id = id;
        }

        public DtvTrendDataArrayNotSetException( String message )
            : base( message ) {
            HResult = (Int32)s_HResult;
        }

        public DtvTrendDataArrayNotSetException( String message, Exception innerException )
            : base( message, innerException ) {
            HResult = (Int32)s_HResult;
        }

        public UInt32 Id {
            get { return m_Id; }
        }

        protected DtvTrendDataArrayNotSetException( SerializationInfo info, StreamingContext context )
            : base( info, context ) {
        }
    }

    /// <summary>
    /// Reports a parameter id whose unit descriptor could not be found.
    /// </summary>
    [Serializable]
    [ComVisible( true )]
    public class DtvParameterUnitDescriptorNotFoundException : Exception {
        /// <summary>
        /// Default id is UInt32.MaxValue when no id is supplied.
        /// </summary>
        private readonly UInt32 m_Id = 0xFFFFFFFF;
        private static readonly UInt32 s_HResult = 0xEE000004;

        public DtvParameterUnitDescriptorNotFoundException() : base( "DtvParameterUnitDescriptorNotFoundException" ) {
            HResult = (Int32)s_HResult;
        }

        public DtvParameterUnitDescriptorNotFoundException( UInt32 id ) : base( "DtvParameterUnitDescriptorNotFoundException" ) {
            HResult = (Int32)s_HResult;
            m_Id = id;
        }

        public DtvParameterUnitDescriptorNotFoundException( String message ) : base( message ) {
            HResult = (Int32)s_HResult;
        }

        public DtvParameterUnitDescriptorNotFoundException( String message, Exception innerException ) : base( message, innerException ) {
            HResult = (Int32)s_HResult;
        }

        public UInt32 Id {
            get { return m_Id; }
        }

        protected DtvParameterUnitDescriptorNotFoundException( SerializationInfo info, StreamingContext context )
            : base( info, context ) {
        }
    }

    /// <summary>
    /// The id names the array whose size differs from the others it is compared with.
    /// </summary>
    [Serializable]
    [ComVisible( true )]
    public class DtvArraysSizesDifferentException : Exception {
        /// <summary>
        /// UInt32.MaxValue remains the Id for every constructor except the id one.
        /// </summary>
        private readonly UInt32 m_Id = 0xFFFFFFFF;
        private static readonly UInt32 s_HResult = 0xEE000005;

        public DtvArraysSizesDifferentException() : base( "DtvArraysSizesDifferentException" ) {
            HResult = (Int32)s_HResult;
        }

        public DtvArraysSizesDifferentException( UInt32 id )
            : base( "DtvArraysSizesDifferentException" ) {
            HResult = (Int32)s_HResult;
            m_Id = id;
        }

        public DtvArraysSizesDifferentException( String message ) : base( message ) {
            HResult = (Int32)s_HResult;
        }

        public DtvArraysSizesDifferentException( String message, Exception innerException ) : base( message, innerException ) {
            HResult = (Int32)s_HResult;
        }

        public UInt32 Id {
            get { return m_Id; }
        }

        protected DtvArraysSizesDifferentException( SerializationInfo info, StreamingContext context )
            : base( info, context ) {
        }
    }

    /// <summary>
    /// Reports a track parameter id for which no descriptor was found.
    /// </summary>
    [Serializable]
    [ComVisible( true )]
    public class DtvTrackParameterDescriptorNotFoundException : Exception {
        /// <summary>
        /// Same UInt32.MaxValue default id as the other id-carrying exceptions.
        /// </summary>
        private readonly UInt32 m_Id = 0xFFFFFFFF;
        private static readonly UInt32 s_HResult = 0xEE000006;

        public DtvTrackParameterDescriptorNotFoundException() : base( "DtvTrackParameterDescriptorNotFoundException" ) {
            HResult = (Int32)s_HResult;
        }

        public DtvTrackParameterDescriptorNotFoundException( UInt32 id )
            : base( "DtvTrackParameterDescriptorNotFoundException" ) {
            HResult = (Int32)s_HResult;
            m_Id = id;
        }

        public DtvTrackParameterDescriptorNotFoundException( String message )
            : base( message ) {
            HResult = (Int32)s_HResult;
        }

        public DtvTrackParameterDescriptorNotFoundException( String message, Exception innerException )
            : base( message, innerException ) {
            HResult = (Int32)s_HResult;
        }

        public UInt32 Id {
            get { return m_Id; }
        }

        protected DtvTrackParameterDescriptorNotFoundException( SerializationInfo info, StreamingContext context )
            : base( info, context ) {
        }
    }

    /// <summary>
    /// Carries a signed count instead of an id, for a wrong number of unit descriptors.
    /// </summary>
    [Serializable]
    [ComVisible( true )]
    public class DtvWrongNumberOfUnitDescriptorsException : Exception {
        /// <summary>
        /// 0x7FFFFFFF is Int32.MaxValue, the count reported when none is given.
        /// </summary>
        private readonly Int32 m_Count = 0x7FFFFFFF;
        private static readonly UInt32 s_HResult = 0xEE000007;

        public DtvWrongNumberOfUnitDescriptorsException() : base( "DtvWrongNumberOfUnitDescriptorsException" ) {
            HResult = (Int32)s_HResult;
        }

        /// <summary>
        /// Only this constructor records the count; the message constructors leave the
        /// Int32.MaxValue default.
        /// </summary>
        public DtvWrongNumberOfUnitDescriptorsException( Int32 count )
            : base( "DtvWrongNumberOfUnitDescriptorsException" ) {
            HResult = (Int32)s_HResult;
            m_Count = count;
        }

        public DtvWrongNumberOfUnitDescriptorsException( String message )
            : base( message ) {
            HResult = (Int32)s_HResult;
        }

        public DtvWrongNumberOfUnitDescriptorsException( String message, Exception innerException )
            : base( message, innerException ) {
            HResult = (Int32)s_HResult;
        }

        /// <summary>
        /// Read-only count; Int32 here, unlike the UInt32 ids of the other exceptions.
        /// </summary>
        public Int32 Count {
            get { return m_Count; }
        }

        protected DtvWrongNumberOfUnitDescriptorsException( SerializationInfo info, StreamingContext context )
            : base( info, context ) {
        }
    }

    /// <summary>
    /// Same count-based shape as the unit-descriptor exception, for a wrong number of trends.
    /// </summary>
    [Serializable]
    [ComVisible( true )]
    public class DtvWrongNumberOfTrendsException : Exception {
        /// <summary>
        /// Count defaults to Int32.MaxValue unless the count constructor runs.
        /// </summary>
        private readonly Int32 m_Count = 0x7FFFFFFF;
        private static readonly UInt32 s_HResult = 0xEE000008;

        public DtvWrongNumberOfTrendsException() : base( "DtvWrongNumberOfTrendsException" ) {
            HResult = (Int32)s_HResult;
        }

        public DtvWrongNumberOfTrendsException( Int32 count )
            : base( "DtvWrongNumberOfTrendsException" ) {
            HResult = (Int32)s_HResult;
            m_Count = count;
        }

        public DtvWrongNumberOfTrendsException( String message )
            : base( message ) {
            HResult = (Int32)s_HResult;
        }

        public DtvWrongNumberOfTrendsException( String message, Exception innerException )
            : base( message, innerException ) {
            HResult = (Int32)s_HResult;
        }

        public Int32 Count {
            get { return m_Count; }
        }

        protected DtvWrongNumberOfTrendsException( SerializationInfo info, StreamingContext context )
            : base( info, context ) {
        }
    }

    /// <summary>
    /// Reports a parameter id whose regions were rejected.
    /// </summary>
    [Serializable]
    [ComVisible( true )]
    public class DtvWrongParameterRegionsException : Exception {
        /// <summary>
        /// Id defaults to UInt32.MaxValue when none is supplied.
        /// </summary>
        private readonly UInt32 m_Id = 0xFFFFFFFF;
        private static readonly UInt32 s_HResult = 0xEE000009;

        public DtvWrongParameterRegionsException() : base( "DtvWrongParameterRegionsException" ) {
            HResult = (Int32)s_HResult;
        }

        public DtvWrongParameterRegionsException( UInt32 id )
            : base( "DtvWrongParameterRegionsException" ) {
            HResult = (Int32)s_HResult;
            m_Id = id;
        }

        public DtvWrongParameterRegionsException( String message ) : base( message ) {
            HResult = (Int32)s_HResult;
        }

        public DtvWrongParameterRegionsException( String message, Exception innerException )
            : base( message, innerException ) {
            HResult = (Int32)s_HResult;
        }

        /// <summary>
        /// Returns the id given to the id constructor, otherwise the default.
        /// </summary>
        public UInt32 Id {
            get { return m_Id; }
        }

        protected DtvWrongParameterRegionsException( SerializationInfo info, StreamingContext context )
            : base( info, context ) {
        }
    }
}
