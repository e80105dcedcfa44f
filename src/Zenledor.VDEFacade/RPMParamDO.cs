/*
 * Parameter object used as a tacho channel's RPM parameter. It holds ParameterProperties plus a
 * list of ParamRegionDO entries and combines their change flags. It serializes the header, then
 * the properties, then the regions, and ReadFromStream reads them back in that same order.
 */
using System;
using System.Collections.Generic;

using Zenledor.DomainObjects;
using Zenledor.ASTDCommonInterfaces;
using System.Diagnostics;
namespace Zenledor.VDEFacade
{
    [Serializable]
	public class RPMParamDO : BaseDO , IASTDStreamSerializer
	{

		#region Field
		private ParameterProperties     m_Properties = new ParameterProperties();
	    private List<ParamRegionDO>  m_ParamRegion = new List<ParamRegionDO>();
	    #endregion
		
		#region public
		public override bool IsChanged
		{
			get { return m_Properties.IsChanged || m_IsChanged; }
		}

		/// <summary>
		/// Any region with a global change makes the whole parameter changed; otherwise the
		/// properties or the local flag decide.
		/// </summary>
		public override bool IsGlobalChanged
		{
			get 
			{
				for (int i = 0; i < m_ParamRegion.Count; i++)
				{
					if (m_ParamRegion[i].IsGlobalChanged)
					{
						return true;
					}//if
				}//for
                return (m_Properties.IsChanged || m_IsGlobalChanged);
			}
		}

		public ParameterProperties Properties
		{
			get {return m_Properties;}
			set 
			{
				m_Properties = value;
				m_IsChanged = true;
				m_IsGlobalChanged = true;
			}
		}

		/// <summary>
		/// Has no setter, so only ReadFromStream replaces the list, and edits made through the
		/// getter set no flag here.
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
            // The as-cast stores null if the manager returns something other than
            // ParameterProperties.
            m_Properties = mng.ReadObjectFromStream(br, typeof(ParameterProperties)) as ParameterProperties;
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
        ~RPMParamDO()
        {
            Trace.WriteLine("[Connectivity] RPMParamDO:: ~RPMParamDO ");
        } //~
        #endregion
    }
}
