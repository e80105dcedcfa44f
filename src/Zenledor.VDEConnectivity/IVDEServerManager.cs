using System;
using System.Collections.Generic;


namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// Definition of methods for connections to the Server (for upper client level)
    /// </summary>
    public interface IVDEServerManager
    {
        /// <summary>
        /// Connect the server.
        /// </summary>
        /// <param name="Name">User name</param>
        /// <param name="Password">User Password.</param>
        /// <param name="compatibleVersion">Version of the current application</param>
        /// <exception cref="ApplicationException">if incompatible versions</exception>
        /// <returns>List of strings with server route</returns>
        List<String> ConnectToServer(String Name, String Password, int compatibleVersion, System.Globalization.CultureInfo clientCulture);
    }
}
