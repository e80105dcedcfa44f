/*
 * Builds a ModelPointControlParametersDO for one model point of an element model by reading its
 * control-parameter configuration from SQL Server over the base operation's connection. DoExecute
 * seeds one ChannelControlParametersDO per signal type, Ultrasounds and Dynamics, then resolves
 * the wave and envelope point setting ids that the formula, parameter, phase and region queries
 * filter on. Formulas, then calculated parameters and bands, then phases, then alarm regions are
 * read in that order. The formula, parameter and phase stages register their objects in
 * m_ParentRegionParameters by parameter setting id, so later stages can attach children to them.
 * GetResult hands back the assembled object, or null if execution failed or has not run.
 */
using System;
using SqlCommand = System.Data.SqlClient.SqlCommand;
using SqlDataReader = System.Data.SqlClient.SqlDataReader;
using SqlDbType = System.Data.SqlDbType;
using SqlParameter = System.Data.SqlClient.SqlParameter;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv 
{

	/// <summary>
	/// A fresh instance is needed for each execution: DoExecute adds fixed keys to
	/// m_ChannelControls and fills the parameter dictionaries with Dictionary.Add, which throws on
	/// a key that is already present.
	/// </summary>
	internal sealed class GetElementModelPointCP : BaseOperation
	{
        #region Constructor, Destructor and Override

        /// <summary>
        /// elementModelId selects the TELEMENT_MODEL_SETTINGS row and the rotation settings;
        /// modelPoindID becomes the result's ModelPointID and, when the model does not use the same
        /// bands, also serves as both the wave and the envelope point setting id.
        /// </summary>
        public GetElementModelPointCP(BaseOperation parentOperation, IDCObject_MainProperties contextObject, 
            Guid elementModelId, Guid modelPoindID) : base(parentOperation, contextObject) 
        {
            // Call basic service class to initialize
            m_OperationName = ResourceLoaderStr.GetString("GetControlParametersOperation");
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_OperationAction = OperationActionType.StructRead;

            // Request SQL connection
            m_UseSQL = true;
            m_ElementModelID = elementModelId;
            m_ModelPoindID = modelPoindID;
        }

        /// <summary>
        /// Always reports success; Result is m_Result, which stays null until DoExecute completes
        /// and is reset to null when DoExecute throws.
        /// </summary>
        public override bool GetResult(out Object Result)
        {
            Result = m_Result;
            return true;
        }

        #endregion Constructor, Destructor and Override

        #region Internal

        public override void DoExecute() 
		{
			try
			{
                // Both channels are created up front so that ReadFormulas and ReadParameters can
                // index m_ChannelControls by the signal type of any row; a row whose signal type
                // is neither of these two keys throws KeyNotFoundException.
                ChannelControlParametersDO stat = new ChannelControlParametersDO();
                stat.SignalType = SignalTypes.Ultrasounds;
                m_ChannelControls.Add(SignalTypes.Ultrasounds, stat);
                ChannelControlParametersDO dyn = new ChannelControlParametersDO();
                dyn.SignalType = SignalTypes.Dynamics;
                m_ChannelControls.Add(SignalTypes.Dynamics, dyn);

                // Order matters: LoadModelProperties sets m_IsSameBands, which GetPointIds needs
                // in order to choose the point ids used by all the Read* queries.
                LoadModelProperties();
                GetPointIds();

                // ReadFormulas and ReadParameters must run before ReadPhases and ReadRegions,
                // because phases look up their parent bands in m_ParentPhaseParameters and regions
                // look up their parents in m_ParentRegionParameters, both filled by the earlier
                // readers.
                ReadFormulas();
                ReadParameters();
                ReadPhases();
                ReadRegions();
                // The result object is created only after every read has succeeded, so a failing
                // read leaves no half-built result in m_Result.
                m_Result = new ModelPointControlParametersDO();
                m_Result.ModelPointID = m_ModelPoindID;
                // The array holds exactly the two seeded channels, copied in the dictionary's
                // enumeration order.
                m_Result.ControlParameters = new ChannelControlParametersDO[m_ChannelControls.Count];
                int i = 0;
                foreach(KeyValuePair<SignalTypes, ChannelControlParametersDO> dict in m_ChannelControls)
                {
                    m_Result.ControlParameters[i] = dict.Value;
                    i++;
                }
			}
			catch (Exception e)
			{
				// The exception is reported with the client and database names, the result is
				// cleared, and the bare throw rethrows the original exception with its stack trace
				// intact.
				VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
				m_Result = null;
				throw;
			}
        }

        /// <summary>
        /// Extract element model properties from database
        /// </summary>
        private void LoadModelProperties()
        {
            // Reads the single IS_SAME_BANDS flag of the element model into m_IsSameBands.
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            try
            {
                // Query group property values
                string sSQL = @"
                SELECT  IS_SAME_BANDS
                FROM TELEMENT_MODEL_SETTINGS 
                WHERE ELEMENT_MODEL_SETTING_ID = @ElementModelId";

                cmd = new SqlCommand(sSQL, m_SQLConnection);
                cmd.Parameters.AddWithValue("ElementModelId", m_ElementModelID);
                reader = cmd.ExecuteReader();
                // If no row matches, m_IsSameBands keeps its default false; if several rows
                // matched, the last one read would win.
                while (reader.Read())
                {
                    // The column is read with GetInt16, so it must be a smallint; any nonzero
                    // value counts as true, e.g. 1 or -1 both give true.
                    m_IsSameBands = reader.GetInt16((int)ElemntModelIndexes.SameBands) != 0;
                }
            }
            finally
            {
                // The reader is closed before the command is disposed; every query in this class
                // follows the same pattern because they all share m_SQLConnection, and SqlClient
                // allows only one open reader per connection unless MARS is enabled.
                if(reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Extract point settings ids: WavePointSettingID & EnveloperPointSettingsID
        /// </summary>
        private void GetPointIds()
        {
            // подходит для обоих двигателей
            if(!m_IsSameBands)
            {
                // No query is needed in this case: the model point itself supplies both the wave
                // and the envelope settings.
                m_WaveModelPointID = m_ModelPoindID;       //WavePointSettingID  
                m_EnvelopeModelPointID = m_ModelPoindID;   //EnveloperPointSettingsID
                return;
            }

            // подходит для турбины
            m_WaveModelPointID = Guid.Empty;
            m_EnvelopeModelPointID = Guid.Empty;

            SqlCommand cmd = null;
            SqlDataReader reader = null;
            try
            {
                // Query group property values
                const string sSQL = @"SELECT
                    TOP(1)  pel.POINT_SETTING_ID
                FROM
                    TPOINT_EM_SETTINGS_LINKS pel  
                    JOIN TCHANNEL_SETTINGS chs ON pel.POINT_SETTING_ID =  chs.POINT_SETTING_ID
	                JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) cpl ON chs.CHANNEL_SETTING_ID = cpl.CHANNEL_SETTING_ID
                    JOIN TPARAMETER_SETTINGS ps ON ps.PARAMETER_SETTING_ID = cpl.PARAMETER_SETTING_ID
                WHERE
                    pel.ELEMENT_MODEL_SETTING_ID = @ElementModelSettingID AND
                    ps.SIGNAL_TYPE_ID = @SignalType
                GROUP BY ps.SIGNAL_TYPE_ID , pel.POINT_SETTING_ID";

                cmd = new SqlCommand(sSQL, m_SQLConnection);
                // A CommandTimeout of 0 lets the query run without a time limit; the later queries
                // use the same setting.
                cmd.CommandTimeout = 0;

                // The parameters are declared with explicit types and prepared once, so the same
                // command can run twice with only the values changed.
                cmd.Parameters.Add(new SqlParameter("ElementModelSettingID", SqlDbType.UniqueIdentifier));
                cmd.Parameters.Add(new SqlParameter("SignalType", SqlDbType.Int));
                cmd.Prepare();

                // For wave signal
                cmd.Parameters["ElementModelSettingID"].Value = m_ElementModelID;
                // The point carrying the Dynamics signal type becomes the wave point; TOP(1) picks
                // a single POINT_SETTING_ID when several points of the element model carry that
                // signal type.
                cmd.Parameters["SignalType"].Value = (int)SignalTypes.Dynamics;
                reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    m_WaveModelPointID = reader.GetGuid((int)PointIdsIndexes.PointSettingID);
                }

                // For envelope signal
                reader.Close();
                reader.Dispose();

                // The first reader was closed just above because this second ExecuteReader runs on
                // the same connection; the envelope point is the one carrying the Ultrasounds
                // signal type.
                cmd.Parameters["ElementModelSettingID"].Value = m_ElementModelID;
                cmd.Parameters["SignalType"].Value = (int)SignalTypes.Ultrasounds;
                reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    m_EnvelopeModelPointID = reader.GetGuid((int)PointIdsIndexes.PointSettingID);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

		/// <summary>
		/// Read formulas as independent parameters
		/// </summary>
        private void ReadFormulas()
		{
			SqlCommand cmd = null;
			SqlDataReader reader = null;
			try
			{
                // Selects formula parameters linked to a channel of either point, each paired with
                // the signal type of a parameter on the same channel (restricted to signal type
                // ids 1 and 8); the outer join adds the FORMULA text from TFORMULA_SETTINGS.
                const string sSQL = @"
            SELECT
            P_PARAMETER_SETTING_ID, 
			P_ORDER_ID, 
			P_NAME, 
			P_COMMET, 
			P_IS_CALCULATED, 
            P_DATA_TYPE_ID, 
			P_DATA_SIZE_ID, 
			P_VALUE_TYPE_ID, 
			P_UNIT_TYPE_ID,
			FS1.FORMULA,
			P_SIGNAL_TYPE_ID
            FROM 
            (SELECT
                PS.PARAMETER_SETTING_ID AS P_PARAMETER_SETTING_ID, 
				PS.ORDER_ID AS P_ORDER_ID, 
				PS.NAME AS P_NAME, 
				PS.COMMENT AS P_COMMET, 
				PS.IS_CALCULATED AS P_IS_CALCULATED, 
                PS.DATA_TYPE_ID AS P_DATA_TYPE_ID, 
				PS.DATA_SIZE_ID AS P_DATA_SIZE_ID, 
				PS.VALUE_TYPE_ID AS P_VALUE_TYPE_ID, 
				PS.UNIT_TYPE_ID AS P_UNIT_TYPE_ID,
				SPS.SIGNAL_TYPE_ID AS P_SIGNAL_TYPE_ID
            FROM 
                TFORMULA_SETTINGS(NOLOCK) FS
	                JOIN TPARAMETER_SETTINGS(NOLOCK) PS	ON FS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
	                JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
                    JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPP ON CPP.CHANNEL_SETTING_ID = CPL.CHANNEL_SETTING_ID
                    JOIN TPARAMETER_SETTINGS SPS ON SPS.PARAMETER_SETTING_ID = CPP.PARAMETER_SETTING_ID
                    JOIN TCHANNEL_SETTINGS CNS ON CPL.CHANNEL_SETTING_ID = CNS.CHANNEL_SETTING_ID AND 
                        (CNS.POINT_SETTING_ID = @WAVEPOINT_SETTING_ID OR CNS.POINT_SETTING_ID = @ENVEPOINT_SETTING_ID)
                WHERE  SPS.SIGNAL_TYPE_ID = 1 OR SPS.SIGNAL_TYPE_ID = 8
                GROUP BY PS.PARAMETER_SETTING_ID, PS.ORDER_ID, PS.NAME, PS.COMMENT, PS.IS_CALCULATED, 
                PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID,SPS.SIGNAL_TYPE_ID) SUB
		    join  TFORMULA_SETTINGS(NOLOCK) FS1 ON FS1.PARAMETER_SETTING_ID = SUB.P_PARAMETER_SETTING_ID";

                cmd = new SqlCommand(sSQL, m_SQLConnection);
                cmd.CommandTimeout = 0;
                // Either id may be Guid.Empty after GetPointIds, in which case only the other
                // point contributes rows.
                cmd.Parameters.AddWithValue("@WAVEPOINT_SETTING_ID", m_WaveModelPointID);
                cmd.Parameters.AddWithValue("@ENVEPOINT_SETTING_ID", m_EnvelopeModelPointID);
                reader = cmd.ExecuteReader();

                while(reader.Read())
                {
                    Guid id = reader.GetGuid((int)FormulaIndexes.ParameterSettingID);
                    ValueTypes valType = (ValueTypes)reader.GetInt32((int)FormulaIndexes.ValueTypeID);

                    // A formula can come back once per signal type found on its channel; only its
                    // first row is used, so it joins just the channel of that first signal type
                    // and is never duplicated across channels.
                    if (!m_MonitoringFParameters.ContainsKey(id))
                    {
                        SignalTypes signalType = (SignalTypes)reader.GetInt32((int)FormulaIndexes.SignalTypeId);
                        MonitoringFormulaDO pObj = new MonitoringFormulaDO();
                        pObj.Properties.Identifier = id;
                        pObj.Properties.OrderNumer = reader.GetInt32((int)FormulaIndexes.OrderID);
                        pObj.Properties.Name = reader.GetString((int)FormulaIndexes.Name);
                        // A NULL comment becomes an empty string, whereas NAME and FORMULA are
                        // read without a null check and must not be NULL.
                        pObj.Properties.Comments = (reader.IsDBNull((int)FormulaIndexes.Comment)) ? "" : reader.GetString((int)FormulaIndexes.Comment);
                        pObj.Properties.IsCalculated = reader.GetInt16((int)FormulaIndexes.IsCalculated) != 0;	                
		                pObj.Properties.DataType = (DataTypes)reader.GetInt32((int)FormulaIndexes.DataTypeID);
		                pObj.Properties.DataSize = (DataSizes)reader.GetInt32((int)FormulaIndexes.DataSizeID);
		                pObj.Properties.ParameterValueType = valType;
		                pObj.Properties.UnitType = (UnitTypes)reader.GetInt32((int)FormulaIndexes.UnitTypeID);
		                pObj.Properties.Formula = reader.GetString((int)FormulaIndexes.Formula);
		                pObj.Properties.ResetChangeFlag();

                        // The formula is stored three ways: by id, as a possible region parent
                        // together with its value type, and in its channel's Formulas list. The
                        // Add into m_ParentRegionParameters throws ArgumentException if any stage
                        // already registered the same id, so ids must be unique across formulas,
                        // parameters, bands and phases.
                        m_MonitoringFParameters.Add(id, pObj);
                        m_ParentRegionParameters.Add(id, new CPParentParameterDO(valType, pObj));
                        m_ChannelControls[signalType].Formulas.Add(m_MonitoringFParameters[id]);
                    }
                }
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
				if (cmd != null)
				{
					cmd.Dispose();
				}
			}
		}

		/// <summary>
		/// Read calculation parameters
		/// </summary>
        private void ReadParameters()
		{
			SqlCommand cmd = null;
			SqlDataReader reader = null;
            // Maps ROTATION_SETTING_ID to ROTATION_NUMBER for this element model; relative and
            // remainder bands look up their rotation number here.
            SortedDictionary<Guid, int> rotationNumbers = new SortedDictionary<Guid, int>();
            // Maps each PhaseBand parameter id to its REMBAND_SETTING_ID; these links are resolved
            // only after the main reader has been closed.
            SortedDictionary<Guid, Guid> remBandBandLinks = new SortedDictionary<Guid, Guid>();

            const string rotationSQL = @"
                SELECT 
                    ROTATION_SETTING_ID, ROTATION_NUMBER 
                FROM 
                    TROTATION_SETTINGS (NOLOCK)
                WHERE 
                    ELEMENT_MODEL_SETTING_ID = @ElementModelSettingID";

            Guid rotarionSettiongID;
            int rotationNumber;

            try
            {
                cmd = new SqlCommand(rotationSQL, m_SQLConnection);
                cmd.Parameters.AddWithValue("ElementModelSettingID", m_ElementModelID);
                reader = cmd.ExecuteReader();

                while(reader.Read())
                {
                    rotarionSettiongID = reader.GetGuid(0);
                    rotationNumber = reader.GetInt32(1);

                    // Add throws on a repeated ROTATION_SETTING_ID, so each rotation must appear
                    // only once for the element model.
                    rotationNumbers.Add(rotarionSettiongID, rotationNumber);
                }
            }
            finally
            {
                if(reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                    // Setting both variables to null keeps the next finally block from closing or
                    // disposing objects that belong to this finished query.
                    reader = null;
                }
                if(cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
            }
            // узнаем существуют ли корпусные точки
            const string checkSomeSQL = @"
            SELECT
                TPML.POINT_ID
            FROM
                TORTPOINT_MACHINE_LINKS TPML
                JOIN TPOINT TP ON TPML.POINT_ID = TP.POINT_ID
                JOIN TPOINT_SETTINGS TS ON TP.POINT_SETTING_ID = TS.POINT_SETTING_ID
                AND( TS.POINT_SETTING_ID = @WAVEPOINT_SETTING_ID OR TS.POINT_SETTING_ID = @ENVEPOINT_SETTING_ID )
            ";
            // Checks whether any machine-linked point uses the wave or the envelope point setting;
            // the answer picks which parameter query runs below.
            bool haveSome = false;
            try
            {
                cmd = new SqlCommand(checkSomeSQL, m_SQLConnection);
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@WAVEPOINT_SETTING_ID", m_WaveModelPointID);
                cmd.Parameters.AddWithValue("@ENVEPOINT_SETTING_ID", m_EnvelopeModelPointID);
                reader = cmd.ExecuteReader();
                while(reader.Read())
                {
                    // Only existence matters, so the loop stops at the first row without reading
                    // the rest.
                    haveSome = true;
                    break;
                }
            }
            finally
            {
                if(reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                    reader = null;
                }
                if(cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
            }

            // Both query variants return the same sixteen columns in ParameterIndexes order, so
            // the reading loop does not depend on which one was chosen.
            string sSQL;
            // если существуют корпусные точки, то получаем параметры из них
            if(haveSome)
            { 
                // With machine-linked points, parameters are reached through parent-channel links
                // and TPARAMS_IN_MACHINE_LINKS. The LEFT OUTER JOINs keep parameters that have no
                // band, which arrive with a NULL BAND_TYPE_ID, and ascending ORDER BY in SQL
                // Server puts those NULL rows first.
                sSQL = @"
                
                SELECT
                    PS.PARAMETER_SETTING_ID, 
                    PS.ORDER_ID, PS.NAME, PS.COMMENT, PS.IS_CALCULATED,
                    PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID,
                    BS.BAND_TYPE_ID, BS.HIGH_BAND_RANGE, BS.LOW_BAND_RANGE,
                    RBS.KOEFFICIENT, RBS.ROTATION_SETTING_ID,SPS.SIGNAL_TYPE_ID,RMBS.REMBAND_SETTING_ID
                FROM
                    TPARAMETER_SETTINGS PS
	                JOIN TPARENT_CHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
	                JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPP ON CPP.CHANNEL_SETTING_ID = CPL.CHANNEL_SETTING_ID
                    JOIN TPARAMETER_SETTINGS SPS ON SPS.PARAMETER_SETTING_ID = CPP.PARAMETER_SETTING_ID
	                JOIN TCHANNEL_SETTINGS CNS ON CPL.CHANNEL_SETTING_ID = CNS.CHANNEL_SETTING_ID
                        AND (CNS.POINT_SETTING_ID = @WAVEPOINT_SETTING_ID OR CNS.POINT_SETTING_ID = @ENVEPOINT_SETTING_ID)
	                JOIN TPARAMS_IN_MACHINE_LINKS PIML ON PS.PARAMETER_SETTING_ID = PIML.DST_PARAMETER_SETTING_ID
                    LEFT OUTER JOIN TBAND_SETTINGS BS ON PS.PARAMETER_SETTING_ID=BS.PARAMETER_SETTING_ID
                    LEFT OUTER JOIN TRELBAND_SETTINGS RBS  ON BS.BAND_SETTING_ID=RBS.BAND_SETTING_ID
                    LEFT OUTER JOIN TREMBAND_SETTINGS RMBS ON BS.BAND_SETTING_ID=RMBS.BAND_SETTING_ID
                WHERE
                        (SPS.SIGNAL_TYPE_ID = 1 OR SPS.SIGNAL_TYPE_ID = 8)AND
                        (PS.VALUE_TYPE_ID = 1 OR    -- ValueTypeRms
                        PS.VALUE_TYPE_ID = 2 OR     -- ValueTypePeak
                        PS.VALUE_TYPE_ID = 3 OR     -- ValueTypePeakPeak
                        PS.VALUE_TYPE_ID = 4 OR     -- ValueTypeAverage
                        PS.VALUE_TYPE_ID = 7 OR     -- ValueTypeRemainder
                        PS.VALUE_TYPE_ID = 14 OR    -- ValueTypeCrest
                        PS.VALUE_TYPE_ID = 15 OR    -- ValueTypeKurtosis
                        PS.VALUE_TYPE_ID = 16 OR    -- ValueTypeSkewness
                        PS.VALUE_TYPE_ID = 17 OR    -- ValueTypeModulationFactor
                        PS.VALUE_TYPE_ID = 18 OR    -- ValueTypeEqPeak
                        PS.VALUE_TYPE_ID = 19 OR    -- ValueTypeEqPeakPeak
                        PS.VALUE_TYPE_ID = 20)      -- ValueTypeWaveRms
			    GROUP BY PS.PARAMETER_SETTING_ID,PS.ORDER_ID, PS.NAME, PS.COMMENT, PS.IS_CALCULATED,
                    PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID,
                    BS.BAND_TYPE_ID, BS.HIGH_BAND_RANGE, BS.LOW_BAND_RANGE,
                    RBS.KOEFFICIENT, RBS.ROTATION_SETTING_ID,SPS.SIGNAL_TYPE_ID,RMBS.REMBAND_SETTING_ID
                ORDER BY BS.BAND_TYPE_ID";            
            }
            else
            {
                // берем сразу все параметры всех фазовых датчиков
                sSQL = @"
SELECT DISTINCT
    PS.PARAMETER_SETTING_ID, 
    PS.ORDER_ID, 
    PS.NAME, 
    PS.COMMENT, 
    PS.IS_CALCULATED,
    PS.DATA_TYPE_ID, 
    PS.DATA_SIZE_ID, 
    PS.VALUE_TYPE_ID, 
    PS.UNIT_TYPE_ID,
    BS.BAND_TYPE_ID, 
    BS.HIGH_BAND_RANGE, 
    BS.LOW_BAND_RANGE,
    RBS.KOEFFICIENT, 
    RBS.ROTATION_SETTING_ID,
    SPS.SIGNAL_TYPE_ID,
    RMBS.REMBAND_SETTING_ID
FROM	TCHANNEL_SETTINGS CNS
			INNER JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPP ON 
				CNS.CHANNEL_SETTING_ID = CPP.CHANNEL_SETTING_ID
			INNER JOIN TPARAMETER_SETTINGS SPS ON
				CPP.PARAMETER_SETTING_ID = SPS.PARAMETER_SETTING_ID
			INNER JOIN TPARAMS_IN_EM_LINKS PIEL ON
				CPP.PARAMETER_SETTING_ID = PIEL.SRC_PARAMETER_SETTING_ID
			INNER JOIN TPARAMETER_SETTINGS PS ON
				PIEL.DST_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
			LEFT OUTER JOIN TBAND_SETTINGS BS ON 
				PS.PARAMETER_SETTING_ID=BS.PARAMETER_SETTING_ID
			LEFT OUTER JOIN TRELBAND_SETTINGS RBS  ON 
				BS.BAND_SETTING_ID=RBS.BAND_SETTING_ID
			LEFT OUTER JOIN TREMBAND_SETTINGS RMBS ON 
				BS.BAND_SETTING_ID=RMBS.BAND_SETTING_ID
WHERE
	(
		(CNS.POINT_SETTING_ID = @WAVEPOINT_SETTING_ID) OR 
		(CNS.POINT_SETTING_ID = @ENVEPOINT_SETTING_ID)
	) AND
    (SPS.SIGNAL_TYPE_ID = 1 OR SPS.SIGNAL_TYPE_ID = 8)AND
    (PS.VALUE_TYPE_ID = 1 OR    -- ValueTypeRms
    PS.VALUE_TYPE_ID = 2 OR     -- ValueTypePeak
    PS.VALUE_TYPE_ID = 3 OR     -- ValueTypePeakPeak
    PS.VALUE_TYPE_ID = 4 OR     -- ValueTypeAverage
    PS.VALUE_TYPE_ID = 7 OR     -- ValueTypeRemainder
    PS.VALUE_TYPE_ID = 14 OR    -- ValueTypeCrest
    PS.VALUE_TYPE_ID = 15 OR    -- ValueTypeKurtosis
    PS.VALUE_TYPE_ID = 16 OR    -- ValueTypeSkewness
    PS.VALUE_TYPE_ID = 17 OR    -- ValueTypeModulationFactor
    PS.VALUE_TYPE_ID = 18 OR    -- ValueTypeEqPeak
    PS.VALUE_TYPE_ID = 19 OR    -- ValueTypeEqPeakPeak
    PS.VALUE_TYPE_ID = 20)      -- ValueTypeWaveRms
ORDER BY BS.BAND_TYPE_ID -- чтобы полосы-остатки шли последними";
            }


            try
			{
                cmd = new SqlCommand(sSQL, m_SQLConnection);
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@WAVEPOINT_SETTING_ID", m_WaveModelPointID);
                cmd.Parameters.AddWithValue("@ENVEPOINT_SETTING_ID", m_EnvelopeModelPointID);
                reader = cmd.ExecuteReader();

                // Each row describes one parameter, possibly with band details; the same id can
                // come back on several rows, e.g. once per signal type, and the dictionaries below
                // make sure it is built only once while still being added to each channel's list.
                while (reader.Read())
                {
                    // These defaults remain for rows whose BAND_TYPE_ID is NULL; such rows take
                    // the calculated-parameter branch, so the zero band type is never stored on a
                    // band.
                    BandTypes BandTypeID = 0;
                    float HighBandRange = 0;
                    float LowBandRange = 0;
                    float koef = 0;
                    Guid rotationNumberId = Guid.Empty;
                    Guid remBandID = Guid.Empty;								
					bool isCalculated;
					int OrderID;
					Guid ParameterSettingID;
					string Name;
					string Comment;
					DataTypes DataTypeID;
					DataSizes DataSizeID;
					ValueTypes ValueTypeID;
					UnitTypes UnitTypeID;
                    SignalTypes SignalTypeID;
                    bool isRegion;
                    bool isRelBand;

                    OrderID = reader.GetInt32((int)ParameterIndexes.OrderID);

                    ParameterSettingID = reader.GetGuid((int)ParameterIndexes.ParameterSettingID);
                    Name = reader.GetString((int)ParameterIndexes.Name);
                    Comment = (reader.IsDBNull((int)ParameterIndexes.Comment)) ? "" : reader.GetString((int)ParameterIndexes.Comment);
                    isCalculated = reader.GetInt16((int)ParameterIndexes.IsCalculated) != 0;
                    DataTypeID = (DataTypes)reader.GetInt32((int)ParameterIndexes.DataTypeID);
                    DataSizeID = (DataSizes)reader.GetInt32((int)ParameterIndexes.DataSizeID);
                    ValueTypeID = (ValueTypes)reader.GetInt32((int)ParameterIndexes.ValueTypeID);
                    UnitTypeID = (UnitTypes)reader.GetInt32((int)ParameterIndexes.UnitTypeID);
                    SignalTypeID = (SignalTypes)reader.GetInt32((int)ParameterIndexes.SignalTypeID);

                    // The band ranges are read with GetFloat, so when a band type is present they
                    // must be non-NULL SQL real values.
                    if (!reader.IsDBNull((int)ParameterIndexes.BandTypeID))
                    {
                        BandTypeID = (BandTypes)reader.GetInt32((int)ParameterIndexes.BandTypeID);
                        HighBandRange = reader.GetFloat((int)ParameterIndexes.HighBandRange);
                        LowBandRange = reader.GetFloat((int)ParameterIndexes.LowBandRange);

                        // Relative and remainder bands need a TRELBAND_SETTINGS row, because
                        // KOEFFICIENT and ROTATION_SETTING_ID are read here without null checks.
                        if(BandTypeID == BandTypes.RelBand || BandTypeID == BandTypes.RemBand) // multiplier as koef
                        {
                            koef = reader.GetFloat((int)ParameterIndexes.Koefficient); //mul as koef
                            rotationNumberId = reader.GetGuid((int)ParameterIndexes.RotationSettingID);
                        }

                        // Only phase bands read a remainder-band setting id, and for them
                        // REMBAND_SETTING_ID must be non-NULL.
                        if(BandTypeID == BandTypes.PhaseBand)
                        {
                            remBandID = reader.GetGuid((int)ParameterIndexes.RemBandSettingID);
                        }

                    }
                    
					// A NULL band type marks a plain calculated parameter; any other value makes
					// the row a band.
					if (reader.IsDBNull((int)ParameterIndexes.BandTypeID))
                    {
                        isRegion = false;
                        isRelBand = false;
                        // расчетный
                        if (!m_CalcParameters.ContainsKey(ParameterSettingID))
                        {
                            // Built only on the first row for this id; later rows for the same id
                            // reuse the stored instance.
                            CalcParameterDO pObj = new CalcParameterDO();
                            pObj.Properties.OrderNumer = OrderID;
                            pObj.Properties.Identifier = ParameterSettingID;
                            pObj.Properties.Name = Name;
                            pObj.Properties.Comments = Comment;
                            pObj.Properties.IsCalculated = isCalculated;
                            pObj.Properties.DataType = DataTypeID;
                            pObj.Properties.DataSize = DataSizeID;
                            pObj.Properties.ParameterValueType = ValueTypeID;
                            pObj.Properties.UnitType = UnitTypeID;
                            pObj.Properties.ResetChangeFlag();

                            m_CalcParameters.Add(ParameterSettingID, pObj);
                            m_ParentRegionParameters.Add(ParameterSettingID, new CPParentParameterDO(ValueTypeID, pObj));
                        }

                        // Runs for every row, so a parameter returned for both signal types sits
                        // in both channels' CalcParameters as the same object.
                        m_ChannelControls[SignalTypeID].CalcParameters.Add(m_CalcParameters[ParameterSettingID]);
					    
                    }
                    else
					{
                        // RelBand and RemBand share RelBandProperties, which carries the
                        // multiplier; PhaseBand is tracked so its remainder-band links can be
                        // resolved after the loop.
                        isRelBand = BandTypeID == BandTypes.RelBand || BandTypeID == BandTypes.RemBand;
                        isRegion = BandTypeID == BandTypes.PhaseBand;

                        if (!m_BandsParameters.ContainsKey(ParameterSettingID))
						{
							BandDO pObj = new BandDO();
                            if(isRelBand)
                            {
                                // Replacing Properties has to happen before any property is
                                // assigned; otherwise the values set on the default properties
                                // object would be discarded with it.
                                pObj.Properties = new RelBandProperties();
                            }
                            pObj.Properties.OrderNumer = OrderID;
                            pObj.Properties.Identifier = ParameterSettingID;
                            pObj.Properties.Name = Name;
                            pObj.Properties.Comments = Comment;
						    pObj.Properties.IsCalculated = isCalculated;
						    pObj.Properties.DataType = DataTypeID;
						    pObj.Properties.DataSize = DataSizeID;
						    pObj.Properties.ParameterValueType = ValueTypeID;
						    pObj.Properties.UnitType = UnitTypeID;
						    pObj.Properties.BandType = BandTypeID;
						    pObj.Properties.HighBandRange = HighBandRange;
                            pObj.Properties.LowBandRange = LowBandRange;
                            if(isRelBand)
                            {
                                (pObj.Properties as RelBandProperties).Multiplier = koef;
                                // Throws KeyNotFoundException if the band's ROTATION_SETTING_ID is
                                // not among this element model's rotations; with rotations R1→1
                                // and R2→2, a band linked to R2 gets RotationNumber 2.
                                pObj.RotationNumber = rotationNumbers[rotationNumberId];
                            }
						
                            pObj.Properties.ResetChangeFlag();

                            // Every band can own regions; only relative and remainder bands are
                            // registered as phase parents for ReadPhases.
                            m_ParentRegionParameters.Add(ParameterSettingID, new CPParentParameterDO(ValueTypeID, pObj));
                            if(isRelBand)
                            {
                                m_ParentPhaseParameters.Add(ParameterSettingID, pObj);
                            }
                            if(isRegion)
                            {
                                // The value stored is the phase band's REMBAND_SETTING_ID, not a
                                // parameter setting id; RemainBandRelBandLinks turns it into band
                                // parameter ids later.
                                remBandBandLinks.Add(ParameterSettingID, remBandID);
                            }
							m_BandsParameters.Add(ParameterSettingID, pObj);
						}

						// As with calculated parameters, the shared band instance is added to the
						// row's channel for every row.
						m_ChannelControls[SignalTypeID].Bands.Add(m_BandsParameters[ParameterSettingID]);
					}
				}
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }

            // Запрос связей остатков от полос нужен для построения полосовых трендов по остаткам
            foreach (KeyValuePair<Guid, Guid> remBandBandLink in remBandBandLinks)
            {
                // These lookups run only after the main reader is closed, because
                // RemainBandRelBandLinks opens its own reader on the same connection. Each
                // returned id must be a band loaded above, or m_BandsParameters throws; e.g. a
                // phase band whose remainder setting links to bands P1 and P2 ends with RelBands
                // P1 and P2.
                List<Guid> relBandIds = RemainBandRelBandLinks(remBandBandLink.Value);
                BandDO remBand = m_BandsParameters[remBandBandLink.Key];
                foreach (Guid relBandId in relBandIds)
                {
                    remBand.RelBands.Add(m_BandsParameters[relBandId]);
                }
            }
			
        }

        /// <summary>
        /// Returns the PARAMETER_SETTING_IDs (aliased BAND_SETTING_ID) of the bands linked to one
        /// remainder-band setting through TREMBAND_RELBAND_LINKS, or an empty list when there are
        /// no links.
        /// </summary>
        private List<Guid> RemainBandRelBandLinks(Guid remBandID)
        {
            List<Guid> bands = new List<Guid>();

            SqlCommand cmd = null;
            SqlDataReader reader = null;

            try
            {
                cmd = new SqlCommand(@"
                                SELECT bs.PARAMETER_SETTING_ID BAND_SETTING_ID FROM 
                                TREMBAND_RELBAND_LINKS rml
                                INNER JOIN TBAND_SETTINGS bs ON bs.BAND_SETTING_ID = rml.BAND_SETTING_ID
                                WHERE rml.REMBAND_SETTING_ID = @RemBandId"
                    , m_SQLConnection);
                cmd.CommandTimeout = 0;
                cmd.Parameters.Add(new SqlParameter("@RemBandId", remBandID));
                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    bands.Add(reader.GetGuid((int)RemBandIndexes.BandID));
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }

            return bands;
        }

        /// <summary>
        /// Чтение параметров полосных фаз
        /// </summary>
        private void ReadPhases()
		{
			SqlCommand cmd = null;
			SqlDataReader reader = null;
			try
			{
                // Selects phase parameters from TPHASE_SETTINGS whose source in
                // TPARAMS_IN_EM_LINKS is a parent-channel parameter on either point; sorting by
                // source and then ORDER_ID keeps each parent's phases together and in order.
                const string sSQL = @"
    SELECT      TPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_ID
                ,TPARAMETER_SETTINGS.ORDER_ID
                ,TPARAMETER_SETTINGS.PARAMETER_SETTING_ID
                ,TPARAMETER_SETTINGS.NAME
                ,TPARAMETER_SETTINGS.COMMENT
                ,TPARAMETER_SETTINGS.IS_CALCULATED
                ,TPARAMETER_SETTINGS.DATA_TYPE_ID
                ,TPARAMETER_SETTINGS.DATA_SIZE_ID
                ,TPARAMETER_SETTINGS.VALUE_TYPE_ID
                ,TPARAMETER_SETTINGS.UNIT_TYPE_ID
    FROM      TPARAMETER_SETTINGS 
                INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS WITH (NOLOCK) 
                INNER JOIN TCHANNEL_SETTINGS ON 
                    TPARENT_CHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_ID = TCHANNEL_SETTINGS.CHANNEL_SETTING_ID AND 
                        (TCHANNEL_SETTINGS.POINT_SETTING_ID = @WAVEPOINT_SETTING_ID OR
                        TCHANNEL_SETTINGS.POINT_SETTING_ID = @ENVEPOINT_SETTING_ID) 
                INNER JOIN TPARAMS_IN_EM_LINKS 
                INNER JOIN TPHASE_SETTINGS ON 
                    TPARAMS_IN_EM_LINKS.DST_PARAMETER_SETTING_ID = TPHASE_SETTINGS.PARAMETER_SETTING_ID ON 
                    TPARENT_CHANNEL_PARAMETER_LINKS.PARAMETER_SETTING_ID = TPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_ID ON 
                    TPARAMETER_SETTINGS.PARAMETER_SETTING_ID = TPHASE_SETTINGS.PARAMETER_SETTING_ID
    ORDER BY    TPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_ID, TPARAMETER_SETTINGS.ORDER_ID";

                cmd = new SqlCommand(sSQL, m_SQLConnection);
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@WAVEPOINT_SETTING_ID", m_WaveModelPointID);
                cmd.Parameters.AddWithValue("@ENVEPOINT_SETTING_ID", m_EnvelopeModelPointID);

                reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					Guid parentParameterSettingID = reader.GetGuid((int)PhaseIndexes.SrcParameterSettingID);
					Guid ParameterSettingID = reader.GetGuid((int)PhaseIndexes.ParameterSettingID);
					ValueTypes ValueTypeID =( ValueTypes)reader.GetInt32((int)PhaseIndexes.ValueTypeID);
					// A phase that is already registered, for example through a second parent, is
					// skipped entirely, so it attaches only to the first parent it appeared with.
					if (!m_ParentRegionParameters.ContainsKey(ParameterSettingID))
					{
						int OrderID = reader.GetInt32((int)PhaseIndexes.OrderID);
						string Name = reader.GetString((int)PhaseIndexes.Name);
						string Comment = (reader.IsDBNull((int)PhaseIndexes.Comment)) ? "" : reader.GetString((int)PhaseIndexes.Comment);
						bool isCalculated = reader.GetInt16((int)PhaseIndexes.IsCalculated) != 0;
						DataTypes DataTypeID = (DataTypes)reader.GetInt32((int)PhaseIndexes.DataTypeID);
						DataSizes DataSizeID = (DataSizes)reader.GetInt32((int)PhaseIndexes.DataSizeID);
						UnitTypes UnitTypeID = (UnitTypes)reader.GetInt32((int)PhaseIndexes.UnitTypeID);

                        CalcParameterDO pObj = new CalcParameterDO();
                        pObj.Properties.OrderNumer = OrderID;
                        pObj.Properties.Identifier = ParameterSettingID;
                        pObj.Properties.Name = Name;
                        pObj.Properties.Comments = Comment;
                        pObj.Properties.IsCalculated = isCalculated;
                        pObj.Properties.DataType = DataTypeID;
                        pObj.Properties.DataSize = DataSizeID;
                        pObj.Properties.ParameterValueType = ValueTypeID;
                        pObj.Properties.UnitType = UnitTypeID;
                        pObj.Properties.ResetChangeFlag();
                        
						// The parent must be a relative or remainder band from ReadParameters, or
						// the lookup throws KeyNotFoundException. Only the first phase per parent
						// becomes its Phase; given the row order, that is the lowest ORDER_ID,
						// e.g. phases with orders 2 and 5 leave the order-2 phase attached.
						if(m_ParentPhaseParameters[parentParameterSettingID].Phase == null)
						{
							m_ParentPhaseParameters[parentParameterSettingID].Phase = pObj;
						}
						
						// Every new phase is registered as a region parent, even when it did not
						// become its band's Phase.
						m_ParentRegionParameters.Add(ParameterSettingID, new CPParentParameterDO(ValueTypeID, pObj));
					}
				}
			}
			finally
			{
				reader.Close();
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Чтение параметров регионов
		/// </summary>
        private void ReadRegions()
		{
			SqlCommand cmd = null;
			SqlDataReader reader = null;
			try
			{
                // Selects region settings whose parameter is linked to a parent channel of either
                // point, together with the source parameter each region hangs off via
                // TPARAMS_IN_EM_LINKS; sorting by source keeps each parent's regions contiguous.
                const string sSQL = @"

                SELECT 
                    PIEL.SRC_PARAMETER_SETTING_ID, PS.ORDER_ID, 
                    PS.PARAMETER_SETTING_ID, PS.NAME, PS.COMMENT, PS.IS_CALCULATED,
                    PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID,
                    RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, RS.HAVE_HIGH_WARNING_LEVEL,
                    RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL,
                    RS.PARAM_REGION_TYPE_ID, RS.TIME_INTERVAL
                FROM 
                    TREGION_SETTINGS RS
                        JOIN TPARAMETER_SETTINGS PS	ON RS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                        JOIN TPARAMS_IN_EM_LINKS PIEL ON PS.PARAMETER_SETTING_ID=PIEL.DST_PARAMETER_SETTING_ID
                WHERE PS.PARAMETER_SETTING_ID IN
                (
                 SELECT DISTINCT PS.PARAMETER_SETTING_ID
                 FROM
                    TREGION_SETTINGS RS
                        JOIN TPARAMETER_SETTINGS PS	ON RS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
		                JOIN TPARENT_CHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
                        JOIN TCHANNEL_SETTINGS CNS ON CPL.CHANNEL_SETTING_ID=CNS.CHANNEL_SETTING_ID
                            AND (CNS.POINT_SETTING_ID = @WAVEPOINT_SETTING_ID OR CNS.POINT_SETTING_ID = @ENVEPOINT_SETTING_ID)
                )
                ORDER BY
                    PIEL.SRC_PARAMETER_SETTING_ID, PS.ORDER_ID";

                cmd = new SqlCommand(sSQL, m_SQLConnection);
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@WAVEPOINT_SETTING_ID", m_WaveModelPointID);
                cmd.Parameters.AddWithValue("@ENVEPOINT_SETTING_ID", m_EnvelopeModelPointID);

                reader = cmd.ExecuteReader();
                // The current parent is cached so the dictionary is consulted only when the source
                // id changes; e.g. sources A, A, B cost two lookups instead of three.
                Guid lastSrcPrametrID = Guid.Empty;
                CPParentParameterDO parentParameter = null;

				while (reader.Read())
				{
                    Guid SrcParameterSettingID = reader.GetGuid((int)RegionIndexes.SrcParameterSettingID);
					if (!SrcParameterSettingID.Equals(lastSrcPrametrID))
					{
						// The source must already be registered by ReadFormulas, ReadParameters or
						// ReadPhases, otherwise KeyNotFoundException is thrown.
						parentParameter = m_ParentRegionParameters[SrcParameterSettingID];
						lastSrcPrametrID = SrcParameterSettingID;
					}
					int OrderID = reader.GetInt32((int)RegionIndexes.OrderID);
					Guid ParameterSettingID = reader.GetGuid((int)RegionIndexes.ParameterSettingID);
					string Name = reader.GetString((int)RegionIndexes.Name);
					string Comment = (reader.IsDBNull((int)RegionIndexes.Comment)) ? "" : reader.GetString((int)RegionIndexes.Comment);
					bool isCalculated = reader.GetInt16((int)RegionIndexes.IsCalculated) != 0;
					DataTypes DataTypeID = (DataTypes)reader.GetInt32((int)RegionIndexes.DataTypeID);
					DataSizes DataSizeID = (DataSizes)reader.GetInt32((int)RegionIndexes.DataSizeID);
					ValueTypes ValueTypeID = (ValueTypes)reader.GetInt32((int)RegionIndexes.ValueTypeID);
					UnitTypes UnitTypeID = (UnitTypes)reader.GetInt32((int)RegionIndexes.UnitTypeID);
					// Levels are read with GetFloat and their flags with GetInt16, so none of
					// these columns may be NULL; each flag is true when its value is nonzero.
					float HighAlarmLevel = reader.GetFloat((int)RegionIndexes.HighAlarmLevel);
					bool HaveHighAlarmLevel = reader.GetInt16((int)RegionIndexes.HaveHighAlarmLevel) != 0;
					float HighWarningLevel = reader.GetFloat((int)RegionIndexes.HighWarningLevel);
					bool HaveHighWarningLevel = reader.GetInt16((int)RegionIndexes.HaveHighWarningLevel) != 0;
					float LowAlarmLevel = reader.GetFloat((int)RegionIndexes.LowAlarmLevel);
					bool HaveLowAlarmLevel = reader.GetInt16((int)RegionIndexes.HaveLowAlarmLevel) != 0;
					float LowWarningLevel = reader.GetFloat((int)RegionIndexes.LowWarningLevel);
					bool HaveLowWarningLevel = reader.GetInt16((int)RegionIndexes.HaveLowWarningLevel) != 0;
					ParamRegionTypes ParamRegionTypeID = (ParamRegionTypes)reader.GetInt32((int)RegionIndexes.ParamRegionTypeID);
					int TimeInterval = reader.GetInt32((int)RegionIndexes.TimeInterval);
					ParamRegionDO pObj = new ParamRegionDO();
                    
					// ModifyRegionProperties receives the region type and time interval before the
					// shared fields are assigned, so those assignments land on whatever Properties
					// object it leaves on pObj.
					GetOperationBase.ModifyRegionProperties(pObj, ParamRegionTypeID, TimeInterval);
					pObj.Properties.OrderNumer = OrderID;
					pObj.Properties.Identifier = ParameterSettingID;
					pObj.Properties.Name = Name;
					pObj.Properties.Comments = Comment;
					pObj.Properties.IsCalculated = isCalculated;
					pObj.Properties.DataType = DataTypeID;
					pObj.Properties.DataSize = DataSizeID;
					pObj.Properties.ParameterValueType = ValueTypeID;
					pObj.Properties.UnitType = UnitTypeID;
					pObj.Properties.HighAlarmLevel = HighAlarmLevel;
					pObj.Properties.HaveHighAlarmLevel = HaveHighAlarmLevel;
					pObj.Properties.HighWarningLevel = HighWarningLevel;
					pObj.Properties.HaveHighWarningLevel = HaveHighWarningLevel;
					pObj.Properties.LowAlarmLevel = LowAlarmLevel;
					pObj.Properties.HaveLowAlarmLevel = HaveLowAlarmLevel;
					pObj.Properties.LowWarningLevel = LowWarningLevel;
					pObj.Properties.HaveLowWarningLevel = HaveLowWarningLevel;
					pObj.Properties.ResetChangeFlag();

					// The region's owner depends on the parent's value type: a formula takes it
					// directly, the listed measurement types attach it to a band or calculated
					// parameter, and any other value type drops the region without error.
					switch (parentParameter.ValueType)
					{
						case ValueTypes.Formula:
							(parentParameter.BaseDO as MonitoringFormulaDO).ParamRegion.Add(pObj);
							break;
						case ValueTypes.Rms:
						case ValueTypes.Peak:
						case ValueTypes.PeakPeak:
						case ValueTypes.Average:
						case ValueTypes.Damp:
						case ValueTypes.Crest:
						case ValueTypes.Kurtosis:
						case ValueTypes.Skewness:
						case ValueTypes.ModulationFactor:
						case ValueTypes.EqPeak:
						case ValueTypes.EqPeakPeak:
						case ValueTypes.WaveRms:
							// Each as cast yields null when BaseDO is of the other kind, so at
							// most one of the two checks adds the region.
							BandDO band = (parentParameter.BaseDO as BandDO);
							if(band != null)
							{
								band.ParamRegion.Add(pObj);
							}

							CalcParameterDO calcParameter = (parentParameter.BaseDO as CalcParameterDO);
							if(calcParameter != null)
							{
								calcParameter.ParamRegion.Add(pObj);
							}

							break;
					}
				}
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
		}

        #endregion Internal

        #region Private Fields Declaration
        /// <summary>
        /// Filters TELEMENT_MODEL_SETTINGS, the rotation settings and the point-id lookup in
        /// GetPointIds.
        /// </summary>
        private readonly Guid m_ElementModelID;
        /// <summary>
        /// Set by GetPointIds and used by every later query on points; Guid.Empty when no matching
        /// point was found.
        /// </summary>
        private Guid m_WaveModelPointID = Guid.Empty;
        private Guid m_EnvelopeModelPointID = Guid.Empty;
        /// <summary>
        /// Set by LoadModelProperties; decides whether GetPointIds queries the point ids or reuses
        /// m_ModelPoindID for both.
        /// </summary>
        private bool m_IsSameBands;
        readonly private Guid m_ModelPoindID;
        /// <summary>
        /// Holds exactly the two channels seeded in DoExecute; ReadFormulas and ReadParameters
        /// index it by each row's signal type.
        /// </summary>
        readonly private Dictionary<SignalTypes, ChannelControlParametersDO> m_ChannelControls = new Dictionary<SignalTypes, ChannelControlParametersDO>();
        /// <summary>
        /// Band objects by parameter setting id, shared between channels and used to resolve
        /// remainder-band links.
        /// </summary>
        readonly private Dictionary<Guid, BandDO> m_BandsParameters = new Dictionary<Guid, BandDO>();
        /// <summary>
        /// Lets repeated rows for one calculated parameter reuse the same object.
        /// </summary>
        readonly private Dictionary<Guid, CalcParameterDO> m_CalcParameters = new Dictionary<Guid, CalcParameterDO>();
        /// <summary>
        /// Formulas by parameter setting id; the first row read for an id decides its channel.
        /// </summary>
        readonly private Dictionary<Guid, MonitoringFormulaDO> m_MonitoringFParameters = new Dictionary<Guid, MonitoringFormulaDO>();
        /// <summary>
        /// Every formula, calculated parameter, band and phase, keyed by parameter setting id and
        /// paired with its value type; ReadRegions picks each region's owner from it and ReadPhases
        /// uses it to skip known phases.
        /// </summary>
        readonly private Dictionary<Guid, CPParentParameterDO> m_ParentRegionParameters = new Dictionary<Guid, CPParentParameterDO>();
        /// <summary>
        /// Relative and remainder bands only, so ReadPhases can attach a phase to its parent band.
        /// </summary>
        readonly private Dictionary<Guid, BandDO> m_ParentPhaseParameters = new Dictionary<Guid, BandDO>();

        /// <summary>
        /// Null until DoExecute finishes, and null again after a failed run.
        /// </summary>
        private ModelPointControlParametersDO m_Result;

		#region Индексы

		/// <summary>
		/// Column ordinal of the single column in the GetPointIds query.
		/// </summary>
		private enum PointIdsIndexes
		{
			PointSettingID = 0,
		}

        /// <summary>
        /// Column ordinal of IS_SAME_BANDS in the LoadModelProperties query.
        /// </summary>
        private enum ElemntModelIndexes
        {
            SameBands = 0,
        }

		/// <summary>
		/// Ordinals of the outer SELECT in ReadFormulas; they must change together with that column
		/// order.
		/// </summary>
		private enum FormulaIndexes
		{
			ParameterSettingID = 0,
			OrderID = 1,
			Name = 2,
			Comment = 3,
			IsCalculated = 4,
			DataTypeID = 5,
			DataSizeID = 6,
			ValueTypeID = 7,
			UnitTypeID = 8,
			Formula = 9,
            SignalTypeId = 10,
		}
		/// <summary>
		/// Ordinals shared by both query variants in ReadParameters, which must keep the same
		/// column order.
		/// </summary>
		private enum ParameterIndexes
		{
			ParameterSettingID = 0,
			OrderID = 1,
			Name = 2,
			Comment = 3,
			IsCalculated = 4,
			DataTypeID = 5,
			DataSizeID = 6,
			ValueTypeID = 7,
			UnitTypeID = 8,
			BandTypeID = 9,
			HighBandRange = 10,
			LowBandRange = 11,
			Koefficient = 12,
			RotationSettingID = 13,
			SignalTypeID = 14,
            RemBandSettingID = 15
		}
        /// <summary>
        /// Ordinal of the aliased BAND_SETTING_ID column in RemainBandRelBandLinks.
        /// </summary>
        private enum RemBandIndexes
        {
            BandID = 0,
        }
		/// <summary>
		/// Ordinals of the ReadPhases query, starting with the source parameter id.
		/// </summary>
		private enum PhaseIndexes
		{
			SrcParameterSettingID = 0,
			OrderID = 1,
			ParameterSettingID = 2,
			Name = 3,
			Comment = 4,
			IsCalculated = 5,
			DataTypeID = 6,
			DataSizeID = 7,
			ValueTypeID = 8,
			UnitTypeID = 9,
		}
		/// <summary>
		/// Ordinals of the ReadRegions query, from SRC_PARAMETER_SETTING_ID through TIME_INTERVAL.
		/// </summary>
		private enum RegionIndexes
		{
			SrcParameterSettingID = 0,
			OrderID = 1,
			ParameterSettingID = 2,
			Name = 3,
			Comment = 4,
			IsCalculated = 5,
			DataTypeID = 6,
			DataSizeID = 7,
			ValueTypeID = 8,
			UnitTypeID = 9,
			HighAlarmLevel = 10,
			HaveHighAlarmLevel = 11,
			HighWarningLevel = 12,
			HaveHighWarningLevel = 13,
			LowAlarmLevel = 14,
			HaveLowAlarmLevel = 15,
			LowWarningLevel = 16,
			HaveLowWarningLevel = 17,
			ParamRegionTypeID = 18,
			TimeInterval = 19,
		}

		#endregion Индексы
        #endregion Private Fields Declaration
    }
}
