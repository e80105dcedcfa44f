/*
 * Declares a parameterless callback that returns nothing.
 */
namespace Zenledor.VDEConnectivity
{
    public delegate void ShowNoDataDelegate();
}
