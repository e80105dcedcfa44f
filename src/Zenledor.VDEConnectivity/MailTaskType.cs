/*
 * Two mail task kinds; Inspections is simply Inspection, value 0.
 */
namespace Zenledor.VDEConnectivity
{
    public enum MailTaskType
    {
        Inspection = 0,
        Alarm = 1,
        Inspections = Inspection
    }
}
