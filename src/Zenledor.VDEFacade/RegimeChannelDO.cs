/*
 * Channel type whose extra payload is a single RegimeParamDO. It reports SignalTypes.Regime,
 * combines the base channel's change state with the parameter's, and appends the parameter to the
 * stream after the base channel data, reading it back from the same position.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.ASTDCommonInterfaces;
using System.Diagnostics;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public class RegimeChannelDO : ChannelDO
    {
        #region Fields
        private RegimeParamDO m_RegimeParameter = new RegimeParamDO();
        #endregion

        #region Ctor
        public RegimeChannelDO()
        {
        }

        ~RegimeChannelDO()
        {
            Trace.WriteLine("[Connectivity] RegimeChannelDO:: ~RegimeChannelDO ");
        } //~
        #endregion
        #region public
        public override bool IsGlobalChanged
        {
            get
            {
                // Lets the parameter's changes surface here; ModelPointDO then picks them up
                // through its channel scan.
                return base.IsGlobalChanged || m_RegimeParameter.IsGlobalChanged;
            }
        }

        public override SignalTypes SignalType
        {
            get
            {
                return SignalTypes.Regime;
            }
        }

        public RegimeParamDO RegimeParameter
        {
            get { return m_RegimeParameter; }
            set
            {
                m_RegimeParameter = value;
                // Replacing the parameter sets only the global flag and leaves IsChanged
                // untouched.
                m_IsGlobalChanged = true;
            }
        }
        #endregion
        #region ASTD StreamSerialiser
        public override void ReadFromStream(IASTDDeSerializerManager mng, System.IO.BinaryReader br)
        {
            base.ReadFromStream(mng, br);
            m_RegimeParameter = mng.ReadObjectFromStream(br, typeof(RegimeParamDO)) as RegimeParamDO;

        }

        public override void WriteToStream(IASTDSerializerManager mng, System.IO.BinaryWriter bw)
        {
            base.WriteToStream(mng, bw);
            mng.WriteObjectToStream(m_RegimeParameter, bw);
        }

        #endregion
    }
}
