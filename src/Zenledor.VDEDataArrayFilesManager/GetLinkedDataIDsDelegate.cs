using System;
using System.Collections.Generic;


namespace Zenledor.VDEDataArrayFilesManager
{
	/// <summary>
	/// Returns, per file, the data ids still linked (referenced) in the database; a file's data
	/// with ids not listed may be deleted.
	/// </summary>
	public delegate Dictionary<FileIdentifier, Dictionary<Guid, object>> GetLinkedDataIDsDelegate();
}
