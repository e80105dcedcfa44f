/*
 * Serializable holder for a reference item: a name, a short name, an abbreviation and an integer
 * ID, each a plain get/set property over a private field with no checks.
 */
using System;
using System.Windows.Forms;
using Zenledor.DomainObjects;

namespace Zenledor.RouteEditor
{
	#region Describing structures

	[Serializable] public class RERefTItem
	{
		private string m_Name;
		public string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				m_Name = value;
			}
		}

		private string m_ShortName;
		public string ShortName
		{
			get
			{
				return m_ShortName;
			}
			set
			{
				m_ShortName = value;
			}
		}

		private string m_Abbrev;
		public string Abbrev
		{
			get
			{
				return m_Abbrev;
			}
			set
			{
				m_Abbrev = value;
			}
		}

		private int m_ID;
		public int ID
		{
			get
			{
				return m_ID;
			}
			set
			{
				m_ID = value;
			}
		}
	}

	#endregion
}
