/*
 * Describes a serializable recommendation entry with a code, name and system and usage flags, plus
 * constructors for defaults, explicit values and copying.
 */
using System;

namespace Zenledor.VDEConnectivity
{
  [Serializable]
  public class RecomendationDO:Zenledor.VDEFacade.BaseDO
  {
    #region Attributes

    private int m_code;
    private string m_name;
    private bool m_isUsed;
    private bool m_isSystem=true;

    #endregion

    #region Constructors

    /// <summary>
    /// Defaults are code -1, no name, system entry, and not used.
    /// </summary>
    public RecomendationDO()
      : base()
    {
      Code = -1;
      Name = null;
      IsSystem = true;
      IsUsed = false;
    }

    /// <summary>
    /// Sets IsSystem from the argument, overriding the field's initial true.
    /// </summary>
    public RecomendationDO(int code, string name, bool isSystem, bool isUsed)
    {
      Code = code;
      Name = name;
      IsSystem = isSystem;
      IsUsed = isUsed;
    }

    /// <summary>
    /// Copies the four properties one by one; a null recDO throws NullReferenceException.
    /// </summary>
    public RecomendationDO(RecomendationDO recDO)
    {
      Code = recDO.Code;
      Name = recDO.Name;
      IsSystem = recDO.IsSystem;
      IsUsed = recDO.IsUsed;
    }

    #endregion 

    #region Properties

    public int Code
    {
      get { return m_code; }
      set { m_code = value; }
    }

    public string Name
    {
      get { return m_name; }
      set 
      {
        m_name = value; 
      }
    }
    public bool IsSystem
    {
      get { return m_isSystem; }
      set { m_isSystem = value; }
    }

    public bool IsUsed
    {
      get { return m_isUsed; }
      set { m_isUsed = value; }
    }
    #endregion

    
  }
}
