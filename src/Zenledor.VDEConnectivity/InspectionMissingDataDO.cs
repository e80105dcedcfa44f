/*
 * Declares serializable data objects for inspections: parameter references kept in three lists,
 * per-inspection counts and recommendations, a dictionary of inspection details, and report header
 * data. Every member is a plain field behind a get/set property with no checks, so any list or
 * dictionary can be replaced, including by null. Defaults come from field initializers and differ
 * from class to class.
 */
using System;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using System.Collections.Generic;

namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// Identifies one parameter by a name and three Guids; nothing is initialized, so the Guids are
    /// Guid.Empty and Name is null until assigned.
    /// </summary>
    [Serializable]
    public sealed class InspectionParameter
    {        
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        private Guid m_PointID;
        public Guid PointID
        {
            get { return m_PointID; }
            set { m_PointID = value; }
        }

        private Guid m_ChannelSettingsID;
        public Guid ChannelSettingsID
        {
            get { return m_ChannelSettingsID; }
            set { m_ChannelSettingsID = value; }
        }

        private Guid m_ParameterSettingsID;
        public Guid ParameterSettingsID
        {
            get { return m_ParameterSettingsID; }
            set { m_ParameterSettingsID = value; }
        }
    }
    


    /// <summary>
    /// Holds three separate lists, VibroChannels, TachoChannels and RegimeParameters, plus a date.
    /// </summary>
    [Serializable]
    public sealed class InspectionMissingDataDO : BaseDO
    {
        /// <summary>
        /// Set from the local clock when the object is built, so it holds the creation time until
        /// Date is assigned.
        /// </summary>
        private DateTime m_Date = DateTime.Now;
        /// <summary>
        /// The lists start empty rather than null, so items can be added without a null check
        /// unless a setter has replaced a list.
        /// </summary>
        private List<InspectionParameter> m_VibroChannels = new List<InspectionParameter>();
        private List<InspectionParameter> m_TachoChannels = new List<InspectionParameter>();
        private List<InspectionParameter> m_RegimeParameters = new List<InspectionParameter>();

        public List<InspectionParameter> VibroChannels
        {
          get { return m_VibroChannels; }
          set { m_VibroChannels = value; }
        }
        public List<InspectionParameter> TachoChannels
        {
            get { return m_TachoChannels; }
            set { m_TachoChannels = value; }
        }
        public List<InspectionParameter> RegimeParameters
        {
            get { return m_RegimeParameters; }
            set { m_RegimeParameters = value; }
        }
        public DateTime Date
        {
            get { return m_Date; }
            set { m_Date = value; }
        }

    }
}

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class InspectionDetail : BaseDO
    {
        /// <summary>
        /// A new detail starts with status Started.
        /// </summary>
        private Zenledor.DomainObjects.EventStatusTypes m_EventStatus = DomainObjects.EventStatusTypes.Started;
        public Zenledor.DomainObjects.EventStatusTypes EventStatus
        {
            get { return m_EventStatus; }
            set { m_EventStatus = value; }
        }

        private bool m_IsBasic = false;
        public bool IsBasic
        {
            get { return m_IsBasic; }
            set { m_IsBasic = value; }
        }

        /// <summary>
        /// new DateTime() is DateTime.MinValue, which is what an unassigned date reads as.
        /// </summary>
        private DateTime m_Date = new DateTime();
        public DateTime Date
        {
            get { return m_Date; }
            set { m_Date = value; }
        }

        /// <summary>
        /// Each Total and Measurement pair starts at 0; nothing here checks that Measurement stays
        /// at or below Total.
        /// </summary>
        private int m_VibroTotal = 0;
        public int VibroTotal
        {
            get { return m_VibroTotal; }
            set { m_VibroTotal = value; }
        }
        
        private int m_VibroMeasurement = 0;
        public int VibroMeasurement
        {
            get { return m_VibroMeasurement; }
            set { m_VibroMeasurement = value; }
        }

        private int m_TachoTotal = 0;
        public int TachoTotal
        {
            get { return m_TachoTotal; }
            set { m_TachoTotal = value; }
        }

        private int m_TachoMeasurement = 0;
        public int TachoMeasurement
        {
            get { return m_TachoMeasurement; }
            set { m_TachoMeasurement = value; }
        }

        private int m_ParametersTotal = 0;
        public int ParametersTotal
        {
            get { return m_ParametersTotal; }
            set { m_ParametersTotal = value; }
        }

        private int m_ParametersMeasurement = 0;
        public int ParametersMeasurement
        {
            get { return m_ParametersMeasurement; }
            set { m_ParametersMeasurement = value; }
        }

        /// <summary>
        /// Starts as an empty string, while the recommendation comment starts as null.
        /// </summary>
        private string m_Comment = "";
        public string Comment
        {
            get { return m_Comment; }
            set { m_Comment = value; }
        }

        private int m_Regime = 0;
        public int Regime
        {
            get { return m_Regime; }
            set { m_Regime = value; }
        }

        /// <summary>
        /// Starts true, so a new detail reads as having data until set otherwise.
        /// </summary>
        private bool m_IsEventHaveData = true;
        public bool IsEventHaveData
        {
            get { return m_IsEventHaveData; }
            set { m_IsEventHaveData = value; }
        }

        /// <summary>
        /// Starts as an empty list.
        /// </summary>
        private List<InspectionRecommendationDO> m_Recommendations = new List<InspectionRecommendationDO>();
        public List<InspectionRecommendationDO> Recommendations
        {
            get { return m_Recommendations; }
            set { m_Recommendations = value; }
        }
    }

    /// <summary>
    /// One recommendation tied to an event Guid, with an integer id, priority, comment and name;
    /// Comment and Name start as null.
    /// </summary>
    [Serializable]
    public class InspectionRecommendationDO : BaseDO
    {
        private Guid m_RecommendationEventID;
        public Guid RecommendationEventID
        {
            get { return m_RecommendationEventID; }
            set { m_RecommendationEventID = value; }
        }

        private int m_RecommendationID = 0;
        public int RecommendationID
        {
            get { return m_RecommendationID; }
            set { m_RecommendationID = value; }
        }

        private int m_Priority = 0;
        public int Priority
        {
            get { return m_Priority; }
            set { m_Priority = value; }
        }

        private string m_Comment;
        public string Comment
        {
            get { return m_Comment; }
            set { m_Comment = value; }
        }

        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
    }

    [Serializable]
    public class InspectionsListDO : BaseDO
    {
        /// <summary>
        /// Details keyed by Guid; starts empty.
        /// </summary>
        private Dictionary<Guid, InspectionDetail> m_InspectionsDetail = new Dictionary<Guid, InspectionDetail>();
        public Dictionary<Guid, InspectionDetail> InspectionsDetail
        {
            get { return m_InspectionsDetail; }
            set { m_InspectionsDetail = value; }
        }

        /// <summary>
        /// Null means no basic inspection date has been set.
        /// </summary>
        private DateTime? m_BasicInspectionDate = null;
        public DateTime? BasicInspectionDate
        {
            get { return m_BasicInspectionDate; }
            set { m_BasicInspectionDate = value; }
        }
    }
}

namespace Zenledor.VDEConnectivity
{   
    /// <summary>
    /// Report header data: organization code and name, a time range, and machines held in nested
    /// lists.
    /// </summary>
    [Serializable]
    public class InspRepDataDO : BaseDO
    {
        private int m_OrganizationCode;
        public int OrganizationCode
        {
            get { return m_OrganizationCode; }
            set { m_OrganizationCode = value; }
        }

        private string m_OrganizationName;
        public string OrganizationName
        {
            get { return m_OrganizationName; }
            set { m_OrganizationName = value; }
        }

        /// <summary>
        /// TimeFrom and TimeTo can each be null, and nothing checks that TimeFrom comes before
        /// TimeTo.
        /// </summary>
        private DateTime? m_TimeFrom;
        public DateTime? TimeFrom
        {
            get { return m_TimeFrom; }
            set { m_TimeFrom = value; }
        }

        private DateTime? m_TimeTo;
        public DateTime? TimeTo
        {
            get { return m_TimeTo; }
            set { m_TimeTo = value; }
        }

        /// <summary>
        /// Has no initializer, so it is null until assigned, unlike the lists in the other classes.
        /// </summary>
        private List<List<InspRepMachineDO>> m_InspRepMachines;
        public List<List<InspRepMachineDO>> InspRepMachines
        {
            get { return m_InspRepMachines; }
            set { m_InspRepMachines = value; }
        }
    }
}
