using System;
using System.IO;

namespace FileManager
{
	/// <summary>
	/// Comma separated export file, one record per Add.
	/// </summary>
	public class CSVFile
	{
		private StreamWriter _writer;

		public bool Create(string fileName)
		{
			_writer = new StreamWriter(fileName, false, FileManagerUtil.FileEncoding);
			return true;
		}

		public void Add(string[] fields)
		{
			string[] quoted = new string[fields.Length];
			for (int i = 0; i < fields.Length; i++)
			{
				string field = (fields[i] == null) ? "" : fields[i];
				if (field.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0)
					field = "\"" + field.Replace("\"", "\"\"") + "\"";
				quoted[i] = field;
			}
			_writer.WriteLine(String.Join(",", quoted));
		}

		public void Close()
		{
			if (_writer != null)
				_writer.Close();
			_writer = null;
		}
	}
}
