/*
 * Builds an inspection report from machine data by assembling SQL batches from string templates
 * and reading their results into report DTOs. The Make…SQLFilter helpers pick template fragments
 * from m_filter's time-interval and increment settings and splice them in with String.Format,
 * while values are bound as named parameters. Point, regime and formula values are first gathered
 * into dictionaries keyed by point, channel and parameter ID; increments are then applied, and
 * FillRegionLevels runs one region query per parameter that has data, setting levels and AssetCode
 * and queuing descriptors in m_ParametersForPrognosis for BuildPrognosis. Event times read from
 * the results widen the report-wide m_TimeFrom/m_TimeTo and the machine's InspFrom/InspTo through
 * ProcessEventTime. DoOperation runs FillReport and then blocks until GetResult has handed out
 * m_RepData or the operation is stopped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;

using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal sealed partial class GetInspRepOperation : BaseOperation
    {
        #region Constants

        /// <summary>
        /// Chooses the region query. Element models use GetRegionsForElement, and machine models
        /// use GetRegionsForMachine.
        /// </summary>
        private const int modelTypeElement = 0;
        /// <summary>
        /// FillRegionLevels compares its modelType argument only with 0, so this constant matters
        /// only for being non-zero. Setting it to 0 would send regime and formula parameters to the
        /// element-model region query, which looks up links by element model rather than by machine
        /// model.
        /// </summary>
        private const int modelTypeMachine = 1;

        #region Queries

        /// <summary>
        /// Holds the SQL batch texts as constants, so the struct is never instantiated and works as
        /// a named group. Placeholders are filled with String.Format by the filter helpers. A
        /// "{0:G}" placeholder behaves like "{0}" for a string argument, because string does not
        /// implement IFormattable and the format specifier is ignored. Literal braces cannot appear
        /// in these texts unless doubled, since String.Format would treat them as placeholders and
        /// throw on a malformed one.
        /// </summary>
        private struct m_Query
        {
            /// <summary>
            /// Returns at most one organization row, reached by walking from the organization down
            /// through plants, divisions, shops and machines with left joins. A shop is matched
            /// either through a division of the plant or directly by its plant. The caller supplies
            /// the whole WHERE condition through {0}, so it can filter on any of the joined
            /// aliases, for example on MACHINE.MACHINE_ID, and TOP 1 keeps a single organization
            /// even when several joined rows match.
            /// </summary>
            public const string GetOrganization = @"SELECT TOP 1 ORGANIZATION.*
                FROM TORGANIZATIONS(NOLOCK) ORGANIZATION
                LEFT JOIN TPLANTS PLANT(NOLOCK) ON PLANT.ORGANIZATION_ID = ORGANIZATION.ORGANIZATION_ID
                LEFT JOIN TDIVISIONS(NOLOCK) DIVISION ON DIVISION.PLANT_ID = PLANT.PLANT_ID
                LEFT JOIN TSHOPS(NOLOCK) SHOP ON SHOP.DIVISION_ID = DIVISION.DIVISION_ID OR SHOP.PLANT_ID = PLANT.PLANT_ID
                LEFT JOIN TMACHINES(NOLOCK) MACHINE ON MACHINE.SHOP_ID = SHOP.SHOP_ID
                WHERE  {0:G}";

            public const string GetMachines = @"SET NOCOUNT ON
                DECLARE @Division_Child int
                DECLARE @SubDivisionTemp_ID uniqueidentifier

                DECLARE @Organization_ID uniqueidentifier
                DECLARE @Plant_ID uniqueidentifier
                DECLARE @Division_ID uniqueidentifier
                DECLARE @Shop_ID uniqueidentifier
                DECLARE @Machine_ID uniqueidentifier

                DECLARE @tempTable TABLE
                (
                	Organization_ID uniqueidentifier,
	                Plant_ID uniqueidentifier,
                	Division_ID uniqueidentifier,
	                Division_Child int,
	                Shop_ID uniqueidentifier,
                	Machine_ID uniqueidentifier
                )

                INSERT INTO @tempTable(Machine_ID, Shop_ID) SELECT Machine_ID, Shop_ID FROM TMachines(NOLOCK)

                DECLARE MACHINES_CURSOR CURSOR FOR SELECT Machine_ID, Shop_ID FROM @tempTable
                OPEN MACHINES_CURSOR

                FETCH NEXT FROM MACHINES_CURSOR INTO @Machine_ID, @Shop_ID
                WHILE @@FETCH_STATUS = 0
                BEGIN
                	SELECT @Plant_ID = Plant_ID from TShops where Shop_ID = @Shop_ID
	                SELECT @Organization_ID = Organization_ID from TPlants where Plant_ID = @Plant_ID
                	SELECT @Division_ID = Division_ID from TShops where Shop_ID = @Shop_ID

                	SET @Division_Child = 0

                	IF (@Division_ID_Req IS NOT NULL) AND (@Division_ID <> '00000000-0000-0000-0000-000000000000')
	                BEGIN
                			SELECT @SubDivisionTemp_ID = @Division_ID
                			WHILE @SubDivisionTemp_ID <> '00000000-0000-0000-0000-000000000000' AND @SubDivisionTemp_ID <> @Division_ID_Req
                			BEGIN
                				SELECT @SubDivisionTemp_ID = SubDivision_ID from TDivisions(NOLOCK) where Division_ID = @SubDivisionTemp_ID
                			END
                			IF @SubDivisionTemp_ID = @Division_ID_Req SET @Division_Child = 1
                	END

                	UPDATE @tempTable
                		SET Plant_ID = @Plant_ID, Division_ID = @Division_ID, Organization_ID = @Organization_ID, Division_Child = @Division_Child
                	WHERE Machine_ID = @Machine_ID
                	FETCH NEXT FROM MACHINES_CURSOR INTO @Machine_ID, @Shop_ID
                END

                CLOSE MACHINES_CURSOR
                DEALLOCATE MACHINES_CURSOR
                SELECT
                    Organization.Name as Organization_Name, Organization.Code as Organization_Code,
	                Plant.Name as Plant_Name, Plant.Code as Plant_Code,
                    Division.Division_ID as Division_ID,
	                Shop.Name as Shop_Name, Shop.Code as Shop_Code,
                	Machine.Name as Machine_Name, Machine.Number as Machine_Code, Machine.Machine_ID as Machine_ID,
                    Machine_Model_Setting.Picture
                FROM @tempTable t
                INNER JOIN TOrganizations(NOLOCK) Organization ON t.Organization_ID = Organization.Organization_ID
                INNER JOIN TPlants(NOLOCK) Plant ON t.Plant_ID = Plant.Plant_ID
                LEFT JOIN TDivisions(NOLOCK) Division on t.Division_ID = Division.Division_ID
                INNER JOIN TShops(NOLOCK) Shop ON Shop.Shop_ID = t.Shop_ID
                INNER JOIN TMachines(NOLOCK) Machine ON Machine.Machine_ID = t.Machine_ID
                INNER JOIN TMachine_Model_Settings(NOLOCK) Machine_Model_Setting on Machine_Model_Setting.Machine_Model_Setting_ID = Machine.Machine_Model_Setting_ID
                WHERE {0:G}
                ORDER BY Organization.Order_Number, Plant.Order_Number, Shop.Order_Number, Machine.Order_ID
                --DROP TABLE @tempTable
                SET NOCOUNT OFF";

            /// <summary>
            /// The time falls back to GETDATE() when none of the listed machines has an inspection
            /// event.
            /// </summary>
            public const string GetMostRecentTimeOfMachineInspection = @"
                SELECT ISNULL(MAX(MAX_EVENT_TIME_FOR_CONDITIONS), GETDATE()) AS MAX_KNOWN_TIME
                FROM
			            (
			            SELECT     MAX(EVENT_TIME) AS MAX_EVENT_TIME_FOR_CONDITIONS
			            FROM        TMACHINE_EVENTS
			            GROUP BY	TYPE_EVENT_ID, MACHINE_ID
			            HAVING     (TYPE_EVENT_ID = 3) 
				            AND 
			            (MACHINE_ID IN 
								({0}))
			            ) AS PREPARED_DATA";

            public const string GetMachineDivisionPath = @"WITH DIVISIONS (DIVISION_ID, SUBDIVISION_ID, DIVISION_CODE, DIVISION_NAME) AS
                (
                	SELECT [DIV].DIVISION_ID, [DIV].SUBDIVISION_ID, 0, [DIV].NAME FROM TDIVISIONS AS [DIV] WHERE [DIV].DIVISION_ID = @Division_ID
	                UNION ALL
                	SELECT [DIV].DIVISION_ID, [DIV].SUBDIVISION_ID, 0, [DIV].NAME FROM TDIVISIONS AS [DIV]
		                INNER JOIN DIVISIONS ON DIVISIONS.SUBDIVISION_ID = [DIV].DIVISION_ID
                )
                SELECT * FROM DIVISIONS";


            public const string FillMachineInspectionsTempTable = @"
                DECLARE @TYPE_EVENT_ID INT
                SET @TYPE_EVENT_ID = 3

                DECLARE @FILTERED_MACHINE_EVENTS TABLE
                (
	                MACHINE_EVENT_ID UNIQUEIDENTIFIER
                )
                INSERT INTO @FILTERED_MACHINE_EVENTS (MACHINE_EVENT_ID)
                {0}";

            public const string GetLastMachineInspectionEventTime = @"
                DECLARE @LastMachineInspectionEventTime DateTime;
                SET @LastMachineInspectionEventTime =
                (
                    SELECT MAX(ME.Event_Time)
                    FROM TMachine_Events ME
                    WHERE
					    ME.Machine_ID = @Machine_ID AND
					    ME.Type_Event_ID = 3 AND
                        ISNULL(ME.Regime, 0) = 0
                )";

            /// <summary>
            /// Two-step batch. The first insert records, for each vibration point and channel
            /// measured in the filtered events, its newest event time; the final select returns the
            /// measurements at that time and follows TVIBRO_MEAS_TO_TACHO_MEAS_LINKS to the linked
            /// tacho measurement whose parameter has signal type {1} and whose point number is 1.
            /// The value comes out under the vibration point and channel but keyed by the tacho
            /// parameter ID, in the PointParameterIndexes column order, with POINT_NUMBER in the
            /// OrderID slot and a NULL phase name. {0} receives FillMachineInspectionsTempTable.
            /// </summary>
            public const string GetVibroChannelRotationValues = @"SET NOCOUNT ON
                {0}

                DECLARE @CHANNEL_TIMES TABLE
                (
              	    POINT_ID UNIQUEIDENTIFIER,
               	    CHANNEL_SETTING_ID UNIQUEIDENTIFIER,
					EVENT_TIME TIME_TYPE
                )

                INSERT INTO @CHANNEL_TIMES
                (
                    POINT_ID,
                    CHANNEL_SETTING_ID,
                    EVENT_TIME
                )
                SELECT
                    MS.POINT_ID,
                    MS.CHANNEL_SETTING_ID,
                    MAX(ME.EVENT_TIME) AS EVENT_TIME
                FROM TMEASUREMENTS MS
                INNER JOIN TMACHINE_EVENTS ME ON
                    MS.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
                INNER JOIN @FILTERED_MACHINE_EVENTS FME ON
                    MS.MACHINE_EVENT_ID = FME.MACHINE_EVENT_ID
                GROUP BY
                    MS.POINT_ID,
                    MS.CHANNEL_SETTING_ID

                SELECT 
                    ME.EVENT_TIME,
                    ME.MACHINE_EVENT_ID,
                    MS.POINT_ID,
                    MS.CHANNEL_SETTING_ID,
                    MS1.PARAMETER_SETTING_ID,
                    PV.VALUE,
                    PS.VALUE_TYPE_ID,
                    PS.UNIT_TYPE_ID,
                    'fвр' AS NAME,
					PT.POINT_NUMBER,
					NULL AS PHASE_NAME
                FROM @CHANNEL_TIMES CHT
                INNER JOIN TMACHINE_EVENTS ME ON
                    ME.EVENT_TIME = CHT.EVENT_TIME
                INNER JOIN @FILTERED_MACHINE_EVENTS FME ON
                    FME.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
                INNER JOIN TMEASUREMENTS MS ON
                    MS.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID AND
                    MS.POINT_ID = CHT.POINT_ID AND
                    MS.CHANNEL_SETTING_ID = CHT.CHANNEL_SETTING_ID
                INNER JOIN TVIBRO_MEAS_TO_TACHO_MEAS_LINKS VTL ON
                    MS.MEASUREMENT_ID = VTL.VIBRO_MEAS_ID
                INNER JOIN TMEASUREMENTS MS1 ON 
                    VTL.TACHO_MEAS_ID = MS1.MEASUREMENT_ID
                INNER JOIN TPARAMETER_SETTINGS PS ON
                    PS.PARAMETER_SETTING_ID = MS1.PARAMETER_SETTING_ID AND
                    PS.SIGNAL_TYPE_ID = {1}
                INNER JOIN TPOINT PT ON
                    PT.POINT_ID = MS1.POINT_ID AND
                    PT.POINT_NUMBER = 1
				INNER JOIN TPARAM_VALUES PV ON
                    PV.MEASUREMENT_ID = MS1.MEASUREMENT_ID";

            public const string GetRotationPoints = @"SET NOCOUNT ON
                declare @Type_Event_ID int
                set @Type_Event_ID = 3
                
                declare @Event_ID uniqueidentifier
                declare @Measurement_ID uniqueidentifier
                declare @Point_ID uniqueidentifier
                declare @Channel_Setting_ID uniqueidentifier
                declare @Parameter_Setting_ID uniqueidentifier
                declare @Param_ID uniqueidentifier

                DECLARE @temp_Table TABLE
                (
                	Point_ID uniqueidentifier,
                	Point_Setting_ID uniqueidentifier,
                	Channel_Setting_ID uniqueidentifier,
	                Parameter_Setting_ID uniqueidentifier,
                	Machine_Event_ID uniqueidentifier,
	                Measurement_ID uniqueidentifier,
	                Param_Value_ID uniqueidentifier
                )

                insert into @temp_Table(Point_ID, Point_Setting_ID, Channel_Setting_ID, Parameter_Setting_ID)
	                select
		                Point.Point_ID, PS.Point_Setting_ID, CS.Channel_Setting_ID, ParS.Parameter_Setting_ID
	                from
		                TMachines(NOLOCK) Machine
                		inner join TMACHINE_MODEL_SETTINGS(NOLOCK) MMS on MMS.Machine_Model_Setting_ID = Machine.Machine_Model_Setting_ID
		                inner join TPOINT_MM_SETTINGS_LINKS(NOLOCK) PL on PL.Machine_Model_Setting_ID = MMS.Machine_Model_Setting_ID
		                inner join TPOINT(NOLOCK) Point on Point.Point_ID = PL.Point_ID
                		inner join TPOINT_SETTINGS(NOLOCK) PS on PS.Point_Setting_ID = Point.Point_Setting_ID
		                inner join TCHANNEL_SETTINGS(NOLOCK) CS on CS.Point_Setting_ID = Point.Point_Setting_ID
		                inner join TPARENT_CHANNEL_PARAMETER_LINKS(NOLOCK) CPL on CPL.Channel_Setting_ID = CS.Channel_Setting_ID
		                inner join TPARAMETER_SETTINGS(NOLOCK) ParS on ParS.Parameter_Setting_ID = CPL.Parameter_Setting_ID
                	where
		                Machine.Machine_ID = @Machine_ID
                		and ParS.Signal_Type_ID = @Signal_Type_ID

                DECLARE MACHINES_CURSOR CURSOR FOR SELECT Point_ID, Channel_Setting_ID, Parameter_Setting_ID FROM @temp_Table
                OPEN MACHINES_CURSOR

                FETCH NEXT FROM MACHINES_CURSOR INTO @Point_ID, @Channel_Setting_ID, @Parameter_Setting_ID
                WHILE @@FETCH_STATUS = 0
                BEGIN
	                select
		                top 1
		                @Measurement_ID = M.Measurement_ID, @Event_ID = ME.Machine_Event_ID, @Param_ID = PV.Param_Value_ID
	                from
		                TMeasurements(NOLOCK) M
		                inner join TMachine_Events(NOLOCK) ME on M.Machine_Event_ID = ME.Machine_Event_ID and ME.Machine_ID = @Machine_ID
		                inner join TParam_Values(NOLOCK) PV ON M.Measurement_ID = PV.Measurement_ID
                	where
		                M.Channel_Setting_ID = @Channel_Setting_ID and
		                M.Parameter_Setting_ID = @Parameter_Setting_ID and
		                M.Point_ID = @Point_ID and
		                ME.Type_Event_ID = @Type_Event_ID and
                        (ME.REGIME = 0  OR ME.REGIME IS NULL) AND
                		M.Machine_Event_ID in
            			(
                            {0:G}
            			)
	                order by ME.EVENT_TIME desc

                	update @temp_Table
                	set
		                Machine_Event_ID = @Event_ID,
		                Measurement_ID = @Measurement_ID,
		                Param_Value_ID = @Param_ID
	                where
		                Point_ID = @Point_ID and Channel_Setting_ID = @Channel_Setting_ID and Parameter_Setting_ID = @Parameter_Setting_ID

	                SET @Event_ID = null
	                SET @Measurement_ID = null
	                SET @Param_ID = null
                FETCH NEXT FROM MACHINES_CURSOR INTO @Point_ID, @Channel_Setting_ID, @Parameter_Setting_ID
                END

                CLOSE MACHINES_CURSOR
                DEALLOCATE MACHINES_CURSOR

                select
                	Point_Setting.Name as Point_Name,
	                Point.Point_Number,
	                Point_Setting.Suffix,
	                Parameter_Setting.Name as Parameter_Setting_Name,
	                Param_Value.Value,
	                Parameter_Setting.Unit_Type_ID,
                    Machine_Event.Event_Time
                from @temp_Table t
                inner join TPoint(NOLOCK) Point on t.Point_ID = Point.Point_ID
                inner join TPoint_Settings(NOLOCK) Point_Setting on t.Point_Setting_ID = Point_Setting.Point_Setting_ID
                inner join TChannel_Settings(NOLOCK) Channel_Setting on t.Channel_Setting_ID = Channel_Setting.Channel_Setting_ID
                inner join TParameter_Settings(NOLOCK) Parameter_Setting on t.Parameter_Setting_ID = Parameter_Setting.Parameter_Setting_ID
                inner join TDirection_Types(NOLOCK) Direction_Type ON Channel_Setting.Direction_Type_ID = Direction_Type.DIRECTION_TYPE_ID
                left join TMachine_Events(NOLOCK) Machine_Event on t.Machine_Event_ID = Machine_Event.Machine_Event_ID
                left join TParam_Values(NOLOCK) Param_Value on t.Param_Value_ID = Param_Value.Param_Value_ID
                order by Point_Setting.Name";

            /// <summary>
            /// Lists one row per point, channel and parameter setting of the machine's element
            /// models, limited to signal types 1 and 8 and ordered by point number and then channel
            /// number. The same point and channel repeat once per matching parameter, which is why
            /// GetPoints has to merge rows by point and direction. DIRECTION_NAME and
            /// DIRECTION_TYPE_ID come through a left join and can be NULL when the channel has no
            /// matching direction type.
            /// </summary>
            public const string GetPoints = @"
                DECLARE @TYPE_EVENT_ID INT
                SET @TYPE_EVENT_ID = 3

                SELECT
	                PS.NAME AS POINT_NAME,
                	POINT.POINT_NUMBER,
	                POINT.POINT_ID,
                	PS.SUFFIX,
	                EMS.ELEMENT_MODEL_SETTING_ID,
                    EMS.NAME AS ELEMENT_NAME,
	                CS.CHANNEL_SETTING_ID,
                    CS.DIRECTION_TYPE_ID,
                    DIRECTION_TYPE.DIRECTION_TYPE_SYMBOL AS DIRECTION_NAME,
	                PARS.PARAMETER_SETTING_ID,
	                PARS.NAME AS PARAMETER_SETTING_NAME
                FROM
	                TMACHINES(NOLOCK) MACHINE
	                INNER JOIN TMACHINE_MODEL_SETTINGS(NOLOCK) MMS ON MMS.MACHINE_MODEL_SETTING_ID = MACHINE.MACHINE_MODEL_SETTING_ID
	                INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS(NOLOCK) EMS ON EMS.MACHINE_MODEL_SETTING_ID = MMS.MACHINE_MODEL_SETTING_ID
	                INNER JOIN TPOINT_ELEMENT_MM_LINKS(NOLOCK) PE ON PE.ELEMENT_MODEL_IN_MM_SETTING_ID = EMS.ELEMENT_MODEL_IN_MM_SETTING_ID
	                INNER JOIN TPOINT(NOLOCK) POINT ON POINT.POINT_ID = PE.POINT_ID
	                INNER JOIN TPOINT_SETTINGS(NOLOCK) PS ON PS.POINT_SETTING_ID = POINT.POINT_SETTING_ID
	                INNER JOIN TCHANNEL_SETTINGS(NOLOCK) CS ON CS.POINT_SETTING_ID = POINT.POINT_SETTING_ID
	                INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
	                INNER JOIN TPARAMETER_SETTINGS(NOLOCK) PARS ON PARS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID AND PARS.SIGNAL_TYPE_ID IN (1, 8)
                    LEFT JOIN TDIRECTION_TYPES(NOLOCK) DIRECTION_TYPE ON DIRECTION_TYPE.DIRECTION_TYPE_ID = CS.DIRECTION_TYPE_ID
                WHERE MACHINE.MACHINE_ID = @MACHINE_ID
                ORDER BY POINT.POINT_NUMBER, CS.CHANNEL_NUMBER";

            public const string GetDataForPrognosis = @"
                SELECT
	                ISNULL(MEASUREMENT.POINT_ID, '00000000-0000-0000-0000-000000000000') AS POINT_ID,
                    ISNULL(MEASUREMENT.CHANNEL_SETTING_ID, '00000000-0000-0000-0000-000000000000') AS CHANNEL_SETTING_ID,
                    MEASUREMENT.PARAMETER_SETTING_ID,
                    MACHINE_EVENT.EVENT_TIME, PARAM_VALUE.VALUE
                FROM TMACHINE_EVENTS(NOLOCK) MACHINE_EVENT
                INNER JOIN TMEASUREMENTS(NOLOCK) MEASUREMENT ON MEASUREMENT.MACHINE_EVENT_ID = MACHINE_EVENT.MACHINE_EVENT_ID
                INNER JOIN TPARAM_VALUES(NOLOCK) PARAM_VALUE ON PARAM_VALUE.MEASUREMENT_ID = MEASUREMENT.MEASUREMENT_ID
                WHERE
	                MACHINE_EVENT.MACHINE_ID = @MACHINEID AND
	                MACHINE_EVENT.TYPE_EVENT_ID = 3 AND
                    (MACHINE_EVENT.REGIME = 0  OR MACHINE_EVENT.REGIME IS NULL) AND
	                MACHINE_EVENT.EVENT_TIME BETWEEN @TIMEFROM AND @TIMETO
                ORDER BY
                    MEASUREMENT.POINT_ID,
                    MEASUREMENT.CHANNEL_SETTING_ID,
                    MEASUREMENT.PARAMETER_SETTING_ID,
                    MACHINE_EVENT.EVENT_TIME DESC";

            /// <summary>
            /// Gathers parameters by two routes, one that sees formulas and one that always sees
            /// point parameters. It removes duplicates and numbers them in steps of 10. Each phase
            /// then takes its parent's number + 1, so it sorts directly after the parent.
            /// </summary>
            public const string GetPointParameters = @"

    -- Объявляем переменную-таблицу
    DECLARE @PARAM_TABLE AS TABLE
	    (
	    Point_ID UNIQUEIDENTIFIER,
	    Channel_Setting_ID UNIQUEIDENTIFIER,
	    Parameter_Setting_ID UNIQUEIDENTIFIER,
	    Parent_Parameter_Setting_ID UNIQUEIDENTIFIER,
	    Value_Type_ID int,
	    Unit_Type_ID int,
	    Name Nvarchar(128),
	    Order_ID int,
	    Corrected_Order_ID int
	    );
	
	-- Заполняем ВСЕ родительские параметры, лежащие в таблице TPARAMS_IN_EM_LINKS
	INSERT INTO @PARAM_TABLE
				
SELECT
		UNIQUE_RECORDS_TABLE.Point_ID,
        UNIQUE_RECORDS_TABLE.Channel_Setting_ID,
        UNIQUE_RECORDS_TABLE.Parameter_Setting_ID, 
        Null AS Parent_Parameter_Setting_ID,
		UNIQUE_RECORDS_TABLE.Value_Type_ID,
    	UNIQUE_RECORDS_TABLE.Unit_Type_ID,
        UNIQUE_RECORDS_TABLE.Name,
	    UNIQUE_RECORDS_TABLE.Order_ID,
	    (Row_Number() OVER(ORDER BY UNIQUE_RECORDS_TABLE.Order_ID)) * 10
FROM
	(
	--Объединенный запрос с уникальными записями
	SELECT DISTINCT
				UNION_RECORDS_TABLE.Point_ID,
                UNION_RECORDS_TABLE.Channel_Setting_ID,
                UNION_RECORDS_TABLE.Parameter_Setting_ID, 
                --Null AS Parent_Parameter_Setting_ID,
				UNION_RECORDS_TABLE.Value_Type_ID,
            	UNION_RECORDS_TABLE.Unit_Type_ID,
                UNION_RECORDS_TABLE.Name,
			    UNION_RECORDS_TABLE.Order_ID
	FROM
			(
			--Данный запрос собирает записи параметров, включая параметры-формулы
			--В него могут не попасть записи в случае конфигурирования с размножением точек
			SELECT
					ParamsData.Point_ID,
					ParamsData.Channel_Setting_ID,
					ParamsData.Parameter_Setting_ID, 
					--Null AS Parent_Parameter_Setting_ID, 
					ParamsData.Value_Type_ID,
        			ParamsData.Unit_Type_ID,
					ParamsData.Name,
					ParamsData.Order_ID
			FROM
					(
					SELECT DISTINCT
							TPoint.Point_ID,
							TChannel_Settings.Channel_Setting_ID,
							TParameter_Settings.Parameter_Setting_ID, 
							TParameter_Settings.Value_Type_ID,
            				TParameter_Settings.Unit_Type_ID,
							TParameter_Settings.Name,
							TParameter_Settings.Order_ID

					FROM	TMachines
						INNER JOIN TElement_Model_In_MM_Settings ON
							TElement_Model_In_MM_Settings.Machine_Model_Setting_ID = TMachines.Machine_Model_Setting_ID AND
							TMachines.Machine_ID = @Machine_ID
						INNER JOIN TPoint_Element_MM_Links ON
							TPoint_Element_MM_Links.Element_Model_In_MM_Setting_ID = TElement_Model_In_MM_Settings.Element_Model_In_MM_Setting_ID
						INNER JOIN TPoint ON 
							TPoint.Point_ID = TPoint_Element_MM_Links.Point_ID
						INNER JOIN TChannel_Settings ON
							TChannel_Settings.Point_Setting_ID = TPoint.Point_Setting_ID
						INNER JOIN TParent_Channel_Parameter_Links ON
							TParent_Channel_Parameter_Links.Channel_Setting_ID = TChannel_Settings.Channel_Setting_ID
						INNER JOIN TParameter_Settings ON
							TParameter_Settings.Parameter_Setting_ID = TParent_Channel_Parameter_Links.Parameter_Setting_ID AND
							TParameter_Settings.Value_Type_ID IN (1, 2, 3, 4, /*5 - ИСКЛЮЧАЯ ФАЗЫ*/ 12, 14, 15, 16, 17, 18, 19, 20)
					) AS ParamsData
			
			UNION ALL
			
			--Данный запрос гарантированно собирает параметры под точками,
			--но не видит параметры-формулы
			SELECT
					TPOINT.POINT_ID, 
					TCHANNEL_SETTINGS.CHANNEL_SETTING_ID, 
					TPARAMETER_SETTINGS.PARAMETER_SETTING_ID,                       
					--NULL AS Parent_Parameter_Setting_ID, 
					TPARAMETER_SETTINGS.VALUE_TYPE_ID, 
					TPARAMETER_SETTINGS.UNIT_TYPE_ID, 
					TPARAMETER_SETTINGS.NAME, 
					TPARAMETER_SETTINGS.ORDER_ID

			FROM	TMACHINES 
				INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS ON 
					TELEMENT_MODEL_IN_MM_SETTINGS.MACHINE_MODEL_SETTING_ID = TMACHINES.MACHINE_MODEL_SETTING_ID AND 
					  TMACHINES.MACHINE_ID = @Machine_ID
				INNER JOIN TPOINT_ELEMENT_MM_LINKS ON 
					TPOINT_ELEMENT_MM_LINKS.ELEMENT_MODEL_IN_MM_SETTING_ID = TELEMENT_MODEL_IN_MM_SETTINGS.ELEMENT_MODEL_IN_MM_SETTING_ID 
				INNER JOIN TPOINT ON 
					TPOINT.POINT_ID = TPOINT_ELEMENT_MM_LINKS.POINT_ID 
				INNER JOIN TPOINT_SETTINGS ON 
					TPOINT.POINT_SETTING_ID = TPOINT_SETTINGS.POINT_SETTING_ID 
				INNER JOIN TCHANNEL_SETTINGS ON 
					TPOINT_SETTINGS.POINT_SETTING_ID = TCHANNEL_SETTINGS.POINT_SETTING_ID 
				INNER JOIN TCHANNEL_PARAMETER_LINKS ON 
					TCHANNEL_SETTINGS.CHANNEL_SETTING_ID = TCHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_ID 
				INNER JOIN TPARAMS_IN_EM_LINKS ON 
					TCHANNEL_PARAMETER_LINKS.PARAMETER_SETTING_ID = TPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_ID 
				INNER JOIN TPARAMETER_SETTINGS ON 
					TPARAMS_IN_EM_LINKS.DST_PARAMETER_SETTING_ID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID AND
					TParameter_Settings.Value_Type_ID IN (1, 2, 3, 4, /*5 - ИСКЛЮЧАЯ ФАЗЫ*/ 12, 14, 15, 16, 17, 18, 19, 20)	
							
			) AS UNION_RECORDS_TABLE
			
	) AS UNIQUE_RECORDS_TABLE
					
                -- Добавляем фазы
				INSERT INTO @PARAM_TABLE
				
				SELECT 
					PRIMARY_TABLE.Point_ID,
					PRIMARY_TABLE.Channel_Setting_ID,
					TParameter_Settings.Parameter_Setting_ID, 
					TPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_ID,
					TParameter_Settings.Value_Type_ID,
            		TParameter_Settings.Unit_Type_ID,
					TParameter_Settings.Name + ' ' + PRIMARY_TABLE.Name,
					PRIMARY_TABLE.Order_ID,
					PRIMARY_TABLE.Corrected_Order_ID + 1
			    
			    FROM @PARAM_TABLE AS PRIMARY_TABLE 
					INNER JOIN TPARAMS_IN_EM_LINKS ON
						PRIMARY_TABLE.Parameter_Setting_ID = TPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_ID
					INNER JOIN TPARAMETER_SETTINGS ON 
						TPARAMS_IN_EM_LINKS.DST_PARAMETER_SETTING_ID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID 
					INNER JOIN TPHASE_SETTINGS ON 
						TPARAMETER_SETTINGS.PARAMETER_SETTING_ID = TPHASE_SETTINGS.PARAMETER_SETTING_ID
					
					-- Проверка
					--SELECT * FROM @PARAM_TABLE
					--ORDER BY Corrected_Order_ID
							
					-- Собственно формируем запрос на получение данных обследований
					SELECT
						ME.Event_Time,
						ME.Machine_Event_ID,
						PRIMARY_TABLE.Point_ID,
						PRIMARY_TABLE.Channel_Setting_ID,
						PRIMARY_TABLE.Parameter_Setting_ID, 
						TParam_Values.Value,
						PRIMARY_TABLE.Value_Type_ID,
            			PRIMARY_TABLE.Unit_Type_ID,
						PRIMARY_TABLE.Name,
						PRIMARY_TABLE.Order_ID,
						PRIMARY_TABLE.Name AS Name2 /*Для поддержания версии*/
						
					FROM @PARAM_TABLE AS PRIMARY_TABLE
						
	                LEFT JOIN
						(
							TMeasurements 
							INNER JOIN TMachine_Events ME ON
								TMeasurements.Machine_Event_ID = ME.Machine_Event_ID AND
								ME.Machine_ID = @Machine_ID AND
								ME.TYPE_EVENT_ID = 3 AND
								ISNULL(ME.Regime, 0) = 0
		                
							-- условие выбора времени TMachine_Events.Event_Time
							{0}
		                
							INNER JOIN TParam_Values ON
								TParam_Values.Measurement_ID = TMeasurements.Measurement_ID
						)
						ON
						TMeasurements.Point_ID = PRIMARY_TABLE.Point_ID AND
						TMeasurements.Channel_Setting_ID = PRIMARY_TABLE.Channel_Setting_ID AND
						TMeasurements.Parameter_Setting_ID = PRIMARY_TABLE.Parameter_Setting_ID
						
						ORDER BY 
							PRIMARY_TABLE.Corrected_Order_ID";

            /// <summary>
            /// Returns, for each point, channel and parameter of the machine, the value at the
            /// newest type 3 event with Regime 0 or NULL that also passes the {0} fragment; the
            /// inner query finds that time per key and the outer join picks the measurement taken
            /// at it. {0} is Base2, Date2 or Prev2ForParameters, and each narrows which events the
            /// inner query considers. The value-type list here includes 5, which the first-level
            /// list in GetPointParameters leaves out.
            /// </summary>
            public const string GetPointParametersIncrement = @"
                SELECT
                    ME.Event_Time,
	                PV.Value,
                    M.Parameter_Setting_ID, 
                    M.Channel_Setting_ID,
                    M.Point_ID

				FROM TMeasurements M
                INNER JOIN TMachine_Events ME ON
                    M.Machine_Event_ID = ME.Machine_Event_ID AND
                    ME.Machine_ID = @Machine_ID AND
				    ME.Type_Event_ID = 3 AND
                    ISNULL(ME.Regime, 0) = 0
                
                INNER JOIN
                (
                    SELECT
                        TMeasurements.Point_ID,
                        TMeasurements.Channel_Setting_ID,
                        TMeasurements.Parameter_Setting_ID,
                        MAX(ME.Event_Time) AS Event_Time

                    FROM TMeasurements /*M*/
				    INNER JOIN TMachine_Events ME ON
				        ME.Machine_ID = @Machine_ID AND
					    TMeasurements.Machine_Event_ID = ME.Machine_Event_ID AND
					    ME.Type_Event_ID = 3 AND
                        ISNULL(ME.Regime, 0) = 0
                        
                        -- условие выбора времени ME.Event_Time
                        {0}

                    GROUP BY 
                        TMeasurements.Point_ID, 
                        TMeasurements.Channel_Setting_ID,
                        TMeasurements.Parameter_Setting_ID
                    ) AS Params2 ON
                        M.Point_ID = Params2.Point_ID AND
	                    M.Channel_Setting_ID = Params2.Channel_Setting_ID AND
	                    M.Parameter_Setting_ID = Params2.Parameter_Setting_ID AND
	                    ME.Event_Time = Params2.Event_Time
                

                INNER JOIN TParameter_Settings PS ON
                    PS.Parameter_Setting_ID = M.Parameter_Setting_ID AND
                    PS.Value_Type_ID IN (1, 2, 3, 4, 5, 12, 14, 15, 16, 17, 18, 19, 20)

                INNER JOIN TParam_Values PV ON
                    PV.Measurement_ID = M.Measurement_ID";

            /// <summary>
            /// Lists every parameter with signal type 6 on the points linked to the machine's
            /// model, left-joined to its measurement under the {0} time filter, so parameters
            /// without a matching measurement come back with NULL value, event and time. The select
            /// order must match RegimeParameterIndexes, and the Name column is the point setting's
            /// name, not the parameter's. Rows are ordered by point number only, though
            /// GetRegimeParameters regroups them by dictionary afterwards.
            /// </summary>
            public const string GetRegimeParameters = @"
                SELECT
                    ME.Event_Time,
                    ME.Machine_Event_ID,
                  	Mach.Machine_Model_Setting_ID,
                   	P.Point_Number,
                    P.Point_ID,
                    CS.Channel_Setting_ID,
                    PS.Parameter_Setting_ID, 
	                PV.Value,
	            	PS.Unit_Type_ID,
				    PS.Order_ID,
                    PtS.Name

				FROM TMachines Mach
		   		INNER JOIN TPoint_MM_Settings_Links PMMSL ON
 					Mach.Machine_ID = @Machine_ID AND
                    PMMSL.Machine_Model_Setting_ID =
                        Mach.Machine_Model_Setting_ID
                INNER JOIN TPoint P ON
                    P.Point_ID = PMMSL.Point_ID
                INNER JOIN TPoint_Settings PtS ON
                    PtS.Point_Setting_ID = P.Point_Setting_ID
                INNER JOIN TChannel_Settings CS ON
                    CS.Point_Setting_ID = P.Point_Setting_ID
                INNER JOIN TParent_Channel_Parameter_Links CPL ON
                    CPL.Channel_Setting_ID = CS.Channel_Setting_ID
                INNER JOIN TParameter_Settings PS ON
                    PS.Parameter_Setting_ID = CPL.Parameter_Setting_ID AND
                    PS.Signal_Type_ID  = 6

				LEFT JOIN
				(
					TMeasurements /*M*/
					INNER JOIN TMACHINE_EVENTS ME ON
						ME.MACHINE_ID = @Machine_ID AND
						TMeasurements.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID AND
						ME.TYPE_EVENT_ID = 3 AND
                        ISNULL(ME.REGIME, 0) = 0

                    -- условие выбора времени ME.Event_Time
                    {0}

					INNER JOIN TPARAM_VALUES PV ON
						PV.MEASUREMENT_ID = TMeasurements.MEASUREMENT_ID
				)
				ON
				    TMeasurements.Point_ID = P.Point_ID AND
					TMeasurements.Channel_Setting_ID = CS.Channel_Setting_ID AND
					TMeasurements.Parameter_Setting_ID = PS.Parameter_Setting_ID

                ORDER BY P.Point_Number ASC";

            /// <summary>
            /// Same shape as GetPointParametersIncrement but limited to parameters with signal type
            /// 6, so its rows share the ParameterIncrementIndexes order and
            /// FindIncrementRowParameter can read them unchanged.
            /// </summary>
            public const string GetRegimeParametersIncrement = @"
                SELECT
                    ME.Event_Time,
	                PV.Value,
                    M.Parameter_Setting_ID, 
                    M.Channel_Setting_ID,
                    M.Point_ID

				FROM TMeasurements M
                INNER JOIN TMachine_Events ME ON
                    M.Machine_Event_ID = ME.Machine_Event_ID AND
                    ME.Machine_ID = @Machine_ID AND
				    ME.Type_Event_ID = 3 AND
                    ISNULL(ME.Regime, 0) = 0
                
                INNER JOIN
                (
                    SELECT
                        TMeasurements.Point_ID,
                        TMeasurements.Channel_Setting_ID,
                        TMeasurements.Parameter_Setting_ID,
                        MAX(ME.Event_Time) AS Event_Time

                    FROM TMeasurements /*M*/
				    INNER JOIN TMachine_Events ME ON
				        ME.Machine_ID = @Machine_ID AND
					    TMeasurements.Machine_Event_ID = ME.Machine_Event_ID AND
					    ME.Type_Event_ID = 3 AND
                        ISNULL(ME.Regime, 0) = 0
                        
                        -- условие выбора времени ME.Event_Time
                        {0}

                    GROUP BY 
                        TMeasurements.Point_ID, 
                        TMeasurements.Channel_Setting_ID,
                        TMeasurements.Parameter_Setting_ID
                    ) AS Params2 ON
                        M.Point_ID = Params2.Point_ID AND
	                    M.Channel_Setting_ID = Params2.Channel_Setting_ID AND
	                    M.Parameter_Setting_ID = Params2.Parameter_Setting_ID AND
	                    ME.Event_Time = Params2.Event_Time
                

                INNER JOIN TParameter_Settings PS ON
                    PS.Parameter_Setting_ID = M.Parameter_Setting_ID AND
                    PS.Signal_Type_ID  = 6

                INNER JOIN TParam_Values PV ON
                    PV.Measurement_ID = M.Measurement_ID";

            /// <summary>
            /// Lists parameters with value type 12 linked directly to the machine's model through
            /// TParameter_MM_SETTINGS_Links, left-joined to measurements that have neither point
            /// nor channel under the {0} time filter. Its columns follow MonitoringFormulasIndexes.
            /// A formula with no matching measurement still appears, with NULL value, event and
            /// time.
            /// </summary>
            public const string GetMonitoringFormulas = @"
                SELECT
                    ME.Event_Time,
                    ME.Machine_Event_ID,
                  	Mach.Machine_Model_Setting_ID,
                    PS.Parameter_Setting_ID, 
	                PV.Value,
	            	PS.Unit_Type_ID,
                    PS.Name,
				    PS.Order_ID

				FROM TMachines Mach
                INNER JOIN TParameter_MM_SETTINGS_Links PMMSL ON
					PMMSL.Machine_Model_Setting_ID = Mach.Machine_Model_Setting_ID AND
 					Mach.Machine_ID = @Machine_ID
              	INNER JOIN TParameter_Settings PS ON
					PS.Parameter_Setting_ID = PMMSL.Parameter_Setting_ID AND
					PS.Value_Type_ID = 12

				LEFT JOIN
				(
					TMeasurements /*M*/
					INNER JOIN TMACHINE_EVENTS ME ON
						ME.MACHINE_ID = @Machine_ID AND
						TMeasurements.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID AND
                    	TMeasurements.Point_ID IS NULL AND
                   		TMeasurements.Channel_Setting_ID IS NULL AND
						ME.TYPE_EVENT_ID = 3 AND
                        ISNULL(ME.REGIME, 0) = 0

                    -- условие выбора времени ME.Event_Time
                    {0}

					INNER JOIN TPARAM_VALUES PV ON
						PV.MEASUREMENT_ID = TMeasurements.MEASUREMENT_ID
				)
				ON
                    TMeasurements.Parameter_Setting_ID = PS.Parameter_Setting_ID";

            /// <summary>
            /// Returns only event time, value and parameter ID, the first three ordinals of
            /// ParameterIncrementIndexes, for formula measurements without point or channel.
            /// Because the point and channel ordinals do not exist in this result,
            /// GetMonitoringFormulas looks its rows up by parameter ID alone rather than through
            /// FindIncrementRowParameter. {0} is Base2, Date2 or Prev2ForMonitoringFormulas.
            /// </summary>
            public const string GetMonitoringFormulasIncrement = @"
                SELECT
                    ME.Event_Time,
	                PV.Value,
                    M.Parameter_Setting_ID

				FROM TMeasurements M
                INNER JOIN TMachine_Events ME ON
                    M.Machine_Event_ID = ME.Machine_Event_ID AND
                    ME.Machine_ID = @Machine_ID AND
                    M.Point_ID IS NULL AND
                   	M.Channel_Setting_ID IS NULL AND
                    ME.Type_Event_ID = 3 AND
                    ISNULL(ME.Regime, 0) = 0
                
                INNER JOIN
                (
                    SELECT
                        TMeasurements.Parameter_Setting_ID,
                        MAX(ME.Event_Time) AS Event_Time

                    FROM TMeasurements /*M*/
				    INNER JOIN TMachine_Events ME ON
				        ME.Machine_ID = @Machine_ID AND
					    TMeasurements.Machine_Event_ID = ME.Machine_Event_ID AND
                        TMeasurements.Point_ID IS NULL AND
                   	    TMeasurements.Channel_Setting_ID IS NULL AND
					    ME.Type_Event_ID = 3 AND
                        ISNULL(ME.Regime, 0) = 0
                        
                        -- условие выбора времени ME.Event_Time
                        {0}

                    GROUP BY TMeasurements.Parameter_Setting_ID
                    ) AS Params2 ON
	                    M.Parameter_Setting_ID = Params2.Parameter_Setting_ID AND
	                    ME.Event_Time = Params2.Event_Time

                INNER JOIN TParameter_Settings PS ON
                    PS.Parameter_Setting_ID = M.Parameter_Setting_ID AND
                    PS.Value_Type_ID = 12

                INNER JOIN TParam_Values PV ON
                    PV.Measurement_ID = M.Measurement_ID";

            public const string GetRegionsForElement = @"select
                Region_Setting.*,
                Parent_Parameter_Setting.Value_Type_ID Parent_Value_Type,
                Param_Region_Values.Alarm_ID
                from 
                	tparams_in_em_links(NOLOCK) Params_in_em_links
                	inner join TParameter_Settings(NOLOCK) Parent_Parameter_Setting on Parent_Parameter_Setting.Parameter_Setting_ID = @ParentParameterID 
	                inner join TParameter_Settings(NOLOCK) Parameter_Setting on Parameter_Setting.Parameter_Setting_ID = Params_in_em_links.DST_PARAMETER_SETTING_ID
	                inner join TRegion_Settings(NOLOCK) Region_Setting on Region_Setting.Parameter_Setting_ID = Parameter_Setting.Parameter_Setting_ID
                	left join TMeasurements(NOLOCK) Measurement on Measurement.Parameter_Setting_ID = Parameter_Setting.Parameter_Setting_ID and 
                        Measurement.Channel_Setting_ID = @Channel_Setting_ID and Measurement.Machine_Event_ID = @Machine_Event_ID and Measurement.Point_ID = @Point_ID
                    left join TParam_Region_Values(NOLOCK) Param_Region_Values on Param_Region_Values.Measurement_ID = Measurement.Measurement_ID
                where
                	Params_in_em_links.SRC_PARAMETER_SETTING_ID = @ParentParameterID  and
	                Params_in_em_links.Element_Model_Setting_ID = @ParentModelID and
	                Parameter_Setting.Value_Type_ID = 11
                Order by Region_Setting.Param_Region_Type_ID";

            public const string GetRegionsForMachine = @"
                select
	                Region_Setting.*,
	                Parent_Parameter_Setting.Value_Type_ID Parent_Value_Type,
	                Param_Region_Values.Alarm_ID
                from 
	                tparams_in_mm_links Params_in_mm_links
	                inner join TParameter_Settings(NOLOCK) Parent_Parameter_Setting on Parent_Parameter_Setting.Parameter_Setting_ID = @ParentParameterID 
	                inner join TParameter_Settings(NOLOCK) Parameter_Setting on Parameter_Setting.Parameter_Setting_ID = Params_in_mm_links.DST_PARAMETER_SETTING_ID
	                inner join TRegion_Settings(NOLOCK) Region_Setting on Region_Setting.Parameter_Setting_ID = Parameter_Setting.Parameter_Setting_ID
	                left join TMeasurements(NOLOCK) Measurement on
		                Measurement.Machine_Event_ID = @Machine_Event_ID and
		                isnull(Measurement.Point_ID, '00000000-0000-0000-0000-000000000000') = @Point_ID and
                        isnull(Measurement.Channel_Setting_ID, '00000000-0000-0000-0000-000000000000') = @Channel_Setting_ID and
		                Measurement.Parameter_Setting_ID = Parameter_Setting.Parameter_Setting_ID
   	                left join TParam_Region_Values(NOLOCK) Param_Region_Values on Param_Region_Values.Measurement_ID = Measurement.Measurement_ID
                where
	                Params_in_mm_links.SRC_PARAMETER_SETTING_ID = @ParentParameterID  and
	                Params_in_mm_links.Machine_Model_Setting_ID = @ParentModelID and
	                Parameter_Setting.Value_Type_ID = 11
                Order by Region_Setting.Param_Region_Type_ID";
        }

        /// <summary>
        /// Increment fragments for the older time-interval templates. The "2" variants are joined
        /// into the increment queries.
        /// </summary>
        private struct m_IncrementValueTemplates
        {
            /// <summary>
            /// Empty fragment for IncrementType None; MakeTimeIntervalSQLFilter puts it in {1}.
            /// </summary>
            public const string None = "";
            public const string Prev = @"
                    	select
                    		top 1
                    		@PrevValue = Param_Value.Value,
                            @PrevDate = Machine_Event.Event_Time
                    	from
                    		TMeasurements(NOLOCK) Measurement
                    		inner join TMachine_Events(NOLOCK) Machine_Event on 
                                            Measurement.Machine_Event_ID = Machine_Event.Machine_Event_ID 
                                        and Machine_Event.Machine_ID = @Machine_ID
                                        and Machine_Event.Type_Event_ID = @Type_Event_ID 
                                        and Machine_Event.Event_Time < @CurrentDate 
                    		inner join TParam_Values(NOLOCK) Param_Value ON Measurement.Measurement_ID = Param_Value.Measurement_ID
                    	where
                    		Measurement.Channel_Setting_ID = @Channel_Setting_ID and
                    		Measurement.Parameter_Setting_ID = @Parameter_Setting_ID and
                    		Measurement.Point_ID = @Point_ID and
                           (Machine_Event.REGIME = 0  OR Machine_Event.REGIME IS NULL)
                    	order by Machine_Event.Event_Time desc";
            /// <summary>
            /// Like Prev, but limited to events with Is_Basic &gt; 0 and with no time bound, so the
            /// newest basic event can be the current event itself.
            /// </summary>
            public const string Base = @"
                    	select
                    		top 1
                    		@PrevValue = Param_Value.Value,
                            @PrevDate = Machine_Event.Event_Time
                    	from
                    		TMeasurements(NOLOCK) Measurement
                    		inner join TMachine_Events(NOLOCK) Machine_Event on 
                                                                    Measurement.Machine_Event_ID = Machine_Event.Machine_Event_ID 
                                                                and Machine_Event.Machine_ID = @Machine_ID
                                                                and Machine_Event.Is_Basic > 0
                                                                and Machine_Event.Type_Event_ID = @Type_Event_ID
                    		inner join TParam_Values(NOLOCK) Param_Value ON Measurement.Measurement_ID = Param_Value.Measurement_ID
                    	where
                    		Measurement.Channel_Setting_ID = @Channel_Setting_ID and
                    		Measurement.Parameter_Setting_ID = @Parameter_Setting_ID and
                    		Measurement.Point_ID = @Point_ID and
                           (Machine_Event.REGIME = 0  OR Machine_Event.REGIME IS NULL) 
                    	order by Machine_Event.Event_Time desc";
            public const string Date = @"
                    	select
                    		top 1
                    		@PrevValue = Param_Value.Value,
                            @PrevDate = Machine_Event.Event_Time
                    	from
                    		TMeasurements(NOLOCK) Measurement
                    		inner join TMachine_Events(NOLOCK) Machine_Event on 
                                            Measurement.Machine_Event_ID = Machine_Event.Machine_Event_ID 
                                        and Machine_Event.Machine_ID = @Machine_ID
                                        and Machine_Event.Type_Event_ID = @Type_Event_ID 
                                        and Machine_Event.Event_Time <= @IncrementDate 
                    		inner join TParam_Values(NOLOCK) Param_Value ON Measurement.Measurement_ID = Param_Value.Measurement_ID
                    	where
                    		Measurement.Channel_Setting_ID = @Channel_Setting_ID and
                    		Measurement.Parameter_Setting_ID = @Parameter_Setting_ID and
                    		Measurement.Point_ID = @Point_ID and
                           (Machine_Event.REGIME = 0  OR Machine_Event.REGIME IS NULL)
                    	order by Machine_Event.Event_Time desc";
            /// <summary>
            /// Joined into the inner query of an increment template, it keeps only events earlier
            /// than the newest event of the same point, channel and parameter, so the inner MAX
            /// picks the second-newest time. For example, with events at times t1 &lt; t2 &lt; t3
            /// for one key, Params holds t3, the filter keeps t1 and t2, and the increment row
            /// takes the value at t2. A key with a single event gets no increment row at all.
            /// </summary>
            public const string Prev2ForParameters = @"
                INNER JOIN
                (
                    SELECT
                        M.Point_ID,
                        M.Channel_Setting_ID,
                        M.Parameter_Setting_ID,
                        MAX(ME.Event_Time) AS Event_Time

                    FROM TMeasurements M
				    INNER JOIN TMachine_Events ME ON
					    ME.Machine_ID = @Machine_ID AND
					    M.Machine_Event_ID = ME.Machine_Event_ID AND
					    ME.Type_Event_ID = 3 AND
                        ISNULL(ME.Regime, 0) = 0

                    GROUP BY M.Point_ID, M.Channel_Setting_ID,
                        M.Parameter_Setting_ID
                ) as Params on
	            TMeasurements.Point_ID = Params.Point_ID AND
	            TMeasurements.Channel_Setting_ID = Params.Channel_Setting_ID AND
	            TMeasurements.Parameter_Setting_ID = Params.Parameter_Setting_ID AND
	            ME.Event_Time < Params.Event_Time";
            /// <summary>
            /// Same idea as Prev2ForParameters for measurements without point or channel, grouped
            /// by parameter alone to match GetMonitoringFormulasIncrement.
            /// </summary>
            public const string Prev2ForMonitoringFormulas = @"
                INNER JOIN
                (
                    SELECT
                        M.Parameter_Setting_ID,
                        MAX(ME.Event_Time) AS Event_Time

                    FROM TMeasurements M
				    INNER JOIN TMachine_Events ME ON
					    ME.Machine_ID = @Machine_ID AND
					    M.Machine_Event_ID = ME.Machine_Event_ID AND
                        M.Point_ID IS NULL AND
                   	    M.Channel_Setting_ID IS NULL AND
					    ME.Type_Event_ID = 3 AND
                        ISNULL(ME.Regime, 0) = 0

                    GROUP BY M.Parameter_Setting_ID
                ) as Params on
	            TMeasurements.Parameter_Setting_ID = Params.Parameter_Setting_ID AND
	            ME.Event_Time < Params.Event_Time";
            /// <summary>
            /// Extends the ON clause of the increment template's inner join, so the previous value
            /// is the newest one from a basic event. When that basic event is the one the current
            /// value came from, the increment comes out as 0.
            /// </summary>
            public const string Base2 = "AND ME.Is_Basic > 0";
            public const string Date2 = "AND ME.Event_Time <= @Event_Time";
        }

        private struct m_MeasurementTimeTemplates
        {
            /// <summary>
            /// TOP 1 with a descending time order yields just the newest qualifying event, which is
            /// what the MostRecent time interval selects.
            /// </summary>
            public const string LastMachineInspection = @"
                SELECT TOP 1 MACHINE_EVENT_ID
                FROM TMACHINE_EVENTS
                WHERE
                    TMACHINE_EVENTS.TYPE_EVENT_ID = @TYPE_EVENT_ID AND 
                    ISNULL(TMACHINE_EVENTS.REGIME, 0) = 0 AND
                    TMACHINE_EVENTS.MACHINE_ID = @MACHINE_ID
                    ORDER BY EVENT_TIME DESC";
            public const string LastMachineDataInInterval = @"
                SELECT MACHINE_EVENT_ID
                FROM TMACHINE_EVENTS
                WHERE
                    TMACHINE_EVENTS.TYPE_EVENT_ID = @TYPE_EVENT_ID AND 
                    ISNULL(TMACHINE_EVENTS.REGIME, 0) = 0 AND
                    TMACHINE_EVENTS.MACHINE_ID = @MACHINE_ID AND
                    EVENT_TIME BETWEEN @EVENT_FROM AND @EVENT_TO";
            /// <summary>
            /// Every qualifying event of the machine, with no time bound; picking the newest one
            /// per combination is left to the enclosing query.
            /// </summary>
            public const string LastMachineData = @"
                SELECT MACHINE_EVENT_ID
                FROM TMACHINE_EVENTS
                WHERE
                    TMACHINE_EVENTS.TYPE_EVENT_ID = @TYPE_EVENT_ID AND
                    ISNULL(TMACHINE_EVENTS.REGIME, 0) = 0 AND
                    TMACHINE_EVENTS.MACHINE_ID = @MACHINE_ID";

            /// <summary>
            /// Exact match on one time: only measurements taken in the machine's single newest
            /// inspection get a value, and a channel not measured in that inspection has none.
            /// </summary>
            public const string LastMachineInspection2 = "AND ME.Event_Time = @LastMachineInspectionEventTime";
            /// <summary>
            /// Per formula parameter, keeps only the measurement at that parameter's own newest
            /// event, so two formulas can show values from different inspections.
            /// </summary>
            public const string LastMachineData2ForMonitoringFormulas = @"
                INNER JOIN
                (
                    SELECT
                        M.Parameter_Setting_ID,
                        MAX(ME.Event_Time) AS Event_Time

                    FROM TMeasurements M
                    INNER JOIN TMachine_Events ME ON
                        ME.Machine_ID = @Machine_ID AND
                        M.Machine_Event_ID = ME.Machine_Event_ID AND
                        M.Point_ID IS NULL AND
                        M.Channel_Setting_ID IS NULL AND
                        ME.Type_Event_ID = 3 AND
                        ISNULL(ME.Regime, 0) = 0

                    GROUP BY M.Parameter_Setting_ID
                ) as Params on
                TMeasurements.Parameter_Setting_ID = Params.Parameter_Setting_ID AND
                ME.Event_Time = Params.Event_Time";
            public const string LastMachineDataInInterval2ForMonitoringFormulas = @"
                INNER JOIN
                (
                    SELECT
                        M.Parameter_Setting_ID,
                        MAX(ME.Event_Time) AS Event_Time

                    FROM TMeasurements M
                    INNER JOIN TMachine_Events ME ON
                        ME.Machine_ID = @Machine_ID AND
                        M.Machine_Event_ID = ME.Machine_Event_ID AND
                        M.Point_ID IS NULL AND
                        M.Channel_Setting_ID IS NULL AND
                        ME.Type_Event_ID = 3 AND
                        ISNULL(ME.Regime, 0) = 0
                        AND ME.Event_Time BETWEEN @Event_Time_From AND
                            @Event_Time_To

                    GROUP BY M.Parameter_Setting_ID
                ) as Params on
                TMeasurements.Parameter_Setting_ID = Params.Parameter_Setting_ID AND
                ME.Event_Time = Params.Event_Time";
            /// <summary>
            /// Per point, channel and parameter, keeps the measurement at the newest event inside
            /// the bound interval; a combination with no event in the interval is left with NULL
            /// value by the enclosing left join.
            /// </summary>
            public const string LastMachineDataInInterval2 = @"
                INNER JOIN
                (
                    SELECT
                        M.Point_ID,
                        M.Channel_Setting_ID,
                        M.Parameter_Setting_ID,
                        MAX(ME.Event_Time) AS Event_Time

                    FROM TMeasurements M
				    INNER JOIN TMachine_Events ME ON
					    ME.Machine_ID = @Machine_ID AND
					    M.Machine_Event_ID = ME.Machine_Event_ID AND
					    ME.Type_Event_ID = 3 AND
                        ISNULL(ME.Regime, 0) = 0
                        AND ME.Event_Time BETWEEN @Event_Time_From AND
                            @Event_Time_To
				    
                    GROUP BY M.Point_ID, M.Channel_Setting_ID,
                        M.Parameter_Setting_ID
                ) as Params on
	            TMeasurements.Point_ID = Params.Point_ID AND
	            TMeasurements.Channel_Setting_ID = Params.Channel_Setting_ID AND
	            TMeasurements.Parameter_Setting_ID = Params.Parameter_Setting_ID AND
	            ME.Event_Time = Params.Event_Time";
            /// <summary>
            /// Default fragment for point parameters. The inner grouping is by point and channel
            /// rather than by parameter, so a parameter that was not measured in its channel's
            /// newest inspection gets no value even if an older inspection holds one, whereas the
            /// interval variant takes each parameter's own newest value.
            /// </summary>
            public const string LastMachineData2 = @"
                INNER JOIN
                (
/*Формирование списка параметров, попавших в последнее обследование, и дат этих обследований*/
SELECT 
		EVENT_TIMES.POINT_ID,
		EVENT_TIMES.CHANNEL_SETTING_ID,
		TMEASUREMENTS.PARAMETER_SETTING_ID,
		EVENT_TIMES.EVENT_TIME
FROM
		TMACHINE_EVENTS
			INNER JOIN
					(
                    /*поиск последнего обследования для каждого канала точки агрегата*/
					SELECT     
								TMACHINE_EVENTS.MACHINE_ID,
								TMEASUREMENTS.POINT_ID, 
								TMEASUREMENTS.CHANNEL_SETTING_ID, 
								MAX(TMACHINE_EVENTS.Event_Time) AS EVENT_TIME
					FROM		TMEASUREMENTS 
									INNER JOIN TMACHINE_EVENTS ON 
										TMACHINE_EVENTS.MACHINE_ID = @Machine_ID 
											AND
										TMEASUREMENTS.MACHINE_EVENT_ID = TMACHINE_EVENTS.MACHINE_EVENT_ID
											AND
										TMACHINE_EVENTS.TYPE_EVENT_ID = 3 
											AND
										ISNULL(TMACHINE_EVENTS.REGIME, 0) = 0
											AND
										TMEASUREMENTS.CHANNEL_SETTING_ID IS NOT NULL
					GROUP BY	
								TMACHINE_EVENTS.MACHINE_ID,
								TMEASUREMENTS.POINT_ID, 
								TMEASUREMENTS.CHANNEL_SETTING_ID
					                        
					--ORDER BY	EVENT_TIME
					) AS EVENT_TIMES ON
						TMACHINE_EVENTS.EVENT_TIME = EVENT_TIMES.EVENT_TIME
							AND
						TMACHINE_EVENTS.MACHINE_ID = TMACHINE_EVENTS.MACHINE_ID
			INNER JOIN TMEASUREMENTS ON
				TMACHINE_EVENTS.MACHINE_EVENT_ID = TMEASUREMENTS.MACHINE_EVENT_ID
					AND
				TMEASUREMENTS.POINT_ID = EVENT_TIMES.POINT_ID
					AND
				TMEASUREMENTS.CHANNEL_SETTING_ID = EVENT_TIMES.CHANNEL_SETTING_ID                
                ) as Params on
	            TMeasurements.Point_ID = Params.Point_ID AND
	            TMeasurements.Channel_Setting_ID = Params.Channel_Setting_ID AND
	            TMeasurements.Parameter_Setting_ID = Params.Parameter_Setting_ID AND
	            ME.Event_Time = Params.Event_Time";
        }
        #endregion
        #endregion
        #region Constructor
        /// <summary>
        /// Stores the filter and creates the empty report and an unsignaled event. The remaining
        /// assignments mark the operation as a data read that requests a read block, R rights and
        /// SQL use.
        /// </summary>
        public GetInspRepOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, InspRep_FilterDO filter)
            : base(parentOperation, contextObject)
        {
            // Loaded from resources; the same text serves as the activity name sent with every
            // progress report.
            m_OperationName = ResourceLoaderStr.GetString("GetInspRepOperation");
            m_ActivityName = m_OperationName;
            m_filter = filter;
            m_RepData = new InspRepDataDO();
            // Created unsignaled, so DoOperation waits after filling the report until GetResult
            // sets it.
            m_SendDoneEvent = new ManualResetEvent(false);

            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
        }
        #endregion Constructor

        #region Public functions
        /// <summary>
        /// Hands out the report and releases DoOperation's wait. m_RepData is readonly and set in
        /// the constructor, so the return value is true.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_RepData;
            // This releases the wait loop in DoOperation once the caller has the report.
            m_SendDoneEvent.Set();
            // Results count as taken once handed out, matching what DoOperation does in its
            // finally block.
            m_IsHaveResults = false;

            return (m_RepData != null);
        }
        #endregion

        #region Private Functions

        #region IBaseOperation Members

        /// <summary>
        /// Sends 0% progress, fills the report, marks results as available, sends 100%, then waits
        /// for GetResult. Any exception is logged and passed to Complete, which runs once in every
        /// case through the finally block.
        /// </summary>
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            m_Operation = asyncOp;
            Exception exception = null;

            try
            {
                // Progress 0 goes out before any query runs, so the caller sees the start even if
                // FillReport throws.
                this.SendProgress(0, m_Operation, m_ActivityName);
                this.FillReport();
                // Set only after FillReport returns, so a partly built report is not offered.
                m_IsHaveResults = true;
                this.SendProgress(100, m_Operation, m_ActivityName);

                // The operation waits until GetResult signals that the result was taken, checking
                // every 300 ms whether the operation was stopped.
                while (!m_SendDoneEvent.WaitOne(300, true))
                {
                    if (this.IsStopped())
                    {
                        // Stopping ends the wait without the result being taken; the finally block
                        // still clears m_IsHaveResults and completes the operation.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                exception = ex;
                // Logged here with the client and database names, and also passed to Complete in
                // the finally block.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            }
            finally
            {
                // Cleared in every case so that a failed or stopped run never offers results.
                m_IsHaveResults = false;
                this.Complete(exception, asyncOp);
            }
        }

        #endregion

        /// <summary>
        /// Fills the machine's parallel DivisionCodes and DivisionNames arrays with one entry per
        /// row of the division path query, so both arrays always have the same length.
        /// </summary>
        private void GetDivisionPath(InspRepMachineDO machineDO, string division_ID)
        {
            // An empty division ID gives empty path arrays and no query.
            if (division_ID != "")
            {
                using (SqlCommand command = new SqlCommand())
                {
                    command.CommandText = m_Query.GetMachineDivisionPath;
                    command.Parameters.AddWithValue("@Division_ID", division_ID);
                    // A CommandTimeout of 0 means no time limit for SqlCommand; every command
                    // executed in this class sets it.
                    command.CommandTimeout = 0;
                    command.Connection = m_SQLConnection;

                    SqlDataAdapter adapter = new SqlDataAdapter(command);
                    DataSet ds = new DataSet();
                    // SqlDataAdapter.Fill opens m_SQLConnection if it is closed and restores its
                    // state afterwards, so this call does not need an open connection, unlike the
                    // ExecuteReader calls elsewhere.
                    adapter.Fill(ds);

                    DataTable Table = ds.Tables[0];

                    // DataColumnCollection.IndexOf matches names regardless of letter case, so
                    // these mixed-case names find the CTE's upper-case DIVISION_NAME and
                    // DIVISION_CODE columns.
                    int Division_Name = this.GetColIndex(Table, "Division_Name");
                    int Division_Code = this.GetColIndex(Table, "Division_Code");
                    machineDO.DivisionCodes = new int[Table.Rows.Count];
                    machineDO.DivisionNames = new string[Table.Rows.Count];
                    for (int i = 0; i < Table.Rows.Count; i++)
                    {
                        DataRow DataRow = Table.Rows[i];
                        // The recursive query selects a constant 0 as DIVISION_CODE, so every code
                        // here is 0.
                        machineDO.DivisionCodes[i] = Convert.ToInt32(DataRow[Division_Code]);
                        machineDO.DivisionNames[i] = DataRow[Division_Name].ToString();
                    }
                }
            }
            else
            {
                machineDO.DivisionCodes = new int[] { };
                machineDO.DivisionNames = new string[] { };
            }
        }
        /// <summary>
        /// Builds one rotation entry per row of GetRotationPoints for the machine, using the event
        /// set chosen by m_filter.TimeInterval. Rows with a value widen the machine's and the
        /// report's time ranges through ProcessEventTime; rows without one get Value 0 and
        /// IsHaveData false and leave the ranges alone.
        /// </summary>
        private List<InspRepRotationDO> GetRotations(InspRepMachineDO machineDO, Guid machineID)
        {
            List<InspRepRotationDO> result;
            using (SqlCommand command = new SqlCommand())
            {
                command.CommandTimeout = 0;

                // Sets CommandText with the event subquery in {0:G} and may add @EVENT_FROM,
                // @EVENT_TO or @IncrementDate; the parameters added below use other names, so they
                // do not clash.
                this.MakeTimeIntervalSQLFilter(command, m_Query.GetRotationPoints);

                command.Connection = m_SQLConnection;
                // The query keeps only parameters with this signal type, and the point code below
                // is built with the same signal type.
                command.Parameters.AddWithValue("@Signal_Type_ID", SignalTypes.RPM);
                command.Parameters.AddWithValue("@Machine_ID", machineID);
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                adapter.Fill(ds);

                DataTable Table = ds.Tables[0];

                int Point_Name = GetColIndex(Table, "Point_Name");
                int Point_Number = GetColIndex(Table, "Point_Number");
                int Suffix = GetColIndex(Table, "Suffix");
                int Parameter_Setting_Name = GetColIndex(Table, "Parameter_Setting_Name");
                int Value = GetColIndex(Table, "Value");
                int Unit_Type_ID = GetColIndex(Table, "Unit_Type_ID");
                int Event_Time = GetColIndex(Table, "Event_Time");

                // Capacity matches the row count, since every row becomes exactly one entry.
                result = new List<InspRepRotationDO>(Table.Rows.Count);
                for (int i = 0; i < Table.Rows.Count; i++)
                {
                    DataRow DataRow = Table.Rows[i];

                    InspRepRotationDO DO = new InspRepRotationDO();

                    string Parameter_Name = DataRow[Parameter_Setting_Name].ToString();
                    int PointNumber = Convert.ToInt32(DataRow[Point_Number]);
                    string Suff = DataRow[Suffix].ToString();

                    DO.PointCode = CommonRoutines.MakeParamName(Parameter_Name, ValueTypes.Unknown, SignalTypes.RPM, PointNumber, "", Suff);
                    DO.PointName = DataRow[Point_Name].ToString();
                    // A NULL Value means the cursor found no measurement for this combination
                    // among the selected events.
                    if (DataRow.IsNull(Value))
                    {
                        DO.Value = 0;
                        DO.IsHaveData = false;
                    }
                    else
                    {
                        // Convert.ToSingle narrows the stored value to float.
                        DO.Value = Convert.ToSingle(DataRow[Value]);
                        DO.IsHaveData = true;
                        DateTime eventTime = Convert.ToDateTime(DataRow[Event_Time]);
                        this.ProcessEventTime(eventTime, machineDO);
                    };
                    // Unit_Type_ID comes from the parameter setting rather than the measurement,
                    // so it is read even for rows without data; Convert.ToInt32 throws on a NULL
                    // here.
                    DO.UnitId = Convert.ToInt32(DataRow[Unit_Type_ID]);

                    result.Add(DO);
                }
            }

            return result;
        }
        /// <summary>
        /// Adds rotation values linked to vibration channels into the same point, channel and
        /// parameter dictionary that GetPoints builds, so they appear among that channel's
        /// parameters. Because GetPointParameter stores only the first entry per key, a key that is
        /// already present keeps its earlier entry.
        /// </summary>
        private void GetVibroChannelRotationValues(Guid machineID, Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, InspRepParameterDOEx>>> tableParameters)
        {
            // {0} puts the DECLARE and INSERT prefix in place. MakeTimeIntervalSQLFilter later
            // fills that prefix's own {0} with the event-selecting subquery.
            string query = String.Format(m_Query.GetVibroChannelRotationValues,
                /* {0} */ m_Query.FillMachineInspectionsTempTable,
                /* {1} */ (int)SignalTypes.RPM);

            using (SqlCommand command = new SqlCommand())
            {
                command.CommandTimeout = 0;

                this.MakeTimeIntervalSQLFilter(command, query);

                command.Connection = m_SQLConnection;
                command.Parameters.AddWithValue("@Machine_ID", machineID);

                // ExecuteReader does not open the connection itself, so m_SQLConnection has to be
                // open when this runs.
                using (SqlDataReader retReader = command.ExecuteReader())
                {
                    // This throwaway machine DTO takes the event-time updates from tacho rows, so
                    // they do not widen the real machine's InspFrom or InspTo. They still widen
                    // the report-wide m_TimeFrom and m_TimeTo.
                    InspRepMachineDO machineDO = new InspRepMachineDO();
                    while (retReader.Read())
                    {
                        this.GetPointParameter(retReader, tableParameters, machineDO);
                    }
                }
            }
        }
        /// <summary>
        /// Loads the machine's point rows, fills the parameter dictionary from GetPointParameters,
        /// optionally applies increments and tacho values, then builds one point entry per distinct
        /// point and direction with its parameter list. incrementDate is updated through
        /// GetPointParameterDO when a listed parameter has an increment.
        /// </summary>
        private List<InspRepPointDO> GetPoints(InspRepMachineDO machineDO, Guid machineID, ref DateTime incrementDate)
        {
            List<InspRepPointDO> result;
            // command1 gets its text and connection at construction; command2 and command3 get
            // theirs from the filter helpers and the assignments below.
            using (SqlCommand command1 = new SqlCommand(m_Query.GetPoints, m_SQLConnection))
            using (SqlCommand command2 = new SqlCommand())
            using (SqlCommand command3 = new SqlCommand())
            {
                command1.CommandTimeout = 0;
                command1.Parameters.AddWithValue("@Machine_ID", machineID);

                SqlDataAdapter adapter = new SqlDataAdapter(command1);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                // A single SELECT fills one table; an empty result still yields a table with no
                // rows, and the loop below then adds no points.
                DataTable pointTable = ds.Tables[0];

                // Capacity is an upper bound, since merged rows add no entry.
                result = new List<InspRepPointDO>(pointTable.Rows.Count);

                command2.CommandTimeout = 0;
                command2.Connection = m_SQLConnection;
                // MakeTimeIntervalSQLFilter2 also adds @Machine_ID, so it is not added again here;
                // a second parameter with the same name would make the batch fail.
                this.MakeTimeIntervalSQLFilter2(command2, m_Query.GetPointParameters, machineID);

                Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, InspRepParameterDOEx>>> tableParameters =
                    new Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, InspRepParameterDOEx>>>();
                // The reader is disposed before the next command runs; a connection without MARS
                // allows only one open reader at a time.
                using (SqlDataReader retReader = command2.ExecuteReader())
                {
                    while (retReader.Read())
                    {
                        this.GetPointParameter(retReader, tableParameters, machineDO);
                    }
                }

/*Query getting parameters increment*/
                if (m_filter.IncrementType != InspRepIncrementType.None)
                {
                    command3.CommandTimeout = 0;

                    // This must run after the parameter table is filled. The increment handler
                    // looks up entries that GetPointParameter created.
                    this.MakePointParamsIncrementSQLFilter(command3, machineID);

                    command3.Connection = m_SQLConnection;
                    using (SqlDataReader incrementReader = command3.ExecuteReader())
                    {
                        while (incrementReader.Read())
                        {
                            this.GetPointParameterIncrement(incrementReader, tableParameters);
                        }
                    }
                }

                // This runs after the increment pass, so tacho values added to tableParameters get
                // no increment.
                if (m_filter.TachoParametersInParametersFilter)
                {
                    this.GetVibroChannelRotationValues(machineID, tableParameters);
                }

/*Processing of point parameters*/
                int Point_Name = this.GetColIndex(pointTable, "Point_Name");
                int Point_Number = this.GetColIndex(pointTable, "Point_Number");
                int Suffix = this.GetColIndex(pointTable, "Suffix");
                int Direction_Name = this.GetColIndex(pointTable, "Direction_Name");
                int Element_Model_Setting_ID = this.GetColIndex(pointTable, "Element_Model_Setting_ID");
                int Element_Name = this.GetColIndex(pointTable, "ELEMENT_NAME");
                int Channel_Setting_ID = this.GetColIndex(pointTable, "Channel_Setting_ID");
                int Direction_Type_ID = this.GetColIndex(pointTable, "DIRECTION_TYPE_ID");
                int Point_ID = this.GetColIndex(pointTable, "Point_ID");
                // Rows arrive ordered by point number and channel number, so merged parameters are
                // appended in that order.
                for (int i = 0; i < pointTable.Rows.Count; i++)
                {
                    DataRow DataRow = pointTable.Rows[i];
                    InspRepPointDO DO = new InspRepPointDO();

                    string pointName = DataRow[Point_Name].ToString();
                    int PointNumber = Convert.ToInt32(DataRow[Point_Number]);
                    string suff = DataRow[Suffix].ToString();
                    string direction = DataRow[Direction_Name].ToString();
                    // These IDs come from inner joins, so they are not NULL, and they are parsed
                    // back from their string form.
                    Guid GetelementModelSettingID = new Guid(DataRow[Element_Model_Setting_ID].ToString());
                    Guid GetchannelSettingID = new Guid(DataRow[Channel_Setting_ID].ToString());
                    // A NULL DIRECTION_TYPE_ID from the left join would make this cast throw.
                    DirectionTypes dirType = (DirectionTypes)DataRow[Direction_Type_ID];
                    Guid GetpointID = new Guid(DataRow[Point_ID].ToString());
                    string elementName = DataRow[Element_Name].ToString();

                    // A PointNamesFilter value other than these two leaves PointName as the new
                    // DTO set it.
                    switch (m_filter.PointNamesFilter)
                    {
                        case InspRepPointNamesFilter.Parameter:
                            DO.PointName = CommonRoutines.MakeParamName(pointName, ValueTypes.Unknown,
                                                SignalTypes.Parametric, PointNumber, direction, elementName);
                            break;
                        case InspRepPointNamesFilter.Checkpoint:
                            DO.PointName = CommonRoutines.MakeParamName(suff, ValueTypes.Unknown,
                                                SignalTypes.Parametric, PointNumber, direction, "");
                            break;
                    }
                    DO.PointID = GetpointID;
                    DO.DirectionType = dirType;
                    // Each row fetches all parameters stored for its point and channel;
                    // incrementDate passes through by reference and each call can overwrite it.
                    DO.InspRepParameters = GetPointParameterDO(tableParameters, GetelementModelSettingID, GetpointID,
                                                                GetchannelSettingID, ref incrementDate);
                    // Rows with the same point and direction are merged into one point entry by
                    // appending their parameters. Finding a match is linear in the number of
                    // points already in the list.
                    bool contains = false;
                    foreach (var existed in result)
                    {
                        if ((existed.PointID == DO.PointID) && (existed.DirectionType == DO.DirectionType))
                        {
                            contains = true;
                            existed.InspRepParameters.AddRange(DO.InspRepParameters);
                        }
                    }
                    if (!contains)
                    {
                        result.Add(DO);
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Reads one row by ordinal into the point, channel and parameter dictionary, creating the
        /// inner dictionaries the first time a point or channel is seen. Used both for
        /// GetPointParameters rows and for tacho rows, whose columns share the
        /// PointParameterIndexes order.
        /// </summary>
        private void GetPointParameter(SqlDataReader dataParameters, Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, InspRepParameterDOEx>>> tableParameters, InspRepMachineDO machineDO)
        {
            Guid GetpointID = dataParameters.GetGuid((int)PointParameterIndexes.PointID);
            if (!tableParameters.ContainsKey(GetpointID))
            {
                tableParameters.Add(GetpointID, new Dictionary<Guid, Dictionary<Guid, InspRepParameterDOEx>>());
            }

            Dictionary<Guid, Dictionary<Guid, InspRepParameterDOEx>> channelValues = tableParameters[GetpointID];

            Guid getChannelSettingID = dataParameters.GetGuid((int)PointParameterIndexes.ChannelSettingID);
            if (!channelValues.ContainsKey(getChannelSettingID))
            {
                channelValues.Add(getChannelSettingID, new Dictionary<Guid, InspRepParameterDOEx>());
            }

            var valuesRow = channelValues[getChannelSettingID];
            Guid getParameterSettingID = dataParameters.GetGuid((int)PointParameterIndexes.ParameterSettingID);

            // A new DTO is filled on every row. It is stored only the first time its key appears,
            // so for duplicate keys the later rows are read and discarded.
            InspRepParameterDOEx Presult = new InspRepParameterDOEx();
            if (!valuesRow.ContainsKey(getParameterSettingID))
            {
                valuesRow.Add(getParameterSettingID, Presult);
            }

            // GetInt32 and GetString throw on NULL, so unit type, value type, name and order must
            // be non-null in every row.
            Presult.BaseDO.UnitId = dataParameters.GetInt32((int)PointParameterIndexes.UnitType);
            // The cast keeps any integer, so a value type with no named member falls into the
            // ordinary group of GetPointParameterDO.
            Presult.ValueType = (ValueTypes)dataParameters.GetInt32((int)PointParameterIndexes.ValueType);
            Presult.BaseDO.ParamName = dataParameters.GetString((int)PointParameterIndexes.Name);

            // Phase rows take their display name from the PhaseName column, which only the tacho
            // query supplies as NULL. GetPointParameters returns Name2 at that index instead.
            if (Presult.ValueType == ValueTypes.Phase)
            {
                Presult.BaseDO.ParamName = dataParameters.GetString((int)PointParameterIndexes.PhaseName);
            }

            // For tacho rows this slot holds the tacho point's number rather than a parameter
            // order.
            Presult.BaseDO.OrderID = dataParameters.GetInt32((int)PointParameterIndexes.OrderID);
            Presult.BaseDO.Value = 0;
            // Value is left at 0 when the row has no measurement. IsHaveData records whether it is
            // real.
            Presult.BaseDO.IsHaveData = !dataParameters.IsDBNull((int)PointParameterIndexes.Value);
            if (Presult.BaseDO.IsHaveData)
            {
                Presult.BaseDO.Value = Convert.ToSingle(dataParameters[(int)PointParameterIndexes.Value]);
                // The event ID is kept so FillRegionLevels can look up the alarm status stored for
                // this exact measurement.
                Presult.MachineEventID = dataParameters.GetGuid((int)PointParameterIndexes.MachineEventID);
                DateTime eventTime = dataParameters.GetDateTime((int)PointParameterIndexes.EventTime);
                this.ProcessEventTime(eventTime, machineDO);
            }
        }
        /// <summary>
        /// Returns the parameters stored for one point and channel, or an empty list when none were
        /// loaded. Each parameter with data first gets its levels, changes and AssetCode from
        /// FillRegionLevels through the element-model query, and the region filter is then applied
        /// within each of the three groups.
        /// </summary>
        private List<InspRepParameterDO> GetPointParameterDO(Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, InspRepParameterDOEx>>> tableParameters, Guid elementModelSettingID, Guid pointID, Guid channelSettingID, ref DateTime incrementDate)
        {
            List<InspRepParameterDO> result = new List<InspRepParameterDO>();

            if (!tableParameters.ContainsKey(pointID))
            {
                return result;
            }
            if (!tableParameters[pointID].ContainsKey(channelSettingID))
            {
                return result;
            }

            var valuesRow = tableParameters[pointID][channelSettingID];

            //перебор обычных параметров (не фаз и не формул)
            foreach (var parameterRow in valuesRow)
            {
                // Parameters without data skip the region query, so their levels and AssetCode
                // stay as the DTO was created.
                if (parameterRow.Value.BaseDO.IsHaveData)
                {
                    if (parameterRow.Value.BaseDO.IncrementExists)
                    {
                        // incrementDate ends up holding the increment time of the last parameter
                        // that has one.
                        incrementDate = parameterRow.Value.IncrementTime;
                    }

                    //заполнение зон тревог, измененений
                    FillRegionLevels(parameterRow.Value.BaseDO, elementModelSettingID,
                                                            channelSettingID, pointID,
                                                            parameterRow.Key, parameterRow.Value.MachineEventID, GetInspRepOperation.modelTypeElement);
                }
                // Results are ordered as ordinary parameters first, then phases, then monitoring
                // formulas. Within each group, the order is dictionary enumeration order.
                if ((parameterRow.Value.ValueType != ValueTypes.Phase) &&
                    (parameterRow.Value.ValueType != ValueTypes.Monitoring))
                {
                    // In ModelDefinedAndAlarm mode, only parameters whose AssetCode is not Normal
                    // are kept. FillRegionLevels has already run above, so AssetCode has been set.
                    if ((m_filter.RegionsFilter != InspRepRegionsFilter.ModelDefinedAndAlarm) || (parameterRow.Value.BaseDO.AssetCode != InspRepAssertCode.Normal))
                    {
                        result.Add(parameterRow.Value.BaseDO);
                    }
                }
            }

            //добавление фаз
            foreach (var parameterRow in valuesRow)
            {
                if (parameterRow.Value.ValueType == ValueTypes.Phase)
                {
                    if ((m_filter.RegionsFilter != InspRepRegionsFilter.ModelDefinedAndAlarm) || (parameterRow.Value.BaseDO.AssetCode != InspRepAssertCode.Normal))
                    {
                        result.Add(parameterRow.Value.BaseDO);
                    }
                }
            }

            //добавление формул
            foreach (var parameterRow in valuesRow)
            {
                if (parameterRow.Value.ValueType == ValueTypes.Monitoring)
                {
                    if ((m_filter.RegionsFilter != InspRepRegionsFilter.ModelDefinedAndAlarm) || (parameterRow.Value.BaseDO.AssetCode != InspRepAssertCode.Normal))
                    {
                        result.Add(parameterRow.Value.BaseDO);
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// The loaded parameter that an increment row belongs to, or null when its point, channel
        /// or parameter was not loaded.
        /// </summary>
        private static InspRepParameterDOEx FindIncrementRowParameter(SqlDataReader incrementData, Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, InspRepParameterDOEx>>> tableParameters)
        {
            // GetGuid throws on NULL, so every increment row read here must carry point, channel
            // and parameter IDs; GetMonitoringFormulas does not pass its formula increment rows
            // here, since they lack the last two columns.
            Guid pointID = incrementData.GetGuid((int)ParameterIncrementIndexes.PointID);
            Guid channelSettingID = incrementData.GetGuid((int)ParameterIncrementIndexes.ChannelSettingID);
            Guid parameterID = incrementData.GetGuid((int)ParameterIncrementIndexes.ParameterSettingID);

            Dictionary<Guid, Dictionary<Guid, InspRepParameterDOEx>> channels;
            Dictionary<Guid, InspRepParameterDOEx> parameters;
            InspRepParameterDOEx parameterInfo;
            // The && chain stops at the first missing level, so a missing point is never looked up
            // by channel.
            if (tableParameters.TryGetValue(pointID, out channels) &&
                channels.TryGetValue(channelSettingID, out parameters) &&
                parameters.TryGetValue(parameterID, out parameterInfo))
            {
                return parameterInfo;
            }
            return null;
        }
        /// <summary>
        /// Applies one increment row to the parameter it belongs to, leaving an increment only when
        /// both the parameter and the row have values.
        /// </summary>
        private void GetPointParameterIncrement(SqlDataReader incrementData, Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, InspRepParameterDOEx>>> tableParameters)
        {
            // Rows for a point, channel or parameter that GetPointParameters did not load are
            // skipped.
            InspRepParameterDOEx parameterInfo = FindIncrementRowParameter(incrementData, tableParameters);
            if (parameterInfo == null)
            {
                return;
            }
            // Cleared before the checks so that an early return leaves no stale increment from an
            // earlier row.
            parameterInfo.BaseDO.IncrementExists = false;

            if (!parameterInfo.BaseDO.IsHaveData)
            {
                return;
            }
            if (incrementData.IsDBNull((int)ParameterIncrementIndexes.Value))
            {
                return;
            }

            float prevValue = Convert.ToSingle(incrementData[(int)ParameterIncrementIndexes.Value]);
            // float.MinValue in the stored value is taken to mean no usable previous value, so no
            // increment is reported.
            if (prevValue == float.MinValue)
            {
                return;
            }

            parameterInfo.BaseDO.IncrementExists = true;
            // The increment is current minus previous. For example, a current value of 5.2 and a
            // previous value of 4.0 give an increment of 1.2.
            parameterInfo.BaseDO.Increment = parameterInfo.BaseDO.Value - prevValue;
            // The increment time stays on the wrapper; GetPointParameterDO later copies it into
            // the caller's incrementDate.
            parameterInfo.IncrementTime = incrementData.GetDateTime((int)ParameterIncrementIndexes.Event_Time);
        }
        /// <summary>
        /// Loads the machine's signal type 6 parameters, applies increments, then fills region
        /// levels through the machine-model query and returns every parameter that passes the
        /// region filter, in dictionary enumeration order rather than by OrderID.
        /// </summary>
        private List<InspRepParameterDO> GetRegimeParameters(InspRepMachineDO machineDO, Guid machineID, ref DateTime incrementDate)
        {
            List<InspRepParameterDO> result;
            using (SqlCommand pointDataCommand = new SqlCommand())
            using (SqlCommand incrementCommand = new SqlCommand())
            {
                pointDataCommand.CommandTimeout = 0;

                this.MakeTimeIntervalSQLFilter2(pointDataCommand, m_Query.GetRegimeParameters, machineID);

                pointDataCommand.Connection = m_SQLConnection;
                var tableParameters = new Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, InspRepParameterDOEx>>>();

                using (SqlDataReader retReader = pointDataCommand.ExecuteReader())
                {
                    while (retReader.Read())
                    {
                        Guid pointID = retReader.GetGuid((int)RegimeParameterIndexes.PointID);
                        if (!tableParameters.ContainsKey(pointID))
                        {
                            tableParameters.Add(pointID, new Dictionary<Guid, Dictionary<Guid, InspRepParameterDOEx>>());
                        }

                        var channels = tableParameters[pointID];
                        Guid channelSettingID = retReader.GetGuid((int)RegimeParameterIndexes.ChannelSettingID);
                        if (!channels.ContainsKey(channelSettingID))
                        {
                            channels.Add(channelSettingID, new Dictionary<Guid, InspRepParameterDOEx>());
                        }

                        var parameters = channels[channelSettingID];
                        Guid parameterSettingID = retReader.GetGuid((int)RegimeParameterIndexes.ParameterSettingID);

                        InspRepParameterDOEx result1 = new InspRepParameterDOEx();
                        // Add throws if a point, channel or parameter key appears twice in the
                        // regime query.
                        parameters.Add(parameterSettingID, result1);

                        result1.BaseDO.ParamName = retReader.GetString((int)RegimeParameterIndexes.Name);
                        result1.BaseDO.OrderID = retReader.GetInt32((int)RegimeParameterIndexes.OrderID);
                        result1.BaseDO.Value = 0;
                        // A NULL value from the left join marks a parameter with no measurement
                        // under the time filter; its event ID then stays Guid.Empty.
                        result1.BaseDO.IsHaveData = !retReader.IsDBNull((int)RegimeParameterIndexes.Value);
                        if (result1.BaseDO.IsHaveData)
                        {
                            result1.BaseDO.Value = Convert.ToSingle(retReader[(int)RegimeParameterIndexes.Value]);
                            DateTime eventTime = retReader.GetDateTime((int)RegimeParameterIndexes.EventTime);
                            this.ProcessEventTime(eventTime, machineDO);
                            result1.MachineEventID = retReader.GetGuid((int)RegimeParameterIndexes.MachineEventID);
                        }
                        // Read for every row, with or without data, and used as the parent model
                        // of the region lookup.
                        result1.MachineModelSettingID = retReader.GetGuid((int)RegimeParameterIndexes.MachineModelSettingID);
                        result1.BaseDO.UnitId = retReader.GetInt32((int)RegimeParameterIndexes.UnitType);
                    }
                }

/*Query getting parameters increment*/
                if (m_filter.IncrementType != InspRepIncrementType.None)
                {
                    incrementCommand.CommandTimeout = 0;

                    this.MakeRegimeParamsIncrementSQLFilter(incrementCommand, machineID);

                    incrementCommand.Connection = m_SQLConnection;
                    using (SqlDataReader Reader = incrementCommand.ExecuteReader())
                    {
                        while (Reader.Read())
                        {
                            // Rows for a point, channel or parameter that the regime query did not
                            // load are skipped.
                            InspRepParameterDOEx parameterInfo = FindIncrementRowParameter(Reader, tableParameters);
                            if (parameterInfo == null)
                            {
                                continue;
                            }
                            parameterInfo.BaseDO.IncrementExists = false;

                            if (parameterInfo.BaseDO.IsHaveData)
                            {
                                if (!Reader.IsDBNull((int)ParameterIncrementIndexes.Value))
                                {
                                    float prevValue = Convert.ToSingle(Reader[(int)ParameterIncrementIndexes.Value]);
                                    if (prevValue != float.MinValue)
                                    {
                                        parameterInfo.BaseDO.IncrementExists = true;
                                        parameterInfo.BaseDO.Increment = parameterInfo.BaseDO.Value -
                                                                            prevValue;
                                        // The shared incrementDate is overwritten by each
                                        // increment row, so the last one read wins.
                                        incrementDate = Reader.GetDateTime((int)ParameterIncrementIndexes.Event_Time);
                                    }
                                }
                            }
                        }
                    }
                }

                result = new List<InspRepParameterDO>();
                foreach (var pointRow in tableParameters)
                {
                    foreach (var channelRow in pointRow.Value)
                    {
                        foreach (var parameterRow in channelRow.Value)
                        {
                            // Only parameters with a measurement run the region query, and each
                            // one costs a separate round trip to the database.
                            if (parameterRow.Value.BaseDO.IsHaveData)
                            {
                                //заполнение зон тревог, измененений
                                FillRegionLevels(parameterRow.Value.BaseDO,
                                                parameterRow.Value.MachineModelSettingID, channelRow.Key,
                                                pointRow.Key, parameterRow.Key, parameterRow.Value.MachineEventID, GetInspRepOperation.modelTypeMachine);
                            }
                            // AssetCode is tested after FillRegionLevels has set it for this
                            // parameter.
                            if ((m_filter.RegionsFilter != InspRepRegionsFilter.ModelDefinedAndAlarm) ||
                                (parameterRow.Value.BaseDO.AssetCode != InspRepAssertCode.Normal) )
                            {
                                result.Add(parameterRow.Value.BaseDO);
                            }
                        }
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Loads formula parameters linked directly to the machine model, applies increments keyed
        /// by parameter ID alone, and returns those that pass the region filter after the region
        /// query has run for each formula with data.
        /// </summary>
        private List<InspRepParameterDO> GetMonitoringFormulas(InspRepMachineDO machineDO, Guid machineGuid, ref DateTime incrementDate)
        {
            List<InspRepParameterDO> result;
            using (SqlCommand command1 = new SqlCommand())
            using (SqlCommand command2 = new SqlCommand())
            {
                command1.CommandTimeout = 0;

                this.MakeTimeIntervalSQLFilter2(command1, m_Query.GetMonitoringFormulas, machineGuid);

                command1.Connection = m_SQLConnection;
                var parameters = new Dictionary<Guid, InspRepParameterDOEx>();

                using (SqlDataReader retReader = command1.ExecuteReader())
                {
                    while (retReader.Read())
                    {
                        Guid parameterSettingID = retReader.GetGuid((int)MonitoringFormulasIndexes.ParameterSettingID);

                        InspRepParameterDOEx result1 = new InspRepParameterDOEx();
                        // Add throws if the same formula parameter is returned more than once, for
                        // example by two matching measurements.
                        parameters.Add(parameterSettingID, result1);

                        result1.BaseDO.ParamName = retReader.GetString((int)MonitoringFormulasIndexes.Name);
                        result1.BaseDO.OrderID = retReader.GetInt32((int)MonitoringFormulasIndexes.OrderID);
                        result1.BaseDO.Value = 0;
                        result1.BaseDO.IsHaveData = !retReader.IsDBNull((int)MonitoringFormulasIndexes.Value);
                        if (result1.BaseDO.IsHaveData)
                        {
                            result1.BaseDO.Value = Convert.ToSingle(retReader[(int)MonitoringFormulasIndexes.Value]);
                            DateTime eventTime = retReader.GetDateTime((int)MonitoringFormulasIndexes.EventTime);
                            this.ProcessEventTime(eventTime, machineDO);
                            result1.MachineEventID = retReader.GetGuid((int)MonitoringFormulasIndexes.MachineEventID);
                        }
                        result1.MachineModelSettingID = retReader.GetGuid((int)MonitoringFormulasIndexes.MachineModelSettingID);
                        result1.BaseDO.UnitId = retReader.GetInt32((int)MonitoringFormulasIndexes.UnitType);
                    }
                }

/*Query getting parameters increment*/
                if (m_filter.IncrementType != InspRepIncrementType.None)
                {
                    command2.CommandTimeout = 0;

                    this.MakeMonitoringFormulasIncrementSQLFilter(command2, machineGuid);

                    command2.Connection = m_SQLConnection;
                    using (SqlDataReader Reader = command2.ExecuteReader())
                    {
                        while (Reader.Read())
                        {
                            // Only the parameter ID is read, because this query has no point or
                            // channel columns.
                            Guid parameterID = Reader.GetGuid((int)ParameterIncrementIndexes.ParameterSettingID);

                            // Rows for a formula that the formula query did not load are skipped.
                            InspRepParameterDOEx parameterInfo;
                            if (!parameters.TryGetValue(parameterID, out parameterInfo))
                            {
                                continue;
                            }
                            parameterInfo.BaseDO.IncrementExists = false;

                            if (parameterInfo.BaseDO.IsHaveData)
                            {
                                if (!Reader.IsDBNull((int)ParameterIncrementIndexes.Value))
                                {
                                    float prevValue = Convert.ToSingle(Reader[(int)ParameterIncrementIndexes.Value]);
                                    if (prevValue != float.MinValue)
                                    {
                                        parameterInfo.BaseDO.IncrementExists = true;
                                        parameterInfo.BaseDO.Increment = parameterInfo.BaseDO.Value -
                                                                            prevValue;
                                        incrementDate = Reader.GetDateTime((int)ParameterIncrementIndexes.Event_Time);
                                    }
                                }
                            }
                        }
                    }
                }

                // Capacity equals the number of formulas, an upper bound when the region filter
                // drops some.
                result = new List<InspRepParameterDO>(parameters.Count);

                foreach (var parameterRow in parameters)
                {
                    if (parameterRow.Value.BaseDO.IsHaveData)
                    {
                        //сбор измененений из БД
                        this.FillRegionLevels(parameterRow.Value.BaseDO,
                                                parameterRow.Value.MachineModelSettingID, Guid.Empty,
                                                Guid.Empty, parameterRow.Key,
                                                parameterRow.Value.MachineEventID, GetInspRepOperation.modelTypeMachine);
                    }
                    if ((m_filter.RegionsFilter != InspRepRegionsFilter.ModelDefinedAndAlarm) ||
                        (parameterRow.Value.BaseDO.AssetCode != InspRepAssertCode.Normal))
                    {
                        result.Add(parameterRow.Value.BaseDO);
                    }
                }
            }

            return result;
        }
        private void MakeTimeIntervalSQLFilter(SqlCommand command, string template)
        {
            string machineInspectionSubQuery;
            string parameterSubQuery = string.Empty;

            switch (m_filter.TimeInterval)
            {
                case InspRepTimeIntervalFilter.CurrentAndPreviousInspections:
                    machineInspectionSubQuery = m_MeasurementTimeTemplates.LastMachineData;
                    break;
                case InspRepTimeIntervalFilter.CurrentByDate:
                case InspRepTimeIntervalFilter.CurrentAndPreviousByDate:
                    machineInspectionSubQuery = m_MeasurementTimeTemplates.LastMachineDataInInterval;
                    // These names match the BETWEEN bounds of LastMachineDataInInterval.
                    command.Parameters.AddWithValue("@EVENT_FROM", m_filter.TimeFrom);
                    command.Parameters.AddWithValue("@EVENT_TO", m_filter.TimeTo);
                    break;
                case InspRepTimeIntervalFilter.MostRecent:
                    machineInspectionSubQuery = m_MeasurementTimeTemplates.LastMachineInspection;
                    break;
                default:
                    machineInspectionSubQuery = m_MeasurementTimeTemplates.LastMachineData;
                    break; 
            }

            // This switch has no default, so an IncrementType not listed leaves the fragment
            // empty.
            switch (m_filter.IncrementType)
            {
                case InspRepIncrementType.CurrentAndPreviousInspections:
                    parameterSubQuery = m_IncrementValueTemplates.Prev;
                    break;
                case InspRepIncrementType.CurrentAndPreviousBasicInspections:
                    parameterSubQuery = m_IncrementValueTemplates.Base;
                    break;
                case InspRepIncrementType.CurrentAndPreviousByDate:
                    parameterSubQuery = m_IncrementValueTemplates.Date;
                    command.Parameters.AddWithValue("@IncrementDate", m_filter.IncrementDate);
                    break;
                case InspRepIncrementType.None:
                    parameterSubQuery = m_IncrementValueTemplates.None;
                    break;
            }

            // The template takes {0} as the event subquery and {1} as the increment subquery.
            // Templates that have no {1} just ignore it.
            command.CommandText = string.Format(template, machineInspectionSubQuery, parameterSubQuery);
        }
        private void MakeTimeIntervalSQLFilter2(SqlCommand command, string query, Guid machineID)
        {
            // LastMachineData2 is the default for point parameters. It keeps, for each point
            // channel, the measurements from that channel's latest inspection.
            string measurementDataFilter = (query == m_Query.GetMonitoringFormulas) ?
                m_MeasurementTimeTemplates.LastMachineData2ForMonitoringFormulas :
                m_MeasurementTimeTemplates.LastMachineData2;
            // Stays empty except in MostRecent mode.
            string parameterIncrementQueryPart = string.Empty;

            switch (m_filter.TimeInterval)
            {
                case InspRepTimeIntervalFilter.CurrentByDate:
                case InspRepTimeIntervalFilter.CurrentAndPreviousByDate:
                    measurementDataFilter = (query == m_Query.GetMonitoringFormulas) ?
                        m_MeasurementTimeTemplates.LastMachineDataInInterval2ForMonitoringFormulas :
                        m_MeasurementTimeTemplates.LastMachineDataInInterval2;
                    command.Parameters.AddWithValue("@Event_Time_From", m_filter.TimeFrom);
                    command.Parameters.AddWithValue("@Event_Time_To", m_filter.TimeTo);
                    break;
                case InspRepTimeIntervalFilter.MostRecent:
                    parameterIncrementQueryPart = m_Query.GetLastMachineInspectionEventTime;
                    measurementDataFilter = m_MeasurementTimeTemplates.LastMachineInspection2;
                    break;
            }

            // Added in every mode, since all three parameter queries and their fragments refer to
            // @Machine_ID.
            command.Parameters.AddWithValue("@Machine_ID", machineID);

            // In MostRecent mode, the batch that declares @LastMachineInspectionEventTime is put
            // in front, because the LastMachineInspection2 fragment refers to that variable.
            command.CommandText = parameterIncrementQueryPart + string.Format(query, measurementDataFilter);
        }

        private void MakePointParamsIncrementSQLFilter(SqlCommand command, Guid machineID)
        {
            // Base2 (basic inspections only) is also used for any IncrementType that no case
            // names.
            string parameterSubQuery = m_IncrementValueTemplates.Base2;
            switch (m_filter.IncrementType)
            {
                case InspRepIncrementType.CurrentAndPreviousInspections:
                    parameterSubQuery = m_IncrementValueTemplates.Prev2ForParameters;
                    break;
                case InspRepIncrementType.CurrentAndPreviousByDate:
                    parameterSubQuery = m_IncrementValueTemplates.Date2;
                    command.Parameters.AddWithValue("@Event_Time", m_filter.IncrementDate);
                    break;
            }

            command.Parameters.AddWithValue("@Machine_ID", machineID);

            // The fragment fills {0} inside the inner grouping query, so it decides which event
            // counts as the previous one.
            command.CommandText = String.Format(m_Query.GetPointParametersIncrement, parameterSubQuery);
        }
        /// <summary>
        /// Same choice of fragment as MakePointParamsIncrementSQLFilter, applied to the regime
        /// increment query.
        /// </summary>
        private void MakeRegimeParamsIncrementSQLFilter(SqlCommand command, Guid machineID)
        {
            string parameterSubQuery = m_IncrementValueTemplates.Base2;
            switch (m_filter.IncrementType)
            {
                case InspRepIncrementType.CurrentAndPreviousInspections:
                    parameterSubQuery = m_IncrementValueTemplates.Prev2ForParameters;
                    break;
                case InspRepIncrementType.CurrentAndPreviousByDate:
                    parameterSubQuery = m_IncrementValueTemplates.Date2;
                    command.Parameters.AddWithValue("@Event_Time", m_filter.IncrementDate);
                    break;
            }

            command.Parameters.AddWithValue("@Machine_ID", machineID);

            command.CommandText = String.Format(m_Query.GetRegimeParametersIncrement, parameterSubQuery);
        }
        /// <summary>
        /// Formula version: the previous-inspection case needs Prev2ForMonitoringFormulas, whose
        /// grouping by parameter alone matches measurements that have no point or channel.
        /// </summary>
        private void MakeMonitoringFormulasIncrementSQLFilter(SqlCommand command, Guid machineID)
        {
            string parameterSubQuery = m_IncrementValueTemplates.Base2;
            switch (m_filter.IncrementType)
            {
                case InspRepIncrementType.CurrentAndPreviousInspections:
                    parameterSubQuery = m_IncrementValueTemplates.Prev2ForMonitoringFormulas;
                    break;
                case InspRepIncrementType.CurrentAndPreviousByDate:
                    parameterSubQuery = m_IncrementValueTemplates.Date2;
                    command.Parameters.AddWithValue("@Event_Time", m_filter.IncrementDate);
                    break;
            }

            command.Parameters.AddWithValue("@Machine_ID", machineID);

            command.CommandText = String.Format(m_Query.GetMonitoringFormulasIncrement, parameterSubQuery);
        }

        /// <summary>
        /// Widens two ranges with one event time: the report-wide m_TimeFrom/m_TimeTo and the
        /// machine's InspFrom/InspTo. For example, times 5, 3 and 8 arriving in that order leave
        /// both ranges spanning 3 to 8.
        /// </summary>
        private void ProcessEventTime(DateTime time, InspRepMachineDO machineDO)
        {
            // Comparing a DateTime with a null DateTime? gives false, so the null check is what
            // seeds the first value.
            if (m_TimeFrom == null || time < m_TimeFrom)
            {
                m_TimeFrom = time;
            }

            if (m_TimeTo == null || time > m_TimeTo)
            {
                m_TimeTo = time;
            }

            if (machineDO.InspFrom == null || time < machineDO.InspFrom)
            {
                machineDO.InspFrom = time;
            }

            if (machineDO.InspTo == null || time > machineDO.InspTo)
            {
                machineDO.InspTo = time;
            }
        }

        /// <summary>
        /// Runs one region query for the parameter and writes the warning and alarm levels, the
        /// absolute and relative change limits, and AssetCode from the alarm statuses found. Under
        /// the ModelDefined and ModelDefinedAndAlarm region filters it also queues descriptors for
        /// BuildPrognosis. With no region rows, the four strings stay "-" and AssetCode is not
        /// written.
        /// </summary>
        private void FillRegionLevels(InspRepParameterDO parameterDO, Guid parentModelID, Guid channelSettingID, Guid pointID, Guid parameterSettingID, Guid machineEventID, int modelType)
        {
            // modelType 0 selects the element-model region query. Any other value selects the
            // machine-model query, which treats NULL point or channel IDs as Guid.Empty.
            using (SqlCommand command = new SqlCommand(modelType == 0 ? m_Query.GetRegionsForElement : m_Query.GetRegionsForMachine, m_SQLConnection))
            {
                command.CommandTimeout = 0;

                // @ParentParameterID names the parameter whose regions are wanted; both region
                // queries read the same five parameter names.
                command.Parameters.AddWithValue("@ParentModelID", parentModelID);
                command.Parameters.AddWithValue("@ParentParameterID", parameterSettingID);
                command.Parameters.AddWithValue("@Channel_Setting_ID", channelSettingID);
                command.Parameters.AddWithValue("@Point_ID", pointID);
                command.Parameters.AddWithValue("@Machine_Event_ID", machineEventID);

                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                adapter.Fill(ds);

                DataTable dataTable = ds.Tables[0];
                // "-" marks a missing level or change. The Level branch also uses it to tell
                // whether a high limit was already written.
                parameterDO.WarnLevel = "-";
                parameterDO.AlarmLevel = "-";
                parameterDO.AbsChng = "-";
                parameterDO.RelChng = "-";

                int Param_Region_Type_ID = this.GetColIndex(dataTable, "PARAM_REGION_TYPE_ID");
                int Parent_Value_Type = this.GetColIndex(dataTable, "PARENT_VALUE_TYPE");
                int High_Warning_Level = this.GetColIndex(dataTable, "HIGH_WARNING_LEVEL");
                int High_Alarm_Level = this.GetColIndex(dataTable, "HIGH_ALARM_LEVEL");
                int Low_Warning_Level = this.GetColIndex(dataTable, "LOW_WARNING_LEVEL");
                int Low_Alarm_Level = this.GetColIndex(dataTable, "LOW_ALARM_LEVEL");
                int Time_Interval = this.GetColIndex(dataTable, "TIME_INTERVAL");
                int Alarm_ID = this.GetColIndex(dataTable, "ALARM_ID");
                int Have_High_Alarm_Level = this.GetColIndex(dataTable, "HAVE_HIGH_ALARM_LEVEL");
                int Have_High_Warning_Level = this.GetColIndex(dataTable, "HAVE_HIGH_WARNING_LEVEL");
                int Have_Low_Alarm_Level = this.GetColIndex(dataTable, "HAVE_LOW_ALARM_LEVEL");
                int Have_Low_Warning_Level = this.GetColIndex(dataTable, "HAVE_LOW_WARNING_LEVEL");

                // One status per region type, reset to Unknown on each call; a region type with no
                // row keeps Unknown.
                EventStatusTypes[] EventStatuses = { EventStatusTypes.Unknown,
                                                                EventStatusTypes.Unknown,
                                                                EventStatusTypes.Unknown
                                                            };
                // Stays 0 until a Level row is seen; rows arrive ordered by region type, so a
                // descriptor queued from a row before the Level row carries 0.
                double dAlarmLevel = 0.0;

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    DataRow DataRow = dataTable.Rows[i];
                    // Convert.ToInt32 accepts whichever integer type the column arrives as.
                    int regionType = Convert.ToInt32(DataRow[Param_Region_Type_ID]);
                    int parentValueType = Convert.ToInt32(DataRow[Parent_Value_Type]);
                    // NULL means no measurement or no stored region value. The direct cast unboxes
                    // the column value, so it works only when the column's runtime type is the
                    // enum's underlying type.
                    EventStatusTypes evnt = DataRow.IsNull(Alarm_ID) ?
                                                EventStatusTypes.Unknown :
                                                (EventStatusTypes)DataRow[Alarm_ID];
                    // Param_Region_Type_ID is used as a 1-based index into a three-slot array.
                    // Values outside 1 to 3 throw IndexOutOfRangeException.
                    EventStatuses[regionType - 1] = evnt;

                    // Convert.ToSingle throws on DBNull, so all four level columns must hold
                    // values even when the matching Have flag is 0.
                    float highWarningLevel = Convert.ToSingle(DataRow[High_Warning_Level]);
                    float highAlarmLevel = Convert.ToSingle(DataRow[High_Alarm_Level]);
                    float lowWarningLevel = Convert.ToSingle(DataRow[Low_Warning_Level]);
                    float lowAlarmLevel = Convert.ToSingle(DataRow[Low_Alarm_Level]);
                    int timeInterval = Convert.ToInt32(DataRow[Time_Interval]);
                    // Rounds seconds to the nearest whole day by adding half a day before integer
                    // division: 129600 s (1.5 days) gives (129600 + 43200) / 86400 = 2, and 43199
                    // s gives 0.
                    int timeIntervalInDays = (timeInterval + 12 * 60 * 60) / (24 * 60 * 60);

                    // A nonzero flag enables the limit. These flags are read for every row but
                    // used only in the non-amplitude Level branch.
                    int can_use_high_alarm_level = Convert.ToInt32(DataRow[Have_High_Alarm_Level]);
                    int can_use_high_warning_level = Convert.ToInt32(DataRow[Have_High_Warning_Level]);
                    int can_use_low_alarm_level = Convert.ToInt32(DataRow[Have_Low_Alarm_Level]);
                    int can_use_low_warning_level = Convert.ToInt32(DataRow[Have_Low_Warning_Level]);

                    // The days word is loaded from resources on each row and used only in the two
                    // change strings.
                    string strDays = ResourceLoaderStr.GetString("GetInspRepOperation_Days");
                    switch ((ParamRegionTypes)regionType)
                    {
                        case ParamRegionTypes.Level:
                            // For a parent of amplitude value type, both high limits are shown
                            // without checking the Have flags, and the low limits are not shown.
                            if (parentValueType == (int)ValueTypes.Amplitude)
                            {
                                parameterDO.WarnLevel = String.Format("{0:G}", highWarningLevel);
                                parameterDO.AlarmLevel = String.Format("{0:G}", highAlarmLevel);
                            }
                            else
                            {
                                if (can_use_high_warning_level != 0)
                                {
                                    parameterDO.WarnLevel = highWarningLevel.ToString();
                                }
                                if (can_use_low_warning_level != 0)
                                {
                                    // If both high and low limits are enabled, they are shown as
                                    // "high|low", for example "4.5|0.5".
                                    if (parameterDO.WarnLevel != "-")
                                    {
                                        parameterDO.WarnLevel += "|" + lowWarningLevel;
                                    }
                                    else
                                    {
                                        parameterDO.WarnLevel = lowWarningLevel.ToString();
                                    }
                                }
                                if (can_use_high_alarm_level != 0)
                                {
                                    parameterDO.AlarmLevel = highAlarmLevel.ToString();
                                }
                                if (can_use_low_alarm_level != 0)
                                {
                                    if (parameterDO.AlarmLevel != "-")
                                    {
                                        parameterDO.AlarmLevel += "|" + lowAlarmLevel;
                                    }
                                    else
                                    {
                                        parameterDO.AlarmLevel = lowAlarmLevel.ToString();
                                    }
                                }
                            }
                            // Only the high alarm level is passed to the forecast, even when the
                            // parameter also has low levels.
                            dAlarmLevel = highAlarmLevel;
                            break;
                        case ParamRegionTypes.AbsChange:
                            // For example, a high warning of 2.5 with a TIME_INTERVAL of 172800
                            // seconds gives "2.5 / 2 " followed by the days word. Only the high
                            // warning limit is shown.
                            parameterDO.AbsChng = String.Format("{0:G} / {1:G} {2}", highWarningLevel, timeIntervalInDays, strDays);
                            break;
                        case ParamRegionTypes.RelChange:
                            // Same layout with a percent sign, for example "10% / 2 " followed by
                            // the days word.
                            parameterDO.RelChng = String.Format("{0:G}% / {1:G} {2}", highWarningLevel, timeIntervalInDays, strDays);
                            break;
                    }

                    // Slot 0 (the level region) is checked first, then slot 1, then slot 2. The
                    // first slot holding a warning or critical status sets AssetCode. Because this
                    // runs after every row, later rows can raise or clear the code.
                    if ( (EventStatuses[0] == EventStatusTypes.Critical) ||
                            (EventStatuses[0] == EventStatusTypes.CriticalCrossedDown) )
                    {
                        parameterDO.AssetCode = InspRepAssertCode.AlarmOnAlarmLevel;
                    }
                    else if ((EventStatuses[0] == EventStatusTypes.CriticalCrossedUp) ||
                            (EventStatuses[0] == EventStatusTypes.Warning))
                    {
                        parameterDO.AssetCode = InspRepAssertCode.AlarmOnWarningLevel;
                    }
                    else if ((EventStatuses[1] == EventStatusTypes.Critical) ||
                                (EventStatuses[1] == EventStatusTypes.CriticalCrossedDown) ||
                                (EventStatuses[1] == EventStatusTypes.CriticalCrossedUp) ||
                                (EventStatuses[1] == EventStatusTypes.Warning))
                    {
                        parameterDO.AssetCode = InspRepAssertCode.AlarmOnChanged;
                    }
                    else if ((EventStatuses[2] == EventStatusTypes.Critical) ||
                                (EventStatuses[2] == EventStatusTypes.CriticalCrossedDown) ||
                                (EventStatuses[2] == EventStatusTypes.CriticalCrossedUp) ||
                                (EventStatuses[2] == EventStatusTypes.Warning))
                    {
                        parameterDO.AssetCode = InspRepAssertCode.AlarmChangedChanged;
                    }
                    else
                    {
                        parameterDO.AssetCode = InspRepAssertCode.Normal;
                    }

                    // A descriptor is added once for each region row, not once for each parameter.
                    // A parameter with several regions is queued for prognosis several times, and
                    // the last descriptor carries the final AssetCode.
                    if (((m_filter.RegionsFilter == InspRepRegionsFilter.ModelDefinedAndAlarm) && (parameterDO.AssetCode != InspRepAssertCode.Normal)) ||
                        (m_filter.RegionsFilter == InspRepRegionsFilter.ModelDefined))
                    {
                        InspRepParameterDescriptor newValue = new InspRepParameterDescriptor();
                        newValue.Parameter = parameterDO;
                        newValue.AlarmLevel = dAlarmLevel;
                        newValue.PointID = pointID;
                        newValue.ChannelID = channelSettingID;
                        newValue.ParameterID = parameterSettingID;
                        m_ParametersForPrognosis.Add(newValue);
                    }
                }
            }
        }

        /// <summary>
        /// Filled by FillRegionLevels and read by BuildPrognosis; each entry refers to a report
        /// DTO.
        /// </summary>
        private readonly List<InspRepParameterDescriptor> m_ParametersForPrognosis = new List<InspRepParameterDescriptor>();
        /// <summary>
        /// Fetches the machine's history window once, splits it into series per point, channel and
        /// parameter, and runs the prognosis builder for each queued descriptor. A series needs
        /// more than three values; with three or fewer, or with no series for the key, the
        /// parameter gets NoResults.
        /// </summary>
        private void BuildPrognosis(InspRepMachineDO machine, Guid machineID)
        {
            DateTime timeInspTo;
            // CurrentByDate ends the window at the filter's end time; every other mode ends it at
            // machine.InspTo.
            if (m_filter.TimeInterval == InspRepTimeIntervalFilter.CurrentByDate)
            {
                timeInspTo = m_filter.TimeTo;
            }
            else
            {
                // When the machine has no inspection time, a fixed early date is used. The
                // prognosis query then finds nothing after it, and every parameter ends up as
                // NoResults.
                timeInspTo = machine.InspTo == null ? new DateTime(1901, 1, 01) : machine.InspTo.Value;
            }
            // If the history length is longer than the ticks before timeInspTo, subtracting it
            // would go below DateTime.MinValue and throw. In that case the window starts at a
            // fixed early date instead.
            DateTime timeInspFrom = timeInspTo.Ticks < GetInspRepOperationPrognosisBuilder.GetHistoryLeght() ?
                                            new DateTime(1900, 1, 1) :
                                            timeInspTo.AddTicks(-GetInspRepOperationPrognosisBuilder.GetHistoryLeght());

            Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, PrognosisData>>> allData;
            using (SqlCommand drGetTableParams = new SqlCommand(m_Query.GetDataForPrognosis, m_SQLConnection))
            {
                drGetTableParams.CommandTimeout = 0;

                // Both bounds are inclusive in the query's BETWEEN.
                drGetTableParams.Parameters.AddWithValue("@TimeFrom", timeInspFrom);
                drGetTableParams.Parameters.AddWithValue("@TimeTo", timeInspTo);
                // The query names this parameter @MACHINEID. SqlClient matches it here without the
                // "@" prefix.
                drGetTableParams.Parameters.AddWithValue("MachineID", machineID);

                SqlDataAdapter adapter = new SqlDataAdapter(drGetTableParams);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                DataTable dataTable = ds.Tables[0];

                ReadPrognosisData(dataTable, out allData);
            }

            foreach (var parameter in m_ParametersForPrognosis)
            {
                // A parameter queued several times gets a new prognosis object each time, so the
                // result of its last descriptor is the one kept.
                parameter.Parameter.ParamPrognosis = new InspRepParamPrognosisDO();
                if ((!allData.ContainsKey(parameter.PointID)) ||
                    (!allData[parameter.PointID].ContainsKey(parameter.ChannelID)) ||
                    (!allData[parameter.PointID][parameter.ChannelID].ContainsKey(parameter.ParameterID)) ||
                    (allData[parameter.PointID][parameter.ChannelID][parameter.ParameterID].Values.Count <= 3) )
                {
                    // No builder call is made here; for example, a parameter with values at only
                    // three inspections ends up as NoResults.
                    parameter.Parameter.ParamPrognosis.PrognosisStatus = InspRepPrognosisStatus.NoResults;
                }
                else
                {
                    // ToArray copies each series, newest first as ReadPrognosisData built it.
                    double[] Values = allData[parameter.PointID][parameter.ChannelID][parameter.ParameterID].Values.ToArray();
                    long[] Times = allData[parameter.PointID][parameter.ChannelID][parameter.ParameterID].Times.ToArray();
                    GetInspRepOperationPrognosisBuilder prognosisBuilder = new GetInspRepOperationPrognosisBuilder();
                    MachineAlarmPrognosisResult prognosis;
                    // The reference time uses ToFileTime like the series times, so both are in the
                    // same tick scale.
                    if (prognosisBuilder.Prognose(timeInspTo.ToFileTime(), parameter.AlarmLevel, Times,
                                                        Values, out prognosis))
                    {
                        parameter.Parameter.ParamPrognosis.PrognosisStatus = InspRepPrognosisStatus.HaveResults;
                        parameter.Parameter.ParamPrognosis.IsHaveNearData = (prognosis.AlarmNear != -1);
                        parameter.Parameter.ParamPrognosis.IsHaveFarData = (prognosis.AlarmFar != -1);
                        // AlarmNear and AlarmFar are in 100-nanosecond ticks, the same unit as
                        // ToFileTime values, so dividing by 10,000,000 and then by 86,400 gives
                        // days. For example, 1,728,000,000,000 ticks is 20 days. A value of -1
                        // means no result, and it is checked before the converted number is used.
                        float val = prognosis.AlarmNear / 10000000.0f / 86400;
                        parameter.Parameter.ParamPrognosis.Near = (prognosis.AlarmNear != -1) ? val : 0.0f;
                        float valf = prognosis.AlarmFar / 10000000.0f / 86400;
                        parameter.Parameter.ParamPrognosis.Far = (prognosis.AlarmFar != -1) ? valf : 0.0f;
                    }
                    else
                    {
                        parameter.Parameter.ParamPrognosis.PrognosisStatus = InspRepPrognosisStatus.NoResults;
                    }
                }
            }
        }

        /// <summary>
        /// Splits the history table into one PrognosisData per point, channel and parameter, with
        /// Values and Times kept as parallel lists in row order.
        /// </summary>
        private void ReadPrognosisData(DataTable table, out Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, PrognosisData>>> prognosisData)
        {
            prognosisData = new Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, PrognosisData>>>();
            Guid prevPointID = Guid.Empty;
            Guid prevChannelID = Guid.Empty;
            Guid prevParameterID = Guid.Empty;

            int pointIDIndex = GetColIndex(table, "Point_ID");
            int channelSettingIDIndex = GetColIndex(table, "Channel_Setting_ID");
            int parameterSettingIDIndex = GetColIndex(table, "Parameter_Setting_ID");
            int eventTimeIndex = GetColIndex(table, "Event_Time");
            int valueIndex = GetColIndex(table, "Value");
            foreach (DataRow row in table.Rows)
            {
                Guid pointID = new Guid(row[pointIDIndex].ToString());
                Guid channelSettingID = new Guid(row[channelSettingIDIndex].ToString());
                Guid parameterID = new Guid(row[parameterSettingIDIndex].ToString());
                double value = Convert.ToDouble(row[valueIndex]);
                // ToFileTime treats an Unspecified DateTime as local time and converts it to UTC
                // file-time ticks; BuildPrognosis converts its reference time the same way.
                long time = Convert.ToDateTime(row[eventTimeIndex]).ToFileTime();

                // This relies on GetDataForPrognosis ordering rows by point, channel and
                // parameter. Each run of equal keys becomes one series, newest time first. If the
                // order changes, a key that comes back later replaces the series built before it.
                if ((pointID != prevPointID) || (channelSettingID != prevChannelID) || (parameterID != prevParameterID))
                {
                    if (!prognosisData.ContainsKey(pointID))
                    {
                        prognosisData.Add(pointID, new Dictionary<Guid, Dictionary<Guid, PrognosisData>>());
                    }

                    if (!prognosisData[pointID].ContainsKey(channelSettingID))
                    {
                        prognosisData[pointID].Add(channelSettingID, new Dictionary<Guid, PrognosisData>());
                    }

                    if (!prognosisData[pointID][channelSettingID].ContainsKey(parameterID))
                    {
                        prognosisData[pointID][channelSettingID].Add(parameterID, new PrognosisData());
                    }

                    // Each new run replaces any earlier PrognosisData for the key, so only the
                    // values of the last contiguous run are kept.
                    prognosisData[pointID][channelSettingID][parameterID] = new PrognosisData();
                    prognosisData[pointID][channelSettingID][parameterID].Times = new List<long>();
                    prognosisData[pointID][channelSettingID][parameterID].Values = new List<double>();

                    prevPointID = pointID;
                    prevChannelID = channelSettingID;
                    prevParameterID = parameterID;
                }

                // Values and times are appended together, so both lists keep the same length.
                prognosisData[pointID][channelSettingID][parameterID].Values.Add(value);
                prognosisData[pointID][channelSettingID][parameterID].Times.Add(time);
            }
        }

        private int GetColIndex(DataTable tbl, string ColName)
        {
            // This throws a VDSrvException instead of returning -1, so a renamed column fails
            // loudly.
            int GetColIndex = tbl.Columns.IndexOf(ColName);
            // IndexOf gives -1 only when no column matches the name in any letter case.
            if (GetColIndex == -1)
            {
                throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName,
                                            m_ContextObject.DBName, m_OperationName,
                                            MessageType.Error, -1, "GetColIndex",
                                            ResourceLoaderStr.GetString("InvalidColumn"),
                                            ReportType.ToLog);
            }
            else
            {
                return GetColIndex;
            }
        }

        /// <summary>
        /// Integer truncation applies: with a step of 33, machine 1 at 50% gives 0 + (int)16.5 =
        /// 16.
        /// </summary>
        private void SendMachineProgress(int percents)
        {
            // Each machine has an equal slice of the progress. With a step of 20, machine 3 at 50%
            // gives 20*2 + 10 = 50.
            int fullPercents = (m_OneMachinePercentageStep * (m_MachineNumber - 1)) + (int)(((float)percents / (float)100) * m_OneMachinePercentageStep);

            SendProgress(fullPercents, m_Operation, m_ActivityName);
        }
        #endregion
        #region private members

        /// <summary>
        /// Read throughout the operation to pick templates, bind parameter values and apply the
        /// region filter.
        /// </summary>
        private readonly InspRep_FilterDO m_filter;
        /// <summary>
        /// Created once in the constructor and returned by GetResult.
        /// </summary>
        private readonly InspRepDataDO m_RepData;
        /// <summary>
        /// Null until ProcessEventTime sees the first event time; afterwards they hold the earliest
        /// and latest event times read for the whole report.
        /// </summary>
        private DateTime? m_TimeFrom;
        private DateTime? m_TimeTo;
        /// <summary>
        /// Set at the start of DoOperation and used for every progress report, including
        /// SendMachineProgress.
        /// </summary>
        private AsyncOperation m_Operation;
        /// <summary>
        /// Progress share of one machine and the 1-based number of the machine being processed,
        /// both read by SendMachineProgress.
        /// </summary>
        private int m_OneMachinePercentageStep;
        private int m_MachineNumber;
        /// <summary>
        /// Signalled by GetResult to end DoOperation's wait.
        /// </summary>
        private readonly ManualResetEvent m_SendDoneEvent;

        #region Row indexes
        /// <summary>
        /// These are ordinal positions in the parameter query's select list. They must follow any
        /// change to the column order.
        /// </summary>
        private enum PointParameterIndexes
        {
            EventTime = 0,
            MachineEventID,
            PointID,
            ChannelSettingID,
            ParameterSettingID,
            Value,
            ValueType,
            UnitType,
            Name,
            OrderID,
            PhaseName,
        }
        /// <summary>
        /// Ordinal positions in the GetRegimeParameters select list; a column added to that query
        /// has to keep these positions or shift them all together.
        /// </summary>
        private enum RegimeParameterIndexes
        {
            EventTime = 0,
            MachineEventID,
            MachineModelSettingID,
            PointNumber,
            PointID,
            ChannelSettingID,
            ParameterSettingID,
            Value,
            UnitType,
            OrderID,
            Name,
        }
        /// <summary>
        /// Ordinal positions in the GetMonitoringFormulas select list, where Name comes before
        /// OrderID, unlike in RegimeParameterIndexes.
        /// </summary>
        private enum MonitoringFormulasIndexes
        {
            EventTime = 0,
            MachineEventID,
            MachineModelSettingID,
            ParameterSettingID,
            Value,
            UnitType,
            Name,
            OrderID,
        }
        /// <summary>
        /// Matches the column order of the three increment queries: time, value, parameter,
        /// channel, point.
        /// </summary>
        private enum ParameterIncrementIndexes
        {
            Event_Time = 0,
            Value,
            ParameterSettingID,
            /// <summary>
            /// Ordinals 3 and 4 exist only in the point and regime increment queries.
            /// </summary>
            ChannelSettingID,
            PointID,
        }
        #endregion

        /// <summary>
        /// One history series: Values[i] and Times[i] describe the same measurement, newest first,
        /// with times as file-time ticks.
        /// </summary>
        private class PrognosisData
        {
            public List<double> Values;
            public List<long> Times;
        }

        /// <summary>
        /// Wraps a report parameter DTO with what the assembly steps need but the report does not
        /// carry: the event ID and model setting for region lookups, the value type for grouping,
        /// and the increment time.
        /// </summary>
        private class InspRepParameterDOEx
        {
            public InspRepParameterDOEx()
            {
                // BaseDO exists from construction, so the readers can set its fields directly.
                m_BaseDO = new InspRepParameterDO();
            }

            public InspRepParameterDO BaseDO
            {
                get { return this.m_BaseDO; }
                set { this.m_BaseDO = value; }
            }
            public Guid MachineModelSettingID
            {
                get { return this.m_MachineModelSettingID; }
                set { this.m_MachineModelSettingID = value; }
            }
            public Guid MachineEventID
            {
                get { return this.m_MachineEventID; }
                set { this.m_MachineEventID = value; }
            }
            public ValueTypes ValueType
            {
                get { return this.m_ValueType; }
                set { this.m_ValueType = value; }
            }
            public DateTime IncrementTime
            {
                get { return this.m_IncrementTime; }
                set { this.m_IncrementTime = value; }
            }
            private InspRepParameterDO m_BaseDO;
            private Guid m_MachineModelSettingID;
            private Guid m_MachineEventID;
            private ValueTypes m_ValueType;
            private DateTime m_IncrementTime;
        }
        /// <summary>
        /// This is a struct, but Parameter is a reference, so forecasts written through it reach
        /// the report DTO.
        /// </summary>
        private struct InspRepParameterDescriptor
        {
            public InspRepParameterDO Parameter
            {
                get { return this.m_Parameter; }
                set { this.m_Parameter = value; }
            }
            /// <summary>
            /// The high alarm level from the parameter's Level region, or 0 when no Level row had
            /// been seen when the descriptor was queued; BuildPrognosis passes it to Prognose.
            /// </summary>
            public double AlarmLevel
            {
                get { return this.m_AlarmLevel; }
                set { this.m_AlarmLevel = value; }
            }
            /// <summary>
            /// Point, channel and parameter IDs are the keys into the prognosis data; formula
            /// descriptors carry Guid.Empty for point and channel.
            /// </summary>
            public Guid PointID
            {
                get { return this.m_PointID; }
                set { this.m_PointID = value; }
            }
            public Guid ChannelID
            {
                get { return this.m_ChannelID; }
                set { this.m_ChannelID = value; }
            }
            public Guid ParameterID
            {
                get { return this.m_ParameterID; }
                set { this.m_ParameterID = value; }
            }

            private InspRepParameterDO m_Parameter;
            private double m_AlarmLevel;
            private Guid m_PointID;
            private Guid m_ChannelID;
            private Guid m_ParameterID;
        }
        #endregion
    }
}
