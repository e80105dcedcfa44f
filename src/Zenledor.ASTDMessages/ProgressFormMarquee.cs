using System.Windows.Forms;

namespace Zenledor.ASTDMessages
{
	/// <summary>
	/// Progress form for operations whose share done is not known: the bar runs as a marquee.
	/// </summary>
	public class ProgressFormMarquee : ProgressForm
	{
		/// <param name="cancelationEnabled">Whether the Cancel button starts enabled.</param>
		public ProgressFormMarquee(bool cancelationEnabled)
			: base(cancelationEnabled)
		{
			m_prbProgress.Style = ProgressBarStyle.Marquee;
			m_prbProgress.MarqueeAnimationSpeed = 30;
			Name = "ProgressFormMarquee";
		}
	}
}
