/*
 * Presents one parameter point of a loaded ASTD2 inspection as domain objects, taking its values
 * from a point map. Each property read builds new objects and caches nothing: a MachinePoint, a
 * ModelPointProperties, or a ParameterChannelData that wraps the raw reader and the point map's
 * channel.
 */
using System;
using Zenledor.AstdFilesCommon.Raw;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon.Astd2Inspection.Map;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
	//-------------------------------------------------------------------------
	// class InspectionParameterPointData
	//
    internal sealed class InspectionParameterPointData : IInspectionParameterPointData
	{
        /// <summary>
        /// Only handed on to each ParameterChannelData; no member here reads it.
        /// </summary>
        private IASTD2InspectionRaw m_Astd2InspectionRaw;
        private IPointMap m_ParamPointMap;
        //---------------------------------------------------------------------

        internal InspectionParameterPointData(IASTD2InspectionRaw astd2InspectionRaw, IPointMap paramPointMap)
        {
            m_Astd2InspectionRaw = astd2InspectionRaw;
            m_ParamPointMap = paramPointMap;
		}
		//---------------------------------------------------------------------

        MachinePoint IInspectionParameterPointData.MachinePoint
		{
			get
			{
				MachinePoint nMPt = new MachinePoint();
				// A new identifier is made on every read; the point number and name come from the
				// map's Id and suffix.
				nMPt.Identifier = Guid.NewGuid();
                nMPt.Number = m_ParamPointMap.Id;
                nMPt.Name = m_ParamPointMap.Suffix;
				return nMPt;
			}
		}
		//-------------------------------------------------------------------------

        ModelPointProperties IInspectionParameterPointData.ModelPointProperties
		{
			get
			{
				ModelPointProperties nModPt = new ModelPointProperties();
				// Like MachinePoint, separate reads give objects with different identifiers, so
				// results cannot be matched by Identifier.
				nModPt.Identifier = Guid.NewGuid();
                // Only Suffix is set; every other property keeps the value the
                // ModelPointProperties constructor gives it.
                nModPt.Suffix = m_ParamPointMap.Suffix;

				return nModPt;
			}
		}
		//-------------------------------------------------------------------------

        IParameterChannelData IInspectionParameterPointData.ParameterChannel
		{
			get
			{
				IParamChannelMap pPCM;
                // The channel is taken from the point map on each access and wrapped fresh.
                m_ParamPointMap.GetParamChannel(out pPCM);
				
				// pPCM is passed on as GetParamChannel returned it, without a null check here.
				return new ParameterChannelData(m_Astd2InspectionRaw, pPCM);
			}
		}
		//-------------------------------------------------------------------------
	}
}
