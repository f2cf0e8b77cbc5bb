/*
 * Holds one measurement calibration: its identifying text, short name, unit name and the number of
 * pixels per unit.
 */
namespace de.belderio.VideoLibrary.Source.DXM.Controls.Measurement
{
	public struct CalibrationStruct
	{
		#region identification string
		public string identification;
		#endregion
		#region abbreviation string
		public string abbreviation;
		#endregion
		#region unit string
		public string unit;
		#endregion
		#region px2unit 
		public double pixelsPerUnit;
		#endregion
	}
}
