using ASTD_SVO;
using Xunit;
using Zenledor.VDEaxSVO;

namespace Zenledor.Tests
{
	public class SignalViewerWorkerTests
	{
		private abstract class Worker : SignalViewerWorkerBase
		{
			public static void Load(float[] source, IOLEFloatArray target)
			{
				LoadFloatArray(source, target);
			}
		}

		[Fact]
		public void LoadFloatArrayHandsTheSignalValuesToTheViewArrayReplacingItsContent()
		{
			IOLEFloatArray target = new FloatArrayClass();
			target.OLE_Add(99f);

			Worker.Load(new float[] { 1.5f, -2f, 1e9f }, target);

			Assert.Equal(3, target.OLE_GetCount());
			Assert.Equal(1.5f, target.OLE_GetAt(0));
			Assert.Equal(-2f, target.OLE_GetAt(1));
			Assert.Equal(1e9f, target.OLE_GetAt(2));
		}
	}
}
