using System;
using System.IO;
using System.Windows.Forms;

namespace ErrorLogger
{
	/// <summary>
	/// Kind of an entry of the error log.
	/// </summary>
	public enum LogType
	{
		FILE,
		ERR,
		INFO,
		Exception,
		MethodResult,
		TORNEVAN
	}

	/// <summary>
	/// Writes errors to the log file of the program and shows them to the user.
	/// </summary>
	public class ErrorLog
	{
		public static string ApplicationName = "";

		/// <summary>
		/// The log file, in the user's application data folder.
		/// </summary>
		public static string LogFile
		{
			get
			{
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ApplicationName + "Error.log");
			}
		}

		public static void Write(LogType type, Exception ex)
		{
			Write(type, ex.ToString());
		}

		/// <summary>
		/// Never throws: it is called from catch blocks.
		/// </summary>
		public static void Write(LogType type, string text)
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
				File.AppendAllText(LogFile, String.Format("{0:yyyy-MM-dd HH:mm:ss} {1}: {2}{3}", DateTime.Now, type, text, Environment.NewLine));
			}
			catch (Exception)
			{
			}
		}

		public static void Show(LogType type, Exception ex)
		{
			Show(type, ex.Message);
		}

		public static void Show(LogType type, string text)
		{
			MessageBox.Show(text, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
