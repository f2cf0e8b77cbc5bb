using System;
using System.Diagnostics;

namespace de.belderio.VideoLibrary.Common
{
	/// <summary>Log levels: 0 trace, 1 warning, 2 error.</summary>
	public static class LogLvl
	{
		public const short WARN = 1;
		public const short ERROR = 2;
	}

	/// <summary>
	/// Writes log lines to System.Diagnostics.Trace. Thread-safe; never throws. The level groups
	/// are the names the callers use; all map to 0 trace, 1 warning, 2 error.
	/// </summary>
	public static class Logger
	{
		public const short TYPE_INFO = 0;
		public const short TYPE_WARNING = 1;
		public const short TYPE_ERROR = 2;
		public const short LVL_WARNING = 1;
		public const short LVL_MINOR = 1;

		public static class Categories
		{
			public const short Debug = 0;
			public const short Info = 0;
			public const short Error = 2;
		}

		public static class DebugLevels
		{
			public const short EXCEPTION = 1;
			public const short HARD_ERROR = 2;
		}

		public static class Priority
		{
			public const short DEBUG = 0;
			public const short ERROR = 2;
		}

		public static class Messages
		{
			public const short INFORMATION = 0;
			public const short NOTICE = 1;
			public const short ERROR = 2;
		}

		public static class ZONE
		{
			public const short Information = 0;
			public const short Error = 2;
		}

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
