/*
 * Collects shared constants for the VDF objects, and through VdfParameterOwnersScriptObject lets
 * COM scripts read three VdfParameterOwners enum members as plain integers under fixed dispatch
 * IDs.
 */
using System.Runtime.InteropServices;
using System;

namespace Zenledor.VDFObjects
{
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  public class VdfParameterOwnersScriptObject
  {
    [DispId(1)]
    public int ParamOwnerNone { get { return (int)VdfParameterOwners.paramOwnerNone; } }
    [DispId(2)]
    public int ParamOwnerWave { get { return (int)VdfParameterOwners.paramOwnerWave; } }
    [DispId(3)]
    public int ParamOwnerEnvelope { get { return (int)VdfParameterOwners.paramOwnerEnvelope; } }
  }

  public static class VdfConsts
  {
    public const string VdfManagerName = "VD";

    public const int VdfUndefinedID = -1;
    public static DateTime VdfUndefinedTime = DateTime.MinValue;

    public const int VdfExpertAppID = 1;
    public const int VdfScadaAppID = 2;

    /// <summary>
    /// DISPID_NEWENUM (-4) and DISPID_VALUE (0) are the standard COM dispatch IDs for a
    /// collection's enumerator and its default member.
    /// </summary>
    public const int DISPID_NEWENUM = -4;
    public const int DISPID_VALUE = 0;
    public const int DISPID_COUNT = 1;

    /// <summary>
    /// 1899-12-30 is day zero of the OLE Automation date format.
    /// </summary>
    public static readonly DateTime MinDateTime = new System.DateTime(1899, 12, 30, 0, 0, 0);
    public static readonly DateTime MaxDateTime = new System.DateTime(9999, 12, 31, 23, 59, 59);
  }
}
