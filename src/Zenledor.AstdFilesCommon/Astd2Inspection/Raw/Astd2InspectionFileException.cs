/*
 * Thrown for inspection-file errors; both constructors take a resource string ID and use the text
 * that StringLoader.GetString returns for it as the message, with or without an inner cause.
 */
using System;

namespace Zenledor.AstdFilesCommon.Astd2Inspection.Raw
{
  #region Class Astd2InspectionFileException

  /// <summary>
  /// <para>Summary description for Astd2InspectionFileException. </para>
  /// </summary>
  public sealed class Astd2InspectionFileException : Exception
  {
    public Astd2InspectionFileException(string ResStrID, Exception cause)
      : base(StringLoader.GetString(ResStrID), cause)
    {
    }

    public Astd2InspectionFileException(string ResStrID)
      : base(StringLoader.GetString(ResStrID))
    {
    }
  }

  #endregion
}
