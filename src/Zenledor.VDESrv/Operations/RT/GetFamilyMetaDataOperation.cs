/*
 * Loads the trend family metadata of one machine with a single three-statement SQL batch and turns
 * it into a list of TrendsFamilyDO objects holding their parameter entries. DoExecute reads the
 * result sets in a fixed order. The first builds the families and one ContinuousTrendParamDO per
 * row. The second attaches relative bands to remainder-band parameters that the first pass
 * created. The third gathers relative bands whose phase parameters sit in the machine's families
 * into one extra family with an empty ID. The three enums map the column ordinals of the result
 * sets, and every helper reads the reader's current row and shares m_Machine_ID and
 * m_TrendsFamilies.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;


namespace Zenledor.VDESrv.Operations.RT
{
    /// <summary>
    /// Meant to run once per instance: the constructor fixes the machine and the request flags,
    /// DoExecute fills m_TrendsFamilies, and GetResult hands the list out. Nothing resets the list,
    /// so a second DoExecute on the same instance would find the families from the first run
    /// through Find and append their parameters again.
    /// </summary>
    class GetFamilyMetaDataOperation : BaseOperation
    {
        /// <summary>
        /// A batch of three statements separated by semicolons, read back as three result sets in
        /// this order. The first lists every parameter linked to each family of the machine's
        /// model, with band, rotation, phase-successor, remainder-band and child alarm-region
        /// columns, ordered by family order number and then by the parameter's order in its family.
        /// The second lists, for each remainder band in those families, the relative bands linked
        /// to it. The third lists parameters under the machine model whose phase parameters belong
        /// to its families, with one row per vibration channel of the linked online device models,
        /// ordered by parameter and then by channel number.
        /// </summary>
        private const string _SQL_PARAMETRISED_QUERY =
#region SQL parameterized query
        @"
DECLARE @MachineID as UNIQUEIDENTIFIER;
SET @MachineID = '{0}';

DECLARE @PHASE_VALUE_TYPE AS INTEGER
SET @PHASE_VALUE_TYPE = {1};

/*Общее табличное выражение - Формирование таблицы ключей параметров в семействах агрегата*/
WITH FAMILY_SETTINGS_OTV
					(
						MACHINE_ID
						,FAMILY_ID
						,FAMILY_NAME
						,FAMILY_ORDER_NUMBER
						,POINT_ID
						,POINT_NAME
						,SUFFIX
						,POINT_NUMBER
						,ELEMENT_MODEL_IN_MM_SETTING_ID
						,CHANNEL_SETTING_ID
						,DIRECTION_TYPE_SYMBOL
						,PARAMETER_SETTING_ID
						,PARAMETER_ORDER_NUMBER_IN_FAMILY
					) AS
	(
	SELECT		
				TMACHINES.MACHINE_ID
				,TFAMILY.FAMILY_ID
				,TFAMILY.NAME
				,TFAMILY.ORDER_NUMBER
				,TPOINT.POINT_ID
				,TPOINT_SETTINGS.NAME AS POINT_NAME
				,TPOINT_SETTINGS.SUFFIX
				,TPOINT.POINT_NUMBER
				,TPOINT_ELEMENT_MM_LINKS.ELEMENT_MODEL_IN_MM_SETTING_ID
				,TPARAMETERS_FAMILY_LINKS.CHANNEL_SETTING_ID
				,TDIRECTION_TYPES.DIRECTION_TYPE_SYMBOL
				,TPARAMETERS_FAMILY_LINKS.PARAMETER_SETTING_ID
				,TPARAMETERS_FAMILY_LINKS.ORDER_NUMBER AS PARAMETER_ORDER_NUMBER_IN_FAMILY
	FROM         TMACHINES 
					INNER JOIN TMACHINE_MODEL_SETTINGS ON
						TMACHINES.MACHINE_MODEL_SETTING_ID = TMACHINE_MODEL_SETTINGS.MACHINE_MODEL_SETTING_ID 
					INNER JOIN TFAMILY ON
						TMACHINE_MODEL_SETTINGS.MACHINE_MODEL_SETTING_ID = TFAMILY.MACHINE_MODEL_SETTING_ID 
					INNER JOIN TPARAMETERS_FAMILY_LINKS ON 
						TFAMILY.FAMILY_ID = TPARAMETERS_FAMILY_LINKS.FAMILY_ID
					LEFT OUTER JOIN TPOINT ON 
						TPARAMETERS_FAMILY_LINKS.POINT_ID = TPOINT.POINT_ID 
					LEFT OUTER JOIN TPOINT_SETTINGS ON 
						TPOINT.POINT_SETTING_ID = TPOINT_SETTINGS.POINT_SETTING_ID
					LEFT OUTER JOIN TPOINT_ELEMENT_MM_LINKS ON
						TPOINT.POINT_ID = TPOINT_ELEMENT_MM_LINKS.POINT_ID
					LEFT OUTER JOIN TCHANNEL_SETTINGS ON
						TPARAMETERS_FAMILY_LINKS.CHANNEL_SETTING_ID = TCHANNEL_SETTINGS.CHANNEL_SETTING_ID
					LEFT OUTER JOIN TDIRECTION_TYPES ON
						TCHANNEL_SETTINGS.DIRECTION_TYPE_ID = TDIRECTION_TYPES.DIRECTION_TYPE_ID
	WHERE (TMACHINES.MACHINE_ID = @MachineID)
	)
--SELECT * FROM FAMILY_SETTINGS_OTV /*Проверка ОТВ*/

SELECT DISTINCT
		/*FAMILY_SETTINGS_OTV.MACHINE_ID,*/
		FAMILY_SETTINGS_OTV.FAMILY_ID
		,FAMILY_SETTINGS_OTV.FAMILY_NAME
		,FAMILY_SETTINGS_OTV.FAMILY_ORDER_NUMBER
		,FAMILY_SETTINGS_OTV.POINT_ID
		,FAMILY_SETTINGS_OTV.POINT_NAME
		,FAMILY_SETTINGS_OTV.CHANNEL_SETTING_ID
		,ISNULL(CHANNEL_NUMBERS.CHANNEL_NUMBER, -1) AS CHANNEL_NUMBER /*-1 для несоединенных каналов*/
		,FAMILY_SETTINGS_OTV.PARAMETER_ORDER_NUMBER_IN_FAMILY
		,FAMILY_SETTINGS_OTV.PARAMETER_SETTING_ID
		,CASE	WHEN  TPARAMETER_SETTINGS.SIGNAL_TYPE_ID 
					IN (5 /*Частота вращения*/, 6 /*Режимный параметр*/)
					THEN FAMILY_SETTINGS_OTV.POINT_NAME
				WHEN TPARAMETER_SETTINGS.VALUE_TYPE_ID = 5 /*ФАЗА -> Для нее ВСЕГДА ЕСТЬ РОДИТЕЛЬСКИЙ ПАРАМЕТР!!!*/
					THEN ISNULL(CAST(FAMILY_SETTINGS_OTV.POINT_NUMBER AS NVARCHAR) + ' ' + FAMILY_SETTINGS_OTV.DIRECTION_TYPE_SYMBOL + ' ' + FAMILY_SETTINGS_OTV.SUFFIX + ': ', '') + 
						TPARAMETER_SETTINGS.NAME + ' ' + PARENT_PARAMETER_SETTINGS.PARENT_PARAMETER_NAME + '  (' + PARENT_PARAMETER_UNIT_TYPE_ABBREV + ')'
				ELSE ISNULL(CAST(FAMILY_SETTINGS_OTV.POINT_NUMBER AS NVARCHAR) + ' ' + FAMILY_SETTINGS_OTV.DIRECTION_TYPE_SYMBOL + ' ' + FAMILY_SETTINGS_OTV.SUFFIX + ': ', '') + 
					TPARAMETER_SETTINGS.NAME /*dbo.GET_PARAMETER_NAME(FAMILY_SETTINGS_OTV.PARAMETER_SETTING_ID)*/
		END AS PARAMETER_NAME
--		,PARENT_PARAMETER_SETTINGS.PARENT_PARAMETER_NAME
		,TPARAMETER_SETTINGS.ORDER_ID AS PARAMETER_ORDER_ID
		,TPARAMETER_SETTINGS.VALUE_TYPE_ID
		,TPARAMETER_SETTINGS.UNIT_TYPE_ID                       
		,TPARAMETER_SETTINGS.DATA_TYPE_ID 
		,TPARAMETER_SETTINGS.DATA_SIZE_ID 
		,TPARAMETER_SETTINGS.SIGNAL_TYPE_ID                       
		,TPARAMETER_SETTINGS.IS_CALCULATED
		,TBAND_SETTINGS.LOW_BAND_RANGE
		,TBAND_SETTINGS.HIGH_BAND_RANGE
		,TBAND_SETTINGS.BAND_TYPE_ID
		,TRELBAND_SETTINGS.KOEFFICIENT
		,CASE /*Формирование значения в случае отсутствия связи параметра как относительной полосы с номером канала*/
			WHEN ROTATION_QUERY.ROTATION_NUMBER IS NOT NULL THEN ROTATION_QUERY.ROTATION_NUMBER
			WHEN TRELBAND_SETTINGS.KOEFFICIENT IS NOT NULL THEN -1
			ELSE NULL
		END AS ROTATION_NUMBER
		,ISNULL(SUCCESSORS.VALUE_TYPE_ID, 0) AS HAS_PHASE /*True - значение, не равное нулю*/
		,TREMBAND_SETTINGS.REMBAND_SETTING_ID /*Является ли данный параметр полосой-остатком*/
		,UNION_CHAINS.DST_PARAMETER_SETTING_ID AS CHILD_PARAMETER_SETTING_ID
		,UNION_CHAINS.PARAM_REGION_TYPE_ID
		,UNION_CHAINS.HIGH_ALARM_LEVEL
		,UNION_CHAINS.HIGH_WARNING_LEVEL
		,UNION_CHAINS.LOW_ALARM_LEVEL
		,UNION_CHAINS.LOW_WARNING_LEVEL
		,UNION_CHAINS.HAVE_HIGH_ALARM_LEVEL
		,UNION_CHAINS.HAVE_HIGH_WARNING_LEVEL
		,UNION_CHAINS.HAVE_LOW_ALARM_LEVEL
		,UNION_CHAINS.HAVE_LOW_WARNING_LEVEL
FROM       FAMILY_SETTINGS_OTV 
			INNER JOIN TPARAMETER_SETTINGS ON
				FAMILY_SETTINGS_OTV.PARAMETER_SETTING_ID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID
			LEFT JOIN
			(
			SELECT	TPARAMETER_SETTINGS.NAME AS PARENT_PARAMETER_NAME
					,TUNIT_TYPES.UNIT_TYPE_ABBREV AS PARENT_PARAMETER_UNIT_TYPE_ABBREV
					,TPARAMS_IN_EM_LINKS.DST_PARAMETER_SETTING_ID
					,TPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_ID AS PARENT_PARAMETER_SETTING_ID
					,TPHASE_SETTINGS.PARAMETER_SETTING_ID
			FROM	TPARAMS_IN_EM_LINKS 
						INNER JOIN TPARAMETER_SETTINGS ON 
							TPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_ID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID 
						INNER JOIN TPHASE_SETTINGS ON 
							TPARAMS_IN_EM_LINKS.DST_PARAMETER_SETTING_ID = TPHASE_SETTINGS.PARAMETER_SETTING_ID 
						INNER JOIN TUNIT_TYPES ON 
							TPARAMETER_SETTINGS.UNIT_TYPE_ID = TUNIT_TYPES.UNIT_TYPE_ID
			) AS PARENT_PARAMETER_SETTINGS ON
				FAMILY_SETTINGS_OTV.PARAMETER_SETTING_ID = PARENT_PARAMETER_SETTINGS.DST_PARAMETER_SETTING_ID
			LEFT JOIN
					(
					SELECT	TPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_ID
							,TPARAMETER_SETTINGS.VALUE_TYPE_ID
					FROM	TPARAMS_IN_EM_LINKS INNER JOIN TPARAMETER_SETTINGS ON 
								TPARAMS_IN_EM_LINKS.DST_PARAMETER_SETTING_ID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID
									AND 
								TPARAMETER_SETTINGS.VALUE_TYPE_ID = @PHASE_VALUE_TYPE
					) AS SUCCESSORS /*Таблица наследников параметров модели элемента*/ ON
					FAMILY_SETTINGS_OTV.PARAMETER_SETTING_ID = SUCCESSORS.SRC_PARAMETER_SETTING_ID
			LEFT JOIN 
				(
				SELECT DISTINCT 
					UNION_OF_CHILDS.SRC_PARAMETER_SETTING_ID
					,UNION_OF_CHILDS.DST_PARAMETER_SETTING_ID
					,TREGION_SETTINGS.PARAM_REGION_TYPE_ID
					,TREGION_SETTINGS.HIGH_ALARM_LEVEL
					,TREGION_SETTINGS.HIGH_WARNING_LEVEL
					,TREGION_SETTINGS.LOW_ALARM_LEVEL
					,TREGION_SETTINGS.LOW_WARNING_LEVEL
					,TREGION_SETTINGS.HAVE_HIGH_ALARM_LEVEL
					,TREGION_SETTINGS.HAVE_HIGH_WARNING_LEVEL
					,TREGION_SETTINGS.HAVE_LOW_ALARM_LEVEL
					,TREGION_SETTINGS.HAVE_LOW_WARNING_LEVEL
				FROM         
					(
					SELECT     SRC_PARAMETER_SETTING_ID, DST_PARAMETER_SETTING_ID
                    FROM          TPARAMS_IN_EM_LINKS
						UNION ALL
					SELECT     SRC_PARAMETER_SETTING_ID, DST_PARAMETER_SETTING_ID
                    FROM         TPARAMS_IN_MM_LINKS
					) AS UNION_OF_CHILDS /*Объединенная таблица наследников 1-го уровня параметров агрегата*/
						INNER JOIN TREGION_SETTINGS ON 
							UNION_OF_CHILDS.DST_PARAMETER_SETTING_ID = TREGION_SETTINGS.PARAMETER_SETTING_ID
				) AS UNION_CHAINS /*Таблица уставок всех параметров агрегата*/ ON
				FAMILY_SETTINGS_OTV.PARAMETER_SETTING_ID = UNION_CHAINS.SRC_PARAMETER_SETTING_ID
			LEFT JOIN
				(
				SELECT DISTINCT CHANNEL_SETTING_ID, CHANNEL_NUMBER, POINT_ID
				FROM
					(
					SELECT     CHANNEL_SETTING_ID, CHANNEL_NUMBER, POINT_ID
					FROM         TONL_DEV_VIBRO_CH_LINKS
						UNION ALL
					SELECT     CHANNEL_SETTING_ID, CHANNEL_NUMBER, POINT_ID
					FROM         TONL_DEV_TACHO_CH_LINKS
						UNION ALL
					SELECT     CHANNEL_SETTING_ID, CHANNEL_NUMBER, POINT_ID
					FROM         TONL_DEV_SAU_CH_LINKS				
					) AS CHANNELS_UNION
				) AS CHANNEL_NUMBERS ON
				FAMILY_SETTINGS_OTV.CHANNEL_SETTING_ID = CHANNEL_NUMBERS.CHANNEL_SETTING_ID
                    AND
                FAMILY_SETTINGS_OTV.POINT_ID = CHANNEL_NUMBERS.POINT_ID
			LEFT JOIN TBAND_SETTINGS ON
				FAMILY_SETTINGS_OTV.PARAMETER_SETTING_ID = TBAND_SETTINGS.PARAMETER_SETTING_ID
			LEFT JOIN TRELBAND_SETTINGS ON
				TBAND_SETTINGS.BAND_SETTING_ID = TRELBAND_SETTINGS.BAND_SETTING_ID
			LEFT JOIN TROTATION_SETTINGS ON
				TRELBAND_SETTINGS.ROTATION_SETTING_ID = TROTATION_SETTINGS.ROTATION_SETTING_ID
			LEFT JOIN
				(
				/*Формируется запрос получения номера тахоканала TONL_DEV_TACHO_CH_LINKS.CHANNEL_NUMBER для оборотной, связанной с виброточкой*/
				SELECT	TRELBAND_SETTINGS.BAND_SETTING_ID
						,TONL_DEV_TACHO_CH_LINKS.CHANNEL_NUMBER AS ROTATION_NUMBER
						,TELEMENT_MODEL_IN_MM_SETTINGS.ELEMENT_MODEL_IN_MM_SETTING_ID
				FROM	TRELBAND_SETTINGS 
							INNER JOIN TROTATION_SETTINGS ON 
								TRELBAND_SETTINGS.ROTATION_SETTING_ID = TROTATION_SETTINGS.ROTATION_SETTING_ID 
							INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS ON 
								TROTATION_SETTINGS.ELEMENT_MODEL_SETTING_ID = TELEMENT_MODEL_IN_MM_SETTINGS.ELEMENT_MODEL_SETTING_ID 
							INNER JOIN TROTATION_FREQUENCY_LINKS ON 
								TROTATION_SETTINGS.ROTATION_SETTING_ID = TROTATION_FREQUENCY_LINKS.ROTATION_SETTING_ID AND 
								TELEMENT_MODEL_IN_MM_SETTINGS.ELEMENT_MODEL_IN_MM_SETTING_ID = TROTATION_FREQUENCY_LINKS.ELEMENT_MODEL_IN_MM_SETTING_ID 
							INNER JOIN TONL_DEV_TACHO_CH_LINKS ON 
								TROTATION_FREQUENCY_LINKS.CHANNEL_SETTING_ID = TONL_DEV_TACHO_CH_LINKS.CHANNEL_SETTING_ID
				) AS ROTATION_QUERY ON
					FAMILY_SETTINGS_OTV.ELEMENT_MODEL_IN_MM_SETTING_ID = ROTATION_QUERY.ELEMENT_MODEL_IN_MM_SETTING_ID
						AND
					TBAND_SETTINGS.BAND_SETTING_ID = ROTATION_QUERY.BAND_SETTING_ID
			LEFT JOIN TREMBAND_SETTINGS ON
				TBAND_SETTINGS.BAND_SETTING_ID = TREMBAND_SETTINGS.BAND_SETTING_ID

ORDER BY FAMILY_SETTINGS_OTV.FAMILY_ORDER_NUMBER, FAMILY_SETTINGS_OTV.PARAMETER_ORDER_NUMBER_IN_FAMILY

; /*Разделитель запросов*/

/*Общее табличное выражение*/ 
/*Формирование таблицы ключей параметров полос-остатков в семействах агрегата*/
WITH FAMILY_REMBANDS_OTV
					(
						FAMILY_ID
						,POINT_ID
						,PARAMETER_SETTING_ID
						,REMBAND_SETTING_ID
					) AS
	(
	SELECT		
				TFAMILY.FAMILY_ID
				,TPARAMETERS_FAMILY_LINKS.POINT_ID
				,TPARAMETERS_FAMILY_LINKS.PARAMETER_SETTING_ID
				,TREMBAND_SETTINGS.REMBAND_SETTING_ID
	FROM         TMACHINES 
					INNER JOIN TMACHINE_MODEL_SETTINGS ON
						TMACHINES.MACHINE_MODEL_SETTING_ID = TMACHINE_MODEL_SETTINGS.MACHINE_MODEL_SETTING_ID 
					INNER JOIN TFAMILY ON
						TMACHINE_MODEL_SETTINGS.MACHINE_MODEL_SETTING_ID = TFAMILY.MACHINE_MODEL_SETTING_ID 
					INNER JOIN TPARAMETERS_FAMILY_LINKS ON 
						TFAMILY.FAMILY_ID = TPARAMETERS_FAMILY_LINKS.FAMILY_ID
					INNER JOIN TBAND_SETTINGS ON
						TPARAMETERS_FAMILY_LINKS.PARAMETER_SETTING_ID = TBAND_SETTINGS.PARAMETER_SETTING_ID
					INNER JOIN TREMBAND_SETTINGS ON
						TBAND_SETTINGS.BAND_SETTING_ID = TREMBAND_SETTINGS.BAND_SETTING_ID
	WHERE (TMACHINES.MACHINE_ID = @MachineID)
	)
--SELECT * FROM FAMILY_REMBANDS_OTV /*Проверка ОТВ*/

SELECT DISTINCT 
		FAMILY_REMBANDS_OTV.FAMILY_ID AS PARENT_FAMILY_ID
--		,FAMILY_REMBANDS_OTV.POINT_ID AS PARENT_POINT_ID
		,FAMILY_REMBANDS_OTV.PARAMETER_SETTING_ID AS PARENT_PARAMETER_SETTING_ID
		,TPARAMETER_SETTINGS.PARAMETER_SETTING_ID
		,TPARAMETER_SETTINGS.NAME
		,TPARAMETER_SETTINGS.VALUE_TYPE_ID
		,TPARAMETER_SETTINGS.UNIT_TYPE_ID                       
		,TPARAMETER_SETTINGS.DATA_TYPE_ID 
		,TPARAMETER_SETTINGS.DATA_SIZE_ID 
		,TPARAMETER_SETTINGS.SIGNAL_TYPE_ID                       
		,TPARAMETER_SETTINGS.IS_CALCULATED
		,TPARAMETER_SETTINGS.ORDER_ID
--		,TREMBAND_RELBAND_LINKS.BAND_SETTING_ID
		,TBAND_SETTINGS.LOW_BAND_RANGE
		,TBAND_SETTINGS.HIGH_BAND_RANGE
		,TBAND_SETTINGS.BAND_TYPE_ID
		,TRELBAND_SETTINGS.KOEFFICIENT
		,CASE /*Формирование значения в случае отсутствия связи параметра как относительной полосы с номером канала*/
			WHEN ROTATION_QUERY.ROTATION_NUMBER IS NOT NULL THEN ROTATION_QUERY.ROTATION_NUMBER
			WHEN TRELBAND_SETTINGS.KOEFFICIENT IS NOT NULL THEN -1
			ELSE NULL
		END AS ROTATION_NUMBER
--      ,ROTATION_QUERY.ELEMENT_MODEL_IN_MM_SETTING_ID
		,ISNULL(SUCCESSORS.VALUE_TYPE_ID, 0) AS HAS_PHASE /*True - значение, не равное нулю*/
FROM	FAMILY_REMBANDS_OTV
			INNER JOIN TREMBAND_RELBAND_LINKS ON
				FAMILY_REMBANDS_OTV.REMBAND_SETTING_ID = TREMBAND_RELBAND_LINKS.REMBAND_SETTING_ID
			INNER JOIN TBAND_SETTINGS ON
				TREMBAND_RELBAND_LINKS.BAND_SETTING_ID = TBAND_SETTINGS.BAND_SETTING_ID
			INNER JOIN TPARAMETER_SETTINGS ON
				TBAND_SETTINGS.PARAMETER_SETTING_ID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID
			INNER JOIN TRELBAND_SETTINGS ON
				TBAND_SETTINGS.BAND_SETTING_ID = TRELBAND_SETTINGS.BAND_SETTING_ID
			INNER JOIN TPOINT_ELEMENT_MM_LINKS ON
				FAMILY_REMBANDS_OTV.POINT_ID = TPOINT_ELEMENT_MM_LINKS.POINT_ID
			INNER JOIN
				(
				/*Формируется запрос получения номера тахоканала TONL_DEV_TACHO_CH_LINKS.CHANNEL_NUMBER для оборотной, связанной с виброточкой*/
				SELECT	TRELBAND_SETTINGS.BAND_SETTING_ID
						,TONL_DEV_TACHO_CH_LINKS.CHANNEL_NUMBER AS ROTATION_NUMBER
						,TELEMENT_MODEL_IN_MM_SETTINGS.ELEMENT_MODEL_IN_MM_SETTING_ID
				FROM	TRELBAND_SETTINGS 
							INNER JOIN TROTATION_SETTINGS ON 
								TRELBAND_SETTINGS.ROTATION_SETTING_ID = TROTATION_SETTINGS.ROTATION_SETTING_ID 
							INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS ON 
								TROTATION_SETTINGS.ELEMENT_MODEL_SETTING_ID = TELEMENT_MODEL_IN_MM_SETTINGS.ELEMENT_MODEL_SETTING_ID 
							INNER JOIN TROTATION_FREQUENCY_LINKS ON 
								TROTATION_SETTINGS.ROTATION_SETTING_ID = TROTATION_FREQUENCY_LINKS.ROTATION_SETTING_ID AND 
								TELEMENT_MODEL_IN_MM_SETTINGS.ELEMENT_MODEL_IN_MM_SETTING_ID = TROTATION_FREQUENCY_LINKS.ELEMENT_MODEL_IN_MM_SETTING_ID 
							INNER JOIN TONL_DEV_TACHO_CH_LINKS ON 
								TROTATION_FREQUENCY_LINKS.CHANNEL_SETTING_ID = TONL_DEV_TACHO_CH_LINKS.CHANNEL_SETTING_ID
				) AS ROTATION_QUERY ON
					TBAND_SETTINGS.BAND_SETTING_ID = ROTATION_QUERY.BAND_SETTING_ID
						AND 
					TPOINT_ELEMENT_MM_LINKS.ELEMENT_MODEL_IN_MM_SETTING_ID = ROTATION_QUERY.ELEMENT_MODEL_IN_MM_SETTING_ID
			LEFT JOIN
					(
					SELECT	TPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_ID
							,TPARAMETER_SETTINGS.VALUE_TYPE_ID
					FROM	TPARAMS_IN_EM_LINKS INNER JOIN TPARAMETER_SETTINGS ON 
								TPARAMS_IN_EM_LINKS.DST_PARAMETER_SETTING_ID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID
									AND 
								TPARAMETER_SETTINGS.VALUE_TYPE_ID = @PHASE_VALUE_TYPE
					) AS SUCCESSORS /*Таблица наследников параметров модели элемента*/ ON
					TPARAMETER_SETTINGS.PARAMETER_SETTING_ID = SUCCESSORS.SRC_PARAMETER_SETTING_ID

; /*Разделитель запросов*/

-- СПИСОК ВСЕХ ПАРАМЕТРОВ ПОД АГРЕГАТОМ, ЧЬИ ФАЗЫ ВХОДЯТ В СЕМЕЙСТВА ПАРАМЕТРОВ
-- (САМИ РОДИТЕЛЬСКИЕ ПАРАМЕТРЫ МОГУТ БЫТЬ НЕ ДОБАВЛЕНЫ В СЕМЕЙСТВА !)
SELECT DISTINCT 
					TONL_DEV_VIBRO_CH_LINKS.CHANNEL_SETTING_ID
					,TONL_DEV_VIBRO_CH_LINKS.CHANNEL_NUMBER
                    ,TPARAMETER_SETTINGS.PARAMETER_SETTING_ID
					,TPARAMETER_SETTINGS.NAME AS PARAMETER_NAME
					,TPARAMETER_SETTINGS.ORDER_ID AS PARAMETER_ORDER_ID
					,TPARAMETER_SETTINGS.VALUE_TYPE_ID
					,TPARAMETER_SETTINGS.UNIT_TYPE_ID
					,TPARAMETER_SETTINGS.DATA_TYPE_ID
					,TPARAMETER_SETTINGS.DATA_SIZE_ID
					,TPARAMETER_SETTINGS.SIGNAL_TYPE_ID
					,TPARAMETER_SETTINGS.IS_CALCULATED
					,TBAND_SETTINGS.LOW_BAND_RANGE
					,TBAND_SETTINGS.HIGH_BAND_RANGE
					,TBAND_SETTINGS.BAND_TYPE_ID
					,TRELBAND_SETTINGS.KOEFFICIENT
					,TROTATION_SETTINGS.ROTATION_NUMBER
					,TPARAMS_IN_EM_LINKS.DST_PARAMETER_SETTING_ID AS PHASE_PARAMETER_SETTING_ID
					,TPHASE_SETTINGS.PHASE_SETTING_ID
FROM		TBAND_SETTINGS 
					INNER JOIN TMACHINES 
					INNER JOIN TMACHINE_MODEL_SETTINGS ON 
						TMACHINES.MACHINE_MODEL_SETTING_ID = TMACHINE_MODEL_SETTINGS.MACHINE_MODEL_SETTING_ID 
					INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS ON 
                      TMACHINE_MODEL_SETTINGS.MACHINE_MODEL_SETTING_ID = TELEMENT_MODEL_IN_MM_SETTINGS.MACHINE_MODEL_SETTING_ID 
					INNER JOIN TPARAMS_IN_EM_LINKS ON 
                      TELEMENT_MODEL_IN_MM_SETTINGS.ELEMENT_MODEL_SETTING_ID = TPARAMS_IN_EM_LINKS.ELEMENT_MODEL_SETTING_ID 
					INNER JOIN TPHASE_SETTINGS ON 
						TPARAMS_IN_EM_LINKS.DST_PARAMETER_SETTING_ID = TPHASE_SETTINGS.PARAMETER_SETTING_ID 
					INNER JOIN TPARAMETER_SETTINGS ON 
						TPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_ID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID ON 
						TBAND_SETTINGS.PARAMETER_SETTING_ID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID 
					INNER JOIN TRELBAND_SETTINGS ON 
						TBAND_SETTINGS.BAND_SETTING_ID = TRELBAND_SETTINGS.BAND_SETTING_ID 
					INNER JOIN TROTATION_SETTINGS ON 
						TRELBAND_SETTINGS.ROTATION_SETTING_ID = TROTATION_SETTINGS.ROTATION_SETTING_ID 
					INNER JOIN TONL_DEV_MODEL_MM_SETTING_LINKS ON 
						TMACHINE_MODEL_SETTINGS.MACHINE_MODEL_SETTING_ID = TONL_DEV_MODEL_MM_SETTING_LINKS.MACHINE_MODEL_SETTING_ID 
					INNER JOIN TONL_DEV_VIBRO_CH_LINKS ON 
                      TONL_DEV_MODEL_MM_SETTING_LINKS.ONLINE_DEVICE_MODEL_ID = TONL_DEV_VIBRO_CH_LINKS.ONLINE_DEVICE_MODEL_ID
WHERE	/*TMACHINES.MACHINE_ID = @MachineID AND*/
		TPHASE_SETTINGS.PARAMETER_SETTING_ID IN 
			(
			SELECT	TPARAMETERS_FAMILY_LINKS.PARAMETER_SETTING_ID
			FROM	TMACHINES 
						INNER JOIN TMACHINE_MODEL_SETTINGS ON 
							TMACHINES.MACHINE_MODEL_SETTING_ID = TMACHINE_MODEL_SETTINGS.MACHINE_MODEL_SETTING_ID 
						INNER JOIN TFAMILY ON 
							TMACHINE_MODEL_SETTINGS.MACHINE_MODEL_SETTING_ID = TFAMILY.MACHINE_MODEL_SETTING_ID 
						INNER JOIN TPARAMETERS_FAMILY_LINKS ON 
							TFAMILY.FAMILY_ID = TPARAMETERS_FAMILY_LINKS.FAMILY_ID
			 WHERE	TMACHINES.MACHINE_ID = @MachineID
			)
ORDER BY TPARAMETER_SETTINGS.PARAMETER_SETTING_ID, TONL_DEV_VIBRO_CH_LINKS.CHANNEL_NUMBER";
#endregion
        /// <summary>
        /// Column ordinals of the first result set, in the order its SELECT lists them, from
        /// FAMILY_ID = 0 up to HAVE_LOW_WARNING_LEVEL = 33. Adding, removing or moving a column in
        /// that SELECT shifts every later ordinal, so this enum has to change together with it.
        /// </summary>
        private enum FamilyMetadataIndexes
        {
            FAMILY_ID = 0,                          // Идентификатор семейства
            FAMILY_NAME = 1,                        // Название семейства
            FAMILY_ORDER_NUMBER,                    // Порядковый номер семейства в списке
            POINT_ID,                               // Идентификатор точки
            POINT_NAME,                             // Название точки
            CHANNEL_SETTING_ID,                     // Идентификатор настройки канала
            /// <summary>
            /// The query substitutes -1 when no vibration, tacho or SAU channel link matches both
            /// the channel setting and the point, so GetInt32 never meets a NULL in this column.
            /// </summary>
            CHANNEL_NUMBER,                         // Номер канала
            PARAMETER_ORDER_NUMBER_IN_FAMILY,       // Порядковый номер параметра в семействе
            PARAMETER_SETTING_ID,                   // Идентификатор настройки параметра
            /// <summary>
            /// Built in SQL. For the two signal types listed in the CASE it is the point name
            /// alone. Otherwise it is a prefix of point number, direction symbol and suffix
            /// followed by the parameter name: point 3, symbol V and suffix A give "3 V A: " in
            /// front of the name. If any piece of the prefix is NULL, ISNULL drops the whole
            /// prefix. Phase rows also append the parent parameter's name and its unit abbreviation
            /// in parentheses.
            /// </summary>
            PARAMETER_NAME,                         // Имя параметра
            PARAMETER_ORDER_ID,                     // Идентификатор (меткодата) параметра
            VALUE_TYPE_ID,                          // Тип значения параметра - переменная ферзя состояния : двплитуда, фаза, положение, ...
            UNIT_TYPE_ID,                           // Тип единиц измерения параметра
            DATA_TYPE_ID,                           // Тип данных параметра
            DATA_SIZE_ID,                           // Размер данных параметра
            SIGNAL_TYPE_ID,                         // Тип сигнала параметра
            IS_CALCULATED,                          // Способ задания параметра : вычислемый/невычислемый
            LOW_BAND_RANGE,                         // Нижняя граница диапазона
            HIGH_BAND_RANGE,                        // Верхняя граница диапазона
            BAND_TYPE_ID,                           // Тип полосы
            KOEFFICIENT,                            // Коэффициент относительной полосы
            /// <summary>
            /// Filled by the query's CASE. It is the tacho channel number when the band's rotation
            /// setting resolves to a tacho channel for the point's element model. It is -1 when the
            /// row is a relative band (KOEFFICIENT present) with no such link. It is NULL on all
            /// other rows.
            /// </summary>
            ROTATION_NUMBER,                        // Номер параметра для относительной полосы
            /// <summary>
            /// ISNULL of the value type of a phase child found through TPARAMS_IN_EM_LINKS, so it
            /// holds either the phase value type number substituted as {1} or 0. A nonzero value
            /// means the parameter has a phase.
            /// </summary>
            HAS_PHASE,                              // Содержит ли параметр фазу
            /// <summary>
            /// Non-null when the parameter's band has a TREMBAND_SETTINGS row.
            /// _CreateParameterProperty then builds a RemBandProperties, which the second result
            /// set fills with its relative bands.
            /// </summary>
            REMBAND_SETTING_ID,                     // Полоса-остаток
            /// <summary>
            /// A first-level child, from the union of element-model and machine-model links, that
            /// has a TREGION_SETTINGS row. When no such child exists this column and every region
            /// column after it are NULL, and _AddRegionTo is skipped.
            /// </summary>
            CHILD_PARAMETER_SETTING_ID,             // Идентификатор дочернего параметра
            PARAM_REGION_TYPE_ID,                    // Идентификатор типа зоны параметра
            HIGH_ALARM_LEVEL,                       // Верхняя граница аварийной зоны
            HIGH_WARNING_LEVEL,                     // Верхняя граница предупредительной зоны
            LOW_ALARM_LEVEL,                        // Нижняя граница аварийной зоны
            LOW_WARNING_LEVEL,                      // Нижняя граница предупредительной зоны
            HAVE_HIGH_ALARM_LEVEL,                  // Есть ли верхняя граница аварийной зоны
            HAVE_HIGH_WARNING_LEVEL,                // Есть ли верхняя граница предупредительной зоны
            HAVE_LOW_ALARM_LEVEL,                   // Есть ли нижняя граница аварийной зоны
            HAVE_LOW_WARNING_LEVEL                  // Есть ли нижняя граница предупредительной зоны
        }
        /// <summary>
        /// Column ordinals of the third result set. When reading the second result set,
        /// _FillPropertyAsBandProperty also uses the band ordinals 11 to 15 from this enum. That
        /// works because RemBandMetaDataIndexes puts LOW_BAND_RANGE through ROTATION_NUMBER at the
        /// same ordinals.
        /// </summary>
        private enum RelBandWithPhasesMetaDataIndexes
        {
            CHANNEL_SETTING_ID,                     // Идентификатор настройки канала
            CHANNEL_NUMBER,                         // Номер канала
            PARAMETER_SETTING_ID,                   // Идентификатор настройки параметра
            PARAMETER_NAME,                         // Имя параметра
            PARAMETER_ORDER_ID,                     // Идентификатор (меткодата) параметра
            VALUE_TYPE_ID,                          // Тип значения параметра - переменная ферзя состояния : двплитуда, фаза, положение, ...
            UNIT_TYPE_ID,                           // Тип единиц измерения параметра
            DATA_TYPE_ID,                           // Тип данных параметра
            DATA_SIZE_ID,                           // Размер данных параметра
            SIGNAL_TYPE_ID,                         // Тип сигнала параметра
            IS_CALCULATED,                          // Способ задания параметра : вычислемый/невычислемый
            LOW_BAND_RANGE,                         // Нижняя граница диапазона
            HIGH_BAND_RANGE,                        // Верхняя граница диапазона
            BAND_TYPE_ID,                           // Тип полосы
            KOEFFICIENT,                            // Коэффициент относительной полосы
            /// <summary>
            /// Taken straight from TROTATION_SETTINGS.ROTATION_NUMBER, whereas the first two result
            /// sets resolve it to a tacho channel number.
            /// </summary>
            ROTATION_NUMBER,                        // Номер параметра для относительной полосы
            /// <summary>
            /// The parameter linked as phase destination of this row's parameter. It becomes the
            /// second of the two entries that _FillRelBandPropertiesHierarchy adds per row.
            /// </summary>
            PHASE_PARAMETER_SETTING_ID              // Идентификатор довесочного параметра
        }
        /// <summary>
        /// Column ordinals of the second result set. Each row is one relative band linked to a
        /// remainder band, and PARENT_FAMILY_ID with PARENT_PARAMETER_SETTING_ID identify the
        /// remainder-band parameter that owns it. The query's inner join with the rotation lookup
        /// keeps only bands whose rotation setting leads to a tacho channel for the point's element
        /// model.
        /// </summary>
        private enum RemBandMetaDataIndexes
        {
            PARENT_FAMILY_ID = 0,                   // Идентификатор семейства
            PARENT_PARAMETER_SETTING_ID,            // Идентификатор родительского параметра
            PARAMETER_SETTING_ID,                   // Идентификатор настройки параметра
            NAME,                                   // Имя параметра
            VALUE_TYPE_ID,                          // Тип значения параметра - переменная ферзя состояния : двплитуда, фаза, положение, ...
            UNIT_TYPE_ID,                           // Тип единиц измерения параметра
            DATA_TYPE_ID,                           // Тип данных параметра
            DATA_SIZE_ID,                           // Размер данных параметра
            SIGNAL_TYPE_ID,                         // Тип сигнала параметра
            IS_CALCULATED,                          // Способ задания параметра : вычислемый/невычислемый
            ORDER_ID,                               // Идентификатор (меткодата) параметра
            LOW_BAND_RANGE,                         // Нижняя граница диапазона
            HIGH_BAND_RANGE,                        // Верхняя граница диапазона
            BAND_TYPE_ID,                           // Тип полосы
            KOEFFICIENT,                            // Коэффициент относительной полосы
            ROTATION_NUMBER,                        // Номер параметра для относительной полосы
            /// <summary>
            /// Ordinal 16. It is read through this enum even when the other band columns of the
            /// same row are read through RelBandWithPhasesMetaDataIndexes, where ordinal 16 is the
            /// phase parameter ID instead.
            /// </summary>
            HAS_PHASE                               // Содержит ли параметр фазу
        }

        /// <summary>
        /// The machine whose families are loaded. It is substituted into the SQL as {0} and copied
        /// into every family and data identifier built here.
        /// </summary>
        private readonly Guid m_Machine_ID;

        /// <summary>
        /// Accumulates the output of all three result sets. Families are appended in the order they
        /// are first seen, and GetResult returns this list instance itself.
        /// </summary>
        private readonly List<TrendsFamilyDO> m_TrendsFamilies;

        /// <summary>
        /// Set to ValueTypes.Phase in the constructor. Its integer value becomes {1} in the SQL and
        /// chooses which children are counted in the HAS_PHASE columns.
        /// </summary>
        private readonly ValueTypes m_PhaseValueType;

        /// <summary>
        /// Formats the batch each time it is read: {0} becomes the machine GUID in its default
        /// hyphenated form inside the quoted literal, and {1} becomes the integer phase value type.
        /// Any literal brace added to the SQL text must be doubled, or string.Format throws
        /// FormatException.
        /// </summary>
        private string _SQL_String
        {
            get
            {
                return string.Format(_SQL_PARAMETRISED_QUERY, m_Machine_ID, (int)m_PhaseValueType);
            }
        }

        /// <summary>
        /// Stores the machine ID and marks the operation as a data read that requests BlockForRead
        /// with S rights and uses SQL. DoExecute runs its query on m_SQLConnection, so that
        /// connection must be open by the time DoExecute runs.
        /// </summary>
        public GetFamilyMetaDataOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID)
            : base(parentOperation, contextObject)
        {
            // The display name of the operation comes from a localized resource key.
            m_OperationName = ResourceLoaderStr.GetString("RTOpName_GetFamilyMetaData");

            m_Machine_ID = machineID;

            m_TrendsFamilies = new List<TrendsFamilyDO>();

            m_PhaseValueType = ValueTypes.Phase;

            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;
        }

        /// <summary>
        /// Reads the three result sets strictly in order, moving on with NextResult. The second
        /// loop looks families up by ID among those the first loop built, so the order cannot
        /// change, and the third loop appends its group of relative bands after all real families.
        /// </summary>
        public override void DoExecute()
        {
            // The using blocks dispose of the command and the reader when the method leaves,
            // including when a helper throws partway through a result set.
            using (var dataCommand = new SqlCommand(_SQL_String, m_SQLConnection))
            {
                using (var reader = dataCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Families are matched by FamilyId, not by position, so a family still
                        // gets exactly one TrendsFamilyDO when its rows interleave with another
                        // family's, as they can when two families share an order number.
                        var FamilyID = reader.GetGuid((int)FamilyMetadataIndexes.FAMILY_ID);
                        var trendsFamilyDO = m_TrendsFamilies.Find(x => x.FamilyId.Equals(FamilyID));
                        if (trendsFamilyDO == null)
                        {
                            trendsFamilyDO = _CreateNewTrendsFamilyDO(FamilyID, reader);
                            m_TrendsFamilies.Add(trendsFamilyDO);
                        }
                        // Each row adds its own entry, with no merging by parameter ID. A
                        // parameter that yields several rows, for example through several child
                        // region settings, therefore appears once per row.
                        _AddParameterTo(trendsFamilyDO, reader);
                    }

                    // Take parent parameter identifier
                    reader.NextResult();
                    // Second result set: each row is a relative band to attach to a remainder-band
                    // parameter that the first pass created.
                    while (reader.Read())
                    {
                        var ParentFamilyID = reader.GetGuid((int)RemBandMetaDataIndexes.PARENT_FAMILY_ID);
                        var ParentParameterSettingID = reader.GetGuid((int)RemBandMetaDataIndexes.PARENT_PARAMETER_SETTING_ID);

                        // Find parent parameter
                        ParameterProperties RemBandProperty = null;
                        // Precondition: the parent family was created by the first pass. If it is
                        // missing, Find returns null and the foreach throws
                        // NullReferenceException.
                        var parentTrendsFamilyDO = m_TrendsFamilies.Find(x => x.FamilyId.Equals(ParentFamilyID));
                        foreach (var parameterDO in parentTrendsFamilyDO.Parameters)
                        {
                            // The first parameter with that ID is taken. If the family holds
                            // several entries with the same ID, only the first receives the band.
                            if (parameterDO.ParamProps.Identifier.Equals(ParentParameterSettingID))
                            {
                                RemBandProperty = parameterDO.ParamProps;
                                break;
                            }
                        }

                        // The parent must have been built as RemBandProperties, which happens when
                        // its first-pass row had a non-null REMBAND_SETTING_ID. For any other
                        // parent, or for no match, the as-cast passes null.
                        _AddExcludeBandTo(RemBandProperty as RemBandProperties, reader);
                    }

                    // Add "alone" relative bands
                    reader.NextResult();
                    {
                        // Third result set: one family object collects every row, apart from the
                        // real families built above.
                        var trendsFamilyDO = new TrendsFamilyDO();
                        // Guid.Empty is the only FamilyId this method gives to a group that is not
                        // a real family.
                        trendsFamilyDO.FamilyId = Guid.Empty;
                        trendsFamilyDO.MachineId = m_Machine_ID;
                        trendsFamilyDO.Parameters = new List<TrendParamBaseDO>();

                        // Each row adds two entries, the relative band and its phase, so n rows
                        // give 2n parameters.
                        while (reader.Read())
                        {
                            _FillRelBandPropertiesHierarchy(trendsFamilyDO, reader);
                        }

                        // The group is appended only when at least one row was read. With no rows,
                        // the result holds the real families only.
                        if (!trendsFamilyDO.Parameters.Count.Equals(0))
                        {
                            m_TrendsFamilies.Add(trendsFamilyDO);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hands out the same list that DoExecute fills, not a copy. Result is assigned even if
        /// DoExecute never ran, in which case the list is empty.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_TrendsFamilies;
            return false;
        }

        /// <summary>
        /// Picks the concrete property type from the current first-set row. A NULL BAND_TYPE_ID (no
        /// TBAND_SETTINGS row) gives a plain ParameterProperties. Otherwise REMBAND_SETTING_ID is
        /// checked before KOEFFICIENT, so a band with both becomes RemBandProperties. A band with
        /// KOEFFICIENT but no REMBAND_SETTING_ID becomes RelBandProperties, and one with neither
        /// becomes BandProperties.
        /// </summary>
        private ParameterProperties _CreateParameterProperty(SqlDataReader reader)
        {
            if (reader.IsDBNull((int)FamilyMetadataIndexes.BAND_TYPE_ID))
            {
                return new ParameterProperties();
            }
            else
            {
                BandProperties band = null;
                if (!reader.IsDBNull((int)FamilyMetadataIndexes.REMBAND_SETTING_ID))
                {
                    band = new RemBandProperties();
                }
                else if (!reader.IsDBNull((int)FamilyMetadataIndexes.KOEFFICIENT))
                {
                    band = new RelBandProperties();
                }
                else
                {
                    band = new BandProperties();
                }
                return band;
            }
        }

        /// <summary>
        /// Builds one relative band from a second-set row and adds it to the remainder band's list.
        /// Both fill helpers get getDataForFamily false, so they read RemBandMetaDataIndexes
        /// ordinals, plus RelBandWithPhasesMetaDataIndexes ordinals for the band columns, which
        /// line up at 11 to 15.
        /// </summary>
        private void _AddExcludeBandTo(RemBandProperties RemBandProperty, SqlDataReader reader)
        {
            var Band = new RelBandProperties();
            Band.Identifier = reader.GetGuid((int)RemBandMetaDataIndexes.PARAMETER_SETTING_ID);
            _FillPropertyAsParameterProperty(Band, false, reader);
            _FillPropertyAsBandProperty(Band, false, reader);
            RemBandProperty.AddRelBand(Band);
        }

        /// <summary>
        /// Creates an empty family shell for the machine; the caller adds the parameters.
        /// SubFamilyId is Guid.Empty for every family this method builds.
        /// </summary>
        private TrendsFamilyDO _CreateNewTrendsFamilyDO(Guid familyID, SqlDataReader reader)
        {
            return new TrendsFamilyDO()
            {
                FamilyId = familyID,
                MachineId = m_Machine_ID,
                SubFamilyId = Guid.Empty,
                Parameters = new List<TrendParamBaseDO>()
            };
        }

        /// <summary>
        /// Turns one first-set row into a ContinuousTrendParamDO. It fills the identifier from the
        /// channel, point, parameter and channel-number columns, then creates properties of the
        /// type _CreateParameterProperty chooses, then fills band fields and, if present, the alarm
        /// region.
        /// </summary>
        private void _AddParameterTo(TrendsFamilyDO trendsFamilyDO, SqlDataReader reader)
        {
            var TPDO = new ContinuousTrendParamDO();
            TPDO.SignalType = (SignalTypes)EnumerationConverter.ConvertToEnumValue(typeof(SignalTypes), reader.GetInt32((int)FamilyMetadataIndexes.SIGNAL_TYPE_ID));
            var dataIdentifier = new ExtendedDataIdentifierDO();
            dataIdentifier.MachineId = m_Machine_ID;
            dataIdentifier.ChannelId = reader.GetGuid((int)FamilyMetadataIndexes.CHANNEL_SETTING_ID);
            // POINT_ID comes through a left join and is NULL for parameters linked without a
            // point, so Guid.Empty stands for that case.
            dataIdentifier.PointId = reader.IsDBNull((int)FamilyMetadataIndexes.POINT_ID) ? Guid.Empty : reader.GetGuid((int)FamilyMetadataIndexes.POINT_ID);
            dataIdentifier.ParameterId = reader.GetGuid((int)FamilyMetadataIndexes.PARAMETER_SETTING_ID);
            // Never NULL: the query maps unlinked channels to -1, which is stored as is.
            dataIdentifier.ChannelNumber = reader.GetInt32((int)FamilyMetadataIndexes.CHANNEL_NUMBER);
            TPDO.DIdentifier = dataIdentifier;
            TPDO.ParamProps = _CreateParameterProperty(reader);
            (TPDO.ParamProps as Description).Identifier = TPDO.DIdentifier.ParameterId;
            _FillPropertyAsParameterProperty(TPDO.ParamProps, true, reader);
            // For a plain ParameterProperties the as-cast gives null and the band helper returns
            // at once.
            _FillPropertyAsBandProperty(TPDO.ParamProps as BandProperties, true, reader);
            // Region data exists only when a child with region settings matched. All region values
            // are then read from this same row.
            if (!reader.IsDBNull((int)FamilyMetadataIndexes.CHILD_PARAMETER_SETTING_ID))
            {
                _AddRegionTo(TPDO, reader);
            }
            trendsFamilyDO.Parameters.Add(TPDO);
        }

        /// <summary>
        /// Copies the order number, name, data size, data type, value type and unit type, turning
        /// each numeric ID into its enum through EnumerationConverter. getDataForFamily chooses the
        /// ordinal set: true reads first-set columns through FamilyMetadataIndexes, false reads
        /// second-set columns through RemBandMetaDataIndexes. For example, the name comes from
        /// ordinal 9 in a family row and from ordinal 3 in a remainder-band row.
        /// </summary>
        private void _FillPropertyAsParameterProperty(ParameterProperties parameterPropertyToFill, bool getDataForFamily, SqlDataReader reader)
        {
            (parameterPropertyToFill as Description).OrderNumer = reader.GetInt32(getDataForFamily ? ((int)FamilyMetadataIndexes.PARAMETER_ORDER_ID) : ((int)RemBandMetaDataIndexes.ORDER_ID));
            (parameterPropertyToFill as Description).Name = reader.GetString(getDataForFamily ? ((int)FamilyMetadataIndexes.PARAMETER_NAME) : ((int)RemBandMetaDataIndexes.NAME));
            parameterPropertyToFill.DataSize = (DataSizes)EnumerationConverter.ConvertToEnumValue(typeof(DataSizes), reader.GetInt32(getDataForFamily ? ((int)FamilyMetadataIndexes.DATA_SIZE_ID) : ((int)RemBandMetaDataIndexes.DATA_SIZE_ID)));
            parameterPropertyToFill.DataType = (DataTypes)EnumerationConverter.ConvertToEnumValue(typeof(DataTypes), reader.GetInt32(getDataForFamily ? ((int)FamilyMetadataIndexes.DATA_TYPE_ID) : ((int)RemBandMetaDataIndexes.DATA_TYPE_ID)));
            parameterPropertyToFill.ParameterValueType = (ValueTypes)EnumerationConverter.ConvertToEnumValue(typeof(ValueTypes), reader.GetInt32(getDataForFamily ? ((int)FamilyMetadataIndexes.VALUE_TYPE_ID) : ((int)RemBandMetaDataIndexes.VALUE_TYPE_ID)));
            parameterPropertyToFill.UnitType = (UnitTypes)EnumerationConverter.ConvertToEnumValue(typeof(UnitTypes), reader.GetInt32(getDataForFamily ? ((int)FamilyMetadataIndexes.UNIT_TYPE_ID) : ((int)RemBandMetaDataIndexes.UNIT_TYPE_ID)));
        }

        /// <summary>
        /// Fills the range and band type, and for relative bands also the multiplier, rotation
        /// number and phase. Null input does nothing, and that is how non-band parameters pass
        /// through. With getDataForFamily false, the band ordinals come from
        /// RelBandWithPhasesMetaDataIndexes and HAS_PHASE from RemBandMetaDataIndexes, and both
        /// read the second result set correctly.
        /// </summary>
        private void _FillPropertyAsBandProperty(BandProperties PropertyToFill, bool getDataForFamily, SqlDataReader reader)
        {
            if (PropertyToFill == null)
            {
                return;
            }
            PropertyToFill.LowBandRange = reader.GetFloat(getDataForFamily ? ((int)FamilyMetadataIndexes.LOW_BAND_RANGE) : ((int)RelBandWithPhasesMetaDataIndexes.LOW_BAND_RANGE));
            PropertyToFill.HighBandRange = reader.GetFloat(getDataForFamily ? ((int)FamilyMetadataIndexes.HIGH_BAND_RANGE) : ((int)RelBandWithPhasesMetaDataIndexes.HIGH_BAND_RANGE));
            PropertyToFill.BandType = (BandTypes)EnumerationConverter.ConvertToEnumValue(typeof(BandTypes), reader.GetInt32(getDataForFamily ? ((int)FamilyMetadataIndexes.BAND_TYPE_ID) : ((int)RelBandWithPhasesMetaDataIndexes.BAND_TYPE_ID)));
            // An object created as RelBandProperties in the first pass has a non-null KOEFFICIENT,
            // so the query's CASE also makes ROTATION_NUMBER non-null: a tacho channel number or
            // -1. The value is cast to ushort in the default unchecked context, so -1 is stored as
            // 65535.
            if (PropertyToFill is RelBandProperties)
            {
                (PropertyToFill as RelBandProperties).Multiplier = reader.GetFloat(getDataForFamily ? ((int)FamilyMetadataIndexes.KOEFFICIENT) : ((int)RelBandWithPhasesMetaDataIndexes.KOEFFICIENT));
                (PropertyToFill as RelBandProperties).RotationNumber = (ushort)reader.GetInt32(getDataForFamily ? ((int)FamilyMetadataIndexes.ROTATION_NUMBER) : ((int)RelBandWithPhasesMetaDataIndexes.ROTATION_NUMBER));
                // HAS_PHASE is 0 or the phase value type number. PhaseId is set only for a
                // positive value and otherwise keeps whatever value it already had.
                var hasPhase = reader.GetInt32(getDataForFamily ? ((int)FamilyMetadataIndexes.HAS_PHASE) : ((int)RemBandMetaDataIndexes.HAS_PHASE));
                if (hasPhase > 0) (PropertyToFill as RelBandProperties).PhaseId = hasPhase;
            }
        }

        /// <summary>
        /// Copies the matched child's alarm and warning region. Identifier is the child parameter's
        /// ID, not the owner's. The four flags are read with GetInt16, any nonzero value meaning
        /// true, and the four levels are read as floats whatever the flags say.
        /// </summary>
        private void _AddRegionTo(ContinuousTrendParamDO trendParameter, SqlDataReader reader)
        {
            // ParamRegion is written into directly, so the ContinuousTrendParamDO constructor must
            // supply a non-null region object.
            trendParameter.ParamRegion.Identifier = reader.GetGuid((int)FamilyMetadataIndexes.CHILD_PARAMETER_SETTING_ID);
            trendParameter.ParamRegion.HaveHighAlarmLevel = !reader.GetInt16((int)FamilyMetadataIndexes.HAVE_HIGH_ALARM_LEVEL).Equals((Int16)0);
            trendParameter.ParamRegion.HaveHighWarningLevel = !reader.GetInt16((int)FamilyMetadataIndexes.HAVE_HIGH_WARNING_LEVEL).Equals((Int16)0);
            trendParameter.ParamRegion.HaveLowAlarmLevel = !reader.GetInt16((int)FamilyMetadataIndexes.HAVE_LOW_ALARM_LEVEL).Equals((Int16)0);
            trendParameter.ParamRegion.HaveLowWarningLevel = !reader.GetInt16((int)FamilyMetadataIndexes.HAVE_LOW_WARNING_LEVEL).Equals((Int16)0);
            trendParameter.ParamRegion.HighAlarmLevel = reader.GetFloat((int)FamilyMetadataIndexes.HIGH_ALARM_LEVEL);
            trendParameter.ParamRegion.HighWarningLevel = reader.GetFloat((int)FamilyMetadataIndexes.HIGH_WARNING_LEVEL);
            trendParameter.ParamRegion.LowAlarmLevel = reader.GetFloat((int)FamilyMetadataIndexes.LOW_ALARM_LEVEL);
            trendParameter.ParamRegion.LowWarningLevel = reader.GetFloat((int)FamilyMetadataIndexes.LOW_WARNING_LEVEL);
        }

        /// <summary>
        /// Turns one third-set row into two entries: a fully filled relative band, then its phase
        /// parameter, linked back to the band through ParentGuid. Unlike _AddParameterTo, it sets
        /// IsCalculated and leaves PointId unset.
        /// </summary>
        private void _FillRelBandPropertiesHierarchy(TrendsFamilyDO trendsFamilyDO, SqlDataReader reader)
        {
            var TPDOrel = new ContinuousTrendParamDO();
            TPDOrel.SignalType = (SignalTypes)EnumerationConverter.ConvertToEnumValue(typeof(SignalTypes), reader.GetInt32((int)RelBandWithPhasesMetaDataIndexes.SIGNAL_TYPE_ID));
            var dataIdentifier = new ExtendedDataIdentifierDO();
            dataIdentifier.ChannelId = reader.GetGuid((int)RelBandWithPhasesMetaDataIndexes.CHANNEL_SETTING_ID);
            dataIdentifier.MachineId = m_Machine_ID;
            dataIdentifier.ParameterId = reader.GetGuid((int)RelBandWithPhasesMetaDataIndexes.PARAMETER_SETTING_ID);
            dataIdentifier.ChannelNumber = reader.GetInt32((int)RelBandWithPhasesMetaDataIndexes.CHANNEL_NUMBER);
            TPDOrel.DIdentifier = dataIdentifier;
            // Always a RelBandProperties, because the third query inner-joins TRELBAND_SETTINGS
            // and TROTATION_SETTINGS on every row.
            var parameterPropertiesReg = new RelBandProperties();
            parameterPropertiesReg.Identifier = TPDOrel.DIdentifier.ParameterId;
            parameterPropertiesReg.Name = reader.GetString((int)RelBandWithPhasesMetaDataIndexes.PARAMETER_NAME);
            parameterPropertiesReg.OrderNumer = reader.GetInt32((int)RelBandWithPhasesMetaDataIndexes.PARAMETER_ORDER_ID);
            parameterPropertiesReg.ParameterValueType = (ValueTypes)EnumerationConverter.ConvertToEnumValue(typeof(ValueTypes), reader.GetInt32((int)RelBandWithPhasesMetaDataIndexes.VALUE_TYPE_ID));
            parameterPropertiesReg.UnitType = (UnitTypes)EnumerationConverter.ConvertToEnumValue(typeof(UnitTypes), reader.GetInt32((int)RelBandWithPhasesMetaDataIndexes.UNIT_TYPE_ID));
            parameterPropertiesReg.DataType = (DataTypes)EnumerationConverter.ConvertToEnumValue(typeof(DataTypes), reader.GetInt32((int)RelBandWithPhasesMetaDataIndexes.DATA_TYPE_ID));
            parameterPropertiesReg.DataSize = (DataSizes)EnumerationConverter.ConvertToEnumValue(typeof(DataSizes), reader.GetInt32((int)RelBandWithPhasesMetaDataIndexes.DATA_SIZE_ID));
            // Any nonzero value means the parameter is calculated.
            parameterPropertiesReg.IsCalculated = !reader.GetInt16((int)RelBandWithPhasesMetaDataIndexes.IS_CALCULATED).Equals((Int16)0);
            parameterPropertiesReg.LowBandRange = reader.GetFloat((int)RelBandWithPhasesMetaDataIndexes.LOW_BAND_RANGE);
            parameterPropertiesReg.HighBandRange = reader.GetFloat((int)RelBandWithPhasesMetaDataIndexes.HIGH_BAND_RANGE);
            parameterPropertiesReg.BandType = (BandTypes)EnumerationConverter.ConvertToEnumValue(typeof(BandTypes), reader.GetInt32((int)RelBandWithPhasesMetaDataIndexes.BAND_TYPE_ID));
            parameterPropertiesReg.Multiplier = reader.GetFloat((int)RelBandWithPhasesMetaDataIndexes.KOEFFICIENT);
            // Cast to ushort, so a value outside 0 to 65535 wraps around, for example -1 becomes
            // 65535.
            parameterPropertiesReg.RotationNumber = (ushort)reader.GetInt32((int)RelBandWithPhasesMetaDataIndexes.ROTATION_NUMBER);
            TPDOrel.ParamProps = parameterPropertiesReg;
            trendsFamilyDO.Parameters.Add(TPDOrel);

            // Phase entry: only the machine, parameter and channel IDs are set on its identifier,
            // while ChannelNumber and all band data keep their defaults. It writes into
            // DIdentifier and ParamProps directly, so the constructor must create both objects.
            var TPDOrelPhase = new ContinuousTrendParamDO();
            TPDOrelPhase.DIdentifier.MachineId = m_Machine_ID;
            TPDOrelPhase.DIdentifier.ParameterId = reader.GetGuid((int)RelBandWithPhasesMetaDataIndexes.PHASE_PARAMETER_SETTING_ID);
            TPDOrelPhase.DIdentifier.ChannelId = dataIdentifier.ChannelId;
            TPDOrelPhase.ParamProps.Identifier = TPDOrelPhase.DIdentifier.ParameterId;
            TPDOrelPhase.ParamProps.ParameterValueType = ValueTypes.Phase;
            // ParentGuid ties the phase to the relative-band entry added just before it, and the
            // two share the same ChannelId.
            TPDOrelPhase.ParamProps.ParentGuid = TPDOrel.DIdentifier.ParameterId;
            trendsFamilyDO.Parameters.Add(TPDOrelPhase);
        }
    }
}
