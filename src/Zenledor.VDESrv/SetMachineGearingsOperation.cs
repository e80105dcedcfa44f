/*
 * Configures a structure-write operation for the gearings of one point setting of a machine
 * element. It stores the machine, element and point setting IDs and the GearingDO list for
 * DoExecute.
 */
using Zenledor.DomainObjects;
using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.VDEFacade;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    internal sealed class SetMachineGearingsOperation : BaseOperation
    {
        private readonly Guid m_MachineID;
        private readonly Guid m_MachineElementID;
        private readonly Guid m_PointSettingID;
        private readonly List<GearingDO> m_Gearings;

        public SetMachineGearingsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid machineElementID, Guid pointSettingID, List<GearingDO> gearings)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("SetMachineGearingsOperation");
            // Declared a structure write that requests BlockForStructWrite with rights E.
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;

            m_MachineID = machineID;
            m_MachineElementID = machineElementID;
            m_PointSettingID = pointSettingID;
            // The caller's list is stored by reference, so later changes to it are seen by the
            // operation.
            m_Gearings = gearings;
        }

        public override void DoExecute()
        {
        }
    }
}
