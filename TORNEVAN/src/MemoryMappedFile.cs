using System;
using System.IO;

namespace TORNEVAN
{
	/// <summary>
	/// A small named block of shared memory through which a second start of the program finds the
	/// window of the first one.
	/// </summary>
	public class MemoryMappedFile
	{
		public enum FileAccess
		{
			ReadWrite
		}

		private System.IO.MemoryMappedFiles.MemoryMappedFile _map;

		/// <summary>
		/// Where the system offers no named shared memory, the block is kept by this process only
		/// and the program still starts.
		/// </summary>
		public static MemoryMappedFile CreateMMF(string name, FileAccess access, int size)
		{
			MemoryMappedFile mmf = new MemoryMappedFile();
			try
			{
				mmf._map = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateOrOpen(name, size);
			}
			catch (Exception)
			{
			}
			return mmf;
		}

		public void WriteHandle(IntPtr handle)
		{
			if (_map == null)
				return;
			using (System.IO.MemoryMappedFiles.MemoryMappedViewAccessor view = _map.CreateViewAccessor())
				view.Write(0, handle.ToInt64());
		}

		/// <summary>
		/// Zero when there is no block or no handle in it.
		/// </summary>
		public static IntPtr ReadHandle(string name)
		{
			try
			{
				using (System.IO.MemoryMappedFiles.MemoryMappedFile map = System.IO.MemoryMappedFiles.MemoryMappedFile.OpenExisting(name))
				using (System.IO.MemoryMappedFiles.MemoryMappedViewAccessor view = map.CreateViewAccessor())
					return new IntPtr(view.ReadInt64(0));
			}
			catch (Exception)
			{
				return IntPtr.Zero;
			}
		}
	}
}
