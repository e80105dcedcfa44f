/*
 * Translates the domain's data source type into the ActiveX component's data source enumeration.
 * Only the five data-file source types shown have a counterpart there, and each maps one to one to
 * the matching file value.
 */
using System.Linq;
using PDObjects_DeviceInterfacesLib;
using Zenledor.DomainObjects;

namespace Zenledor.VDEaxPDVO
{
    public static class DevicesTypes
    {
        /// <summary>
        /// Create ActiveX DeviceTypes from internal representation </summary>
        public static EN_DATA_SOURCES_tag ConvertDeviceType(DataSourceTypes dsType)
        {
            switch (dsType)
            {
                case DataSourceTypes.DATASOURCE_SKF_APFC_DATAFILE:
                    return EN_DATA_SOURCES_tag.ASTD30_APFC_FILE;
                case DataSourceTypes.DATASOURCE_SKF_APFK_DATAFILE:
                    return EN_DATA_SOURCES_tag.ASTD30_APFK_FILE;
                case DataSourceTypes.DATASOURCE_SKF_APFM_DATAFILE:
                    return EN_DATA_SOURCES_tag.ASTD30_APFM_FILE;
                case DataSourceTypes.DATASOURCE_SKF_APFB_DATAFILE:
                    return EN_DATA_SOURCES_tag.ASTD30_APFB_FILE;
                case DataSourceTypes.DATASOURCE_SKF_APFD_DATAFILE:
                    return EN_DATA_SOURCES_tag.ASTD30_APFD_FILE;
                // Every other source type lands here, so the caller gets DATA_SOURCE_UNDEFINED
                // rather than an exception.
                default:
                    return EN_DATA_SOURCES_tag.DATA_SOURCE_UNDEFINED;
            }
        }
    }
}
