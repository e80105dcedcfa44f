/*
 * Exception whose message is the text StringLoader.GetString returns for a resource string id,
 * optionally wrapping an inner cause.
 */
using System;
using System.Text;
using Zenledor.AstdFilesCommon.Astd2Inspection.Raw;

namespace Zenledor.AstdFilesCommon
{
    public sealed class AstdCommonFileException : Exception
    {
        public AstdCommonFileException(string ResStrID, Exception cause)
            : base(StringLoader.GetString(ResStrID), cause)
        { }
        
        public AstdCommonFileException(string ResStrID)
            : base(StringLoader.GetString(ResStrID))
        { }
    }
}
