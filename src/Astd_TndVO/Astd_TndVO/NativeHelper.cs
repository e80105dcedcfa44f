/*
 * Declares an empty internal class with just a parameterless constructor.
 */
namespace Astd_TndVO
{
    using System.Windows.Forms;

    internal class NativeHelper
    {
        public NativeHelper()
        {

        }
    }
}
