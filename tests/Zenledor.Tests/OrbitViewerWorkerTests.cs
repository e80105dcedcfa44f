using System.Windows.Forms;
using VO_DataObjects;
using Xunit;
using Zenledor.VDEaxOVO;

namespace Zenledor.Tests
{
	public class OrbitViewerWorkerTests
	{
		private abstract class Worker : OrbitViewerWorkerBase
		{
			public static void Load(uint[] source, VO_DomainObjects.IOLEIntArray target) { LoadUIntArray(source, target); }
		}

		[Fact]
		public void LoadUIntArrayHandsTheSynchroWaveValuesToTheOrbitViewArray()
		{
			VO_DomainObjects.IOLEIntArray target = new IntArrayClass();
			target.OLE_Add(7u);

			Worker.Load(new uint[] { 3u, 0u, 4000000000u }, target);

			Assert.Equal(3, target.OLE_GetCount());
			Assert.Equal(3u, target.OLE_GetAt(0));
			Assert.Equal(0u, target.OLE_GetAt(1));
			Assert.Equal(4000000000u, target.OLE_GetAt(2));
		}

		[Fact]
		public void OrbitViewIsCreatedOnItsPanelWithTheViewObjectOfItsHost()
		{
			OrbitViewerWorkerRT worker = new OrbitViewerWorkerRT();
			Panel panel = new Panel();

			worker.CreateActiveX(panel);

			Assert.Same(worker.ActiveX, panel.Controls[0]);
			Assert.NotNull(worker.ViewObject);
			Assert.Same(worker.ViewObject, worker.ActiveX.GetOcx());
		}
	}
}
