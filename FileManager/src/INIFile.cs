using System;
using System.Collections;
using System.IO;

namespace FileManager
{
	/// <summary>
	/// Section / key / value text file ([category] lines, then key=value lines). Categories and
	/// keys keep the order they were added in and their names exactly as given, spaces included.
	/// </summary>
	public class INIFile
	{
		/// <summary>
		/// category name -> SortedListEx of key -> value
		/// </summary>
		private SortedListEx _categories;

		public INIFile()
		{
			_categories = new SortedListEx(new CustomComparer());
		}

		/// <summary>
		/// Reads a whole file. A missing or unreadable file throws.
		/// </summary>
		public static INIFile ReadIni(string fileName)
		{
			INIFile ini = new INIFile();
			string category = null;
			using (StreamReader reader = new StreamReader(fileName, FileManagerUtil.FileEncoding))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line.Length > 1 && line[0] == '[' && line[line.Length - 1] == ']')
					{
						category = line.Substring(1, line.Length - 2);
						ini.AddCategory(category);
					}
					else if (category != null && line.IndexOf('=') >= 0)
					{
						int pos = line.IndexOf('=');
						ini.AddValue(category, line.Substring(0, pos), line.Substring(pos + 1));
					}
				}
			}
			return ini;
		}

		/// <summary>
		/// Writes every category with its keys, replacing the file.
		/// </summary>
		public static bool WriteIni(INIFile ini, string fileName)
		{
			using (StreamWriter writer = new StreamWriter(fileName, false, FileManagerUtil.FileEncoding))
			{
				foreach (string category in ini.GetCategories())
				{
					writer.WriteLine("[" + category + "]");
					foreach (string key in ini.GetKeys(category))
					{
						writer.WriteLine(key + "=" + ini.GetValue(category, key));
					}
				}
			}
			return true;
		}

		public bool AddCategory(string category)
		{
			if (_categories.ContainsKey(category))
				return false;
			_categories.Add(category, new SortedListEx(new CustomComparer()));
			return true;
		}

		public bool DeleteCategory(string category)
		{
			if (_categories.ContainsKey(category) == false)
				return false;
			_categories.Remove(category);
			return true;
		}

		/// <summary>
		/// Keeps the keys and the place of the category. False when the old name is missing or the
		/// new one exists.
		/// </summary>
		public bool RenameCategory(string oldName, string newName)
		{
			if (_categories.ContainsKey(oldName) == false || _categories.ContainsKey(newName))
				return false;
			_categories = Rename(_categories, oldName, newName);
			return true;
		}

		public bool RenameKey(string category, string oldKey, string newKey)
		{
			SortedListEx keys = (SortedListEx)_categories[category];
			if (keys == null || keys.ContainsKey(oldKey) == false || keys.ContainsKey(newKey))
				return false;
			_categories[category] = Rename(keys, oldKey, newKey);
			return true;
		}

		public string[] GetCategories()
		{
			string[] names = new string[_categories.Count];
			_categories.Keys.CopyTo(names, 0);
			return names;
		}

		/// <summary>
		/// A new array on each call; null when the category does not exist.
		/// </summary>
		public string[] GetKeys(string category)
		{
			SortedListEx keys = (SortedListEx)_categories[category];
			if (keys == null)
				return null;
			string[] names = new string[keys.Count];
			keys.Keys.CopyTo(names, 0);
			return names;
		}

		/// <summary>
		/// Null when the category or the key does not exist.
		/// </summary>
		public string GetValue(string category, string key)
		{
			SortedListEx keys = (SortedListEx)_categories[category];
			if (keys == null)
				return null;
			return (string)keys[key];
		}

		/// <summary>
		/// Creates the category when it is missing. False when the key already exists.
		/// </summary>
		public bool AddValue(string category, string key, string value)
		{
			AddCategory(category);
			SortedListEx keys = (SortedListEx)_categories[category];
			if (keys.ContainsKey(key))
				return false;
			keys.Add(key, value);
			return true;
		}

		/// <summary>
		/// Replaces the value of an existing key. False when the key does not exist.
		/// </summary>
		public bool ModifyValue(string category, string key, string value)
		{
			SortedListEx keys = (SortedListEx)_categories[category];
			if (keys == null || keys.ContainsKey(key) == false)
				return false;
			keys[key] = value;
			return true;
		}

		public bool DeleteValue(string category, string key)
		{
			SortedListEx keys = (SortedListEx)_categories[category];
			if (keys == null || keys.ContainsKey(key) == false)
				return false;
			keys.Remove(key);
			return true;
		}

		private static SortedListEx Rename(SortedListEx list, string oldName, string newName)
		{
			SortedListEx renamed = new SortedListEx(new CustomComparer());
			for (int i = 0; i < list.Count; i++)
			{
				object name = list.GetKey(i);
				renamed.Add(name.Equals(oldName) ? newName : name, list.GetByIndex(i));
			}
			return renamed;
		}
	}
}
