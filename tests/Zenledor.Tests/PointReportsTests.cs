/*
 * Builds report data objects by hand, loads them into the point channel and parameter reports, and
 * reads the text shown in the report grid. Each report test first loads reference lists of short
 * names (directions or units) and then the machines or points, and finds the grid by walking the
 * report's child controls. Cells hold DataGridViewExtValue objects whose ViewValue is the shown
 * text. One test exercises the report grid class on its own by changing its row count.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.PointReports;

namespace Zenledor.Tests
{
	public class PointReportsTests
	{
		/// <summary>
		/// Depth-first search over child controls that returns the first DataGridView found, or
		/// null when there is none; a null result makes the later RowCount access fail the test.
		/// </summary>
		private static DataGridView FindGrid(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is DataGridView) return (DataGridView)c;
				DataGridView found = FindGrid(c);
				if (found != null) return found;
			}
			return null;
		}

		private static string Cell(DataGridView grid, int column, int row)
		{
			// The cast fails if a cell holds anything other than a DataGridViewExtValue; a null
			// ViewValue comes back as null rather than as an empty string.
			DataGridViewExtValue value = (DataGridViewExtValue)grid[column, row].Value;
			return value.ViewValue == null ? null : value.ViewValue.ToString();
		}

		private static PRElementDO Element(string name, int order, params PRPointDO[] points)
		{
			PRElementDO element = new PRElementDO();
			element.VisibleName = name;
			// The model is built with an unknown data source and both flags false; the test reads
			// only its order number.
			element.ModelProperties = new ElementModel(DataSourceTypes.Unknown, false, false);
			element.ModelProperties.OrderNumer = order;
			element.Points = new List<PRPointDO>(points);
			return element;
		}

		private static PRPointDO Point(string name, string suffix)
		{
			PRPointDO point = new PRPointDO();
			point.Properties = new ModelPointProperties();
			point.Properties.Name = name;
			point.Properties.Suffix = suffix;
			return point;
		}

		private static PRChannelDO Channel(DirectionTypes direction, int angle, int syncroId)
		{
			PRChannelDO channel = new PRChannelDO();
			channel.Properties = new ChannelProperties();
			channel.Properties.Direction = direction;
			channel.Properties.Angle = angle;
			channel.Properties.SyncroId = syncroId;
			return channel;
		}

		/// <summary>
		/// Reference item that pairs an enum value's integer with the short text the report is
		/// expected to show for it, such as a direction letter or a unit.
		/// </summary>
		private static PRRefTItem Ref(int id, string shortName)
		{
			PRRefTItem item = new PRRefTItem();
			item.ID = id;
			item.ShortName = shortName;
			return item;
		}

		/// <summary>
		/// Checks the order of the row tree: the machine, then its elements sorted by order number,
		/// each followed by its points and their signals; Motor (order 1) comes before Pump (order
		/// 2) even though it is listed second.
		/// </summary>
		[Fact]
		public void TheChannelReportListsMachineElementsInOrderPointsAndTheirSignals()
		{
			PRPointDO bearing = Point("Bearing", "B1");
			PRWaveDO wave = new PRWaveDO();
			wave.Properties = new WaveProperties();
			wave.Properties.Samples = 2048;
			wave.Properties.LowFrequency = 2f;
			wave.Properties.HighFrequency = 1000f;
			// A synchronized pair is joined by "-", a free channel follows after ",".
			wave.Channels = new List<PRChannelDO> {
				Channel(DirectionTypes.Vertical, 0, 1), Channel(DirectionTypes.Horizontal, 90, 1),
				Channel(DirectionTypes.Axial, 45, -1) };
			bearing.Signals = new List<PRSignalDO> { wave };

			PRMachineDO machine = new PRMachineDO();
			machine.VisibleName = "Pump 1";
			// The element with the lower order number comes first whatever the list order.
			machine.Elements = new List<PRElementDO> {
				Element("Pump", 2), Element("Motor", 1, bearing) };

			using (PointChannelReport report = new PointChannelReport())
			{
				// Directions are loaded before the machines because the channel cell is expected
				// to be built from these short names.
				report.LoadDirections(new[] {
					Ref((int)DirectionTypes.Vertical, "V"), Ref((int)DirectionTypes.Horizontal, "H"),
					Ref((int)DirectionTypes.Axial, "A") });
				report.LoadMachines(new List<PRMachineDO> { machine });

				// Expected rows: 0 the Pump 1 machine, 1 Motor, 2 the Bearing point, 3 its wave
				// signal, 4 the Pump element, which has no points.
				DataGridView grid = FindGrid(report);
				// Machine, two elements, one point, one signal.
				Assert.Equal(5, grid.RowCount);
				Assert.Equal("Pump 1", Cell(grid, 0, 0));
				Assert.Equal("Motor", Cell(grid, 0, 1));
				Assert.Equal("Bearing [B1]", Cell(grid, 0, 2));
				// The bracketed angles follow the same grouping as the direction letters: 0° and
				// 90° for the pair, then 45° for the free axial channel.
				Assert.Equal("V-H,A [0°-90°,45°]", Cell(grid, 2, 3));
				// Column 4 shows the sample count and column 6 the high frequency; the low
				// frequency of 2 is set but not checked.
				Assert.Equal("2048", Cell(grid, 4, 3));
				Assert.Equal("1000", Cell(grid, 6, 3));
				Assert.Equal("Pump", Cell(grid, 0, 4));
			}
		}

		/// <summary>
		/// Checks that shrinking the row count from 10 to 4 and growing it back to 6 leaves exactly
		/// the requested rows, with the last one at index 5.
		/// </summary>
		[Fact]
		public void AReportGridShrunkToFewerRowsKeepsExactlyThoseRows()
		{
			using (PRDataGridView grid = new PRDataGridView())
			{
				grid.AddTextColumn(50);
				grid.RowCount = 10;
				grid.RowCount = 4;
				Assert.Equal(4, grid.RowCount);
				Assert.Equal(4, grid.Rows.Count);
				grid.RowCount = 6;
				Assert.Equal(6, grid.Rows.Count);
				Assert.Equal(5, grid.Rows[5].Index);
			}
		}

		/// <summary>
		/// One calculated parameter with two regions: absolute limits with a high warning of 4.5
		/// and a high alarm of 7.1, and a relative-change region with a high warning of 25 over a
		/// time interval.
		/// </summary>
		[Fact]
		public void TheParameterReportShowsEachParametersLimitsByRegionKind()
		{
			ParamRegionProperties limits = new ParamRegionProperties();
			limits.HaveHighAlarmLevel = true;
			limits.HighAlarmLevel = 7.1f;
			limits.HaveHighWarningLevel = true;
			limits.HighWarningLevel = 4.5f;
			RelDiffParamRegionProperties change = new RelDiffParamRegionProperties();
			change.HaveHighWarningLevel = true;
			change.HighWarningLevel = 25f;
			// 172800 seconds is 48 hours, which the report shows as 2 days in column 11.
			change.TimeInterval = 172800;

			PRCalcParameterDO rms = new PRCalcParameterDO();
			rms.Properties = new ParameterProperties();
			rms.Properties.Name = "RMS";
			rms.Properties.UnitType = UnitTypes.MMPS;
			PRParamRegionDO r1 = new PRParamRegionDO();
			r1.Properties = limits;
			PRParamRegionDO r2 = new PRParamRegionDO();
			r2.Properties = change;
			rms.ParamRegions = new List<PRParamRegionDO> { r1, r2 };

			PRWaveParametersDO waveParameters = new PRWaveParametersDO();
			waveParameters.Properties = new WaveProperties();
			waveParameters.Items = new List<PRParameterDO> { rms };
			PRPointDO point = Point("Bearing", "B1");
			point.Parameters = new List<PRParametersDO> { waveParameters };

			using (PointParameterReport report = new PointParameterReport())
			{
				report.LoadUnits(new[] { Ref((int)UnitTypes.MMPS, "mm/s") });
				report.LoadPoints(new List<PRPointDO> { point });

				DataGridView grid = FindGrid(report);
				// The point and its one parameter (a parameter set has no row of its own).
				Assert.Equal(2, grid.RowCount);
				Assert.Equal("RMS", Cell(grid, 1, 1));
				Assert.Equal("mm/s", Cell(grid, 2, 1));
				// Low alarm, low warning, high warning, high alarm.
				Assert.Equal("-", Cell(grid, 5, 1));
				Assert.Equal("-", Cell(grid, 6, 1));
				// The floats 4.5f and 7.1f appear as 4.5 and 7.1, without extra float digits.
				Assert.Equal("4.5", Cell(grid, 7, 1));
				Assert.Equal("7.1", Cell(grid, 8, 1));
				// No absolute-change region; the relative change's warning and its interval in days.
				Assert.Equal("-", Cell(grid, 9, 1));
				// 25 comes from the relative region, the second item in ParamRegions; the region's
				// kind, not its place in the list, decides the column.
				Assert.Equal("25", Cell(grid, 10, 1));
				Assert.Equal("2", Cell(grid, 11, 1));
			}
		}
	}
}
