/*
 * Builds one line of time of day to the millisecond, level name, source and message, and sends it
 * to Trace under a lock, so lines from different threads stay whole.
 */
using System;
using System.Diagnostics;

namespace de.belderio.VideoLibrary.Common
{
	/// <summary>
	/// Writes log lines to System.Diagnostics.Trace. Thread-safe; never throws.
	/// </summary>
	public static class Logger
	{
		public const short TYPE_INFO = 0;
		public const short TYPE_WARNING = 1;
		public const short TYPE_ERROR = 2;

		private static readonly string[] levelNames = { "INFO", "WARN", "ERROR" };
		private static readonly object sync = new object();

		public static void Write(string source, string message)
		{
			Write(source, message, TYPE_INFO);
		}

		public static void Write(string source, string message, short level)
		{
			try
			{
				// Levels 0 to 2 print as INFO, WARN or ERROR. Any other value prints as its
				// number, so level 7 writes 7.
				string name = level >= 0 && level < levelNames.Length ? levelNames[level] : level.ToString();
				lock (sync)
					Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + name + " " + source + ": " + message);
			}
			catch
			{
			}
		}
	}
}
