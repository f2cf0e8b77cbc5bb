/*
 * Gives each known image sensor model a fixed integer code, with zero standing for none.
 */
namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
	#region DXM_SENSORTYPES
	public enum DXM_SENSORTYPES
	{
		DXM_ST_NONE = 0,
		DXM_ST_KODAK_KAI1020 = 1,
		DXM_ST_SONY_ICX205 = 2,
		DXM_ST_SONY_ICX285 = 3,
		DXM_ST_SONY_ICX274 = 4,
		DXM_ST_KODAK_KAI2020 = 5,
	}
	#endregion
}
