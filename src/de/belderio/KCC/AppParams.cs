namespace de.belderio.KCC
{
	/// <summary>
	/// The host application's settings that the measurement panel reads: where measurements are
	/// stored, and whether the settings are shared by all users.
	/// </summary>
	public class AppParams
	{
		public string measurementStorageFolder = "";
		public string measurementStorageName = "";
		public bool allUsers;
	}
}
