/*
 * Holds a calculation parameter's properties and its list of parameter regions, with change
 * tracking and binary stream serialization through the shared serializer managers. IsGlobalChanged
 * is true when the properties, this object's own flag or any region reports a change. The read and
 * write methods handle the base data first, then the properties, then the region list, and must
 * keep that order in step.
 */
using System;
using System.Collections.Generic;

namespace Zenledor.VDEFacade
{
    using ASTDCommonInterfaces;
    using DomainObjects;
    using System.IO;

    [Serializable]
    public class CalcParameterDO : BaseDO, IASTDStreamSerializer
    {
        private ParameterProperties m_Properties = new ParameterProperties();
        private List<ParamRegionDO> m_ParamRegion = new List<ParamRegionDO>();

        ~CalcParameterDO() { System.Diagnostics.Trace.WriteLine("[Connectivity] CalcParameterDO:: ~CalcParameterDO "); }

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
                // The loop returns on the first globally changed region. An empty list falls
                // through to the properties and this object's own flag.
                for (int i = 0; i < m_ParamRegion.Count; i++)
                {
                    if (m_ParamRegion[i].IsGlobalChanged) return true;
                }
                return m_Properties.IsChanged || m_IsGlobalChanged;
            }
        }

        /// <summary>
        /// Replacing the properties raises both flags, while replacing the region list raises only
        /// the global one.
        /// </summary>
        public ParameterProperties Properties { get { return m_Properties; } set { m_Properties = value; m_IsChanged = true; m_IsGlobalChanged = true;} }

        public List<ParamRegionDO> ParamRegion { get { return m_ParamRegion; } set { m_ParamRegion = value; m_IsGlobalChanged = true;} }
        
        public void ReadFromStream(IASTDDeSerializerManager mng, BinaryReader br)
        {
            ForReadFromStream(br);
            m_Properties = mng.ReadObjectFromStream(br, typeof(ParameterProperties)) as ParameterProperties;
            m_ParamRegion = mng.ReadListObjectsFromStream(br, typeof(List<ParamRegionDO>), typeof(ParamRegionDO)) as List<ParamRegionDO>;
        }

        public void WriteToStream(IASTDSerializerManager mng, BinaryWriter bw)
        {
            ForWriteToStream(bw);
            mng.WriteObjectToStream(m_Properties, bw);
            mng.WriteListObjectsToStream(m_ParamRegion, bw);
        }
    }
}
