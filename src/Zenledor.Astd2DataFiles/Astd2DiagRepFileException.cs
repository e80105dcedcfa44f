using System;

namespace Zenledor.Astd2DataFiles
{
    /// <summary>
    /// Raised by Astd2DiagReportFile when a diagnostic report file cannot be read.
    /// </summary>
    public class Astd2DiagRepFileException : Astd2DataFileException
    {
        public Astd2DiagRepFileException( string message ) : base( message )
        {
        }
    }
}
