/*
 * Defines an exception that carries an eType category and keeps it through serialization by
 * storing it under a fixed key with the base exception data.
 */
using System;
using System.Runtime.Serialization;

namespace Zenledor.VD_SCADA_Facade
{
    [Serializable]
    public class FacadeException : Exception
    {
        public enum eType: int { ConnectionLimit, CallContext, Collector }

        /// <summary>
        /// GetObjectData and the deserializing constructor both use this key, so they must use the
        /// same name.
        /// </summary>
        const string TypeName = "Type";

        private readonly eType m_Type;

        public FacadeException(eType type) { m_Type = type; }
        public FacadeException(string message, eType type) : base(message) { m_Type = type; }

        protected FacadeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // m_Type still holds its default here, so GetType gives eType for the lookup.
            m_Type = (eType)info.GetValue(TypeName, m_Type.GetType());
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(TypeName, m_Type);
        }

        public eType Type { get { return m_Type; } }
    }
}
