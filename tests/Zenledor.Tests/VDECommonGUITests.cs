/*
 * Tests helpers of VDECommonGUI: GUIHandBooks colour lookups, DataGridExporter's CSV output,
 * ToolBarTools toolbar setup and strip merging, and the two tree view selectors. The toolbar code
 * reads a ToolBarIcons pair of 16- and 24-pixel image lists from each strip's Tag, built here by
 * MakeStrip. It also reads the static ToolBarSettings.Current, which the tests set and restore
 * with UpdateCurrent. The selector tests subclass the selectors so they can call the protected key
 * handler and closing method directly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.VDECommonGUI;

namespace Zenledor.Tests
{
	public class GUIHandBooksTests
	{
		[Fact]
		public void PaletteRepeatsEvery27IndexesAndNegativeIndexesMirror()
		{
			Assert.Equal(Color.FromArgb(0, 0, 202), GUIHandBooks.ColorFromIndex(28));
			Assert.Equal(Color.FromArgb(0, 255, 255), GUIHandBooks.ColorFromIndex(-3));
		}

		[Fact]
		public void StatusWithoutAColourIsRejected()
		{
			Assert.Equal(Color.FromArgb(255, 0, 0), GUIHandBooks.ColorForEventStatusTypes(EventStatusTypes.Critical));
			// Normal has no colour and throws ArgumentException instead of returning a default.
			Assert.Throws<ArgumentException>(() => GUIHandBooks.ColorForEventStatusTypes(EventStatusTypes.Normal));
		}

		[Fact]
		public void GoodTrendValueKeepsTheBackgroundAndAlarmPaintsItRed()
		{
			Color text, background;
			GUIHandBooks.ColorsForTrendValueStyle(TrendValueStyles.Good, out text, out background);
			// Good leaves the background as Color.Empty. An undefined style such as 9 throws.
			Assert.True(background.IsEmpty);
			GUIHandBooks.ColorsForTrendValueStyle(TrendValueStyles.Alarm, out text, out background);
			Assert.Equal(Color.FromArgb(255, 0, 0), background);
			Assert.Throws<ArgumentException>(() => GUIHandBooks.ColorsForTrendValueStyle((TrendValueStyles)9, out text, out background));
		}
	}

	public class DataGridExporterTests
	{
		[Fact]
		public void GridIsWrittenAsSemicolonLinesInUtf16WithTheOffsetBeforeTitlesAndRows()
		{
			string file = Path.GetTempFileName();
			try
			{
				using (DataGridView grid = new DataGridView())
				{
					// Without this the grid would have a new-row placeholder row.
					grid.AllowUserToAddRows = false;
					grid.Columns.Add("name", "Name");
					grid.Columns.Add("value", "Value");
					grid.Rows.Add("a", 1.5f);
					grid.Rows.Add(null, 2);

					// One header row of two cells and an offset of 1. Each cell is followed by
					// ';'. Titles and rows start with one empty field for the offset, and a null
					// cell is written empty.
					Assert.True(DataGridExporter.Export2Csv(grid, file, new string[,] { { "Machine", "M1" } }, 1));
				}

				byte[] bytes = File.ReadAllBytes(file);
				// FF FE is the UTF-16 little-endian byte order mark that Encoding.Unicode writes.
				Assert.Equal(new byte[] { 0xFF, 0xFE }, new byte[] { bytes[0], bytes[1] });
				// Floats take the decimal separator of the application's culture.
				string point = Application.CurrentCulture.NumberFormat.NumberDecimalSeparator;
				string nl = Environment.NewLine;
				// The header row has no offset. Every other line starts with ';', and the output
				// ends with an extra blank line.
				Assert.Equal("Machine;M1;" + nl + ";Name;Value;" + nl + ";a;1" + point + "5;" + nl + ";;2;" + nl + nl,
					File.ReadAllText(file, Encoding.Unicode));
			}
			finally
			{
				File.Delete(file);
			}
		}
	}

	public class ToolBarToolsTests
	{
		private static ToolStrip MakeStrip(string iconKey, params ToolStripItem[] items)
		{
			ImageList small = new ImageList();
			ImageList large = new ImageList();
			small.Images.Add(iconKey, new Bitmap(16, 16));
			large.Images.Add(iconKey, new Bitmap(24, 24));
			ToolStrip strip = new ToolStrip();
			// SetupToolbar and the merge methods find the icons here.
			strip.Tag = new ToolBarIcons(small, large);
			strip.Items.AddRange(items);
			return strip;
		}

		[Fact]
		public void SettingsChangeIsAnnouncedAndLargeIconsWithTextOnTheRightAreApplied()
		{
			object sender = null;
			EventHandler handler = delegate(object s, EventArgs e) { sender = s; };
			// The event and the settings are static, so finally removes the handler and restores
			// the settings for the other tests.
			ToolBarSettings.CurrentChanged += handler;
			try
			{
				ToolBarSettings.UpdateCurrent(false, ToolBarTools.TextShowing.OnRight);
				Assert.Same(ToolBarSettings.Current, sender);

				ToolStripButton button = new ToolStripButton("Open");
				ToolStrip strip = MakeStrip("open", button);
				// With large icons and text on the right, the strip uses the 24-pixel list, and
				// the button shows its image before its text.
				ToolBarTools.SetupToolbar(strip, 0, true);

				Assert.Same(((ToolBarIcons)strip.Tag).Images24X24, strip.ImageList);
				Assert.Equal(new Size(24, 24), strip.ImageScalingSize);
				Assert.Equal(ToolStripItemDisplayStyle.ImageAndText, button.DisplayStyle);
				Assert.Equal(TextImageRelation.ImageBeforeText, button.TextImageRelation);
			}
			finally
			{
				ToolBarSettings.CurrentChanged -= handler;
				ToolBarSettings.UpdateCurrent(true, ToolBarSettings.SHOW_TEXT_ICON);
			}
		}

		[Fact]
		public void WidthMinusOneGivesPlainButtonsTheWidestWidth()
		{
			// Set explicitly, since another test may have changed the shared settings.
			ToolBarSettings.UpdateCurrent(true, ToolBarSettings.SHOW_TEXT_ICON);
			ToolStripButton shortButton = new ToolStripButton("A");
			ToolStripButton longButton = new ToolStripButton("A much longer caption");
			ToolStripSplitButton split = new ToolStripSplitButton("B");
			ToolStrip strip = MakeStrip("a", shortButton, longButton, split);

			// Width -1 stops plain buttons autosizing and gives them the widest button's width.
			// The split button keeps AutoSize.
			ToolBarTools.SetupToolbar(strip, -1);

			Assert.False(shortButton.AutoSize);
			Assert.Equal(longButton.Width, shortButton.Width);
			Assert.True(shortButton.Width > split.Width);
			Assert.True(split.AutoSize);
		}

		[Fact]
		public void MergeCopiesTheMissingIconsAndUnmergeTakesThemAway()
		{
			ToolStrip dst = MakeStrip("main", new ToolStripButton("Main"));
			ToolStrip src = MakeStrip("child", new ToolStripButton("Child"));

			// Merging moves the child's item and adds the child's icon keys to both image lists.
			// Unmerging removes them again and keeps the destination's own icons.
			ToolBarTools.MergeToolStrips(src, dst);
			Assert.Equal(2, dst.Items.Count);
			Assert.True(((ToolBarIcons)dst.Tag).Images16X16.Images.ContainsKey("child"));
			Assert.True(((ToolBarIcons)dst.Tag).Images24X24.Images.ContainsKey("child"));

			ToolBarTools.UnmergeToolStrips(src, dst);
			Assert.Equal(1, dst.Items.Count);
			Assert.False(((ToolBarIcons)dst.Tag).Images16X16.Images.ContainsKey("child"));
			Assert.True(((ToolBarIcons)dst.Tag).Images16X16.Images.ContainsKey("main"));
		}
	}

	public class TreeViewSelectorTests
	{
		private class DropDown : DropDownTreeViewSelector
		{
			public void Press(char key) { treView_KeyPress(treView, new KeyPressEventArgs(key)); }
		}

		private class Popup : PopupTreeViewSelector
		{
			public void Press(char key) { treView_KeyPress(treView, new KeyPressEventArgs(key)); }
			public bool CloseIsCancelled(CloseReason reason)
			{
				FormClosingEventArgs e = new FormClosingEventArgs(reason, false);
				OnFormClosing(e);
				return e.Cancel;
			}
		}

		[Fact]
		public void DropDownTakesOverTheComboAndCommitsOnlyLeavesIntoIt()
		{
			using (DropDown selector = new DropDown())
			using (ComboBox combo = new ComboBox())
			{
				combo.DropDownHeight = 200;
				combo.Width = selector.Width + 50;
				TreeNode branch = selector.TreeView.Nodes.Add("Plant");
				TreeNode leaf = branch.Nodes.Add("Pump 1");

				// Attaching shrinks the combo's drop-down to height 1 and sizes the selector to
				// the combo's width. Detaching with null restores the height of 200.
				selector.AttachToComboBox(combo);
				Assert.Equal(1, combo.DropDownHeight);
				Assert.Equal(combo.Width, selector.Width);

				selector.TreeView.SelectedNode = branch;
				// Enter on a branch commits nothing, so the combo text stays empty.
				selector.Press('\r');
				Assert.Equal("", combo.Text);

				// With ClearItemsAfterSelect set, the old item is dropped and the leaf's text
				// becomes the only item, selected.
				selector.ClearItemsAfterSelect = true;
				combo.Items.Add("old");
				selector.TreeView.SelectedNode = leaf;
				selector.Press('\r');
				Assert.Equal(new object[] { "Pump 1" }, new System.Collections.ArrayList(combo.Items).ToArray());
				Assert.Equal(0, combo.SelectedIndex);

				selector.AttachToComboBox(null);
				Assert.Equal(200, combo.DropDownHeight);
			}
		}

		[Fact]
		public void ASelectorHidesOnAUserCloseButLetsTheApplicationExit()
		{
			using (Popup popup = new Popup())
			{
				popup.Show();
				// A user close is cancelled and the form is hidden. An application exit is not
				// cancelled.
				Assert.True(popup.CloseIsCancelled(CloseReason.UserClosing));
				Assert.False(popup.Visible);
				Assert.False(popup.CloseIsCancelled(CloseReason.ApplicationExitCall));
			}
		}

		[Fact]
		public void PopupHandsTheLeafToItsHandlerAndEscapeCallsNothing()
		{
			using (Popup popup = new Popup())
			{
				TreeNode branch = popup.TreeView.Nodes.Add("Plant");
				TreeNode leaf = branch.Nodes.Add("Pump 1");
				TreeNode committed = null;
				int calls = 0;
				popup.TreeNodeClickHandler = delegate(TreeNode node) { committed = node; calls++; return true; };

				popup.TreeView.SelectedNode = branch;
				popup.Press('\r');
				// 27 is Escape. Neither Enter on a branch nor Escape calls the handler.
				popup.Press((char)27);
				Assert.Equal(0, calls);

				popup.TreeView.SelectedNode = leaf;
				popup.Press('\r');
				Assert.Same(leaf, committed);
				Assert.Equal(1, calls);
			}
		}
	}
}
