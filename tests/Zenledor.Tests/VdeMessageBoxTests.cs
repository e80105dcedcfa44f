/*
 * Tests VdeMessageBox.Show by opening the real dialog and reading it back. ShowAndRead starts a
 * WinForms timer before the modal Show call. The timer ticks on the UI thread inside the dialog's
 * message loop: it finds the visible MessageForm, copies what the form shows into a Seen, and
 * clicks the accept button, so Show returns.
 */
using System;
using System.Windows.Forms;
using Xunit;
using Zenledor.ASTDMessages;
using Zenledor.VDECommonGUI;
using Zenledor.VDEFacade;

namespace Zenledor.Tests
{
	// Shows a window: needs a display (xvfb-run under CI).
	public class VdeMessageBoxTests
	{
		/// <summary>
		/// A snapshot taken while the dialog is open, because the test reads it only after Show
		/// returns.
		/// </summary>
		private class Seen
		{
			public string Message;
			public MessageBoxIcon Icon;
			public bool DetailsEnabled;
			public bool DetailsVisible;
			public object Details;
		}

		/// <summary>Runs show, reads the dialog it opens, and presses its OK button.</summary>
		private static Seen ShowAndRead(Func<DialogResult> show)
		{
			Seen seen = null;
			// A Windows Forms timer ticks on the thread running the modal loop Show enters, so the
			// handler reaches the dialog without cross-thread calls.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					MessageForm dialog = form as MessageForm;
					if (dialog != null && dialog.Visible)
					{
						// Stopped before the click so that no later tick reads another form.
						timer.Stop();
						seen = new Seen();
						seen.Message = dialog.MessageText;
						seen.Icon = dialog.MessageIcon;
						seen.DetailsEnabled = dialog.DetailsEnabled;
						seen.DetailsVisible = dialog.DetailsVisible;
						seen.Details = dialog.Details;
						((Button)dialog.AcceptButton).PerformClick();
						return;
					}
				}
			};
			timer.Start();
			// Show blocks until the timer's click closes the dialog; seen stays null if Show
			// returns without a visible MessageForm ever being found.
			Assert.Equal(DialogResult.OK, show());
			timer.Dispose();
			return seen;
		}

		[Fact]
		public void VDExceptionShowsItsOperationAndTypeAndOffersDetailsOnlyWhenDetailed()
		{
			VDException brief = new VDException("Load trends", MessageType.Warning, 5, "", "No data!!", "Device is off", "Switch it on",
				ReportType.MSG_BOX, DetailType.SIMPLE);
			Seen seen = ShowAndRead(() => VdeMessageBox.Show(null, brief));
			Assert.Equal(MessageBoxIcon.Warning, seen.Icon);
			Assert.Contains("Load trends:", seen.Message);
			// The source text "No data!!" is shown ending in a single period.
			Assert.Contains("No data.", seen.Message);
			Assert.Contains("Device is off.", seen.Message);
			// SIMPLE detail type leaves the details control disabled.
			Assert.False(seen.DetailsEnabled);

			VDException detailed = new VDException("Load trends", MessageType.Information, 5, "", "Done", "", "",
				ReportType.MSG_BOX, DetailType.DETAILED);
			seen = ShowAndRead(() => VdeMessageBox.Show(null, detailed));
			Assert.Equal(MessageBoxIcon.Information, seen.Icon);
			Assert.True(seen.DetailsEnabled);
			// DETAILED enables the details, but they start hidden.
			Assert.False(seen.DetailsVisible);
			Assert.NotNull(seen.Details);
		}

		[Fact]
		public void OtherExceptionIsAnErrorWithItsDetails()
		{
			InvalidOperationException inner = new InvalidOperationException("Disk full");
			Exception ex = new Exception("Write failed!", inner);
			Seen seen = ShowAndRead(() => VdeMessageBox.Show(null, ex));
			Assert.Equal(MessageBoxIcon.Error, seen.Icon);
			Assert.Contains("Write failed.", seen.Message);
			Assert.True(seen.DetailsEnabled);
			// The details carry the outer exception's unaltered message, while the shown text ends
			// in a period.
			Assert.Equal("Write failed!", TypeDescriptorMessage(seen.Details));
		}

		[Fact]
		public void ArgumentsWithoutDetailsTextOfferNoDetailsAndTheIconSetsTheType()
		{
			Seen seen = ShowAndRead(() => VdeMessageBox.Show(null, "Import", "Done", "", "", MessageBoxIcon.Asterisk, ""));
			// An Asterisk icon is shown as Information.
			Assert.Equal(MessageBoxIcon.Information, seen.Icon);
			Assert.False(seen.DetailsEnabled);

			seen = ShowAndRead(() => VdeMessageBox.Show(null, "Import", "Failed", "", "", MessageBoxIcon.Question, "log"));
			// A Question icon is shown as Error, and the non-empty last argument enables details.
			Assert.Equal(MessageBoxIcon.Error, seen.Icon);
			Assert.True(seen.DetailsEnabled);
		}

		private static string TypeDescriptorMessage(object details)
		{
			// Reads Message through TypeDescriptor, so the test does not depend on the details
			// object's type.
			return (string)System.ComponentModel.TypeDescriptor.GetProperties(details)["Message"].GetValue(details);
		}
	}
}
