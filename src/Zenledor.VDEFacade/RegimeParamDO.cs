/*
 * Holds the properties and region list of a regime channel's parameter, reports its change state,
 * and serializes the header, properties and regions in that order. Its fields and stream layout
 * match RPMParamDO field for field.
 */
using System;
using System.Collections.Generic;

using Zenledor.DomainObjects;
using Zenledor.ASTDCommonInterfaces;
using System.Diagnostics;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public class RegimeParamDO : BaseDO, IASTDStreamSerializer
    {

        #region Field
        private ParameterProperties m_Properties = new ParameterProperties();
        private List<ParamRegionDO> m_ParamRegion = new List<ParamRegionDO>();
        #endregion

        #region public
        public override bool IsChanged
        {
            get { return m_Properties.IsChanged || m_IsChanged; }
        }

        /// <summary>
        /// The region scan tests each region's IsChanged, not IsGlobalChanged as RPMParamDO does.
        /// The first true ends the scan; otherwise the properties or the local flag decide.
        /// </summary>
        public override bool IsGlobalChanged
        {
            get
            {
                for (int i = 0; i < m_ParamRegion.Count; i++)
                {
                    if (m_ParamRegion[i].IsChanged)
                    {
                        return true;
                    }//if
                }//for
                return (m_Properties.IsChanged || m_IsGlobalChanged);
            }
        }

        public ParameterProperties Properties
        {
            get { return m_Properties; }
            set
            {
                m_Properties = value;
                m_IsChanged = true;
                m_IsGlobalChanged = true;
            }
        }

        /// <summary>
        /// A read-only reference; ReadFromStream is the only code that replaces the list.
        /// </summary>
        public List<ParamRegionDO> ParamRegion
        {
            get
            {
                return m_ParamRegion;
            }
        }
        #endregion

        public void ReadFromStream(IASTDDeSerializerManager mng, System.IO.BinaryReader br)
        {
            ForReadFromStream(br);
            m_Properties = mng.ReadObjectFromStream(br, typeof(ParameterProperties)) as ParameterProperties;
            // If the manager's result is not a List<ParamRegionDO>, the as-cast stores null.
            m_ParamRegion = mng.ReadListObjectsFromStream(br, typeof(List<ParamRegionDO>), typeof(ParamRegionDO)) as List<ParamRegionDO>;
        }
        public void WriteToStream(IASTDSerializerManager mng, System.IO.BinaryWriter bw)
        {
            ForWriteToStream(bw);
            mng.WriteObjectToStream(m_Properties, bw);
            mng.WriteListObjectsToStream(m_ParamRegion, bw);
        }

        #region destructor
        /// <summary>
        /// The finalizer only writes a trace line.
        /// </summary>
        ~RegimeParamDO()
        {
            Trace.WriteLine("[Connectivity] RegimeParamDO:: ~RegimeParamDO ");
        } //~
        #endregion
    }
}
