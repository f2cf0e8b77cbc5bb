// Stand-in for the DXM camera's DirectShow filter: the real one is a native device driver not
// available here. It opens the SimulatedCamera of its profile and hands it out as the device
// object; its one output pin feeds the frame grabber's input.
using System;

namespace de.belderio.VideoLibrary.Source.DXM
{
	public class DXMCameraFilter : DirectShowLibrary.IBaseFilter, IConnection
	{
		private readonly object sync = new object();
		private readonly DirectShowLibrary.IPin[] pins = { new DirectShowLibrary.Pin(DirectShowLibrary.PinDirection.Output, "Camera") };
		private bool open;
		private string profile;
		private SimulatedCamera camera;

		public DirectShowLibrary.IPin[] Pins
		{
			get { return (DirectShowLibrary.IPin[])pins.Clone(); }
		}

		/// <summary>
		/// Opens the camera the profile names; CAM=null opens without one. Throws when already
		/// open or when the profile names no camera.
		/// </summary>
		public void Open(string profile)
		{
			lock (sync)
			{
				if (open)
					throw new InvalidOperationException("DXMCameraFilter already open");
				string cam = SimulatedCamera.ProfileValue(profile, "CAM");
				if (cam.Length == 0)
					throw new ArgumentException("No camera in profile: " + profile);
				camera = SimulatedCamera.Attach(profile);
				this.profile = profile;
				open = true;
			}
		}

		public void Close()
		{
			lock (sync)
			{
				if (!open)
					return;
				SimulatedCamera.Release(camera);
				camera = null;
				open = false;
			}
		}

		/// <summary>
		/// For a null name the device object, the SimulatedCamera; null while closed, for
		/// CAM=null and for any other name.
		/// </summary>
		public void FindObject(string name, out object pDispObject)
		{
			lock (sync)
				pDispObject = name == null ? camera : null;
		}

		public override string ToString()
		{
			return "DXMCameraFilter" + (open ? " (" + profile + ")" : "");
		}
	}
}
