/*
 * Manages the application's single database server connection and the database open on it, and
 * keeps a five-slot, most-recent-first history of server and database pairs in the current user's
 * registry. The constructor loads that history and seeds the "previous" server and database from
 * its newest slot. InitializeServerConnection tries an automatic local login and otherwise falls
 * back to the connection dialog, which repeats until the user connects or cancels. TryOpenDatabase
 * and TryCreateDatabase build the database tree node and push the pair to the front of the
 * history. The close methods move the current names into the "previous" fields so a later
 * TryOpenPrevDatabase can reopen the same database.
 */
namespace Zenledor.VDE
{
	using System;
	using System.Windows.Forms;
	using System.Collections.Generic;
	using Microsoft.Win32;
	using System.Text.RegularExpressions;
	using Zenledor.DomainObjects;
	using Zenledor.VDEAppControllers;
	using Zenledor.VDEHModel;
	using Zenledor.VDECommonGUI;
	using Zenledor.VDEFacade;


	internal sealed class DBController
	{
		#region Private constants and methods

		/// <summary>
		/// Slot 0 is the most recent pair; a slot whose Key is null or empty is unused. Each server
		/// appears in at most one slot, because AddHistoryRecord matches on the server name alone.
		/// </summary>
		KeyValuePair<string, string>[] m_ServerDatabaseHistory = new KeyValuePair<string, string>[5];

		#endregion	// Private constants and methods

		#region Other fields

		public string strPrevDatabaseName;
		public string strPrevDatabaseServer;
		public string strCurDatabaseName;
		public string strCurDatabaseServer;
		public string strCurDatabaseUser;
		public readonly VDEConnectionController ConnectionController;
		public DatabaseNode nodeCurDatabase;

		#endregion	// Other fields

		// Constructor
		public DBController() {
			try
			{
				RegistryKey rkClientLogon = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Zenledor\VD-Expert\ClientLogon");
				if (rkClientLogon != null)
				{
					string[] ContainerNames = rkClientLogon.GetValueNames();
					foreach (string s in ContainerNames)
					{
						string n = "#";
						// Value names that do not start with "Container" leave n as "#", which
						// fails the digit check below; for example "Container3" gives n = "3" and
						// fills slot 2.
						if (s.StartsWith("Container")) n = s.Substring("Container".Length, s.Length - "Container".Length);
						int nContainerIndex;
						// The regex rejects signs and spaces that TryParse would accept, and the
						// range check keeps the index within the five slots.
						if (Regex.IsMatch(n, @"^\d+$") && int.TryParse(n, out nContainerIndex) &&
							(nContainerIndex > 0) && (nContainerIndex <= m_ServerDatabaseHistory.Length)) 
						{
							string[] ServerDB = ((string)rkClientLogon.GetValue(s)).Split('\\');
							// Only values of the form "server\database" with exactly one backslash
							// are kept, so empty values written for unused slots are skipped.
							if (ServerDB.Length == 2) m_ServerDatabaseHistory[nContainerIndex - 1] = new KeyValuePair<string, string>(ServerDB[0], ServerDB[1]);
						}
					}
					rkClientLogon.Close();
				}
			}
			catch { }

			// Any exception while reading abandons the remaining values silently, so slot 0 may
			// still be empty here.
			if (!String.IsNullOrEmpty(m_ServerDatabaseHistory[0].Key)) {
				strPrevDatabaseServer = m_ServerDatabaseHistory[0].Key;
				strPrevDatabaseName = m_ServerDatabaseHistory[0].Value;
			}
			ConnectionController = new VDEConnectionController("VDE.exe.config", MainForm.TheForm);
		}

		private void AddHistoryRecord(string serverName, string dbName) {
			int shiftLen;
			// Finds the slot already holding this server; if there is none, the last slot is the
			// one overwritten. With history A,B,C,D,E, adding C gives C,A,B,D,E, while adding F
			// gives F,A,B,C,D.
			for (shiftLen = 0; shiftLen < m_ServerDatabaseHistory.Length; ++shiftLen) {
				if (m_ServerDatabaseHistory[shiftLen].Key == serverName) break;
			}
			if (shiftLen == m_ServerDatabaseHistory.Length) shiftLen = m_ServerDatabaseHistory.Length - 1;
			for (int i = shiftLen; i > 0; --i) {
				m_ServerDatabaseHistory[i] = m_ServerDatabaseHistory[i - 1];
			}
			m_ServerDatabaseHistory[0] = new KeyValuePair<string, string>(serverName, dbName);
            try
            {
                RegistryKey rkClientLogon = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Zenledor\VD-Expert\ClientLogon", RegistryKeyPermissionCheck.ReadWriteSubTree) ?? Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Zenledor\VD-Expert\ClientLogon", RegistryKeyPermissionCheck.ReadWriteSubTree);
                for (int i = 0; i < m_ServerDatabaseHistory.Length; ++i) {
                    string confValueName = "Container" + (i + 1);
                    // Every slot is rewritten, and empty slots are stored as empty strings, which
                    // the constructor's split skips.
                    if (String.IsNullOrEmpty(m_ServerDatabaseHistory[i].Key)) rkClientLogon.SetValue(confValueName, "");
                    else rkClientLogon.SetValue(confValueName, m_ServerDatabaseHistory[i].Key + @"\" + m_ServerDatabaseHistory[i].Value);
                }
				rkClientLogon.Close();
            }
            catch { }
		}

		private void InitDBNode() {
			VDEStructureConfigController sc = new VDEStructureConfigController(ConnectionController,
				ClientMode.VDE, CurrentStructure.VDETree);
			nodeCurDatabase = sc.GetDatabase();
		}

		/// <summary>
		/// Rewrites the caller's variable to "localhost" for a local server, and callers rely on
		/// this. IsConnectedToLocalServer compares against that exact string.
		/// </summary>
		public static bool IsLocalServer(ref string serverName) {
			if (!Zenledor.VDEFacade.ConnectionController.IsLocalServer(serverName)) return false;
			serverName = "localhost";
			return true;
		}

		public List<string> InitializeServerConnection() {

			string serverName = strPrevDatabaseServer;

			if (IsLocalServer(ref serverName)) {
				try {
					// A failed or throwing automatic login on a local server is not reported;
					// control falls through to the interactive dialog.
					List<string> UserInfo = ConnectionController.Connect(serverName, "Admin", "<local-admin-password>");
					if (UserInfo != null) {
						strCurDatabaseServer = serverName;
						strCurDatabaseUser = "Admin";
						return UserInfo;
					}
				}
				catch (Exception) {
					// Ignore
				}
			}

			return ChangeServerConnectionDlg("");
		}

		public List<string> ChangeServerConnectionDlg(string prevUserName)
		{

			// Запрос параметров сервера (можно выбирать из списка)
			List<string> recentServers = new List<string>();
			for (int i = 0; i < m_ServerDatabaseHistory.Length; ++i) {
				if (!String.IsNullOrEmpty(m_ServerDatabaseHistory[i].Key)) recentServers.Add(m_ServerDatabaseHistory[i].Key);
			}
			DBConnectionForm dlg = new DBConnectionForm(recentServers);
			// Prefills the dialog with the current server, or with the one remembered from history
			// when there is no current server.
			dlg.Server =
				(String.IsNullOrEmpty(strCurDatabaseServer)) ? strPrevDatabaseServer : strCurDatabaseServer;
			if (!String.IsNullOrEmpty(prevUserName)) dlg.User = prevUserName;
			DialogResult result = dlg.ShowDialog();
			if (result != DialogResult.OK) {
				string userRights = MainForm.TheForm.UserRights;
				string userGroupName = MainForm.TheForm.UserGroupName;
				bool isConnected = ConnectionController.IsConnected;
				// On cancel, the existing session's rights and group are returned only while it is
				// still connected; otherwise null signals that there is no connection.
				if (!isConnected || userRights == null || userGroupName == null) return null;
				else return new List<string>() { userRights, userGroupName };
			}
			try
			{
				MainForm.UseWaitCursorForLongOperation();
				// Disposes the old connection before the new attempt, so a failed attempt leaves
				// nothing connected.
				ConnectionController.Dispose();
				string serverName = dlg.Server;
				string userName = dlg.User; string password = dlg.Password;
				// Both fields empty on a local server selects the built-in Admin login.
				if (IsLocalServer(ref serverName) && userName == "" && password == "")
				{
					userName = "Admin"; password = "<local-admin-password>";
				}
				List<string> UserInfo = ConnectionController.Connect(serverName, userName, password);
				if (UserInfo != null)
				{
					strCurDatabaseUser = userName; strCurDatabaseServer = serverName;
					return UserInfo;
				}
			}
			catch (VDException e)
			{
				MainForm.TreatVDException(e);
				// The error is shown and the dialog reopens with the same user name, so this
				// recursion ends only on success or cancel.
				return ChangeServerConnectionDlg(dlg.User);
			}
			// A null result from Connect means the login was rejected; the current server and user
			// are cleared before the dialog reopens.
			strCurDatabaseUser = ""; strCurDatabaseServer = "";
			VdeMessageBox.Show(Form.ActiveForm,
				ResourceLoaderStr.GetString("ConnectToDB_Operation"),
				ResourceLoaderStr.GetString("ConnectToDB_Failed_Msg"),
				ResourceLoaderStr.GetString("ConnectToDB_UnknownUser_Cause"),
				ResourceLoaderStr.GetString("ConnectToDB_UnknownUser_Recom"),
				MessageBoxIcon.Exclamation, "");

			return ChangeServerConnectionDlg(dlg.User);
		}

		public void CloseConnection() {
			nodeCurDatabase = null;
			if (!String.IsNullOrEmpty(strCurDatabaseName)) strPrevDatabaseName = strCurDatabaseName;
			// The server is always carried into the previous field, but the database name only
			// when one was open.
			strPrevDatabaseServer = strCurDatabaseServer; strCurDatabaseName = "";
			strCurDatabaseServer = ""; strCurDatabaseUser = "";
			ConnectionController.Dispose();
		}

		public void CloseCurDatabase() {
			nodeCurDatabase = null;
			try {
				if (String.IsNullOrEmpty(strCurDatabaseName)) return;
				if (ConnectionController.IsConnected) ConnectionController.CloseDB();
			}
			catch (VDELostConnectionException ex) {
				MainForm.TreatVDException(ex);
			}
			catch (VDENoConnectionException ex) {
				MainForm.TreatVDException(ex);
			}
			finally {
				// Runs even after a lost-connection error, so the name always moves to the
				// previous field and the current name is cleared.
				if (!String.IsNullOrEmpty(strCurDatabaseName)) strPrevDatabaseName = strCurDatabaseName;
				strCurDatabaseName = "";
			}
		}

		public bool TryOpenPrevDatabase() {
			try {
				// IsConnected may itself throw, and that case is treated as not connected.
				if (!ConnectionController.IsConnected) return false;
			}
			catch {
				return false;
			}
			if (String.IsNullOrEmpty(strPrevDatabaseName)) return false;
			if (!TryOpenDatabase(strPrevDatabaseName)) return false;
			strCurDatabaseName = strPrevDatabaseName;
			return true;
		}

		public bool TryOpenDatabase(string dbName) {
			bool bDatabaseFound = false;
			string[] DBList;
			try {
				DBList = ConnectionController.DBList();
				// Names are compared case-insensitively against the server's list, but the
				// caller's spelling is what gets opened and stored.
				for (int i = 0; (i < DBList.Length) && !bDatabaseFound; ++i) bDatabaseFound = (DBList[i].ToUpper() == dbName.ToUpper());
				if (!bDatabaseFound) return false;
			}
			catch (VDException e) {
				MainForm.TreatVDException(e);
				return false;
			}
			if (Program.WorkLevel == 0) {
				// At work level 0, only a database named exactly "DemoDB" on a local server may be
				// opened; this call also normalises the current server field to "localhost".
				if (!IsLocalServer(ref strCurDatabaseServer) || (dbName != "DemoDB")) {
					MessageBox.Show(Form.ActiveForm, ResourceLoaderStr.GetString("OpenOnlyDemoDBWarning"),
									ResourceLoaderStr.GetString("DBOpenText"), MessageBoxButtons.OK,
									MessageBoxIcon.Exclamation);
					return false;
				}
			}
			try {
				ConnectionController.OpenDB(dbName);
			}
			catch (VDESDBNewest) {
				MessageBox.Show(Form.ActiveForm, string.Format(ResourceLoaderStr.GetString("DBNewestText"), dbName, strCurDatabaseServer),
								ResourceLoaderStr.GetString("DBOpenText"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
			catch (VDESUnsupportedDBVersion) {
				// An unsupported version is passed on to the caller and not shown here.
				throw;
			}
			catch (VDESDBOutOfDate) {
				DialogResult userChoice = MessageBox.Show(Form.ActiveForm, ResourceLoaderStr.GetString("DBOutOfDateText"),
								ResourceLoaderStr.GetString("DBOpenText"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
				switch (userChoice) {
					case DialogResult.OK:
						// An exception from UpdateDB is not caught by the neighbouring handlers
						// and reaches the caller; only the reopen after the update is guarded.
						ConnectionController.UpdateDB(dbName);
						try {
							ConnectionController.OpenDB(dbName);
						}
						catch (VDException e) {
							MainForm.TreatVDException(e);
							return false;
						}
						break;
					case DialogResult.Cancel:
						return false;
				}
			}
			catch (VDException e) {
				MainForm.TreatVDException(e);
				return false;
			}
			InitDBNode();
			strCurDatabaseName = dbName;
			// The history stores the server name reported by the connection rather than the name
			// the user typed.
			AddHistoryRecord(ConnectionController.ConnectedServerName, dbName);
			return true;
		}

		public bool TryCreateDatabase(string dbName, CalcNotations dbCalcNotation) {
			try {
				ConnectionController.CreateDB(dbName, dbCalcNotation);
			}
			catch (VDException e) {
				MainForm.TreatVDException(e);
				return false;
			}
			InitDBNode();
			strCurDatabaseName = dbName;
			AddHistoryRecord(ConnectionController.ConnectedServerName, dbName);
			return true;
		}

		public bool IsConnectedToLocalServer() {
			if (ConnectionController == null) return false;
			// A match is possible only because local servers are stored under the normalised name
			// "localhost".
			return (strCurDatabaseServer == "localhost");
		}

	} // end of class DBController

} // end of namespace VDE
