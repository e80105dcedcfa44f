/*
 * Reads plant, segment, machine and sub-machine rows from an older database into one new
 * OldOrganization data set over a connection the caller supplies. Each of the four table adapters
 * gets that connection, has its first command rewritten to point at the named old database, and
 * then fills its table. Progress is split into four steps, one per fill.
 */
using System;
using System.Data.SqlClient;

namespace Zenledor.VDEOldDatabaseImport {
    class OldOrganizationHelper : OperationProgress {
        /// <summary>
        /// Shared by all four adapters; this class never opens, closes or disposes it.
        /// </summary>
        private SqlConnection m_dbConn;
        private string m_oldDbName;

        public OldOrganizationHelper(SqlConnection dbConn, string oldDbName) {
            m_oldDbName = oldDbName;
            m_dbConn = dbConn;
        }

        /// <summary>
        /// Loads the old plants, segments, machines and sub-machines into a new OldOrganization
        /// data set, reporting progress across the given interval.
        /// </summary>
        public OldOrganization LoadOldOrganizations(ProgressInterval percentInterval) {
            // Four steps, one per fill below; the last fill is followed by FinalizeProgress
            // instead of IncrementProgress.
            InitProgress(percentInterval, 4);

            OldOrganization oorgs = new OldOrganization();
            // The quoted database name plus ".dbo.", so a command naming "dbo.TPLANTS" becomes the
            // quoted name followed by ".dbo.TPLANTS".
            string dbPrefix = OldModelsHelper.QuoteDbName(m_oldDbName) + ".dbo.";

            OldOrganizationTableAdapters.TPLANTSTableAdapter tplantTA = new Zenledor.VDEOldDatabaseImport.OldOrganizationTableAdapters.TPLANTSTableAdapter();
            tplantTA.Connection = m_dbConn;
            // Replace changes every "dbo." in the command text, not only the first.
            tplantTA.commandCollection[0].CommandText = tplantTA.commandCollection[0].CommandText.Replace("dbo.", dbPrefix);
            tplantTA.Fill(oorgs.TPLANTS);
            IncrementProgress();

            OldOrganizationTableAdapters.TSEGMENTSTableAdapter tsegmentTA = new Zenledor.VDEOldDatabaseImport.OldOrganizationTableAdapters.TSEGMENTSTableAdapter();
            tsegmentTA.Connection = m_dbConn;
            tsegmentTA.commandCollection[0].CommandText = tsegmentTA.commandCollection[0].CommandText.Replace("dbo.", dbPrefix);
            tsegmentTA.Fill(oorgs.TSEGMENTS);
            IncrementProgress();

            OldOrganizationTableAdapters.TMACHINESTableAdapter tmachineTA = new Zenledor.VDEOldDatabaseImport.OldOrganizationTableAdapters.TMACHINESTableAdapter();
            tmachineTA.Connection = m_dbConn;
            tmachineTA.commandCollection[0].CommandText = tmachineTA.commandCollection[0].CommandText.Replace("dbo.", dbPrefix);
            tmachineTA.Fill(oorgs.TMACHINES);
            IncrementProgress();

            OldOrganizationTableAdapters.TSUB_MACHINESTableAdapter tsubMachineTA = new Zenledor.VDEOldDatabaseImport.OldOrganizationTableAdapters.TSUB_MACHINESTableAdapter();
            tsubMachineTA.Connection = m_dbConn;
            tsubMachineTA.commandCollection[0].CommandText = tsubMachineTA.commandCollection[0].CommandText.Replace("dbo.", dbPrefix);
            tsubMachineTA.Fill(oorgs.TSUB_MACHINES);

            FinalizeProgress();
            return oorgs;
        }
    }
}
