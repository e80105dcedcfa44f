/*
 * Base channel object that wraps a ChannelProperties instance, folds its change state into the
 * channel's own flags, and serializes it after the base header. Derived channel types override
 * SignalType and extend the stream by calling base.ReadFromStream and base.WriteToStream first, so
 * the properties always come before subclass data.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.ASTDCommonInterfaces;
using System.Diagnostics;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public class ChannelDO : BaseDO, IASTDStreamSerializer
    {
        #region common part
        private ChannelProperties m_Properties = new ChannelProperties();
        #endregion

        #region Ctor
        public ChannelDO()
        {
        }
        /// <summary>
        /// The finalizer only writes a trace line when the object is collected.
        /// </summary>
        ~ChannelDO()
        {
            Trace.WriteLine("[Connectivity] ChannelDO:: ~ChannelDO ");
        } //~
		#endregion
		#region  public
		public override bool IsChanged
		{
			// Either a change inside the properties or the local flag counts as a change.
			get { return m_Properties.IsChanged || m_IsChanged; }
		}

		public override bool IsGlobalChanged
		{
			get { return (m_Properties.IsChanged || m_IsGlobalChanged); }
		}

		public ChannelProperties Properties
		{
			get { return m_Properties; }
			set
			{
				m_Properties = value;
				m_IsChanged = true;
				m_IsGlobalChanged = true;
			}
		}

        public virtual SignalTypes SignalType
        {
            get
            {
                // A plain channel carries no signal, so its type is fixed as Undefined; subclasses
                // return their own type.
                return SignalTypes.Undefined;
            } 
        }
        #endregion
        #region ASTD StreamSerialiser
        public virtual void ReadFromStream(IASTDDeSerializerManager mng, System.IO.BinaryReader br)
        {
            ForReadFromStream(br);
            m_Properties = mng.ReadObjectFromStream(br, typeof(ChannelProperties)) as ChannelProperties;
        }

        public virtual void WriteToStream(IASTDSerializerManager mng, System.IO.BinaryWriter bw)
        {
            ForWriteToStream(bw);         
            mng.WriteObjectToStream(m_Properties, bw);
        }

        #endregion
    }
}
