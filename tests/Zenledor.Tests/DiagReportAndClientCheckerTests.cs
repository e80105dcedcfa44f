/*
 * Covers reading a DIAG-2 diagnostic report built byte by byte, and the ClientChecker user store
 * together with RemoteInterfacesImplManager, which clients log on through. The report tests open a
 * temp file with Astd2DiagReportFile and check its header, period and machine samples, or check
 * that a truncated file is refused. The checker tests each use a fresh XML store file and cover
 * log-on, local password skipping, name clashes, rights letters and reloading from disk.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Text;
using Xunit;
using Zenledor.Astd2DataFiles;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDESrv;

namespace Zenledor.Tests
{
    public class DiagReportAndClientCheckerTests
    {
        /// <summary>
        /// Writes the layout that Astd2DiagReportFile reads: signature, format and code page, six
        /// uint codes, five length-prefixed names, the start time, period and depth, and a machine
        /// count. One machine record follows, ending with its state bytes and regime bytes.
        /// </summary>
        static byte[] DiagReport(uint period, uint depth, int machineId, sbyte[] states, sbyte[] regimes)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("DIAG-2\x1A\0"));
            w.Write(1u);      // format
            w.Write(1251u);   // code page
            w.Write(1u); w.Write(2u); w.Write(3u); w.Write(4u); w.Write(5u); w.Write(6u);
            foreach (string s in new[] { "Sys", "Co", "Plant", "Div", "Shop" })
            {
                w.Write((byte)s.Length); w.Write(Encoding.ASCII.GetBytes(s));
            }
            // The file holds ticks counted from year 1601, so 1600 years are subtracted here, and
            // the DateTimeFrom check shows the reader adding them back.
            w.Write(new DateTime(2020, 1, 2, 3, 4, 5).AddYears(-1600).Ticks);
            w.Write(period); w.Write(depth);
            w.Write(1u);      // one machine
            w.Write(machineId); w.Write((byte)1); w.Write((byte)0); w.Write(100); w.Write(7);
            foreach (sbyte b in states) w.Write(b);
            foreach (sbyte b in regimes) w.Write(b);
            w.Flush();
            return ms.ToArray();
        }

        [Fact]
        public void DiagReportFile_ReadsWorkshopPeriodAndMachineSamples()
        {
            string path = Path.GetTempFileName();
            // Period 60 and depth 180 give 180 / 60 = 3 samples, matching the three state bytes
            // and three regime bytes.
            File.WriteAllBytes(path, DiagReport(60, 180, 12, new sbyte[] { 1, 2, 2 }, new sbyte[] { 0, 0, 3 }));
            Astd2DiagReportFile file = new Astd2DiagReportFile();
            try
            {
                file.Open(path);
                Assert.Equal(6u, file.SysId.WorkShopCode);
                Assert.Equal("Shop", file.SysId.WorkShopName);
                Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), file.DateTimeFrom);
                Assert.Equal(3u, file.Depth / file.Period);
                IDiagReportMachine m = Assert.Single(file.ReportMachines);
                Assert.Equal(12, m.MachineId);
                Assert.True(m.Alarm);
                Assert.False(m.Warning);
                Assert.Equal(new sbyte[] { 1, 2, 2 }, m.States);
                Assert.Equal(new sbyte[] { 0, 0, 3 }, m.Regimes);
            }
            finally { file.Close(); File.Delete(path); }
        }

        [Fact]
        public void DiagReportFile_TruncatedMachineRecord_IsRejected()
        {
            byte[] data = DiagReport(60, 180, 12, new sbyte[] { 1, 2, 2 }, new sbyte[] { 0, 0, 3 });
            string path = Path.GetTempFileName();
            // Dropping two bytes cuts into the regime bytes, so the machine record is short and
            // Open throws.
            Array.Resize(ref data, data.Length - 2);
            File.WriteAllBytes(path, data);
            try
            {
                Assert.Throws<Astd2DiagRepFileException>(() => new Astd2DiagReportFile().Open(path));
            }
            finally { File.Delete(path); }
        }

        const string AdminPassword = "<local-admin-password>";
        static readonly Guid Operators = new Guid("6F1A2C3E-0B5D-4E27-9C41-2A7B8D9E0F13");
        static readonly Guid Observers = new Guid("6F1A2C3E-0B5D-4E27-9C41-2A7B8D9E0F14");

        /// <summary>Runs the test on a new store file, deleted afterwards.</summary>
        static void WithStore(Action<string> test)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            try { test(path); }
            finally { File.Delete(path); }
        }

        /// <summary>ConnectToServer as the client reaches it, from a local connection.</summary>
        static List<string> Connect(RemoteInterfacesImplManager manager, string name, string password)
        {
            // ConnectToServer is reached with a ClientID in the logical call context; freeing the
            // slot in finally keeps it out of later calls on this thread.
            CallContext.SetData("ClientID", new ClientIDProperty(Guid.NewGuid(), false, true, false));
            // The result is the rights letters and group name, or null when the log-on is refused.
            try { return manager.ConnectToServer(name, password, 6, CultureInfo.InvariantCulture); }
            finally { CallContext.FreeNamedDataSlot("ClientID"); }
        }

        [Fact]
        public void Server_AdminLogsOnAndAdministersAUserWhoThenLogsOnWithItsRights()
        {
            WithStore(path =>
            {
                // The checker is installed process-wide and reset to null at the end, so other
                // tests do not pick it up.
                ClientCheckerProvider.SetInstance(new ClientChecker(path));
                // Published as VDESrv.exe.config publishes it; the server's own code (the scheduler) creates it with new.
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(RemoteInterfacesImplManager), MainServerType.ServerURI, WellKnownObjectMode.Singleton);
                RemoteInterfacesImplManager manager = new RemoteInterfacesImplManager();
                // The built-in Admin has every rights letter and belongs to Administrators.
                Assert.Equal(new[] { "AMESRW", "Administrators" }, Connect(manager, "Admin", AdminPassword));

                UserInfoDO ivan = manager.AddUser("Ivan", "first", Observers, false);
                Assert.Equal(new[] { "SR", "Observers" }, Connect(manager, "Ivan", "first"));
                Assert.Contains(manager.GetUsersList(), u => u.Name == "Ivan" && u.GroupID == Observers);
                Assert.Single(manager.GetGroupsList(), g => g.GroupRights.Contains("A"));

                manager.ChangeUser(ivan, "second", false);
                // After ChangeUser the old password is refused and the new one is accepted.
                Assert.Null(Connect(manager, "Ivan", "first"));
                Assert.NotNull(Connect(manager, "Ivan", "second"));

                manager.DeleteUser(ivan);
                // A deleted user is refused even with its current password.
                Assert.Null(Connect(manager, "Ivan", "second"));
            });
            ClientCheckerProvider.SetInstance(null);
        }

        [Fact]
        public void CheckUser_RefusesAWrongPassword_AndSkipsItOnlyForALocalUserWhosePolicySaysSo()
        {
            WithStore(path =>
            {
                ClientChecker checker = new ClientChecker(path);
                checker.AddUser("Local", "pw", Operators, true);
                checker.AddUser("Strict", "pw", Operators, false);

                // The third argument marks a local caller. Local, added with skipping allowed,
                // gets in with an empty password only when it is true; Strict never does, and
                // wrong or unknown credentials fail either way.
                Assert.Null(checker.CheckUser("Admin", "wrong", true));
                Assert.Null(checker.CheckUser("Nobody", "", true));
                Assert.NotNull(checker.CheckUser("Local", "", true));
                Assert.Null(checker.CheckUser("Local", "", false));
                Assert.Null(checker.CheckUser("Strict", "", true));
                // The array form takes a name and password each passed through
                // CryptoData.EncryptData, and plain text is refused.
                Assert.Equal("Strict", checker.CheckUser(new[] { CryptoData.EncryptData("Strict"), CryptoData.EncryptData("pw") }, false).ClientName);
                Assert.Null(checker.CheckUser(new[] { "not encrypted", "x" }, false));
            });
        }

        [Fact]
        public void ATakenName_IsRefusedByAddUserAndByChangeAdmin()
        {
            WithStore(path =>
            {
                ClientChecker checker = new ClientChecker(path);
                Assert.NotNull(checker.AddUser("Ivan", "pw", Operators, false));
                // Names are compared without regard to case, so ivan clashes with Ivan and AddUser
                // returns null.
                Assert.Null(checker.AddUser("ivan", "other", Observers, false));

                UserInfoDO admin = checker.GetUsersList().Find(u => u.Name == "Admin");
                admin.Name = "Ivan";
                // The refused rename leaves the admin log-in unchanged, as the next check shows.
                Assert.Throws<VDESLoginIsInUse>(() => checker.ChangeAdmin(admin, "new", false));
                Assert.NotNull(checker.CheckUser("Admin", AdminPassword, false));
            });
        }

        [Fact]
        public void CheckUserRights_RefusesAMissingLetterAndHandlersIssuedElsewhere_TheSchedulerHasWhatItsOperationsCheck()
        {
            WithStore(path =>
            {
                ClientChecker checker = new ClientChecker(path);
                checker.AddUser("Viewer", "pw", Observers, false);
                ClientHandler viewer = checker.CheckUser("Viewer", "pw", false);
                Assert.True(checker.CheckUserRights(viewer, ReqRights.S));
                Assert.False(checker.CheckUserRights(viewer, ReqRights.W));
                // A ClientHandler not issued by this checker is refused even when no right is
                // asked for.
                Assert.False(checker.CheckUserRights(new ClientHandler(), null));

                ClientHandler scheduler = checker.SetInternalConnect();
                foreach (ReqRights right in new[] { ReqRights.S, ReqRights.R, ReqRights.W })
                    Assert.True(checker.CheckUserRights(scheduler, right));
                Assert.False(checker.CheckUserRights(scheduler, ReqRights.A));
            });
        }

        [Fact]
        public void TheStoreSurvivesARestart_WithoutPlainPasswords()
        {
            WithStore(path =>
            {
                ClientChecker before = new ClientChecker(path);
                before.AddUser("Ivan", "secret-1", Operators, true);
                UserInfoDO admin = before.GetUsersList().Find(u => u.Name == "Admin");
                admin.Name = "Chief";
                before.ChangeAdmin(admin, "secret-2", false);

                // A second checker on the same path sees what the first one saved: the user, its
                // local-skip setting, and the admin's new name and password.
                ClientChecker after = new ClientChecker(path);
                Assert.NotNull(after.CheckUser("Ivan", "secret-1", false));
                Assert.NotNull(after.CheckUser("Ivan", "", true));
                Assert.Null(after.CheckUser("Admin", AdminPassword, false));
                Assert.Equal("Administrators", after.GetGroupName("Chief"));
                Assert.NotNull(after.CheckUser("Chief", "secret-2", false));
                // Neither password's text appears in the stored file.
                Assert.DoesNotContain("secret", File.ReadAllText(path));
            });
        }
    }
}
