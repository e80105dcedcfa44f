/*
 * Holds one band's properties together with its related bands, parameter regions, a rotation
 * number and an optional phase parameter, and tracks whether any of it changed. IsChanged covers
 * only this object and its properties. IsGlobalChanged also asks every parameter region and the
 * phase. ReadFromStream and WriteToStream go through the shared serializer managers and must keep
 * the same field order. The properties' type name is written first so the reader can build the
 * matching class.
 */
using System;
using System.Collections.Generic;

namespace Zenledor.VDEFacade
{
    using ASTDCommonInterfaces;
    using DomainObjects;
    using System.IO;

    [Serializable]
    public class BandDO : BaseDO, IASTDStreamSerializer
    {
        private BandProperties m_Properties = new BandProperties();
        private List<BandDO> m_RelBands = new List<BandDO>();
        private List<ParamRegionDO> m_ParamRegion = new List<ParamRegionDO>();
        private int m_RotationNumber;
        private CalcParameterDO m_Phase;

        ~BandDO() { System.Diagnostics.Trace.WriteLine("[Connectivity] BandDO:: ~BandDO "); }

        public override bool IsChanged
        {
            get
            {
                return m_Properties.IsChanged || m_IsChanged;
            }
        }
        public override bool IsGlobalChanged
        {
            get
            {
                // A single changed region is enough, because the loop returns on the first one.
                // The related bands are not consulted by this getter.
                for (int i = 0; i < m_ParamRegion.Count; i++)
                {
                    if (m_ParamRegion[i].IsGlobalChanged) return true;
                }

                if (m_Phase != null && m_Phase.IsGlobalChanged)
                    return true;

                return m_Properties.IsChanged || m_IsGlobalChanged;
            }
        }

        public List<BandDO> RelBands { get { return m_RelBands; } set { m_RelBands = value; m_IsGlobalChanged = true; } }
        public int RotationNumber { get { return m_RotationNumber; } set { m_RotationNumber = value; m_IsGlobalChanged = true; } }

        /// <summary>
        /// Replacing the properties is the only setter here that raises both flags; the other
        /// setters raise only the global flag.
        /// </summary>
        public BandProperties Properties { get { return m_Properties; } set { m_Properties = value; m_IsChanged = true; m_IsGlobalChanged = true;} }
        public CalcParameterDO Phase { get { return m_Phase; } set { m_Phase = value; m_IsGlobalChanged = true; } }
        public List<ParamRegionDO> ParamRegion { get { return m_ParamRegion; } set { m_ParamRegion = value; m_IsGlobalChanged = true; } }
        
        public void ReadFromStream(IASTDDeSerializerManager mng, BinaryReader br)
        {
            ForReadFromStream(br);
            // Reads the type name that WriteToStream stored. Any name other than the two listed
            // cases falls back to plain BandProperties.
            string sName = br.ReadString();
            switch (sName)
            {
                case "BandProperties":
                    m_Properties = mng.ReadObjectFromStream(br, typeof(BandProperties)) as BandProperties;
                    break;
                case "RelBandProperties":
                    m_Properties = mng.ReadObjectFromStream(br, typeof(RelBandProperties)) as BandProperties;
                    break;
                default:
                    m_Properties = mng.ReadObjectFromStream(br, typeof(BandProperties)) as BandProperties;
                    break;
            }

            // The remaining fields arrive in the order WriteToStream writes them: rotation number,
            // phase, regions, then related bands.
            m_RotationNumber = br.ReadInt32();
            m_Phase = mng.ReadObjectFromStream(br, typeof(CalcParameterDO)) as CalcParameterDO;
            m_ParamRegion = mng.ReadListObjectsFromStream(br, typeof(List<ParamRegionDO>), typeof(ParamRegionDO)) as List<ParamRegionDO>;
            m_RelBands = mng.ReadListObjectsFromStream(br, typeof(List<BandDO>), typeof(BandDO)) as List<BandDO>;
        }

        public void WriteToStream(IASTDSerializerManager mng, BinaryWriter bw)
        {
            ForWriteToStream(bw);
            Type t = m_Properties.GetType();
            // Only the short type name is written, for example "RelBandProperties", which is what
            // the switch in ReadFromStream compares against.
            bw.Write(t.Name);
            mng.WriteObjectToStream(m_Properties, bw);
            bw.Write(m_RotationNumber);
            mng.WriteObjectToStream(m_Phase, bw);
            mng.WriteListObjectsToStream(m_ParamRegion, bw);
            mng.WriteListObjectsToStream(m_RelBands, bw);
        }
    }
}
