// Stand-in for the chime player PA_D_FilePlayer.exe: there is no sound device here, so it checks
// that the chime file exists and reports what it would play.
using System;
using System.IO;

namespace Player
{
	public static class Player
	{
		public static int Main(string[] args)
		{
			string file = String.Join(" ", args).Trim('"');
			if (!File.Exists(file))
			{
				Console.Error.WriteLine("Chime file not found: " + file);
				return 1;
			}
			Console.WriteLine("Playing " + file + " (" + new FileInfo(file).Length + " bytes)");
			return 0;
		}
	}
}
