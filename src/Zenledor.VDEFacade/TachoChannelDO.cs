/*
 * Channel type whose extra payload is an RPMParamDO tacho parameter. It reports SignalTypes.Tacho,
 * adds the parameter's change state to the base channel's, and writes or reads the parameter right
 * after the base channel data.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.ASTDCommonInterfaces;
using System.Diagnostics;

namespace Zenledor.VDEFacade
{
	[Serializable]
	public class TachoChannelDO : ChannelDO
	{
		#region Fields
		private RPMParamDO        m_TachoParameter = new RPMParamDO();
	    #endregion
		
		#region Ctor
		public TachoChannelDO()
		{
		}
        ~TachoChannelDO()
        {
            Trace.WriteLine("[Connectivity] TachoChannelDO:: ~TachoChannelDO ");
        } //~
		#endregion
        #region public
		public override bool IsGlobalChanged
		{
			get 
			{
				// Lets a change inside the RPM parameter or its regions show up at channel and
				// model-point level.
				return base.IsGlobalChanged || m_TachoParameter.IsGlobalChanged;
			}
		}

        public override SignalTypes SignalType
        {
            get
            {
                return SignalTypes.Tacho;
            }
        }

        public RPMParamDO TachoParameter
        {
            get { return m_TachoParameter; }
            set 
            {
                m_TachoParameter = value;
                // Only the global flag is set; IsChanged still reflects just the properties and
                // the local flag.
                m_IsGlobalChanged = true;
            }
        }
        #endregion
        #region ASTD StreamSerialiser

        public override void ReadFromStream(IASTDDeSerializerManager mng, System.IO.BinaryReader br)
        {
            base.ReadFromStream(mng, br);
            m_TachoParameter = mng.ReadObjectFromStream(br, typeof(RPMParamDO)) as RPMParamDO;
        }

        public override void WriteToStream(IASTDSerializerManager mng, System.IO.BinaryWriter bw)
        {
            base.WriteToStream(mng, bw);
            mng.WriteObjectToStream(m_TachoParameter, bw);
        }

        #endregion
	}
}
