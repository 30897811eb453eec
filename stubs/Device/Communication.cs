// Stand-in for the serial link to the device, which is not attached here: the device keeps what
// it receives as files in a folder. Results: 200 success, anything else fails with a text.
using System;
using System.IO;

namespace TORNEVAN
{
	public class Communication
	{
		private const long Success = 200;
		private const long Failure = 500;
		private readonly string _deviceFolder;
		private bool _connected;

		/// <param name="deviceFolder">the folder that stands for the device's storage</param>
		public Communication(string deviceFolder)
		{
			_deviceFolder = deviceFolder;
		}

		/// <summary>
		/// Accepts the ports named COM1, COM2, ... only.
		/// </summary>
		public long Connect(string comPort, uint baudRate, uint dataBits, uint stopBits, uint parity, uint flowControl, int timeout, int retry, ref string errorMessage)
		{
			int number;
			if (comPort == null || !comPort.StartsWith("COM") || !Int32.TryParse(comPort.Substring(3), out number) || number < 1)
			{
				errorMessage = "Unknown port: " + comPort;
				return Failure;
			}
			Directory.CreateDirectory(_deviceFolder);
			_connected = true;
			errorMessage = "";
			return Success;
		}

		/// <summary>
		/// Stores the file under its own name on the device.
		/// </summary>
		public long SendFile(string srcFile, ref string errorMessage)
		{
			if (!_connected)
			{
				errorMessage = "Not connected to the device.";
				return Failure;
			}
			if (!File.Exists(srcFile))
			{
				errorMessage = "File not found: " + srcFile;
				return Failure;
			}
			File.Copy(srcFile, Path.Combine(_deviceFolder, Path.GetFileName(srcFile.Replace('\\', '/'))), true);
			errorMessage = "";
			return Success;
		}
	}
}
