/*
 * Envelope signal: a SignalDO whose properties object is an EnvelopeProperties tagged with
 * SignalTypes.Envelope. It serializes the base signal data (header, bands, calc parameters,
 * formulas) first and then the properties, and reads them back in the same order.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.ASTDCommonInterfaces;
using System.Diagnostics;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public class EnvelopeDO : SignalDO
    {
        public EnvelopeDO()
        {
            m_Properties = new EnvelopeProperties();
            m_Properties.SignalType = SignalTypes.Envelope;
        }
        ~EnvelopeDO()
        {
            Trace.WriteLine("[Connectivity] EnvelopeDO:: ~EnvelopeDO ");
        } //~

        public EnvelopeProperties Properties
        {
            // Returns null if the shared m_Properties field holds a different SignalProperties
            // type.
            get { return m_Properties as EnvelopeProperties; }
            set 
            {
                // Null assignments are ignored, so the existing properties and change flags stay
                // as they were.
                if (value == null)
                {
                    return;
                }//if
                if (value == null)
                {
                    return;
                }//if
                m_Properties = value; 
                m_IsChanged = true;
                m_IsGlobalChanged = true;
            }
        }
        #region ASTD StreamSerialiser
        public override void ReadFromStream(IASTDDeSerializerManager mng, System.IO.BinaryReader br)
        {
            base.ReadFromStream(mng, br);
            // Replaces the properties built in the constructor with the copy read from the stream.
            m_Properties = mng.ReadObjectFromStream(br, typeof(EnvelopeProperties)) as SignalProperties;
        }//ReadFromStream

        public override void WriteToStream(IASTDSerializerManager mng, System.IO.BinaryWriter bw)
        {
            base.WriteToStream(mng, bw);
            mng.WriteObjectToStream(m_Properties, bw);         
        }//WriteToStream
        #endregion
    }
}
