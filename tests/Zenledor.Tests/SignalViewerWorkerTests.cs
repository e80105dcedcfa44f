using System.Windows.Forms;
using ASTD_SVO;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.VDEaxSVO;
using Zenledor.VDECommon;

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

		[Fact]
		public void LongSignalViewIsCreatedOnItsPanelAndSetUpAsTheLongSignalsPageDoes()
		{
			SignalViewerWorkerLong worker = new SignalViewerWorkerLong();
			Panel panel = new Panel();

			worker.CreateActiveX(panel);
			worker.SetupGUI();
			worker.SetSoUAndRefLev(CalcNotations.English);
			worker.SetSignalListOrder(true);

			Assert.Same(worker.ActiveX, panel.Controls[0]);
			Astd_SignalViewObjectBaseClass view = (Astd_SignalViewObjectBaseClass)worker.ActiveX.GetOcx();
			Assert.Equal(CommonLocaleInfo.GetVdeRunningLanguage(), view.Language);
			Assert.Equal(7u, view.ViewPanels);
			Assert.Equal(100, view.SignalListDefaultHeight);
			uint sortType = 0;
			bool dateTimeAsc = false, runSpeedAsc = true;
			view.getSignalSortType(ref sortType, ref dateTimeAsc, ref runSpeedAsc);
			Assert.Equal(1u, sortType);
			Assert.True(dateTimeAsc);
			Assert.False(runSpeedAsc);
			double db, velocity, acceleration;
			CommonRoutines.GetReferenceLevels(CalcNotations.English, out db, out velocity, out acceleration);
			Assert.Equal(new double[] { db, velocity, acceleration, 20 }, view.TransParamsToDb);
		}

		[Fact]
		public void RealTimeSignalViewShowsTheSignalMadeActive()
		{
			SignalViewerWorkerRT worker = new SignalViewerWorkerRT();
			worker.CreateActiveX(new Panel());

			worker.SetActiveSignal(12);

			Assert.Equal(12, ((Astd_SignalViewObjectClass)worker.ActiveX.GetOcx()).ActiveSignalId);
		}
	}
}
