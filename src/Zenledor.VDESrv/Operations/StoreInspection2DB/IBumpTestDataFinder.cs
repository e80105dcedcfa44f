using Zenledor.VDFObjects;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    /// <summary>
    /// Информация для поиска для BumpTest
    /// </summary>
    public interface IBumpTestDataFinder
    {
        /// <summary>
        /// Searching BumpTest Data
        /// </summary>
        /// <param name="subject">BumpTest data description</param>
        /// <returns>name</returns>
        string GetBumpTestName(string subject);

        /// <summary>
        /// Records a bump test name for the given subject.
        /// </summary>
        void SetBumpTestName(string subject);
    }
}
