/*
 * Holds a minimum and maximum float whose setters can be locked: after SetModifyFags(false), any
 * write throws NotSupportedException, while reads still work.
 */
using System;

namespace Zenledor.Astd3DataFiles
{
	internal sealed class FloatBoundaries:IFloatBoundaries
	{
		/// <summary>
		/// Starts as true, so a newly built instance accepts writes until it is locked.
		/// </summary>
		private bool  m_fCanModify = true;
		public FloatBoundaries()
		{
			
		}

		private float m_MinFloat;
		public float MinFloat
		{
			get {return m_MinFloat;}
			set {this.CheckModify(); m_MinFloat = value;}
		}
	
		private float m_MaxFloat;
		public float MaxFloat
		{
			get {return m_MaxFloat;}
			set {this.CheckModify(); m_MaxFloat = value;}
		}


		internal void SetModifyFags(bool fCanModify)
		{
			m_fCanModify = fCanModify;
		}

		/// <summary>
		/// Called by both setters before they store a value, so a locked instance keeps its old
		/// values.
		/// </summary>
		internal void CheckModify()
		{
			if(!m_fCanModify)
			{
				throw new NotSupportedException();
			}
		}

	}
}
