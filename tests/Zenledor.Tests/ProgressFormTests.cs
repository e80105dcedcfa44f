/*
 * Shows the progress forms modally and ends each dialog from a worker thread, started in the Shown
 * handler, that sets State to CanClose. Progress and Activity set on the worker are read back
 * after ShowDialog returns. The first form is shown twice to check that it can be reused.
 */
using System.Threading;
using Xunit;
using Zenledor.ASTDMessages;

namespace Zenledor.Tests
{
	// Shows a window: needs a display (xvfb-run under CI).
	public class ProgressFormTests
	{
		[Fact]
		public void CanCloseSetByTheWorkerEndsTheDialogEachTimeItIsShown()
		{
			using (ProgressForm form = new ProgressForm(true))
			{
				int shown = 0;
				form.Shown += delegate
				{
					shown++;
					Thread worker = new Thread(delegate()
					{
						// Multiplying by the showing count gives 50 on the first showing and 100
						// on the second, so each assertion can tell which showing set the value.
						form.Progress = 50 * shown;
						form.Activity = "step " + shown;
						form.State = OperationStateInProgressForm.CanClose;
					});
					worker.Start();
				};

				form.ShowDialog();
				Assert.Equal(1, shown);
				Assert.Equal(50, form.Progress);
				Assert.Equal("step 1", form.Activity);
				Assert.True(form.CancelationEnabled);

				// The same form is shown again, as the controllers do for each operation.
				form.ShowDialog();
				Assert.Equal(2, shown);
				Assert.Equal(100, form.Progress);
				Assert.False(form.Visible);
			}
		}

		[Fact]
		public void MarqueeFormClosesTheSameWay()
		{
			using (ProgressFormMarquee form = new ProgressFormMarquee(false))
			{
				form.Operation = "Save";
				form.Shown += delegate
				{
					new Thread(delegate() { form.State = OperationStateInProgressForm.CanClose; }).Start();
				};
				form.ShowDialog();
				Assert.Equal("Save", form.Operation);
				Assert.False(form.CancelationEnabled);
			}
		}
	}
}
