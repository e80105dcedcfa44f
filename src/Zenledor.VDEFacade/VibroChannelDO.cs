/*
 * Vibration channel that carries one signal object, envelope or wave, and keeps a copy of that
 * signal's type. The type is taken from the signal when it is assigned and written as an int
 * before the signal in the stream. On read, that int selects whether an EnvelopeDO or a WaveDO is
 * created.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.ASTDCommonInterfaces;
using System.Diagnostics;

namespace Zenledor.VDEFacade
{
	[Serializable]    
    public class VibroChannelDO : ChannelDO
	{
        /// <summary>
        /// Stays None until a signal is assigned or read, and is the value SignalType returns.
        /// </summary>
        private SignalTypes     m_SignalType    = SignalTypes.None;
        private SignalDO        m_SignalDO;

        public VibroChannelDO()
        {
        }
        ~VibroChannelDO()
        {
            Trace.WriteLine("[Connectivity] VibroChannelDO:: ~VibroChannelDO ");
        } //~
      
        public override bool IsGlobalChanged
        {
            get
            {
                // The null check covers channels that have no signal assigned.
                return base.IsGlobalChanged || (m_SignalDO != null && m_SignalDO.IsGlobalChanged);
            }
        }


        public override SignalTypes SignalType
        {
            get { return m_SignalType; }
        }

        public SignalDO SignalDO
        {
            get { return m_SignalDO; }
            set 
            {
                if (value == null)
                {
                    return;
                }//if
                // The type is copied from the signal's properties at assignment, so SignalType
                // does not follow later edits to that property; value.SProperties must be non-null
                // here.
                m_SignalType = value.SProperties.SignalType;
                m_SignalDO = value;
                m_IsGlobalChanged = true; 
            }
        }


        #region ASTD StreamSerialiser

        public override void ReadFromStream(IASTDDeSerializerManager mng, System.IO.BinaryReader br)
        {
            base.ReadFromStream(mng, br);
            m_SignalType = (SignalTypes)br.ReadInt32();
            // Only Envelope and Wave read a signal object. Any other code leaves m_SignalDO as it
            // was and reads nothing more, which matches WriteToStream writing nothing after such a
            // code.
            switch (m_SignalType)
            {
                case SignalTypes.Envelope:
                    m_SignalDO = mng.ReadObjectFromStream(br, typeof(EnvelopeDO)) as SignalDO;
                    break;
                case SignalTypes.Wave:
                    m_SignalDO = mng.ReadObjectFromStream(br, typeof(WaveDO)) as SignalDO;
                    break;
            }//switch
        }//ReadFromStream

        public override void WriteToStream(IASTDSerializerManager mng, System.IO.BinaryWriter bw)
        {
            base.WriteToStream(mng, bw);
            bw.Write((int)m_SignalType);
            // Writes the signal only for Envelope and Wave, the same cases ReadFromStream handles,
            // so reader and writer stay aligned.
            switch (m_SignalType)
            {
                case SignalTypes.Envelope:
                    mng.WriteObjectToStream(m_SignalDO, bw);
                    break;
                case SignalTypes.Wave:
                    mng.WriteObjectToStream(m_SignalDO, bw);
                    break;
            }//switch
        }//WriteToStream

        #endregion
	}//VibroChannelDO
}//Zenledor.VDEFacade
