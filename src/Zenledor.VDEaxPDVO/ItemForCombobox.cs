/*
 * Combo box item that shows either a structure node's name or a fixed name. Equals and GetHashCode
 * compare node items by node identifier and name-only items by name. CustomComboBoxColumn builds
 * name-only items from typed text and relies on the displayed string for matching.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEHModel;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEaxPDVO
{
	/// <summary>
	/// Combo box item that wraps a structure node or a default name.
	/// </summary>
	public class ItemForCombobox
	{
		/// <summary>
		/// Shown when no node is set; stays empty for items built from a node.
		/// </summary>
		private readonly string m_DefaultName = "";
		/// <summary>
		/// Node items copy the node's identifier. Name items get a new Guid or the one passed in.
		/// Equals ignores this field, so two name items with the same name but different
		/// identifiers compare equal.
		/// </summary>
		public readonly Guid Identifier;
		public StructNode Node;
		public List<PointDO> SubItems = new List<PointDO>();
		
		public ItemForCombobox(StructNode node)
		{
			Node = node;
			Identifier = Node.Identifier;
		}
		
		public ItemForCombobox(string defName)
		{
			m_DefaultName = defName;
			Identifier = Guid.NewGuid();
		}
		
		public ItemForCombobox(string defName, Guid identifier)
		{
			m_DefaultName = defName;
			Identifier = identifier;
		}
		public string Name
		{
			get { return ToString(); }
		}
		
		
		/// <summary>
		/// The combo displays this string and FindStringExact matches against it.
		/// </summary>
		public override string ToString()
		{
			if (Node == null)
				return m_DefaultName;
			return Node.NodeName;
		}
		
		/// <summary>
		/// A node item never equals a name-only item, even when their displayed names are the same.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (!(obj is ItemForCombobox)) return false;
			ItemForCombobox ci = (ItemForCombobox)obj;
			if (ci.Node == null && Node == null)
				return ci.m_DefaultName == m_DefaultName;
			if (ci.Node == null && Node != null) return false;
			if (ci.Node != null && Node == null) return false;
			return ci.Node.Identifier == Node.Identifier;
		}
		
		public override int GetHashCode()
		{
			// Follows Equals: node items hash by node identifier, default items by name.
			if (Node == null)
				return m_DefaultName == null ? 0 : m_DefaultName.GetHashCode();
			return Node.Identifier.GetHashCode();
		}
	}
}
