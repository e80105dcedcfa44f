namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// The family of trends shown; it is checked and taken on Commit.
    /// </summary>
    public interface IDtvo_Data : IDtvo_Update
    {
        IDtvFamilyData FamilyData { get; set; }
        void Clear();
    }
}
