// Stand-in for the video preview: the real component renders the video in a window through the
// host's video renderer, which is not rebuilt here. It only keeps the display mode it is given.
using System.ComponentModel;

namespace de.belderio.VideoLibrary.Preview
{
	public enum VideoDisplayMode
	{
		Normal,
		Stretch,
		KeepAspectRatio,
		FullScreen
	}
}

namespace de.belderio.VideoLibrary.Preview.Controls
{
	public class PreviewComponent : Component
	{
		public de.belderio.VideoLibrary.Preview.VideoDisplayMode DisplayMode { get; set; }
	}
}
