using System;
using System.Collections.Generic;
using System.IO;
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
				OperationState ready = new OperationState { IsStateValidity = true, ReadyForNext = true };
				session.Then(ready);
				session.Then(ScriptedOperationSession.Finalised(false));
				ImportFilesController controller = new ImportFilesController(new FakeSessionConnectionController(session));

				controller.ImportInspections(new List<string> { file }, true, false, true);

				Assert.Equal(1, session.FilesCount);
				Assert.True(session.Inspections);
				Assert.False(session.FastTrends);
				Assert.True(session.DiagReports);
				FileTransfersBlocksCollection sent = Assert.IsType<FileTransfersBlocksCollection>(Assert.Single(session.SentBlocks));
				Assert.NotEmpty(sent.TransfersBlocks);
				Assert.Equal(1, session.EndOperationCalls);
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
			string destination = Path.Combine(Path.GetTempPath(), "NUL.xls");

			VDException error = Assert.Throws<VDException>(() => controller.ExportInspectionsData(new[] { Guid.NewGuid() },
				ExportDataFormat.MSExcel, ExportRange.All, DateTime.Now, DateTime.Now, ExportStorageOption.allInOneFile, false, destination));
			Assert.Equal(MessageType.WARNING, error.MessageType);
		}
	}
}
