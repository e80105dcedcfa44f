/*
 * Serves real-time trend and stop-ways data for a machine slice. It finds the slice's trend files
 * through GetTndBBFileInfo, picks a reader by the detected file type and hands the file to
 * TrendsFileLoad or BBFileLoad, which fill the returned data objects. TrendsFileDispatcher keeps
 * one instance per database name in a static dictionary, and each instance uses the connection and
 * reference table assigned through its set-only properties. Every public method that reads or
 * deletes data holds the instance's lock for its whole run, so such calls on one instance never
 * overlap. Fast-trend reads merge parameters from all files of a slice and then sort their order
 * numbers; stop-ways reads also drop unusable APF links and assign signal types before sorting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data.SqlClient;
using System.Collections;
using Astd3DataFileLib;
using Zenledor.Astd3DataFiles;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDESrv.RT.Cache;
using Zenledor.AstdFilesCommon;
using Expression = System.Linq.Expressions.Expression;
using System.Runtime.InteropServices;

namespace Zenledor.VDESrv.TrendsBBFile
{
    /// <summary>
    /// Used for saving or deleting BBFiles
    /// </summary>
    internal sealed class BBFileSave
    {
        /// <summary>
        /// Takes no arguments and sets no state; the class declares no other members.
        /// </summary>
        public BBFileSave()
        {
                       
        }              
    }

    internal sealed class TrendsFileDispatcher
    {
        // Singleton instances
        private static readonly Dictionary<string, TrendsFileDispatcher> m_Instances = new Dictionary<string, TrendsFileDispatcher>();

        /// <summary>
        /// Root folder handed to GetTndBBFileInfo when resolving file paths; fixed by the
        /// GetInstance call that first creates the instance for a database name.
        /// </summary>
        private readonly string m_databaseFolder;
        /// <summary>
        /// Held by every data method below for its whole run; exposed through LockObject so code
        /// given this instance can synchronise on the same object.
        /// </summary>
        private readonly Object m_LockObject = new Object();
        /// <summary>
        /// Connection used for every query, config lookup and loader call; assigned only through
        /// the SqlConnection property, and each assignment replaces the previous one.
        /// </summary>
        private SqlConnection m_SqlConnection;
        /// <summary>
        /// Reference table passed to GetFamilyForChannel by GetStopWays and GetChannelFastTrends;
        /// GetRtTrendFilesFamilies ignores it and uses its own refTable argument.
        /// </summary>
        private RefTable m_RefTable;

        /// <summary>
        /// Private, so instances are created only by GetInstance.
        /// </summary>
        private TrendsFileDispatcher(string databaseFolder)
        {
            m_databaseFolder = databaseFolder;
        }

        #region Properties
        /// <summary>
        /// Write-only: there is no getter, so the connection can be replaced but not read back from
        /// outside.
        /// </summary>
        public SqlConnection SqlConnection
        {
            set
            {
                m_SqlConnection = value;
            }
        }

        /// <summary>
        /// Write-only as well; the stored table is read only inside this class.
        /// </summary>
        public RefTable RefTable
        {
            set
            {
                m_RefTable = value;
            }
        }

        /// <summary>
        /// Returns the same object this instance locks on, so outside code can serialise with the
        /// dispatcher's own calls.
        /// </summary>
        public Object LockObject
        {
            get
            {
                return m_LockObject;
            }
        }

        /// <summary>
        /// Read-only view of the folder fixed at construction.
        /// </summary>
        public string DatabaseFolder
        {
            get
            {
                return m_databaseFolder;
            }
        }

        #endregion

        /// <summary>
        /// Instances are keyed by dbName only; databaseFolder matters only on the first call for a
        /// name. Example: GetInstance("C:\\A", "db1") then GetInstance("C:\\B", "db1") returns the
        /// same object, whose folder is still C:\A.
        /// </summary>
        public static TrendsFileDispatcher GetInstance(string databaseFolder, string dbName)
        {
            if (!m_Instances.ContainsKey(dbName))
            {
                TrendsFileDispatcher dispatcher = new TrendsFileDispatcher(databaseFolder);                
                m_Instances.Add(dbName, dispatcher);
            }

            // Reached for both new and existing keys, so the caller always gets the dictionary's
            // entry.
            return m_Instances[dbName];
        }

        /// <summary>
        /// Returns the families found in the slice's real-time trend files, using the refTable
        /// argument rather than the stored m_RefTable; the whole lookup runs under the instance
        /// lock.
        /// </summary>
        public List<FamilyInfoCacheItem> GetRtTrendFilesFamilies(Guid machineID, RefTable refTable, Guid sliceID, bool getExtended)
        {
            List<FamilyInfoCacheItem> families;

            lock (m_LockObject)
            {
                // Get information about families stored in RtTrendsFile
                families = TrendsFileFamilyWorker.GetFamilies(this, m_SqlConnection, machineID, refTable, sliceID, getExtended);
            }

            return families;
        }

        #region Private methods
        /// <summary>
        /// Extends the list in place with the ".formulas.tnd" companion of each name whose
        /// companion exists on disk. Example: "d:\\x\\s1.tnd" yields "d:\\x\\s1.formulas.tnd",
        /// which is appended only if File.Exists finds it.
        /// </summary>
        private void AddFileFormulaNames(ref List<string> fileNames)
        {
            // The count is taken before the loop, so appended formula names are not visited again
            // and the loop cannot keep growing the list.
            for (int i = 0, n = fileNames.Count; i < n; i++)
            {
                // Convert file name to formula file name
                string formulaFileName = Path.ChangeExtension(fileNames[i], ".formulas.tnd");

                // Check if file exists and add it if it does
                if (File.Exists(formulaFileName))
                {
                    // Companions go after all original names, so callers that iterate the list
                    // read the base files first.
                    fileNames.Add(formulaFileName);
                }
            }
        }
        #endregion

        /// <summary>
        /// Locked wrapper around GetFamilyFastTrends; all file reading and sorting happen inside
        /// the lock.
        /// </summary>
        public FastTrendsFamilyDO GetFastTrends(Guid machineID, Guid sliceID, FamilyInfoCacheItem family)
        {
            FastTrendsFamilyDO result;

            lock (m_LockObject)
            {
                result = GetFamilyFastTrends(machineID, sliceID, family);
            }

            return result;
        }

        /// <summary>
        /// Locked wrapper around GetChannelFastTrends for one point and channel setting, which also
        /// tries to load the shaft central line.
        /// </summary>
        public FastTrendsFamilyDO GetFastTrends(Guid machineID, Guid pointID, Guid channelSettingID, Guid sliceID)
        {
            FastTrendsFamilyDO result;

            lock (m_LockObject)
            {
                result = GetChannelFastTrends(machineID, pointID, channelSettingID, sliceID);
            }

            return result;
        }

        /// <summary>
        /// Deletes every file of the slice, both real-time and stop-ways, including formula
        /// companions, and then the slice's TMACHINE_EVENTS row.
        /// </summary>
        public void DeleteTrendSlice(Guid sliceID)
        {
            lock (m_LockObject)
            {
                // Names for the two event types are collected into one list so a single pass can
                // add formula companions and delete everything.
                List<string> fileNames = GetTndBBFileInfo.GetFileNames(DatabaseFolder,
                    m_SqlConnection, sliceID, MachineEventTypes.RtTrendsFile);
                fileNames.AddRange(GetTndBBFileInfo.GetFileNames(DatabaseFolder,
                    m_SqlConnection, sliceID, MachineEventTypes.RtTrendsStopWaysFile));

                // Add formula names
                AddFileFormulaNames(ref fileNames);

                // Delete files
                foreach (string fileName in fileNames)
                {
                    // Files are deleted before the database row; if a delete throws, the loop and
                    // the SQL step are skipped and the row stays.
                    File.Delete(fileName);
                }

                // Removes the event row whose MACHINE_EVENT_ID equals the slice id; the id is
                // bound as a parameter, not spliced into the SQL text.
                using (SqlCommand sqlCommand = new SqlCommand(
                    @"
                        DELETE FROM TMACHINE_EVENTS
                        WHERE MACHINE_EVENT_ID = @MACHINE_EVENT_ID", m_SqlConnection))
                {
                    // A CommandTimeout of zero lets the delete run without a time limit.
                    sqlCommand.CommandTimeout = 0;
                    sqlCommand.Parameters.AddWithValue("@MACHINE_EVENT_ID", sliceID);
                    sqlCommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Builds stop-ways trends for one channel. File loading and shaft central line are tried
        /// only when the slice's stop-ways file exists, but family info, APF link cleanup, signal
        /// types and sorting run in every case, so a missing file still yields a processed, empty
        /// RTTrends.
        /// </summary>
        public RTTrends GetStopWays(Guid machineID, Guid pointID, Guid channelSettingID, Guid sliceID)
        {
            lock (m_LockObject)
            {
                RTTrends trends = new RTTrends();
                // Stop-ways files are looked up per slice and point, unlike the per-slice lists
                // used for fast trends.
                string fileName = GetTndBBFileInfo.GetFileName(DatabaseFolder,
                    m_SqlConnection, sliceID, pointID, MachineEventTypes.RtTrendsStopWaysFile);

                // With no file name the fresh RTTrends created above passes to the post-processing
                // steps unchanged.
                if (!String.IsNullOrEmpty(fileName))
                {
                    // sliceID, pointID relevant only for stopways, so this part should be here
                    if (File.Exists(fileName))
                    {
                        // Replaces the empty RTTrends with the one loaded from the file, so later
                        // steps work on the loaded handlers and APF links.
                        trends = BBFileLoad.GetChannelStopWays(fileName,
                            pointID, channelSettingID, m_SqlConnection);

                        // Config is looked up per machine and point and queried below according to
                        // the file's bit width.
                        GetShaftCLConfig getShaftCLConfig = new GetShaftCLConfig(m_SqlConnection, machineID, pointID);

                        bool is32BitConfig = false;
                        Guid axialFilter = Guid.Empty;
                        Guid horizontalFilter = Guid.Empty;
                        Guid verticalFilter = Guid.Empty;
                        Guid tachoID = Guid.Empty;
                        Guid tachoTagID = Guid.Empty;
                        UnitTypes axialAlarmUnitType;
                        Guid axialAlarmTagID = Guid.Empty;
                        UnitTypes verticalAlarmUnitType;
                        int ID32Bit = -1;
                        int ID64BitAxial = -1;
                        int ID64BitHorizontal = -1;
                        int ID64BitVertical = -1;
                        int ID64BitTacho = -1;


                        // get shaft central line from files
                        Astd3DataFileTypes fileType = new CheckFileType().GetFileType(fileName);

                        // Only Tnd32BbFile and Tnd64BbFile are handled; any other type runs
                        // neither config call, leaving is32BitConfig false and the shaft central
                        // line null.
                        switch (fileType)
                        {
                            case Astd3DataFileTypes.Tnd32BbFile:
                                {
                                    // get information about 32 bit shaft CL
                                    getShaftCLConfig.GetConfig32(out is32BitConfig,
                                        out axialFilter,
                                        out horizontalFilter,
                                        out verticalFilter,
                                        out tachoID,
                                        out axialAlarmUnitType,
                                        out axialAlarmTagID,
                                        out verticalAlarmUnitType,
                                        out ID32Bit);
                                    break;
                                }
                            case Astd3DataFileTypes.Tnd64BbFile:
                                {
                                    // get information about 64 bit shaft CL
                                    getShaftCLConfig.GetConfig64(out is32BitConfig,
                                        out ID64BitAxial,
                                        out ID64BitHorizontal,
                                        out ID64BitVertical,
                                        out ID64BitTacho,
                                        out axialAlarmUnitType,
                                        out verticalAlarmUnitType,
                                        out ID32Bit);
                                    break;
                                }
                        }// switch (fileType)

                        // The flag is whatever the first out argument of the config call that ran
                        // returned, for either bit width.
                        if (is32BitConfig)
                        {
                            // Values from the config call that did not run keep their defaults (-1
                            // or Guid.Empty); for example, a 32-bit file passes all four 64-bit
                            // ids as -1.
                            trends.ShaftCentralLine = BBFileLoad.GetShaftCL(fileName, pointID, axialFilter, horizontalFilter,
                                ID64BitAxial, ID64BitHorizontal, ID64BitVertical, ID64BitTacho,
                                ID32Bit, m_SqlConnection);
                        }
                        else
                        {
                            // Clears any shaft central line the loaded trends may already carry
                            // when no config applies.
                            trends.ShaftCentralLine = null;
                        }
                    }
                }

                // Assigned whether or not a file was found, from the stored reference table.
                trends.FamilyInfo = TrendsFileFamilyWorker.GetFamilyForChannel(channelSettingID, m_SqlConnection, m_RefTable, 
                    machineID);
                // Order matters: links are cleaned against the final handler set, and signal types
                // are set before TrendsSorter runs.
                ClearInvalidAPFLinks(trends);
                SetSignalTypes(trends);
                TrendsSorter.SortTrends(trends);
                return trends;
            }
        }

        /// <summary>
        /// Loads only the shaft central line from the slice's real-time trend file for the filter's
        /// point; returns null when no file name is found, the type is unrecognised or the config
        /// flag is false.
        /// </summary>
        public ShaftCentralLineDO GetFastTrendsShaftCL(ShaftCLFilterDO filter)
        {
            ShaftCentralLineDO shaftCL = null;

            lock (m_LockObject)
            {
                // Uses RtTrendsFile, so this works on the fast-trend file rather than the
                // stop-ways one.
                string filePath = GetTndBBFileInfo.GetFileName(DatabaseFolder,
               m_SqlConnection, filter.SliceID, filter.PointID, MachineEventTypes.RtTrendsFile);

                if (!String.IsNullOrEmpty(filePath))
                {
                    GetShaftCLConfig getShaftCLConfig = new GetShaftCLConfig(m_SqlConnection, filter.MachineID, filter.PointID);

                    bool is32BitConfig = false;
                    Guid axialFilter = Guid.Empty;
                    Guid horizontalFilter = Guid.Empty;
                    Guid verticalFilter = Guid.Empty;
                    Guid tachoID = Guid.Empty;
                    Guid tachoTagID = Guid.Empty;
                    UnitTypes axialAlarmUnitType;
                    Guid axialAlarmTagID = Guid.Empty;
                    UnitTypes verticalAlarmUnitType;
                    int ID32Bit = -1;
                    int ID64BitAxial = -1;
                    int ID64BitHorizontal = -1;
                    int ID64BitVertical = -1;
                    int ID64BitTacho = -1;

                    Astd3DataFilesBase astd3File = null;

                    // get shaft central line from files
                    Astd3DataFileTypes fileType = new CheckFileType().GetFileType(filePath);

                    // Real-time files use the Rt32BbFile and Rt64BbFile types; each case both
                    // fetches config and chooses the reader class.
                    switch (fileType)
                    {
                        case Astd3DataFileTypes.Rt32BbFile:
                            {
                                // get information about 32 bit shaft CL
                                getShaftCLConfig.GetConfig32(out is32BitConfig,
                                    out axialFilter,
                                    out horizontalFilter,
                                    out verticalFilter,
                                    out tachoID,
                                    out axialAlarmUnitType,
                                    out axialAlarmTagID,
                                    out verticalAlarmUnitType,
                                    out ID32Bit);
                                // The 32-bit reader is the plain Astd3TndFile.
                                astd3File = new Astd3TndFile();                                
                                break;
                            }
                        case Astd3DataFileTypes.Rt64BbFile:
                            {
                                // get information about 64 bit shaft CL
                                getShaftCLConfig.GetConfig64(out is32BitConfig,
                                    out ID64BitAxial,
                                    out ID64BitHorizontal,
                                    out ID64BitVertical,
                                    out ID64BitTacho,
                                    out axialAlarmUnitType,
                                    out verticalAlarmUnitType,
                                    out ID32Bit);
                                // The 64-bit reader is told its file type at construction.
                                astd3File = new Astd3TndFile3(Astd3DataFileTypes.Rt64BbFile);
                                break;
                            }
                    }// switch (fileType)

                    // For an unrecognised file type the flag stays false, so the null reader is
                    // never opened.
                    if (is32BitConfig)
                    {
                        try
                        {
                            // The file is opened read-only and passed open to the loader, which
                            // reads it as a stream rather than by path.
                            astd3File.Open(filePath, E_ASTD3_FILE_OPEN_MODE.OPEN_READ);

                            shaftCL = TrendsFileLoad.GetShaftCL(astd3File, filter.PointID, axialFilter, horizontalFilter,
                            ID64BitAxial, ID64BitHorizontal, ID64BitVertical, ID64BitTacho,
                            ID32Bit, m_SqlConnection);
                        }
                        finally
                        {
                            // Closing in finally releases the file even when the loader throws.
                            if (astd3File != null)
                            {
                                astd3File.Close();
                            }
                        }// try-finally
                    }// if (is32BitConfig)
                }// if (!String.IsNullOrEmpty
            }

            // Null unless the loader ran and returned a line.
            return shaftCL;
        }

        /// <summary>
        /// Stop-ways counterpart of GetFastTrendsShaftCL: uses the stop-ways file and Tnd types,
        /// and passes the path to BBFileLoad, which handles the file itself, so no reader is opened
        /// here.
        /// </summary>
        public ShaftCentralLineDO GetStopWaysShaftCL(ShaftCLFilterDO filter)
        {
            ShaftCentralLineDO shaftCL = null;

            lock (m_LockObject)
            {
                string filePath = GetTndBBFileInfo.GetFileName(DatabaseFolder,
               m_SqlConnection, filter.SliceID, filter.PointID, MachineEventTypes.RtTrendsStopWaysFile);

                if (!String.IsNullOrEmpty(filePath))
                {
                    GetShaftCLConfig getShaftCLConfig = new GetShaftCLConfig(m_SqlConnection, filter.MachineID, filter.PointID);

                    bool is32BitConfig = false;
                    Guid axialFilter = Guid.Empty;
                    Guid horizontalFilter = Guid.Empty;
                    Guid verticalFilter = Guid.Empty;
                    Guid tachoID = Guid.Empty;
                    Guid tachoTagID = Guid.Empty;
                    UnitTypes axialAlarmUnitType;
                    Guid axialAlarmTagID = Guid.Empty;
                    UnitTypes verticalAlarmUnitType;
                    int ID32Bit = -1;
                    int ID64BitAxial = -1;
                    int ID64BitHorizontal = -1;
                    int ID64BitVertical = -1;
                    int ID64BitTacho = -1;

                    // get shaft central line from files
                    Astd3DataFileTypes fileType = new CheckFileType().GetFileType(filePath);

                    // Same dispatch as in GetStopWays; other file types leave the result null.
                    switch (fileType)
                    {
                        case Astd3DataFileTypes.Tnd32BbFile:
                            {
                                // get information about 32 bit shaft CL
                                getShaftCLConfig.GetConfig32(out is32BitConfig,
                                    out axialFilter,
                                    out horizontalFilter,
                                    out verticalFilter,
                                    out tachoID,
                                    out axialAlarmUnitType,
                                    out axialAlarmTagID,
                                    out verticalAlarmUnitType,
                                    out ID32Bit);
                                break;
                            }
                        case Astd3DataFileTypes.Tnd64BbFile:
                            {
                                // get information about 64 bit shaft CL
                                getShaftCLConfig.GetConfig64(out is32BitConfig,
                                    out ID64BitAxial,
                                    out ID64BitHorizontal,
                                    out ID64BitVertical,
                                    out ID64BitTacho,
                                    out axialAlarmUnitType,
                                    out verticalAlarmUnitType,
                                    out ID32Bit);
                                break;
                            }
                    }// switch (fileType)

                    if (is32BitConfig)
                    {
                        // Config values not set by the config call that ran are passed at their
                        // defaults.
                        shaftCL = BBFileLoad.GetShaftCL(filePath, filter.PointID, axialFilter, horizontalFilter,
                         ID64BitAxial, ID64BitHorizontal, ID64BitVertical, ID64BitTacho,
                         ID32Bit, m_SqlConnection);
                    }// if (is32BitConfig)
                }// if (!String.IsNullOrEmpty
            }

            return shaftCL;
        }

        /// <summary>
        /// Merges fast trends for one family from every real-time trend file of the slice into one
        /// result, then orders the parameter keys with a comparer chosen by family type.
        /// Unsupported family types throw ArgumentException before any file is opened.
        /// </summary>
        private FastTrendsFamilyDO GetFamilyFastTrends(Guid machineID, Guid sliceID, FamilyInfoCacheItem family)
        {
            var result = new FastTrendsFamilyDO();

            // set up the statistics fields
            result.TrendStatistics.BeginTime = DateTime.MaxValue;
            // Begin and end times start at opposite extremes (MaxValue and MinValue) before any
            // file is read.
            result.TrendStatistics.EndTime = DateTime.MinValue;
            result.TrendStatistics.TrendMinMaxes = new Dictionary<uint, TrendMinMax>();

            result.ApfLinks = new List<DeviceAPFData>();

            // Get pathes to files with trends data
            List<string> fileNames = GetTndBBFileInfo.GetFileNames(DatabaseFolder, m_SqlConnection, sliceID, MachineEventTypes.RtTrendsFile);
            // One parameter-info object is shared by every file in the loop, so it accumulates
            // across files and is used after the loop for compressed times and sorting.
            FastTrendParametersInfo paramInfo = new FastTrendParametersInfo();

            // Check official autogenerated families for calculated parameters - there is no .formulas.tnd files for them
            IComparer<uint> comparer = null;
            // Chooses the comparer and, for AnalogFamily only, whether formula companion files are
            // read; this switch also rejects unsupported types before any file work.
            switch (family.FamilyType)
            {
                case FamilyTypes.AnalogFamily:
                    // Only analog families get formula companions; the calculated families have no
                    // such files.
                    AddFileFormulaNames(ref fileNames);
                    // Both analog kinds sort by FamilyFastTrendComparer over the parameter order
                    // numbers; vibro channels use ChannelFastTrendComparer, which also receives
                    // the result.
                    comparer = new FamilyFastTrendComparer(paramInfo.ParamOrderNumbers);
                    break;
                case FamilyTypes.CalcAnalogVibroMain:
                case FamilyTypes.CalcAnalogRe:
                    comparer = new FamilyFastTrendComparer(paramInfo.ParamOrderNumbers);
                    break;
                case FamilyTypes.VibroChannel:
                    comparer = new ChannelFastTrendComparer(result, paramInfo.ParamTags);
                    break;
                default:
                    // Thrown before any file is touched.
                    throw new ArgumentException("Family type = " + family.FamilyType);
            }

            CheckFileType checkFileType = new CheckFileType();
            // Empty names and names with no file on disk are skipped silently.
            foreach (string fileName in fileNames)
            {
                // Check is any file was found
                if (!String.IsNullOrEmpty(fileName))
                {
                    if (File.Exists(fileName))
                    {
                        Astd3DataFilesBase astd3File = null;

                        Astd3DataFileTypes fileType = checkFileType.GetFileType(fileName);

                        // Only Rt32BbFile and Rt64BbFile files are read; any other type skips to
                        // the next file without opening anything.
                        switch (fileType)
                        {
                            case Astd3DataFileTypes.Rt32BbFile:
                                {
                                    astd3File = new Astd3TndFile();
                                    break;
                                }
                            case Astd3DataFileTypes.Rt64BbFile:
                                {
                                    astd3File = new Astd3TndFile3(Astd3DataFileTypes.Rt64BbFile);
                                    break;
                                }
                            default:
                                {
                                    // Inside a switch in a loop, continue moves on to the next
                                    // file name.
                                    continue;
                                }
                        }// switch (fileType)

                        // The reader is closed in finally, so an exception from a loader still
                        // releases the file before it propagates.
                        try
                        {
                            astd3File.Open(fileName, E_ASTD3_FILE_OPEN_MODE.OPEN_READ);

                            switch (family.FamilyType)
                            {
                                case FamilyTypes.AnalogFamily:
                                case FamilyTypes.CalcAnalogVibroMain:
                                case FamilyTypes.CalcAnalogRe:
                                    {
                                        // Builds the two-part extension. Example:
                                        // "s1.formulas.tnd" gives ".tnd", then the extension of
                                        // "s1.formulas" is ".formulas", making ".formulas.tnd";
                                        // "s1.tnd" gives "" + ".tnd", so it is not a formula file.
                                        var extension = Path.GetExtension(fileName);
                                        extension = Path.GetExtension(Path.GetFileNameWithoutExtension(fileName)) + extension;

                                        var isFormulaFile = (extension == ".formulas.tnd");

                                        // Each call adds this file's data into the same result and
                                        // paramInfo.
                                        TrendsFileLoad.GetFamilyFastTrends(astd3File, isFormulaFile,
                                            machineID, family, m_SqlConnection, paramInfo, result);
                                        break;
                                    }
                                case FamilyTypes.VibroChannel:
                                    {
                                        // Vibro-channel families carry their point and channel
                                        // setting in VibroChannelFilter, which selects the channel
                                        // to load.
                                        VibroChannelFamilyFilter filter = family.VibroChannelFilter;
                                        TrendsFileLoad.GetChannelFastTrends(astd3File, filter.PointID, filter.ChannelSettingID,
                                            m_SqlConnection, paramInfo, result);
                                        break;
                                    }
                                default:
                                    {
                                        throw new System.ArgumentException("Family type = " + family.FamilyType);
                                    }
                            }// switch
                        }// try
                        finally
                        {
                            if (astd3File != null)
                            {
                                astd3File.Close();
                            }// if (astd3File != null)
                        }// try-finally
                    }// if ( File.Exists(fileName))
                }// if (fileName != "")
            }// foreach (string fileName in fileNames)

            // Run once after all files, so compressed times use the parameter info accumulated
            // from every file.
            TrendsFileLoad.AddCompressedParamTimes(result, paramInfo);

            // The family is set only after loading, so loaders see a result without it.
            result.Family = family;

            // Create List of Parameters
            var parameterOrderNumbers = new List<uint>(result.Parameters.Keys);

            // Sorting the tags
            parameterOrderNumbers.Sort(comparer);
            // Keys are sorted after all files are loaded, so the comparer works with the fully
            // accumulated data.
            result.ParametersOrder = parameterOrderNumbers;

            return result;
        }

        /// <summary>
        /// Loads fast trends for one point and channel setting from every real-time file of the
        /// slice, and tries to read the shaft central line from the same files. The family is
        /// resolved through GetFamilyForChannel and parameters are ordered with
        /// ChannelFastTrendComparer.
        /// </summary>
        private FastTrendsFamilyDO GetChannelFastTrends(Guid machineID, Guid pointID, Guid channelSettingID, Guid sliceID)
        {
            var result = new FastTrendsFamilyDO();

            // Starts null; the loop below uses null to mean the line has not been loaded yet.
            result.ShaftCentralLine = null;

            // set up the statistics fields
            result.TrendStatistics.BeginTime = DateTime.MaxValue;
            result.TrendStatistics.EndTime = DateTime.MinValue;
            result.TrendStatistics.TrendMinMaxes = new Dictionary<uint, TrendMinMax>();

            result.ApfLinks = new List<DeviceAPFData>();

            // Get pathes to files with trends data
            List<string> fileNames = GetTndBBFileInfo.GetFileNames(DatabaseFolder, m_SqlConnection, sliceID, MachineEventTypes.RtTrendsFile);

            CheckFileType checkFileType = new CheckFileType();

            // Built once and queried lazily, at most once per bit width, inside the loop.
            GetShaftCLConfig getShaftCLConfig = new GetShaftCLConfig(m_SqlConnection, machineID, pointID);

            // Track whether each config was fetched, so a slice with several files of the same
            // width queries its config once.
            bool isShaftCLInitialized32 = false;
            bool isShaftCLInitialized64 = false;

            bool is32BitConfig = false;
            bool is64BitConfig = false;
            Guid axialFilter = Guid.Empty;
            Guid horizontalFilter = Guid.Empty;
            Guid verticalFilter = Guid.Empty;
            Guid tachoID = Guid.Empty;
            UnitTypes axialAlarmUnitType;
            Guid axialAlarmTagID = Guid.Empty;
            UnitTypes verticalAlarmUnitType;
            // Both config calls write ID32Bit, so a later 64-bit file overwrites the value a
            // 32-bit file set, and vice versa.
            int ID32Bit = -1;
            int ID64BitAxial = -1;
            int ID64BitHorizontal = -1;
            int ID64BitVertical = -1;
            int ID64BitTacho = -1;

            FastTrendParametersInfo paramInfo = new FastTrendParametersInfo();

            // Files missing on disk, with empty names or of other types are skipped, as in
            // GetFamilyFastTrends.
            foreach (string fileName in fileNames)
            {
                // Check is any file was found
                if (!String.IsNullOrEmpty(fileName))
                {
                    if (File.Exists(fileName))
                    {
                        Astd3DataFilesBase astd3File = null;

                        Astd3DataFileTypes fileType = checkFileType.GetFileType(fileName);

                        switch (fileType)
                        {
                            case Astd3DataFileTypes.Rt32BbFile:
                                {
                                    astd3File = new Astd3TndFile();

                                    // The first 32-bit file fetches the 32-bit config; later ones
                                    // reuse it.
                                    if (!isShaftCLInitialized32)
                                    {
                                        getShaftCLConfig.GetConfig32(out is32BitConfig,
                                            out axialFilter,
                                            out horizontalFilter,
                                            out verticalFilter,
                                            out tachoID,
                                            out axialAlarmUnitType,
                                            out axialAlarmTagID,
                                            out verticalAlarmUnitType,
                                            out ID32Bit);
                                        isShaftCLInitialized32 = true;
                                    }
                                    break;
                                }
                            case Astd3DataFileTypes.Rt64BbFile:
                                {
                                    astd3File = new Astd3TndFile3(Astd3DataFileTypes.Rt64BbFile);

                                    // Same one-time fetch for 64-bit files, with its own flag so
                                    // both widths can be read in one slice.
                                    if (!isShaftCLInitialized64)
                                    {
                                        getShaftCLConfig.GetConfig64(out is64BitConfig,
                                            out ID64BitAxial,
                                            out ID64BitHorizontal,
                                            out ID64BitVertical,
                                            out ID64BitTacho,
                                            out axialAlarmUnitType,
                                            out verticalAlarmUnitType,
                                            out ID32Bit);
                                        isShaftCLInitialized64 = true;
                                    }
                                    break;
                                }
                            default:
                                {
                                    // Unrecognised files are skipped before a reader exists, so
                                    // nothing needs closing.
                                    continue;
                                }
                        }// switch (fileType)

                        try
                        {
                            astd3File.Open(fileName, E_ASTD3_FILE_OPEN_MODE.OPEN_READ);
                            
                            // Each file adds its data for this channel into the shared result and
                            // paramInfo.
                            TrendsFileLoad.GetChannelFastTrends(astd3File, pointID, channelSettingID,
                                m_SqlConnection, paramInfo, result);

                            // The line is loaded from the first file that yields one; if
                            // GetShaftCL returns null, the next file tries again.
                            if (result.ShaftCentralLine == null)
                            {
                                if (is32BitConfig || is64BitConfig)
                                {
                                    // Either flag is enough, so values from a config not yet
                                    // fetched are passed at their defaults (-1 or Guid.Empty).
                                    result.ShaftCentralLine = TrendsFileLoad.GetShaftCL(astd3File, pointID, axialFilter, horizontalFilter,
                                    ID64BitAxial, ID64BitHorizontal, ID64BitVertical, ID64BitTacho,
                                    ID32Bit, m_SqlConnection);
                                }
                            }
                        }
                        finally
                        {
                            if (astd3File != null)
                            {
                                astd3File.Close();
                            }
                        }// try-finally
                    }// if ( File.Exists(fileName))
                }// if (fileName != "")
            }// foreach (string fileName in fileNames)

            // Run after all files so compressed times cover the whole accumulated set.
            TrendsFileLoad.AddCompressedParamTimes(result, paramInfo);

            // Family comes from the database and stored reference table, not from the files.
            result.Family = TrendsFileFamilyWorker.GetFamilyForChannel(channelSettingID, m_SqlConnection, m_RefTable,
                machineID);

            // Create List of Parameters
            var parameterOrderNumbers = new List<uint>(result.Parameters.Keys);

            // Sorting the tags
            parameterOrderNumbers.Sort(new ChannelFastTrendComparer(result, paramInfo.ParamTags));

            // Sorted by ChannelFastTrendComparer, the same comparer GetFamilyFastTrends uses for
            // VibroChannel families.
            result.ParametersOrder = parameterOrderNumbers;
            return result;
        }

        /// <summary>
        /// Remove APFLinks that point to non-existing parameters
        /// </summary>
        /// <param name="trends"></param>
        private static void ClearInvalidAPFLinks(RTTrends trends)
        {
            // Collects links that pass the first check; trends.ApfLinks is replaced only at the
            // end, after the nested-link pass.
            List<DeviceAPFData> APFLinks = new List<DeviceAPFData>();

            // firstly - clear all not zero-based apf links when one link is invalid
            foreach (DeviceAPFData APFLink in trends.ApfLinks)
            {
                // A link with a zero band or phase id is kept as is without checking handlers;
                // such partial links are handled by the nested-link pass.
                if (APFLink.BandParameterID == 0 || APFLink.PhaseParameterID == 0)
                {
                    APFLinks.Add(APFLink);
                    continue;
                }

                // validate APF
                Boolean amplitudeFound = false;
                Boolean phaseFound = false;
                Boolean frequencyFound = false;

                // Looks for the three ids among handler order numbers.
                foreach (RTTrendHandler handler in trends.Handlers)
                {
                    if (handler.Parameter.OrderNumer == APFLink.BandParameterID)
                    {
                        amplitudeFound = true;
                    }

                    if (handler.Parameter.OrderNumer == APFLink.FreqParameterID)
                    {
                        frequencyFound = true;
                    }

                    if (handler.Parameter.OrderNumer == APFLink.PhaseParameterID)
                    {
                        phaseFound = true;
                    }

                    // Stops scanning once all three ids are found.
                    if ((amplitudeFound) && (phaseFound) && (frequencyFound))
                    {
                        break;
                    }
                }

                // A link survives only if all three of its ids match handlers; otherwise it is
                // dropped.
                if (frequencyFound)
                {
                    if (amplitudeFound)
                    {
                        if (phaseFound)
                        {
                            // A fresh object with only these three ids assigned is stored rather
                            // than the original link.
                            DeviceAPFData validLink = new DeviceAPFData();
                            validLink.FreqParameterID = APFLink.FreqParameterID;
                            validLink.PhaseParameterID = APFLink.PhaseParameterID;
                            validLink.BandParameterID = APFLink.BandParameterID;

                            APFLinks.Add(validLink);
                        }
                    }
                }
            }

            // remove nested apf links

            List<Int32> RemoveIndexes = new List<Int32>();
            // Receives surviving links in their original order.
            List<DeviceAPFData> FilteredApfLinks = new List<DeviceAPFData>();

            // Every ordered pair is compared, including each link with itself. Index j is marked
            // when link i carries the same two parameters as j but also has the third (phase,
            // frequency or band) that j lacks, so a link never marks itself. A marked index is
            // dropped once, even if it was marked several times.
            for (int i = 0; i < APFLinks.Count; i++)
            {
                for (int j = 0; j < APFLinks.Count; j++)
                {
                    DeviceAPFData item1 = APFLinks[i];
                    DeviceAPFData item2 = APFLinks[j];

                    // Example: link A {Freq 1, Band 2, Phase 3} and link B {Freq 1, Band 2, Phase
                    // 0}. With i = A and j = B the first clause holds, so B is marked and only A
                    // survives.
                    if (((item1.FreqParameterID == item2.FreqParameterID && item1.BandParameterID == item2.BandParameterID)
                        && (item2.PhaseParameterID == 0 && item1.PhaseParameterID != 0))
                        || ((item1.BandParameterID == item2.BandParameterID && item1.PhaseParameterID == item2.PhaseParameterID
                        && item2.FreqParameterID == 0 && item1.FreqParameterID != 0) || (item1.FreqParameterID == item2.FreqParameterID
                        && item1.PhaseParameterID == item2.PhaseParameterID && item2.BandParameterID == 0 && item1.BandParameterID != 0)))
                    {
                        // An index may be added more than once; the filter below checks
                        // membership, so duplicates do no harm.
                        RemoveIndexes.Add(j);
                    }
                }
            }

            for (int i = 0; i < APFLinks.Count; i++)
            {
                // Contains does a linear scan, so the filter costs about links × marks.
                if (!RemoveIndexes.Contains(i))
                {
                    FilteredApfLinks.Add(APFLinks[i]);
                }
            }

            // Replaces the list, dropping failed and nested links in one step.
            trends.ApfLinks = FilteredApfLinks;
        }

        /// <summary>
        /// Gives every handler one of three broadband signal types: existing AMPL, TACHO or F_PHASE
        /// types are kept, others are derived from the parameter's order number.
        /// </summary>
        private static void SetSignalTypes(RTTrends trends)
        {
            foreach (RTTrendHandler handler in trends.Handlers)
            {
                // Handlers already of one of the three types are kept unchanged.
                if (handler.ParamSignalType == SignalTypes.RT_BB_AMPL ||
                    handler.ParamSignalType == SignalTypes.RT_BB_TACHO ||
                    handler.ParamSignalType == SignalTypes.RT_BB_F_PHASE)
                {
                    continue;
                }

                // Vibro-channel parameters are checked before tacho ones, so an order number
                // matching both becomes RT_BB_AMPL.
                if (RTTagConverter.IsTagVibroChannelParam(handler.Parameter.OrderNumer))
                {
                    handler.ParamSignalType = SignalTypes.RT_BB_AMPL;
                    continue;
                }

                if (RTTagConverter.IsTagTachoChannelParam(handler.Parameter.OrderNumer))
                {
                    handler.ParamSignalType = SignalTypes.RT_BB_TACHO;
                    continue;
                }

                // Any remaining handler, matching neither check, is assigned RT_BB_F_PHASE.
                handler.ParamSignalType = SignalTypes.RT_BB_F_PHASE;
            }

        }
    }
}
