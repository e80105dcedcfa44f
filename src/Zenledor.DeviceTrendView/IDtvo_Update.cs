namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// Values set on a property group take effect on Commit; until then the group reads the old
    /// ones.
    /// </summary>
    public interface IDtvo_Update
    {
        void Commit();
    }
}
