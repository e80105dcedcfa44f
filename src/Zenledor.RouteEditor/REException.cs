/*
 * Exception type that only code in this assembly can construct, from a message.
 */
#region Using directives

using System;

#endregion

namespace Zenledor.RouteEditor
{
    public class REException : Exception
    {
        internal REException(String message)
            :base(message)
        {
            
        }
    }
}
