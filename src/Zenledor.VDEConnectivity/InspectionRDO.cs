/*
 * Defines the serializable data carriers for inspection reports and the filter that selects their
 * content. InspRepMachineDO describes one machine, its plant, divisions and shop, and its
 * reporting period. It also holds lists of rotation readings, measurement points, regime
 * parameters and monitoring formulas. Each InspRepPointDO holds its own parameter list, and each
 * InspRepParameterDO can carry an InspRepParamPrognosisDO. InspRep_FilterDO sets node, time,
 * parameter, region and point-name choices, keeps tacho inclusion as one bit of its
 * parameters-filter flags, and copies itself through reflection in Clone.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
    #region InspRepMachineDO

    /// <summary>
    /// Класс объетка носителя данных о оборудовании
    /// </summary>
    [Serializable]
    public class InspRepMachineDO : BaseDO
    {
        /// <summary>
        /// Integer key of the plant, kept beside its display name in PlantName.
        /// </summary>
        private Int32 m_PlantCode;
        /// <summary>
        /// Get/Set идентификационный номер предприятия
        /// </summary>
        public Int32 PlantCode
        {
            get { return this.m_PlantCode; }
            set { this.m_PlantCode = value; }
        }

        private String m_PlantName;
        /// <summary>
        /// Get/Set наименование предприятия
        /// </summary>
        public String PlantName
        {
            get { return this.m_PlantName; }
            set { this.m_PlantName = value; }
        }

        /// <summary>
        /// Not created by any constructor, so it stays null until assigned; DivisionNames is a
        /// separate array, and nothing in this class keeps its length or order matched to these
        /// codes.
        /// </summary>
        private Int32[] m_DivisionCodes;
        /// <summary>
        /// Get/Set идентификационные номера подразделения
        /// </summary>
        public Int32[] DivisionCodes
        {
            get { return this.m_DivisionCodes; }
            set { this.m_DivisionCodes = value; }
        }

        private String[] m_DivisionNames;
        /// <summary>
        /// Get/Set наименования подразделений
        /// </summary>
        public String[] DivisionNames
        {
            get { return this.m_DivisionNames; }
            set { this.m_DivisionNames = value; }
        }

        /// <summary>
        /// Integer key of the shop, paired with ShopName in the same way as the plant fields.
        /// </summary>
        private Int32 m_ShopCode;
        /// <summary>
        /// Get/Set идентификационный номер ремонтного участка
        /// </summary>
        public Int32 ShopCode
        {
            get { return this.m_ShopCode; }
            set { this.m_ShopCode = value; }
        }

        private String m_ShopName;
        /// <summary>
        /// Get/Set наименование ремонтного участка
        /// </summary>
        public String ShopName
        {
            get { return this.m_ShopName; }
            set { this.m_ShopName = value; }
        }

        /// <summary>
        /// Guid identifier of the machine, stored separately from the integer MachineCode below.
        /// </summary>
        private Guid m_MachineID;
        /// <summary>
        /// Get/Set идентификационный номер оборудования
        /// </summary>
        public Guid MachineID
        {
            get { return this.m_MachineID; }
            set { this.m_MachineID = value; }
        }

        private Int32 m_MachineCode;
        /// <summary>
        /// Get/Set номер цеха оборудования
        /// </summary>
        public Int32 MachineCode
        {
            get { return this.m_MachineCode; }
            set { this.m_MachineCode = value; }
        }

        private String m_MachineName;
        /// <summary>
        /// Get/Set наименование оборудования
        /// </summary>
        public String MachineName
        {
            get { return this.m_MachineName; }
            set { this.m_MachineName = value; }
        }

        /// <summary>
        /// Nullable, so the period start can be absent; it is null on a new object, and InspTo
        /// behaves the same way.
        /// </summary>
        private Nullable<DateTime> m_InspFrom;
        /// <summary>
        /// Get/Set дата-время начала отчетного периода
        /// </summary>
        public Nullable<DateTime> InspFrom
        {
            get { return this.m_InspFrom; }
            set { this.m_InspFrom = value; }
        }

        private Nullable<DateTime> m_InspTo;
        /// <summary>
        /// Get/Set дата-время конца отчетного периода
        /// </summary>
        public Nullable<DateTime> InspTo
        {
            get { return this.m_InspTo; }
            set { this.m_InspTo = value; }
        }

        /// <summary>
        /// This list and the three below start as null because no constructor creates them; callers
        /// must assign a list before adding items.
        /// </summary>
        private List<InspRepRotationDO> m_InspRepRotations;
        /// <summary>
        /// Get/Set контейнер параметров оборотов
        /// </summary>
        public List<InspRepRotationDO> InspRepRotations
        {
            get { return this.m_InspRepRotations; }
            set { this.m_InspRepRotations = value; }
        }

        private List<InspRepPointDO> m_InspRepPoints;
        /// <summary>
        /// Get/Set контейнер объектов точек измерения
        /// </summary>
        public List<InspRepPointDO> InspRepPoints
        {
            get { return this.m_InspRepPoints; }
            set { this.m_InspRepPoints = value; }
        }

        private List<InspRepParameterDO> m_InspRepRegimeParameters;
        /// <summary>
        /// Get/Set контейнер параметров режима
        /// </summary>
        public List<InspRepParameterDO> InspRepRegimeParameters
        {
            get { return this.m_InspRepRegimeParameters; }
            set { this.m_InspRepRegimeParameters = value; }
        }

        /// <summary>
        /// Same element type as the regime parameter list, so both lists can be handled by the same
        /// parameter code.
        /// </summary>
        private List<InspRepParameterDO> m_InspRepMonitoringFormulas;
        /// <summary>
        /// Get/Set контейнер формул из КБДЗиОС
        /// </summary>
        public List<InspRepParameterDO> InspRepMonitoringFormulas
        {
            get { return this.m_InspRepMonitoringFormulas; }
            set { this.m_InspRepMonitoringFormulas = value; }
        }

        /// <summary>
        /// Raw image bytes, null until assigned; this class does not check their format or size.
        /// </summary>
        private Byte[] m_Picture;
        /// <summary>
        /// Get/Set изображение нарушения
        /// </summary>
        public Byte[] Picture
        {
            get { return this.m_Picture; }
            set { this.m_Picture = value; }
        }

        /// <summary>
        /// Non-nullable, so an unset value reads as DateTime.MinValue; it has the same name and
        /// type as the IncrementDate of InspRep_FilterDO.
        /// </summary>
        private DateTime m_IncrementDate;

        public DateTime IncrementDate
        {
            get { return m_IncrementDate; }
            set { m_IncrementDate = value; }
        }

        #region Constructors

        #endregion
    }
    #endregion

    #region InspRepRotationDO

    /// <summary>
    /// One rotation reading for a measurement point, keyed by point code and name. Value is a
    /// non-nullable Single that defaults to 0, so IsHaveData is what tells a real zero reading from
    /// no data.
    /// </summary>
    [Serializable]
    public class InspRepRotationDO : BaseDO
    {
        private String m_PointCode;
        public String PointCode
        {
            get { return this.m_PointCode; }
            set { this.m_PointCode = value; }
        }

        private String m_PointName;
        public String PointName
        {
            get { return this.m_PointName; }
            set { this.m_PointName = value; }
        }

        private Single m_Value;

        public Single Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        private Boolean m_IsHaveData;

        public Boolean IsHaveData
        {
            get { return m_IsHaveData; }
            set { m_IsHaveData = value; }
        }

        /// <summary>
        /// Integer unit key stored with the value; this class does no conversion with it.
        /// </summary>
        private Int32 m_UnitId;

        public Int32 UnitId
        {
            get { return m_UnitId; }
            set { m_UnitId = value; }
        }

        #region Constructors

        #endregion
    }
    #endregion

    #region InspRepPointDO

    /// <summary>
    /// One measurement point of a machine, with its own parameter list (null until assigned), a
    /// measurement direction and a Guid identifier.
    /// </summary>
    [Serializable]
    public class InspRepPointDO : BaseDO
    {
        private String m_PointName;
        public String PointName
        {
            get { return this.m_PointName; }
            set { this.m_PointName = value; }
        }

        private List<InspRepParameterDO> m_InspRepParameters;
        public List<InspRepParameterDO> InspRepParameters
        {
            get { return this.m_InspRepParameters; }
            set { this.m_InspRepParameters = value; }
        }

        /// <summary>
        /// Enum-typed, so an unset direction holds the enum's zero value.
        /// </summary>
        private DirectionTypes m_DirectionType;

        public DirectionTypes DirectionType
        {
            get { return m_DirectionType; }
            set { m_DirectionType = value; }
        }

        private Guid m_PointID;

        public Guid PointID
        {
            get { return m_PointID; }
            set { m_PointID = value; }
        }

        #region Constructors

        #endregion
    }
    #endregion

    #region InspRepParameterDO

    /// <summary>
    /// Класс объетка носителя данных о параметре оборудовании
    /// </summary>
    [Serializable]
    public class InspRepParameterDO : BaseDO
    {
        /// <summary>
        /// Carries one parameter: its value with a presence flag, unit and order, an asset code, an
        /// optional prognosis, threshold levels, change values and an increment with its own
        /// presence flag.
        /// </summary>
        private String m_ParamName;
        /// <summary>
        /// Get/Set наименование параметра оборудования
        /// </summary>
        public String ParamName
        {
            get { return this.m_ParamName; }
            set { this.m_ParamName = value; }
        }

        private Single m_Value;
        /// <summary>
        /// Get/Set значение параметра
        /// </summary>
        public Single Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        /// <summary>
        /// Value defaults to 0, so this flag separates a measured zero from a parameter with no
        /// data.
        /// </summary>
        private Boolean m_IsHaveData;

        public Boolean IsHaveData
        {
            get { return m_IsHaveData; }
            set { m_IsHaveData = value; }
        }

        private Int32 m_UnitId;

        public Int32 UnitId
        {
            get { return m_UnitId; }
            set { m_UnitId = value; }
        }

        /// <summary>
        /// Plain integer; this class does not sort or check anything by it.
        /// </summary>
        private Int32 m_OrderID;
        public Int32 OrderID
        {
            get { return this.m_OrderID; }
            set { this.m_OrderID = value; }
        }

        private InspRepAssertCode m_AssetCode;
        public InspRepAssertCode AssetCode
        {
            get { return this.m_AssetCode; }
            set { this.m_AssetCode = value; }
        }

        /// <summary>
        /// Reference to the prognosis object, null until assigned, so readers must check it before
        /// using Near or Far.
        /// </summary>
        private InspRepParamPrognosisDO m_ParamPrognosis;
        public InspRepParamPrognosisDO ParamPrognosis
        {
            get { return this.m_ParamPrognosis; }
            set { this.m_ParamPrognosis = value; }
        }

        /// <summary>
        /// The warning and alarm levels, and the absolute and relative changes below, are kept as
        /// strings, so no numeric parsing or range check happens here.
        /// </summary>
        private String m_WarnLevel;
        public String WarnLevel
        {
            get { return this.m_WarnLevel; }
            set { this.m_WarnLevel = value; }
        }

        private String m_AlarmLevel;
        public String AlarmLevel
        {
            get { return this.m_AlarmLevel; }
            set { this.m_AlarmLevel = value; }
        }

        private String m_AbsChng;
        public String AbsChng
        {
            get { return this.m_AbsChng; }
            set { this.m_AbsChng = value; }
        }

        private String m_RelChng;
        public String RelChng
        {
            get { return this.m_RelChng; }
            set { this.m_RelChng = value; }
        }

        /// <summary>
        /// Defaults to 0 like Value; IncrementExists marks whether it actually holds a value.
        /// </summary>
        private Single m_Increment;

        public Single Increment
        {
            get { return m_Increment; }
            set { m_Increment = value; }
        }

        private Boolean m_IncrementExists;

        public Boolean IncrementExists
        {
            get { return m_IncrementExists; }
            set { m_IncrementExists = value; }
        }

        #region Constructors

        #endregion
    }
    #endregion

    #region InspRepParamPrognosisDO

    /// <summary>
    /// Prognosis results for one parameter: a status and two Single values, Near and Far, each
    /// paired with a flag, because a Single cannot be null and 0 could be a real result.
    /// </summary>
    [Serializable]
    public class InspRepParamPrognosisDO : BaseDO
    {
        private InspRepPrognosisStatus m_PrognosisStatus;

        public InspRepPrognosisStatus PrognosisStatus
        {
            get { return m_PrognosisStatus; }
            set { m_PrognosisStatus = value; }
        }

        private Boolean m_IsHaveNearData;

        public Boolean IsHaveNearData
        {
            get { return m_IsHaveNearData; }
            set { m_IsHaveNearData = value; }
        }

        private Single m_Near;

        public Single Near
        {
            get { return m_Near; }
            set { m_Near = value; }
        }

        private Boolean m_IsHaveFarData;

        public Boolean IsHaveFarData
        {
            get { return m_IsHaveFarData; }
            set { m_IsHaveFarData = value; }
        }

        private Single m_Far;

        public Single Far
        {
            get { return m_Far; }
            set { m_Far = value; }
        }

        #region Constructors

        #endregion
    }
    #endregion

    #region InspRep_FilterDO

    /// <summary>
    /// Класс объекта носителя данных фильтра builder'а InspectionReports
    /// </summary>
    [Serializable]
    public class InspRep_FilterDO : BaseDO, ICloneable
    {

        /// <summary>
        /// Sets the starting choices of a new filter: NodeMachine with Guid.Empty as the node,
        /// TimeInterval mode, reference parameters, control regions and axes point names. TimeFrom,
        /// TimeTo, IncrementType and IncrementDate keep their type defaults.
        /// </summary>
        public InspRep_FilterDO()
        {
            this.NodeType = InspRepNodeType.NodeMachine;
            this.NodeID = Guid.Empty;
            // По умолчанию - измерения за период 
            this.TimeInterval = InspRepTimeIntervalFilter.TimeInterval;
            this.ParametersFilter = InspRepParametersFilter.RefParameters;
            this.RegionsFilter = InspRepRegionsFilter.CtrlRegions;
            this.PointNamesFilter = InspRepPointNamesFilter.Axs;
        }

        /// <summary>
        /// Together with NodeID this selects which tree node the report is built for; the setters
        /// accept any value without checks.
        /// </summary>
        private InspRepNodeType m_NodeType;
        /// <summary>
        /// Get/Set тип узла 
        /// </summary>
        public InspRepNodeType NodeType
        {
            get { return this.m_NodeType; }
            set { this.m_NodeType = value; }
        }

        private Guid m_NodeID;
        /// <summary>
        /// Get/Set ID узла
        /// </summary>
        public Guid NodeID
        {
            get { return this.m_NodeID; }
            set { this.m_NodeID = value; }
        }

        private InspRepTimeIntervalFilter m_TimeInterval;
        public InspRepTimeIntervalFilter TimeInterval
        {
            get { return this.m_TimeInterval; }
            set { this.m_TimeInterval = value; }
        }

        private InspRepParametersFilter m_ParametersFilter;
        public InspRepParametersFilter ParametersFilter
        {
            get { return this.m_ParametersFilter; }
            set { this.m_ParametersFilter = value; }
        }

        private InspRepRegionsFilter m_RegionsFilter;
        public InspRepRegionsFilter RegionsFilter
        {
            get { return this.m_RegionsFilter; }
            set { this.m_RegionsFilter = value; }
        }

        private InspRepPointNamesFilter m_PointNamesFilter;
        public InspRepPointNamesFilter PointNamesFilter
        {
            get { return this.m_PointNamesFilter; }
            set { this.m_PointNamesFilter = value; }
        }

        /// <summary>
        /// Non-nullable, so an unset bound reads as DateTime.MinValue; nothing in this class checks
        /// that TimeFrom is not after TimeTo.
        /// </summary>
        private DateTime m_TimeFrom;
        public DateTime TimeFrom
        {
            get { return this.m_TimeFrom; }
            set { this.m_TimeFrom = value; }
        }

        private DateTime m_TimeTo;
        public DateTime TimeTo
        {
            get { return this.m_TimeTo; }
            set { this.m_TimeTo = value; }
        }

        /// <summary>
        /// Enum-typed and not set by the constructor, so a new filter holds the enum's zero value
        /// here.
        /// </summary>
        private InspRepIncrementType m_IncrementType;
        public InspRepIncrementType IncrementType
        {
            get { return this.m_IncrementType; }
            set { this.m_IncrementType = value; }
        }

        private DateTime m_IncrementDate;
        public DateTime IncrementDate
        {
            get { return this.m_IncrementDate; }
            set { this.m_IncrementDate = value; }
        }

        #region Constructors
        #endregion

        /// <summary>
        /// параметры тахометра
        /// </summary>
        private const int TACHO_PARAMETERS = 16;

        /// <summary>
        /// включены ли параметры тахометра в фильтр параметров
        /// </summary>
        public Boolean TachoParametersInParametersFilter
        {
            get
            {
                // Masks the flags with bit value 16 and compares with 16, so this is true only
                // when that bit is set, whatever the other bits hold; for example 17 & 16 = 16
                // gives true and 1 & 16 = 0 gives false.
                return (m_ParametersFilter & (InspRepParametersFilter)TACHO_PARAMETERS) == (InspRepParametersFilter)TACHO_PARAMETERS;
            }
            set
            {
                // Setting true ORs the bit in. Setting false clears the bit.
                m_ParametersFilter = value
                    ? m_ParametersFilter | (InspRepParametersFilter)TACHO_PARAMETERS
                    : m_ParametersFilter & ~(InspRepParametersFilter)TACHO_PARAMETERS;
            }
        }

        #region ICloneable Members

        public object Clone()
        {
            // The clone is built by the constructor, so its defaults are in place before the field
            // values are copied over them; its type is always InspRep_FilterDO.
            var res = new InspRep_FilterDO();
            // GetType is not virtual, so base.GetType() returns the runtime type of this object;
            // only the non-public instance fields reflection reports for that type are copied.
            var fields = base.GetType().GetFields(
                System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.NonPublic                
                );

            foreach (var fld in fields)
            {
                // The copy is shallow: enum, Guid and DateTime fields are copied by value, while
                // any reference-type field values end up shared by both objects.
                fld.SetValue(res, fld.GetValue(this));
            }                              
            return res;

        }
        #endregion
    }

    #endregion 
}
