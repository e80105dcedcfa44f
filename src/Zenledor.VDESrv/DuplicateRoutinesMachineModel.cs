using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Data;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Copies one machine model, together with everything hanging off it, under a new numbered
    /// name. The whole copy is committed or rolled back as one unit.
    /// </summary>
    internal static class DuplicateRoutinesMachineModel
    {
        private const string m_queryDuplicateMachineModel = @"
            --BEGIN TRAN
            --DECLARE @OLD_ID UNIQUEIDENTIFIER
            --SET @OLD_ID = '4515FEE3-2C5E-4784-B8DA-163B6453AAF8'
            DECLARE @NEW_ID UNIQUEIDENTIFIER
            SET @NEW_ID = NEWID()

            CREATE TABLE #EM_IN_MM (OLD_ID UNIQUEIDENTIFIER, NEW_ID UNIQUEIDENTIFIER)
            CREATE TABLE #POINTS (OLD_ID UNIQUEIDENTIFIER, NEW_ID UNIQUEIDENTIFIER)
            CREATE TABLE #POINT_SETTINGS (OLD_ID UNIQUEIDENTIFIER, NEW_ID UNIQUEIDENTIFIER)
            CREATE TABLE #CHANNELS (OLD_ID UNIQUEIDENTIFIER, NEW_ID UNIQUEIDENTIFIER)
            CREATE TABLE #PARAMETERS (OLD_ID UNIQUEIDENTIFIER, NEW_ID UNIQUEIDENTIFIER)
            CREATE TABLE #FORMULAS (OLD_ID UNIQUEIDENTIFIER, NEW_ID UNIQUEIDENTIFIER)
            CREATE TABLE #FORMULAS_SETTINGS (OLD_ID UNIQUEIDENTIFIER, NEW_ID UNIQUEIDENTIFIER)
            CREATE TABLE #FAMILIES (OLD_ID UNIQUEIDENTIFIER, NEW_ID UNIQUEIDENTIFIER)
            CREATE TABLE #DEVICES (OLD_ID UNIQUEIDENTIFIER, NEW_ID UNIQUEIDENTIFIER)
            CREATE TABLE #ELEMENTS_PARAMETERS (ID UNIQUEIDENTIFIER)

            CREATE TABLE #POINTS_INFO
            (
	            POINT_ID UNIQUEIDENTIFIER,
	            POINT_SETTING_ID UNIQUEIDENTIFIER,
	            CHANNEL_SETTING_ID UNIQUEIDENTIFIER,
            )

            CREATE TABLE #ELEMENTS_POINTS_INFO
            (
	            POINT_ID UNIQUEIDENTIFIER,
	            POINT_SETTING_ID UNIQUEIDENTIFIER,
            )

            --СОЗДАНИЕ НОВОЙ МОДЕЛИ АГРЕГАТА
            INSERT INTO TMACHINE_MODEL_SETTINGS
            (MACHINE_MODEL_SETTING_ID, NAME, COMMENT, ORDER_NUMBER, PICTURE, MANUFACTURER)
	            SELECT @NEW_ID, @NEW_NAME, MMS.COMMENT, -1 AS ORDER_NUMBER, MMS.PICTURE, MMS.MANUFACTURER
	            FROM TMACHINE_MODEL_SETTINGS MMS
	            WHERE MMS.MACHINE_MODEL_SETTING_ID = @OLD_ID

            -- КОПИРОВАНИЕ МОДЕЛЕЙ ЭЛЕМЕНТА В НОВУЮ МОДЕЛЬ АГРЕГАТА
            INSERT INTO #EM_IN_MM(OLD_ID, NEW_ID)
            SELECT ELEMENT_MODEL_IN_MM_SETTING_ID, NEWID()
            FROM TELEMENT_MODEL_IN_MM_SETTINGS
            WHERE MACHINE_MODEL_SETTING_ID = @OLD_ID

            INSERT INTO TELEMENT_MODEL_IN_MM_SETTINGS
            (ELEMENT_MODEL_IN_MM_SETTING_ID, NAME, ORDER_NUMBER, MACHINE_MODEL_SETTING_ID, ELEMENT_MODEL_SETTING_ID)
	            SELECT EM.NEW_ID, NAME, ORDER_NUMBER, @NEW_ID, ELEMENT_MODEL_SETTING_ID
	            FROM TELEMENT_MODEL_IN_MM_SETTINGS TEM
	            INNER JOIN #EM_IN_MM EM ON EM.OLD_ID = TEM.ELEMENT_MODEL_IN_MM_SETTING_ID
	            WHERE MACHINE_MODEL_SETTING_ID = @OLD_ID

            --------------------------------------
            -- КОПИРОВАНИЕ ТОЧЕК ЭЛЕМЕНТОВ --
            --------------------------------------

            INSERT INTO #ELEMENTS_POINTS_INFO (POINT_ID, POINT_SETTING_ID)
            SELECT P.POINT_ID, P.POINT_SETTING_ID
            FROM TELEMENT_MODEL_IN_MM_SETTINGS EM
            INNER JOIN TPOINT_ELEMENT_MM_LINKS PEL ON PEL.ELEMENT_MODEL_IN_MM_SETTING_ID = EM.ELEMENT_MODEL_IN_MM_SETTING_ID
            INNER JOIN TPOINT P ON P.POINT_ID = PEL.POINT_ID
            INNER JOIN TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = P.POINT_SETTING_ID
            INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PS.POINT_SETTING_ID
            INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
            INNER JOIN TPARAMETER_SETTINGS PAR ON PAR.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
            WHERE PAR.SIGNAL_TYPE_ID IN (1, 8) AND EM.MACHINE_MODEL_SETTING_ID = @OLD_ID
            GROUP BY P.POINT_ID, P.POINT_SETTING_ID

            -- ЗАПОЛНЕНИЕ ТАБЛИЦЫ СООТВЕТСТВИЙ ИДЕНТИФИКАТОРОВ ТОЧЕК СТАРОЙ И НОВОЙ МОДЕЛИ АГРЕГАТА
            INSERT INTO #POINTS (OLD_ID, NEW_ID)
            SELECT POINT_ID, NEWID()
            FROM #ELEMENTS_POINTS_INFO

            -- ЗАПОЛНЕНИЕ ТАБЛИЦЫ ВСЕХ ПАРАМЕТРОВ ИСПОЛЬЗУЕМЫХ МОДЕЛЕЙ ЭЛЕМЕНТОВ
            INSERT INTO #ELEMENTS_PARAMETERS (ID)
            SELECT DISTINCT PCPL.PARAMETER_SETTING_ID
            FROM #POINTS TP
            INNER JOIN TPOINT P ON P.POINT_ID = TP.OLD_ID
            INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
            INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS PCPL ON PCPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID

            -- КОПИРОВАНИЕ ЭКЗЕМПЛЯРОВ ТОЧЕК МОДЕЛЕЙ ЭЛЕМЕНТОВ
            INSERT INTO TPOINT(POINT_ID, SHORT_POINT_ID, POINT_SETTING_ID, POINT_NUMBER, COMMENT)
            SELECT PNTS.NEW_ID, P.SHORT_POINT_ID, P.POINT_SETTING_ID, P.POINT_NUMBER, P.COMMENT
            FROM TPOINT P
            INNER JOIN #ELEMENTS_POINTS_INFO P_INFO ON P_INFO.POINT_ID = P.POINT_ID
            INNER JOIN #POINTS PNTS ON PNTS.OLD_ID = P.POINT_ID

            -- ПРИВЯЗКА ЭКЗЕМПЛЯРОВ ТОЧЕК МОДЕЛЕЙ ЭЛЕМЕНТОВ
            INSERT INTO TPOINT_ELEMENT_MM_LINKS (POINT_ID, ELEMENT_MODEL_IN_MM_SETTING_ID)
            SELECT P.NEW_ID, EM.NEW_ID
            FROM TPOINT_ELEMENT_MM_LINKS PEL
            INNER JOIN #EM_IN_MM EM ON EM.OLD_ID = PEL.ELEMENT_MODEL_IN_MM_SETTING_ID
            INNER JOIN #POINTS P ON P.OLD_ID = PEL.POINT_ID

            --КОПИРОВАНИЕ СЕМЕЙСТВ
            INSERT INTO #FAMILIES (OLD_ID, NEW_ID)
            SELECT F.FAMILY_ID, NEWID()
            FROM TFAMILY F
            WHERE MACHINE_MODEL_SETTING_ID = @OLD_ID

            INSERT INTO TFAMILY(FAMILY_ID, MACHINE_MODEL_SETTING_ID, NAME, COMMENT, ORDER_NUMBER)
            SELECT TF.NEW_ID, @NEW_ID, F.NAME, F.COMMENT, F.ORDER_NUMBER
            FROM TFAMILY F
            INNER JOIN #FAMILIES TF ON TF.OLD_ID = F.FAMILY_ID

            -- КОПИРОВАНИЕ ПАРАМЕТРОВ МОДЕЛЕЙ ЭЛЕМЕНТОВ В СЕМЕЙСТВАХ
            INSERT INTO TPARAMETERS_FAMILY_LINKS(PARAMETER_FAMILY_LINK_ID, FAMILY_ID, POINT_ID, CHANNEL_SETTING_ID, PARAMETER_SETTING_ID, ORDER_NUMBER)
            SELECT NEWID(), TF.NEW_ID, P.NEW_ID, PFL.CHANNEL_SETTING_ID, PFL.PARAMETER_SETTING_ID, PFL.ORDER_NUMBER
            FROM TPARAMETERS_FAMILY_LINKS PFL
            INNER JOIN #FAMILIES TF ON OLD_ID = PFL.FAMILY_ID
            INNER JOIN #POINTS P ON P.OLD_ID = PFL.POINT_ID
            INNER JOIN #ELEMENTS_PARAMETERS EP ON EP.ID = PFL.PARAMETER_SETTING_ID

            --КОПИРОВАНИЕ ССЫЛОК НА ПАРАМЕТРЫ ЭЛЕМЕНТОВ В МОДЕЛИ АГРЕГАТА
            INSERT INTO TPARAMS_IN_MM_LINKS (MACHINE_MODEL_SETTING_ID, SRC_PARAMETER_SETTING_ID, DST_PARAMETER_SETTING_ID)
            SELECT @NEW_ID, SRC_PARAMETER_SETTING_ID, DST_PARAMETER_SETTING_ID
            FROM TPARAMS_IN_MM_LINKS PMML
            INNER JOIN #ELEMENTS_PARAMETERS EP ON EP.ID = PMML.SRC_PARAMETER_SETTING_ID OR EP.ID = PMML.DST_PARAMETER_SETTING_ID
            WHERE PMML.MACHINE_MODEL_SETTING_ID = @OLD_ID

            INSERT INTO TPARAMETER_MM_SETTINGS_LINKS (MACHINE_MODEL_SETTING_ID, PARAMETER_SETTING_ID)
            SELECT @NEW_ID, PARAMETER_SETTING_ID
            FROM TPARAMETER_MM_SETTINGS_LINKS PMML
            INNER JOIN #ELEMENTS_PARAMETERS EP ON EP.ID = PMML.PARAMETER_SETTING_ID
            WHERE PMML.MACHINE_MODEL_SETTING_ID = @OLD_ID

            --КОПИРОВАНИЕ ПРИБОРОВ
            INSERT INTO #DEVICES(OLD_ID, NEW_ID)
            SELECT OD.ONLINE_DEVICE_MODEL_ID, NEWID() FROM TONL_DEV_MODEL_MM_SETTING_LINKS OD
            WHERE OD.MACHINE_MODEL_SETTING_ID = @OLD_ID

            INSERT INTO TONLINE_DEVICE_MODELS(ONLINE_DEVICE_MODEL_ID, DEVICE_TYPE_ID, NAME, VERSION, MANUFACTURER, COMMENT, ORDER_NUMBER)
            SELECT D.NEW_ID, ODM.DEVICE_TYPE_ID, ODM.NAME, ODM.VERSION, ODM.MANUFACTURER, ODM.COMMENT, ODM.ORDER_NUMBER
            FROM TONLINE_DEVICE_MODELS ODM
            INNER JOIN #DEVICES D ON D.OLD_ID = ODM.ONLINE_DEVICE_MODEL_ID

            INSERT INTO TONL_DEV_MODEL_MM_SETTING_LINKS(MACHINE_MODEL_SETTING_ID, ONLINE_DEVICE_MODEL_ID)
            SELECT @NEW_ID, D.NEW_ID
            FROM TONL_DEV_MODEL_MM_SETTING_LINKS OD
            INNER JOIN #DEVICES D ON D.OLD_ID = OD.ONLINE_DEVICE_MODEL_ID
            WHERE OD.MACHINE_MODEL_SETTING_ID = @OLD_ID

            --КОПИРОВАНИЕ ПРИВЯЗАННЫХ К ПРИБОРОВ ПАРАМЕТРОВ ЭЛЕМЕНТОВ (имеет смысл только для виброканалов)
            INSERT INTO TONL_DEV_VIBRO_CH_LINKS (ONLINE_DEVICE_MODEL_ID, POINT_ID, CHANNEL_SETTING_ID, CHANNEL_NUMBER)
            SELECT D.NEW_ID, P.NEW_ID, L.CHANNEL_SETTING_ID, L.CHANNEL_NUMBER
            FROM TONL_DEV_VIBRO_CH_LINKS L
            INNER JOIN #DEVICES D ON D.OLD_ID = L.ONLINE_DEVICE_MODEL_ID
            INNER JOIN #POINTS P ON P.OLD_ID = L.POINT_ID

            -- КОПИРОВАНИЕ ЗАВИСИМОСТЕЙ ФОРМУЛ
            INSERT INTO #FORMULAS(OLD_ID, NEW_ID)
            SELECT PMMSL.PARAMETER_SETTING_ID, NEWID() FROM
            TPARAMETER_MM_SETTINGS_LINKS PMMSL
            WHERE PMMSL.MACHINE_MODEL_SETTING_ID = @OLD_ID

            INSERT INTO TFORMULA_DEPENDENCIES(FORMULA_PARAMETER_SETTING_ID, POINT_ID, CHANNEL_SETTING_ID, PARAMETER_SETTING_ID)
            SELECT TF.NEW_ID, P.NEW_ID, FD.CHANNEL_SETTING_ID, FD.PARAMETER_SETTING_ID
            FROM TFORMULA_DEPENDENCIES FD
            INNER JOIN #FORMULAS TF ON TF.OLD_ID = FD.FORMULA_PARAMETER_SETTING_ID
            INNER JOIN #POINTS P ON P.OLD_ID = FD.POINT_ID


            --------------------------------------
            ---- КОПИРОВАНИЕ ТОЧЕК МОДЕЛИ АГРЕГАТА
            --------------------------------------

            DELETE FROM #POINTS_INFO
            DELETE FROM #POINTS

            INSERT INTO #POINTS_INFO (POINT_ID, POINT_SETTING_ID, CHANNEL_SETTING_ID)
            SELECT P.POINT_ID, P.POINT_SETTING_ID, CS.CHANNEL_SETTING_ID
            FROM TPOINT_MM_SETTINGS_LINKS PMMSL
            inner join TPOINT P ON P.POINT_ID = PMMSL.POINT_ID
            INNER JOIN TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = P.POINT_SETTING_ID
            INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PS.POINT_SETTING_ID
            INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
            INNER JOIN TPARAMETER_SETTINGS PAR ON PAR.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
            WHERE
            PMMSL.MACHINE_MODEL_SETTING_ID = @OLD_ID AND PAR.SIGNAL_TYPE_ID IN (5, 6)

            INSERT INTO #POINTS(OLD_ID, NEW_ID)
            SELECT POINT_ID, NEWID() FROM (SELECT DISTINCT POINT_ID FROM #POINTS_INFO) T

            INSERT INTO #POINT_SETTINGS(OLD_ID, NEW_ID)
            SELECT POINT_SETTING_ID, NEWID() FROM (SELECT DISTINCT POINT_SETTING_ID FROM #POINTS_INFO) T

            INSERT INTO #CHANNELS(OLD_ID, NEW_ID)
            SELECT CHANNEL_SETTING_ID, NEWID() FROM (SELECT DISTINCT CHANNEL_SETTING_ID FROM #POINTS_INFO) T


            INSERT INTO #PARAMETERS (OLD_ID, NEW_ID)
            SELECT PAR.PARAMETER_SETTING_ID, NEWID()
            FROM TPOINT_MM_SETTINGS_LINKS PMMSL
            INNER JOIN TPOINT P ON P.POINT_ID = PMMSL.POINT_ID
            INNER JOIN TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = P.POINT_SETTING_ID
            INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PS.POINT_SETTING_ID
            INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
            INNER JOIN TPARAMETER_SETTINGS PAR ON PAR.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
            WHERE
            PMMSL.MACHINE_MODEL_SETTING_ID = @OLD_ID


            -- КОПИРОВАНИЕ ТОЧЕК И ПРИВЯЗКА ИХ К МОДЕЛИ АГРЕГАТА
            INSERT INTO TPOINT_SETTINGS (POINT_SETTING_ID, NAME, SUFFIX, COMMENT, ORDER_ID)
            SELECT TPS.NEW_ID, PS.NAME, PS.SUFFIX, PS.COMMENT, PS.ORDER_ID
            FROM TPOINT_SETTINGS PS
            INNER JOIN #POINT_SETTINGS TPS ON TPS.OLD_ID = PS.POINT_SETTING_ID

            INSERT INTO TPOINT(POINT_ID, SHORT_POINT_ID, POINT_SETTING_ID, POINT_NUMBER, COMMENT)
            SELECT TP.NEW_ID, P.SHORT_POINT_ID, TPS.NEW_ID, P.POINT_NUMBER, P.COMMENT
            FROM TPOINT P
            INNER JOIN #POINT_SETTINGS TPS ON TPS.OLD_ID = P.POINT_SETTING_ID
            INNER JOIN #POINTS TP ON TP.OLD_ID = P.POINT_ID

            INSERT INTO TPOINT_MM_SETTINGS_LINKS (POINT_ID, MACHINE_MODEL_SETTING_ID)
            SELECT TP.NEW_ID, @NEW_ID
            FROM TPOINT_MM_SETTINGS_LINKS PSL
            INNER JOIN #POINTS TP ON TP.OLD_ID = PSL.POINT_ID
            WHERE PSL.MACHINE_MODEL_SETTING_ID = @OLD_ID

            -- КОПИРОВАНИЕ КАНАЛОВ
            INSERT INTO TCHANNEL_SETTINGS (CHANNEL_SETTING_ID, NAME, DIRECTION_TYPE_ID, SYNCRO_GROUP_ID, CHANNEL_NUMBER, POINT_SETTING_ID, ANGLE)
            SELECT TCS.NEW_ID, CS.NAME, CS.DIRECTION_TYPE_ID, CS.SYNCRO_GROUP_ID, CS.CHANNEL_NUMBER, TPS.NEW_ID, CS.ANGLE
            FROM TCHANNEL_SETTINGS CS
            INNER JOIN #CHANNELS TCS ON TCS.OLD_ID = CS.CHANNEL_SETTING_ID
            INNER JOIN #POINT_SETTINGS TPS ON TPS.OLD_ID = CS.POINT_SETTING_ID

            --КОПИРОВАНИЕ СВЯЗЕЙ ОБОРОТНЫХ И ЧАСТОТ ВРАЩЕНИЯ
            INSERT INTO TROTATION_FREQUENCY_LINKS(ROTATION_SETTING_ID, CHANNEL_SETTING_ID, ELEMENT_MODEL_IN_MM_SETTING_ID)
            SELECT RFL.ROTATION_SETTING_ID, TC.NEW_ID, EM.NEW_ID
            FROM TROTATION_FREQUENCY_LINKS RFL
            INNER JOIN #EM_IN_MM EM ON EM.OLD_ID = RFL.ELEMENT_MODEL_IN_MM_SETTING_ID
            INNER JOIN #CHANNELS TC ON TC.OLD_ID = RFL.CHANNEL_SETTING_ID

            --КОПИРОВАНИЕ ПАРАМЕТРОВ
            INSERT INTO TPARAMETER_SETTINGS
            (PARAMETER_SETTING_ID, VALUE_TYPE_ID, UNIT_TYPE_ID, NAME, COMMENT, ORDER_ID, DATA_TYPE_ID, DATA_SIZE_ID, SIGNAL_TYPE_ID, IS_CALCULATED)
            SELECT TPS.NEW_ID, VALUE_TYPE_ID, UNIT_TYPE_ID, NAME, COMMENT, ORDER_ID, DATA_TYPE_ID, DATA_SIZE_ID, SIGNAL_TYPE_ID, IS_CALCULATED
            FROM TPARAMETER_SETTINGS PS
            INNER JOIN #PARAMETERS TPS ON TPS.OLD_ID = PS.PARAMETER_SETTING_ID

            -- КОПИРОВАНИЕ ПАРАМЕТРОВ АГРЕГАТА В СЕМЕЙСТВАХ
            INSERT INTO TPARAMETERS_FAMILY_LINKS(PARAMETER_FAMILY_LINK_ID, FAMILY_ID, POINT_ID, CHANNEL_SETTING_ID, PARAMETER_SETTING_ID, ORDER_NUMBER)
            SELECT NEWID(), TF.NEW_ID, TP.NEW_ID, TC.NEW_ID, TPS.NEW_ID, PFL.ORDER_NUMBER
            FROM TPARAMETERS_FAMILY_LINKS PFL
            INNER JOIN #FAMILIES TF ON OLD_ID = PFL.FAMILY_ID
            INNER JOIN #POINTS TP ON TP.OLD_ID = PFL.POINT_ID
            INNER JOIN #CHANNELS TC ON TC.OLD_ID = PFL.CHANNEL_SETTING_ID
            INNER JOIN #PARAMETERS TPS ON TPS.OLD_ID = PFL.PARAMETER_SETTING_ID


            -- КОПИРОВАНИЕ ТАБЛИЦ С РАЗЛИЧНЫМИ ССЫЛКАМИ НА ПАРАМЕТРЫ
            INSERT INTO TCHANNEL_PARAMETER_LINKS (CHANNEL_SETTING_ID, PARAMETER_SETTING_ID)
            SELECT TCS.NEW_ID, TPS.NEW_ID
            FROM TCHANNEL_PARAMETER_LINKS CPL
            INNER JOIN #CHANNELS TCS ON TCS.OLD_ID = CPL.CHANNEL_SETTING_ID
            INNER JOIN #PARAMETERS TPS ON TPS.OLD_ID = CPL.PARAMETER_SETTING_ID

            INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS
            SELECT TCS.NEW_ID, TPS.NEW_ID
            FROM TPARENT_CHANNEL_PARAMETER_LINKS PCPL
            INNER JOIN #CHANNELS TCS ON TCS.OLD_ID = PCPL.CHANNEL_SETTING_ID
            INNER JOIN #PARAMETERS TPS ON TPS.OLD_ID = PCPL.PARAMETER_SETTING_ID

            INSERT INTO TPARAMS_IN_MM_LINKS (MACHINE_MODEL_SETTING_ID, SRC_PARAMETER_SETTING_ID, DST_PARAMETER_SETTING_ID)
            SELECT @NEW_ID, TPS1.NEW_ID, TPS2.NEW_ID
            FROM TPARAMS_IN_MM_LINKS PMML
            INNER JOIN #PARAMETERS TPS1 ON TPS1.OLD_ID = PMML.SRC_PARAMETER_SETTING_ID
            INNER JOIN #PARAMETERS TPS2 ON TPS2.OLD_ID = PMML.DST_PARAMETER_SETTING_ID
            WHERE PMML.MACHINE_MODEL_SETTING_ID = @OLD_ID

            INSERT INTO TPARAMETER_MM_SETTINGS_LINKS (MACHINE_MODEL_SETTING_ID, PARAMETER_SETTING_ID)
            SELECT @NEW_ID, TPS.NEW_ID
            FROM TPARAMETER_MM_SETTINGS_LINKS PMSL
            INNER JOIN #PARAMETERS TPS ON TPS.OLD_ID = PMSL.PARAMETER_SETTING_ID
            WHERE PMSL.MACHINE_MODEL_SETTING_ID = @OLD_ID

            -- КОПИРОВАНИЕ УСТАВОК
            INSERT INTO TREGION_SETTINGS
            (REGION_SETTING_ID, PARAMETER_SETTING_ID, PARAM_REGION_TYPE_ID, IS_ACTIVE,
            HIGH_ALARM_LEVEL, HIGH_WARNING_LEVEL, HIGH_DANGER_LEVEL,
            LOW_ALARM_LEVEL, LOW_WARNING_LEVEL, LOW_DANGER_LEVEL,
            HAVE_HIGH_ALARM_LEVEL, HAVE_HIGH_WARNING_LEVEL, HAVE_HIGH_DANGER_LEVEL,
            HAVE_LOW_ALARM_LEVEL, HAVE_LOW_WARNING_LEVEL, HAVE_LOW_DANGER_LEVEL,
            TIME_INTERVAL, TIME_DELAY, HIGH_ALARM_HYSTERESIS, LOW_ALARM_HYSTERESIS,
            HIGH_WARNING_HYSTERESIS, LOW_WARNING_HYSTERESIS, LIFE_REMAINING
            )
            SELECT
            NEWID(), TPS.NEW_ID, RS.PARAM_REGION_TYPE_ID, RS.IS_ACTIVE,
            HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, RS.HIGH_DANGER_LEVEL,
            LOW_ALARM_LEVEL, RS.LOW_WARNING_LEVEL, RS.LOW_DANGER_LEVEL,
            HAVE_HIGH_ALARM_LEVEL, RS.HAVE_HIGH_WARNING_LEVEL, RS.HAVE_HIGH_DANGER_LEVEL,
            HAVE_LOW_ALARM_LEVEL, RS.HAVE_LOW_WARNING_LEVEL, RS.HAVE_LOW_DANGER_LEVEL,
            TIME_INTERVAL, RS.TIME_DELAY, RS.HIGH_ALARM_HYSTERESIS, RS.LOW_ALARM_HYSTERESIS,
            HIGH_WARNING_HYSTERESIS, RS.LOW_WARNING_HYSTERESIS, RS.LIFE_REMAINING
            FROM TREGION_SETTINGS RS
            INNER JOIN #PARAMETERS TPS ON TPS.OLD_ID = RS.PARAMETER_SETTING_ID

            -- КОПИРОВАНИЕ ПРИВЯЗАННЫХ К СТАЦ. ПРИБОРАМ ТАХО И РЕЖИМНЫХ КАНАЛОВ
            INSERT INTO TONL_DEV_VIBRO_CH_LINKS (ONLINE_DEVICE_MODEL_ID, POINT_ID, CHANNEL_SETTING_ID, CHANNEL_NUMBER)
            SELECT D.NEW_ID, P.NEW_ID, C.NEW_ID, L.CHANNEL_NUMBER
            FROM TONL_DEV_VIBRO_CH_LINKS L
            INNER JOIN #DEVICES D ON D.OLD_ID = L.ONLINE_DEVICE_MODEL_ID
            INNER JOIN #POINTS P ON P.OLD_ID = L.POINT_ID
            INNER JOIN #CHANNELS C ON C.OLD_ID = L.CHANNEL_SETTING_ID

            INSERT INTO TONL_DEV_TACHO_CH_LINKS (ONLINE_DEVICE_MODEL_ID, POINT_ID, CHANNEL_SETTING_ID, CHANNEL_NUMBER)
            SELECT D.NEW_ID, P.NEW_ID, C.NEW_ID, L.CHANNEL_NUMBER
            FROM TONL_DEV_TACHO_CH_LINKS L
            INNER JOIN #DEVICES D ON D.OLD_ID = L.ONLINE_DEVICE_MODEL_ID
            INNER JOIN #POINTS P ON P.OLD_ID = L.POINT_ID
            INNER JOIN #CHANNELS C ON C.OLD_ID = L.CHANNEL_SETTING_ID

            INSERT INTO TONL_DEV_SAU_CH_LINKS (ONLINE_DEVICE_MODEL_ID, POINT_ID, CHANNEL_SETTING_ID, CHANNEL_NUMBER, MAX_VALUE, MIN_VALUE)
            SELECT D.NEW_ID, P.NEW_ID, C.NEW_ID, L.CHANNEL_NUMBER, L.MAX_VALUE, L.MIN_VALUE
            FROM TONL_DEV_SAU_CH_LINKS L
            INNER JOIN #DEVICES D ON D.OLD_ID = L.ONLINE_DEVICE_MODEL_ID
            INNER JOIN #POINTS P ON P.OLD_ID = L.POINT_ID
            INNER JOIN #CHANNELS C ON C.OLD_ID = L.CHANNEL_SETTING_ID

            -- КОПИРОВАНИЕ ФОРМУЛ (TPARAMETER_MM_SETTINGS_LINKS)
            INSERT INTO TPARAMETER_SETTINGS
            (PARAMETER_SETTING_ID, VALUE_TYPE_ID, UNIT_TYPE_ID, NAME, COMMENT, ORDER_ID, DATA_TYPE_ID, DATA_SIZE_ID, SIGNAL_TYPE_ID, IS_CALCULATED)
            SELECT TF.NEW_ID, VALUE_TYPE_ID, UNIT_TYPE_ID, NAME, COMMENT, ORDER_ID, DATA_TYPE_ID, DATA_SIZE_ID, SIGNAL_TYPE_ID, IS_CALCULATED
            FROM TPARAMETER_SETTINGS PS
            INNER JOIN #FORMULAS TF ON TF.OLD_ID = PS.PARAMETER_SETTING_ID

            INSERT INTO TPARAMETER_MM_SETTINGS_LINKS (MACHINE_MODEL_SETTING_ID, PARAMETER_SETTING_ID)
            SELECT @NEW_ID, TF.NEW_ID
            FROM TPARAMETER_MM_SETTINGS_LINKS PMSL
            INNER JOIN #FORMULAS TF ON TF.OLD_ID = PMSL.PARAMETER_SETTING_ID
            WHERE PMSL.MACHINE_MODEL_SETTING_ID = @OLD_ID

            INSERT INTO #FORMULAS_SETTINGS(OLD_ID, NEW_ID)
            SELECT FS.FORMULA_SETTING_ID, NEWID()
            FROM TFORMULA_SETTINGS FS
            INNER JOIN #FORMULAS TF ON TF.OLD_ID = FS.PARAMETER_SETTING_ID

            INSERT INTO TFORMULA_SETTINGS(FORMULA_SETTING_ID, PARAMETER_SETTING_ID, FORMULA)
            SELECT TFS.NEW_ID, TF.NEW_ID, FS.FORMULA
            FROM TFORMULA_SETTINGS FS
            INNER JOIN #FORMULAS_SETTINGS TFS ON TFS.OLD_ID = FS.FORMULA_SETTING_ID
            INNER JOIN #FORMULAS TF ON TF.OLD_ID = FS.PARAMETER_SETTING_ID

            -- КОПИРОВАНИЕ ЗАВИСИМОСТЕЙ ФОРМУЛ
            INSERT INTO TFORMULA_DEPENDENCIES(FORMULA_PARAMETER_SETTING_ID, POINT_ID, CHANNEL_SETTING_ID, PARAMETER_SETTING_ID)
            SELECT TFS.NEW_ID, TP.NEW_ID, TC.NEW_ID, TPAR.NEW_ID
            FROM TFORMULA_DEPENDENCIES FD
            INNER JOIN #FORMULAS TFS ON TFS.OLD_ID = FD.FORMULA_PARAMETER_SETTING_ID
            INNER JOIN #POINTS TP ON TP.OLD_ID = FD.POINT_ID
            INNER JOIN #CHANNELS TC ON TC.OLD_ID = FD.CHANNEL_SETTING_ID
            INNER JOIN #PARAMETERS TPAR ON TPAR.OLD_ID = FD.PARAMETER_SETTING_ID

            -- КОПИРОВАНИЕ УСТАВОК ДЛЯ ФОРМУЛ
            INSERT INTO TREGION_SETTINGS
            (REGION_SETTING_ID, PARAMETER_SETTING_ID, PARAM_REGION_TYPE_ID, IS_ACTIVE,
            HIGH_ALARM_LEVEL, HIGH_WARNING_LEVEL, HIGH_DANGER_LEVEL,
            LOW_ALARM_LEVEL, LOW_WARNING_LEVEL, LOW_DANGER_LEVEL,
            HAVE_HIGH_ALARM_LEVEL, HAVE_HIGH_WARNING_LEVEL, HAVE_HIGH_DANGER_LEVEL,
            HAVE_LOW_ALARM_LEVEL, HAVE_LOW_WARNING_LEVEL, HAVE_LOW_DANGER_LEVEL,
            TIME_INTERVAL, TIME_DELAY, HIGH_ALARM_HYSTERESIS, LOW_ALARM_HYSTERESIS,
            HIGH_WARNING_HYSTERESIS, LOW_WARNING_HYSTERESIS, LIFE_REMAINING
            )
            SELECT
            NEWID(), TF.NEW_ID, RS.PARAM_REGION_TYPE_ID, RS.IS_ACTIVE,
            HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, RS.HIGH_DANGER_LEVEL,
            LOW_ALARM_LEVEL, RS.LOW_WARNING_LEVEL, RS.LOW_DANGER_LEVEL,
            HAVE_HIGH_ALARM_LEVEL, RS.HAVE_HIGH_WARNING_LEVEL, RS.HAVE_HIGH_DANGER_LEVEL,
            HAVE_LOW_ALARM_LEVEL, RS.HAVE_LOW_WARNING_LEVEL, RS.HAVE_LOW_DANGER_LEVEL,
            TIME_INTERVAL, RS.TIME_DELAY, RS.HIGH_ALARM_HYSTERESIS, RS.LOW_ALARM_HYSTERESIS,
            HIGH_WARNING_HYSTERESIS, RS.LOW_WARNING_HYSTERESIS, RS.LIFE_REMAINING
            FROM TREGION_SETTINGS RS
            INNER JOIN #FORMULAS TF ON TF.OLD_ID = RS.PARAMETER_SETTING_ID

            -- КОПИРОВАНИЕ ФОРМУЛ АГРЕГАТА В СЕМЕЙСТВАХ
            INSERT INTO TPARAMETERS_FAMILY_LINKS(PARAMETER_FAMILY_LINK_ID, FAMILY_ID, POINT_ID, CHANNEL_SETTING_ID, PARAMETER_SETTING_ID, ORDER_NUMBER)
            SELECT NEWID(), TF.NEW_ID, '00000000-0000-0000-0000-000000000000', '00000000-0000-0000-0000-000000000000', TFORM.NEW_ID, PFL.ORDER_NUMBER
            FROM TPARAMETERS_FAMILY_LINKS PFL
            INNER JOIN #FAMILIES TF ON OLD_ID = PFL.FAMILY_ID
            INNER JOIN #FORMULAS TFORM ON TFORM.OLD_ID = PFL.PARAMETER_SETTING_ID

            DROP TABLE #EM_IN_MM
            DROP TABLE #FAMILIES
            DROP TABLE #DEVICES

            DROP TABLE #POINTS_INFO
            DROP TABLE #POINTS
            DROP TABLE #POINT_SETTINGS
            DROP TABLE #CHANNELS
            DROP TABLE #PARAMETERS
            DROP TABLE #FORMULAS
            DROP TABLE #FORMULAS_SETTINGS

            DROP TABLE #ELEMENTS_PARAMETERS
            DROP TABLE #ELEMENTS_POINTS_INFO
            --ROLLBACK TRAN
            
            SELECT @NEW_ID";
        /// <summary>
        /// Returns the ID of the new model. This method commits or rolls back the transaction held
        /// by the connection, so the caller must not do that again.
        /// </summary>
        public static Guid DuplicateMachineModel(SQLTransactConnection connection, Guid machineModelID)
        {
            // This is assigned only inside the try. Because the catch always rethrows, the return
            // below is reached only after ExecuteScalar and Commit have both succeeded.
            Guid result;
            // Starts as null so the finally block can tell whether a command was created; a
            // failure in the name lookup leaves it null.
            SqlCommand command = null;
            // The try wraps the name lookup as well as the batch, so an error from either one
            // reaches the single rollback in the catch.
            try
            {
                // The name lookup runs inside the same try block. If the source model does not
                // exist, ExecuteScalar returns null and ToString throws, which leads to the
                // rollback below.
                string machineModelName = GetMachineModelName(connection, machineModelID);
                // The batch is created through the same wrapper whose transaction the name lookup
                // used, and whose Commit and Rollback end that transaction below.
                command = connection.CreateCommand(m_queryDuplicateMachineModel);
                // A timeout of zero means no limit in ADO.NET. A large model may take a long time
                // to copy, and a timeout part way through would only end in a rollback.
                command.CommandTimeout = 0;
                // The name arrives already numbered, for example "Pump4", and goes in as a
                // parameter rather than as part of the SQL text, so quotes in a name stay part of
                // the value. AddWithValue infers NVarChar from the string.
                command.Parameters.AddWithValue("@NEW_NAME", machineModelName);
                // A Guid value gives a uniqueidentifier parameter, the type the batch compares
                // against MACHINE_MODEL_SETTING_ID. An ID that matches no model has already caused
                // the name lookup to throw before this point.
                command.Parameters.AddWithValue("@OLD_ID", machineModelID);
                // The cast relies on SELECT @NEW_ID being the first value the batch returns.
                result = (Guid)command.ExecuteScalar();
                // Commit runs only after the whole batch has returned its ID, so a batch that
                // fails part way never commits its earlier inserts. If Commit itself throws, the
                // catch still attempts a rollback.
                connection.Commit();
            }
            catch (Exception)
            {
                // Any failure, whether in the name lookup, the copy batch or the commit itself,
                // undoes every insert done so far, and the original exception is rethrown
                // unchanged.
                connection.Rollback();
                // A plain throw keeps the original exception and its stack trace, so callers see
                // the real failure rather than one raised here; result stays unassigned on this
                // path.
                throw;
            }
            finally
            {
                // The check covers a failure inside GetMachineModelName, which happens before
                // CreateCommand in this method and leaves the variable null.
                if (command != null)
                {
                    // This runs after Commit or after Rollback, so the batch command is released
                    // whether the copy succeeded or failed.
                    command.Dispose();
                }
            }
            // The ID was drawn by NEWID() inside the batch, so this return value is the only place
            // the caller can learn it.
            return result;
        }
        /// <summary>
        /// Builds a name that no row yet uses. It strips trailing digits from the source name and
        /// appends the lowest counter, starting at 1, that is still free.
        /// </summary>
        private static string GetMachineModelName(SQLTransactConnection connection, Guid machineModelID)
        {
            // Holds the source name at first and is then overwritten with the base name once the
            // trailing digits are stripped.
            string result;
            // One variable serves both queries in this method; each query has its own try whose
            // finally disposes it.
            SqlCommand command = null;
            // There is no catch here, so errors go up to DuplicateMachineModel, whose catch rolls
            // the transaction back.
            try
            {
                // The filter on MACHINE_MODEL_SETTING_ID selects one model, so ExecuteScalar
                // returns that row's NAME, or null when no row matches.
                command = connection.CreateCommand(@"
                    SELECT NAME FROM TMACHINE_MODEL_SETTINGS
                    WHERE MACHINE_MODEL_SETTING_ID = @MODEL_ID");
                // Zero lifts the time limit for this lookup too, the same setting the copy batch
                // uses.
                command.CommandTimeout = 0;
                // This query runs on the same connection and transaction, so it sees names
                // inserted earlier in that transaction.
                command.Parameters.AddWithValue("MODEL_ID", machineModelID);
                // If the row exists but NAME is NULL, ExecuteScalar returns DBNull.Value, whose
                // ToString gives an empty string, so the base is empty and the candidates become
                // "1", "2" and so on.
                result = command.ExecuteScalar().ToString();
            }
            finally
            {
                // This runs even when ExecuteScalar or ToString throws, so the lookup command is
                // released before the exception leaves this method.
                if (command != null)
                {
                    command.Dispose();
                }
            }
            // \d*$ matches the run of digits at the end of the name, so the first piece of the
            // split is the base name. For example, "Pump12" gives "Pump", and "Pump" stays "Pump".
            // A name made only of digits gives an empty base, so the candidates become "1", "2"
            // and so on.
            Regex trimRegular = new Regex(@"\d*$");
            // Only digits at the very end are removed. "12Pump" keeps its leading digits and gives
            // "12Pump1". "Pump 3" becomes "Pump " with its trailing space, so its copies are named
            // "Pump 1", "Pump 2" and so on.
            String[] resultStrings = trimRegular.Split(result);
            // The first piece is the text before the trailing digits, and the guard falls back to
            // an empty base.
            result = resultStrings.Length > 0 ? resultStrings[0] : string.Empty;

            // An empty resultName is the signal to keep looping. The loop therefore ends only when
            // a candidate has a count of zero.
            string resultName = string.Empty;
            // The command variable still refers to the lookup command disposed above until
            // CreateCommand replaces it inside this try.
            try
            {
                // One command serves every probe. Only the value of @Name changes between passes,
                // so the SQL text and the parameter are set up once.
                command = connection.CreateCommand("SELECT COUNT(*) FROM TMACHINE_MODEL_SETTINGS WHERE NAME = @Name");
                // Leaves @Name as the only parameter on the command before it is declared.
                command.Parameters.Clear();
                // Declared with an explicit NVarChar type and no value. Each pass of the loop
                // assigns the value before executing.
                command.Parameters.Add("@Name", SqlDbType.NVarChar);

                // Starts at zero and is incremented before its first use, so the first candidate
                // ends in 1.
                Int32 counter = 0;
                // Each pass costs one round trip. With "Pump1" to "Pump3" taken, the loop queries
                // four times and returns "Pump4". Gaps are reused, so with only "Pump2" taken the
                // result is "Pump1".
                while (string.IsNullOrEmpty(resultName))
                {
                    // The increment comes before the name is built, so zero is never used. A
                    // source named "Pump0" gives the base "Pump" and the first candidate "Pump1".
                    counter = counter + 1;
                    // The counter is appended straight after the base with no separator. That is
                    // why stripping trailing digits first keeps copies of copies from growing, for
                    // example "Pump1" copied gives "Pump2", not "Pump11".
                    string composedName = string.Format("{0}{1}", result, counter);
                    // Overwrites the previous candidate in place, so each ExecuteScalar counts
                    // only the name built on this pass.
                    command.Parameters["@Name"].Value = composedName;

                    // COUNT(*) compares whole names with the column's own collation. Whether the
                    // match ignores case therefore depends on the database, not on this code.
                    int currentCount = Convert.ToInt32(command.ExecuteScalar());
                    // Any nonzero count, whether one row or several rows share the name, rejects
                    // the candidate and sends the loop to the next number.
                    if (currentCount == 0)
                    {
                        // Assigning the name ends the while loop, because the base plus at least
                        // one digit is never an empty string.
                        resultName = composedName;
                    }
                }
            }
            finally
            {
                // Releases the counting command both on success and when a probe throws; the
                // exception then passes on to the caller's rollback.
                command.Dispose();

            }
            // Returned to DuplicateMachineModel, which passes it to the copy batch as @NEW_NAME;
            // the batch inserts it as given without checking it again.
            return resultName;
        }

    }
}
