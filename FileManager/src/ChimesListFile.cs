using System;

namespace FileManager
{
	/// <summary>
	/// Chime list: category " " with the count under key " " and the names under chime01..chime99.
	/// It is read and written like the pattern file.
	/// </summary>
	public class ChimesListFile : PatternFile
	{
		public INIFile ChimesList
		{
			get { return Patterns; }
			set { Patterns = value; }
		}
	}
}
