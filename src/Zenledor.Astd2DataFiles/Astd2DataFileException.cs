/*
 * Exception type the trend file readers throw for invalid or unreadable data.
 */
using System;

namespace Zenledor.Astd2DataFiles
{
    public class Astd2DataFileException : Exception
    {
        public Astd2DataFileException( string message ) : base( message )
        {
        }
    }
}
