namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// Запрос информации о серверных данных
    /// </summary>
    public interface IGetServerKnowledges
    {
        /// <summary>
        /// Gets the type names of the parameters of a method.
        /// </summary>
        /// <param name="methodName">Full name of the method.</param>
        /// <param name="parametersCount">Count of parameters.</param>
        /// <returns>Parameter type names</returns>
        string[] GetParameterTypeFullNamesForMethod(string methodName, int parametersCount);
    }
}
