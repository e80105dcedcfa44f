namespace Zenledor.AstdMailer
{
    /// <summary>
    /// State of a sending, filled by AstdMailerSMTP.GetCurrentState: whether it still works, its
    /// percent done and the text of its current step.
    /// </summary>
    public class AstdMailerStateData
    {
        public bool Work;
        public int ProgressPercent;
        public string ProgressCaption = string.Empty;
    }
}
