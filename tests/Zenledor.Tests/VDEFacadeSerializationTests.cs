/*
 * Round-trips facade data objects through ASTDSerializerManager and BinaryFormatter. It also
 * checks FileTransferCollection, MachineModelDO change tracking, and ConnectionController's
 * exception mapping and local-server check. Each serialization test writes to a MemoryStream,
 * rewinds it and reads back, comparing DOIdentifier values of the new copies.
 * TestConnectionController returns null from Connect and RemoteType, which is enough to exercise
 * the base class without a server.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;
using Zenledor.ASTDCommonInterfaces;
using Zenledor.VDEFacade;

namespace Zenledor.Tests
{
	public class VDEFacadeSerializationTests
	{
		[Fact]
		public void BandRoundTripsThroughTheSerializerManagerInWriteOrder()
		{
			BandDO band = new BandDO();
			band.RotationNumber = 3;
			band.ParamRegion.Add(new ParamRegionDO());
			band.RelBands.Add(new BandDO());

			MemoryStream stream = new MemoryStream();
			ASTDSerializerManager manager = new ASTDSerializerManager();
			manager.WriteObjectToStream(band, new BinaryWriter(stream));
			// Recorded before rewinding. Reading must consume exactly these bytes, which holds
			// only if read order matches write order.
			long written = stream.Length;
			stream.Position = 0;
			BandDO copy = (BandDO)manager.ReadObjectFromStream(new BinaryReader(stream), typeof(BandDO));

			Assert.Equal(written, stream.Position);
			Assert.Equal(band.DOIdentifier, copy.DOIdentifier);
			Assert.Equal(3, copy.RotationNumber);
			// Phase was never set, and it comes back null.
			Assert.Null(copy.Phase);
			Assert.Single(copy.ParamRegion);
			Assert.Equal(band.ParamRegion[0].DOIdentifier, copy.ParamRegion[0].DOIdentifier);
			Assert.Single(copy.RelBands);
			Assert.Equal(band.RelBands[0].DOIdentifier, copy.RelBands[0].DOIdentifier);
		}

		[Fact]
		public void SignalListsWrittenAsNullAreReadBackAsNull()
		{
			WaveDO wave = new WaveDO();
			MemoryStream stream = new MemoryStream();
			ASTDSerializerManager manager = new ASTDSerializerManager();
			manager.WriteObjectToStream(wave, new BinaryWriter(stream));
			stream.Position = 0;
			WaveDO copy = (WaveDO)manager.ReadObjectFromStream(new BinaryReader(stream), typeof(WaveDO));

			// These lists come back null, while SProperties comes back as an object.
			Assert.Null(copy.Bands);
			Assert.Null(copy.CalcParameters);
			Assert.Null(copy.Formulas);
			Assert.NotNull(copy.SProperties);
		}

		[Fact]
		public void PointsSurviveTheFormatterThroughTheirPackedBytes()
		{
			PointsDO points = new PointsDO();
			points.Points = new PointDO[] { new PointDO(), new PointDO() };

			BinaryFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			formatter.Serialize(stream, points);
			stream.Position = 0;
			PointsDO copy = (PointsDO)formatter.Deserialize(stream);

			Assert.Equal(2, copy.Points.Length);
			Assert.Equal(points.Points[1].DOIdentifier, copy.Points[1].DOIdentifier);
			// The nested ModelPoint keeps its identity too.
			Assert.Equal(points.Points[1].ModelPoint.DOIdentifier, copy.Points[1].ModelPoint.DOIdentifier);
		}

		[Fact]
		public void FacadeErrorCrossesTheConnectionWithItsOperation()
		{
			VDEFacadeException error = new VDEFacadeException(new InvalidOperationException("bad"));
			// OperationName must survive serialization along with the inner exception.
			error.OperationName = "op";

			BinaryFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			formatter.Serialize(stream, error);
			stream.Position = 0;
			VDEFacadeException copy = (VDEFacadeException)formatter.Deserialize(stream);

			Assert.Equal("op", copy.OperationName);
			Assert.IsType<InvalidOperationException>(copy.InnerException);
		}

		[Fact]
		public void ReceivedFilesOfTheSameNameFromDifferentFoldersStayApart()
		{
			// A unique root folder, removed recursively in finally.
			string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			string first = Path.Combine(Path.Combine(root, "a"), "data.bin");
			string second = Path.Combine(Path.Combine(root, "b"), "data.bin");
			string storage = Path.Combine(root, "received");
			Directory.CreateDirectory(Path.GetDirectoryName(first));
			Directory.CreateDirectory(Path.GetDirectoryName(second));
			Directory.CreateDirectory(storage);
			try
			{
				File.WriteAllBytes(first, new byte[] { 1, 2, 3 });
				File.WriteAllBytes(second, new byte[] { 4, 5 });
				FileTransferCollection sender = new FileTransferCollection(new System.Collections.Generic.List<string> { first, second });
				FileTransferCollection receiver = new FileTransferCollection(storage);
				// Every block the sender reads is written by the receiver.
				// FileNamesCorrespondences maps each source path to its stored file, so the two
				// data.bin files stay apart.
				foreach (FileTransferBlock block in sender.ReadBlock().TransfersBlocks)
					Assert.True(receiver.WriteBlock(block));

				Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(receiver.FileNamesCorrespondences[first]));
				Assert.Equal(new byte[] { 4, 5 }, File.ReadAllBytes(receiver.FileNamesCorrespondences[second]));
			}
			finally
			{
				Directory.Delete(root, true);
			}
		}

		[Fact]
		public void ModelWithANewElementReportsAChange()
		{
			MachineModelDO model = new MachineModelDO();
			// Assigning a list with a new element is enough to set IsGlobalChanged.
			model.ModelElements = new System.Collections.Generic.List<MachineModelElementDO> { new MachineModelElementDO() };

			Assert.True(model.IsGlobalChanged);
		}
	}

	public class ConnectionControllerTests
	{
		private sealed class TestConnectionController : ConnectionController
		{
			public TestConnectionController() : base(System.Globalization.CultureInfo.InvariantCulture, 0)
			{
			}

			public override System.Collections.Generic.List<string> Connect(string ServerName, string strUserName, string strPasswd)
			{
				return null;
			}

			public override VDEFacadeImpl RemoteType
			{
				get { return null; }
			}
		}

		[Fact]
		public void CheckExceptionIgnoresNullAndRethrowsVDExceptionAsItIs()
		{
			TestConnectionController controller = new TestConnectionController();
			// A null exception passes without throwing.
			controller.CheckException(null, "op");

			VDException original = new VDException(new Exception("x"));
			VDException thrown = Assert.Throws<VDException>(() => controller.CheckException(original, "op"));
			// A VDException is rethrown as the same instance, not wrapped.
			Assert.Same(original, thrown);
		}

		[Fact]
		public void CheckExceptionTurnsChannelFailureIntoNoConnectionAndOtherErrorsIntoFacadeException()
		{
			TestConnectionController controller = new TestConnectionController();
			// A RemotingException becomes VDENoConnectionException. Any other exception is wrapped
			// in VDEFacadeException with the operation name.
			Assert.Throws<VDENoConnectionException>(() => controller.CheckException(new RemotingException("down"), "op"));

			VDEFacadeException facade = Assert.Throws<VDEFacadeException>(() => controller.CheckException(new InvalidOperationException("bad"), "op"));
			Assert.Equal("op", facade.OperationName);
			Assert.IsType<InvalidOperationException>(facade.InnerException);
		}

		[Fact]
		public void NewControllerIsNotConnected()
		{
			TestConnectionController controller = new TestConnectionController();
			Assert.False(controller.IsConnected);
			// Before any connection, DBList throws VDENoConnectionException.
			Assert.Throws<VDENoConnectionException>(() => controller.DBList());
		}

		[Fact]
		public void LocalServerNamesAreRecognised()
		{
			// The name "localhost" matches in any case, as do the loopback address and this
			// machine's name. Other host names do not.
			Assert.True(ConnectionController.IsLocalServer("localhost"));
			Assert.True(ConnectionController.IsLocalServer("LOCALHOST"));
			Assert.True(ConnectionController.IsLocalServer("127.0.0.1"));
			Assert.True(ConnectionController.IsLocalServer(Environment.MachineName));
			Assert.False(ConnectionController.IsLocalServer("vde-server.example"));
		}
	}
}
