using Zenledor.VDFObjects;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    /// <summary>
    /// Информация для поиска для ORData
    /// </summary>
    public interface IORDataFinder
    {
        /// <summary>
        /// Searching ORData
        /// </summary>
        /// <param name="subject">ORData description</param>
        /// <returns>name</returns>
        string GetORName(string subject);

        /// <summary>
        /// Records an OR name for the given subject.
        /// </summary>
        void SetORName(string subject);
    }
}
