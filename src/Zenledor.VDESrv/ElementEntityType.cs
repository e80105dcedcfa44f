/*
 * Three entity kinds. MachineModelElement is another name for MachineElementModel, and both equal
 * 1.
 */
namespace Zenledor.VDESrv
{
    internal enum ElementEntityType
    {
        ElementModel, MachineElementModel, MachineModel, MachineModelElement = MachineElementModel
    }
}
