/*
 * Serializable snapshot of an operation's progress: error, operation and activity names,
 * percentage, and status flags such as ready-for-next, finalised, cancelled, timed-out and
 * has-data. Clone copies all eleven fields into a new instance.
 */
using System;

namespace Zenledor.VDEFacade
{
	#region OperationState

	/// <summary>
    /// OperationState
	/// </summary>
    /// 
	[Serializable]
	public class OperationState : ICloneable 
	{
        #region Fields
		/// <summary>
		/// Set when the operation failed; the controllers here read it once IsFinalised is true.
		/// </summary>
		public Exception Error;
		public bool IsStateValidity;
        public string OperationName = "<none>";
        public string ActivityName = "<none>";
		public bool ReadyForNext;
        public bool IsActivityFinalised;
		public bool IsFinalised;
		public bool IsCanceled;
        public bool IsTimeExpired;
		public bool IsHaveData;
		public int ProgressPercentage;
		#endregion

        #region ICloneable Members
		public object Clone()
		{
			// A shallow copy: the Error reference and the name strings are shared with the
			// original.
			return new OperationState() 
			{ 
				Error=this.Error, 
				IsStateValidity=this.IsStateValidity, 
				ReadyForNext = this.ReadyForNext, 
				IsFinalised=this.IsFinalised, 
				IsCanceled=this.IsCanceled, 
                IsTimeExpired = this.IsTimeExpired,
                IsHaveData = this.IsHaveData, 
				OperationName = this.OperationName, 
                ActivityName = this.ActivityName,
				IsActivityFinalised=this.IsActivityFinalised, 
				ProgressPercentage=this.ProgressPercentage
			};
		}
        #endregion ICloneable Members
	}
	#endregion OperationState
}
