/*
 * Four distinct report increment values, with longer aliases that share their numbers.
 */
namespace Zenledor.VDEConnectivity
{
    public enum InspRepIncrementType
    {
        None = 0,
        Base = 1,
        Prev = 2,
        Date = 3,
        CurrentAndPreviousInspections = Prev,
        CurrentAndPreviousBasicInspections = Base,
        CurrentAndPreviousByDate = Date,
        /// <summary>
        /// Week equals Date (3), so a switch cannot list both as cases.
        /// </summary>
        Week = Date,
    }
}
