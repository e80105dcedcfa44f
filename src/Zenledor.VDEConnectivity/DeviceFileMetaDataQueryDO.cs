/*
 * Describes a request for data files of chosen types from one device under one program identifier,
 * on top of the checks in DeviceMetaDataDO. The constructor copies the requested types into a
 * private list, drops Undefined, and refuses a request left with no types. Callers see the list
 * only through a read-only wrapper, and equality compares the base fields and then the type sets
 * regardless of order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class DeviceFileMetaDataQueryDO : DeviceMetaDataDO, IEquatable<DeviceFileMetaDataQueryDO>
    {
        #region Public's methods

        public DeviceFileMetaDataQueryDO(IEnumerable<SeanceDescriptionDO.InspectionDataTypes> fileDataTypes, Guid deviceID, SeanceDescriptionDO.SystemID_ForSeance programID):base(deviceID, programID)
        {
            // data checking section
            if (fileDataTypes == null)
            {
                throw new ArgumentNullException(@"DeviceFileMetaDataQueryDO: Ссылка на список типов файлов не может быть равна null.");
            }
            
            // Because the types are copied, later changes to the caller's sequence do not reach
            // this object; for example, {Undefined, Trend} is stored as [Trend].
            m_FileDataTypes = new List<SeanceDescriptionDO.InspectionDataTypes>();
            foreach (var fileDataType in fileDataTypes)
            {
                if (!fileDataType.Equals(SeanceDescriptionDO.InspectionDataTypes.Undefined))
                {
                    m_FileDataTypes.Add(fileDataType);
                }
            }
            // An empty input and an input made only of Undefined entries both end here with
            // ArgumentNullException.
            if (m_FileDataTypes.Count.Equals(0))
            {
                throw new ArgumentNullException("DeviceFileMetaDataQueryDO: Отсутствуют запрашиваемые типы файлов");
            }
        }// DeviceFileMetaDataQueryDO

        public bool Equals(DeviceFileMetaDataQueryDO other)
        {
            bool fileDataTypesAreSame = base.Equals(other); 
            // Counts are compared before membership, so [Trend] does not match [Trend,
            // Inspection], while [Inspection, Trend] does match [Trend, Inspection].
            fileDataTypesAreSame &= (m_FileDataTypes.Count.Equals(other.m_FileDataTypes.Count));
            if (fileDataTypesAreSame)
            {
                foreach (var typeCode in m_FileDataTypes)
                {
                    if (!other.m_FileDataTypes.Contains(typeCode))
                    {
                        return false;
                    }
                }
            }
            return fileDataTypesAreSame;
        }// Equals
        #endregion

        #region Public's properties

        public ReadOnlyCollection<SeanceDescriptionDO.InspectionDataTypes> FileDataTypes
        {
            get
            {
                return m_FileDataTypes.AsReadOnly();
            }
        }// FileDataTypes
        #endregion


        #region Private's fields

        private readonly List<SeanceDescriptionDO.InspectionDataTypes> m_FileDataTypes;

        #endregion
    }// class DeviceFileMetaDataQueryDO

}
