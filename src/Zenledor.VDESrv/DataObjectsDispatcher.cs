/*
 * Keeps the server's shared registry of connected clients and per-database control objects, a
 * bounded event log per database persisted as XML, and the operation that builds a new SQL Server
 * database inside the database catalog. The dispatcher is a single lazily created instance; a
 * client must be registered through ConnectClient before GetBasesList or GetDataObject return
 * anything. Databases are found on disk as catalog subfolders holding an .mdf of the same name,
 * and structure or data notifications set flags on other clients that use the same database.
 * VDEventLogs caches one VDEventLog per name, and each log keeps recent records in a queue loaded
 * from and rewritten to its XML file. CreateDBOperation creates the folder and database, runs the
 * setup scripts and inserts, reports progress, and removes partial results on failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using System.Data.SqlClient;
using Zenledor.VDECommon;
using System.IO;
using System.Xml;
using System.Data;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommonSrv;
using Zenledor.VDESrv.RT.Cache;
using ICSharpCode.SharpZipLib.Zip;
using Timer = System.Threading.Timer;
using SharpZipLib = ICSharpCode.SharpZipLib;

namespace Zenledor.VDESrv
{
  #region DataObjectsDispatcher

  internal class DataObjectsDispatcher : IDisposable
  {
    /// <summary>
    /// Created on the first GetInstance call and returned by every later one.
    /// </summary>
    private static DataObjectsDispatcher m_Instance;
    private readonly object m_ThisLock = new object();
    /// <summary>
    /// Keys are lower-cased database names, so lookups ignore case. Entries come from ReloadBDList
    /// for databases found on disk and from GetDataObject for names not found there.
    /// </summary>
    private Dictionary<string, DataControlObject> m_DataControlObjectSet = new Dictionary<string, DataControlObject>();
    /// <summary>
    /// Keyed by ClientId; ConnectClient keeps the first handler registered under an id and ignores
    /// later ones.
    /// </summary>
    private readonly Dictionary<int, ClientHandler> m_ConnectedClients = new Dictionary<int, ClientHandler>();
    /// <summary>
    /// This is a separate lock from m_ThisLock. Notifications also take m_ThisLock while they
    /// enumerate m_ConnectedClients, so connect and remove cannot change it meanwhile.
    /// </summary>
    private readonly object m_NotificationLocker = new object();
    /// <summary>
    /// Exposed through DBProperties; within this class it is only cleared, by Dispose.
    /// </summary>
    private readonly Dictionary<string, DBPropertiesDO> m_DBProperties = new Dictionary<string, DBPropertiesDO>();

    #region Constructor

    private DataObjectsDispatcher()
    {
      // The database map is built from disk once here; later changes on disk need another
      // ReloadBDList call.
      ReloadBDList();
    }

    public static DataObjectsDispatcher GetInstance()
    {
      if (m_Instance == null)
        m_Instance = new DataObjectsDispatcher();
      return m_Instance;
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// NotificateStructChanged and NotificateDataChanged take this lock before m_ThisLock, so any
    /// other code that holds both should take them in the same order to avoid a deadlock.
    /// </summary>
    public object NotificationLocker
    {
      get { return m_NotificationLocker; }
    }

    public Dictionary<string, DBPropertiesDO> DBProperties
    {
      get { return m_DBProperties; }
    }

    #endregion Properties

    #region Methods

    public void Dispose()
    {
      m_DataControlObjectSet.Clear();
      // After Dispose the database map is null, so the instance must not be used again.
      m_DataControlObjectSet = null;
      m_ConnectedClients.Clear();
      m_DBProperties.Clear();
    }

    public void ConnectClient(ClientHandler clientHandler)
    {
      lock (m_ThisLock)
      {
        // A duplicate ClientId is a no-op.
        if (!m_ConnectedClients.ContainsKey(clientHandler.ClientId))
        {
          m_ConnectedClients.Add(clientHandler.ClientId, clientHandler);
        }
      }
    }

    /// <summary>
    /// This method removes the client from the connected clients and disposes its trends cache.
    /// </summary>
    /// <param name="clientHandler">Client handler</param>
    public void RemoveClient(ClientHandler clientHandler)
    {
      lock (m_ThisLock)
      {
        // Removing an unregistered id changes nothing, but the trends cache for that id is still
        // disposed.
        m_ConnectedClients.Remove(clientHandler.ClientId);
        TrendsCacheRT.DisposeInstance(clientHandler.ClientId);
      }
    }

    public string[] GetBasesList(ClientHandler clHandler)
    {
      lock (m_ThisLock)
      {
        // An unregistered client gets null rather than an empty array, so callers can tell the two
        // cases apart.
        if (!m_ConnectedClients.ContainsKey(clHandler.ClientId))
          return null;

        List<string> aDBList = new List<string>(m_DataControlObjectSet.Count);
        foreach (DataControlObject dcObj in m_DataControlObjectSet.Values)
        {
          // Objects that GetDataObject added for unknown names are left out while their IsDBExists
          // is false.
          if (dcObj.IsDBExists)
            aDBList.Add(dcObj.DBName);
        }
        // Sorted with the default string comparer, so the order follows the current culture.
        aDBList.Sort();
        return aDBList.ToArray();
      }
    }

    public void ReloadBDList()
    {
      lock (m_ThisLock)
      {
        // Objects handed out earlier drop out of the map, and later GetDataObject calls get the
        // new objects created below.
        m_DataControlObjectSet.Clear();
        if (!Directory.Exists(CommonConstants.DBCatalog))
          Directory.CreateDirectory(CommonConstants.DBCatalog);

        // Only direct subfolders of the catalog are scanned.
        String[] dirObjects = Directory.GetDirectories(CommonConstants.DBCatalog);
        int iCount = dirObjects.Length;
        char[] chLook = { '\\' };
        for (int i = 0; i < iCount; ++i)
        {
          // The last backslash segment is the folder name. For a catalog "D:\Bases", the folder
          // "D:\Bases\Plant1" is checked for "D:\Bases\Plant1\Plant1.mdf" and stored under the key
          // "plant1".
          string[] names = dirObjects[i].Split(chLook);
          int iNameIndex = names.Length - 1;
          string sFile = CommonConstants.DBCatalog + "\\" + names[iNameIndex] + "\\" + names[iNameIndex] + ".mdf";
          // A folder without a matching .mdf is skipped and is not listed.
          if (File.Exists(sFile))
          {
            // Entries found on disk are built with true here, unlike the false passed in
            // GetDataObject.
            m_DataControlObjectSet[names[iNameIndex].ToLower()] = new DataControlObject(names[iNameIndex], true);
          }
        }
      }
    }

    public DataControlObject GetDataObject(ClientHandler clHandler, string dbName)
    {
      lock (m_ThisLock)
      {
        // The name is lower-cased so that "Plant1" and "PLANT1" share one entry; a null name
        // throws here.
        string sKey = dbName.ToLower();
        if (!m_ConnectedClients.ContainsKey(clHandler.ClientId))
          return null;
        if (m_DataControlObjectSet.ContainsKey(sKey))
        {
          return m_DataControlObjectSet[sKey];
        }

        // A name not in the map gets a new object built with false, and it is stored so later
        // calls with any casing return this same instance.
        DataControlObject dcObj = new DataControlObject(dbName, false);
        m_DataControlObjectSet[sKey] = dcObj;

        return dcObj;
      }
    }

    public void RemoveDataObject(string dbName)
    {
      lock (m_ThisLock)
      {
        string sKey = dbName.ToLower();
        // Removing a name that is not present is a no-op.
        if (m_DataControlObjectSet.ContainsKey(sKey))
        {
          m_DataControlObjectSet.Remove(sKey);
        }
      }
    }

    /// <summary>
    /// Every client on the source's database, the source included, loses its trends cache; only the
    /// other clients get StructChanged set.
    /// </summary>
    public void NotificateStructChanged(ClientHandler clientSource)
    {
      lock (NotificationLocker)
      lock (m_ThisLock)
      {
        foreach (KeyValuePair<int, ClientHandler> pair in m_ConnectedClients)
        {
          if (pair.Value.DBName == clientSource.DBName)
          {
            TrendsCacheRT.DisposeInstance(pair.Value.ClientId);

            // A flag that is already true stays true; this method never clears it.
            if (!pair.Value.StructChanged)
            {
              // With source id 5 and another client 7 on the same database, client 7 becomes true
              // and client 5 stays false.
              pair.Value.StructChanged = (pair.Value.ClientId != clientSource.ClientId);
            }
          }
        }
      }
    }

    /// <summary>
    /// Same matching as NotificateStructChanged, but trends caches are kept and only DataChanged is
    /// set, on clients other than the source.
    /// </summary>
    public void NotificateDataChanged(ClientHandler clientSource)
    {
      lock (NotificationLocker)
      lock (m_ThisLock)
      {
        foreach (KeyValuePair<int, ClientHandler> pair in m_ConnectedClients)
        {
          if (pair.Value.DBName == clientSource.DBName && !pair.Value.DataChanged)
          {
            pair.Value.DataChanged = (pair.Value.ClientId != clientSource.ClientId);
          }
        }
      }
    }

    #endregion Methods
  }

  public class VDEventLogsProvider
  {
    /// <summary>
    /// A single static slot for the process; whichever log set is assigned here is the one every
    /// reader of the field sees.
    /// </summary>
    public static IVDEventLogs EventLogs;
  }

  /// <summary>
  /// Caches one log per name, so repeated OpenLog calls share one queue and one file.
  /// </summary>
  public class VDEventLogs : IVDEventLogs
  {
    #region Fields

    protected int m_RecordsCountLimit;
    protected readonly SortedDictionary<string, IVDEventLog> m_OpenedLogs = new SortedDictionary<string, IVDEventLog>();

    #endregion

    #region Constructors

    public VDEventLogs()
    {
      // Every log this set opens is limited to this many records.
      m_RecordsCountLimit = 8192;
    }

    #endregion

    #region Methods

    public IVDEventLog OpenLog(string strDBName)
    {
      // An empty name selects the server log; a null name throws on Length.
      if (strDBName.Length == 0)
        strDBName = "VDEServer";
      // The first open reads the file. A missing or unreadable file leaves the log flagged as
      // opened with errors.
      if (!m_OpenedLogs.ContainsKey(strDBName))
      {
        IVDEventLog eventLog = new VDEventLog(m_RecordsCountLimit, strDBName);
        m_OpenedLogs[strDBName] = eventLog;
      }
      else if (m_OpenedLogs[strDBName].IsOpenedWithErrors())
      {
        // A log whose load failed is reloaded from its file. The new instance replaces the cached
        // one only if its load succeeded; otherwise the old one is kept and returned.
        IVDEventLog eventLog = new VDEventLog(m_RecordsCountLimit, strDBName);
        if (!eventLog.IsOpenedWithErrors())
        {
          m_OpenedLogs.Remove(strDBName);
          m_OpenedLogs[strDBName] = eventLog;
        }
      }
      return m_OpenedLogs[strDBName];
    }

    public void DeleteEventLog(string strDBName)
    {
      lock (typeof(VDEventLogs))
      {
        // OpenLog may create and load the log just so it can be deleted. After the cache entry is
        // removed, the next OpenLog builds a fresh instance.
        OpenLog(strDBName).Delete();
        m_OpenedLogs.Remove(strDBName);
      }
    }

    #endregion
  }

  public class VDEventLog : IVDEventLog, IVDEventLogWriter
  {
    #region Fields

    protected int m_RecordsCountLimit;
    protected string m_LogFileName;
    /// <summary>
    /// FIFO of records, oldest first, never longer than m_RecordsCountLimit.
    /// </summary>
    protected Queue<VDEventLogRecord> m_LogRecords;
    protected string m_DBName;
    /// <summary>
    /// Counts writes since the last file rewrite, and FlushRecords resets it.
    /// </summary>
    protected int m_UncommitedRecordsCount;
    protected bool m_OpenedWithErrors;
    public delegate void WriteEvent(object sender, VDEventLogRecord evLogRecord);
    public event WriteEvent OnWriteEvent;
    public delegate void ClearEventLog(object sender);
    public event ClearEventLog OnClearEventLog;

    protected int m_FlushAfterRecords = 2048;

    #endregion

    #region Constructors

    public VDEventLog(int RecordsCountLimit, string strDBName)
    {
      m_RecordsCountLimit = RecordsCountLimit;
      m_DBName = strDBName;

      if (!Directory.Exists(CommonConstants.LogDirectory))
        Directory.CreateDirectory(CommonConstants.LogDirectory);

      // The file name string doubles as the lock object for every locked method of this log.
      m_LogFileName = Path.Combine(CommonConstants.LogDirectory, strDBName + ".xml");
      m_LogRecords = new Queue<VDEventLogRecord>(8192 + 1);
      // Existing records are loaded before the log is used; load errors are recorded, not thrown.
      ReadLogFile();
    }

    #endregion

    #region Methods

    // *** IVDEventLog
    public void Write(VDEventLogRecord evLogRecord)
    {
      lock (m_LogFileName)
      {
        int iRecordsCount = m_LogRecords.Count;
        // At the limit the oldest record is dropped first. With a limit of 8192 and 8192 queued,
        // the count stays at 8192.
        if (iRecordsCount >= m_RecordsCountLimit)
          m_LogRecords.Dequeue();
        m_LogRecords.Enqueue(evLogRecord);

        ++m_UncommitedRecordsCount;
        // The server log is rewritten on every write. Other logs are rewritten every 2048 writes,
        // so up to 2047 recent records live only in memory until FlushRecords runs.
        if (m_UncommitedRecordsCount >= m_FlushAfterRecords || m_DBName == "VDEServer")
          FlushRecords();

        // Handlers run while the log lock is held.
        if (OnWriteEvent != null)
          OnWriteEvent(this, evLogRecord);
      }
    }

    public void FlushRecords()
    {
      // With no pending writes the file is left as it is.
      if (m_UncommitedRecordsCount == 0)
        return;

      // The whole queue is rewritten, not appended. The counter is reset even when WriteLogFile
      // swallowed an error.
      WriteLogFile();
      m_UncommitedRecordsCount = 0;
    }

    /// <summary>
    /// Returns every queued record, keyed by position from 0 for the oldest.
    /// </summary>
    public SortedDictionary<int, VDEventLogRecord> Read(int iRecodsCount)
    {
      SortedDictionary<int, VDEventLogRecord> res = new SortedDictionary<int, VDEventLogRecord>();
      VDEventLogRecord[] arrRecords = m_LogRecords.ToArray();
      for (int i = 0; i < arrRecords.Length; ++i)
      {
        res.Add(i, arrRecords[i]);
      }
      return res;
    }

    public void Clear()
    {
      lock (m_LogFileName)
      {
        m_LogRecords.Clear();
        // The file is rewritten with an empty events element, so the cleared state survives a
        // restart.
        WriteLogFile();
        if (OnClearEventLog != null)
          OnClearEventLog(this);
      }
    }

    public void Delete()
    {
      try
      {
        // Attributes are reset so a read-only file can be deleted. Any failure is ignored, and the
        // in-memory records are kept.
        File.SetAttributes(m_LogFileName, FileAttributes.Normal);
        File.Delete(m_LogFileName);
      }
      catch (Exception)
      {
      }
    }

    public int GetCount()
    {
      return m_LogRecords.Count;
    }

    public bool GetEventLogState(DateTime lastCheckTime, out MessageType messageType)
    {
      // Stays GoodNews when no record is newer than lastCheckTime.
      messageType = MessageType.GoodNews;

      bool res = false;

      lock (m_LogFileName)
      {
        foreach (VDEventLogRecord record in m_LogRecords)
        {
          if (record.m_dtDate > lastCheckTime)
          {
            res = true;
            // Keeps the highest enum value among the newer records; for newer records of types 1
            // and 3, messageType ends as 3.
            messageType = messageType < record.m_enMessageType ? record.m_enMessageType : messageType;
          }
        }
      }

      return res;
    }

    /// <summary>
    /// Packs the log file as it is on disk into a zip, so records not yet flushed are not included.
    /// </summary>
    public byte[] GetEventLogInFile()
    {
      lock (m_LogFileName)
      {
        // Create Zip file:
        string sZipFileName = Path.ChangeExtension(m_LogFileName, ".zip");
        using (FileStream fileStreamIn = File.Create(sZipFileName))
        using (ZipOutputStream zipOutStream = new ZipOutputStream(fileStreamIn))
        {
          ZipEntry tmpEntry = new ZipEntry(Path.GetFileName(m_LogFileName));
          FileInfo fi = new FileInfo(m_LogFileName);
          // The entry carries the log file's own timestamp, attributes and size.
          tmpEntry.DateTime = fi.LastWriteTime;
          tmpEntry.ExternalFileAttributes = (int)fi.Attributes;
          tmpEntry.Size = fi.Length;
          tmpEntry.CompressionMethod = CompressionMethod.Deflated;
          using (FileStream fileStream = File.OpenRead(m_LogFileName))
          {
            zipOutStream.PutNextEntry(tmpEntry);
            SharpZipLib.Core.StreamUtils.Copy(fileStream, zipOutStream, new byte[64536]);
          }
        }

        // Read it back to an array:
        FileStream fsIn = new FileStream(sZipFileName, FileMode.Open);
        byte[] buf;
        using (fsIn)
        {
          buf = new byte[fsIn.Length];
          // The whole archive is read with one Read call into a buffer of its full length.
          fsIn.Read(buf, 0, unchecked((int)fsIn.Length));
          fsIn.Close();
        }
        // Delete created ZIP archive:
        File.Delete(sZipFileName);

        return buf;
      }
    }

    public bool IsOpenedWithErrors()
    {
      return m_OpenedWithErrors;
    }

    // *** Helpers
    protected void ReadLogFile()
    {
      // The flag is reset so that a successful reload reports no errors.
      m_OpenedWithErrors = false;
      lock (m_LogFileName)
      {
        try
        {
          XmlTextReader textReader = new XmlTextReader(m_LogFileName);
          // No external resources are resolved while reading the file.
          textReader.XmlResolver = null;

          bool bStarted = false;

          VDEventLogRecord evRecord = new VDEventLogRecord();
          // Records are buffered here and moved into the queue only after the whole file parses,
          // so a parse error loads none of them.
          SortedDictionary<int, VDEventLogRecord> records = new SortedDictionary<int, VDEventLogRecord>();

          int iRecordId = 0;

          while (textReader.Read())
          {
            if (textReader.MoveToContent() == XmlNodeType.Element)
            {
              switch (textReader.Name)
              {
                case "event":
                  // Each new event element commits the previous record under the running count;
                  // the first one has nothing to commit.
                  if (bStarted)
                    records.Add(records.Count, evRecord);

                  evRecord = new VDEventLogRecord();
                  bStarted = true;

                  try
                  {
                    // A bad date or id is ignored, and the record keeps its default values.
                    evRecord.m_dtDate = DateTime.Parse(textReader.GetAttribute("date"));
                    iRecordId = Int32.Parse(textReader.GetAttribute("message-id"));
                  }
                  catch (Exception)
                  {
                  }

                  // Steps past the event start tag, so its children are handled on the next
                  // passes.
                  textReader.Read();
                  continue;

                case "error-type":
                  textReader.Read();
                  // After Read the reader is on the element's text. Empty elements and bare line
                  // breaks are skipped. A non-numeric value throws and fails the whole load.
                  if (textReader.Value.Length != 0 && textReader.Value != "\r\n")
                    evRecord.m_enMessageType = (MessageType)Int32.Parse(textReader.Value);
                  continue;

                case "error-code":
                  textReader.Read();
                  if (textReader.Value.Length != 0 && textReader.Value != "\r\n")
                    evRecord.m_iErrorCode = Int32.Parse(textReader.Value);
                  continue;

                case "user-name":
                  textReader.Read();
                  if (textReader.Value.Length != 0 && textReader.Value != "\r\n")
                    evRecord.m_strUserName = textReader.Value;
                  continue;

                case "operation-name":
                  textReader.Read();
                  if (textReader.Value.Length != 0 && textReader.Value != "\r\n")
                    evRecord.m_strOperationName = textReader.Value;
                  continue;

                case "error-source":
                  textReader.Read();
                  if (textReader.Value.Length != 0 && textReader.Value != "\r\n")
                    evRecord.m_strSource = textReader.Value;
                  continue;

                case "error-message":
                  textReader.Read();
                  if (textReader.Value.Length != 0 && textReader.Value != "\r\n")
                    evRecord.m_strMessage = textReader.Value;
                  continue;

                case "error-reason":
                  textReader.Read();
                  if (textReader.Value.Length != 0 && textReader.Value != "\r\n")
                    evRecord.m_strReason = textReader.Value;
                  continue;

                case "error-recommendation":
                  textReader.Read();
                  if (textReader.Value.Length != 0 && textReader.Value != "\r\n")
                    evRecord.m_strRecomendation = textReader.Value;
                  continue;

                case "error-call-stack":
                  textReader.Read();
                  if (textReader.Value.Length != 0 && textReader.Value != "\r\n")
                    evRecord.m_strCallStack = textReader.Value;
                  continue;

                default:
                  continue;
              }
            }
          }


          // The last record is keyed by its own message-id. WriteLogFile numbers events from 0, so
          // for a file of 3 events the last id is 2, which equals records.Count at this point. A
          // duplicate key throws and marks the load as failed.
          if (bStarted)
            records.Add(iRecordId, evRecord);

          textReader.Close();

          // If the file holds more records than the limit, the oldest are dropped and the newest
          // kept.
          foreach (VDEventLogRecord evLogRecord in records.Values)
          {
            if (m_LogRecords.Count >= m_RecordsCountLimit)
              m_LogRecords.Dequeue();
            m_LogRecords.Enqueue(evLogRecord);
          }
        }
        catch
        {
          // Any failure marks the log so that OpenLog retries loading it.
          m_OpenedWithErrors = true;
        }
      }
    }

    protected void WriteLogFile()
    {
      lock (m_LogFileName)
      {
        try
        {
          // FileMode.Create truncates the file, so it holds exactly the current queue; write
          // errors are swallowed below.
          using (FileStream textWrite = new FileStream(m_LogFileName, FileMode.Create))
          using (XmlTextWriter eventWriter = new XmlTextWriter(textWrite, null))
          {
            eventWriter.Formatting = Formatting.Indented;
            eventWriter.WriteStartDocument();
            eventWriter.WriteStartElement("events");

            uint uiRecordId = 0;
            foreach (VDEventLogRecord evLogRecord in m_LogRecords)
            {
              eventWriter.WriteStartElement("event");
              // Seven fractional digits with no zone, in a form DateTime.Parse reads back in
              // ReadLogFile.
              eventWriter.WriteAttributeString("date", evLogRecord.m_dtDate.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffff"));
              // Ids are renumbered from 0 on every rewrite, so an id is a record's position, not a
              // stable identity.
              eventWriter.WriteAttributeString("message-id", (uiRecordId++).ToString());

              eventWriter.WriteElementString("error-type", ((Int32)evLogRecord.m_enMessageType).ToString());
              eventWriter.WriteElementString("error-code", evLogRecord.m_iErrorCode.ToString());
              // Null strings become empty elements, which ReadLogFile skips, so they come back as
              // the record's defaults.
              eventWriter.WriteElementString("user-name", evLogRecord.m_strUserName);
              eventWriter.WriteElementString("operation-name", evLogRecord.m_strOperationName);
              eventWriter.WriteElementString("error-source", evLogRecord.m_strSource);
              eventWriter.WriteElementString("error-message", evLogRecord.m_strMessage);
              eventWriter.WriteElementString("error-reason", evLogRecord.m_strReason);
              eventWriter.WriteElementString("error-recommendation", evLogRecord.m_strRecomendation);
              eventWriter.WriteElementString("error-call-stack", evLogRecord.m_strCallStack);

              eventWriter.WriteEndElement();
            }

            eventWriter.WriteEndElement();
            eventWriter.WriteEndDocument();
            eventWriter.Flush();
            eventWriter.Close();
            textWrite.Close();
          }
        }
        catch
        {
        }
      }
    }

    #endregion
  }

  #endregion

  #region CreateDBOperation

  /// <summary>
  /// Operation create database.
  /// </summary>
  internal sealed class CreateDBOperation : BaseOperation
  {
    #region Fields

    private readonly CalcNotations m_CurrentCalcNotation;
    private readonly string m_DBName = string.Empty;

    #endregion Fields

    #region Constructors

    public CreateDBOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, CalcNotations currentCalcNotation)
      : base(parentOperation, contextObject)
    {
      m_OperationName     = ResourceLoaderStr.GetString("OpCreateDBName");
      m_CurrentCalcNotation = currentCalcNotation;
      m_OperationAction   = OperationActionType.BaseManagement;
      m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
      m_CurrentHandler.Rights = ReqRights.E;
      m_UseSQL          = false;
      // The target database name is fixed at construction from the context object.
      m_DBName = contextObject.DBName;
    }
    #endregion Constructors

    #region overrides


    /// <summary>
    /// Creates the folder, registers the database from master, switches to it, creates the locale
    /// type and table, runs the setup scripts, then inserts notation and version rows. Progress
    /// rises from 10 to 100.
    /// </summary>
    protected override void DoOperation(int numberToCheck, System.ComponentModel.AsyncOperation asyncOp)
    {
      Exception exception = null;
      SqlConnection connection = null;
      SqlCommand cmd = null;
      SqlCommand cmdTmp = null;

      string sPath = null;
      bool bDBBuilt = true;
      // Closing brackets are doubled for use inside [ ] identifiers, so "a]b" becomes "a]]b".
      string sSqlDBName = m_DBName == null ? null : m_DBName.Replace("]", "]]");

      try
      {
        // **************************************************************
        //                    StartOperation
        // **************************************************************
        WriteLogMessage(string.Format(ResourceLoaderStr.GetString("CreateDBOperationStarted"), m_DBName), "", "", m_OperationName, MessageType.GoodNews);

        // For a database that already exists, only the finish log is written; bDBBuilt stays true,
        // so DBCreated still runs.
        if (!m_ContextObject.IsDBExists)
        {
          string sDBPath = Path.Combine(m_ContextObject.DBCatalog, m_DBName);
          // Rejects names that do not resolve to a direct child of the catalog, such as "..\x" or
          // "a\b". The catch block turns this exception into VDESInvalidDBName.
          if (!IsDirectSubfolder(m_ContextObject.DBCatalog, sDBPath))
            throw new DirectoryNotFoundException(sDBPath);
          sPath = sDBPath;
          if (!Directory.Exists(m_ContextObject.DBCatalog))
            Directory.CreateDirectory(m_ContextObject.DBCatalog);

          // bDBBuilt stays false from here until every insert succeeds, so a stop or an error
          // skips DBCreated.
          bDBBuilt = false;
          Directory.CreateDirectory(sPath);
          // On a stop, the finally block runs with no exception: Complete is called and the
          // failure cleanup is skipped.
          if (IsStopped())
            return;

          m_Dispatcher.ResetTimerOperation(m_CurrentHandler);
          if (IsStopped())
            return;

          // **************************************************************
          //                    CreateDB Structure
          // **************************************************************
          SendProgress(10, asyncOp, ResourceLoaderStr.GetString("OpCreateDBStructure"));

          string sNewMDF = sPath + "\\" + m_DBName + ".mdf"; //to main database.

          connection = m_ContextSQL.SQLConnect("master");

          bool bTryAgain = true;
          while (true)
          {
            try
            {
              cmd = connection.CreateCommand();
              // The file path is a string literal, so its single quotes are doubled.
              cmd.CommandText = "CREATE DATABASE [" + sSqlDBName + "] ON (NAME = [" + sSqlDBName + "], FILENAME = '" + sNewMDF.Replace("'", "''") + "')";
              cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
              // Only the first SqlException is retried; the second is wrapped, reported and
              // thrown.
              if (bTryAgain)
              {
                bTryAgain = false;

                cmdTmp = null;
                try
                {
                  // VDF-9291: It seems that when some error happens (like timeout) DB may remain in listDatabases view
                  // Here we check for that
                  if (!File.Exists(sNewMDF))
                  {
                      cmdTmp = new SqlCommand("SELECT physical_name FROM sys.master_files WHERE database_id = DB_ID(@DBName) AND file_id = 1", connection);
                      cmdTmp.Parameters.AddWithValue("@DBName", m_DBName);
                      string sOldMDF = cmdTmp.ExecuteScalar() as string;
                      cmdTmp.Dispose();
                      cmdTmp = null;
                      // The database is dropped only if its primary file path matches ours,
                      // ignoring case, so a same-named database stored elsewhere is kept.
                      if (sOldMDF != null && string.Equals(sOldMDF.Trim(), sNewMDF, StringComparison.OrdinalIgnoreCase))
                      {
                        cmdTmp = new SqlCommand(String.Format("DROP DATABASE [{0}]", sSqlDBName), connection);
                        cmdTmp.ExecuteNonQuery();
                      }
                  }
                }
                catch (System.Exception)
                {
                }
                finally { if (cmdTmp != null) cmdTmp.Dispose(); }

                // CREATE is retried whether or not the drop happened or succeeded.
                continue;
              }
              VDException exc = new VDException(ex);
              VDException.Report(exc);
              throw exc;
            }
            finally
            {
              if (cmd != null)
              {
                cmd.Dispose();
                cmd = null;
              }
            }

            // Reached only when CREATE succeeded.
            break;
          }

          cmd = connection.CreateCommand();
          cmd.CommandText = "ALTER DATABASE [" + sSqlDBName + "] SET RECURSIVE_TRIGGERS ON ";
          cmd.ExecuteNonQuery();
          cmd.Dispose();
          cmd = null;

          SendProgress(20, asyncOp, ResourceLoaderStr.GetString("OpCreateDBStructure"));

          // The remaining objects must be created in the new database, not in master.
          connection.ChangeDatabase(m_DBName);
          DBScriptor dbScript = new DBScriptor(connection, "create_db.meta");

          // Создание пользовательского типа
          cmdTmp = new SqlCommand("EXEC sp_addtype N'LOCALE_TYPE', N'int', N'not null';", connection);
          cmdTmp.ExecuteNonQuery();
          cmdTmp.Dispose();
          cmdTmp = null;

          SendProgress(30, asyncOp, ResourceLoaderStr.GetString("OpCreateDBStructure"));

          // Создание таблицы для хранения информации о местной конфигурации
          cmdTmp = new SqlCommand(@"CREATE TABLE TLOCALE_INFO
                                            ( LOCALE_ID   LOCALE_TYPE not null,);", connection);
          cmdTmp.ExecuteNonQuery();
          cmdTmp.Dispose();
          cmdTmp = null;

          // Запись информации о местной конфигурации сервера
          cmdTmp = new SqlCommand("INSERT INTO TLOCALE_INFO (LOCALE_ID)" +
                                        "VALUES(@LocaleId)", connection);
          // Stores the culture of the thread running the operation at creation time.
          SqlParameter oLocaleId = new SqlParameter("@LocaleId", System.Threading.Thread.CurrentThread.CurrentCulture.LCID);

          cmdTmp.Parameters.Add(oLocaleId);
          cmdTmp.ExecuteNonQuery();
          cmdTmp.Dispose();
          cmdTmp = null;

          SendProgress(40, asyncOp, ResourceLoaderStr.GetString("OpCreateDBStructure"));

          int iScriptCount = dbScript.Count;
          // Spreads 40 percentage points over the scripts. With 7 scripts frac is 5, and the loop
          // reports 45, 50, 55 and so on, one step per iteration.
          double frac = 40.0 / (iScriptCount + 1);    // N db scripts plus one simple command above
          double percent = frac;

          bool hasNext = dbScript.ExecuteFirst();
          while (hasNext)
          {
            SendProgress((int)(40 + percent), asyncOp, ResourceLoaderStr.GetString("OpCreateDBStructure"));
            percent += frac;
            hasNext = dbScript.ExecuteNext();
          }

          cmdTmp = new SqlCommand("INSERT INTO TNOTATION_CURRENT (NOTATION_TYPE_ID)" +
                                        "VALUES(@NotationId)", connection);
          SqlParameter oNotationId = new SqlParameter("@NotationId", m_CurrentCalcNotation);

          cmdTmp.Parameters.Add(oNotationId);
          cmdTmp.ExecuteNonQuery();
          cmdTmp.Dispose();
          cmdTmp = null;

          // Major, minor and build of the running assembly are stored with the fixed database
          // version value.
          Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
          cmdTmp = new SqlCommand(@"INSERT INTO TVERSION_INFO (MAJOR_NUM, MINOR_NUM, RELEASE_NUM, DBVERSION_NUM)
                        VALUES(@MAJOR_NUM, @MINOR_NUM, @RELEASE_NUM, @DbVersion)", connection);
          cmdTmp.Parameters.AddWithValue("@DbVersion", 118);
          cmdTmp.Parameters.AddWithValue("@MAJOR_NUM", version.Major);
          cmdTmp.Parameters.AddWithValue("@MINOR_NUM", version.Minor);
          cmdTmp.Parameters.AddWithValue("@RELEASE_NUM", version.Build);
          cmdTmp.ExecuteNonQuery();
          cmdTmp.Dispose();
          cmdTmp = null;

          // Set only after every step succeeded, which lets the finally block call DBCreated.
          bDBBuilt = true;
          SendProgress(90, asyncOp, ResourceLoaderStr.GetString("OpCreateDBStructure"));
          m_Dispatcher.ResetTimerOperation(m_CurrentHandler);
          if (IsStopped())
            return;
          SendProgress(100, asyncOp, ResourceLoaderStr.GetString("OpCreateDBEnd"));

          // The connection returns to master before closing.
          connection.ChangeDatabase("master");

          connection.Close();
          connection.Dispose();
          connection = null;
        }

        // Also reached when the database already existed.
        SendProgress(99, asyncOp, ResourceLoaderStr.GetString("OpCreateDBEnd"));
        WriteLogMessage(string.Format(ResourceLoaderStr.GetString("CreateDBOperationFinished"), m_DBName), "", "", m_OperationName, MessageType.GoodNews);
      }
      catch (Exception ex)
      {
        WriteLogMessage(string.Format(ResourceLoaderStr.GetString("CreateDBOperationFinishedWithErrors"), m_DBName), "", "", m_OperationName, MessageType.GoodNews);

        // Дополнительная обработка исключений
        if (ex is DirectoryNotFoundException)
          ex = new VDESInvalidDBName(ex, m_CurrentHandler.CurrentClientHandler.ClientName, string.Empty, ResourceLoaderStr.GetString("OpCreateDBName"), "VDE"); 

        exception = ex;
        VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, string.Empty);
      }
      finally
      {
        // DBCreated runs only on success, and Complete is called before any cleanup.
        if (exception == null && bDBBuilt)
          m_ContextObject.DBCreated();
        Complete(exception, asyncOp);

        // On failure, the half-built database and its folder are removed. sPath is set only after
        // the subfolder check has passed, so a rejected name never deletes anything. The database
        // is dropped only when its .mdf is in that folder, so a same-named database stored
        // elsewhere is kept. A failed DROP is ignored, so the folder delete and connection cleanup
        // below still run.
        if (exception != null)
        {
          if (connection != null && connection.State == ConnectionState.Open && File.Exists(sPath + "\\" + m_DBName + ".mdf"))
          {
            connection.ChangeDatabase("master");
            string sCommand = "DROP DATABASE [" + sSqlDBName + "]";
            SqlCommand sqlCommand = new SqlCommand(sCommand, connection);
            try
            {
              sqlCommand.ExecuteNonQuery();
            }
            catch (Exception)
            {
            }
            finally
            {
              if ( sqlCommand != null )
                sqlCommand.Dispose();
            }
          }

          // удаляем каталог с БД
          if ( sPath != null)
            Directory.Delete(sPath, true);
        }

        // Runs on every path; on success the connection was already closed and set to null above.
        if (connection != null)
        {
          if (connection.State == ConnectionState.Open)
            connection.ChangeDatabase("master");

          connection.Close();
          connection.Dispose();
        }
        if ( cmd != null )
          cmd.Dispose();
        if (cmdTmp != null)
          cmdTmp.Dispose();
        
      }
    } // end protected override void DoOperation

    /// <summary>
    /// Tells whether path's parent is exactly baseDir, comparing full paths case-insensitively with
    /// trailing separators trimmed. For base "D:\Bases", "D:\Bases\Plant1" gives true, while
    /// "D:\Bases\..\Other" and "D:\Bases\a\b" give false. An empty base means the current
    /// directory.
    /// </summary>
    private static bool IsDirectSubfolder(string baseDir, string path)
    {
      char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
      string sBase = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir).TrimEnd(separators);
      string sParent = Path.GetDirectoryName(Path.GetFullPath(path));
      return sParent != null && string.Equals(sParent.TrimEnd(separators), sBase, StringComparison.OrdinalIgnoreCase);
    }

    #endregion overrides
  }
  #endregion CreateDBOperation
}
