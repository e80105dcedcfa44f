namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// Turns the raw blocks an operation receives into a data object: Convert takes each block
    /// and reports the percent done, FinalConvert hands back the finished object, Reset clears
    /// it before a new request.
    /// </summary>
    public interface IAstdDevConverter
    {
        void Reset();

        void Convert(uint dwNumBlocks, ref tagAstdDev_DataBlock pDataBlocks, out byte pbPercent);

        void FinalConvert(uint dwNumBlocks, ref tagAstdDev_DataBlock pDataBlocks, out object ppvObject);
    }
}
