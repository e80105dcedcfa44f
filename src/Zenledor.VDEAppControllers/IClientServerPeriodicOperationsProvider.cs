/*
 * Declares an internal contract for a server dispatcher: calls to activate, deactivate and reset
 * it, insertion of PeriodicCommandDO commands, and lookups of PeriodicResultDO results by Guid
 * operation ID.
 */
#region Using

using System;
using System.Collections.Generic;

using static Zenledor.VDEConnectivity.PeriodicCommandDO;

#endregion

namespace Zenledor.VDEAppControllers
{
    interface IClientServerPeriodicOperationsProvider
    {
        Boolean ActivateServerDispatcher();

        Boolean DeActivateServerDispatcher();

        IEnumerable<Guid> GetMissingOperationKeysFor(IEnumerable<Guid> operationKeysToTest);

        PeriodicResultDO GetResultForPeriodicOperation(Guid operationID);

        Dictionary<Guid, PeriodicResultDO> GetResultsForPeriodicOperations(IEnumerable<Guid> operationIDs);

        /// <summary>
        /// Reports success as a bool, as the activate and deactivate calls do.
        /// </summary>
        bool InsertPeriodicCommandDO(VDEConnectivity.PeriodicCommandDO command);

        void ResetServerDispatcher();
    }
}
