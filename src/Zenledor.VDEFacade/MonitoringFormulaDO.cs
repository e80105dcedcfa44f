/*
 * Holds a monitoring formula's properties and its parameter regions, with change tracking and
 * binary stream serialization. IsGlobalChanged reports true when any region is globally changed,
 * or when the properties or this object's own flag show a change. ReadFromStream must read the
 * base data, the properties and the region list in the same order that WriteToStream writes them.
 */
using System;
using System.Collections.Generic;

namespace Zenledor.VDEFacade
{
    using ASTDCommonInterfaces;
    using DomainObjects;
    using System.IO;

    [Serializable]
    public class MonitoringFormulaDO : BaseDO, IASTDStreamSerializer
    {
        private MonitoringFormulaProperties m_Properties = new MonitoringFormulaProperties();
        private List<ParamRegionDO> m_ParamRegion = new List<ParamRegionDO>();

        ~MonitoringFormulaDO() { System.Diagnostics.Trace.WriteLine("[Connectivity] MonitoringFormulaDO:: ~MonitoringFormulaDO "); }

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
                // Returns on the first changed region. An empty list falls through to the
                // properties and this object's own flag.
                for (int i = 0; i < m_ParamRegion.Count; i++)
                    if (m_ParamRegion[i].IsGlobalChanged) return true;

                return m_Properties.IsChanged || m_IsGlobalChanged;
            }
        }

        /// <summary>
        /// Replacing the properties raises both flags; replacing the region list raises only the
        /// global flag.
        /// </summary>
        public MonitoringFormulaProperties Properties { get { return m_Properties; } set { m_Properties = value; m_IsChanged = true; m_IsGlobalChanged = true; } }

        public List<ParamRegionDO> ParamRegion { get { return m_ParamRegion; } set { m_ParamRegion = value; m_IsGlobalChanged = true;} }

        public void ReadFromStream(IASTDDeSerializerManager mng, BinaryReader br)
        {
            ForReadFromStream(br);

            m_Properties = mng.ReadObjectFromStream(br, typeof(MonitoringFormulaProperties)) as MonitoringFormulaProperties;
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
