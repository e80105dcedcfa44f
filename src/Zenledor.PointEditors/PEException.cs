/*
 * Exception type for this library, constructible only inside its own assembly.
 */
using System;

namespace Zenledor.PointEditors
{
    public class PEException : Exception
    {
        internal PEException(string message)
            : base(message)
        {
        }
    }
}
