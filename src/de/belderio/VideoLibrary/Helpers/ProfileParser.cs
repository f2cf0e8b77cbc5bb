using System;

namespace de.belderio.VideoLibrary.Helpers
{
	/// <summary>
	/// Splits a device profile into its parts.
	/// </summary>
	public interface IProfileParser
	{
		string ProfileString { get; set; }

		/// <summary>The frame grabber family, "" when the profile names none.</summary>
		string FGName { get; }

		/// <summary>The camera model, "" when the profile names none.</summary>
		string CamName { get; }
	}

	/// <summary>
	/// A profile is a list of key=value pairs separated by ';', for example "FG=MVG;CAM=DX40-285CL".
	/// Keys are case-insensitive, values are trimmed and unknown keys are ignored.
	/// </summary>
	public class ProfileParser : IProfileParser
	{
		private string profileString = "";
		private string fgName = "";
		private string camName = "";

		public string ProfileString
		{
			get { return profileString; }
			set
			{
				profileString = value ?? "";
				fgName = camName = "";
				foreach (string part in profileString.Split(';'))
				{
					int eq = part.IndexOf('=');
					if (eq < 0)
						continue;
					string key = part.Substring(0, eq).Trim().ToUpperInvariant();
					string val = part.Substring(eq + 1).Trim();
					if (key == "FG")
						fgName = val;
					else if (key == "CAM")
						camName = val;
				}
			}
		}

		public string FGName
		{
			get { return fgName; }
		}

		public string CamName
		{
			get { return camName; }
		}
	}
}
