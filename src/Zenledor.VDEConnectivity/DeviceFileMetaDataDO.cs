/*
 * Describes one data file on a device as a fixed record. The constructor checks the creation time,
 * file name, data type and seance key, then stores them in read-only fields next to the device id
 * held by SeanceMetaDataBaseDO. Equality starts from the base device-id comparison and adds the
 * seance key, data type and file name; the creation time plays no part in it.
 */
using System;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class DeviceFileMetaDataDO : SeanceMetaDataBaseDO, IEquatable<DeviceFileMetaDataDO>
    {
        #region Public's methods

        /// <summary>
        /// The base constructor runs first, so an empty deviceID is rejected before any check
        /// below. Every failure here, including null or empty strings, is raised as
        /// ArgumentOutOfRangeException.
        /// </summary>
        public DeviceFileMetaDataDO(DateTime dataCreationTime, string fullFileName,
            SeanceDescriptionDO.InspectionDataTypes inspectionDataType, string seanceID, Guid deviceID):base(deviceID)
        {
            // data checking section
            if (dataCreationTime < new DateTime(2014, 1, 1))
            {
                // The bound is strict: 31-12-2013 23:59 is rejected, while 01-01-2014 00:00
                // passes.
                throw new ArgumentOutOfRangeException(string.Format(@"DeviceFileMetaDataDO: Дата создания файла ({0}) не может быть раньше 01-01-2014 г.", dataCreationTime.ToString("dd-MM-yyyy г.")));
            }
            if (String.IsNullOrEmpty(fullFileName))
            {
                throw new ArgumentOutOfRangeException("DeviceFileMetaDataDO: Полное наименование файла не может быть пустым");
            }
            // Only Undefined is refused. Inspection and Trend are accepted, and so are Route and
            // Regular, which are aliases with the same values.
            if (inspectionDataType.Equals(SeanceDescriptionDO.InspectionDataTypes.Undefined))
            {
                throw new ArgumentOutOfRangeException("DeviceFileMetaDataDO: Тип аналитических данных, содержащихся в файле, не может быть неопределенным.");
            }
            if (String.IsNullOrEmpty(seanceID))
            {
                throw new ArgumentOutOfRangeException("SeancesMetaDataBaseDO: Строковый ключ сеанса не может быть пустым");
            }

            // data assignment
            m_DataCreationTime = dataCreationTime;
            m_FullFileName = fullFileName;
            m_InspectionDataType = inspectionDataType;
            m_SeanceID = seanceID;
        }// DeviceFileMetaDataDO

        /// <summary>
        /// base.Equals resolves to the SeanceMetaDataBaseDO overload, so the device ids are
        /// compared first. The later comparisons still run after a mismatch, and the result is true
        /// only when all four values agree.
        /// </summary>
        public bool Equals(DeviceFileMetaDataDO other)
        {
            var matched = base.Equals(other);
            matched &= SeanceID.Equals(other.SeanceID);
            matched &= InspectionDataType.Equals(other.InspectionDataType);
            return matched && m_FullFileName.Equals(other.m_FullFileName);
        }// Equals

        #endregion
        

        #region Public's properties

        public DateTime DataCreationTime
        {
            get
            {
                return m_DataCreationTime;
            }
        }// DataCreationTime

        public string FullFileName
        {
            get
            {
                return m_FullFileName;
            }
        }// FullFileName

        public SeanceDescriptionDO.InspectionDataTypes InspectionDataType
        {
            get
            {
                return m_InspectionDataType;
            }
        }// InspectionDataType

        public string SeanceID
        {
            get
            {
                return m_SeanceID;
            }
        }// SeanceID

        #endregion


        #region Private's fields

        private readonly DateTime m_DataCreationTime;
        private readonly string m_FullFileName;
        private readonly SeanceDescriptionDO.InspectionDataTypes m_InspectionDataType;
        private readonly string m_SeanceID;
        #endregion
    }// class DeviceFileMetaDataDO
}
