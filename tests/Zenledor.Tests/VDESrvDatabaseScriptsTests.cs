using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.VDESrv;

namespace Zenledor.Tests
{
	/// <summary>
	/// VDESrv: the SqlScripts that create a database (create_db.meta, as CreateDBOperation runs it
	/// through DBScriptor) against what the server's own statements read and write. No SQL Server runs
	/// here, so the scripts are read as text.
	/// </summary>
	public class VDESrvDatabaseScriptsTests
	{
		static readonly string Here = Path.GetDirectoryName(typeof(VDESrvDatabaseScriptsTests).Assembly.Location);
		static readonly string Scripts = Path.Combine(Here, "SqlScripts");
		const string Table = @"(?:\[?dbo\]?\.)?\[?(T[A-Z][A-Z0-9_]{3,})\b\]?";

		static string Script(string name) { return File.ReadAllText(Path.Combine(Scripts, name)); }

		static string WithoutComments(string sql) { return Regex.Replace(sql, @"--[^\n]*", "").Trim(); }

		/// <summary>
		/// Runs DBScriptor in an application domain based in the tests' folder, as VDESrv.exe's is based
		/// in its own: DBScriptor reads SqlScripts beside the program, and the runner's domain is based
		/// in the runner's folder.
		/// </summary>
		public class ScriptorInProgramFolder : MarshalByRefObject
		{
			public string[] ReadAndSendFirst(string list, out int count, out string firstError)
			{
				DBScriptor scriptor = new DBScriptor(new SqlConnection(), list);
				count = scriptor.Count;
				firstError = null;
				try { scriptor.ExecuteFirst(); }
				catch (Exception e) { firstError = e.GetType().Name; }
				return ((List<string>)typeof(DBScriptor).GetField("m_ScriptsNames", BindingFlags.NonPublic | BindingFlags.Instance)
					.GetValue(scriptor)).ToArray();
			}
		}

		[Fact]
		public void CreateDbListsOneBatchAFileAndDBScriptorSendsTheFirst()
		{
			AppDomain program = AppDomain.CreateDomain("VDESrv", null, new AppDomainSetup { ApplicationBase = Here });
			string[] names;
			int count;
			string firstError;
			try
			{
				ScriptorInProgramFolder scriptor = (ScriptorInProgramFolder)program.CreateInstanceAndUnwrap(
					typeof(ScriptorInProgramFolder).Assembly.FullName, typeof(ScriptorInProgramFolder).FullName);
				names = scriptor.ReadAndSendFirst("create_db.meta", out count, out firstError);
			}
			finally { AppDomain.Unload(program); }

			Assert.True(count > 1);
			Assert.Equal(count, names.Length);
			// The first script is read and handed to SqlClient, which needs the open connection of the
			// new database to send it.
			Assert.Equal("InvalidOperationException", firstError);
			foreach (string name in names)
			{
				string sql = WithoutComments(Script(name));
				Assert.DoesNotMatch(new Regex(@"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase), sql);
				// CREATE PROCEDURE and CREATE TRIGGER must open their batch and be alone in it.
				if (Regex.IsMatch(sql, @"\bCREATE\s+(PROCEDURE|TRIGGER)\b"))
				{
					Assert.Matches(@"^CREATE\s+(PROCEDURE|TRIGGER)\b", sql);
					Assert.Single(Regex.Matches(sql, @"\bCREATE\s+(PROCEDURE|TRIGGER|TABLE|TYPE)\b"));
				}
			}
			Assert.Contains("DB_NAME()", Script("alter_database_auto_close_off.sql"));
		}

		[Fact]
		public void ScriptsCreateEveryTableColumnAndProcedureTheServerNames()
		{
			Dictionary<string, HashSet<string>> created = new Dictionary<string, HashSet<string>>();
			foreach (Match m in Regex.Matches(Script("create_tables.sql"), @"CREATE TABLE (\w+)\s*\((.*?)\n\)", RegexOptions.Singleline))
				created[m.Groups[1].Value] = new HashSet<string>(m.Groups[2].Value.Trim().Split('\n')
					.Select(l => l.Trim().Split(' ')[0]).Where(c => c != "CONSTRAINT"), StringComparer.OrdinalIgnoreCase);
			created["TLOCALE_INFO"] = new HashSet<string> { "LOCALE_ID" };      // CreateDBOperation's own
			string procedures = string.Join("", Directory.GetFiles(Scripts, "usp_*.sql").Select(File.ReadAllText));

			List<string> missing = new List<string>();
			Action<string, string> column = (t, c) => { if (created.ContainsKey(t) && !created[t].Contains(c)) missing.Add(t + "." + c); };
			string src = Path.Combine(Here, "..", "..", "..", "..", "..", "src", "Zenledor.VDESrv");
			foreach (string file in Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories))
			{
				string text = File.ReadAllText(file);
				foreach (Match m in Regex.Matches(text, @"\b(?:FROM|JOIN|INTO|UPDATE|DELETE)\s+" + Table))
					if (!created.ContainsKey(m.Groups[1].Value))
						missing.Add(m.Groups[1].Value);
				foreach (Match m in Regex.Matches(text, @"\bINSERT\s+(?:INTO\s+)?" + Table + @"\s*\(([^)]*)\)"))
					foreach (string c in m.Groups[2].Value.Split(','))
						column(m.Groups[1].Value, Regex.Match(c, @"(\w+)\W*$").Groups[1].Value);
				foreach (Match m in Regex.Matches(text, @"\bUPDATE\s+" + Table + @"\s+SET\s+([^""]*?)(?=\bWHERE\b|\bFROM\b|\bIF\b|""|;|$)", RegexOptions.Singleline))
					foreach (Match c in Regex.Matches(m.Groups[2].Value, @"(?:^|,)\s*\[?(\w+)\]?\s*="))
						column(m.Groups[1].Value, c.Groups[1].Value);
				foreach (Match m in Regex.Matches(text, @"\b(T[A-Z][A-Z0-9_]{3,})\.\[?(\w+)"))
					column(m.Groups[1].Value, m.Groups[2].Value);
				foreach (Match m in Regex.Matches(text, @"\bEXEC(?:UTE)?\s+(USP_\w+)"))
					if (!Regex.IsMatch(procedures, @"CREATE PROCEDURE " + m.Groups[1].Value + @"\s"))
						missing.Add(m.Groups[1].Value);
			}
			Assert.Empty(missing.Distinct());
			Assert.True(created.Count > 100);
		}

		[Fact]
		public void ReferenceRowsAreTheEnumMembersAndEveryUnitGroupHasUnitsInBothNotations()
		{
			Dictionary<string, List<int[]>> rows = new Dictionary<string, List<int[]>>();
			foreach (Match m in Regex.Matches(Script("fill_reference_tables.sql"), @"INSERT INTO (\w+) \([^)]*\) VALUES \((-?\d+)(?:, (-?\d+))?"))
			{
				if (!rows.ContainsKey(m.Groups[1].Value))
					rows[m.Groups[1].Value] = new List<int[]>();
				rows[m.Groups[1].Value].Add(new[] { int.Parse(m.Groups[2].Value), m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0 });
			}
			Func<string, IEnumerable<int>> ids = t => rows[t].Select(r => r[0]).OrderBy(i => i);
			var enums = new Dictionary<string, Type>
			{
				{ "TNOTATION_TYPES", typeof(CalcNotations) }, { "TUNIT_GROUP_TYPES", typeof(UnitGroups) },
				{ "TUNIT_TYPES", typeof(UnitTypes) }, { "TDIRECTION_TYPES", typeof(DirectionTypes) },
				{ "TAVERAGE_TYPES", typeof(AverageTypes) }, { "TAVERAGE_SYNC_TYPES", typeof(SyncTypes) },
				{ "TWINDOW_TYPES", typeof(WindowTypes) }, { "TMACHINE_STATE_TYPES", typeof(MachineStateTypes) },
				{ "TMACHINE_REGIME_TYPES", typeof(MachineRegimeTypes) }, { "TTRANSDUCER_TYPES", typeof(TransducerTypes) },
				{ "TDEVICE_GROUPS", typeof(DeviceGroups) }, { "TDEVICE_TYPES", typeof(DataSourceTypes) },
			};
			foreach (var e in enums)
				Assert.Equal(Enum.GetValues(e.Value).Cast<int>().Distinct().OrderBy(i => i), ids(e.Key));
			// Each device type is portable or online, except the undefined one.
			Assert.Equal(ids("TDEVICE_TYPES").Where(i => i >= 0), ids("TPORTABLEDEVICE_TYPES").Concat(ids("TONLINEDEVICE_TYPES")).OrderBy(i => i));

			// The client takes the first unit of a group in the current notation (UnitsTables.GetUnits).
			foreach (int group in ids("TUNIT_GROUP_TYPES").Where(i => i >= 0))
				foreach (CalcNotations notation in new[] { CalcNotations.Metric, CalcNotations.English })
					Assert.Contains(rows["TUNIT_TYPE_GROUP_LINKS"], link => link[1] == group &&
						rows["TUNIT_TYPE_NOTATION_LINKS"].Any(n => n[0] == link[0] && n[1] == (int)notation));
		}

		[Fact]
		public void DeletingAnOrganizationReachesEveryRowTheServerLeavesToTheDatabase()
		{
			// Edges parent -> child: the cascading foreign keys and the DELETEs of the delete triggers.
			List<string[]> edges = new List<string[]>();
			foreach (Match m in Regex.Matches(Script("create_foreign_keys.sql"), @"ALTER TABLE (\w+) .*?REFERENCES (\w+) \(\w+\) ON DELETE CASCADE", RegexOptions.Singleline))
				edges.Add(new[] { m.Groups[2].Value, m.Groups[1].Value });
			foreach (string file in Directory.GetFiles(Scripts, "trg_*.sql"))
			{
				Match trigger = Regex.Match(File.ReadAllText(file), @"CREATE TRIGGER \w+ ON (\w+) AFTER DELETE(.*)", RegexOptions.Singleline);
				if (trigger.Success)
					foreach (Match d in Regex.Matches(trigger.Groups[2].Value, @"DELETE FROM (\w+)"))
						edges.Add(new[] { trigger.Groups[1].Value, d.Groups[1].Value });
			}
			HashSet<string> reached = new HashSet<string> { "TORGANIZATIONS" };
			for (int added = 1; added > 0; )
				added = edges.Where(e => reached.Contains(e[0])).Count(e => reached.Add(e[1]));

			// The server deletes only these parents (DeleteOrganization/Plant/WorkShop/Machine, ClearDB's
			// DELETE FROM TMACHINE_EVENTS) and no statement of it deletes the data tables.
			foreach (string t in new[] { "TPLANTS", "TDIVISIONS", "TSHOPS", "TMACHINES", "TMACHINE_EVENTS", "TMEASUREMENTS",
				"TPARAM_VALUES", "TWAVE_DATA", "TSYNC_DATA", "TPARAM_REGION_VALUES", "TMEASUREMENT_FILES_INFO", "TVIBRO_MEAS_TO_TACHO_MEAS_LINKS" })
				Assert.Contains(t, reached);
			Assert.Contains(edges, e => e[0] == "TDIVISIONS" && e[1] == "TDIVISIONS");
		}
	}
}
