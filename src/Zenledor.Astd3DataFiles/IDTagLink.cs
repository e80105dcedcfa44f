/*
 * Implements the ID-tag link: a Guid with begin and end Tags that start as new empty Tags, so
 * neither is null until replaced.
 */
using System;
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
	internal class IDTagLink : TndBBObjectBase, IASTD3IDTagLink
	{
		private Guid		m_ID;
		private Tag			m_BeginTag;
		private Tag			m_EndTag;

		internal IDTagLink(Astd3TndBBFilesBase file)
            : base(file)
		{
			m_BeginTag			= new Tag();
			m_EndTag			= new Tag();
		}

		public Guid ID
		{
			get
			{
				return m_ID;
			}
			set
			{
                CheckModify();
                m_ID = value;
			}
		}

		public Tag BeginTag
		{
			get
			{
				return m_BeginTag;
			}
			// Reachable only through the class, since the interface exposes getters only; like the
			// ID setter, it runs CheckModify first.
			set
			{	
                CheckModify();
                m_BeginTag = value;
			}
		}

		public Tag EndTag
		{
			get
			{
				return m_EndTag;
			}
			set
			{
                CheckModify();
                m_EndTag = value;
            }
		}
	}
}
