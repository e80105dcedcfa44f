/*
 * Removes points that have no rows in TMEASUREMENTS, or removes only their machine links, through
 * SQL batches run on a connection supplied by the caller. Each public routine builds one
 * SqlCommand on that shared connection, lifts its timeout, runs it with ExecuteNonQuery and
 * disposes it in finally, so a failing batch still frees the command while the exception reaches
 * the caller. The long-signal and APF routines first stage the IDs to delete in a #TEMP table; the
 * bump test and ORT routines delete link rows directly.
 */
using System;
using System.Data.SqlClient;

using Zenledor.DomainObjects;



namespace Zenledor.VDESrv
{
    /// <summary>
    /// Процедуры по удалению сигналов и параметров данных на сервере
    /// </summary>
    sealed class DeleteDataRoutines
    {
        /// <summary> Запрос на удаление Long Spectrum точек и их сигналов, для которых не было полученных измерений (удаление автоматически созданных по умолчанию) </summary>
        private const String m_queryDeleteLSPointsWithoutMeasurements = @"

            CREATE TABLE #TEMP
            (
                MACHINE_ID UNIQUEIDENTIFIER,
                POINT_ID UNIQUEIDENTIFIER,
                POINT_SETTING_ID UNIQUEIDENTIFIER,
                CHANNEL_SETTING_ID UNIQUEIDENTIFIER,
                PARAMETER_SETTING_ID UNIQUEIDENTIFIER
            )

            INSERT INTO #TEMP (MACHINE_ID, 
                               POINT_ID,
                               POINT_SETTING_ID,
                               CHANNEL_SETTING_ID,
                               PARAMETER_SETTING_ID)

            SELECT 
                LSPML.MACHINE_ID, 
                PT.POINT_ID,
                PTS.POINT_SETTING_ID,
                CHS.CHANNEL_SETTING_ID,
                PS.PARAMETER_SETTING_ID 
            FROM
                TLONG_SIGNAL_SETTINGS LSS
                    JOIN TPARAMETER_SETTINGS PS ON LSS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                    JOIN TMODEL_PLANT_PARAMETER_LINKS MPPL ON PS.PARAMETER_SETTING_ID=MPPL.PARAMETER_SETTING_ID
                    JOIN TCHANNEL_PARAMETER_LINKS CHPL ON PS.PARAMETER_SETTING_ID=CHPL.PARAMETER_SETTING_ID
                    JOIN TCHANNEL_SETTINGS CHS ON CHPL.CHANNEL_SETTING_ID=CHS.CHANNEL_SETTING_ID
                    LEFT OUTER JOIN TPARENT_CHANNEL_PARAMETER_LINKS PCHPL ON PS.PARAMETER_SETTING_ID=PCHPL.PARAMETER_SETTING_ID AND 
                                                                             PCHPL.CHANNEL_SETTING_ID=CHS.CHANNEL_SETTING_ID
                    JOIN TPOINT_SETTINGS PTS ON CHS.POINT_SETTING_ID=PTS.POINT_SETTING_ID
                    JOIN TPOINT PT ON PTS.POINT_SETTING_ID=PT.POINT_SETTING_ID
                    JOIN TLSPOINT_MACHINE_LINKS LSPML ON PT.POINT_ID=LSPML.POINT_ID
            WHERE
                PT.POINT_ID NOT IN
                (SELECT POINT_ID FROM TMEASUREMENTS)

            DELETE TLONG_SIGNAL_SETTINGS WHERE PARAMETER_SETTING_ID IN (SELECT PARAMETER_SETTING_ID FROM #TEMP)
            DELETE TPARAMETER_SETTINGS WHERE PARAMETER_SETTING_ID IN (SELECT PARAMETER_SETTING_ID FROM #TEMP)
            DELETE TMODEL_PLANT_PARAMETER_LINKS WHERE PARAMETER_SETTING_ID IN (SELECT PARAMETER_SETTING_ID FROM #TEMP)
            DELETE TCHANNEL_PARAMETER_LINKS WHERE PARAMETER_SETTING_ID IN (SELECT PARAMETER_SETTING_ID FROM #TEMP)
            DELETE TPARENT_CHANNEL_PARAMETER_LINKS WHERE PARAMETER_SETTING_ID IN (SELECT PARAMETER_SETTING_ID FROM #TEMP)
            DELETE TCHANNEL_SETTINGS WHERE CHANNEL_SETTING_ID IN (SELECT CHANNEL_SETTING_ID FROM #TEMP)
            DELETE TPOINT_SETTINGS WHERE POINT_SETTING_ID IN (SELECT POINT_SETTING_ID FROM #TEMP)
            DELETE TPOINT WHERE POINT_ID IN (SELECT POINT_ID FROM #TEMP)
            DELETE TLSPOINT_MACHINE_LINKS WHERE POINT_ID IN (SELECT POINT_ID FROM #TEMP)

            DROP TABLE #TEMP";



        /// <summary> Запрос на удаление Vibration (APF) точек и их сигналов, для которых не было полученных измерений (удаление автоматически созданных по умолчанию) </summary>
        private const String m_queryDeleteAPFPointsWithoutMeasurements = @"

            CREATE TABLE #TEMP
            (
                MACHINE_ID UNIQUEIDENTIFIER,
                POINT_ID UNIQUEIDENTIFIER,
                POINT_SETTING_ID UNIQUEIDENTIFIER,
                CHANNEL_SETTING_ID UNIQUEIDENTIFIER,
            )

            INSERT INTO #TEMP (MACHINE_ID, 
                               POINT_ID,
                               POINT_SETTING_ID,
                               CHANNEL_SETTING_ID)

            SELECT 
                M.MACHINE_ID, 
                PT.POINT_ID,
                PT.POINT_SETTING_ID,
                CHS.CHANNEL_SETTING_ID
            FROM
                TMACHINES M
                INNER JOIN TAPFPOINT_MACHINE_LINKS APF ON APF.MACHINE_ID = M.MACHINE_ID
                INNER JOIN TPOINT PT ON PT.POINT_ID = APF.POINT_ID
                INNER JOIN TCHANNEL_SETTINGS CHS ON CHS.POINT_SETTING_ID = PT.POINT_SETTING_ID
            WHERE
                PT.POINT_ID NOT IN
                (SELECT POINT_ID FROM TMEASUREMENTS)

            DELETE TCHANNEL_SETTINGS WHERE CHANNEL_SETTING_ID IN (SELECT CHANNEL_SETTING_ID FROM #TEMP)
            DELETE TPOINT_SETTINGS WHERE POINT_SETTING_ID IN (SELECT POINT_SETTING_ID FROM #TEMP)
            DELETE TPOINT WHERE POINT_ID IN (SELECT POINT_ID FROM #TEMP)
            DELETE TAPFPOINT_MACHINE_LINKS WHERE POINT_ID IN (SELECT POINT_ID FROM #TEMP)
            DROP TABLE #TEMP";




        /// <summary>
        /// The connection is owned by the caller; this class never opens or closes it.
        /// </summary>
        readonly SqlConnection m_sqlConnection;

        /// <summary>
        /// Only stores the connection; it must already be open when a routine is called, because
        /// ExecuteNonQuery throws on a closed SqlConnection.
        /// </summary>
        public DeleteDataRoutines(SqlConnection connection)
        {
            m_sqlConnection = connection;
        }

        /// <summary>
        /// Removes long-signal points that have no rows in TMEASUREMENTS. CommandTimeout 0 means no
        /// time limit, since the batch can scan large tables.
        /// </summary>
        public void DeleteNoMeasuresLSPoints()
        {
            // Declared outside try so finally can reach it; it stays null if the SqlCommand
            // constructor throws, which is why finally checks for null.
            SqlCommand command = null;

            try
            {
                // The batch copies into #TEMP the machine, point, point setting, channel setting
                // and parameter setting IDs of every long-signal point that is linked to a machine
                // and has no measurement row. It then deletes by those IDs from the long-signal,
                // parameter, link, channel, point setting, point and machine link tables, and
                // drops #TEMP. Staging the IDs first lets later deletes still find their rows
                // after the join tables they came through are gone. The LEFT OUTER JOIN keeps
                // points that have no parent channel link.
                command = new SqlCommand(m_queryDeleteLSPointsWithoutMeasurements, m_sqlConnection);
                // Without this line the SqlCommand default of 30 seconds would apply to the whole
                // batch.
                command.CommandTimeout = 0;
                command.ExecuteNonQuery();
            }
            finally
            {
                // Runs whether or not the batch succeeded; any exception from ExecuteNonQuery
                // still propagates after disposal.
                if( command != null ) command.Dispose();
            }
        }

        /// <summary>
        /// Same as the long-signal cleanup, but for APF points; no parameter settings are collected
        /// here.
        /// </summary>
        public void DeleteNoMeasuresAPFPoints()
        {
            SqlCommand command = null;

            try
            {
                // Collects the machine, point, point setting and channel setting IDs through
                // TAPFPOINT_MACHINE_LINKS for points without measurements. It then deletes channel
                // settings, point settings, points and APF links by those IDs. A point with no
                // channel setting row drops out of the inner join and is left untouched.
                command = new SqlCommand(m_queryDeleteAPFPointsWithoutMeasurements, m_sqlConnection);
                command.CommandTimeout = 0;
                command.ExecuteNonQuery();
            }
            finally
            {
                if( command != null ) command.Dispose();
            }
        }



        /// <summary>
        /// Only unlinks bump test points with no measurements from machines; the point rows
        /// themselves are not deleted.
        /// </summary>
        public void DeleteBumpTestPointWithoutData()
        {
            SqlCommand command = null;

            try
            {
                // Removes every link row whose point appears in no measurement row, whichever
                // machine it belongs to. A point with at least one measurement keeps all of its
                // links.
                command = new SqlCommand(@"DELETE FROM TBUMPTESTPOINT_MACHINE_LINKS
                    WHERE TBUMPTESTPOINT_MACHINE_LINKS.POINT_ID  NOT IN 
                    (
                        SELECT DISTINCT (POINT_ID) FROM TMEASUREMENTS M
                    )", m_sqlConnection);
                command.CommandTimeout = 0;
                command.ExecuteNonQuery();
            }
            finally
            {
                if( command != null ) command.Dispose();
            }
        }

        /// <summary>
        /// Same as the bump test cleanup, applied to TORTPOINT_MACHINE_LINKS.
        /// </summary>
        public void DeleteORTPointWithoutData()
        {
            SqlCommand command = null;

            try
            {
                // Uses the same NOT IN rule as the bump test routine, so ORT links of points that
                // have measurements remain.
                command = new SqlCommand(@"DELETE FROM TORTPOINT_MACHINE_LINKS
                    WHERE TORTPOINT_MACHINE_LINKS.POINT_ID  NOT IN 
                    (
                        SELECT DISTINCT (POINT_ID) FROM TMEASUREMENTS M
                    )", m_sqlConnection);
                command.CommandTimeout = 0;
                command.ExecuteNonQuery();
            }
            finally
            {
                if( command != null ) command.Dispose();
            }
        }
    }
}
