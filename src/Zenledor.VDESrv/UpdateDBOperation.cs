/*
 * Upgrades one SQL Server database to schema version 118. DoOperation opens a connection, reads
 * the stored version from TVERSION_INFO and runs each pending step in ascending order on that
 * connection, reporting progress after each one. Most steps replay a numbered .meta script through
 * DBScriptor. A few also move wave BLOBs into files, rebuild parent channel links and formula
 * dependencies, renumber model points, derive speed measurements from sync marks, index trend and
 * stop-way files, and correct event times from file headers. Version 118 is written back only
 * after every step succeeds, and the connection is always switched to master and closed before
 * Complete is called.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.Astd3DataFiles;
using Zenledor.AstdFilesCommon;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.VDEDataArrayFilesManager;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// Upgrades one database to schema version 118 by running every step whose threshold is above
	/// the stored version, in ascending order, then writes 118 back. Besides the update scripts,
	/// some steps move wave samples into files, rebuild links and formula dependencies, add speed
	/// values for synchronized waves and re-index trend and stop-way files.
	/// </summary>
	internal class UpdateDBOperation: BaseOperation
	{
        /// <summary>
        /// The constructor only sets up names, blocking, rights and the wave file helpers. No
        /// database work happens until DoOperation runs, so building an instance has no side
        /// effects on the database.
        /// </summary>
        public UpdateDBOperation( BaseOperation parentOperation, IDCObject_MainProperties contextObject )
            : base( parentOperation, contextObject )
        {
            // Set names
            m_OperationName = ResourceLoaderStr.GetString( "OpUpdateDBName" );
            // Both names come from string resources. m_OperationName labels every log entry this
            // operation writes, and m_ActivityName goes with each progress report sent by
            // IncrementUpdatePosition.
            m_ActivityName = ResourceLoaderStr.GetString( "OpUpdateDBActivity" );
            // The action type is a structure write, which matches the structure-write block
            // requested on the handler just below.
            m_OperationAction = OperationActionType.StructWrite;
            // The update needs a structure-write block and E rights on the database.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            // Do not use SQL operation
            m_UseSQL = false;

            // The wave file manager is taken from the context once and reused by every step that
            // reads or writes wave files.
            m_WaveDataManager = m_ContextDataManage.WavesDataManager;
            // This is null if the wave manager does not implement the updater interface.
            // DeleteInvalidWaveData calls it without checking for null.
            m_WaveDataUpdater = m_WaveDataManager as IFloatDataArrayFileUpdater;
        }

        /// <summary>
        /// This name appears only in messages. DoOperation connects with m_ContextObject.DBName
        /// instead. DBName is used in the completion log and in the error report when the client
        /// handler has no database name of its own. It is null until set.
        /// </summary>
        public string DBName
        {
            get
            {
                return m_DBName;
            }
            set
            {
                m_DBName = value;
            }
        }

        /// <summary>
        /// Static, so a caller can check the registry without building an operation. Only the
        /// machine-wide hive is read, never the current user's.
        /// </summary>
        public static Boolean NeedForceUpdate()
        {
            Boolean retValue = false;

            // Declared outside the try so that finally can close the key even when GetValue
            // throws.
            Microsoft.Win32.RegistryKey vdeKey = null;
            try
            {
                // Any ForceUpdate value under this key turns forcing on, whatever its type or
                // content. A missing key or a missing value means no forcing.
                vdeKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Zenledor\\VD-Expert" );
                if (vdeKey != null)
                {
                    // GetValue returns null when the value is absent, and that is the only case
                    // that leaves forcing off once the key exists.
                    object objectForceUpdate = vdeKey.GetValue("ForceUpdate");
                    if (objectForceUpdate != null)
                    {
                        retValue = true;
                    }
                }
            }
            finally
            {
                if (vdeKey != null)
                {
                    // OpenSubKey with only a name opens the key read-only. Close releases the
                    // handle whether or not a value was found.
                    vdeKey.Close();
                }
            } 
            return retValue;
        }

		/// <summary>
		/// Every step runs on one connection in a fixed order, and the order of the version blocks
		/// is the order of the upgrade. Any exception, from a script or from a helper, skips all
		/// later blocks and the version write, is reported, and is rethrown wrapped.
		/// </summary>
		protected override void DoOperation( int numberToCheck , AsyncOperation asyncOp )
        {
            // Stays null on success. The catch stores the exception here so that finally can hand
            // it to Complete.
            Exception error = null;
            // Declared outside the try so that finally can release the connection whatever happens
            // inside.
            SqlConnection connection = null;
            // Kept in a field because IncrementUpdatePosition, called from nearly every step,
            // sends its progress through this AsyncOperation.
            m_asyncOperation = asyncOp;

			try
			{
                // Every step below shares this connection, except RebuildFormulasDependencies,
                // which opens a second one to the same database name.
                connection = m_ContextSQL.SQLConnect( m_ContextObject.DBName );
                // The version is read once. Every block compares against this same value, not
                // against the version it has just reached, so m_dbVersion does not change during
                // the run except for the forced decrement below.
                m_dbVersion = GetDBVersion( connection );

                if ( NeedForceUpdate() )
                {
                    // Forcing an update only matters for a database already at 118. Lowering the
                    // version by one makes step 118 run again. Lower versions are updated normally
                    // either way.
                    if (m_dbVersion == 118)
                    {
                        m_dbVersion -= 1;
                    }
                }

                // Must follow the forced-update adjustment, because the size of each progress step
                // is computed from the final m_dbVersion.
                InitPercentageUpdate();

                // Each block runs when the stored version is below its number. Numbers with no
                // block, such as 15, 18 or 33 to 49, have no step, and no progress is reported for
                // them.
                if ( m_dbVersion < 4 )
                {
                    // Every script block follows this pattern. A DBScriptor is built for the named
                    // .meta file on this connection, ExecuteFirst is called once, and ExecuteNext
                    // is called again for as long as the previous call returned true. For a stored
                    // version of 10, every block up to 10 is skipped and the first to run is
                    // script 11, then 12, 13, 14, 16 and so on.
                    DBScriptor scriptor = new DBScriptor( connection, "update_db4.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    // Progress advances only after the script has finished. A script that throws
                    // never reaches this call.
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 5 )
                {
                    // Each block builds a new scriptor for its own file. Scriptors are not shared
                    // between steps.
                    DBScriptor scriptor = new DBScriptor( connection, "update_db5.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 6 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db6.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 7 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db7.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 8 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db8.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 9 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db9.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 10 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db10.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 11 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db11.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 12 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db12.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 13 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db13.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 14 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db14.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                // There is no block for 15. A database stored at 14 or 15 reaches this block as
                // its first pending step or next step.
                if ( m_dbVersion < 16 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db16.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 17 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db17.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                // With no block for 18, both stored versions 17 and 18 lead straight to script 19.
                if ( m_dbVersion < 19 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db19.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 20 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db20.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 21 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db21.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 22 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db22.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 23 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db23.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 24 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db24.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 25 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db25.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 26 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db26.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 27 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db27.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 28 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db28.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 29 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db29.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 30 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db30.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 31 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db31.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 32 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db32.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                // Script 50 follows script 32 directly. A database stored at any version from 32
                // to 49 starts here.
                if ( m_dbVersion < 50 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db50.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                // Step 51 is the first that mixes scripts with code: a data move before the script
                // and a link rebuild after it.
                if ( m_dbVersion < 51 )
                {
                    // Wave samples are moved into files before script 51 runs. ConvertWaveData
                    // returns at once when the WAVE_DATA column is already gone.
                    ConvertWaveData( connection );
                    // If ConvertWaveData throws, for example on a BLOB whose length is not a
                    // multiple of 4, script 51 never runs and the whole update stops at this step.
                    DBScriptor scriptor = new DBScriptor( connection, "update_db51.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    // Parent channel links are rebuilt after script 51 has run.
                    RebuildParentChannelParametersLinks( connection );
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 52 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db52.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 53 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db53.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 54 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db54.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 55 )
                {
                    // Links and default phase names are set before script 55 runs. Steps 55 and 56
                    // repeat this because a database can start at either version.
                    RebuildParentChannelParametersLinks( connection );
                    // Only names that are still empty at this moment are filled, so running this
                    // again in step 56 affects only rows that are empty by then.
                    SetPhasesDefaultName( connection );

                    // Script 55 runs after both helpers, so it sees the rebuilt links and the
                    // filled phase names.
                    DBScriptor scriptor = new DBScriptor( connection, "update_db55.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 56 )
                {
                    RebuildParentChannelParametersLinks( connection );
                    SetPhasesDefaultName( connection );

                    // Script 56 runs between the link rebuild above and the renumbering below, so
                    // renumbering sees the schema this script leaves.
                    DBScriptor scriptor = new DBScriptor( connection, "update_db56.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }

                    // Machine model points are renumbered only after script 56 has run.
                    RenumberAllMachineModelPoints( connection );
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 57 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db57.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 58 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db58.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                // Step 59 has no work. It only advances the progress.
                if ( m_dbVersion < 59 )
                {
                    IncrementUpdatePosition();
                }

                // A stored version of 58 or 59 leads straight to script 60, since step 59 does no
                // work.
                if ( m_dbVersion < 60 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db60.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 61 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db61.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    // Invalid wave data is removed after script 61, using a transaction wrapper of
                    // its own around the shared connection.
                    DeleteInvalidWaveData( new SQLTransactConnection( connection ) );
                    // Progress counts step 61 only after both the script and the wave clean-up
                    // have finished.
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 62 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db62.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 63 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db63.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 64 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db64.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 65 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db65.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    // Formula dependencies are rebuilt after script 65 and again after script 66.
                    // Each rebuild opens its own connection.
                    RebuildFormulasDependencies();
                    // Progress is counted only once the rebuild has finished, and a rebuild
                    // failure propagates like a script failure.
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 66 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db66.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    // This second rebuild runs after script 66, so it reads the formulas and links
                    // as that script left them.
                    RebuildFormulasDependencies();
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 67 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db67.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                // There are no blocks from 68 to 99, so a database stored at any of those versions
                // starts with script 100.
                if ( m_dbVersion < 100 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db100.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }

                    // The script for version 100 runs first, outside the transaction. Trend and
                    // stop-way indexing then share one transaction, so a failure in either undoes
                    // both.
                    SqlTransaction transaction = connection.BeginTransaction();

                    // Both linkers are bound to the same connection and transaction as the
                    // indexing queries.
                    TrendBBFileLinkToDB fastTrendLinker = new TrendBBFileLinkToDB( connection, transaction );
                    // Two separate linker objects are used, one for trend files and one for
                    // stop-way files, but both write through the same transaction.
                    TrendBBFileLinkToDB stopwayLinker = new TrendBBFileLinkToDB( connection, transaction );

                    try
                    {
                        // Fast trends are indexed before stop-ways. Each method checks only its
                        // own event type, so one can skip while the other still links files.
                        IndexFastTrends( connection, transaction, fastTrendLinker );
                        IndexStopWays( connection, transaction, stopwayLinker );
                        transaction.Commit();
                    }
                    catch
                    {
                        // The rollback undoes what both indexers wrote, and the exception then
                        // reaches DoOperation's catch, so the stored version stays unchanged.
                        transaction.Rollback();
                        throw;
                    }

                    // Reached only after a successful commit.
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 101 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db101.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                // There is no block for 102, so a database stored at 101 or 102 starts with script
                // 103.
                if ( m_dbVersion < 103 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db103.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 104 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db104.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    try
                    {
                        // Script 104 has already run by now, so the speed values are added to the
                        // schema as that script left it.
                        UpdateSynchroWavesData( connection );
                    }
                    catch
                    {
                        // The catch only rethrows, so a failure here reaches DoOperation's handler
                        // unchanged and step 104 is not counted.
                        throw;
                    }

                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 105 )
                {
                    // Event times for trends and stop-way files are fixed in one transaction.
                    SqlTransaction transaction = connection.BeginTransaction();
                    try
                    {
                        // Trend events are fixed first and stop-way events second, both on the
                        // same transaction. Each method opens and closes the data files it needs.
                        UpdateDateTimeTrends( connection, transaction );
                        UpdateDateTimeBB( connection, transaction );
                        transaction.Commit();
                    }
                    catch
                    {
                        // A failure in either method rolls back both, so event times are never
                        // half corrected.
                        transaction.Rollback();
                        throw;
                    }

                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 106 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db106.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }
                    
                    IncrementUpdatePosition();   
                }
                
                if ( m_dbVersion < 107 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db107.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }

                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 108 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db108.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }

                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 109 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db109.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }

                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 110 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db110.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }

                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 111 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db111.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }

                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 112 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db112.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }

                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 113 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db113.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }

                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 114 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db114.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }

                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 115 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db115.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }

                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 116 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db116.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }

                    IncrementUpdatePosition();
                }

                if ( m_dbVersion < 117 )
                {
                    DBScriptor scriptor = new DBScriptor( connection, "update_db117.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }

                    IncrementUpdatePosition();
                }
                
                if ( m_dbVersion < 118 )
                {
                    // Script 118 is the last step. It also runs again for a forced update, because
                    // the version was lowered to 117.
                    DBScriptor scriptor = new DBScriptor( connection, "update_db118.meta" );
                    bool value = scriptor.ExecuteFirst();
                    while ( value ) { value = scriptor.ExecuteNext(); }

                    IncrementUpdatePosition();
                }

                // The version is written only after every step has succeeded. If a step fails, the
                // stored version stays as it was, and the next run starts again from the lowest
                // pending step. Work already committed by earlier steps is then repeated.
                SetDBVersion( connection, 118 );

                // The database name for the message is taken from the client handler. If that name
                // is empty or null, m_DBName is used instead.
                string UpdateDBOperationComplete = String.Format(ResourceLoaderStr.GetString("UpdateDBOperationCompleate"), ( m_CurrentHandler.CurrentClientHandler.DBName == String.Empty || m_CurrentHandler.CurrentClientHandler.DBName == null ) ? m_DBName : m_CurrentHandler.CurrentClientHandler.DBName);

                // The same empty-or-null test chooses the log call. When the handler has no name,
                // the overload that takes m_DBName as an extra argument is used, so the entry
                // still carries a database name.
                if ( m_CurrentHandler.CurrentClientHandler.DBName == String.Empty || m_CurrentHandler.CurrentClientHandler.DBName == null )
                {
                    WriteLogMessage( UpdateDBOperationComplete , "", "", m_OperationName, MessageType.Information, m_DBName);
                }
                else
                {
                    WriteLogMessage( UpdateDBOperationComplete , "", "", m_OperationName, MessageType.Information);
                }

                // The completion message is logged once more under the server's name, in addition
                // to the client log.
                WriteLogMessage( UpdateDBOperationComplete , "", "", m_OperationName, MessageType.Information, "VDEServer");
			}
            catch( Exception e )
            {
                error = e;
                // The error is reported and then rethrown wrapped. Complete in the finally block
                // still receives the original exception.
                VDException.Report( e , m_CurrentHandler.CurrentClientHandler.ClientName , m_DBName );
                // The new exception keeps the message and carries the original as its inner
                // exception, so callers can still inspect it.
                throw new Exception( e.Message , e );
            }
            finally
			{
                // The connection is null when SQLConnect itself failed. Then there is nothing to
                // close, but Complete still runs below.
                if ( connection != null )
                {
                    // The connection is switched to master before it is closed, so a pooled
                    // connection does not keep this database in use.
                    connection.ChangeDatabase( "master" );
                    connection.Close(  );
                    // Close and Dispose both run after the switch to master. If ChangeDatabase
                    // throws, neither is reached and Complete is skipped too.
                    connection.Dispose();
                }
                // Complete gets null on success and the caught exception on failure. Because it
                // sits in finally, it runs even while the wrapped exception is propagating.
                Complete( error , asyncOp );
			}
		}

        /// <summary>
        /// Another example: from version 50 there are 68 version numbers to go, and 100/68 = 1.47
        /// becomes 1 per step. From 117 the single remaining step gets 100.
        /// </summary>
        private void InitPercentageUpdate()
        {
            // This is the percentage reported per step, truncated to an integer. For example, from
            // version 100 there are 18 steps, and 100/18 = 5.55 becomes 5. Because one step is
            // counted per version number, while many numbers have no block, the reported
            // percentage stays below 100.
            m_updateStep = (int)(100f/(118 - m_dbVersion));
        }
        /// <summary>
        /// Called at the end of each step that runs, so the number of calls equals the number of
        /// blocks that ran, not the number of versions crossed.
        /// </summary>
        private void IncrementUpdatePosition()
        {
            // Progress is sent before the index is increased, so the first finished step reports 0
            // percent.
            SendProgress(m_updateStep * m_UpdateStepIndex, m_asyncOperation, m_ActivityName);

            // The index starts at 0, the default for an int field, and is only increased here.
            // From version 100, 17 blocks run (101, then 103 to 118), so the reports are 0, 5, 10
            // and so on up to 80.
            m_UpdateStepIndex++;
        }

        /// <summary>
        /// The query has no WHERE or ORDER BY, and ExecuteScalar keeps only the first column of the
        /// first row returned, so with several rows the result comes from whichever row the server
        /// returns first.
        /// </summary>
        protected int GetDBVersion( SqlConnection connection )
        {
            int versionNum;
            SqlCommand getVersionCommand = null;
            try
            {
                // A NULL version reads as -1, so every step runs. If the table has no row,
                // ExecuteScalar returns null, Convert.ToInt32 turns it into 0, and every step runs
                // as well.
                getVersionCommand = new SqlCommand( "SELECT ISNULL(DBVERSION_NUM, -1) FROM TVERSION_INFO" , connection );
                // A version that does not fit in an int, or a non-numeric result, makes
                // Convert.ToInt32 throw. The exception reaches DoOperation's catch before any step
                // has run.
                versionNum = Convert.ToInt32( getVersionCommand.ExecuteScalar(  ) );
            }
            finally
            {
                if( getVersionCommand != null )
                {
                    getVersionCommand.Dispose(  );
                }
            }
            return versionNum;
        }

        /// <summary>
        /// The UPDATE has no WHERE clause, so the version is written into every row of
        /// TVERSION_INFO.
        /// </summary>
        protected void SetDBVersion( SqlConnection connection , int version )
        {
            SqlCommand getVersionCommand = null;
            SqlCommand setVersionCommand = null;
            try
            {
                // If the version table is empty, a row is created with version 118 first, so the
                // update that follows always has a row to change.
                getVersionCommand = new SqlCommand( @"IF NOT EXISTS(select * from TVERSION_INFO)
                INSERT INTO TVERSION_INFO (MAJOR_NUM,MINOR_NUM,RELEASE_NUM,DBVERSION_NUM)VALUES(1,0,0,@DbVersion)" , connection );
                // The insert always uses 118, whatever the version argument is. The UPDATE that
                // follows then writes the argument. MAJOR_NUM, MINOR_NUM and RELEASE_NUM are set
                // only when a new row is inserted.
                getVersionCommand.Parameters.AddWithValue( "@DbVersion" , 118 );
                getVersionCommand.ExecuteNonQuery();

                setVersionCommand = new SqlCommand( @"UPDATE TVERSION_INFO SET DBVERSION_NUM = @Version" , connection );
                // A timeout of 0 lets the UPDATE wait without limit.
                setVersionCommand.CommandTimeout = 0;
                // The name is given without the leading @. SqlClient matches it to @Version in the
                // statement either way.
                setVersionCommand.Parameters.AddWithValue( "Version" , version );
                setVersionCommand.ExecuteNonQuery(  );
            }
            finally
            {
                if ( getVersionCommand != null )
                {
                    getVersionCommand.Dispose();
                }
                if ( setVersionCommand != null )
                {
                    setVersionCommand.Dispose( );
                }
            }
        }

        /// <summary>
        /// Copies each wave BLOB from TWAVE_DATA.WAVE_DATA into the wave file store before script
        /// 51 runs. Rows are read through one forward-only reader on the update connection, decoded
        /// into floats and handed to the wave manager under a four-part file id. Nothing is written
        /// to the database here.
        /// </summary>
        private void ConvertWaveData( SqlConnection connection )
        {
            SqlCommand selectWaves = null;
            SqlDataReader waveReader = null;
            SqlCommand checkWaveData = null;

            try
            {
                // This check makes the conversion safe to repeat. Once the column has been
                // dropped, the method does nothing.
                checkWaveData = new SqlCommand( @"
                IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'TWAVE_DATA' AND COLUMN_NAME = 'WAVE_DATA')
                    SELECT 1
                ELSE SELECT 0" , connection );
                checkWaveData.CommandTimeout = 0;
                // ExecuteScalar returns the 1 or 0 selected by the IF, so the conversion always
                // sees one of those two values.
                int commandResult = Convert.ToInt32( checkWaveData.ExecuteScalar() );
                if ( commandResult == 0 )
                {
                    return;
                }
                
                // The inner joins mean that a wave row with no matching measurement, or a
                // measurement with no matching machine event, is not converted.
                selectWaves = new SqlCommand( @"
                    SELECT
                        wd.WAVE_DATA, ms.MEASUREMENT_ID, me.MACHINE_ID, ms.POINT_ID, ms.CHANNEL_SETTING_ID, ms.PARAMETER_SETTING_ID
                    FROM
                        TWAVE_DATA wd
                        INNER JOIN TMEASUREMENTS ms ON ms.MEASUREMENT_ID = wd.MEASUREMENT_ID
                        INNER JOIN TMACHINE_EVENTS me ON me.MACHINE_EVENT_ID = ms.MACHINE_EVENT_ID" , connection );
                selectWaves.CommandTimeout = 0;
                {
                    // The reader stays open for the whole loop, so no other command may run on
                    // this connection until finally disposes it.
                    waveReader = selectWaves.ExecuteReader();

                    while ( waveReader.Read() )
                    {
                        // The value passed to SetParameterData as its second argument is the
                        // measurement id, despite the name of the variable.
                        Guid paramSettingsID = waveReader.GetGuid( (int) ConvertWaveIndexes.MeasurementID );
                        // The BLOB is read whole. Its length must be a multiple of 4, otherwise
                        // ConvertToFloatArray throws and the update stops.
                        byte[] data = waveReader.GetSqlBinary( (int) ConvertWaveIndexes.WaveData ).Value;

                        // A NULL WAVE_DATA already throws at SqlBinary.Value above, since a null
                        // SqlBinary has no value. An empty BLOB gives an empty array, which is
                        // still passed on.
                        float[] floats = ConvertToFloatArray( data );
                        
                        // The file is identified by machine, point, channel setting and parameter
                        // setting, in that order.
                        FileIdentifier id = new FileIdentifier();
                        id.id1 = waveReader.GetGuid( (int) ConvertWaveIndexes.MachineID );
                        id.id2 = waveReader.GetGuid( (int) ConvertWaveIndexes.PointID );
                        id.id3 = waveReader.GetGuid( (int) ConvertWaveIndexes.ChannelSettingID );
                        id.id4 = waveReader.GetGuid( (int) ConvertWaveIndexes.ParameterSettingID );
                        
                        // DeleteInvalidWaveData builds the same four-part id in the same order
                        // (machine, point, channel setting, parameter setting), so files written
                        // here can be found by that check.
                        m_WaveDataManager.SetParameterData( id, paramSettingsID, floats );
                    }
                }
            }
            finally
            {
                // The reader is disposed before the command that created it, and both are released
                // even if the manager throws partway through.
                if ( waveReader != null )
                {
                    waveReader.Dispose();
                }
                if ( selectWaves != null )
                {
                    selectWaves.Dispose(  );
                }
                if ( checkWaveData != null )
                {
                    checkWaveData.Dispose();
                }
            }
        }

        /// <summary>
        /// Gives every parameter setting with VALUE_TYPE_ID 5 and an empty name the default name
        /// from the resources. Rows whose NAME is NULL do not match NAME = '' and stay NULL.
        /// </summary>
        private static void SetPhasesDefaultName( SqlConnection connection )
        {
            // The name comes from a resource, so the text stored depends on the resources in use
            // when the update runs.
            string phaseName = ResourceLoaderStr.GetString( "StoreInspection2DBOperation_Phase" );
            SqlCommand command = null;
            try
            {
                command = new SqlCommand( @"UPDATE TPARAMETER_SETTINGS
                SET NAME = @PARAMETER_NAME
                WHERE VALUE_TYPE_ID = 5 AND NAME = ''" , connection );
                // A timeout of 0 lets the update run without limit on large parameter tables.
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue( "@PARAMETER_NAME" , phaseName );
                command.ExecuteNonQuery();
            }
            finally
            {
                if ( command != null )
                {
                    command.Dispose();
                }
            }
        }

        private static float[] ConvertToFloatArray( byte[] src )
        {
            // Each float takes 4 bytes, so a 10-byte array is rejected while 12 bytes give 3
            // values. An empty array gives an empty result.
            if ( (src.Length % 4) != 0 )
            {
                throw new ArgumentException();
            }

            // count is the number of whole 4-byte groups. For 12 bytes the loop reads offsets 0, 4
            // and 8.
            int count = src.Length/4;
            float[] dst = new float[count];
            for ( int i = 0; i < count; ++i )
            {
                // BitConverter uses the byte order of the machine it runs on.
                dst[i] = BitConverter.ToSingle( src, i*4 );
            }

            return dst;
        }

        /// <summary>
        /// Renumbers the points of every machine model setting by calling the shared routine in
        /// SetOperationsBase once per id, all through one transaction wrapper on the update
        /// connection.
        /// </summary>
        private static void RenumberAllMachineModelPoints( SqlConnection connection )
        {
            SqlCommand selectModels = null;
            SQLTransactConnection transConnection = null;

            try
            {
                selectModels = new SqlCommand( @"select MACHINE_MODEL_SETTING_ID from TMACHINE_MODEL_SETTINGS" , connection );
                selectModels.CommandTimeout = 0;
                // The adapter fills the table and then releases the connection for the renumbering
                // below.
                SqlDataAdapter da = new SqlDataAdapter( selectModels );
                DataTable table = new DataTable();
                // Ids are loaded into memory first so the renumbering can use the connection
                // without an open reader. All renumbering is committed together.
                da.Fill( table );

                System.Collections.Generic.List<Guid> mmIDs = new System.Collections.Generic.List<Guid>();

                foreach ( DataRow row in table.Rows )
                {
                    mmIDs.Add( (Guid) row["MACHINE_MODEL_SETTING_ID"] );
                }

                // The wrapper is created only after Fill has finished with the connection. If any
                // renumbering throws, Commit is not reached and the exception passes through
                // finally, which disposes the wrapper.
                transConnection = new SQLTransactConnection( connection );
                foreach ( Guid mmID in mmIDs )
                {
                    // Models are processed in the order Fill returned them. Each call receives the
                    // same wrapper, so all renumbering shares one unit of work.
                    SetOperationsBase.RenumberMachineModelPointNumbers( mmID, transConnection );
                }
                transConnection.Commit();
            }
            finally
            {
                if ( transConnection != null ) transConnection.Dispose();
                if ( selectModels != null ) selectModels.Dispose();
            }
        }

        /// <summary>
        /// Rebuilds dependency data for every parameter with VALUE_TYPE_ID 12 that has a formula.
        /// It runs two passes inside one transaction on a connection of its own and commits only
        /// after both. Any failure rolls back both passes and rethrows, and the extra connection is
        /// released the same way as the main one.
        /// </summary>
        protected void RebuildFormulasDependencies()
        {
            SQLTransactConnection transactConnection = null;
            SqlCommand getFormulaSettings = null;
            SqlCommand getFormulaSettingsEM = null;
            SqlConnection connection = null;

            try
            {
                // A separate connection is opened, so this transaction is independent of the main
                // update connection.
                connection = m_ContextSQL.SQLConnect( m_ContextObject.DBName );
                transactConnection = new SQLTransactConnection( connection );
                // The transaction is begun before either query is built, so the reads and every
                // rebuild below belong to it.
                transactConnection.BeginTransaction();
                
                // The first pass covers formula parameters linked to machine models. The second
                // covers those reached through element models and parent channel links, and it
                // uses a different rebuild routine.
                getFormulaSettings = transactConnection.CreateCommand( @"SELECT PS.PARAMETER_SETTING_ID, FS.FORMULA
                FROM TMACHINE_MODEL_SETTINGS MMS
                INNER JOIN TPARAMETER_MM_SETTINGS_LINKS PMMSL ON PMMSL.MACHINE_MODEL_SETTING_ID = MMS.MACHINE_MODEL_SETTING_ID
                INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = PMMSL.PARAMETER_SETTING_ID
                INNER JOIN TFORMULA_SETTINGS FS ON FS.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                WHERE PS.VALUE_TYPE_ID = 12" );


                SqlDataAdapter dataAdapter = new SqlDataAdapter( getFormulaSettings );
                DataSet ds = new DataSet();
                // Fill buffers all rows in memory first, so the rebuild calls below can run their
                // own commands without an open reader.
                dataAdapter.Fill( ds );
                DataTable table = ds.Tables[0];

                foreach ( DataRow row in table.Rows )
                {
                    // The id is parsed from its text form. A NULL id would give an empty string
                    // and make the Guid constructor throw.
                    Guid parSett = new Guid( row["PARAMETER_SETTING_ID"].ToString() );
                    String formula = row["FORMULA"].ToString();
                    // Machine-model formulas use the routine in
                    // SetMachineModelMonitoringFormulasOperation, which receives the parameter id,
                    // the formula text and the shared wrapper.
                    SetMachineModelMonitoringFormulasOperation.RebuildFormulaDependencies( parSett,
                                                                                formula, transactConnection );
                }

                getFormulaSettingsEM = transactConnection.CreateCommand( @"
                SELECT
	                PS.PARAMETER_SETTING_ID, FS.FORMULA
                FROM TELEMENT_MODEL_SETTINGS EMS
	                INNER JOIN TPOINT_EM_SETTINGS_LINKS PEMML ON PEMML.ELEMENT_MODEL_SETTING_ID = EMS.ELEMENT_MODEL_SETTING_ID
	                INNER JOIN TPOINT_SETTINGS PNTS ON PNTS.POINT_SETTING_ID = PEMML.POINT_SETTING_ID
	                INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PNTS.POINT_SETTING_ID
	                INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
	                INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
	                INNER JOIN TFORMULA_SETTINGS FS ON FS.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                WHERE PS.VALUE_TYPE_ID = 12" );

                // A new adapter and DataSet are used for the second query. The first table is not
                // needed any more.
                dataAdapter = new SqlDataAdapter( getFormulaSettingsEM );
                ds = new DataSet();
                dataAdapter.Fill( ds );
                table = ds.Tables[0];

                foreach ( DataRow row in table.Rows )
                {
                    Guid parSett = new Guid( row["PARAMETER_SETTING_ID"].ToString() );
                    String formula = row["FORMULA"].ToString();

                    // This routine takes its arguments in another order: the wrapper first, then
                    // the parameter id and the formula.
                    SetPointControlParametersOperation.BuildFormulaDependence( transactConnection, parSett, formula );
                }
                // One commit covers both passes. If neither query returned rows, an empty
                // transaction is committed.
                transactConnection.Commit();
                
            }
            catch
            {
                if ( transactConnection != null )
                {
                    // The rollback runs only when the wrapper exists. If SQLConnect failed, the
                    // exception is simply rethrown.
                    transactConnection.Rollback();
                }
                throw;
            }
            finally
            {
                if ( getFormulaSettingsEM != null )
                {
                    getFormulaSettingsEM.Dispose();
                }

                if ( getFormulaSettings != null )
                {
                    getFormulaSettings.Dispose();
                }
                if ( transactConnection != null )
                {
                    transactConnection.Dispose();
                }
                if ( connection != null )
                {
                    // As in DoOperation, the connection is moved to master before it is closed.
                    connection.ChangeDatabase( "master" );
                    connection.Close();
                    connection.Dispose();
                }
            }
        }

        protected uint[] ConvertToUInt32Array(byte[] src)
        {
            // The same 4-byte rule as the float conversion applies here, read as unsigned 32-bit
            // marks.
            if( ( src.Length % 4 ) != 0 )
			{
				throw new ArgumentException();
			}
			int count = src.Length / 4;
			uint[] dst = new uint[count];
			for( int i = 0; i < count; ++i )
			{
				// Each group is decoded in the machine's byte order. For 8 bytes the result holds
				// two marks, read from offsets 0 and 4.
				dst[i] = BitConverter.ToUInt32( src, i * 4 );
			}
			return dst;
        }

        protected void PrepareUpdateSynchroWavesQueries(SqlConnection connection,
                                                        SqlTransaction transaction)
        {
            // The three commands are prepared once on the given transaction and reused for every
            // record. DisposeUpdateSynchroWavesCommands must run after the transaction ends.
            m_commandInsertSynchroWavesMeas = new SqlCommand( @"
                INSERT INTO TMEASUREMENTS(MEASUREMENT_ID, MEASURE_TIME, PARAMETER_SETTING_ID, MACHINE_EVENT_ID, POINT_ID)
                VALUES(@MeasurementID, @MeasureTime, @ParameterSettingID, @MachineEventID, @PointID)",
                                                      connection, transaction);
            
            // Every parameter is declared with an explicit SQL type, which Prepare requires. The
            // values are filled in for each record by UpdateSynchroWaveFreqs.
            m_commandInsertSynchroWavesMeas.Parameters.Add(
				new SqlParameter( "MeasurementID",
				SqlDbType.UniqueIdentifier ));
            m_commandInsertSynchroWavesMeas.Parameters.Add(
				new SqlParameter( "MeasureTime",
				SqlDbType.DateTime ));
            m_commandInsertSynchroWavesMeas.Parameters.Add(
				new SqlParameter( "ParameterSettingID",
				SqlDbType.UniqueIdentifier ));
            m_commandInsertSynchroWavesMeas.Parameters.Add(
				new SqlParameter( "MachineEventID",
				SqlDbType.UniqueIdentifier ));
            m_commandInsertSynchroWavesMeas.Parameters.Add(
				new SqlParameter( "PointID",
				SqlDbType.UniqueIdentifier ));

            // The point id is declared nullable, but the only shown caller always passes a tacho
            // point id.
            m_commandInsertSynchroWavesMeas.Parameters[ "PointID" ].IsNullable = true;

            // Prepare uses the transaction given above, so the caller must begin the transaction
            // before calling this method.
            m_commandInsertSynchroWavesMeas.Prepare();

            m_commandInsertSynchroWavesLinks = new SqlCommand( @"
                INSERT INTO TVIBRO_MEAS_TO_TACHO_MEAS_LINKS(VIBRO_MEAS_ID, TACHO_MEAS_ID)
                VALUES(@VibroMeasID, @TachoMeasID)",
                                                              connection, transaction);
            m_commandInsertSynchroWavesLinks.Parameters.Add(
				new SqlParameter( "VibroMeasID",
				SqlDbType.UniqueIdentifier ));
            m_commandInsertSynchroWavesLinks.Parameters.Add(
				new SqlParameter( "TachoMeasID",
				SqlDbType.UniqueIdentifier ));

            m_commandInsertSynchroWavesLinks.Prepare();

            m_commandInsertSynchroWavesParams = new SqlCommand( @"
                INSERT INTO TPARAM_VALUES(PARAM_VALUE_ID, VALUE, MEASUREMENT_ID)
                VALUES(@ParamValueID, @Value, @MeasurementID)",
                                                               connection, transaction);
            m_commandInsertSynchroWavesParams.Parameters.Add(
				new SqlParameter( "ParamValueID",
				SqlDbType.UniqueIdentifier ));
            // SqlDbType.Float is SQL Server's 8-byte float, which matches the double speed value
            // written into it.
            m_commandInsertSynchroWavesParams.Parameters.Add(
				new SqlParameter( "Value",
				SqlDbType.Float ));
            m_commandInsertSynchroWavesParams.Parameters.Add(
				new SqlParameter( "MeasurementID",
				SqlDbType.UniqueIdentifier ));
            m_commandInsertSynchroWavesParams.Prepare();
        }

        /// <summary>
        /// Disposes whichever of the three commands exist. It runs from finally even when
        /// PrepareUpdateSynchroWavesQueries failed partway, which is why each command is checked
        /// for null.
        /// </summary>
        protected void DisposeUpdateSynchroWavesCommands()
        {
            if ( m_commandInsertSynchroWavesMeas != null )
            {
                m_commandInsertSynchroWavesMeas.Dispose();
            }
            if ( m_commandInsertSynchroWavesLinks != null )
            {
                m_commandInsertSynchroWavesLinks.Dispose();
            }
            if ( m_commandInsertSynchroWavesParams != null )
            {
                m_commandInsertSynchroWavesParams.Dispose();
            }
        }

        protected void UpdateSynchroWaveFreqs(Guid tachoPointID, Guid waveEventID, Guid waveMeasID, Guid parameterSettingID, double parValue)
        {
            // Each call creates a new tacho measurement, links the vibro measurement to it and
            // stores the speed as its value. The same new id ties the three inserts together, so
            // their order must stay as written.
            Guid measID = Guid.NewGuid();

            m_commandInsertSynchroWavesMeas.Parameters[ "MeasurementID" ].Value = measID;
            // The measurement time is the moment of the update, not the time of the wave.
            m_commandInsertSynchroWavesMeas.Parameters[ "MeasureTime" ].Value = DateTime.Now;
            m_commandInsertSynchroWavesMeas.Parameters[ "ParameterSettingID" ].Value = parameterSettingID;
            m_commandInsertSynchroWavesMeas.Parameters[ "MachineEventID" ].Value = waveEventID;
            // The new measurement goes on the tacho point and into the same machine event as the
            // wave, under the parameter setting taken from the tacho channel.
            m_commandInsertSynchroWavesMeas.Parameters[ "PointID" ].Value = tachoPointID;
            m_commandInsertSynchroWavesMeas.ExecuteNonQuery(  );

            // The link runs from the existing wave measurement to the tacho measurement created
            // just above.
            m_commandInsertSynchroWavesLinks.Parameters[ "VibroMeasID" ].Value = waveMeasID;
            m_commandInsertSynchroWavesLinks.Parameters[ "TachoMeasID" ].Value = measID;
            m_commandInsertSynchroWavesLinks.ExecuteNonQuery();

            // The value row gets an id of its own. Only MEASUREMENT_ID ties it to the measurement
            // inserted first.
            m_commandInsertSynchroWavesParams.Parameters[ "ParamValueID" ].Value = Guid.NewGuid();
            m_commandInsertSynchroWavesParams.Parameters[ "Value" ].Value = parValue;
            m_commandInsertSynchroWavesParams.Parameters[ "MeasurementID" ].Value = measID;
            m_commandInsertSynchroWavesParams.ExecuteNonQuery();
        }

        protected bool HasSyncWavesFreqsData( SqlConnection connection )
        {
            // The count runs with no transaction, before UpdateSynchroWavesData begins its own.
            SqlCommand command = new SqlCommand( "SELECT COUNT(*) FROM TVIBRO_MEAS_TO_TACHO_MEAS_LINKS" , connection );

            // COUNT(*) returns an int, so the direct cast holds.
            int links = (int) command.ExecuteScalar(  );
            // We think that every vibromeasurement has at least one link to tachomeasurement
            return 0 != links;
        }

        /// <summary>
        /// Derives one speed value per sync record of vibro waves and stores it as a new tacho
        /// measurement linked to the wave's measurement. All records are read and computed first,
        /// with no transaction, and the reader is closed before anything is inserted in one
        /// transaction.
        /// </summary>
        protected void UpdateSynchroWavesData(SqlConnection connection)
        {
            // If any vibro-to-tacho link already exists, the whole step is skipped. This keeps a
            // second run from adding a second set of speed measurements, but it also means a
            // database with only partial links is never completed here.
            if(HasSyncWavesFreqsData(connection))
                return;

            SqlCommand enumSyncDataCommand = null;
            SqlDataReader dataReader = null;
            // Holds only the records that produced a speed, ready to be inserted after the reader
            // is closed.
            System.Collections.Generic.List<SyncroWaveData> syncWaveDatas = new System.Collections.Generic.List<SyncroWaveData>();
            
            try
            {
                // Holds the SYNC_DATA_ID of the last row processed. Each row's id is compared with
                // it to skip repeated rows.
                Guid waveDataID = Guid.Empty;

                // Rows come only from element models whose device type has GROUP_TYPE_ID 1. The
                // record's own TACHO_POINT_ID leads to the channel parameters that supply the
                // parameter id and unit type for the new measurement.
                enumSyncDataCommand = new SqlCommand(
                    // в таблицу должны попасть данные
                    // только для вибродатчиков
@"
                SELECT 
                    SD.WAVE_DATA_ID, SD.SYNC_DATA_ID, 
	                SD.COUNT, SD.TIME_PRECISION, SD.TACHO_POINT_ID, SD.SYNC_DATA, 
                    WD.MEASUREMENT_ID, MES.MACHINE_EVENT_ID, CPL.PARAMETER_SETTING_ID, PS.UNIT_TYPE_ID 
                FROM TELEMENT_MODEL_SETTINGS EMS 
                    INNER JOIN TPOINT_EM_SETTINGS_LINKS PEMML ON PEMML.ELEMENT_MODEL_SETTING_ID = EMS.ELEMENT_MODEL_SETTING_ID 
                    INNER JOIN TPOINT_SETTINGS PNTS ON PNTS.POINT_SETTING_ID = PEMML.POINT_SETTING_ID 
                    INNER JOIN TPOINT P ON P.POINT_SETTING_ID = PNTS.POINT_SETTING_ID 
                    INNER JOIN TMEASUREMENTS MES ON MES.POINT_ID = P.POINT_ID 
                    INNER JOIN TWAVE_DATA WD ON WD.MEASUREMENT_ID = MES.MEASUREMENT_ID 
                    INNER JOIN TSYNC_DATA SD ON SD.WAVE_DATA_ID = WD.WAVE_DATA_ID 
                    INNER JOIN TDEVICE_TYPES DT ON EMS.DEVICE_TYPE_ID = DT.DEVICE_TYPE_ID 
                    INNER JOIN TPOINT P2 ON P2.POINT_ID = SD.TACHO_POINT_ID 
                    INNER JOIN TCHANNEL_SETTINGS CHS ON CHS.POINT_SETTING_ID = P2.POINT_SETTING_ID 
                    INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CHS.CHANNEL_SETTING_ID 
                    INNER JOIN TPARAMETER_SETTINGS PS ON CPL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID 
                WHERE DT.GROUP_TYPE_ID = 1 ORDER BY SD.SYNC_DATA_ID", connection );

                // A timeout of 0 lets the large join run without limit.
                enumSyncDataCommand.CommandTimeout = 0;
                {
                    dataReader = enumSyncDataCommand.ExecuteReader();
                    // Reading stops early when the operation is stopped. Records collected up to
                    // that point are still written below.
                    while( dataReader.Read() && !IsStopped() )
                    {			
                        SyncroWaveData syncWD = new SyncroWaveData();
                        syncWD.m_waveDataID = dataReader.GetGuid( (int) SyncDataIndexes.WaveDataID );
                        syncWD.m_syncDataID = dataReader.GetGuid( (int) SyncDataIndexes.SyncDataID );
                        syncWD.m_count = dataReader.GetInt32( (int) SyncDataIndexes.Count );
                        syncWD.m_timePrecision = dataReader.GetInt32( (int) SyncDataIndexes.TimePrecision );
                        syncWD.m_tachoPointID = dataReader.GetGuid( (int) SyncDataIndexes.TachoPointID );
                        // SYNC_DATA is decoded into unsigned 32-bit marks. A length that is not a
                        // multiple of 4, or a NULL value whose SqlBinary has no Value, throws and
                        // stops the step before any insert.
                        syncWD.m_syncData = ConvertToUInt32Array( dataReader.GetSqlBinary( (int) SyncDataIndexes.SyncData ).Value );
                        syncWD.m_waveMeasID = dataReader.GetGuid( (int) SyncDataIndexes.WaveMeasureID );
                        syncWD.m_waveEventID = dataReader.GetGuid( (int) SyncDataIndexes.WaveEventID );
                        syncWD.m_paramSettingID = dataReader.GetGuid( (int) SyncDataIndexes.ParamSettingID );
                        // The unit id is cast to UnitTypes without a range check. Anything other
                        // than Hz or CPM is rejected below.
                        syncWD.m_unitType = (UnitTypes)dataReader.GetInt32( (int) SyncDataIndexes.UnitTypeID );

                        // Rows are ordered by SYNC_DATA_ID and the joins can return one sync
                        // record several times, once per tacho parameter. Only the first row of
                        // each run of equal ids is used; later rows with the same id are skipped,
                        // so each sync record yields at most one speed value.
                        if(syncWD.m_syncDataID != waveDataID)
                        {
                            // A record needs at least two marks to have a gap. Records with zero
                            // or one mark are dropped without a value, but still count as the last
                            // seen id.
                            if(syncWD.m_syncData.Length > 1)
                            {
                                double averageDif = 0;
                                // The gaps are summed before dividing. Marks 10, 30, 70 give gaps
                                // of 20 and 40, a sum of 60, and after the division by 2 below a
                                // mean of 30.
                                for(int i = 1; i < syncWD.m_syncData.Length; ++i)
                                {
                                    // The subtraction is done on uint before conversion. In the
                                    // default unchecked context, a mark smaller than the one
                                    // before it wraps around to a large positive gap instead of a
                                    // negative one.
                                    averageDif += Convert.ToDouble(syncWD.m_syncData[i] - syncWD.m_syncData[i-1]);
                                }
                                // The divisor is the number of gaps, which is one less than the
                                // number of marks. The length check above keeps it at one or more.
                                averageDif /= (syncWD.m_syncData.Length - 1);

                                // Speed is the time precision divided by the mean gap between
                                // consecutive marks. For example, marks 0, 1000, 2000, 3000 give
                                // gaps of 1000 each, so the mean is 1000; with a precision of
                                // 100000 the result is 100 Hz, or 6000 when multiplied by 60 for
                                // CPM.
                                syncWD.m_averageFreq = syncWD.m_timePrecision/averageDif;

                                // Only Hz and CPM are accepted. Any other unit throws, and because
                                // nothing has been inserted yet, the step leaves the database
                                // unchanged.
                                if(syncWD.m_unitType != UnitTypes.HZ)
                                {
                                    if(syncWD.m_unitType == UnitTypes.CPM)
                                    {
                                        syncWD.m_averageFreq *= 60;
                                    }
                                    else
                                    {
                                        // The message is wrapped in a plain Exception inside
                                        // VDSrvException. It leaves the reading loop, and finally
                                        // closes the reader.
                                        throw new VDSrvException(new Exception("Wrong unit type for synchro-waves rotations calculations!"));
                                    }
                                }

                                // Only records with a computed speed are queued. Their values go
                                // into the database only after the reading loop ends.
                                syncWaveDatas.Add(syncWD);
                            }
                            waveDataID = syncWD.m_syncDataID;
                        }
                    }
                }
            }
            finally
            {
                if ( dataReader != null )
                {
                    // The reader is closed before Dispose. The queued list already holds all the
                    // data, so the connection is free for the transaction below.
                    dataReader.Close();
                    dataReader.Dispose();
                }
                
                if ( enumSyncDataCommand != null )
                {
                    enumSyncDataCommand.Dispose();
                }
            }

            // All speed measurements, links and values are inserted in one transaction, so a
            // failure on any record leaves none of them behind.
            SqlTransaction transaction = null;
            try
            {
                transaction = connection.BeginTransaction();
                // The commands are bound to this transaction, so they must be prepared after
                // BeginTransaction and disposed after commit or rollback, which finally does.
                PrepareUpdateSynchroWavesQueries(connection, transaction);
                foreach(SyncroWaveData syncWaveData in syncWaveDatas)
                {
                    // Records are inserted in the order they were read, sorted by SYNC_DATA_ID.
                    // Each call adds three rows.
                    UpdateSynchroWaveFreqs(syncWaveData.m_tachoPointID
                        , syncWaveData.m_waveEventID
                        , syncWaveData.m_waveMeasID
	                    , syncWaveData.m_paramSettingID
                        , syncWaveData.m_averageFreq);
                }

                // An empty list still commits, leaving the database unchanged.
                transaction.Commit();
            }
            catch
            {
                if(transaction != null)
                {
                    // The transaction is null only when BeginTransaction itself failed. Then there
                    // is nothing to roll back.
                    transaction.Rollback();
                }
                throw;
            }
            finally
            {
                DisposeUpdateSynchroWavesCommands();
            }
        }

        /// <summary>
        /// Copies every channel-to-parameter link into TPARENT_CHANNEL_PARAMETER_LINKS and extends
        /// each channel to the parameters derived from its own through TPARAMS_IN_EM_LINKS. It runs
        /// on the shared connection with no transaction, so inserts already made stay if a later
        /// pair fails.
        /// </summary>
        protected void RebuildParentChannelParametersLinks( SqlConnection connection )
        {
            SqlCommand getCPLRelations = null;

            try
            {
                // Every channel-parameter pair is reprocessed. Because each pair also follows its
                // child parameters, one parameter can be visited more than once, which is harmless
                // given the guarded insert.
                getCPLRelations = new SqlCommand( @"
                SELECT CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID
                FROM TCHANNEL_SETTINGS CS
                INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID"
                    , connection );
                getCPLRelations.CommandTimeout = 0;

                // All pairs are loaded into memory before any insert runs on the same connection.
                SqlDataAdapter dataAdapter = new SqlDataAdapter( getCPLRelations );
                DataSet ds = new DataSet();
                dataAdapter.Fill( ds );
                DataTable table = ds.Tables[0];

                foreach ( DataRow row in table.Rows )
                {
                    // As in the other DataRow loops here, the ids pass through ToString and back
                    // into Guid.
                    Guid chanSett = new Guid( row["CHANNEL_SETTING_ID"].ToString() );
                    Guid parSett =  new Guid( row["PARAMETER_SETTING_ID"].ToString() );

                    // Each pair starts a separate depth-first walk. Parameters shared by several
                    // channels are linked once for each channel.
                    RebuildParentChannelParameterAndChildParams(connection, chanSett, parSett);
                }
             
            }
            finally
            {
                if ( getCPLRelations != null )
                {
                    getCPLRelations.Dispose();
                }
            }
        }

        /// <summary>
        /// Links one channel to one parameter and then, depth first, to every destination parameter
        /// whose source is that parameter. For a chain A to B to C, a call for (channel, A) inserts
        /// (channel, A), then recurses for B and, from there, for C.
        /// </summary>
        protected void RebuildParentChannelParameterAndChildParams(SqlConnection connection, Guid channelSettingID, Guid parameterSettingID)
        {
            SqlCommand insertParentCPL = null;
            SqlCommand getChildParametersEM = null;

            try
            {
                // The link is inserted only when it is missing and the parameter exists, so
                // running this step again adds no duplicates.
                insertParentCPL = new SqlCommand( @"
			    IF 
                    NOT EXISTS(SELECT * FROM TPARENT_CHANNEL_PARAMETER_LINKS PCPL
				    WHERE PCPL.CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID AND PCPL.PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID)
                    AND
                    EXISTS(SELECT * FROM TPARAMETER_SETTINGS WHERE PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID)
				    BEGIN
					    INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS (CHANNEL_SETTING_ID,PARAMETER_SETTING_ID)
					    VALUES (@CHANNEL_SETTING_ID, @PARAMETER_SETTING_ID)
				    END", connection );
                insertParentCPL.CommandTimeout = 0;
                insertParentCPL.Parameters.AddWithValue( "@CHANNEL_SETTING_ID", channelSettingID );
                insertParentCPL.Parameters.AddWithValue( "@PARAMETER_SETTING_ID", parameterSettingID );
                // The insert runs before the child query, so a parent's link exists before the
                // links of its children.
                insertParentCPL.ExecuteNonQuery(  );


                // Children are found through SRC_PARAMETER_SETTING_ID. Each DST id found starts a
                // new call with the same channel.
                getChildParametersEM = new SqlCommand( @"
                SELECT PEML.DST_PARAMETER_SETTING_ID
			    FROM TPARAMS_IN_EM_LINKS PEML
			    WHERE PEML.SRC_PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID", connection );
                getChildParametersEM.CommandTimeout = 0;
                getChildParametersEM.Parameters.AddWithValue( "@PARAMETER_SETTING_ID", parameterSettingID );
                {
                    // The child rows are buffered by Fill, so the recursive calls can run commands
                    // on the same connection. Each level keeps its two commands until all of its
                    // children have returned.
                    SqlDataAdapter dataAdapter = new SqlDataAdapter( getChildParametersEM );
                    DataSet ds = new DataSet();
                    dataAdapter.Fill( ds );
                    DataTable table = ds.Tables[0];

                    //Recursive call
                    foreach ( DataRow row in table.Rows )
                    {
                        Guid dstParSettings = new Guid( row["DST_PARAMETER_SETTING_ID"].ToString() );
                        // The same channel is linked to every parameter reachable through
                        // source-to-destination links. The recursion ends only if those links form
                        // no cycle.
                        RebuildParentChannelParameterAndChildParams( connection, channelSettingID, dstParSettings );
                    }
                }            
            }
            finally
            {
                if ( insertParentCPL != null )
                {
                    insertParentCPL.Dispose();
                }
                    
                if ( getChildParametersEM != null )
                {
                    getChildParametersEM.Dispose();
                }
            }
        }

        /// <summary>
        /// Removes the sync records that SelectInvalidSynchroWaves finds, selecting and deleting
        /// through one transaction wrapper over the given connection. If either helper throws,
        /// Commit is not reached and the wrapper is disposed.
        /// </summary>
        protected void DelSynchroWaves( SqlConnection connection )
        {
            SQLTransactConnection transactConnection = null;
            try
            {
                transactConnection = new SQLTransactConnection( connection );
                transactConnection.BeginTransaction();
                
                // Invalid ids are selected and deleted within one transaction.
                var invalidSyncIDs = SelectInvalidSynchroWaves( transactConnection );
                DeleteInvalidSynchroWaves( transactConnection, invalidSyncIDs );

                transactConnection.Commit();
            }
            finally
            {
                if ( transactConnection != null )
                {
                    transactConnection.Dispose();
                }
            }
        }


        /// <summary>
        /// Column positions must match the SELECT in SelectInvalidSynchroWaves.
        /// </summary>
        private enum GetSynchroIndexes
        {
            SyncDataId = 0,
            UnitType = 1,
        }

        /// <summary>
        /// Returns the ids of sync records whose wave shares a machine event with a measurement on
        /// the record's tacho point. That measurement's parameter must have SIGNAL_TYPE_ID 5, at
        /// least one stored value, and a unit that is neither CPM nor Hz. An id can appear more
        /// than once when several measurements or values match.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Guid> SelectInvalidSynchroWaves( SQLTransactConnection transactConnection )
        {
            var retVal = new System.Collections.Generic.List<Guid>();
            SqlCommand command = null;
            SqlDataReader reader = null;

            try
            {
                command = transactConnection.CreateCommand( @"
                SELECT SD.SYNC_DATA_ID, FPS.UNIT_TYPE_ID  FROM 
	            TMEASUREMENTS MS 
	            INNER JOIN TWAVE_DATA WD ON WD.MEASUREMENT_ID = MS.MEASUREMENT_ID
	            INNER JOIN TSYNC_DATA SD ON WD.WAVE_DATA_ID = SD.WAVE_DATA_ID
	            INNER JOIN TMEASUREMENTS MST ON
                    MST.MACHINE_EVENT_ID = MS.MACHINE_EVENT_ID AND MST.POINT_ID = SD.TACHO_POINT_ID
                INNER JOIN TPARAMETER_SETTINGS FPS ON 
		            FPS.PARAMETER_SETTING_ID = MST.PARAMETER_SETTING_ID 
		            AND FPS.SIGNAL_TYPE_ID = 5
                INNER JOIN TPARAM_VALUES PV ON PV.MEASUREMENT_ID = MST.MEASUREMENT_ID" );
                // The reader must be closed, as finally does, before the delete helper uses the
                // same connection.
                reader = command.ExecuteReader();

                while ( reader.Read() )
                {
                    var syncroID = reader.GetGuid( (int) GetSynchroIndexes.SyncDataId );
                    var unitType = (UnitTypes) reader.GetInt32( (int) GetSynchroIndexes.UnitType );
                    // Sync data whose tacho parameter unit is neither CPM nor Hz counts as
                    // invalid.
                    if ( unitType != UnitTypes.CPM && unitType != UnitTypes.HZ )
                    {
                        retVal.Add( syncroID );
                    }
                }

                // The list is returned from inside the try. finally still closes the reader and
                // the command before the caller receives it.
                return retVal;
            }
            finally
            {
                if ( reader != null )
                {
                    reader.Close();
                    reader.Dispose();
                }
                if ( command != null )
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Deletes the given sync ids by loading them into a session temporary table and running
        /// one joined DELETE, then dropping the table. A duplicate id only adds a duplicate row to
        /// #Syncro, and each matching TSYNC_DATA row is still deleted once. An empty list deletes
        /// nothing.
        /// </summary>
        private static void DeleteInvalidSynchroWaves( SQLTransactConnection transactConnection, System.Collections.Generic.IEnumerable<Guid> syncroIDS )
        {
            SqlCommand dropTempTable = null;
            SqlCommand insertTempTable = null;
            SqlCommand deleteFromSyncTable = null;
            try
            {
                // The temporary table belongs to this connection's session. It is dropped first in
                // case an earlier run left it behind.
                dropTempTable = transactConnection.CreateCommand( @"
                    IF OBJECT_ID('tempdb..#Syncro') IS NOT NULL DROP TABLE #Syncro

                    CREATE TABLE #Syncro
                    (
                        tmpIdentifier uniqueidentifier                        
                    )" );
                dropTempTable.ExecuteNonQuery();
                dropTempTable.Dispose();
                // The command is disposed and set to null at once, so finally does not dispose it
                // a second time.
                dropTempTable = null;
                
                insertTempTable = transactConnection.CreateCommand( @"
                    INSERT INTO #Syncro(tmpIdentifier)
                            VALUES(@SyncroID)" );
                // The parameter is declared once and its value is replaced for each id, so exactly
                // one row is inserted per id.
                insertTempTable.Parameters.Add( "@SyncroID", SqlDbType.UniqueIdentifier );
                foreach ( var syncroID in syncroIDS )
                {
                    insertTempTable.Parameters[ "@SyncroID" ].Value = syncroID;
                    insertTempTable.ExecuteNonQuery();
                }
                insertTempTable.Dispose();
                insertTempTable = null;

                // The DELETE ... FROM form joins TSYNC_DATA to #Syncro through the WHERE clause.
                // The table is then dropped in the same batch.
                deleteFromSyncTable = transactConnection.CreateCommand( @"
	            DELETE TSYNC_DATA FROM #Syncro sync WHERE sync.tmpIdentifier = TSYNC_DATA.SYNC_DATA_ID

               IF OBJECT_ID('tempdb..#Syncro') IS NOT NULL DROP TABLE #Syncro" );
                deleteFromSyncTable.ExecuteNonQuery();
            }
            finally
            {
                if ( dropTempTable != null ) dropTempTable.Dispose();
                if ( insertTempTable != null ) insertTempTable.Dispose();
                if ( deleteFromSyncTable != null ) deleteFromSyncTable.Dispose();
            }
        }

        /// <summary>
        /// Column positions must match the SELECT in ConvertWaveData.
        /// </summary>
        private enum ConvertWaveIndexes
        {
            WaveData            = 0,
            MeasurementID       = 1,
            MachineID           = 2,
            PointID             = 3,
            ChannelSettingID    = 4,
            ParameterSettingID  = 5,
        }

        /// <summary>
        /// Column positions must match the SELECT in DeleteInvalidWaveData.
        /// </summary>
        private enum GetWaveDataIndexes
        {
            MachineID           = 0,
            MachineEventID      = 1,
            PointID             = 2,
            ChannelSettingsID   = 3,
            ParameterSettingsID = 4,
            WaveSamples         = 5,
            EnvelopeSamples     = 6,
        }

        /// <summary>
        /// Checks each stored wave against the sample count set for its parameter. The wave file
        /// updater deletes any file whose array size differs, and the machine events of those waves
        /// are then deleted from TMACHINE_EVENTS. All rows are read before any delete, on the
        /// transaction wrapper that DoOperation creates for step 61.
        /// </summary>
        private void DeleteInvalidWaveData( SQLTransactConnection transactConnection )
        {
            var machineEventsToBeDeleted = new System.Collections.Generic.List<Guid>();

            SqlCommand getWaveOrEnvelopData = null;
            SqlDataReader reader = null;
            try
            {
                // Sizes default to 0 when there is no wave or envelope setting, and a size of 0
                // skips the check.
                getWaveOrEnvelopData = transactConnection.CreateCommand( @"
                SELECT me.MACHINE_ID,me.MACHINE_EVENT_ID, m.POINT_ID, m.CHANNEL_SETTING_ID, m.PARAMETER_SETTING_ID,
                                    ISNULL (ws.SAMPLES,0), ISNULL(es.SAMPLES,0)
                FROM TWAVE_DATA wd
                INNER JOIN TMEASUREMENTS m ON m.MEASUREMENT_ID = wd.MEASUREMENT_ID
                INNER JOIN TMACHINE_EVENTS me ON me.MACHINE_EVENT_ID = m.MACHINE_EVENT_ID
                LEFT OUTER JOIN TWAVE_SETTINGS ws ON  ws.PARAMETER_SETTING_ID = m.PARAMETER_SETTING_ID
                LEFT OUTER JOIN TENVELOPE_SETTINGS es ON es.PARAMETER_SETTING_ID = m.PARAMETER_SETTING_ID " );

                // The LEFT OUTER JOINs keep waves whose parameter has no wave or envelope setting.
                // Those rows get 0 from ISNULL.
                reader = getWaveOrEnvelopData.ExecuteReader();

                while ( reader.Read() )
                {
                    int samplesWave = reader.GetInt32( (int) GetWaveDataIndexes.WaveSamples );
                    int samplesEnvelop = reader.GetInt32( (int) GetWaveDataIndexes.EnvelopeSamples );

                    FileIdentifier id = new FileIdentifier();
                    id.id1 = reader.GetGuid( (int) GetWaveDataIndexes.MachineID );
                    id.id2 = reader.GetGuid( (int) GetWaveDataIndexes.PointID );
                    id.id3 = reader.GetGuid( (int) GetWaveDataIndexes.ChannelSettingsID );
                    id.id4 = reader.GetGuid( (int) GetWaveDataIndexes.ParameterSettingsID );
                    // The event id is only queued here. Database deletes wait until the reader is
                    // closed.
                    Guid machineEventID = reader.GetGuid( (int) GetWaveDataIndexes.MachineEventID );

                    bool result = false;
                    // When both sizes are set, the envelope check runs second and its result
                    // replaces the wave result.
                    if ( samplesWave != 0 )
                    {
                        // The size check and any file deletion happen on the file side while the
                        // reader is still open. Only the database deletes are postponed.
                        result = m_WaveDataUpdater.DeleteIfNotEqualArraySize( id, samplesWave );
                    }
                    if ( samplesEnvelop != 0 )
                    {
                        result = m_WaveDataUpdater.DeleteIfNotEqualArraySize( id, samplesEnvelop );
                    }

                    // An event is deleted when the array size check reports true for its data.
                    if ( result )
                    {
                        // An event with several deleted waves is queued once per wave, so the same
                        // id can be deleted more than once. The later deletes simply match no row.
                        machineEventsToBeDeleted.Add( machineEventID );
                    }
                }
            }
            finally
            {
                if ( reader != null )
                {
                    reader.Close();
                    reader.Dispose();
                }

                if ( getWaveOrEnvelopData != null )
                {
                    getWaveOrEnvelopData.Dispose();
                }
            }

            // Remove the records 
            SqlCommand remMeasuament = null;

            try
            {
                remMeasuament = transactConnection.CreateCommand( @"
                    DELETE FROM TMACHINE_EVENTS WHERE MACHINE_EVENT_ID = @ID " );
                remMeasuament.Parameters.Add( "ID", SqlDbType.UniqueIdentifier );
                // Prepared once with a uniqueidentifier parameter and then run once per queued id.
                remMeasuament.Prepare();
                 
                // The ids are collected first and deleted after the reader is closed, because the
                // same connection cannot run commands while the reader is open.
                foreach ( var guid in machineEventsToBeDeleted )
                {
                    remMeasuament.Parameters["ID"].Value = guid;
                    remMeasuament.ExecuteNonQuery();
                }
            }
            finally
            {
                if ( remMeasuament != null )
                {
                    remMeasuament.Dispose();
                }
            }
        }

        /// <summary>
        /// Links every .tnd file in the database's Trends folder through the given linker, on the
        /// caller's transaction. With DBCatalog C:\Db and DBName Main, the folder is
        /// C:\Db\Main\Trends\.
        /// </summary>
        private void IndexFastTrends( SqlConnection connection, SqlTransaction transaction, TrendBBFileLinkToDB linker)
        {
            string pathToTrendFiles = m_ContextObject.DBCatalog + @"\" + m_ContextObject.DBName + @"\Trends\";
            // A missing Trends folder means there is nothing to index. This is not an error.
            if ( !System.IO.Directory.Exists( pathToTrendFiles ) )
            {
                return;
            }

            SqlCommand command = null;
            try
            {
                // The count query must carry the caller's transaction, because SqlClient does not
                // run a command on a connection with an open transaction unless that transaction
                // is attached to it.
                command = new SqlCommand( @"
                SELECT COUNT(*)
                FROM TMACHINE_EVENTS
                WHERE TYPE_EVENT_ID = @TYPE_ID ", connection, transaction );
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue( "@TYPE_ID", MachineEventTypes.CMTFast );
                int fastTrendCount = (int)command.ExecuteScalar();
                // Indexing is skipped when any fast-trend event already exists, so files are
                // linked only once.
                if ( fastTrendCount > 0 ) return;
            }

            finally
            {
                if ( command != null )
                {
                    command.Dispose();
                }
            }

            // GetFiles lists only the top folder, in no guaranteed order, and subfolders are not
            // searched.
            string[] trendFiles = System.IO.Directory.GetFiles( pathToTrendFiles , "*.tnd" );
            foreach ( string trendFilePath in trendFiles )
            {
                // A file that fails to link is logged and skipped. The transaction is not aborted,
                // so the other files are still indexed.
                try
                {
                    linker.LinkFileToDB( trendFilePath, null );
                }
                catch(Exception e)
                {
                    // The log entry names the file and carries the exception message as its
                    // detail. The loop then moves on to the next file.
                    WriteLogMessage( String.Format(ResourceLoaderStr.GetString("OpUpdateDBErrorLinkTrendFile"), trendFilePath) , e.Message, "", m_OperationName, MessageType.Error );
                }
            }
        }

        /// <summary>
        /// Works the same way as IndexFastTrends, but with the BlackBox folder, the StopWay event
        /// type and its own error message resource.
        /// </summary>
        private void IndexStopWays( SqlConnection connection, SqlTransaction transaction , TrendBBFileLinkToDB linker)
        {
            // Stop-way files are stored under BlackBox, but they use the same .tnd extension as
            // trends.
            string pathToStopWayFiles = m_ContextObject.DBCatalog + @"\" + m_ContextObject.DBName + @"\BlackBox\";
            if ( !System.IO.Directory.Exists( pathToStopWayFiles ) )
            {
                return;
            }
            
            SqlCommand command = null;
            try
            {
                command = new SqlCommand( @"
                SELECT COUNT(*)
                FROM TMACHINE_EVENTS
                WHERE TYPE_EVENT_ID = @TYPE_ID ", connection, transaction );
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue( "@TYPE_ID", MachineEventTypes.StopWay );
                int stopWaysCount = (int)command.ExecuteScalar();
                // The same once-only rule applies here, keyed on stop-way events.
                if ( stopWaysCount > 0 ) return;
            }
            finally
            {
                if ( command != null )
                {
                    command.Dispose();
                }
            }

            // As for trends, only the top folder is listed and the files come in no guaranteed
            // order.
            string[] stopWaysFiles = System.IO.Directory.GetFiles( pathToStopWayFiles, "*.tnd" );
            foreach ( string stopWayFilePath in stopWaysFiles )
            {
                try
                {
                    linker.LinkFileToDB( stopWayFilePath, null );
                }
                catch(Exception e)
                {
                    // A stop-way file that fails to link is logged with its own message, and the
                    // remaining files are still linked within the transaction.
                    WriteLogMessage( String.Format(ResourceLoaderStr.GetString("OpUpdateDBErrorLinkBBFile"), stopWayFilePath) , e.Message, "", m_OperationName, MessageType.Error );
                }
            }
        }

        /// <summary>
        /// Pairs the event that owns a file with all measurements read from it.
        /// </summary>
        private struct GuidsMachineEventAndMeasurements
        {
            /// <summary>
            /// Taken from the first row for a file. Later rows for the same file with another event
            /// id are not checked against it.
            /// </summary>
            public Guid MachineEventID;
            public System.Collections.Generic.List<Guid> MeasurementIDs;
        }

        /// <summary>
        /// Sets the start and end times of fast-trend events whose end time is NULL, and the times
        /// of their measurements, reading the times from each event's trend file. Measurement ids
        /// are first grouped by FILENAME from one query. Then each file is opened, its times are
        /// read, and one event and its measurements are updated per file, all on the caller's
        /// transaction.
        /// </summary>
        private void UpdateDateTimeTrends(SqlConnection connection, SqlTransaction transaction)
        {
            System.Collections.Generic.Dictionary<string, GuidsMachineEventAndMeasurements> guidsFileNames =
                 new System.Collections.Generic.Dictionary<string, GuidsMachineEventAndMeasurements>();

            // Only events with a NULL EVENT_END_TIME are selected, so an event that has received
            // an end time is not selected again on a later run.
            const string selectString
                = @"
                SELECT FILENAME, ME.MACHINE_EVENT_ID, M.MEASUREMENT_ID
                FROM TMACHINE_EVENTS ME
                INNER JOIN TMEASUREMENTS M ON ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID
                INNER JOIN TMEASUREMENT_FILES_INFO MFI ON M.MEASUREMENT_ID = MFI.MEASUREMENT_ID
                WHERE ME.EVENT_END_TIME IS NULL AND
                ME.TYPE_EVENT_ID = @TYPE_EVENT_ID
                ORDER BY FILENAME";
            SqlCommand selectCommand = null;
            SqlDataReader dataReader = null;
            SqlCommand updateCommand = null;

            try
            {
                selectCommand = new SqlCommand(selectString, connection, transaction);
                selectCommand.CommandTimeout = 0;
                selectCommand.Parameters.AddWithValue("@TYPE_EVENT_ID", MachineEventTypes.CMTFast);
                // The reader must be closed before any file is read, because the updates later run
                // on the same connection and transaction.
                dataReader = selectCommand.ExecuteReader();
                while(dataReader.Read())
                {
                    // FILENAME is taken as a path relative to the Trends folder and is also the
                    // dictionary key that groups measurements.
                    string FileName = dataReader["FILENAME"].ToString();
                    // Rows are grouped by file name. The event id comes from the first row for
                    // each file, and later rows only add measurement ids.
                    if(guidsFileNames.ContainsKey(FileName))
                    {
                        // The struct is stored by value, but its list is a reference, so adding
                        // through the indexer changes the stored list.
                        guidsFileNames[FileName].MeasurementIDs.Add(
                            new Guid(dataReader["MEASUREMENT_ID"].ToString()));
                    }
                    else
                    {
                        GuidsMachineEventAndMeasurements GuidsMachineEventAndMeasurements;
                        GuidsMachineEventAndMeasurements.MachineEventID = new Guid(dataReader["MACHINE_EVENT_ID"].ToString());
                        GuidsMachineEventAndMeasurements.MeasurementIDs = new System.Collections.Generic.List<Guid>();
                        GuidsMachineEventAndMeasurements.MeasurementIDs.Add(new Guid(dataReader["MEASUREMENT_ID"].ToString()));
                        guidsFileNames.Add(FileName,GuidsMachineEventAndMeasurements);
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if(dataReader != null)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                }
                if(selectCommand != null)
                {
                    selectCommand.Dispose();
                }
            }

            Astd3DataFilesBase datFile = null;
            try
            {
                // The folder is built the same way as in IndexFastTrends, so the file names stored
                // at indexing time resolve here.
                string pathToTrendFiles = m_ContextObject.DBCatalog + @"\" + m_ContextObject.DBName + @"\Trends\";
                
                foreach(string fileName in guidsFileNames.Keys)
                {
                    // The file format is detected from the file itself. Unknown formats are logged
                    // and skipped, and their events keep a NULL end time.
                    Astd3DataFileTypes curFileType = new CheckFileType().GetFileType(pathToTrendFiles + fileName);
                    switch(curFileType)
                    {
                        case Astd3DataFileTypes.TrendV3:
                            datFile = new Astd3TndFile();
                            break;
                        case Astd3DataFileTypes.TrendV5:
                            datFile = new Astd3TndFile3(Astd3DataFileTypes.TrendV5);
                            break;
                        default:
                            WriteLogMessage(String.Format(ResourceLoaderStr.GetString("OpUpdateDBUnknownFormatTrend")
                                , fileName), "", "", m_OperationName, MessageType.Error);
                            continue;
                    }
                    // Files are opened in aom_Read mode, one at a time, and each is closed before
                    // the database updates for it run.
                    datFile.Open(pathToTrendFiles+fileName, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.aom_Read);
                    // MinValue is only a starting value. Each handled file type assigns both times
                    // in the switch below.
                    DateTime EventTime = DateTime.MinValue;
                    DateTime EventEndTime = DateTime.MinValue;
                    switch(curFileType)
                    {
                        case Astd3DataFileTypes.TrendV3:
                            // Times are rounded to 10 ms before being stored.
                            EventTime = CommonRoutines.RoundTimeTo10Millisecond(((Astd3TndFile)datFile).TmData.FirstTime);
                            // V3 trend files give both times through TmData's FirstTime and
                            // LastTime, with no step adjustment.
                            EventEndTime = CommonRoutines.RoundTimeTo10Millisecond(((Astd3TndFile)datFile).TmData.LastTime);
                            break;
                        case Astd3DataFileTypes.TrendV5:
                            EventTime = CommonRoutines.RoundTimeTo10Millisecond(((Astd3TndFile3)datFile).BeginTime);
                            // The end time is the file's EndTime minus one time step. For example,
                            // an EndTime of 12:00:01.000 with a 10 ms step (100000 ticks) gives
                            // 12:00:00.990.
                            EventEndTime = CommonRoutines.RoundTimeTo10Millisecond(((Astd3TndFile3)datFile).EndTime.AddTicks(-((Astd3TndFile3)datFile).TimeStep));
                            break;
                        default:
                            continue;
                    }
                    // The file is closed before the updates, so it stays closed while the commands
                    // run.
                    datFile.Close();


                    const string updateStringEVENT 
                        = @"
                        UPDATE TMACHINE_EVENTS
                        SET EVENT_TIME = @EVENT_TIME,
                            EVENT_END_TIME = @EVENT_END_TIME
                        WHERE MACHINE_EVENT_ID = @EVENT_ID
                    ";

                    const string updateStringMeasurement
                        = @"
                        UPDATE TMEASUREMENTS
                        SET MEASURE_TIME = @MEASURE_TIME
                        WHERE MEASUREMENT_ID = @MEASURE_ID
                    ";

                    // A new command is created for each file. Only the last one is disposed in
                    // finally.
                    updateCommand = new SqlCommand(updateStringEVENT, connection, transaction);
                    updateCommand.CommandTimeout = 0;
                    updateCommand.Parameters.AddWithValue("@EVENT_ID",
                        guidsFileNames[fileName].MachineEventID);
                    updateCommand.Parameters.AddWithValue("@EVENT_TIME",
                        EventTime);
                    updateCommand.Parameters.AddWithValue("@EVENT_END_TIME",
                        EventEndTime);
                    // EVENT_ID is the event taken from the first row read for this file.
                    updateCommand.ExecuteNonQuery();

                    // Clearing the parameters lets the same command object be reused for the
                    // measurement update.
                    updateCommand.Parameters.Clear();
                    updateCommand.CommandText = updateStringMeasurement;
                    // Trend measurements take the event start time.
                    updateCommand.Parameters.AddWithValue("@MEASURE_TIME",
                        EventTime);
                    // Guid.Empty only creates the parameter. Its value is replaced for each
                    // measurement in the loop.
                    updateCommand.Parameters.AddWithValue("@MEASURE_ID",
                        Guid.Empty);
                    // Each measurement read from this file gets the same time, in one UPDATE per
                    // id.
                    foreach(Guid measurementID in guidsFileNames[fileName].MeasurementIDs)
                    {
                        updateCommand.Parameters["@MEASURE_ID"].Value = measurementID;
                        updateCommand.ExecuteNonQuery();
                    }
                }

            }
            catch
            {
                // On failure the last opened file is closed before rethrowing. The caller then
                // rolls back the transaction.
                if(datFile != null)
                    datFile.Close();
                // After closing the file, the exception propagates, and the caller's rollback
                // undoes this method's updates together with those of UpdateDateTimeBB.
                throw;
            }
            finally
            {
                if(updateCommand != null)
                {
                    updateCommand.Dispose();
                }
            }

        }

        /// <summary>
        /// Follows the same procedure as UpdateDateTimeTrends for stop-way events, reading files
        /// from the BlackBox folder and accepting the BBFile and BBFileV3 formats.
        /// </summary>
        private void UpdateDateTimeBB(SqlConnection connection, SqlTransaction transaction)
        {
            System.Collections.Generic.Dictionary<string, GuidsMachineEventAndMeasurements> guidsFileNames =
                 new System.Collections.Generic.Dictionary<string, GuidsMachineEventAndMeasurements>();

            const string selectString
                = @"
                SELECT FILENAME, ME.MACHINE_EVENT_ID, M.MEASUREMENT_ID
                FROM TMACHINE_EVENTS ME
                INNER JOIN TMEASUREMENTS M ON ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID
                INNER JOIN TMEASUREMENT_FILES_INFO MFI ON M.MEASUREMENT_ID = MFI.MEASUREMENT_ID
                WHERE ME.EVENT_END_TIME IS NULL AND
                ME.TYPE_EVENT_ID = @TYPE_EVENT_ID
                ORDER BY FILENAME";
            SqlCommand selectCommand = null;
            SqlDataReader dataReader = null;
            SqlCommand updateCommand = null;
            
            try
            {
                selectCommand = new SqlCommand(selectString, connection, transaction);
                selectCommand.CommandTimeout = 0;
                // Only StopWay events with a NULL end time are selected, so once this step has
                // filled an event's times it is not selected again.
                selectCommand.Parameters.AddWithValue("@TYPE_EVENT_ID", MachineEventTypes.StopWay);
                dataReader = selectCommand.ExecuteReader();
                while(dataReader.Read())
                {
                    string FileName = dataReader["FILENAME"].ToString();
                    if(guidsFileNames.ContainsKey(FileName))
                    {
                        guidsFileNames[FileName].MeasurementIDs.Add(
                            new Guid(dataReader["MEASUREMENT_ID"].ToString()));
                    }
                    else
                    {
                        GuidsMachineEventAndMeasurements GuidsMachineEventAndMeasurements;
                        GuidsMachineEventAndMeasurements.MachineEventID = 
                            new Guid(dataReader["MACHINE_EVENT_ID"].ToString());
                        GuidsMachineEventAndMeasurements.MeasurementIDs = new System.Collections.Generic.List<Guid>();
                        GuidsMachineEventAndMeasurements.MeasurementIDs.Add(new Guid(dataReader["MEASUREMENT_ID"].ToString()));
                        guidsFileNames.Add(FileName,GuidsMachineEventAndMeasurements);
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if(dataReader != null)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                }
                if(selectCommand != null)
                {
                    selectCommand.Dispose();
                }
            }
            Astd3DataFilesBase datFile = null;
            try
            {
                // The name is shared with the trend method, but the path here points to the
                // BlackBox folder.
                string pathToTrendFiles = m_ContextObject.DBCatalog + @"\" + m_ContextObject.DBName + @"\BlackBox\";
                foreach(string fileName in guidsFileNames.Keys)
                {
                    Astd3DataFileTypes curFileType = new CheckFileType().GetFileType(pathToTrendFiles + fileName);
                    switch(curFileType)
                    {
                        case Astd3DataFileTypes.BBFile:
                            datFile = new Astd3BBFile();
                            break;
                        case Astd3DataFileTypes.BBFileV3:
                            datFile = new Astd3TndFile3(Astd3DataFileTypes.BBFileV3);
                            break;
                        default:
                            // An unknown stop-way format is logged with its own resource message,
                            // and its event keeps a NULL end time.
                            WriteLogMessage(String.Format(ResourceLoaderStr.GetString("OpUpdateDBUnknownFormatBB")
                                , fileName), "", "", m_OperationName, MessageType.Error);
                            continue;
                    }
                    datFile.Open(pathToTrendFiles+fileName, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.aom_Read);
                    DateTime EventTime = DateTime.MinValue;
                    DateTime EventEndTime = DateTime.MinValue;
                    switch(curFileType)
                    {
                        case Astd3DataFileTypes.BBFile:
                            // BBFile times come from TmData, as for V3 trends.
                            EventTime = CommonRoutines.RoundTimeTo10Millisecond(((Astd3BBFile)datFile).TmData.FirstTime);
                            EventEndTime = CommonRoutines.RoundTimeTo10Millisecond(((Astd3BBFile)datFile).TmData.LastTime);
                            break;
                        case Astd3DataFileTypes.BBFileV3:
                            EventTime = CommonRoutines.RoundTimeTo10Millisecond(((Astd3TndFile3)datFile).BeginTime);
                            // BBFileV3 uses the same rule as V5 trends: the end time is one
                            // TimeStep before EndTime, then rounded.
                            EventEndTime = CommonRoutines.RoundTimeTo10Millisecond(((Astd3TndFile3)datFile).EndTime.AddTicks(-((Astd3TndFile3)datFile).TimeStep));
                            break;
                        default:
                            continue;
                    }
                    datFile.Close();

                    const string updateStringEVENT 
                        = @"
                        UPDATE TMACHINE_EVENTS
                        SET EVENT_TIME = @EVENT_TIME,
                            EVENT_END_TIME = @EVENT_END_TIME
                        WHERE MACHINE_EVENT_ID = @EVENT_ID
                    ";

                    const string updateStringMeasurement
                        = @"
                        UPDATE TMEASUREMENTS
                        SET MEASURE_TIME = @MEASURE_TIME
                        WHERE MEASUREMENT_ID = @MEASURE_ID
                    ";

                    // As in the trend method, a new command is built for each file and reused for
                    // that file's measurements.
                    updateCommand = new SqlCommand(updateStringEVENT, connection, transaction);
                    updateCommand.CommandTimeout = 0;
                    updateCommand.Parameters.AddWithValue("@EVENT_ID",
                        guidsFileNames[fileName].MachineEventID);
                    updateCommand.Parameters.AddWithValue("@EVENT_TIME",
                        EventTime);
                    updateCommand.Parameters.AddWithValue("@EVENT_END_TIME",
                        EventEndTime);
                    updateCommand.ExecuteNonQuery();

                    updateCommand.Parameters.Clear();
                    updateCommand.CommandText = updateStringMeasurement;
                    // Stop-way measurements take the event end time, unlike trends, which take the
                    // start time.
                    updateCommand.Parameters.AddWithValue("@MEASURE_TIME",
                        EventEndTime);
                    updateCommand.Parameters.AddWithValue("@MEASURE_ID",
                        Guid.Empty);
                    foreach(Guid measurementID in guidsFileNames[fileName].MeasurementIDs)
                    {
                        updateCommand.Parameters["@MEASURE_ID"].Value = measurementID;
                        updateCommand.ExecuteNonQuery();
                    }

                }

            }
            catch
            {
                // As in the trend version, the last opened file is closed before rethrowing, and
                // the caller then rolls back.
                if(datFile != null)
                    datFile.Close();
                throw;
            }
            finally
            {
                if(updateCommand != null)
                {
                    updateCommand.Dispose();
                }
            }
        }


        /// <summary>
        /// The three synchro-wave commands are created by PrepareUpdateSynchroWavesQueries and used
        /// by UpdateSynchroWaveFreqs. They are valid only while the synchro-wave transaction is
        /// open.
        /// </summary>
        private SqlCommand m_commandInsertSynchroWavesMeas = null;

        private SqlCommand m_commandInsertSynchroWavesLinks = null;

        private SqlCommand m_commandInsertSynchroWavesParams = null;

        /// <summary>
        /// Set through DBName and used only in messages, never to connect.
        /// </summary>
        private String m_DBName = null;
        /// <summary>
        /// The version read at the start of DoOperation, lowered by one when a forced update
        /// applies to a database at 118.
        /// </summary>
        private int    m_dbVersion;
        /// <summary>
        /// The percentage per finished step, set once by InitPercentageUpdate.
        /// </summary>
        private int    m_updateStep;
        /// <summary>
        /// The number of steps finished so far. It is multiplied by m_updateStep for each progress
        /// report.
        /// </summary>
        private int    m_UpdateStepIndex;
        /// <summary>
        /// Kept so that progress can be sent from helpers that do not receive the AsyncOperation as
        /// an argument.
        /// </summary>
        private AsyncOperation m_asyncOperation;
        /// <summary>
        /// Read-only after the constructor. ConvertWaveData writes wave files through it.
        /// </summary>
        private readonly IFloatDataArrayFileManager m_WaveDataManager;
        /// <summary>
        /// The same manager seen through its updater interface, used by DeleteInvalidWaveData for
        /// size checks.
        /// </summary>
        private readonly IFloatDataArrayFileUpdater m_WaveDataUpdater;

        /// <summary>
        /// Column positions must match the order of the SELECT in UpdateSynchroWavesData.
        /// </summary>
        private enum SyncDataIndexes
        {
            WaveDataID = 0,
            SyncDataID = 1,
            Count = 2,
            TimePrecision = 3,
            TachoPointID = 4,
            SyncData = 5,
            WaveMeasureID = 6,
            WaveEventID = 7,
            ParamSettingID = 8,
            UnitTypeID = 9,
        }
        /// <summary>
        /// Holds one sync record read from the database plus the speed computed from its marks.
        /// </summary>
        private class SyncroWaveData
        {
            public Guid m_waveDataID;
            public Guid m_syncDataID;
            public int m_count;
            public int m_timePrecision;
            public Guid m_tachoPointID;
            /// <summary>
            /// The decoded marks of the record. The speed is computed from the gaps between
            /// consecutive entries.
            /// </summary>
            public uint[] m_syncData;
            public Guid m_waveMeasID;
            public Guid m_waveEventID;
            /// <summary>
            /// Filled only for records with at least two marks, in Hz or multiplied by 60 for CPM,
            /// as the unit requires.
            /// </summary>
            public Double m_averageFreq;
	        public Guid m_paramSettingID;
            public UnitTypes m_unitType;
        }
	}
}
