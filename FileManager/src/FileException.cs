using System;

namespace FileManager
{
	/// <summary>
	/// A work file or project could not be read, written or found.
	/// </summary>
	public class FileException : Exception
	{
		public FileException(string message) : base(message)
		{}

		public FileException(string message, Exception inner) : base(message, inner)
		{}
	}
}
