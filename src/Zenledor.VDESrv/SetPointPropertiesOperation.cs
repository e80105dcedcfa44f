/*
 * Saves a point's edited properties to the SQL database in one transaction. It updates the point
 * settings row, then replaces the point's slide bearing, rolling bearing and gearing settings,
 * then renumbers the points of each machine model found for the point's element model. The
 * constructor only stores the inputs and sets the operation's metadata. DoExecute creates
 * m_TrsConnection and then calls the three private helpers, which all use it, so they work only
 * after DoExecute has set it. Shared rows (rotation, manufacturer, bearing type, catalogue
 * bearing, gearing) are looked up by their natural keys or created before the point is linked to
 * them; a failure is reported and rethrown without commit.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Операция установки свойств точки
    /// </summary>
    internal sealed class SetPointPropertiesOperation : BaseOperation
    {
        private readonly ModelPointProperties m_PointProperties;
        /// <summary>
        /// Holds the slide bearing to write. Null or IsToDelete removes the point's slide bearing
        /// settings at both the element-model and the machine-point level; any other value creates
        /// or updates them.
        /// </summary>
        private readonly SlideBearingDO m_SlideBearingDO;
        /// <summary>
        /// Holds the complete replacement set of rolling bearings for the point. Null and empty
        /// both end with no rolling bearing links. It is the caller's list reference, not a copy,
        /// so changes the caller makes before DoExecute runs are written.
        /// </summary>
        private readonly List<RollingBearingDO> m_RollingBearings;
        /// <summary>
        /// Holds the complete replacement set of gearings, handled the same way as
        /// m_RollingBearings.
        /// </summary>
        private readonly List<GearingDO> m_Gearings;
        /// <summary>
        /// Assigned only in DoExecute and read by all three private helpers, so their writes share
        /// the transaction of the point update. Calling a helper before DoExecute assigns it fails
        /// on a null reference.
        /// </summary>
        private SQLTransactConnection m_TrsConnection;

        /// <summary>
        /// Does no database work; it only stores the arguments and fills in the operation's name,
        /// action type, block state and rights for the base class.
        /// </summary>
        public SetPointPropertiesOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, ModelPointProperties pointProperties, SlideBearingDO slideBearingDo,
            List<RollingBearingDO> rollingBearings, List<GearingDO> gearings)
            : base(parentOperation, contextObject)
        {
            m_PointProperties = pointProperties;
            m_SlideBearingDO = slideBearingDo;
            m_RollingBearings = rollingBearings;
            m_Gearings = gearings;
            m_OperationName = ResourceLoaderStr.GetString("SetPointPropertiesOperation");
            m_OperationAction = OperationActionType.StructWrite;
            // The structure-write block and the E right are requested before DoExecute runs, so
            // two clients cannot rewrite the same point structure at once.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        /// <summary>
        /// Runs every step in a fixed order inside one transaction: the point row update and
        /// element model lookup, then the slide bearing, rolling bearings and gearings, then
        /// renumbering of each machine model returned for that element model, and finally the
        /// commit.
        /// </summary>
        public override void DoExecute()
        {
            SqlCommand command = null;
            
            try
            {
                // Wraps the operation's own connection. The transaction is begun on the next line,
                // before the first command is created from m_TrsConnection, and every statement in
                // this class is created through that wrapper.
                m_TrsConnection = new SQLTransactConnection(m_SQLConnection);
                m_TrsConnection.BeginTransaction();

                command = m_TrsConnection.CreateCommand(@"
                    UPDATE TPOINT_SETTINGS
                    SET NAME = @NAME, SUFFIX = @SUFFIX, COMMENT = @COMMENT, ORDER_ID = @ORDER_ID
                    WHERE POINT_SETTING_ID = @POINT_SETTING_ID

                    SELECT ELEMENT_MODEL_SETTING_ID FROM TPOINT_EM_SETTINGS_LINKS
                    WHERE POINT_SETTING_ID = @POINT_SETTING_ID");
                // A timeout of zero lets the command wait indefinitely, which matters when this
                // runs inside a long transaction holding locks.
                command.CommandTimeout = 0;
                // One parameter serves both statements of the batch: the UPDATE filter and the
                // SELECT that follows it.
                command.Parameters.AddWithValue("@POINT_SETTING_ID", m_PointProperties.Identifier);
                command.Parameters.AddWithValue("@NAME", m_PointProperties.Name);
                command.Parameters.AddWithValue("@SUFFIX", m_PointProperties.Suffix);
                command.Parameters.AddWithValue("@COMMENT", m_PointProperties.Comments);
                command.Parameters.AddWithValue("@ORDER_ID", m_PointProperties.PointOrderNumber);                
                // ExecuteScalar returns the first column of the first row, here the element-model
                // link found by the trailing SELECT; the UPDATE produces no result set. If the
                // point has no link row, the result is null and ToString throws, so the whole
                // transaction rolls back before any bearing or gear is touched.
                Guid elementModelGuid = new Guid(command.ExecuteScalar().ToString());
                
                // Slide bearing, rolling bearings and gears are written after the point row and
                // before renumbering, all through m_TrsConnection, so any failure in them undoes
                // the name, suffix, comment and order update as well.
                SetSlideBearingProperties(m_SlideBearingDO);
                // The rolling bearing batches may need a TROTATION_SETTINGS row for a rotation
                // number the slide bearing script has just inserted. They find and reuse it
                // because the same transaction sees its own inserts, so no second row is created
                // for that number.
                SetRollingBearingsProperties();
                // The gearing batches rely on the same reuse: a rotation number already created
                // for any bearing earlier in this call is found again, not inserted twice.
                SetGearingsProperties();

                // Renumbering uses the element model read above, so every machine model built on
                // that element model gets its point numbers recomputed from the new ORDER_ID, not
                // only the one the client is viewing.
                List<Guid> machineModels = SetOperationsBase.GetMachineModelsByElementModel(elementModelGuid, m_TrsConnection);

                // Each machine model in the returned list is renumbered in turn on the same
                // transaction. If the list is empty, the loop is skipped and execution goes
                // straight to the commit.
                foreach (Guid machineModel in machineModels)
                {
                    SetOperationsBase.RenumberMachineModelPointNumbers(machineModel, m_TrsConnection);
                }

                // Commit is reached only when every step succeeded; an exception skips it and the
                // connection is disposed with the transaction still open.
                m_TrsConnection.Commit();
            }
            catch (Exception e)
            {
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // The error is reported with the client and database names and then rethrown
                // unchanged, so the caller still sees the failure.
                throw;
            }
            finally 
            { 
                // The command may still be null here, if building the transaction connection or
                // beginning the transaction threw first; the check avoids a second exception
                // inside finally that would hide the original one.
                if (command != null)
                {
                    command.Dispose();
                }

                // The null check covers a failure in the SQLTransactConnection constructor itself,
                // which leaves the field unassigned.
                if (m_TrsConnection != null)
                {
                    m_TrsConnection.Dispose();
                }
            }          
        }

        /// <summary>
        /// Установка свойств подшипника скольжения
        /// </summary>
        /// <param name="slideBearingDO">параметры подшипника скольжения</param>
        private void SetSlideBearingProperties(SlideBearingDO slideBearingDO)
        {
            // One command is built, given its parameters and run once with ExecuteNonQuery, and no
            // result is read. Any SQL error propagates to DoExecute, whose catch reports it, so
            // the transaction is not committed.
            SqlCommand command = null;

            try
            {
                // A null bearing is treated exactly like one marked for deletion: the point ends
                // up with no slide bearing settings.
                if (slideBearingDO == null || slideBearingDO.IsToDelete)
                {
                    // The first part finds the point's element-model link; if it exists, the link
                    // is deleted and then its TBEARING_SETTINGS row. The machine-level
                    // TBEARING_SETTINGS rows are then found through
                    // TMACHINE_POINT_BEARING_SETTINGS_LINKS for every TPOINT of this point setting
                    // and deleted before those link rows. The subquery reads the links, so in the
                    // reverse order it would find nothing and the settings rows would remain. If
                    // the point has nothing stored, each statement affects zero rows and no error
                    // is raised.
                    command = m_TrsConnection.CreateCommand(@"
                    DECLARE @BEARING_SETTING_ID UNIQUEIDENTIFIER

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ПАРАМЕТРОВ ПОДШИПНИКА
                    SELECT @BEARING_SETTING_ID = BEARING_SETTING_ID
                    FROM TEM_POINT_BEARING_SETTINGS_LINKS
                    WHERE
	                    POINT_SETTING_ID = @POINT_SETTING_ID

                    IF @BEARING_SETTING_ID IS NOT NULL
                    BEGIN
	                    DELETE FROM TEM_POINT_BEARING_SETTINGS_LINKS
	                    WHERE BEARING_SETTING_ID = @BEARING_SETTING_ID

	                    DELETE FROM  TBEARING_SETTINGS
	                    WHERE BEARING_SETTING_ID = @BEARING_SETTING_ID
                    END

                    DELETE FROM TBEARING_SETTINGS
                    WHERE BEARING_SETTING_ID IN
                        (
                            SELECT MPBS.BEARING_SETTING_ID
                            FROM TPOINT P
                            INNER JOIN TMACHINE_POINT_BEARING_SETTINGS_LINKS MPBS ON MPBS.POINT_ID = P.POINT_ID
                            WHERE P.POINT_SETTING_ID = @POINT_SETTING_ID
                        )

                    DELETE FROM TMACHINE_POINT_BEARING_SETTINGS_LINKS
                    WHERE POINT_ID IN (SELECT POINT_ID FROM TPOINT WHERE POINT_SETTING_ID = @POINT_SETTING_ID)");
                }
                else
                {
                    // The rotation row for the requested number under the point's element model is
                    // found, or created with an empty comment. The existing bearing is found
                    // through the rotation in the point's current link, so it is found whatever
                    // rotation number is now sent. Example: a point linked at rotation 1 and sent
                    // rotation 2 gets the row for 2 found or created, its old bearing row updated,
                    // and its link moved to 2. With no link, the old rotation is NULL and the
                    // equality test matches nothing, so a new settings row and link are inserted.
                    command = m_TrsConnection.CreateCommand(@"
                    DECLARE @ELEMENT_MODEL_SETTING_ID UNIQUEIDENTIFIER
                    DECLARE @OLD_ROTATION_SETTING_ID UNIQUEIDENTIFIER
                    DECLARE @ROTATION_SETTING_ID UNIQUEIDENTIFIER
                    DECLARE @BEARING_SETTING_ID UNIQUEIDENTIFIER

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ОБОРОТНОЙ, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    SELECT @ELEMENT_MODEL_SETTING_ID = ELEMENT_MODEL_SETTING_ID FROM TPOINT_EM_SETTINGS_LINKS WHERE POINT_SETTING_ID = @POINT_SETTING_ID

                    SELECT @ROTATION_SETTING_ID = ROTATION_SETTING_ID
                    FROM TROTATION_SETTINGS
                    WHERE
	                    ELEMENT_MODEL_SETTING_ID = @ELEMENT_MODEL_SETTING_ID 
	                    AND ROTATION_NUMBER = @ROTATION_NUMBER

                    SELECT @OLD_ROTATION_SETTING_ID = ROTATION_SETTING_ID
                    FROM TEM_POINT_BEARING_SETTINGS_LINKS
                    WHERE
	                    POINT_SETTING_ID = @POINT_SETTING_ID

                    IF @ROTATION_SETTING_ID IS NULL
                    BEGIN
	                    SET @ROTATION_SETTING_ID = NEWID()
	                    INSERT INTO TROTATION_SETTINGS (ROTATION_SETTING_ID, ELEMENT_MODEL_SETTING_ID, COMMENT, ROTATION_NUMBER)
	                    VALUES (@ROTATION_SETTING_ID, @ELEMENT_MODEL_SETTING_ID, '', @ROTATION_NUMBER)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ПАРАМЕТРОВ ПОДШИПНИКА
                    SELECT @BEARING_SETTING_ID = BEARING_SETTING_ID
                    FROM TEM_POINT_BEARING_SETTINGS_LINKS
                    WHERE
	                    ROTATION_SETTING_ID = @OLD_ROTATION_SETTING_ID
	                    AND POINT_SETTING_ID = @POINT_SETTING_ID


                    IF @BEARING_SETTING_ID IS NULL
                    BEGIN
	                    -- СОЗДАНИЕ НОВЫХ СВОЙСТВ ПОДШИПНИКА
	                    SET @BEARING_SETTING_ID = NEWID()
                    	
	                    INSERT INTO TBEARING_SETTINGS (BEARING_SETTING_ID, GAP, TRANSDUCER_VALUE1, TRANSDUCER_VALUE2, INVERSE_TRNS_VALUES)
	                    VALUES (@BEARING_SETTING_ID, @CLEARANCE, @TRNS_REF_VALUE_1, @TRNS_REF_VALUE_2, @INVERSE_TRNS_VALUES)
                    	
	                    INSERT INTO TEM_POINT_BEARING_SETTINGS_LINKS (BEARING_SETTING_ID, POINT_SETTING_ID, ROTATION_SETTING_ID)
	                    VALUES (@BEARING_SETTING_ID, @POINT_SETTING_ID, @ROTATION_SETTING_ID)
                    	
                    END
                    ELSE BEGIN
	                    -- ОБНОВЛЕНИЕ СВОЙСТВ ПОДШИПНИКА
	                    UPDATE TBEARING_SETTINGS
	                    SET
		                    GAP = @CLEARANCE,
		                    TRANSDUCER_VALUE1 = @TRNS_REF_VALUE_1,
		                    TRANSDUCER_VALUE2 = @TRNS_REF_VALUE_2,
                            INVERSE_TRNS_VALUES = @INVERSE_TRNS_VALUES
	                    WHERE
		                    BEARING_SETTING_ID = @BEARING_SETTING_ID

	                    UPDATE TEM_POINT_BEARING_SETTINGS_LINKS
                        SET 
                            ROTATION_SETTING_ID = @ROTATION_SETTING_ID
                        WHERE 
                            BEARING_SETTING_ID = @BEARING_SETTING_ID
                    END");
                }
                // Only @POINT_SETTING_ID is needed by the delete script; the remaining parameters
                // are added only for a non-null bearing, so a bearing marked for deletion still
                // gets them, unused.
                command.Parameters.AddWithValue("@POINT_SETTING_ID", m_PointProperties.Identifier);

                // These parameters are referenced only by the create-or-update script, reached
                // only when slideBearingDO is not null.
                if (slideBearingDO != null)
                {
                    // The inverse flag comes from TheNearerShaftTheGreaterTrnsValue and is stored
                    // in INVERSE_TRNS_VALUES next to the two transducer reference values.
                    command.Parameters.AddWithValue("@CLEARANCE", slideBearingDO.Properties.Clearance);
                    // The two transducer reference values are stored in the TRANSDUCER_VALUE1 and
                    // TRANSDUCER_VALUE2 columns unchanged, in the order given.
                    command.Parameters.AddWithValue("@TRNS_REF_VALUE_1", slideBearingDO.Properties.TrnsRefValue1);
                    command.Parameters.AddWithValue("@TRNS_REF_VALUE_2", slideBearingDO.Properties.TrnsRefValue2);
                    // The rotation number selects the TROTATION_SETTINGS row that the script finds
                    // or creates; it is the only value that can move an existing bearing link to
                    // another rotation.
                    command.Parameters.AddWithValue("@ROTATION_NUMBER", slideBearingDO.RotationNumber);
                    command.Parameters.AddWithValue("@INVERSE_TRNS_VALUES", slideBearingDO.Properties.TheNearerShaftTheGreaterTrnsValue);
                }
                
                // The affected row count is not checked, so a delete that finds nothing and an
                // update both complete normally.
                command.ExecuteNonQuery();
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }           
        }

        /// <summary>
        /// Установка свойств подшипников качения
        /// </summary>        
        private void SetRollingBearingsProperties()
        {
            // Runs one delete for the point and then one find-or-create batch per list item. The
            // manufacturers, types, catalogue bearings and bearing settings it creates are not
            // removed by that delete; they stay and can be linked by other points.
            SqlCommand command = null;

            try
            {
                // Удаление всех старых свойств подшипников

                command = m_TrsConnection.CreateCommand(@"
                    DELETE FROM TEM_POINT_ROLLING_BEARING_SETTINGS_LINKS 
                        WHERE POINT_SETTING_ID = @POINT_SETTING_ID");
                command.Parameters.AddWithValue("@POINT_SETTING_ID", m_PointProperties.Identifier);
                // All rolling bearing links of the point are removed first, so the list passed in
                // fully replaces the old set; an empty or null list leaves the point with no
                // rolling bearings.
                command.ExecuteNonQuery();

                // The null check makes a null list behave like an empty one: only the delete above
                // has run.
                if (m_RollingBearings != null && m_RollingBearings.Count > 0)
                {
                    // Items are processed in list order. Because all of the point's links were
                    // deleted first, the link check in the batch finds an existing row only when
                    // the same catalogue bearing appears twice in the list. Example: one bearing
                    // listed with rotation 1 and then with rotation 2 ends as a single link on
                    // rotation 2.
                    for (int i = 0; i < m_RollingBearings.Count; i++)
                    {
                        RollingBearingDO rolBearing = m_RollingBearings[i];
                        
                        // Each pass creates a new command and assigns it to the same variable;
                        // only the last one is disposed in the finally block.
                        command = m_TrsConnection.CreateCommand(@"
                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ОБОРОТНОЙ, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @ELEMENT_MODEL_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @ELEMENT_MODEL_SETTING_ID = ELEMENT_MODEL_SETTING_ID FROM TPOINT_EM_SETTINGS_LINKS 
                        WHERE POINT_SETTING_ID = @POINT_SETTING_ID

                    DECLARE @ROTATION_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @ROTATION_SETTING_ID = ROTATION_SETTING_ID
                    FROM TROTATION_SETTINGS
                    WHERE
	                    ELEMENT_MODEL_SETTING_ID = @ELEMENT_MODEL_SETTING_ID 
	                    AND ROTATION_NUMBER = @ROTATION_NUMBER

                    IF @ROTATION_SETTING_ID IS NULL
                    BEGIN
	                    SET @ROTATION_SETTING_ID = NEWID()
	                    INSERT INTO TROTATION_SETTINGS (ROTATION_SETTING_ID, ELEMENT_MODEL_SETTING_ID, COMMENT, ROTATION_NUMBER)
	                    VALUES (@ROTATION_SETTING_ID, @ELEMENT_MODEL_SETTING_ID, '', @ROTATION_NUMBER)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ПРОИЗВОДИТЕЛЯ ПОДШИПНИКА, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @MANUFACTURER_ID INTEGER_TYPE
                    SELECT @MANUFACTURER_ID = MANUFACTURER_ID FROM TROLLING_BEARING_MANUFACTURERS  
                        WHERE MANUFACTURER_NAME = @MANUFACTURER_NAME

                    IF @MANUFACTURER_ID IS NULL
                    BEGIN
                        DECLARE @MAX_MANUFACTURER_ID INTEGER_TYPE
                        SET @MAX_MANUFACTURER_ID = (SELECT MAX(MANUFACTURER_ID)
                            FROM TROLLING_BEARING_MANUFACTURERS)

                        IF @MAX_MANUFACTURER_ID IS NULL
                        BEGIN
                            SET @MAX_MANUFACTURER_ID = 0
                        END

	                    SET @MANUFACTURER_ID = @MAX_MANUFACTURER_ID + 1
	                    INSERT INTO TROLLING_BEARING_MANUFACTURERS (MANUFACTURER_ID, MANUFACTURER_NAME)
	                    VALUES (@MANUFACTURER_ID, @MANUFACTURER_NAME)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ТИПА ПОДШИПНИКА, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @ROLLING_BEARING_TYPE_ID INTEGER_TYPE
                    SELECT @ROLLING_BEARING_TYPE_ID = ROLLING_BEARING_TYPE_ID FROM TROLLING_BEARING_TYPES  
                        WHERE MANUFACTURER_ID = @MANUFACTURER_ID AND 
                        ROLLING_BEARING_TYPE_NAME = @ROLLING_BEARING_TYPE_NAME

                    IF @ROLLING_BEARING_TYPE_ID IS NULL
                    BEGIN
                        DECLARE @MAX_ROLLING_BEARING_TYPE_ID INTEGER_TYPE
                        SET @MAX_ROLLING_BEARING_TYPE_ID = (SELECT MAX(ROLLING_BEARING_TYPE_ID)
                            FROM TROLLING_BEARING_TYPES)

                        IF @MAX_ROLLING_BEARING_TYPE_ID IS NULL
                        BEGIN
                            SET @MAX_ROLLING_BEARING_TYPE_ID = 0
                        END

	                    SET @ROLLING_BEARING_TYPE_ID = @MAX_ROLLING_BEARING_TYPE_ID + 1
	                    INSERT INTO TROLLING_BEARING_TYPES (ROLLING_BEARING_TYPE_ID, MANUFACTURER_ID, ROLLING_BEARING_TYPE_NAME)
	                    VALUES (@ROLLING_BEARING_TYPE_ID, @MANUFACTURER_ID, @ROLLING_BEARING_TYPE_NAME)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ПОДШИПНИКА, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @ROLLING_BEARING_ID UNIQUEIDENTIFIER
                    SELECT @ROLLING_BEARING_ID = ROLLING_BEARING_ID FROM TROLLING_BEARINGS   
                        WHERE MANUFACTURER_ID = @MANUFACTURER_ID AND NAME = @NAME AND SOURCE = @SOURCE

                    IF @ROLLING_BEARING_ID IS NULL
                    BEGIN
	                    SET @ROLLING_BEARING_ID = NEWID()
	                    INSERT INTO TROLLING_BEARINGS (ROLLING_BEARING_ID, NAME, ADDITIONAL_NAME, MANUFACTURER_ID, 
                        ROLLING_BEARING_TYPE_ID, SOURCE, COMMENT, BPFI, BPFO, BSF, FTF, INNER_RING_DIAMETER, 
                        OUTER_RING_DIAMETER, CONTACT_ANGLE, ROLLING_ELEMENTS_DIAMETER, ROLLING_ELEMENTS_NUMBER)
	                    VALUES (@ROLLING_BEARING_ID, @NAME, @ADDITIONAL_NAME, @MANUFACTURER_ID, 
                        @ROLLING_BEARING_TYPE_ID, @SOURCE, @COMMENT, @BPFI, @BPFO, @BSF, @FTF, @INNER_RING_DIAMETER, 
                        @OUTER_RING_DIAMETER, @CONTACT_ANGLE, @ROLLING_ELEMENTS_DIAMETER, @ROLLING_ELEMENTS_NUMBER)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ СЕТТИНГА ПОДШИПНИКА, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @ROLLING_BEARING_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @ROLLING_BEARING_SETTING_ID = ROLLING_BEARING_SETTING_ID FROM TROLLING_BEARINGS_SETTINGS    
                        WHERE ROLLING_BEARING_ID = @ROLLING_BEARING_ID

                    IF @ROLLING_BEARING_SETTING_ID IS NULL
                    BEGIN
	                    SET @ROLLING_BEARING_SETTING_ID = NEWID()
	                    INSERT INTO TROLLING_BEARINGS_SETTINGS (ROLLING_BEARING_SETTING_ID, ROLLING_BEARING_ID)
	                    VALUES (@ROLLING_BEARING_SETTING_ID, @ROLLING_BEARING_ID)
                    END
                    
                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ПАРАМЕТРОВ ЛИНКА НА ПОДШИПНИК
                    DECLARE @TEM_ROLLING_BEARING_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @TEM_ROLLING_BEARING_SETTING_ID = ROLLING_BEARING_SETTING_ID
                    FROM TEM_POINT_ROLLING_BEARING_SETTINGS_LINKS
                        WHERE POINT_SETTING_ID = @POINT_SETTING_ID AND 
                        ROLLING_BEARING_SETTING_ID = @ROLLING_BEARING_SETTING_ID

                    IF @TEM_ROLLING_BEARING_SETTING_ID IS NOT NULL
                    BEGIN
                        UPDATE TEM_POINT_ROLLING_BEARING_SETTINGS_LINKS SET ROTATION_SETTING_ID = @ROTATION_SETTING_ID 
                        WHERE POINT_SETTING_ID = @POINT_SETTING_ID AND 
                        ROLLING_BEARING_SETTING_ID = @ROLLING_BEARING_SETTING_ID
                    END
                    ELSE BEGIN
	                    INSERT INTO TEM_POINT_ROLLING_BEARING_SETTINGS_LINKS 
                        (ROLLING_BEARING_SETTING_ID, POINT_SETTING_ID, ROTATION_SETTING_ID)
	                    VALUES (@ROLLING_BEARING_SETTING_ID, @POINT_SETTING_ID, @ROTATION_SETTING_ID)
                    END");
                        // Clearing is kept so each command starts with exactly this bearing's
                        // parameter set.
                        command.Parameters.Clear();
                        
                        // Bound again on every pass, because each pass builds a new command with
                        // its own parameter collection.
                        command.Parameters.AddWithValue("@POINT_SETTING_ID", m_PointProperties.Identifier);
                        command.Parameters.AddWithValue("@NAME", rolBearing.Properties.Name);
                        
                        // A missing additional name is stored as an empty string rather than
                        // passed as null.
                        if (rolBearing.Properties.AdditionalName != null)
                        {
                            command.Parameters.AddWithValue("@ADDITIONAL_NAME", rolBearing.Properties.AdditionalName);
                        }
                        else
                        {
                            command.Parameters.AddWithValue("@ADDITIONAL_NAME", string.Empty);
                        }
                        
                        // The manufacturer is matched by its exact name. An unknown name gets
                        // MAX(MANUFACTURER_ID) + 1, so existing ids 1 to 7 give 8 and an empty
                        // table gives 1. A new type id is taken the same way from the maximum over
                        // all types, not from the types of one manufacturer.
                        command.Parameters.AddWithValue("@MANUFACTURER_NAME", rolBearing.Properties.BearingManufacturer);
                        // The type name is matched together with the manufacturer found or created
                        // above, so the same type name under two manufacturers yields two type
                        // rows.
                        command.Parameters.AddWithValue("@ROLLING_BEARING_TYPE_NAME", rolBearing.Properties.BearingType);
                        // The source, together with the manufacturer and the name, is the key for
                        // finding an existing catalogue bearing. A bearing that differs only in
                        // source gets its own TROLLING_BEARINGS row and its own settings row.
                        command.Parameters.AddWithValue("@SOURCE", rolBearing.Source);
                        // Comments may be null, so it is replaced with DBNull.Value. SqlClient
                        // does not send a parameter whose value is plain null, and the batch would
                        // then fail for lack of @COMMENT.
                        command.Parameters.AddWithValue("@COMMENT", (object)rolBearing.Properties.Comments ?? DBNull.Value);
                        // BPFI, BPFO, BSF and FTF are the bearing defect frequencies; they are
                        // written only when the catalogue bearing is created in this call.
                        command.Parameters.AddWithValue("@BPFI", rolBearing.Properties.BPFI);
                        command.Parameters.AddWithValue("@BPFO", rolBearing.Properties.BPFO);
                        command.Parameters.AddWithValue("@BSF", rolBearing.Properties.BSF);
                        command.Parameters.AddWithValue("@FTF", rolBearing.Properties.FTF);
                        // The diameters, contact angle and element count are also written only
                        // into a newly inserted TROLLING_BEARINGS row. A matching existing bearing
                        // keeps its stored values even when these differ.
                        command.Parameters.AddWithValue("@INNER_RING_DIAMETER", rolBearing.Properties.InnerRingDiameter);
                        command.Parameters.AddWithValue("@OUTER_RING_DIAMETER", rolBearing.Properties.OuterRingDiameter);
                        command.Parameters.AddWithValue("@CONTACT_ANGLE", rolBearing.Properties.ContactAngle);
                        command.Parameters.AddWithValue("@ROLLING_ELEMENTS_DIAMETER", rolBearing.Properties.RollingElementsDiameter);
                        command.Parameters.AddWithValue("@ROLLING_ELEMENTS_NUMBER", rolBearing.Properties.RollingElementsNumber);
                        // The rotation number selects or creates the TROTATION_SETTINGS row under
                        // the point's element model, and the link row stores that rotation for
                        // this bearing.
                        command.Parameters.AddWithValue("@ROTATION_NUMBER", rolBearing.RotationNumber);
                       
                        // A failure in any item stops the loop at that item. The exception leaves
                        // this method and DoExecute does not commit, so bearings processed earlier
                        // in the loop are not saved either.
                        command.ExecuteNonQuery();
                    }
                }
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Установка свойств зубчатого зацепления
        /// </summary>        
        private void SetGearingsProperties()
        {
            // Follows the same shape as the rolling bearing helper: delete all of the point's
            // links, then run one find-or-create batch per gearing in list order. Gearings are
            // identified by name and teeth number alone.
            SqlCommand command = null;

            try
            {
                command = m_TrsConnection.CreateCommand(@"
                    DELETE FROM TEM_POINT_GEARING_SETTINGS_LINKS 
                        WHERE POINT_SETTING_ID = @POINT_SETTING_ID");
                command.Parameters.AddWithValue("@POINT_SETTING_ID", m_PointProperties.Identifier);
                // Gear links of the point are replaced as a whole set, in the same way as the
                // rolling bearings above.
                command.ExecuteNonQuery();

                // As with rolling bearings, a null or empty list leaves the point with no gearing
                // links once the delete above has run.
                if (m_Gearings != null && m_Gearings.Count > 0)
                {
                    for (int i = 0; i < m_Gearings.Count; i++)
                    {
                        GearingDO gear = m_Gearings[i];

                        // Gearing settings are searched across the whole table by name and teeth
                        // number, with no point or element model in the key. Two points using gear
                        // "Z1" with 40 teeth therefore share one TGEARINGS_SETTINGS row, while
                        // "Z1" with 41 teeth creates another. The link check finds a row only for
                        // a duplicate in the list and then moves it to the later rotation.
                        command = m_TrsConnection.CreateCommand(@"
                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ОБОРОТНОЙ, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @ELEMENT_MODEL_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @ELEMENT_MODEL_SETTING_ID = ELEMENT_MODEL_SETTING_ID FROM TPOINT_EM_SETTINGS_LINKS 
                        WHERE POINT_SETTING_ID = @POINT_SETTING_ID

                    DECLARE @ROTATION_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @ROTATION_SETTING_ID = ROTATION_SETTING_ID
                    FROM TROTATION_SETTINGS
                    WHERE
	                    ELEMENT_MODEL_SETTING_ID = @ELEMENT_MODEL_SETTING_ID 
	                    AND ROTATION_NUMBER = @ROTATION_NUMBER

                    IF @ROTATION_SETTING_ID IS NULL
                    BEGIN
	                    SET @ROTATION_SETTING_ID = NEWID()
	                    INSERT INTO TROTATION_SETTINGS (ROTATION_SETTING_ID, ELEMENT_MODEL_SETTING_ID, COMMENT, ROTATION_NUMBER)
	                    VALUES (@ROTATION_SETTING_ID, @ELEMENT_MODEL_SETTING_ID, '', @ROTATION_NUMBER)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ЗУБЧАТОГО ЗАЦЕПЛЕНИЯ, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @GEARING_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @GEARING_SETTING_ID = GEARING_SETTING_ID FROM TGEARINGS_SETTINGS 
                        WHERE GEARING_NAME = @GEARING_NAME AND TEETH_NUMBER = @TEETH_NUMBER 

                    IF @GEARING_SETTING_ID IS NULL
                    BEGIN
	                    SET @GEARING_SETTING_ID = NEWID()
	                    INSERT INTO TGEARINGS_SETTINGS (GEARING_SETTING_ID, GEARING_NAME, TEETH_NUMBER)
	                    VALUES (@GEARING_SETTING_ID, @GEARING_NAME, @TEETH_NUMBER)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ПАРАМЕТРОВ ЛИНКА НА ЗУБЧАТОЕ ЗАЦЕПЛЕНИЕ
                    DECLARE @TEM_GEARING_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @TEM_GEARING_SETTING_ID = GEARING_SETTING_ID 
                    FROM TEM_POINT_GEARING_SETTINGS_LINKS
                        WHERE POINT_SETTING_ID = @POINT_SETTING_ID AND 
                        GEARING_SETTING_ID = @GEARING_SETTING_ID 

                    IF @TEM_GEARING_SETTING_ID IS NOT NULL
                    BEGIN
                        UPDATE TEM_POINT_GEARING_SETTINGS_LINKS SET ROTATION_SETTING_ID = @ROTATION_SETTING_ID 
                        WHERE POINT_SETTING_ID = @POINT_SETTING_ID AND 
                        GEARING_SETTING_ID = @GEARING_SETTING_ID
                    END
                    ELSE BEGIN
	                    INSERT INTO TEM_POINT_GEARING_SETTINGS_LINKS  
                        (GEARING_SETTING_ID, POINT_SETTING_ID, ROTATION_SETTING_ID)
	                    VALUES (@GEARING_SETTING_ID, @POINT_SETTING_ID, @ROTATION_SETTING_ID)
                    END");
                        // Parameters come from the current gear only: name, teeth count, and the
                        // rotation number that picks or creates the shaft speed row.
                        command.Parameters.Clear();

                        command.Parameters.AddWithValue("@POINT_SETTING_ID", m_PointProperties.Identifier);
                        command.Parameters.AddWithValue("@GEARING_NAME", gear.Properties.Name);
                        // The teeth number is part of the match key, so changing it on a gear
                        // creates or reuses a different settings row instead of editing the old
                        // one. The old row stays; only this point's link to it was deleted.
                        command.Parameters.AddWithValue("@TEETH_NUMBER", gear.Properties.TeethNumber);
                        // Selects or creates the rotation row under the point's element model in
                        // the same way as for bearings, so a gear and a bearing with the same
                        // rotation number share one TROTATION_SETTINGS row.
                        command.Parameters.AddWithValue("@ROTATION_NUMBER", gear.RotationNumber);

                        // Errors propagate out of the loop to DoExecute, and no commit follows, so
                        // gearings already processed in earlier passes are not saved either.
                        command.ExecuteNonQuery();
                    }
                }
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }
    }
}
