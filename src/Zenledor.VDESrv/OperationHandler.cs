using System;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Per-operation settings; the nullable fields stay null until the operation sets them.
    /// </summary>
    class OperationHandler
    {
        public int OperationID;
        public int TimeOut; //значением этого член является время до окончания действия операции (если меньше нуля, то бесконечность)
        public ReqRights? Rights;
        public BlockState? RequestedBlockState; //блокируемое/запрошенное состояние структуры
        public LengthOfOperationType LengthOfOperation;
        public OperationActionType? OperationAction;
        public OperationWriteEventLogType OperationWriteEventLog;
        public string OperationName = "<None>";
        public ClientHandler CurrentClientHandler = new ClientHandler();
        public DateTime StateTime = DateTime.Now;
        public Guid MachineId = Guid.Empty;
    }
}
