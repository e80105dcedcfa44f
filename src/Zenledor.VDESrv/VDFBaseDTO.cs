namespace Zenledor.VDESrv
{
    /// <summary>
    /// Values shared by the data transfer objects read from the database: UndefinedValueINT is the
    /// integer an undefined reference value (an enum member that does not exist) is given.
    /// </summary>
    internal static class VDFBaseDTO
    {
        public const int UndefinedValueINT = -1;
    }
}
