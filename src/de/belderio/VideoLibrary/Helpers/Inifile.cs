using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace de.belderio.VideoLibrary.Helpers
{
	/// <summary>
	/// Reads and writes ini files of "[section]" headers and "key=value" lines. The file is read
	/// on Open; in Writing mode Close writes it back, creating its folder.
	/// </summary>
	public class Inifile
	{
		public enum Modes { Reading, Writing }

		private readonly List<string> lines = new List<string>();
		private string path;
		private Modes mode;

		/// <summary>False when a file opened for reading does not exist or cannot be read.</summary>
		public bool Open(string path, Modes mode)
		{
			this.path = path;
			this.mode = mode;
			lines.Clear();
			try
			{
				if (File.Exists(path))
					lines.AddRange(File.ReadAllLines(path));
				else if (mode == Modes.Reading)
					return false;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public void Close()
		{
			if (mode == Modes.Writing && path != null)
			{
				string dir = Path.GetDirectoryName(path);
				if (!string.IsNullOrEmpty(dir))
					Directory.CreateDirectory(dir);
				File.WriteAllLines(path, lines.ToArray());
			}
			path = null;
		}

		/// <summary>
		/// Finds a section: start is the line of its header, end the last line that belongs to it.
		/// </summary>
		public bool FindSection(string section, ref int start, ref int end)
		{
			string header = "[" + section + "]";
			for (int i = 0; i < lines.Count; i++)
			{
				if (string.Equals(lines[i].Trim(), header, StringComparison.OrdinalIgnoreCase))
				{
					start = i;
					end = i;
					while (end + 1 < lines.Count && !lines[end + 1].TrimStart().StartsWith("["))
						end++;
					return true;
				}
			}
			return false;
		}

		public void DeleteSection(string section)
		{
			int start = 0, end = 0;
			if (FindSection(section, ref start, ref end))
				lines.RemoveRange(start, end - start + 1);
		}

		public string ReadString(string section, string key, string defaultValue)
		{
			int line = FindKey(section, key);
			return line < 0 ? defaultValue : lines[line].Substring(lines[line].IndexOf('=') + 1).Trim();
		}

		public double ReadDouble(string section, string key, double defaultValue)
		{
			double value;
			return double.TryParse(ReadString(section, key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		/// <summary>Sets a key, adding the section and the key where missing. Null is written empty.</summary>
		public void WriteString(string section, string key, string value)
		{
			string entry = key + "=" + value;
			int line = FindKey(section, key);
			if (line >= 0)
			{
				lines[line] = entry;
				return;
			}
			int start = 0, end = 0;
			if (!FindSection(section, ref start, ref end))
			{
				lines.Add("[" + section + "]");
				end = lines.Count - 1;
			}
			lines.Insert(end + 1, entry);
		}

		public void WriteDouble(string section, string key, double value, int decimals)
		{
			WriteString(section, key, value.ToString("F" + decimals, CultureInfo.InvariantCulture));
		}

		private int FindKey(string section, string key)
		{
			int start = 0, end = 0;
			if (!FindSection(section, ref start, ref end))
				return -1;
			for (int i = start + 1; i <= end; i++)
			{
				int eq = lines[i].IndexOf('=');
				if (eq > 0 && string.Equals(lines[i].Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
					return i;
			}
			return -1;
		}
	}
}
