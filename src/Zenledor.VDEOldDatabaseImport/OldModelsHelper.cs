/*
 * Copies nine tables from an older database, named at construction, into a new OldModels dataset,
 * and reports progress as it goes. Each generated table adapter is pointed at the shared
 * caller-supplied connection. Its first command has its "dbo." schema references rewritten to name
 * the old database explicitly, and then it fills the matching table. The fills run one after
 * another, and progress is declared as nine steps before the first one.
 */
using System;
using System.Data.SqlClient;

namespace Zenledor.VDEOldDatabaseImport {
    class OldModelsHelper : OperationProgress{
        /// <summary>
        /// Supplied by the caller and assigned to every adapter; this class neither opens nor
        /// disposes it.
        /// </summary>
        private SqlConnection m_dbConn;
        /// <summary>
        /// Used only to build the database-qualified prefix in LoadOldModels.
        /// </summary>
        private string m_oldDbName; 

        public OldModelsHelper(SqlConnection dbConn, string oldDbName) {
            m_oldDbName = oldDbName;
            m_dbConn = dbConn;
        }

        /// <summary>
        /// Null or empty input is returned unchanged, and a name already wrapped in brackets is
        /// left as is. Otherwise each ']' is doubled and the result is bracketed, so Old]Db becomes
        /// [Old]]Db].
        /// </summary>
        internal static string QuoteDbName(string name) {
            if (string.IsNullOrEmpty(name))
                return name;
            if (name.StartsWith("[") && name.EndsWith("]"))
                return name;
            return "[" + name.Replace("]", "]]") + "]";
        }

        public OldModels LoadOldModels(ProgressInterval percentInterval) {

            // Nine steps, one per table loaded below.
            InitProgress(percentInterval, 9);            
            
            OldModels omodels = new OldModels();
            // For an old database named Legacy this gives [Legacy].dbo., so the queries read from
            // that database over the current connection.
            string dbPrefix = QuoteDbName(m_oldDbName) + ".dbo.";
        
            OldModelsTableAdapters.TMODELSTableAdapter tmodelTA = new Zenledor.VDEOldDatabaseImport.OldModelsTableAdapters.TMODELSTableAdapter();
            tmodelTA.Connection = m_dbConn;
            // Replace swaps every "dbo." in the text, so a query such as FROM dbo.TMODELS becomes
            // FROM [Legacy].dbo.TMODELS. Only the first command of each adapter is changed.
            tmodelTA.commandCollection[0].CommandText = tmodelTA.commandCollection[0].CommandText.Replace("dbo.", dbPrefix);
            tmodelTA.Fill(omodels.TMODELS);
            // One step per completed fill; the same pattern repeats for each table below.
            IncrementProgress();

            OldModelsTableAdapters.TSUB_MODELSTableAdapter tsubModelTA = new Zenledor.VDEOldDatabaseImport.OldModelsTableAdapters.TSUB_MODELSTableAdapter();
            tsubModelTA.Connection = m_dbConn;
            tsubModelTA.commandCollection[0].CommandText = tsubModelTA.commandCollection[0].CommandText.Replace("dbo.", dbPrefix);
            tsubModelTA.Fill(omodels.TSUB_MODELS);
            IncrementProgress();

            OldModelsTableAdapters.TPOINT_SETTINGSTableAdapter tpointSettTA = new Zenledor.VDEOldDatabaseImport.OldModelsTableAdapters.TPOINT_SETTINGSTableAdapter();
            tpointSettTA.Connection = m_dbConn;
            tpointSettTA.commandCollection[0].CommandText = tpointSettTA.commandCollection[0].CommandText.Replace("dbo.", dbPrefix);
            tpointSettTA.Fill(omodels.TPOINT_SETTINGS);
            IncrementProgress();

            OldModelsTableAdapters.TPOINTSTableAdapter tpointTA = new Zenledor.VDEOldDatabaseImport.OldModelsTableAdapters.TPOINTSTableAdapter();
            tpointTA.Connection = m_dbConn;
            tpointTA.commandCollection[0].CommandText = tpointTA.commandCollection[0].CommandText.Replace("dbo.", dbPrefix);
            tpointTA.Fill(omodels.TPOINTS);
            IncrementProgress();

            OldModelsTableAdapters.TPARAM_SETTINGSTableAdapter tparamSettTA = new Zenledor.VDEOldDatabaseImport.OldModelsTableAdapters.TPARAM_SETTINGSTableAdapter();
            tparamSettTA.Connection = m_dbConn;
            tparamSettTA.commandCollection[0].CommandText = tparamSettTA.commandCollection[0].CommandText.Replace("dbo.", dbPrefix);
            tparamSettTA.Fill(omodels.TPARAM_SETTINGS);
            IncrementProgress();

            OldModelsTableAdapters.TPARAM_REGIONSTableAdapter tregionTA = new Zenledor.VDEOldDatabaseImport.OldModelsTableAdapters.TPARAM_REGIONSTableAdapter();
            tregionTA.Connection = m_dbConn;
            tregionTA.commandCollection[0].CommandText = tregionTA.commandCollection[0].CommandText.Replace("dbo.", dbPrefix);
            tregionTA.Fill(omodels.TPARAM_REGIONS);
            IncrementProgress();

            OldModelsTableAdapters.TWAVE_SETTINGSTableAdapter twaveTA = new Zenledor.VDEOldDatabaseImport.OldModelsTableAdapters.TWAVE_SETTINGSTableAdapter();
            twaveTA.Connection = m_dbConn;
            twaveTA.commandCollection[0].CommandText = twaveTA.commandCollection[0].CommandText.Replace("dbo.", dbPrefix);
            twaveTA.Fill(omodels.TWAVE_SETTINGS);
            IncrementProgress();

            OldModelsTableAdapters.TSPECTRUM_SETTINGSTableAdapter tspectrumTA = new Zenledor.VDEOldDatabaseImport.OldModelsTableAdapters.TSPECTRUM_SETTINGSTableAdapter();
            tspectrumTA.Connection = m_dbConn;
            tspectrumTA.commandCollection[0].CommandText = tspectrumTA.commandCollection[0].CommandText.Replace("dbo.", dbPrefix);
            tspectrumTA.Fill(omodels.TSPECTRUM_SETTINGS);
            IncrementProgress();

            OldModelsTableAdapters.TPHASE_SETTINGS_EXTableAdapter tphaseExtSettTA = new Zenledor.VDEOldDatabaseImport.OldModelsTableAdapters.TPHASE_SETTINGS_EXTableAdapter();
            tphaseExtSettTA.Connection = m_dbConn;
            tphaseExtSettTA.commandCollection[0].CommandText = tphaseExtSettTA.commandCollection[0].CommandText.Replace("dbo.", dbPrefix);
            // The ninth table is not followed by IncrementProgress; FinalizeProgress is called
            // instead.
            tphaseExtSettTA.Fill(omodels.TPHASE_SETTINGS_EX);

            FinalizeProgress();
            // The dataset holds the rows of all nine tables exactly as fetched, with no filtering
            // here.
            return omodels;
        }        
    }       
}
