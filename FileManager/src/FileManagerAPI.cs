/*
 * SetUpFile keeps eleven byte settings and eight relay names in memory and stores them as a flat
 * binary record. The record holds the eleven bytes in a set order, followed by eight name fields
 * of RelayNameLength bytes each. Create, Save and SaveAs all go through SaveFile, which rewrites
 * the whole file. Open and Refresh go through PopulateValuesFromFile, which must read the fields
 * back in exactly the same order. YearFile wraps an INIFile with a year and month entry, loading
 * it with INIFile.ReadIni and writing it with INIFile.WriteIni. Both classes track the current
 * path in _fileName; Close only clears it, and Save returns false while it is empty.
 */
using System;
using System.IO;
using System.Text;
#region Namespace Declaration
namespace FileManager
{
	#region struct RecentProject
	/// <summary>
	/// A value type holding a project's name, path and date; assigning it copies all three fields.
	/// </summary>
	public struct RecentProject
	{
		public string Name;
		public string Path;
		public DateTime Date;
	}
	#endregion

	#region class SetUpFile
	#region Class Description
	/// <summary>
	/// This class is used to create, open, save and close setup files.
	/// </summary>
	#endregion

	public class SetUpFile
	{
		#region Private Members
		// Setup file name
		private string _fileName;
		// LCD Back Light setting
		private byte _lcdBackLightSetting;
		// Auto start setting	
		private byte _autoStartSetting;
		// Amp sync time setting
		private byte _ampSyncTime;
		// Output level setting
		private byte _outputLevel;
		// Serial port (SerialPort) setting
		private byte _serialPort;
		// Protocol setting
		private byte _protocol;

		/// <summary>
		/// These bytes are written and read one per field, directly after _protocol and in this
		/// order, so any new byte setting must go in the same position in both SaveFile and
		/// PopulateValuesFromFile.
		/// </summary>
		private byte _fadeLevel;
		private byte _fadeInCurve;
		private byte _fadoWat;
		private byte _fadeOutCurve;
		private byte _reserve;
		/// <summary>
		/// The setters store at most RelayNameLength - 1 characters. When each character encodes to
		/// one byte, this leaves at least one zero byte at the end of each saved field, which
		/// Length uses as the end marker when reading.
		/// </summary>
		private string _ry1Name;
		private string _ry2Name;
		private string _ry3Name;
		private string _ry4Name;
		private string _ry5Name;
		private string _ry6Name;
		private string _ry7Name;
		private string _ry8Name;
		#endregion Private Members

		#region Public Members
		/// <summary>
		/// The byte properties only pass values through, with no range check, so any value from 0
		/// to 255 is stored and saved as is.
		/// </summary>
		public byte LCDBackLightSetting
		{
			get{return _lcdBackLightSetting;}
			set{_lcdBackLightSetting = value;}
		}
		public byte AutoStartSetting
		{
			get{return _autoStartSetting;}
			set{_autoStartSetting = value;}
		}
		public byte AmpSyncTime
		{
			get{return _ampSyncTime;}
			set{_ampSyncTime = value;}
		}
		public byte OutputLevel
		{
			get{return _outputLevel;}
			set{_outputLevel = value;}
		}
		public byte SerialPort
		{
			get{return _serialPort;}
			set{_serialPort = value;}
		}
		public byte Protocol
		{
			get{return _protocol;}
			set{_protocol = value;}
		}
		public byte FadeLevel
		{
			get{return _fadeLevel;}
			set{_fadeLevel = value;}
		}
		public byte FadeInCurve
		{
			get{return _fadeInCurve;}
			set{_fadeInCurve = value;}
		}
		public byte FadoWat
		{
			get{return _fadoWat;}
			set{_fadoWat = value;}
		}
		public byte FadeOutCurve
		{
			get{return _fadeOutCurve;}
			set{_fadeOutCurve = value;}
		}
		public byte Reserve
		{
			get{return _reserve;}
			set{_reserve = value;}
		}
		public string RY1Name
		{
			get{return _ry1Name;}
			set
			{
				// If RelayNameLength were 8, a 10-character name would keep its first 7
				// characters, an 8-character name would also drop to 7, and a 7-character name
				// would stay whole. A null value fails on value.Length. RY2Name to RY8Name below
				// use the same rule.
				if(value.Length >= FileManagerUtil.RelayNameLength)
					_ry1Name = value.Substring(0, FileManagerUtil.RelayNameLength - 1);
				else
					_ry1Name = value;					
			}
		}
		public string RY2Name
		{
			get{return _ry2Name;}
			set
			{
				if(value.Length >= FileManagerUtil.RelayNameLength)
					_ry2Name = value.Substring(0, FileManagerUtil.RelayNameLength - 1);
				else
					_ry2Name = value;					
			}
		}
		public string RY3Name
		{
			get{return _ry3Name;}
			set
			{
				if(value.Length >= FileManagerUtil.RelayNameLength)
					_ry3Name = value.Substring(0, FileManagerUtil.RelayNameLength - 1);
				else
					_ry3Name = value;					
			}
		}
		public string RY4Name
		{
			get{return _ry4Name;}
			set
			{
				if(value.Length >= FileManagerUtil.RelayNameLength)
					_ry4Name = value.Substring(0, FileManagerUtil.RelayNameLength - 1);
				else
					_ry4Name = value;					
			}
		}
		public string RY5Name
		{
			get{return _ry5Name;}
			set
			{
				if(value.Length >= FileManagerUtil.RelayNameLength)
					_ry5Name = value.Substring(0, FileManagerUtil.RelayNameLength - 1);
				else
					_ry5Name = value;					
			}
		}
		public string RY6Name
		{
			get{return _ry6Name;}
			set
			{
				if(value.Length >= FileManagerUtil.RelayNameLength)
					_ry6Name = value.Substring(0, FileManagerUtil.RelayNameLength - 1);
				else
					_ry6Name = value;					
			}
		}
		public string RY7Name
		{
			get{return _ry7Name;}
			set
			{
				if(value.Length >= FileManagerUtil.RelayNameLength)
					_ry7Name = value.Substring(0, FileManagerUtil.RelayNameLength - 1);
				else
					_ry7Name = value;					
			}
		}
		public string RY8Name
		{
			get{return _ry8Name;}
			set
			{
				if(value.Length >= FileManagerUtil.RelayNameLength)
					_ry8Name = value.Substring(0, FileManagerUtil.RelayNameLength - 1);
				else
					_ry8Name = value;					
			}
		}
		#endregion  Public Members
		/// <summary>
		/// Instantiates the SetUpFile
		/// </summary>
		/// <param name="file">The name of the setup file to be 
		/// Instantiated.</param>
		public SetUpFile(string file)
		{
			// Initialize the empty file name
			if(file != null)
				_fileName = file;
			else
				_fileName = String.Empty;
			// Set default attribute values.
			PopulateDefaultValues();
			// Save the attribute values to the file.
			// This also creates the file 
			SaveFile();
		}// public SetUpFile(string file)

		/// <summary>
		/// Loads defaults only and touches no file. With an empty name, Save, SaveAs and Refresh
		/// return false until Create or Open sets a path.
		/// </summary>
		public SetUpFile()
		{
			// Initialize the empty file name
			_fileName = String.Empty;
			PopulateDefaultValues();
		}//public SetUpFile()

		/// <summary>
		/// Creates the file with default values
		/// </summary>
		public bool Create(string fileName)
		{
			// A null argument keeps the current _fileName, while an empty string returns false. If
			// both the argument is null and _fileName is empty, the FileStream fails and surfaces
			// as a FileException.
			if(fileName != null)
			{
				if(fileName.Length == 0)
				{
					return false;
				}
				_fileName = fileName;
			}
			try
			{
				// Create or truncate the file
				FileStream fs = new FileStream(_fileName, FileMode.Create);

				// Set up default values
				fs.Close();
				// Defaults are reset before saving, so Create discards any values set in memory.
				// The stream opened above only creates or truncates the file, and SaveFile
				// truncates it again anyway.
				PopulateDefaultValues();
				SaveFile();

				return true;
			}		
			catch(Exception ex)
			{
				// Clearing the name on failure makes later Save and SaveAs calls return false
				// instead of writing to the failing path.
				_fileName = String.Empty;
				throw new FileException(
					FileManagerUtil.GetMessage("SETUP_CREATE_ERR"), ex);
			}	
		}

		/// <summary>
		/// Opens the file
		/// </summary>
		/// <param name="fileName">The name of the file</param>
		/// <returns>True</returns>
		/// <exception cref="FileException">If an error occurred when accessing the
		/// file</exception>
		public bool Open(string fileName)
		{	
			// A null argument reopens the current file, which is how Refresh works. An empty
			// string returns false and leaves all state unchanged.
			string fileToOpen;
			if(fileName == null)
			{
				// If no name was previously provided then exit
				if(_fileName.Length == 0)
				{
					return false;
				}
				fileToOpen = _fileName;
			}	
			else
			{
				if(fileName.Length == 0)
					return false;
				fileToOpen = fileName;
			}
		
			// The name is set before reading because PopulateValuesFromFile opens _fileName
			// itself. If the read fails, the name is cleared again below.
			_fileName = fileToOpen;
			
			try
			{
				PopulateValuesFromFile();
				return true;
			}		
			catch(FileException ex)
			{
				// PopulateValuesFromFile wraps every error in a FileException, so this catch sees
				// every failed read. Fields read before the error keep their new values.
				_fileName = String.Empty;
				throw ex;
			}	
		}

		/// <summary>
		/// Saves any changes made to the file
		/// </summary>
		/// <exception cref="FileException">If there is a problem writing the file</exception>
		public bool Save()
		{
			if(_fileName.Length == 0)
				return false;
			SaveFile();
			return true;
		}

		/// <summary>
		/// Save file with another name
		/// </summary>
		/// <throws>FileException</throws>
		public bool SaveAs(string file)
		{
			// Checks the target and current names first: a null or empty target, or no current
			// file, returns false without writing anything.
			if(file == null || file.Length == 0)
				return false;
			if(_fileName.Length == 0)
				return false;
			try
			{
				// Save current file
				SaveFile();
				// The current file is saved first and then copied over the target, replacing it.
				// _fileName keeps the old path, so later Save calls still write to the original
				// file.
				FileInfo fileInfo = new FileInfo(_fileName);
				fileInfo.CopyTo(file, true);
			}
			catch(Exception exp)
			{
				throw new FileException(
					FileManagerUtil.GetMessage("SETUP_SAVEAS_ERR"), exp);
			}
			return true;
		}
		
		/// <summary>
		/// Closes the file
		/// </summary>
		/// <throws>FileException</throws>
		public void Close()
		{
			// Only forgets the path; the setting values stay in memory until defaults or a file
			// reload replace them.
			_fileName = String.Empty;
		}

		/// <summary>
		/// Reloads the attribute values with the engine
		/// settings of the file  
		/// </summary>
		public bool Refresh()
		{
			// Rereads the current file and discards unsaved changes in memory. It returns false
			// when no file name is set.
			return Open(null);
		}

		/// <summary>
		/// Populates the class members with default values
		/// </summary>
		private void PopulateDefaultValues()
		{
			_lcdBackLightSetting	= 0;
			_autoStartSetting		= 0;
			_ampSyncTime			= 5;
			_outputLevel			= 5;
			_serialPort				= 0;
			_protocol				= 0;
			_fadeLevel				= 4;
			_fadeInCurve				= 4;
			_fadoWat				= 4;
			_fadeOutCurve			= 4;
			_reserve				= 0;
			// The names are assigned through the properties rather than the fields, so the default
			// message texts are truncated just like user input.
			RY1Name					= FileManagerUtil.GetMessage("ID_SETUP_RY1");
			RY2Name					= FileManagerUtil.GetMessage("ID_SETUP_RY2");
			RY3Name					= FileManagerUtil.GetMessage("ID_SETUP_RY3");
			RY4Name					= FileManagerUtil.GetMessage("ID_SETUP_RY4");
			RY5Name					= FileManagerUtil.GetMessage("ID_SETUP_RY5");
			RY6Name					= FileManagerUtil.GetMessage("ID_SETUP_RY6");
			RY7Name					= FileManagerUtil.GetMessage("ID_SETUP_RY7");
			RY8Name					= FileManagerUtil.GetMessage("ID_SETUP_RY8");
		}
		
		/// <summary>
		/// Saves the current class attributes to the setup file
		/// </summary>
		/// <throws>FileException</throws>
		private bool SaveFile()
		{			
			// FileMode.Create truncates any existing file, so each save rewrites the whole record.
			// If RelayNameLength were 16, the file would be 11 + 8 × 16 = 139 bytes.
			FileStream fs = null;
			BinaryWriter bw = null;

			try
			{
				// Open the fileName specified for writing
				fs = new FileStream(_fileName, FileMode.Create);
				bw = new BinaryWriter(fs);
				bw.Seek(0, SeekOrigin.Begin);

				// LCD Back Light Setting
				bw.Write(_lcdBackLightSetting);

				// Auto Start Setting
				bw.Write(_autoStartSetting);

				// Amp Sync Time Setting
				bw.Write(_ampSyncTime);
				bw.Write(_outputLevel);
				bw.Write(_serialPort);
				bw.Write(_protocol);
				bw.Write(_fadeLevel);
				bw.Write(_fadeInCurve);
				bw.Write(_fadoWat);
				bw.Write(_fadeOutCurve);
				bw.Write(_reserve);

				// Each name is encoded into a new zero-filled buffer of nameLength bytes, and
				// bytes not used by the name stay zero. If the encoded name needs more bytes than
				// the buffer holds, GetBytes throws an ArgumentException, which is rethrown below
				// as a FileException.
				Int32 nameLength = FileManagerUtil.RelayNameLength;
				Byte[] nameBytes1 = new Byte[nameLength];		
				FileManagerUtil.FileEncoding.GetBytes(RY1Name, 0,
					this._ry1Name.Length, nameBytes1, 0);
				bw.Write(nameBytes1);

				Byte[] nameBytes2 = new Byte[nameLength];		
				FileManagerUtil.FileEncoding.GetBytes(RY2Name, 0,
					this._ry2Name.Length, nameBytes2, 0);
				bw.Write(nameBytes2);

				Byte[] nameBytes3 = new Byte[nameLength];		
				FileManagerUtil.FileEncoding.GetBytes(RY3Name, 0,
					this._ry3Name.Length, nameBytes3, 0);
				bw.Write(nameBytes3);

				Byte[] nameBytes4 = new Byte[nameLength];		
				FileManagerUtil.FileEncoding.GetBytes(RY4Name, 0,
					this._ry4Name.Length, nameBytes4, 0);
				bw.Write(nameBytes4);

				Byte[] nameBytes5 = new Byte[nameLength];		
				FileManagerUtil.FileEncoding.GetBytes(RY5Name, 0,
					this._ry5Name.Length, nameBytes5, 0);
				bw.Write(nameBytes5);

				Byte[] nameBytes6 = new Byte[nameLength];		
				FileManagerUtil.FileEncoding.GetBytes(RY6Name, 0,
					this._ry6Name.Length, nameBytes6, 0);
				bw.Write(nameBytes6);

				Byte[] nameBytes7 = new Byte[nameLength];		
				FileManagerUtil.FileEncoding.GetBytes(RY7Name, 0,
					this._ry7Name.Length, nameBytes7, 0);
				bw.Write(nameBytes7);

				Byte[] nameBytes8 = new Byte[nameLength];		
				FileManagerUtil.FileEncoding.GetBytes(RY8Name, 0,
					this._ry8Name.Length, nameBytes8, 0);
				bw.Write(nameBytes8);

				// The writer and stream are closed here and again in finally; a second Close on
				// these types does nothing more.
				bw.Close();
				fs.Close();
			}
			catch(Exception ex)
			{
				// Any failure after the FileStream is opened leaves the file truncated or partly
				// written, because the old contents are already gone.
				throw new FileException(
					FileManagerUtil.GetMessage("SETUP_SAVE_ERR"), ex);
			}
			finally
			{
				if(bw != null)
					bw.Close();

				if(fs != null)
					fs.Close();
			}
			return true;
		}

		/// <summary>
		/// Returns str with numberOfTrailingSpaces spaces appended, for example "ab" with 3 gives
		/// "ab   ". A count of zero or less returns str unchanged, and a null str yields just the
		/// spaces.
		/// </summary>
		public string AddTrailingSpaces(string str, int numberOfTrailingSpaces)
		{
			string temp = String.Empty;
			for(int i = 0; i < numberOfTrailingSpaces; i ++)
				temp += ' ';
			str += temp;
			return str;
		}

		/// <summary>
		/// Populates the class members with the values in the file
		/// </summary>
		/// <throws>FileException</throws>
		private void PopulateValuesFromFile()
		{
			FileStream fs = null;
			BinaryReader br = null;
			
			try
			{
				// Open the fileName specified for reading
				fs = new FileStream(_fileName, FileMode.Open);
						
				// Check for zero file length
				if(fs.Length == 0)
				{
					// An empty file counts as a new one: defaults are loaded and no error is
					// raised. The return still runs finally, which closes the stream.
					PopulateDefaultValues();
					return;
				}

				// A file shorter than the eleven setting bytes makes ReadByte throw an
				// EndOfStreamException, which reaches the caller as a FileException.
				br = new BinaryReader(fs);
				
				// Now start reading the values
				_lcdBackLightSetting	= br.ReadByte();
				_autoStartSetting		= br.ReadByte();
				_ampSyncTime			= br.ReadByte();
				_outputLevel			= br.ReadByte();
				_serialPort				= br.ReadByte();
				_protocol				= br.ReadByte();
				_fadeLevel				= br.ReadByte();
				_fadeInCurve				= br.ReadByte();
				_fadoWat				= br.ReadByte();
				_fadeOutCurve			= br.ReadByte();
				_reserve				= br.ReadByte();

				// ReadBytes returns a shorter array instead of throwing at end of file. A cut-off
				// name field therefore gives a shorter name, and a missing field gives an empty
				// name, because Length returns 0 for an empty array.
				Int32 nameLength = FileManagerUtil.RelayNameLength;
				Byte[] nameBytes1 = br.ReadBytes(nameLength);
				RY1Name = FileManagerUtil.FileEncoding.GetString(nameBytes1,
					0,
					Length(nameBytes1));
				Byte[] nameBytes2 = br.ReadBytes(nameLength);
				RY2Name = FileManagerUtil.FileEncoding.GetString(nameBytes2,
					0,
					Length(nameBytes2));
				Byte[] nameBytes3 = br.ReadBytes(nameLength);
				RY3Name = FileManagerUtil.FileEncoding.GetString(nameBytes3,
					0,
					Length(nameBytes3));
				Byte[] nameBytes4 = br.ReadBytes(nameLength);
				RY4Name = FileManagerUtil.FileEncoding.GetString(nameBytes4,
					0,
					Length(nameBytes4));
				Byte[] nameBytes5 = br.ReadBytes(nameLength);
				RY5Name = FileManagerUtil.FileEncoding.GetString(nameBytes5,
					0,
					Length(nameBytes5));
				Byte[] nameBytes6 = br.ReadBytes(nameLength);
				RY6Name = FileManagerUtil.FileEncoding.GetString(nameBytes6,
					0,
					Length(nameBytes6));
				Byte[] nameBytes7 = br.ReadBytes(nameLength);
				RY7Name = FileManagerUtil.FileEncoding.GetString(nameBytes7,
					0,
					Length(nameBytes7));
				Byte[] nameBytes8 = br.ReadBytes(nameLength);
				RY8Name = FileManagerUtil.FileEncoding.GetString(nameBytes8,
					0,
					Length(nameBytes8));
			}
			catch(Exception ex)
			{
				throw new FileException(
					FileManagerUtil.GetMessage("SETUP_OPEN_ERR"), ex);
			}
			finally
			{
				if(br != null)
					br.Close();

				if(fs != null)
					fs.Close();
			}
		}
		/// <summary>
		/// Counts the bytes before the first zero; for example {5, 7, 0, 9} gives 2. An array with
		/// no zero gives its full length.
		/// </summary>
		private int Length(byte[] obj)
		{
			int length = 0;
			if(obj.Length == 0)
				return 0;
			for(int i = 0; i < obj.Length; i ++)
			{
				if(obj[i] == 0)
					break;
				length ++;
			}
			return length;
		}
	}
	#endregion class SetUpFile

	#region class XMLFileReader
	/// <summary>
	/// Only passes the file name to the XmlTextReader constructor; every reading behaviour comes
	/// from the base class.
	/// </summary>
	public class XMLFileReader : System.Xml.XmlTextReader
	{
		public XMLFileReader(string fileName):base(fileName)
		{
		}
	}
	#endregion

	#region class XMLFileWriter
	/// <summary>
	/// Only passes the TextWriter to the XmlTextWriter constructor.
	/// </summary>
	public class XMLFileWriter : System.Xml.XmlTextWriter
	{
		public XMLFileWriter(System.IO.TextWriter textWriterObj):base(textWriterObj)
		{
		}
	}
	#endregion

	#region class YearFile
	public class YearFile
	{
		#region class Variables
		private string _fileName;
		/// <summary>
		/// Open replaces this object with a new INIFile, so a caller that kept the old reference
		/// will not see the loaded values.
		/// </summary>
		public INIFile Year;
		#endregion class Variables


		#region Constructors
		// Constructors

		public YearFile()
		{
			_fileName = String.Empty;
			Year = new INIFile();
		}
		/// <summary>
		/// Stores the name without touching the disk; the file is read or written only by Create,
		/// Open or Save.
		/// </summary>
		public YearFile (string fileName)
		{
			_fileName = fileName;
			Year	= new INIFile();
		}
		#endregion Constructors

		#region YearFile Private functions
		/// <summary>
		/// Adds the category and today's local year and month as plain numbers in text, so month 3
		/// is stored as "3", not "03". It works on the existing Year object rather than a new one.
		/// </summary>
		private void CreateDefaultYear()
		{
			Year.AddCategory(FileManagerUtil.YearCategory);
			DateTime dt = System.DateTime.Today;
			Year.AddValue(
				FileManagerUtil.YearCategory,
				FileManagerUtil.YearKey,
				dt.Year.ToString());

			Year.AddValue(
				FileManagerUtil.YearCategory,
				FileManagerUtil.MonthKey,
				dt.Month.ToString());
		}
		#endregion

		#region Public Functions
		/// <summary>
		/// Creates the YEAR file
		/// </summary>
		/// <returns>Returns true if successful</returns>
		/// <exception>FileException</exception>
		public bool Create(string fileName)
		{
			string name;
			// A null or empty argument falls back to the current name, and returns false when
			// there is none.
			if(fileName == null || fileName.Length == 0)
			{
				if(_fileName.Length == 0)
					return false;
				name = _fileName;
			}
			else
				name = fileName;
			try
			{
				CreateDefaultYear();
				// The new name is taken, and true returned, only when WriteIni reports success.
				if(INIFile.WriteIni(Year, name))
				{
					_fileName = name;
					return true;
				}
			}
			catch (Exception e)
			{
				throw new FileException(
					FileManagerUtil.GetMessage("YEAR_CREATE_ERR"), e);
			}

			// Reached when WriteIni returns false; _fileName keeps its earlier value in that case.
			return false;
		}

		public bool Open(string fileName)
		{
			string name;
			// Both null and empty fall back to the current name here, whereas SetUpFile.Open
			// returns false for an empty string.
			if(fileName == null)
			{
				if(_fileName.Length == 0)
					return false;
				name = _fileName;
			}
			else if(fileName.Length == 0)
			{
				if(_fileName.Length == 0)
					return false;
				name = _fileName;
			}
			else
				name = fileName;
			try
			{
				// Year and _fileName change only after ReadIni returns. If it throws, both keep
				// their earlier values.
				Year = INIFile.ReadIni(name);
				_fileName = name;
				return true;
			}
			catch(Exception exp)
			{
				throw new FileException(
					FileManagerUtil.GetMessage("YEAR_OPEN_ERR"), exp);
			}
		}

		public bool Save()
		{
			// Returns WriteIni's own result, so false can mean either that no name is set or that
			// the write did not succeed.
			if(_fileName == null || _fileName.Length == 0)
				return false;
			try
			{
				return INIFile.WriteIni(Year, _fileName);
			}
			catch(Exception exp)
			{
				throw new FileException(
					FileManagerUtil.GetMessage("YEAR_SAVE_ERR"), exp);
			}
		}

		public bool SaveAs(string fileName)
		{
			if(fileName == null || fileName.Length == 0)
				return false;
			try
			{
				// This writes under the current name and then copies to the target. With no
				// current name set, it writes straight to the target.
				if(_fileName == null || _fileName.Length == 0)
					return INIFile.WriteIni(Year, fileName);
				if(!INIFile.WriteIni(Year, _fileName))
					return false;
				// Overwrites the target file, and _fileName stays the old path rather than
				// switching to the target.
				FileInfo fileInfo = new FileInfo(_fileName);
				fileInfo.CopyTo(fileName, true);
				return true;
			}
			catch(Exception exp)
			{
				throw new FileException(
					FileManagerUtil.GetMessage("YEAR_SAVEAS_ERR"), exp);
			}
		}

		public void Close()
		{
			// Only forgets the path; the INIFile in Year stays loaded.
			_fileName = String.Empty;
		}

		public bool Refresh()
		{
			// Reloads from the current name and replaces Year. It returns false when no name is
			// set.
			return Open(null);
		}
		#endregion Public Functions
	}
	#endregion
}
#endregion Namespace Declaration
