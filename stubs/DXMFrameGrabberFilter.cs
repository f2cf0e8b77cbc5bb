// Stand-in for the frame grabber's DirectShow filter: the real one is a native capture driver for
// a grabber board not available here. While open it takes frames from the SimulatedCamera of its
// profile (a fixed 640x480 Y8 test image without one), encodes them in the camera's colour
// coding and hands them to the raw data callback on a thread of its own.
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Helpers;

namespace de.belderio.VideoLibrary.Source.DXM
{
	public class DXMFrameGrabberFilter : DirectShowLibrary.IBaseFilter, IConnection, IRawDataSource, DirectShowLibrary.IAMDroppedFrames
	{
		private const double MinInterval = 0.04, MaxInterval = 2.0;
		private readonly object sync = new object();
		private readonly object callbackSync = new object();
		private readonly DirectShowLibrary.IPin[] pins =
		{
			new DirectShowLibrary.Pin(DirectShowLibrary.PinDirection.Input, "Camera"),
			new DirectShowLibrary.Pin(DirectShowLibrary.PinDirection.Output, "Capture"),
			new DirectShowLibrary.Pin(DirectShowLibrary.PinDirection.Output, "Preview"),
			new DirectShowLibrary.Pin(DirectShowLibrary.PinDirection.Output, "Trigger")
		};
		private readonly Stopwatch clock = Stopwatch.StartNew();
		private IRawDataCallback callback;
		private Thread worker;
		private ManualResetEvent stop;
		private string profile;
		private SimulatedCamera camera;
		private byte[] buffer;
		private int dropped, delivered;

		/// <summary>The camera input, then the capture, preview and trigger outputs.</summary>
		public DirectShowLibrary.IPin[] Pins
		{
			get { return (DirectShowLibrary.IPin[])pins.Clone(); }
		}

		/// <summary>Starts the frame thread; throws when already open.</summary>
		public void Open(string profile)
		{
			lock (sync)
			{
				if (worker != null)
					throw new InvalidOperationException("DXMFrameGrabberFilter already open");
				this.profile = profile;
				camera = SimulatedCamera.Attach(profile);
				dropped = delivered = 0;
				stop = new ManualResetEvent(false);
				worker = new Thread(Run);
				worker.IsBackground = true;
				worker.Name = "DXMFrameGrabber";
				worker.Start(stop);
			}
		}

		/// <summary>Stops the frame thread and waits for it, so no callback runs once Close returns.</summary>
		public void Close()
		{
			Thread thread;
			ManualResetEvent stopEvent;
			lock (sync)
			{
				if (worker == null)
					return;
				thread = worker;
				stopEvent = stop;
				worker = null;
				stop.Set();
			}
			if (thread != Thread.CurrentThread)
			{
				thread.Join();
				stopEvent.Close();
			}
			lock (sync)
			{
				SimulatedCamera.Release(camera);
				camera = null;
			}
		}

		public void FindObject(string name, out object pDispObject)
		{
			pDispObject = null;
		}

		/// <summary>Sets the frame receiver, null for none; waits for a call to the old one to finish.</summary>
		public int SetCallback(IRawDataCallback cb)
		{
			lock (callbackSync)
				callback = cb;
			return 0;
		}

		public int GetNumDropped(ref int dropped)
		{
			dropped = Thread.VolatileRead(ref this.dropped);
			return 0;
		}

		public int GetNumNotDropped(ref int notDropped)
		{
			notDropped = Thread.VolatileRead(ref delivered);
			return 0;
		}

		public override string ToString()
		{
			return "DXMFrameGrabberFilter" + (profile != null ? " (" + profile + ")" : "");
		}

		/// <summary>
		/// Delivers a frame each camera frame interval (kept within 40 ms..2 s). Frames that fall
		/// due while the previous one is still being delivered are counted as dropped.
		/// </summary>
		private void Run(object state)
		{
			ManualResetEvent stopEvent = (ManualResetEvent)state;
			SimulatedCamera cam;
			lock (sync)
				cam = camera;
			double due = clock.Elapsed.TotalSeconds;
			while (!stopEvent.WaitOne(0))
			{
				double interval = cam != null ? cam.FrameInterval() : MinInterval;
				bool receiver;
				lock (callbackSync)
					receiver = callback != null;
				double now = clock.Elapsed.TotalSeconds;
				if (interval <= 0 || !receiver)
				{
					due = now;
					stopEvent.WaitOne(50);
					continue;
				}
				interval = Math.Max(MinInterval, Math.Min(MaxInterval, interval));
				if (now < due)
				{
					stopEvent.WaitOne(TimeSpan.FromSeconds(Math.Min(due - now, 0.05)));
					continue;
				}
				if (now - due >= interval)
				{
					int missed = (int)((now - due) / interval);
					Interlocked.Add(ref dropped, missed);
					due += missed * interval;
				}
				due += interval;
				Deliver(cam, now);
			}
		}

		private void Deliver(SimulatedCamera cam, double now)
		{
			try
			{
				SensorImage img = cam != null ? cam.Capture() : TestImage(now);
				int length = Encode(img, ref buffer);
				lock (callbackSync)
				{
					// Besides the callback, whatever is linked to the capture pin gets the frame.
					IRawDataCallback capture = pins[1].ConnectedTo as IRawDataCallback;
					if (callback == null && capture == null)
						return;
					GCHandle pin = GCHandle.Alloc(buffer, GCHandleType.Pinned);
					try
					{
						if (callback != null)
							callback.RawDataCB(img.Width, img.Height, img.Codec, pin.AddrOfPinnedObject(), length);
						if (capture != null)
							capture.RawDataCB(img.Width, img.Height, img.Codec, pin.AddrOfPinnedObject(), length);
					}
					finally
					{
						pin.Free();
					}
					Interlocked.Increment(ref delivered);
				}
			}
			catch (Exception ex)
			{
				Logger.Write("DXMFrameGrabberFilter", "Frame callback failed: " + ex.Message, Logger.TYPE_ERROR);
			}
		}

		/// <summary>The frame without a camera: a 640x480 Y8 ramp with a bar moving down.</summary>
		private static SensorImage TestImage(double now)
		{
			SensorImage img = new SensorImage(640, 480, 0, false);
			int bar = (int)(now * 96) % 480;
			for (int x = 0; x < 640; x++)
				img.Red[x] = img.Green[x] = img.Blue[x] = 256 + x * 5;
			for (int y = 0; y < 480; y++)
				img.Row[y] = Math.Abs(y - bar) < 12 ? 1536 : 1024;
			for (int i = 0; i < 4096; i++)
				img.Curve[i] = (ushort)i;
			return img;
		}

		/// <summary>
		/// Writes the image in its coding: Y8 one byte; Y12, D12 (12-bit) and Y16 two bytes little
		/// endian; YUV422 as Y0 U Y1 V; RGB24 as B G R. Returns the byte count.
		/// </summary>
		private static int Encode(SensorImage img, ref byte[] buf)
		{
			int bpp = StatisticEngine.BytesPerPixel(img.Codec);
			if (bpp == 0)
				throw new NotSupportedException("Colour coding " + img.Codec);
			int w = img.Width, length = w * img.Height * bpp;
			if (buf == null || buf.Length != length)
				buf = new byte[length];
			for (int y = 0; y < img.Height; y++)
			{
				for (int x = 0; x < w; x++)
				{
					if (img.Codec == 101 || img.Codec == 51)
						Put(img, buf, x, y, img.Level(img.Red, x, y), img.Level(img.Green, x, y), img.Level(img.Blue, x, y));
					else
						Put(img, buf, x, y, img.Luma(x, y), 0, 0);
				}
			}
			foreach (int[] m in img.Marks)
			{
				for (int y = Math.Max(0, m[1]); y <= Math.Min(img.Height - 1, m[3]); y++)
				{
					for (int x = Math.Max(0, m[0]); x <= Math.Min(w - 1, m[2]); x++)
					{
						if (img.Codec == 101 || img.Codec == 51)
							Put(img, buf, x, y, m[4], m[5], m[6]);
						else
							Put(img, buf, x, y, (77 * m[4] + 150 * m[5] + 29 * m[6]) >> 8, 0, 0);
					}
				}
			}
			return length;
		}

		/// <summary>Stores one pixel given as 12-bit levels (mono codings take the first).</summary>
		private static void Put(SensorImage img, byte[] buf, int x, int y, int r, int g, int b)
		{
			int i = y * img.Width + x;
			switch (img.Codec)
			{
				case 0:
					buf[i] = (byte)(r >> 4);
					break;
				case 8:
					buf[2 * i] = (byte)(r << 4);
					buf[2 * i + 1] = (byte)(r >> 4);
					break;
				case 101:
					buf[3 * i] = (byte)(b >> 4);
					buf[3 * i + 1] = (byte)(g >> 4);
					buf[3 * i + 2] = (byte)(r >> 4);
					break;
				case 51:
					r >>= 4;
					g >>= 4;
					b >>= 4;
					int pair = 2 * (i - (x & 1));
					buf[2 * i] = (byte)((77 * r + 150 * g + 29 * b) >> 8);
					if ((x & 1) == 0)
						buf[pair + 1] = (byte)Math.Max(0, Math.Min(255, ((-43 * r - 85 * g + 128 * b) >> 8) + 128));
					else
						buf[pair + 3] = (byte)Math.Max(0, Math.Min(255, ((128 * r - 107 * g - 21 * b) >> 8) + 128));
					break;
				default:
					buf[2 * i] = (byte)r;
					buf[2 * i + 1] = (byte)(r >> 8);
					break;
			}
		}
	}
}
