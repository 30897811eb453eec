/*
 * Stores key settings per category in an INIFile and reads or writes them to disk through
 * INIFile.ReadIni and INIFile.WriteIni. KeyFile remembers the last file name: Create or Open sets
 * it, Close clears it, and Save and Refresh need it. Any exception from file access is wrapped in
 * a FileException with a message from FileManagerUtil.GetMessage. SortedListEx is a SortedList
 * whose lookup, update and removal scan keys linearly with Equals rather than searching with the
 * comparer. CustomComparer is the kind of comparer it takes.
 */
using System;
using System.Collections;
using System.IO;

namespace FileManager
{
	/// <summary>
	/// CategoryName, ValueName..
	/// </summary>
	public class SortedListEx : SortedList
	{
		/// <summary>
		/// The comparer goes to the base SortedList, which uses it to order keys as they are
		/// inserted.
		/// </summary>
		public SortedListEx(IComparer obj):base(obj)
		{}
		
		/// <summary>
		/// check existing key using CustomComparer
		/// </summary>
		/// <returns></returns>
		public override bool ContainsKey(object obj)
		{
			// Linear scan by Equals, so the cost grows with Count, and the result does not depend
			// on the comparer's ordering.
			for(int i=0;i<this.Count;i++)
			{
				if(this.GetKey(i).Equals(obj) )
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// get and set method by CustomComparer
		/// </summary>
		public override object this[object key]
		{
			get
			{
				// The value is read at the same index as the matching key; null is returned both
				// for a missing key and for a stored null.
				for(int i=0;i<this.Keys.Count;i++)
				{
					if(this.GetKey(i).Equals(key) )
					{
						return this.GetValueList()[i];
					}
				}
				return null;
			}
			set
			{
				// Only replaces values of keys already present; assigning to a missing key adds
				// nothing.
				for(int i=0;i<this.Keys.Count;i++)
				{
					if(this.GetKey(i).Equals(key) )
					{
						this.SetByIndex(i, value);
					}
				}
			}
		}
		
		/// <summary>
		/// remove by CustomComparer
		/// </summary>
		/// <returns></returns>
		public override void Remove(object key)
		{
			for(int i=0;i<this.Keys.Count;i++)
			{
				if(this.GetKey(i).Equals(key))
				{
					this.RemoveAt(i);
				}
			}
		}
	}


	/// <summary>
	/// CustomComparer - comparing int to int 
	///								   string to string
	/// </summary>
	public class CustomComparer : IComparer
	{    
		public int Compare(Object x, Object y)
		{       
			// Returns 0 only when both objects have the same runtime type and are Equal, so int 1
			// against long 1 gives -1; a null x throws.
			if ( (x.GetType()==y.GetType()) && (x.Equals(y))) 
				return 0;
			else
			{
				return -1;
			}
		}
	}


	/// <summary>
	/// Key Project FileManager
	/// </summary>
	public class KeyFile
	{
		private const string TY = "TYPE";
		private const string PAT = "PATTERN";
		private const string MOD = "MODE";
		private const string RLY = "RY";
		private const string TIM = "TIME";
		private const string PLAYLIST = "PLAYLIST";
		private const string NON = "NONE";

		/// <summary>
		/// key filename
		/// </summary>
		private string _fileName;

		/// <summary>
		/// Replaced by a new INIFile on each successful Open, so outside references to the old
		/// instance stop tracking the file.
		/// </summary>
		public INIFile		Keys;

		/// <summary>
		/// constructor
		/// </summary>
		public KeyFile()
		{
			_fileName = "";
			Keys = new	INIFile();
		}

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="fileName"></param>
		public KeyFile(string fileName)
		{
			_fileName = fileName;
			Keys = new	INIFile();
		}

		/// <summary>
		/// create keyfile
		/// </summary>
		/// <returns></returns>
		public bool Create(string fileName)
		{
			string filename;
			// A null or empty argument falls back to the remembered name; with neither, it returns
			// false without writing.
			if(fileName == null || fileName.Length == 0)
			{
				if(_fileName.Length == 0)
					return false;
				filename = _fileName;
			}
			else
				filename = fileName;

			try
			{
				if(INIFile.WriteIni(Keys, filename))
				{
					// The name is remembered only after a successful write, so a failed Create
					// keeps the previous name.
					_fileName = filename;
					return true;
				}
				return false;
			}
			catch(Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("KEY_SAVE_ERR"), e);
			}
		}


		/// <summary>
		/// Open keyfile
		/// </summary>	 
		public bool Open(string fileName)
		{
			string filename = "";
			// Null and empty are handled the same way: both fall back to the remembered name.
			if(fileName == null)
			{
				if(_fileName.Length == 0)
					return false;
				filename = _fileName;
			}
			else if(fileName.Length == 0)
			{
				if(_fileName.Length == 0)
					return false;
				filename = _fileName;
			}
			else
				filename = fileName;

			try
			{
				// Keys and the name change only if ReadIni returns; when it throws, both keep
				// their previous values.
				Keys = INIFile.ReadIni(filename);
				_fileName = filename;
				return true;
			}
			catch(Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("KEY_OPEN_ERR"), e);
			}
		}


		/// <summary>
		/// Save key File
		/// </summary>
		/// <returns></returns>
		public bool Save()
		{
			// Needs a name from the constructor, Create or Open; after Close this returns false.
			if(_fileName.Length == 0)
				return false;

			try
			{
				return INIFile.WriteIni(Keys, _fileName);
			}
			catch(Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("KEY_SAVE_ERR"), e);
			}
		}

		/// <summary>
		/// Save key File
		/// </summary>
		/// <returns></returns>
		public bool SaveAs(string fileName)
		{
			// A null or empty target returns false before anything is written.
			if((fileName == null) || (fileName.Length == 0))
				return false;
			
			try
			{
				// Writes the current keys to the remembered file first, then copies that file to
				// fileName, overwriting any existing file. The remembered name stays the same, so
				// a later Save still writes to the first file. With no remembered file the keys
				// are written straight to fileName.
				if(_fileName.Length == 0)
					return INIFile.WriteIni(Keys, fileName);
				if(!INIFile.WriteIni(Keys, _fileName))
					return false;
				FileInfo fileInfo = new FileInfo(_fileName);
				fileInfo.CopyTo(fileName, true);
				return true;
			}
			catch(Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("KEY_SAVEAS_ERR"), e);
			}
		}

		
		/// <summary>
		/// close keyfile
		/// </summary>
		/// <returns></returns>
		public void Close()
		{
			// Only the name is forgotten; Keys keeps its contents, so Create can still write them
			// to a new file.
			_fileName = "";
		}


		/// <summary>
		/// refresh keyfile
		/// </summary>
		/// <returns></returns>
		public bool Refresh()
		{
			// Re-reads the remembered file, discarding unsaved changes in Keys; it returns false
			// when no name is remembered.
			return Open(null);
		}



		/// <summary>
		/// 키값을 읽어온다.
		/// </summary>
		/// <param name="CategoryName">카테고리명</param>
		/// <param name="Typ">종류</param>
		/// <param name="Pattern">패턴명</param>
		/// <param name="Mode">패턴동작타입</param>
		/// <param name="PList">플레이리스트</param>
		/// <param name="Relay">장치ON/OFF</param>
		/// <param name="Time">시보일경우 IGNORE</param>
		/// <returns></returns>
		public bool ReadKeySettings(string CategoryName, ref string Typ, ref string Pattern, ref string PatStop, ref string Mode, ref string PList, ref string ChimeStop, ref string Relay, ref string RelayStop, ref string Time)
		{
			try
			{
				// An empty category returns false and leaves every ref argument unchanged.
				if(CategoryName == "")
					return false;

				Typ = Keys.GetValue(CategoryName, FileManagerUtil.Types);
				// A category without a TYPE value reports None and returns true; the other ref
				// arguments are left as passed.
				if(Typ == null)
				{
					Typ = FileManagerUtil.None;
					return true;
				}
				
				// Only the fields for the matching type are assigned; the others keep the caller's
				// values, and PatStop, ChimeStop and RelayStop are never set here.
				if(Typ.Equals(FileManagerUtil.Patterns))
				{
					Pattern = Keys.GetValue(CategoryName, FileManagerUtil.Patterns);
					Mode = Keys.GetValue(CategoryName, FileManagerUtil.Modes);
				}
				else if(Typ.Equals(FileManagerUtil.Make) )
				{
					Relay = Keys.GetValue(CategoryName, FileManagerUtil.Relay);
				}
				else if(Typ.Equals(FileManagerUtil.Chimes))
				{
					string s;
					s = Keys.GetValue(CategoryName, FileManagerUtil.PlayList);
					// The stored number is padded to two digits: "7" becomes "07". Text that is
					// not a number throws, and the error surfaces as a FileException.
					if(s.Length >  0)
						PList = string.Format("{0:00}", Convert.ToInt32(s));
				}else if(Typ.Equals(FileManagerUtil.Time)) 
				{		
					Time = "";
				}
			}
			catch(Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("KEY_READ_ERR"), e);
			}	
			
			return true;
		}



		


		/// <summary>
		/// Key파일에서 키를 셋하는 함수
		/// 
		/// </summary>
		/// <param name="CategoryName"></param>
		/// <param name="Typ"></param>
		/// <param name="Pattern"></param>
		/// <param name="Mode"></param>
		/// <param name="PList"></param>
		/// <param name="Relay"></param>
		/// <param name="Time"></param>
		/// <returns></returns>
		public bool SetKeySettings(string CategoryName,
									string Typ,
									string Pattern, 
									string Mode, 
									string PList, 
									string Relay,
									string Time)
		{	
			try
			{
				if(CategoryName == null )
					return false;

				if(CategoryName == "")
					return false;

				// The category is added only if no existing name Equals it, so no duplicate
				// category is created.
				bool bFind = false;
				foreach(string item in Keys.GetCategories())
				{
					if(item.Equals(CategoryName) )
					{
						bFind = true;
						break;
					}
				}
			
				if(!bFind)
					Keys.AddCategory(CategoryName);

				// Every known value is deleted first, so only the values for the new type remain
				// in the category.
				Keys.DeleteValue(CategoryName, FileManagerUtil.Types);
				Keys.DeleteValue(CategoryName, FileManagerUtil.Patterns);
				Keys.DeleteValue(CategoryName, FileManagerUtil.Modes);
				Keys.DeleteValue(CategoryName, FileManagerUtil.PlayList);
				Keys.DeleteValue(CategoryName, FileManagerUtil.Relay);
				Keys.DeleteValue(CategoryName, FileManagerUtil.Time);
				Keys.DeleteValue(CategoryName, FileManagerUtil.PatStop);
				Keys.DeleteValue(CategoryName, FileManagerUtil.RelayStop);
				Keys.DeleteValue(CategoryName, FileManagerUtil.ChimeStop);
				
			
				// A null Typ throws here, and the error surfaces as a FileException.
				if(Typ.Equals(FileManagerUtil.Patterns))
				{
					Keys.AddValue(CategoryName, FileManagerUtil.Types, FileManagerUtil.Patterns);
					Keys.AddValue(CategoryName, FileManagerUtil.Patterns, Pattern);
					Keys.AddValue(CategoryName, FileManagerUtil.Modes, Mode);
				}
				else if(Typ.Equals(FileManagerUtil.PatStop) ) 
				{	
					Keys.AddValue(CategoryName, FileManagerUtil.Types, FileManagerUtil.PatStop);
				}else if(Typ.Equals(FileManagerUtil.Make) ) 
				{	
					Keys.AddValue(CategoryName, FileManagerUtil.Types, Typ);
					Keys.AddValue(CategoryName, FileManagerUtil.Relay, Relay);
				}
				else if(Typ.Equals(FileManagerUtil.RelayStop) )
				{
					Keys.AddValue(CategoryName, FileManagerUtil.Types, FileManagerUtil.RelayStop);
				}else if(Typ.Equals(FileManagerUtil.Chimes) )
				{
					string changePlayListStr; 
					// Characters 5 and 6 of PList are parsed and stored without padding. For
					// example, "LIST_07" gives "7", which ReadKeySettings returns as "07". A PList
					// shorter than seven characters throws.
					changePlayListStr = string.Format("{0}", Convert.ToInt32(PList.Substring(5, 2)));

					Keys.AddValue(CategoryName, FileManagerUtil.Types, Typ);
					Keys.AddValue(CategoryName, FileManagerUtil.PlayList, changePlayListStr);
				}
				else if(Typ.Equals(FileManagerUtil.ChimeStop) ) 
				{
					Keys.AddValue(CategoryName, FileManagerUtil.Types, FileManagerUtil.ChimeStop);
				}
				else if(Typ.Equals(FileManagerUtil.Time) )
				{
					Keys.AddValue(CategoryName, FileManagerUtil.Types, FileManagerUtil.Time);
				}
				else
				{
					// Any unrecognised Typ is stored as None, so ReadKeySettings later reports
					// None for this category.
					Keys.AddValue(CategoryName, FileManagerUtil.Types, FileManagerUtil.None);
				}
			}
			catch(Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("KEY_SET_ERR"), e);
			}
			return true;
		}

	}
}
