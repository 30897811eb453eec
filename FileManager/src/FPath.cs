using System;


namespace FileManager
{
	#region struct FPath
	/// <summary>
	/// Holds a source and a destination path.
	/// </summary>
	public struct FPath
	{
		/// <summary>
		/// Fields are public and unvalidated; either path may be null.
		/// </summary>
		public String sourcePath;
		public String destPath;
	}
	#endregion struct FPath
}
