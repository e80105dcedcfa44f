namespace SysaBex
{
    /// <summary>
    /// Action interface returned by ITrackVO_Action.About. The type library's declaration (IID
    /// and members) is not among the sources and no caller uses a member, so it stands here by
    /// name only, without ComImport.
    /// </summary>
    public interface ITVO_Action_About
    {
    }
}
