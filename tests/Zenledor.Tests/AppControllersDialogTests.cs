/*
 * Drives the import and export controllers against scripted server sessions. Each session reports
 * operation states poll by poll, records what the controller sends and raises whatever error the
 * test sets. The assertions check what reached the server and that the controllers return. One
 * test runs its imports on a separate thread, so a progress dialog that never closes shows up as a
 * timed-out join rather than a hung run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zenledor.VDEAppControllers;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.Tests
{
	// The controllers build and show progress dialogs: needs a display (xvfb-run under CI).
	// libgdiplus is not thread-safe, so window tests share one collection and never run side by side.
	[Collection("WinForms")]
	public class AppControllersDialogTests
	{
		/// <summary>
		/// Records the arguments of the server's file import call so the test can check which kinds
		/// of data were chosen.
		/// </summary>
		private sealed class ImportSession : ScriptedOperationSession, IImportFiles
		{
			public int FilesCount = -1;
			public bool Inspections, FastTrends, DiagReports;

			public void ImportFiles(int filesCount, bool importInspections, bool importFastTrends, bool importDiagReports)
			{
				FilesCount = filesCount;
				Inspections = importInspections;
				FastTrends = importFastTrends;
				DiagReports = importDiagReports;
			}
		}

		[Fact]
		public void FilesAreSentToTheServerImportWithTheChosenKindsOfData()
		{
			string file = Path.GetTempFileName();
			File.WriteAllBytes(file, new byte[] { 1, 2, 3, 4 });
			try
			{
				ImportSession session = new ImportSession();
				// On the first poll the server is ready for the next block; on the second and
				// every later poll the operation is finalised with no data.
				OperationState ready = new OperationState { IsStateValidity = true, ReadyForNext = true };
				session.Then(ready);
				session.Then(ScriptedOperationSession.Finalised(false));
				ImportFilesController controller = new ImportFilesController(new FakeSessionConnectionController(session));

				controller.ImportInspections(new List<string> { file }, true, false, true);

				Assert.Equal(1, session.FilesCount);
				Assert.True(session.Inspections);
				Assert.False(session.FastTrends);
				Assert.True(session.DiagReports);
				// The file reaches the server as a single FileTransfersBlocksCollection holding
				// its blocks, and the operation is ended exactly once.
				FileTransfersBlocksCollection sent = Assert.IsType<FileTransfersBlocksCollection>(Assert.Single(session.SentBlocks));
				Assert.NotEmpty(sent.TransfersBlocks);
				Assert.Equal(1, session.EndOperationCalls);
			}
			finally
			{
				File.Delete(file);
			}
		}

		private sealed class BumpTestImportSession : ScriptedOperationSession
		{
			public readonly ManualResetEvent Asked = new ManualResetEvent(false);
			public bool Refuse;

			/// <summary>
			/// Signals that the server was asked before deciding, so the dialog's owner can wait
			/// for it; when Refuse is set, the call fails with a VDException.
			/// </summary>
			public override void ImportBumpTestPointsDataToDB(int filesCount, InspectionsSource inspectionsSource)
			{
				Asked.Set();
				if (Refuse)
				{
					throw new VDException(new InvalidOperationException("refused"));
				}
			}
		}

		/// <summary>The dialog's owner: the dialog asks for its handle before it shows, and gets it
		/// only once the server has answered, so the import's worker ends first.</summary>
		private sealed class OwnerAfterServerAnswer : IWin32Window
		{
			private readonly BumpTestImportSession m_Session;
			public OwnerAfterServerAnswer(BumpTestImportSession session) { m_Session = session; }
			public IntPtr Handle
			{
				get
				{
					// Waits up to five seconds for the server call and then 200 ms more, so the
					// handle is handed over only after the import's worker has had time to end.
					m_Session.Asked.WaitOne(5000);
					Thread.Sleep(200);
					return IntPtr.Zero;
				}
			}
		}

		[Fact]
		public void ImportWhoseProgressDialogShowsAfterTheImportEndedReturns()
		{
			string file = Path.GetTempFileName();
			File.WriteAllBytes(file, new byte[] { 1, 2, 3, 4 });
			try
			{
				BumpTestImportSession session = new BumpTestImportSession { Refuse = true };
				FakeSessionConnectionController connection = new FakeSessionConnectionController(session);
				connection.DialogOwner = new OwnerAfterServerAnswer(session);
				VDEImportBumpTestFilesController controller = new VDEImportBumpTestFilesController(connection);
				List<ImportFileResultDO> result = null;
				Exception error = null;
				// The imports run off the test thread and any exception is kept in error, so a
				// dialog that stays up fails the Join timeout instead of blocking the test.
				Thread client = new Thread(delegate()
				{
					try
					{
						// The server refuses at once: its error is raised once the dialog is gone.
						Assert.Throws<VDException>(() => controller.ImportBumpTestFilesData(file, null, false, InspectionsSource.PortableDeviceSource));
						// The same controller and dialog, an import that ends normally.
						session.Refuse = false;
						// A fresh script for the second import: one ready poll, then finalised
						// with data, so the controller fetches and returns session.Result.
						session.Result = new List<ImportFileResultDO>();
						session.Then(new OperationState { IsStateValidity = true, ReadyForNext = true });
						session.Then(ScriptedOperationSession.Finalised(true));
						result = controller.ImportBumpTestFilesData(file, null, false, InspectionsSource.PortableDeviceSource);
					}
					catch (Exception e)
					{
						error = e;
					}
				});
				// As a background thread, it does not keep the process alive if the dialog never
				// closes.
				client.IsBackground = true;
				client.Start();

				Assert.True(client.Join(20000), "the progress dialog stayed up");
				Assert.Null(error);
				// The second import must return the session's own result list.
				Assert.Same(session.Result, result);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void ExportToAReservedFileNameIsRefusedBeforeTheServerIsAsked()
		{
			ExportInspectionController controller = new ExportInspectionController(new FakeSessionConnectionController(new VDEFacadeImpl()));
			// NUL is a reserved device name on Windows whatever the extension, so the controller
			// refuses this path with a warning.
			string destination = Path.Combine(Path.GetTempPath(), "NUL.xls");

			VDException error = Assert.Throws<VDException>(() => controller.ExportInspectionsData(new[] { Guid.NewGuid() },
				ExportDataFormat.MSExcel, ExportRange.All, DateTime.Now, DateTime.Now, ExportStorageOption.allInOneFile, false, destination));
			Assert.Equal(MessageType.WARNING, error.MessageType);
		}
	}
}
