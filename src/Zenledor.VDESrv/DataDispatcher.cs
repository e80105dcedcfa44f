/*
 * Grants or refuses block requests from client operations, and expires operations whose timeout
 * has passed. A granted operation goes into one of two trees: the database-wide list when it has
 * no machine id, or otherwise the list for its machine. Each tree is keyed by client and holds
 * per-client and total block summaries, and every granted operation is also kept in a flat list by
 * id. A request is tested against summaries that leave out the requesting client's own blocks, so
 * one client's operations never block each other. One lock guards all of this state, and a timer
 * tries to take it every 2000 ms to release overdue operations.
 */
using System;
using System.Threading;
using System.Resources;

using Zenledor.VDEFacade;
using System.Collections.Generic;


namespace Zenledor.VDESrv
{
    /// <summary>
    /// Pair of block summaries, one for data blocks (read/write) and one for structure blocks; both
    /// start at BlockNone, and MakeResultBlock only ever raises them.
    /// </summary>
    internal class BlocksStation
    {
        public BlockState? StructResultBlockState;
        public BlockState? DataResultBlockState;

        public BlocksStation()
        {
            StructResultBlockState = BlockState.BlockNone;
            DataResultBlockState = BlockState.BlockNone;
        }

        public BlocksStation(BlocksStation b)
        {
            StructResultBlockState = b.StructResultBlockState;
            DataResultBlockState = b.DataResultBlockState;
        }

        /// <summary>
        /// Folds one requested state into Res: read and write requests affect the data field and
        /// structure requests the structure field. Each field keeps the greater of its value and
        /// Current by the enum's order, and BlockNone leaves Res unchanged.
        /// </summary>
        public static void MakeResultBlock(BlockState? Current, BlocksStation Res)
        {
            if (!Current.HasValue)
                throw new ArgumentNullException("Current");
            if (Current == BlockState.BlockForRead || Current == BlockState.BlockForWrite)
            {
                if (Res.DataResultBlockState < Current && Res.DataResultBlockState.HasValue && Current.HasValue)
                    Res.DataResultBlockState = Current;
            }
            if (Current == BlockState.BlockForStructRead || Current == BlockState.BlockForStructWrite)
            {
                if (Res.StructResultBlockState < Current && Res.StructResultBlockState.HasValue && Current.HasValue)
                    Res.StructResultBlockState = Current;
            }
        }
        /// <summary>
        /// Merges two stations field by field, keeping the greater value of each in Res; a null
        /// field on either side leaves Res's field unchanged.
        /// </summary>
        public static void MakeResultBlock(BlocksStation Current, BlocksStation Res)
        {
            if (Res.DataResultBlockState < Current.DataResultBlockState && Res.DataResultBlockState.HasValue && Current.DataResultBlockState.HasValue)
                Res.DataResultBlockState = Current.DataResultBlockState;
            if (Res.StructResultBlockState < Current.StructResultBlockState && Res.StructResultBlockState.HasValue && Current.StructResultBlockState.HasValue)
                Res.StructResultBlockState = Current.StructResultBlockState;
        }
    }

    /// <summary>
    /// Blocks of one client: its granted operations by id and the merged summary of their requested
    /// states, rebuilt by the Recalc methods.
    /// </summary>
    internal class OneClientBlocking
    {
        public BlocksStation ResultBlockState = new BlocksStation();
        public Dictionary<int, OperationHandler> Operations;
        public OneClientBlocking()
        {
            ResultBlockState = new BlocksStation();
            Operations = new Dictionary<int, OperationHandler>();
        }
    }
    /// <summary>
    /// Blocks of one scope (the database-wide scope or one machine): clients by id and the merged
    /// summary of their per-client summaries.
    /// </summary>
    internal class ClientListBlocking
    {
        public BlocksStation ResultBlockState = new BlocksStation();
        public Dictionary<int, OneClientBlocking> ClientsBlocking;
        public ClientListBlocking()
        {
            ResultBlockState = new BlocksStation();
            ClientsBlocking = new Dictionary<int, OneClientBlocking>();
        }
    }

    internal class TimeoutExpiredEventArgs : EventArgs
    {
        public readonly OperationHandler Operation;
        public TimeoutExpiredEventArgs(OperationHandler operation)
            : base()
        {
            Operation = operation;
        }
    }

    internal class DataDispatcher : IDataDispatcher
    {
        /// <summary>
        /// Observer timer period in milliseconds; an overdue operation is noticed up to this long
        /// after its timeout passes.
        /// </summary>
        private const int m_TimerValue = 2000;

        // AllStructState, MachineState, state of all open operations
        readonly ClientListBlocking m_AllStructListBlocking = new ClientListBlocking();
        /// <summary>
        /// Blocks taken by operations with a machine id, grouped by that id; a machine's entry is
        /// created on its first request and stays after all of its clients leave.
        /// </summary>
        readonly Dictionary<Guid, ClientListBlocking> m_MachinesBlocking = new Dictionary<Guid, ClientListBlocking>();
        /// <summary>
        /// Merged summary over all machines, rebuilt from scratch by RecalcMachineState after every
        /// machine-scoped change.
        /// </summary>
        BlocksStation m_AverageMachinesBlocking = new BlocksStation();
        /// <summary>
        /// Every granted operation by id, across both scopes; the observer scans it for timeouts,
        /// and refusals list its entries.
        /// </summary>
        readonly Dictionary<int, OperationHandler> m_CommonOperationList = new Dictionary<int, OperationHandler>();

        readonly object m_ThisLock = new object();

        // for observing
        readonly TimerCallback m_ObserverDelegate;
        Timer m_ObservingTimer;

        int m_CurrentOpId = 1;

		public DataDispatcher()
        {
            m_ObserverDelegate = new TimerCallback(DoObserving);
            // The first check runs after 200 ms, then every m_TimerValue ms, on a thread-pool
            // thread.
            m_ObservingTimer = new Timer(m_ObserverDelegate, null, 200, m_TimerValue);
        }


        /// <summary>
        /// Grants the operation when its requested state fits with the blocks held by other
        /// clients, registers it under a fresh OperationID and returns true. Otherwise it returns
        /// false, with operationsList naming every registered operation and not only the
        /// conflicting ones. A machine operation is checked against the database-wide state and its
        /// own machine; any other operation is checked against the database-wide state and all
        /// machines.
        /// </summary>
        public bool RequestForOperaton(ref OperationHandler operation, out List<ExceptionOperationDescription> operationsList)
		{
            lock (m_ThisLock)
            {
                if (!operation.RequestedBlockState.HasValue)
                    throw new NullReferenceException("operation.RequestedBlockState");

                operationsList = new List<ExceptionOperationDescription>();

			    BlockState? requestedBlockType = operation.RequestedBlockState;
                BlocksStation ResState = m_AllStructListBlocking.ResultBlockState,
                            resultState = new BlocksStation();
                BlocksStation.MakeResultBlock(ResState, resultState);
                BlocksStation.MakeResultBlock(m_AverageMachinesBlocking, resultState);

                if (!IsCanBlocking(requestedBlockType, GetAllStructStateWithoutClID(operation.CurrentClientHandler.ClientId)))
                {
                    operationsList = GetBlocksList();
                    return false;
                }

                if (operation.MachineId != Guid.Empty)
                {
                            BlocksStation machineState = GetMachineStateWithoutClID(operation.MachineId, operation.CurrentClientHandler.ClientId);
                            // Client and machine entries are added before the check; an empty
                            // client entry's summary is BlockNone, so it adds nothing to later
                            // checks.
                            if (!m_MachinesBlocking.ContainsKey(operation.MachineId))
                                m_MachinesBlocking.Add(operation.MachineId, new ClientListBlocking());
                            Dictionary<int, OneClientBlocking> clientList = m_MachinesBlocking[operation.MachineId].ClientsBlocking;
                            if (!clientList.ContainsKey(operation.CurrentClientHandler.ClientId))
                                clientList.Add(operation.CurrentClientHandler.ClientId, new OneClientBlocking());

                            if (!IsCanBlocking(requestedBlockType, machineState))
                            {
                                operationsList = GetBlocksList();
                                return false;
                            }
                            else
                            {
                                operation.OperationID = GenerateOperationID();
                                clientList[operation.CurrentClientHandler.ClientId].Operations.Add(operation.OperationID, operation);
                                m_CommonOperationList.Add(operation.OperationID, operation);
                                RecalcMachineState(operation.MachineId, operation.CurrentClientHandler.ClientId);
                                return true;
                            }
                }

                // Reached only for operations without a machine id, which must also fit with every
                // machine's blocks held by other clients.
                if (!IsCanBlocking(requestedBlockType, AverageMachinesStateWithoutClID(operation.CurrentClientHandler.ClientId)))
                {
                    operationsList = GetBlocksList();
                    return false;
                }

        		if (!m_AllStructListBlocking.ClientsBlocking.ContainsKey(operation.CurrentClientHandler.ClientId))
                    m_AllStructListBlocking.ClientsBlocking.Add(operation.CurrentClientHandler.ClientId, new OneClientBlocking());
                Dictionary<int, OperationHandler> operationList = m_AllStructListBlocking.ClientsBlocking[operation.CurrentClientHandler.ClientId].Operations;
                operation.OperationID = GenerateOperationID();
                operationList.Add(operation.OperationID, operation);
                m_CommonOperationList.Add(operation.OperationID, operation);
                RecalcAllStructState(operation.CurrentClientHandler.ClientId);

                return true;
            }
        }
        /// <summary>
        /// Lists the name and action of every registered operation. Taking m_ThisLock again is
        /// allowed because a Monitor lock is re-entrant for the thread that holds it, as when
        /// RequestForOperaton calls here under the lock.
        /// </summary>
        List<ExceptionOperationDescription> GetBlocksList()
        {
            List<ExceptionOperationDescription> stringList = new List<ExceptionOperationDescription>();
            lock (m_ThisLock)
            {
                foreach (KeyValuePair<int, OperationHandler> pair in m_CommonOperationList)
                {
                    if (!pair.Value.OperationAction.HasValue)
                        throw new NullReferenceException("pair.Value.OperationAction");
                    ExceptionOperationDescription operationDescription = new ExceptionOperationDescription();
                    operationDescription.OperationName = pair.Value.OperationName;
                    operationDescription.ActionType = (ExceptionOperationActionType)pair.Value.OperationAction.Value;
                    stringList.Add(operationDescription);
                }
            }
            return stringList;
        }

        private void TimeOutExpired(int ClientId)
        {
        }

		/// <summary>
		/// Compatibility table for a request against the merged blocks of others. BlockNone always
		/// passes. BlockForRead needs data at most BlockForRead and structure at most
		/// BlockForStructRead. BlockForWrite needs data at BlockNone and structure at most
		/// BlockForStructRead. BlockForStructRead allows data up to BlockForWrite and structure up
		/// to BlockForStructRead. BlockForStructWrite needs both fields at BlockNone. A null field
		/// fails every comparison and any other value is refused.
		/// </summary>
		private static bool IsCanBlocking(BlockState? RequestedBlockType, BlocksStation CurrentBlockState)
		{
            if (!RequestedBlockType.HasValue)
                throw new ArgumentNullException("RequestedBlockType");
            switch (RequestedBlockType.Value)
			{
                case BlockState.BlockNone:
					return true;
                case BlockState.BlockForRead:
                    if (CurrentBlockState.DataResultBlockState <= BlockState.BlockForRead &&
                        CurrentBlockState.StructResultBlockState <= BlockState.BlockForStructRead)
						return true;
					return false;
                case BlockState.BlockForWrite:
                    if (CurrentBlockState.DataResultBlockState == BlockState.BlockNone &&
                        CurrentBlockState.StructResultBlockState <= BlockState.BlockForStructRead)
						return true;
					return false;
                case BlockState.BlockForStructRead:
                    if (CurrentBlockState.DataResultBlockState <= BlockState.BlockForWrite &&
                        CurrentBlockState.StructResultBlockState <= BlockState.BlockForStructRead)
						return true;
					break;
                case BlockState.BlockForStructWrite:
                    if (CurrentBlockState.DataResultBlockState == BlockState.BlockNone &&
                        CurrentBlockState.StructResultBlockState == BlockState.BlockNone)
						return true;
					break;
			}
			return false;
        }

        /// <summary>
        /// Pre-increments, so with the initial value 1 the first ID is 2; 0 is skipped so that no
        /// operation gets ID 0 once the counter wraps past int.MaxValue in an unchecked context.
        /// </summary>
        private int GenerateOperationID()
        {
            ++m_CurrentOpId;
            if (m_CurrentOpId == 0)
                m_CurrentOpId = 1;

            return m_CurrentOpId;
        }

        /// <summary>
        /// Merged blocks of one machine without ClientId's own: BlockNone when the machine is
        /// unknown, a copy of the machine summary when the client has no entry there, and otherwise
        /// the merge of the other clients' summaries.
        /// </summary>
        private BlocksStation GetMachineStateWithoutClID(Guid MachineId, int ClientId)
        {
            BlocksStation Res = new BlocksStation();
            if (m_MachinesBlocking.ContainsKey(MachineId))
            {
                Dictionary<int, OneClientBlocking> clientList = m_MachinesBlocking[MachineId].ClientsBlocking;
                if (!clientList.ContainsKey(ClientId))
                    return new BlocksStation(m_MachinesBlocking[MachineId].ResultBlockState);

                foreach (KeyValuePair<int, OneClientBlocking> pair in clientList)
                {
                    if (pair.Key != ClientId)
                        BlocksStation.MakeResultBlock(pair.Value.ResultBlockState, Res);
                }
            }
            return Res;
        }

        /// <summary>
        /// Same idea over every machine: a machine where the client has no entry contributes its
        /// whole summary; otherwise only the other clients' summaries count.
        /// </summary>
        private BlocksStation AverageMachinesStateWithoutClID(int ClientId)
        {
            BlocksStation Res = new BlocksStation();
            foreach (KeyValuePair<Guid, ClientListBlocking> pairMachine in m_MachinesBlocking)
            {
                Dictionary<int, OneClientBlocking> clientList = pairMachine.Value.ClientsBlocking;
                if (!clientList.ContainsKey(ClientId))
                {
                    BlocksStation.MakeResultBlock(pairMachine.Value.ResultBlockState, Res);
                }
                else
                    foreach (KeyValuePair<int, OneClientBlocking> pairClient in clientList)
                        if (pairClient.Key != ClientId)
                            BlocksStation.MakeResultBlock(pairClient.Value.ResultBlockState, Res);
            }
            return Res;
        }

        /// <summary>
        /// Database-wide counterpart of GetMachineStateWithoutClID; the copy keeps callers from
        /// changing the stored summary.
        /// </summary>
        private BlocksStation GetAllStructStateWithoutClID(int ClientId)
        {
            if (!m_AllStructListBlocking.ClientsBlocking.ContainsKey(ClientId))
                return new BlocksStation(m_AllStructListBlocking.ResultBlockState);

            BlocksStation Res = new BlocksStation();
            foreach (KeyValuePair<int, OneClientBlocking> pairClient in m_AllStructListBlocking.ClientsBlocking)
            {
                if (pairClient.Key != ClientId)
                    BlocksStation.MakeResultBlock(pairClient.Value.ResultBlockState, Res);
            }
            return Res;
        }

        /// <summary>
        /// Rebuilds the client's summary from its operations, then the database-wide summary from
        /// all clients. When the client has no entry left, the total is rebuilt from the remaining
        /// clients.
        /// </summary>
        private void RecalcAllStructState(int ClientId)
        {
            if (m_AllStructListBlocking.ClientsBlocking.ContainsKey(ClientId))
            {
                Dictionary<int, OperationHandler> operationList = m_AllStructListBlocking.ClientsBlocking[ClientId].Operations;
                BlocksStation Res = new BlocksStation();
                foreach (KeyValuePair<int, OperationHandler> pair in operationList)
                {
                    BlocksStation.MakeResultBlock(pair.Value.RequestedBlockState, Res);
                }
                m_AllStructListBlocking.ClientsBlocking[ClientId].ResultBlockState = new BlocksStation(Res);

                Dictionary<int, OneClientBlocking> clientList = m_AllStructListBlocking.ClientsBlocking;
                // The total is rebuilt from scratch instead of merged into, because
                // MakeResultBlock can only raise fields and a release must be able to lower them.
                m_AllStructListBlocking.ResultBlockState = new BlocksStation();
                foreach (KeyValuePair<int, OneClientBlocking> pair in clientList)
                {
                    BlocksStation.MakeResultBlock(pair.Value.ResultBlockState, m_AllStructListBlocking.ResultBlockState);
                }
            }
            else
            {
                m_AllStructListBlocking.ResultBlockState = new BlocksStation();
                foreach (KeyValuePair<int, OneClientBlocking> pair in m_AllStructListBlocking.ClientsBlocking)
                {
                    BlocksStation.MakeResultBlock(pair.Value.ResultBlockState, m_AllStructListBlocking.ResultBlockState);
                }
            }
        }
    
        /// <summary>
        /// Same rebuild for one machine, followed by the all-machines total. When ReleaseOperation
        /// has dropped the client's last operation, only the machine total and the overall total
        /// are rebuilt. An unknown machine id changes nothing.
        /// </summary>
        private void RecalcMachineState(Guid MachineId, int ClientId)
        {
            if (m_MachinesBlocking.ContainsKey(MachineId))
            {
                Dictionary<int, OneClientBlocking> clientList = m_MachinesBlocking[MachineId].ClientsBlocking;
                if (clientList.ContainsKey(ClientId))
                {
                    BlocksStation Res = new BlocksStation();
                    Dictionary<int, OperationHandler> operationList = clientList[ClientId].Operations;
                    foreach (KeyValuePair<int, OperationHandler> pair in operationList)
                    {
                        BlocksStation.MakeResultBlock(pair.Value.RequestedBlockState, Res);
                    }
                    clientList[ClientId].ResultBlockState = new BlocksStation(Res);
                }
                
                ClientListBlocking CurClientList = new ClientListBlocking();
                foreach (KeyValuePair<int, OneClientBlocking> pair in clientList)
                {
                    BlocksStation.MakeResultBlock(pair.Value.ResultBlockState, CurClientList.ResultBlockState);
                }
                m_MachinesBlocking[MachineId].ResultBlockState = new BlocksStation(CurClientList.ResultBlockState);

                m_AverageMachinesBlocking = new BlocksStation();
                foreach (KeyValuePair<Guid, ClientListBlocking> pair in m_MachinesBlocking)
                {
                    BlocksStation.MakeResultBlock(pair.Value.ResultBlockState, m_AverageMachinesBlocking);
                }
            }
            
        }

        /// <summary>
        /// Restarts the timeout of a registered operation: DoObserving measures TimeOut from
        /// StateTime, so each call postpones expiry by a full TimeOut. Unregistered IDs are
        /// ignored.
        /// </summary>
        public void ResetTimerOperation(OperationHandler operation)
        {
            lock (m_ThisLock)
            {
                    if (m_CommonOperationList.ContainsKey(operation.OperationID))
                        m_CommonOperationList[operation.OperationID].StateTime = DateTime.Now;
            }
        }
        #region TimeOut
        /// <summary>
        /// Undoes RequestForOperaton: removes the operation from its client's list and from the
        /// flat list, drops the client entry once it has no operations left, and rebuilds the
        /// affected summaries. It returns quietly when any entry along the way is missing, so a
        /// second release of the same operation does nothing.
        /// </summary>
        public void ReleaseOperation(OperationHandler operation)
        {
            lock (m_ThisLock)
            {
                if (!m_CommonOperationList.ContainsKey(operation.OperationID))
                    return;
                if (operation.MachineId != Guid.Empty)
				{
                    if (!m_MachinesBlocking.ContainsKey(operation.MachineId))
                        return;
                    Dictionary<int, OneClientBlocking> clientList = m_MachinesBlocking[operation.MachineId].ClientsBlocking;
                    if (!clientList.ContainsKey(operation.CurrentClientHandler.ClientId))
                        return;
                    Dictionary<int, OperationHandler> operationList = clientList[operation.CurrentClientHandler.ClientId].Operations;
					if (!operationList.ContainsKey(operation.OperationID))
						return;
					operationList.Remove(operation.OperationID);
					if (operationList.Count == 0)
                        clientList.Remove(operation.CurrentClientHandler.ClientId);
                    m_CommonOperationList.Remove(operation.OperationID);
                    RecalcMachineState(operation.MachineId, operation.CurrentClientHandler.ClientId);
				}
				else
				{
    				if (!m_AllStructListBlocking.ClientsBlocking.ContainsKey(operation.CurrentClientHandler.ClientId))
						return;
                    Dictionary<int, OperationHandler> operationList = m_AllStructListBlocking.ClientsBlocking[operation.CurrentClientHandler.ClientId].Operations;
					if (!operationList.ContainsKey(operation.OperationID))
						return;
					operationList.Remove(operation.OperationID);
					if (operationList.Count == 0)
                        m_AllStructListBlocking.ClientsBlocking.Remove(operation.CurrentClientHandler.ClientId);
                    m_CommonOperationList.Remove(operation.OperationID);
                    RecalcAllStructState(operation.CurrentClientHandler.ClientId);
				}
            }
        }

        /// <summary>
        /// Raised by DoObserving for each released overdue operation, on the timer thread and while
        /// m_ThisLock is held. Handlers that call back into the dispatcher re-enter the lock on
        /// that thread, and other threads wait until the handlers finish.
        /// </summary>
        public event TimeoutExpiredEventHandler TimeoutExpired;

        protected virtual void OnTimeoutExpired(TimeoutExpiredEventArgs e)
        {
            if (TimeoutExpired != null)
                TimeoutExpired(this, e);
        }

		/// <summary>
		/// Timer callback. TryEnter skips a tick when the lock is busy, so timer threads do not
		/// queue up blocked on it. Overdue operations are collected first because ReleaseOperation
		/// removes entries from m_CommonOperationList, which must not change while it is being
		/// enumerated.
		/// </summary>
		public virtual void DoObserving(Object stateInfo)
		{
            if (System.Threading.Monitor.TryEnter(m_ThisLock))
            {
                try
                {
                    List<OperationHandler> overdueOperationList = new List<OperationHandler>();
                    foreach (KeyValuePair<int, OperationHandler> pair in m_CommonOperationList)
                    {
                        // TimeOut is in milliseconds and 0 means no timeout. With TimeOut 5000 and
                        // StateTime t, the operation is overdue once the clock passes t + 5 s and
                        // is released at the next tick, at most about 2 s later.
                        if (pair.Value.TimeOut != 0)
                        {
                            if (pair.Value.StateTime.AddMilliseconds(pair.Value.TimeOut).CompareTo(DateTime.Now) < 0)
                                overdueOperationList.Add(pair.Value);
                        }
                    }
                    for (int i = 0; i < overdueOperationList.Count; i++)
                    {
                        // The operation is released before the event is raised, so handlers see it
                        // already gone from every list.
                        ReleaseOperation(overdueOperationList[i]);
                        TimeoutExpiredEventArgs e = new TimeoutExpiredEventArgs(overdueOperationList[i]);
                        OnTimeoutExpired(e);
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(m_ThisLock);
                }
            }
		}
        #endregion
	}
}
