using System;

namespace de.belderio.VideoLibrary.Helpers
{
	/// <summary>
	/// Receives each raw frame: its size, its codec (a ColorCoding value) and the pixel buffer,
	/// which is valid only during the call.
	/// </summary>
	public interface IRawDataCallback
	{
		int RawDataCB(int width, int height, int codec, IntPtr pBuffer, int BufferLen);
	}

	/// <summary>
	/// A device that delivers raw frames to one callback; null removes it.
	/// </summary>
	public interface IRawDataSource
	{
		int SetCallback(IRawDataCallback cb);
	}
}
