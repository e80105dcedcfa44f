using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.ASTDMessages
{
	/// <summary>
	/// Dialog shown while a worker thread runs an operation: the operation name (in the caption and
	/// on top), the current activity, a percentage bar and a Cancel button. The worker sets Operation,
	/// Activity, Progress, CancelationEnabled and State from its own thread; they reach the form on
	/// its thread. Setting State to CanClose closes the dialog, so ShowDialog returns.
	/// </summary>
	public class ProgressForm : Form
	{
		protected readonly Label m_lblOperation;
		protected readonly Label m_lblActivity;
		protected readonly ProgressBar m_prbProgress;
		protected readonly Button m_butCancel;
		private OperationStateInProgressForm m_State = OperationStateInProgressForm.InProgress;
		private readonly object m_StateLock = new object();

		/// <summary>
		/// Raised on the form's thread when the user presses Cancel.
		/// </summary>
		public event EventHandler OperationCanceled;

		/// <param name="cancelationEnabled">Whether the Cancel button starts enabled.</param>
		public ProgressForm(bool cancelationEnabled)
		{
			m_lblOperation = new Label();
			m_lblActivity = new Label();
			m_prbProgress = new ProgressBar();
			m_butCancel = new Button();
			SuspendLayout();

			m_lblOperation.AutoSize = false;
			m_lblOperation.Location = new Point(12, 12);
			m_lblOperation.Size = new Size(376, 18);
			m_lblOperation.Font = new Font(Font, FontStyle.Bold);
			m_lblOperation.Name = "lblOperation";

			m_lblActivity.AutoSize = false;
			m_lblActivity.Location = new Point(12, 34);
			m_lblActivity.Size = new Size(376, 40);
			m_lblActivity.Name = "lblActivity";

			m_prbProgress.Location = new Point(12, 80);
			m_prbProgress.Size = new Size(376, 20);
			m_prbProgress.Minimum = 0;
			m_prbProgress.Maximum = 100;
			m_prbProgress.Name = "prbProgress";

			m_butCancel.Location = new Point(313, 110);
			m_butCancel.Size = new Size(75, 23);
			m_butCancel.Text = "Cancel";
			m_butCancel.Name = "butCancel";
			m_butCancel.Enabled = cancelationEnabled;
			m_butCancel.Click += new EventHandler(CancelClickHandler);

			ClientSize = new Size(400, 142);
			Controls.Add(m_lblOperation);
			Controls.Add(m_lblActivity);
			Controls.Add(m_prbProgress);
			Controls.Add(m_butCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = "ProgressForm";
			ResumeLayout(false);
		}

		/// <summary>
		/// Name of the operation.
		/// </summary>
		public string Operation
		{
			get { return m_lblOperation.Text; }
			set
			{
				RunOnFormThread(delegate
				{
					Text = value;
					m_lblOperation.Text = value;
				});
			}
		}

		/// <summary>
		/// What the operation does now; may hold several lines.
		/// </summary>
		public string Activity
		{
			get { return m_lblActivity.Text; }
			set { RunOnFormThread(delegate { m_lblActivity.Text = value; }); }
		}

		/// <summary>
		/// Percentage done, 0 to 100.
		/// </summary>
		public int Progress
		{
			get { return m_prbProgress.Value; }
			set { RunOnFormThread(delegate { m_prbProgress.Value = value; }); }
		}

		public bool CancelationEnabled
		{
			get { return m_butCancel.Enabled; }
			set { RunOnFormThread(delegate { m_butCancel.Enabled = value; }); }
		}

		/// <summary>
		/// Setting CanClose closes the form if it is shown; a form shown in CanClose (its operation
		/// ended first) closes at once. A closed form goes back to InProgress for its next operation.
		/// </summary>
		public OperationStateInProgressForm State
		{
			get { return m_State; }
			set
			{
				bool hasWindow;
				lock (m_StateLock)
				{
					m_State = value;
					hasWindow = IsHandleCreated;
				}
				// A form still without a window is closed by OnHandleCreated once it has one: Close
				// would dispose it, and its ShowDialog would then fail.
				if ((value == OperationStateInProgressForm.CanClose) && hasWindow)
				{
					RunOnFormThread(CloseIfCanClose);
				}
			}
		}

		/// <summary>
		/// Under Mono, ShowDialog shows the form before it makes its window. The window is made under
		/// the state's lock, so a worker that sets CanClose meanwhile is seen either here or by
		/// OnHandleCreated.
		/// </summary>
		protected override void CreateHandle()
		{
			lock (m_StateLock)
			{
				base.CreateHandle();
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (m_State == OperationStateInProgressForm.CanClose)
			{
				BeginInvoke(new MethodInvoker(CloseIfCanClose));
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			if (!Visible)
			{
				m_State = OperationStateInProgressForm.InProgress;
			}
			else if (m_State == OperationStateInProgressForm.CanClose)
			{
				BeginInvoke(new MethodInvoker(CloseIfCanClose));
			}
			base.OnVisibleChanged(e);
		}

		/// <summary>
		/// Several of these calls can be queued for one operation; one that runs after the form has
		/// closed finds it hidden, or back in InProgress, and does nothing.
		/// </summary>
		private void CloseIfCanClose()
		{
			if (Visible && (m_State == OperationStateInProgressForm.CanClose))
			{
				Close();
			}
		}

		/// <summary>
		/// The form stays open until its operation is over.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if ((e.CloseReason == CloseReason.UserClosing) && (m_State != OperationStateInProgressForm.CanClose))
			{
				e.Cancel = true;
			}
			base.OnFormClosing(e);
		}

		private void CancelClickHandler(object sender, EventArgs e)
		{
			EventHandler handler = OperationCanceled;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Runs the method on the form's thread without waiting for it, or at once when the form
		/// has no window (not yet, or no more once closed) or the caller is on its thread. The lock
		/// keeps a worker's update from running while the form's thread makes the window.
		/// </summary>
		private void RunOnFormThread(MethodInvoker method)
		{
			lock (m_StateLock)
			{
				if (InvokeRequired && IsHandleCreated)
				{
					BeginInvoke(method);
				}
				else
				{
					method();
				}
			}
		}
	}
}
