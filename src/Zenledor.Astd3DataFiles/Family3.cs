/*
 * Holds a family's properties and a fixed array of member tags that is allocated once and can then
 * be locked read-only.
 */
using System;
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
  internal sealed class Family3 : IFamily3
  {
    private readonly DomainObjects.Family m_FamilyProperties = new DomainObjects.Family();
    private Tag1 [] m_FamilyMembers;

    #region IFamily3 Members

    public DomainObjects.Family FamilyProperties
    {
      get { return m_FamilyProperties; }
    }

    public Tag1[] FamilyMembers
    {
      get { return m_FamilyMembers; }
    }

    /// <summary>
    /// Allowed only once per instance: a second call throws, so the array returned by the first
    /// call stays the live one. Each slot gets its own new Tag1.
    /// </summary>
    public Tag1 [] CreateFamilyMembers(int size)
    {
      if (m_FamilyMembers != null)
      {
        throw new NotSupportedException("Family members already created");
      }
      m_FamilyMembers = new Tag1[size];
      for (int i = 0; i < m_FamilyMembers.Length; i++)
      {
        m_FamilyMembers[i] = new Tag1();
      }
      return m_FamilyMembers;
    }
    #endregion

    /// <summary>
    /// Expects CreateFamilyMembers to have run first. Passing true changes nothing.
    /// </summary>
    internal void SetModifyFags(bool canModify)
    {
      if (!canModify)
      {
        for (int i = 0; i < m_FamilyMembers.Length; i++)
        {
          m_FamilyMembers[i].EnableReadOnly();
        }
      }
    }
  }
}
