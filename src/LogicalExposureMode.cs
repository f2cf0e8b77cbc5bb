/*
 * Names three exposure modes: free running, internally triggered or externally triggered.
 */
namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
	#region LogicalExposureMode
	public enum LogicalExposureMode
	{
		FreeRunning = 0,
		InternalTrigger = 1,
		ExternalTrigger = 2,
	}
	#endregion
}
