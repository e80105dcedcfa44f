/*
 * Holds one parameter region's properties, whose concrete class depends on the region type, and
 * tracks changes through them and its own flags. WriteToStream stores the region type as an
 * integer ahead of the properties. ReadFromStream reads that integer back to decide which
 * properties class to build, so both methods must keep the tag before the object.
 */
using System;

namespace Zenledor.VDEFacade
{
    using ASTDCommonInterfaces;
    using DomainObjects;
    using System.IO;

    [Serializable]
    public class ParamRegionDO : BaseDO, IASTDStreamSerializer
    {
        private ParamRegionProperties m_Properties = new ParamRegionProperties();

        ~ParamRegionDO() { System.Diagnostics.Trace.WriteLine("[Connectivity] ParamRegionDO:: ~ParamRegionDO "); }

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
                // With no child objects, both flags here depend only on the properties and this
                // object's own flags.
                return m_Properties.IsChanged || m_IsGlobalChanged;
            }
        }

        public ParamRegionProperties Properties { get { return m_Properties; } set { m_Properties = value; m_IsChanged = true; m_IsGlobalChanged = true;} }

        public void ReadFromStream(IASTDDeSerializerManager mng, BinaryReader br)
        {
            ForReadFromStream(br);
            // The tag comes from ParamRegionType at write time. The regular, absolute and relative
            // values map to their properties classes, and any other value is read as plain
            // ParamRegionProperties.
            ParamRegionTypes type = (ParamRegionTypes)br.ReadInt32();
            switch (type)
            {
                case ParamRegionTypes.regular:
                    m_Properties = mng.ReadObjectFromStream(br, typeof(ParamRegionProperties)) as ParamRegionProperties;
                    break;
                case ParamRegionTypes.absolute:
                    m_Properties = mng.ReadObjectFromStream(br, typeof(AbsDiffParamRegionProperties)) as ParamRegionProperties;
                    break;
                case ParamRegionTypes.relative:
                    m_Properties = mng.ReadObjectFromStream(br, typeof(RelDiffParamRegionProperties)) as ParamRegionProperties;
                    break;
                default:
                    m_Properties = mng.ReadObjectFromStream(br, typeof(ParamRegionProperties)) as ParamRegionProperties;
                    break;
            }
        }

        public void WriteToStream(IASTDSerializerManager mng, BinaryWriter bw)
        {
            ForWriteToStream(bw);
            bw.Write((int)m_Properties.ParamRegionType);
            mng.WriteObjectToStream(m_Properties, bw);
        }
    }
}
