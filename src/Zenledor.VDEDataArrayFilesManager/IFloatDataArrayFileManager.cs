using System;
using System.Threading;


namespace Zenledor.VDEDataArrayFilesManager
{
	/// <summary>
	/// Stores float arrays (waves) in files, one file per identifier, each array under its data id.
	/// </summary>
	public interface IFloatDataArrayFileManager
	{
		void SetParameterData(FileIdentifier fi, Guid dataId, float[] aData);

		float[] GetParameterData(FileIdentifier fi, Guid dataId);

		void DeleteData(GetLinkedDataIDsDelegate getLinkedDataIDs, ManualResetEvent stopEvent);

		void ClearEmpty(ManualResetEvent stopEvent);

		void ClearAll();
	}
}
