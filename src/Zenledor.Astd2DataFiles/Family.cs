/*
 * Wraps a family's properties object and its member tags. The member array starts empty and is
 * replaced through the internal setter. CreateFamilyMembers always throws NotSupportedException.
 */
using System;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;

namespace Zenledor.Astd2DataFiles
{
	/// <summary>
	/// Summary description for Family.
	/// </summary>
	internal class Family : TndBBObjectBase, IFamily
	{
		readonly DomainObjects.Family m_FamilyProperties;
		Tag[] m_FamilyMembers;
		
		internal Family(Astd2TndBBFilesBase file)
			:
			base(file)
		{
			m_FamilyProperties = new DomainObjects.Family();
			// An empty array, so callers can enumerate FamilyMembers before any members are
			// assigned.
			m_FamilyMembers = new Tag[0];
		}
		public DomainObjects.Family FamilyProperties { get { return m_FamilyProperties; } }
		public Tag[] FamilyMembers
		{
			get { return m_FamilyMembers; }
			internal set { m_FamilyMembers = value; }
		}

		public Tag[] CreateFamilyMembers(uint size)
		{
			throw new NotSupportedException();
		}
	}
}
