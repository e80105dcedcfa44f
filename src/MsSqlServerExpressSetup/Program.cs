/*
 * Installs a SQL Server Express instance named VDE_SQL_SERVER and then configures it. The user
 * picks an installer file, which is started silently with the LocalSystem account as the service
 * account and SQL authentication turned on. Main waits for the installer to exit before
 * connecting, because the follow-up T-SQL script needs the new instance to exist. Any exception
 * from any step ends the run and is shown in a message box in place of the success message.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;

namespace MsSqlServerExpressSetup
{
	internal static class Program
	{
		[STAThread]
		private static void Main(string[] args)
		{
			try
			{
				// Получение имени для "LocalSystem"
				SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
				// Translating the well-known SID gives the account name as this system spells it,
				// and that name is passed in quotes to /SQLSVCACCOUNT.
				NTAccount ntAccount = (NTAccount)sid.Translate(typeof(NTAccount));
				string accountName = ntAccount.Value;

				// Задание пути к установщику MS SQL Server
				string mssqlExpressInstallerPath = null;
				using (OpenFileDialog dialog = new OpenFileDialog())
				{
					dialog.Title = "Select the Microsoft SQL Server Express software installation file (2012-2019)";
					dialog.InitialDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
					dialog.ShowReadOnly = false;
					dialog.CheckFileExists = true;
					dialog.CheckPathExists = true;
					dialog.DereferenceLinks = false;
					dialog.Multiselect = false;
					// Cancelling the dialog returns from Main with no message, so nothing is
					// installed.
					if (dialog.ShowDialog() != DialogResult.OK)
						return;
					mssqlExpressInstallerPath = dialog.FileName;
				}

				// Запуск установщика MS SQL Server
				ProcessStartInfo mssqlExpressInstallerProcessInfo = new ProcessStartInfo();
				mssqlExpressInstallerProcessInfo.FileName = mssqlExpressInstallerPath;
				mssqlExpressInstallerProcessInfo.Arguments = string.Format(
					"/QS " +											// quietsimple - silent installation
					"/ACTION=Install " +								// install
					"/INSTANCENAME=VDE_SQL_SERVER " +					// instance name
					"/FEATURES=SQL " +									// instance options
					"/IACCEPTSQLSERVERLICENSETERMS " +					// confirm license terms
					"/ADDCURRENTUSERASSQLADMIN " +						// grant SQL administrator privileges to the current user
					"/SQLSVCACCOUNT=\"{0}\" " +							// database service process
					"/SECURITYMODE=SQL " +								// SQL-authentication mode
					"/SAPWD=PASSWORD_PLACEHOLDER",						// default database password for SQL-authentication

					accountName);
				mssqlExpressInstallerProcessInfo.UseShellExecute = false;
				using (Process mssqlExpressInstallerProcess = Process.Start(mssqlExpressInstallerProcessInfo))
				{
					// Blocking here keeps the script from trying to connect to an instance that is
					// still being installed.
					mssqlExpressInstallerProcess.WaitForExit();
				}

				// Создаем учетную запись для подключения к серверу ВД-Эксперт, устанавливаем необходимые права
				ExecuteMsSqlServerScript();

				MessageBox.Show("Installation has completed");
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Connects with Windows authentication, which relies on /ADDCURRENTUSERASSQLADMIN, and
		/// runs the whole script as one batch. The IF NOT EXISTS checks let a rerun skip creating
		/// Admin, but the role grant and the sa password change run every time. In the memory step,
		/// 8,388,608 KB of RAM becomes 8192 MB, and subtracting 768 gives 7424 MB. Below 1024 MB
		/// the value is first raised to 1024, which leaves 256.
		/// </summary>
		private static void ExecuteMsSqlServerScript()
		{
			// Скрипт создания учетной записи для подключения к серверу ВД-Эксперт и установки прав
			string msSqlServerSetupScript = @"-- Создание учетных записей, необходимых для корректной работы сервера ВД-Эксперт
IF NOT EXISTS(SELECT * FROM master.sys.syslogins WHERE loginname = N'Admin')
    CREATE LOGIN Admin WITH PASSWORD = 'PASSWORD_PLACEHOLDER'
IF NOT EXISTS(SELECT * FROM master.sys.sysusers WHERE name = N'Admin')
    CREATE USER Admin FOR LOGIN Admin
EXEC sp_addsrvrolemember N'Admin', N'sysadmin'
ALTER LOGIN sa WITH PASSWORD = 'PASSWORD_PLACEHOLDER'

-- Первоначальная установка максимального объема памяти для процесса SQL Server-а
DECLARE @Max_Server_Memory BIGINT
SET @Max_Server_Memory = (SELECT physical_memory_kb FROM sys.dm_os_sys_info) / 0x400
IF @Max_Server_Memory < 1024
	SET @Max_Server_Memory = 1024
SET @Max_Server_Memory = @Max_Server_Memory - 768
EXEC sp_configure 'show advanced options', 1
RECONFIGURE WITH OVERRIDE
EXEC sp_configure 'max server memory', @Max_Server_Memory
EXEC sp_configure 'show advanced options', 0
RECONFIGURE WITH OVERRIDE";

			// The 60-second connect timeout gives the newly started service time to accept
			// connections.
			using (SqlConnection sqlConnection = new SqlConnection("Data Source=localhost\\VDE_SQL_SERVER;Initial Catalog=master;Persist Security Info=False;Integrated Security=SSPI;Connect Timeout=60"))
			{
				sqlConnection.Open();
				using (SqlCommand sqlCommand = new SqlCommand(msSqlServerSetupScript, sqlConnection))
				{
					// Any SQL error in the batch throws here and is caught in Main.
					sqlCommand.ExecuteNonQuery();
				}
			}
		}
	}
}
