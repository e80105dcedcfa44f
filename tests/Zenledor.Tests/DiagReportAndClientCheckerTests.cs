using System;
using System.IO;
using System.Text;
using Xunit;
using Zenledor.Astd2DataFiles;
using Zenledor.VDESrv;

namespace Zenledor.Tests
{
    public class DiagReportAndClientCheckerTests
    {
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
            Array.Resize(ref data, data.Length - 2);
            File.WriteAllBytes(path, data);
            try
            {
                Assert.Throws<Astd2DiagRepFileException>(() => new Astd2DiagReportFile().Open(path));
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void ClientChecker_RefusesEveryUserAndGrantsNoRightsToForeignHandlers()
        {
            ClientChecker checker = new ClientChecker();
            Assert.Null(checker.CheckUser("Admin", "", true));
            Assert.Null(checker.CheckUser(new[] { "a", "b" }, true));
            Assert.False(checker.CheckUserRights(new ClientHandler(), null));
            ClientHandler internalHandler = checker.SetInternalConnect();
            Assert.True(checker.CheckUserRights(internalHandler, null));
            Assert.False(checker.CheckUserRights(internalHandler, ReqRights.A));
        }
    }
}
