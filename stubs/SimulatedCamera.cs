// Stand-in for the DXM camera device object: the real one is camera hardware reached through a
// native device driver, neither of which is available here. This simulation keeps what is
// written to it and answers from that state; a synthetic scene gives the images and measure
// values.
//
// Profile: "FG=<grabber>;CAM=<model>[;PROTO=<n>][;FUMO=<major>.<minor>]", keys case-insensitive.
// CAM is the device name; any name opens. The features follow the name with the rules the
// controls use: "40" or "c100" colour, otherwise mono; a name longer than 7 with 'S' at index
// 2-6 signs, with 'C' there cools; "FW" in the name selects the 1394 codec list and frame
// timing. The digits after the first '-' pick the sensor: 285 1360x1024, 274 1600x1200,
// 1020 1024x768, any other 1280x1024. PROTO is the Ping answer (default 3; 2 makes the filter
// refuse the camera), FUMO the function model version (default 2.1).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using de.belderio.VideoLibrary.Common;
using Enums = de.belderio.VideoLibrary.Source.DXM.Controls.DXMEnums;

namespace de.belderio.VideoLibrary.Source.DXM
{
	/// <summary>
	/// One simulated camera, shared by the camera filter and the frame grabber opened with the
	/// same profile. Every member locks, since the controls poll it from a timer thread.
	/// Areas are inclusive (start..end) in sensor pixels; measure windows and line positions are
	/// relative to the readout area. Out-of-range writes throw ArgumentException.
	/// </summary>
	public class SimulatedCamera : IGufi, IDXMDevice2, IDXMSignature, IDXMCooling
	{
		private const uint MaxCounter = 2097151;
		private const int SequenceLength = 32;
		private const int MinAreaSize = 32;
		/// <summary>Colour of the light on the synthetic scene; the push whiteset removes it.</summary>
		private static readonly double[] sceneLight = { 1.15, 1.0, 0.8 };
		/// <summary>Colour balance per light source: daylight, halogen, LED, linear.</summary>
		private static readonly byte[,] lightBalance = { { 64, 64, 64 }, { 51, 64, 91 }, { 67, 64, 58 }, { 61, 64, 71 } };

		private static readonly Dictionary<string, SimulatedCamera> cameras = new Dictionary<string, SimulatedCamera>();

		private readonly object sync = new object();
		private readonly Stopwatch clock = Stopwatch.StartNew();
		private readonly string profile;
		private readonly string name;
		private readonly string serial;
		private readonly bool color, signing, cooling, fw;
		private readonly int sensorW, sensorH;
		private readonly uint ping;
		private readonly KVersion fumo;
		private readonly State[] slots = new State[3];
		private State s;
		private byte startup = 1;
		private int users;
		private double lastUpdate, loopTime, whitesetDue, ccdTemp = 28;
		private byte signatureMode;
		private uint signatureTimeout = 10000;
		private int signatureDateTime;
		private string signatureText = "";
		private byte ccdCooling;
		private byte slowScan = 1;

		/// <summary>The settings a settings slot keeps.</summary>
		private sealed class State
		{
			public ushort gain;
			public byte autoLevel = 128;
			public int agc, aet;
			public byte exposureMode = 1;
			public KExposureTime exposure = Exp(4, 10);
			public byte sequenceMode;
			public KExposureTime[] sequence = new KExposureTime[SequenceLength];
			public int trigger;
			public ushort triggerTimer = 100;
			public KBinningHV binning;
			public byte colorCoding;
			public KArea readoutArea, frameMask;
			public byte autoWhiteset;
			public KRgb balance;
			public byte saturation = 128, lightSource = 3;
			public sbyte gamma;
			public ushort brightness;
			public byte contrast = 64, sharpness;
			public int[] lgShow = new int[2];
			public KPosition[] lgPosition = new KPosition[2];
			public KStyleLG[] lgStyle = new KStyleLG[2];
			public KSizeLG lgSize;
			public byte ioMode, ioPort = 1, baudrate = 10;
			public string serialData = "";
			public byte pattern;
			public int showMeasureFrame;
			public byte measureFrameColor = 4;
			public KArea[] measureWindow = new KArea[2];
			public int outputEnable = 1;
			public ushort packetSize = 4032;

			public State Copy()
			{
				State c = (State)MemberwiseClone();
				c.sequence = (KExposureTime[])sequence.Clone();
				c.lgShow = (int[])lgShow.Clone();
				c.lgPosition = (KPosition[])lgPosition.Clone();
				c.lgStyle = (KStyleLG[])lgStyle.Clone();
				c.measureWindow = (KArea[])measureWindow.Clone();
				return c;
			}
		}

		private SimulatedCamera(string profile)
		{
			this.profile = profile;
			name = ProfileValue(profile, "CAM");
			color = name.Contains("40") || name.Contains("c100");
			string head = name.Length > 7 ? name.Substring(0, 7) : "  ";
			signing = head.IndexOf('S', 2) != -1;
			cooling = head.IndexOf('C', 2) != -1;
			fw = name.Contains("FW");
			string proto = ProfileValue(profile, "PROTO"), version = ProfileValue(profile, "FUMO");
			string[] parts = (version.Length > 0 ? version : "2.1").Split('.');
			ping = 3;
			if ((proto.Length > 0 && !uint.TryParse(proto, out ping)) || parts.Length != 2
				|| !byte.TryParse(parts[0], out fumo.major) || !byte.TryParse(parts[1], out fumo.minor))
				throw new ArgumentException("Bad PROTO or FUMO in profile: " + profile);
			int dash = name.IndexOf('-');
			string model = "";
			for (int i = dash + 1; dash >= 0 && i < name.Length && char.IsDigit(name[i]); i++)
				model += name[i];
			sensorW = model == "285" ? 1360 : model == "274" ? 1600 : model == "1020" ? 1024 : 1280;
			sensorH = model == "285" ? 1024 : model == "274" ? 1200 : model == "1020" ? 768 : 1024;
			uint hash = 2166136261;
			foreach (char c in name)
				hash = (hash ^ c) * 16777619;
			serial = "SN" + (hash % 100000000).ToString("D8");
			s = Factory();
		}

		#region registry

		/// <summary>
		/// The camera of a profile, created on first use; null when CAM is empty or "null". Each
		/// Attach needs one Release.
		/// </summary>
		internal static SimulatedCamera Attach(string profile)
		{
			profile = profile ?? "";
			string cam = ProfileValue(profile, "CAM");
			if (cam.Length == 0 || cam == "null")
				return null;
			lock (cameras)
			{
				SimulatedCamera camera;
				if (!cameras.TryGetValue(profile, out camera))
				{
					camera = new SimulatedCamera(profile);
					cameras.Add(profile, camera);
					Logger.Write("SimulatedCamera", "Created " + camera.name + " " + camera.serial);
				}
				camera.users++;
				return camera;
			}
		}

		internal static void Release(SimulatedCamera camera)
		{
			if (camera == null)
				return;
			lock (cameras)
			{
				if (--camera.users == 0)
					cameras.Remove(camera.profile);
			}
		}

		/// <summary>The value of a profile key, "" when it is missing.</summary>
		internal static string ProfileValue(string profile, string key)
		{
			foreach (string part in (profile ?? "").Split(';'))
			{
				int eq = part.IndexOf('=');
				if (eq >= 0 && string.Equals(part.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
					return part.Substring(eq + 1).Trim();
			}
			return "";
		}

		#endregion

		#region model

		private State Factory()
		{
			State f = new State();
			f.binning.hBinning = f.binning.vBinning = 1;
			f.colorCoding = color ? (byte)101 : (byte)4;
			f.readoutArea = f.frameMask = Area(0, 0, sensorW - 1, sensorH - 1);
			for (int i = 0; i < SequenceLength; i++)
				f.sequence[i] = Exp(4, 10);
			f.balance = Balance(f.lightSource);
			f.lgStyle[0].color = f.lgStyle[1].color = 4;
			int w = sensorW, h = sensorH;
			f.lgPosition[0].x = f.lgPosition[1].x = (w - 1) / 2;
			f.lgPosition[0].y = f.lgPosition[1].y = (h - 1) / 2;
			f.measureWindow[0] = f.measureWindow[1] = Area(w / 4, h / 4, 3 * w / 4 - 1, 3 * h / 4 - 1);
			return f;
		}

		private static KExposureTime Exp(byte exBase, uint counter)
		{
			KExposureTime e;
			e.exBase = exBase;
			e.exCounter = counter;
			return e;
		}

		private static KArea Area(int x0, int y0, int x1, int y1)
		{
			KArea a;
			a.start.x = x0;
			a.start.y = y0;
			a.end.x = x1;
			a.end.y = y1;
			return a;
		}

		private static KRgb Balance(byte lightSource)
		{
			KRgb b;
			b.red = lightBalance[lightSource, 0];
			b.green = lightBalance[lightSource, 1];
			b.blue = lightBalance[lightSource, 2];
			return b;
		}

		private static void Check(bool ok, string what)
		{
			if (!ok)
				throw new ArgumentException(what + " out of range");
		}

		private void ColorOnly(string what)
		{
			if (!color)
				throw new NotImplementedException(what + " needs a colour camera");
		}

		private uint Clock
		{
			get { return 40000000u / slowScan; }
		}

		/// <summary>Seconds of one exposure unit: the pixel clock period, then 1 µs to 1 s.</summary>
		private double Unit(byte exBase)
		{
			return exBase == 0 ? 1.0 / Clock : Math.Pow(10, exBase - 7);
		}

		private double Seconds(KExposureTime e)
		{
			return e.exCounter * Unit(e.exBase);
		}

		/// <summary>
		/// An exposure of about the given seconds, in the given base if the counter stays in range
		/// and keeps at least two digits, else in the next base that does.
		/// </summary>
		private KExposureTime ToExposure(double seconds, byte exBase)
		{
			double counter = Math.Round(seconds / Unit(exBase));
			while (counter < 100 && exBase > 1)
				counter = Math.Round(seconds / Unit(--exBase));
			while (counter > MaxCounter && exBase < 7)
				counter = Math.Round(seconds / Unit(++exBase));
			return Exp(exBase, (uint)Math.Max(1, Math.Min(MaxCounter, counter)));
		}

		private static int Width(KArea a)
		{
			return a.end.x - a.start.x + 1;
		}

		private static int Height(KArea a)
		{
			return a.end.y - a.start.y + 1;
		}

		/// <summary>Sensor pixels per image pixel; D12 halves the image once more.</summary>
		private int StepX
		{
			get { return s.binning.hBinning * (s.colorCoding == 151 ? 2 : 1); }
		}

		private int StepY
		{
			get { return s.binning.vBinning * (s.colorCoding == 151 ? 2 : 1); }
		}

		private KSize Size()
		{
			KSize size;
			size.w = (uint)Math.Max(1, Width(s.readoutArea) / StepX);
			size.h = (uint)Math.Max(1, Height(s.readoutArea) / StepY);
			return size;
		}

		/// <summary>Pixel clock cycles to read the readout area: binned lines, then the skipped lines.</summary>
		private uint Cycles()
		{
			int lines = Height(s.readoutArea) / s.binning.vBinning;
			return (uint)((Width(s.readoutArea) / s.binning.hBinning + 200) * lines + (sensorH - Height(s.readoutArea)) * 40 + 20000);
		}

		private double ReadoutSeconds()
		{
			return (double)Cycles() / Clock;
		}

		/// <summary>
		/// Time of one frame: exposure and readout overlap in the parallel and untriggered modes
		/// and follow each other otherwise; a 1394 model also waits for its packets, 8000 a second.
		/// </summary>
		private double FrameSeconds()
		{
			double exposure = Seconds(s.exposure), readout = ReadoutSeconds();
			double frame = s.exposureMode >= 2 ? exposure + readout : Math.Max(exposure, readout);
			if (fw)
			{
				KSize size = Size();
				frame = Math.Max(frame, size.w * size.h * de.belderio.VideoLibrary.Helpers.StatisticEngine.BytesPerPixel(s.colorCoding) / (s.packetSize * 8000.0));
			}
			return frame;
		}

		/// <summary>The colour codings the controls list for this model.</summary>
		private bool CodingAllowed(byte coding)
		{
			int version = fumo.major * 100 + fumo.minor;
			if (!color)
				return coding == 4 || (fw && coding == 0);
			return coding == 51 || coding == 101 || (coding == 151 && version >= (fw ? 201 : 200));
		}

		/// <summary>The binning table the controls use for this model.</summary>
		private bool BinningAllowed(byte factor)
		{
			Type table;
			if (!color)
				table = typeof(Enums.BinningMono);
			else if (name.Contains("40") && name.Contains("-274"))
				table = typeof(Enums.BinningColor274);
			else if (fumo.major * 100 + fumo.minor >= 201)
				table = typeof(Enums.BinningColorV21);
			else
				table = typeof(Enums.BinningColorV20);
			return Enum.IsDefined(table, (int)factor);
		}

		/// <summary>
		/// After the readout area changed: a measure window that no longer fits goes back to the
		/// centre quarter, a line position that no longer fits to the centre.
		/// </summary>
		private void FitOverlays()
		{
			int w = Width(s.readoutArea), h = Height(s.readoutArea);
			for (int i = 0; i < 2; i++)
			{
				if (!InArea(s.measureWindow[i], w, h))
					s.measureWindow[i] = Area(w / 4, h / 4, 3 * w / 4 - 1, 3 * h / 4 - 1);
				KPosition p = s.lgPosition[i];
				if (p.x >= w || p.y >= h)
				{
					s.lgPosition[i].x = (w - 1) / 2;
					s.lgPosition[i].y = (h - 1) / 2;
				}
			}
		}

		private static bool InArea(KArea a, int w, int h)
		{
			return a.start.x >= 0 && a.start.y >= 0 && a.start.x <= a.end.x && a.start.y <= a.end.y && a.end.x < w && a.end.y < h;
		}

		/// <summary>
		/// Runs what the camera does by itself since the last call: the sensor temperature, a
		/// finished push whiteset and, five times a second, one step of automatic exposure and gain.
		/// </summary>
		private void Update()
		{
			double now = clock.Elapsed.TotalSeconds, dt = now - lastUpdate;
			lastUpdate = now;
			double target = ccdCooling == 0 ? 28 : ccdCooling == 1 ? 10 : 0;
			ccdTemp += (target - ccdTemp) * (1 - Math.Exp(-dt / 20));
			if (s.autoWhiteset == 2 && now >= whitesetDue)
			{
				s.balance = Whiteset();
				s.autoWhiteset = 0;
			}
			if (s.aet == 0 && s.agc == 0)
			{
				loopTime = now;
				return;
			}
			int steps = (int)((now - loopTime) / 0.2);
			loopTime = steps > 5 ? now : loopTime + steps * 0.2;
			for (int i = 0; i < Math.Min(steps, 5); i++)
				AutoStep();
		}

		/// <summary>
		/// Moves exposure (AET) and then gain (AGC) half-way, in log terms, to bring the mean of
		/// measure window 0 to the automatic level (times 16 on the 12-bit scale).
		/// </summary>
		private void AutoStep()
		{
			SensorImage img = Build(s.balance, false);
			KArea w = s.measureWindow[0];
			double mean = img.Measure(w.start.x / StepX, w.start.y / StepY, w.end.x / StepX, w.end.y / StepY)[0];
			double f = Math.Sqrt(Math.Max(s.autoLevel, (byte)1) * 16.0 / Math.Max(mean, 1));
			if (Math.Abs(Math.Log(f)) < 0.01)
				return;
			f = Math.Max(0.5, Math.Min(2, f));
			if (s.aet != 0)
			{
				double old = Seconds(s.exposure), limit = s.exposureMode == 1 ? ReadoutSeconds() : 1.0;
				s.exposure = ToExposure(Math.Min(old * f, limit), s.exposure.exBase);
				f *= old / Seconds(s.exposure);
			}
			if (s.agc != 0)
				s.gain = (ushort)Math.Max(0, Math.Min(511, s.gain + (int)Math.Round(20 * Math.Log10(f) / 0.035)));
		}

		/// <summary>The balance that makes measure window 0 grey on average.</summary>
		private KRgb Whiteset()
		{
			KRgb unity;
			unity.red = unity.green = unity.blue = 64;
			SensorImage img = Build(unity, false);
			KArea w = s.measureWindow[0];
			double r = 0, g = 0, b = 0;
			for (int x = Math.Max(0, w.start.x / StepX); x <= Math.Min(img.Width - 1, w.end.x / StepX); x++)
			{
				r += Math.Max(0, img.Red[x]);
				g += Math.Max(0, img.Green[x]);
				b += Math.Max(0, img.Blue[x]);
			}
			KRgb balance;
			balance.red = (byte)Math.Max(1, Math.Min(127, Math.Round(64 * g / Math.Max(r, 1))));
			balance.green = 64;
			balance.blue = (byte)Math.Max(1, Math.Min(127, Math.Round(64 * g / Math.Max(b, 1))));
			return balance;
		}

		/// <summary>
		/// The image as the sensor sees it now: a horizontal grey ramp under coloured light with
		/// a red bar crossing it every 5 s, scaled by exposure, gain and binning; or the test
		/// pattern. The camera's overlays are added on request.
		/// </summary>
		private SensorImage Build(KRgb balance, bool overlays)
		{
			double t = clock.Elapsed.TotalSeconds;
			KSize size = Size();
			SensorImage img = new SensorImage((int)size.w, (int)size.h, s.colorCoding, color);
			KArea a = s.readoutArea, m = s.frameMask;
			int stepX = StepX, stepY = StepY;
			if (s.pattern != 0)
			{
				bool burst = (s.pattern == 2 || s.pattern == 3) && t % 1.0 < 0.1;
				for (int x = 0; x < img.Width; x++)
				{
					bool bar = (x / 64) % 2 == 1 && s.pattern != 3;
					img.Red[x] = burst ? 3686 : bar ? 4095 : 0;
					img.Green[x] = img.Blue[x] = burst ? 3686 : bar && !color ? 4095 : 0;
				}
				for (int y = 0; y < img.Height; y++)
					img.Row[y] = 1024;
				for (int i = 0; i < 4096; i++)
					img.Curve[i] = (ushort)i;
			}
			else
			{
				double k = 4e5 * Seconds(s.exposure) * Math.Pow(10, s.gain * 0.035 / 20) * (s.colorCoding == 151 ? 1 : s.binning.hBinning * s.binning.vBinning);
				double barX = t * sensorW / 5 % sensorW, sat = s.saturation / 128.0;
				for (int x = 0; x < img.Width; x++)
				{
					int sx = a.start.x + x * stepX + stepX / 2;
					double grey = 0.08 + 0.84 * sx / (sensorW - 1);
					bool bar = Math.Abs(sx - barX) < sensorW / 40.0;
					double r = bar ? 0.95 : grey, g = bar ? 0.35 : grey, b = bar ? 0.25 : grey;
					if (color)
					{
						r *= sceneLight[0] * balance.red / 64.0 * k;
						g *= sceneLight[1] * balance.green / 64.0 * k;
						b *= sceneLight[2] * balance.blue / 64.0 * k;
						double luma = 0.299 * r + 0.587 * g + 0.114 * b;
						r = luma + (r - luma) * sat;
						g = luma + (g - luma) * sat;
						b = luma + (b - luma) * sat;
					}
					else
						r = g = b = (0.299 * r + 0.587 * g + 0.114 * b) * k;
					img.Red[x] = (int)Math.Max(0, Math.Min(1 << 20, r));
					img.Green[x] = (int)Math.Max(0, Math.Min(1 << 20, g));
					img.Blue[x] = (int)Math.Max(0, Math.Min(1 << 20, b));
				}
				for (int y = 0; y < img.Height; y++)
				{
					double d = 2.0 * (a.start.y + y * stepY + stepY / 2) / (sensorH - 1) - 1;
					img.Row[y] = (int)(1024 * (1 - 0.35 * d * d));
				}
				double exponent = Math.Pow(2, -s.gamma / 8.0);
				for (int i = 0; i < 4096; i++)
				{
					double v = (2048 + (i - 2048) * s.contrast / 64.0 + s.brightness / 4.0) / 4095;
					img.Curve[i] = (ushort)Math.Round(4095 * Math.Pow(Math.Max(0, Math.Min(1, v)), exponent));
				}
			}
			for (int x = 0; x < img.Width; x++)
			{
				int sx = a.start.x + x * stepX + stepX / 2;
				if (sx < m.start.x || sx > m.end.x)
					img.Red[x] = img.Green[x] = img.Blue[x] = -1;
			}
			for (int y = 0; y < img.Height; y++)
			{
				int sy = a.start.y + y * stepY + stepY / 2;
				if (sy < m.start.y || sy > m.end.y)
					img.Row[y] = -1;
			}
			if (overlays)
				AddOverlays(img);
			return img;
		}

		/// <summary>The measure frames and the line generator crosses, in image pixels.</summary>
		private void AddOverlays(SensorImage img)
		{
			int stepX = StepX, stepY = StepY;
			if (s.showMeasureFrame != 0)
			{
				int[] c = MarkColor(s.measureFrameColor);
				foreach (KArea w in s.measureWindow)
				{
					int x0 = w.start.x / stepX, y0 = w.start.y / stepY, x1 = w.end.x / stepX, y1 = w.end.y / stepY;
					img.Mark(x0, y0, x1, y0 + 1, c);
					img.Mark(x0, y1 - 1, x1, y1, c);
					img.Mark(x0, y0, x0 + 1, y1, c);
					img.Mark(x1 - 1, y0, x1, y1, c);
				}
			}
			for (int i = 0; i < 2; i++)
			{
				if (s.lgShow[i] == 0)
					continue;
				int[] c = MarkColor(s.lgStyle[i].color);
				int px = s.lgPosition[i].x / stepX, py = s.lgPosition[i].y / stepY;
				int arm = s.lgSize.length == 0 ? Math.Max(img.Width, img.Height) : s.lgSize.length / stepX;
				int half = s.lgSize.width / 2, dash = s.lgStyle[i].style == 1 ? 12 : 1 << 20;
				for (int from = -arm; from <= arm; from += dash)
				{
					int to = Math.Min(arm, from + (dash > arm ? 2 * arm : 7));
					img.Mark(px + from, py - half, px + to, py - half + s.lgSize.width, c);
					img.Mark(px - half, py + from, px - half + s.lgSize.width, py + to, c);
				}
			}
		}

		/// <summary>An overlay colour, 12-bit RGB: colour models black, red, green, blue, white; mono five greys.</summary>
		private int[] MarkColor(byte index)
		{
			if (!color)
				return new int[] { Math.Min(4095, index * 1024), Math.Min(4095, index * 1024), Math.Min(4095, index * 1024) };
			return new int[] { index == 1 || index == 4 ? 4095 : 0, index == 2 || index == 4 ? 4095 : 0, index == 3 || index == 4 ? 4095 : 0 };
		}

		#endregion

		#region frame source

		/// <summary>The current frame, for the frame grabber.</summary>
		internal SensorImage Capture()
		{
			lock (sync)
			{
				Update();
				return Build(s.balance, true);
			}
		}

		/// <summary>
		/// Seconds between frames: TimeBetweenFrames when free running, the trigger timer in the
		/// triggered modes; 0 while the output is off or no trigger comes.
		/// </summary>
		internal double FrameInterval()
		{
			lock (sync)
			{
				if (s.outputEnable == 0)
					return 0;
				if (s.exposureMode >= 3)
					return s.trigger == 0 || s.triggerTimer == 0 ? 0 : Math.Max(s.triggerTimer / 1000.0, Seconds(s.exposure) + ReadoutSeconds());
				return FrameSeconds();
			}
		}

		#endregion

		#region IGufi

		public string DeviceName
		{
			get { return name; }
		}

		public string SerialNumber
		{
			get { return serial; }
		}

		public UInt32 FunctionModelID
		{
			get { return 1; }
		}

		public KVersion FunctionModelVersion
		{
			get { return fumo; }
		}

		#endregion

		#region IDXMDevice2 identity and settings

		public KVersion Revision
		{
			get { return Version21(); }
		}

		public KVersion SoftwareVersion
		{
			get { return Version21(); }
		}

		public KVersion FirmwareVersion
		{
			get { return Version21(); }
		}

		public KVersion HardwareVersion
		{
			get { return Version21(); }
		}

		private static KVersion Version21()
		{
			KVersion v;
			v.major = 2;
			v.minor = 1;
			return v;
		}

		public UInt32 Ping
		{
			get { return ping; }
		}

		/// <summary>Reads 0; writing 1 restarts the camera with its startup settings.</summary>
		public int Restart
		{
			get { return 0; }
			set
			{
				lock (sync)
				{
					Check(value == 0 || value == 1, "Restart");
					if (value == 1)
						s = slots[startup] != null ? slots[startup].Copy() : Factory();
				}
			}
		}

		public int OutputEnable
		{
			get { lock (sync) return s.outputEnable; }
			set { lock (sync) { Check(value == 0 || value == 1, "OutputEnable"); s.outputEnable = value; } }
		}

		/// <summary>0 restores the factory settings, 1 and 2 the user slots (factory while unsaved).</summary>
		public byte LoadSettings
		{
			set
			{
				lock (sync)
				{
					Check(value <= 2, "LoadSettings");
					s = slots[value] != null ? slots[value].Copy() : Factory();
				}
			}
		}

		/// <summary>1 and 2 store the current settings in a user slot; 0, the factory slot, is kept.</summary>
		public byte SaveSettings
		{
			set
			{
				lock (sync)
				{
					Check(value <= 2, "SaveSettings");
					if (value > 0)
						slots[value] = s.Copy();
				}
			}
		}

		public byte StartupSettings
		{
			get { lock (sync) return startup; }
			set { lock (sync) { Check(value == 1 || value == 2, "StartupSettings"); startup = value; } }
		}

		public UInt16 PacketSize
		{
			get { lock (sync) return s.packetSize; }
			set { lock (sync) { Check(value >= 96 && value <= 4092, "PacketSize"); s.packetSize = (ushort)(value & ~3); } }
		}

		public UInt32 ReadoutTime
		{
			get { lock (sync) return Cycles(); }
		}

		public UInt32 PixelClock
		{
			get { lock (sync) return Clock; }
		}

		#endregion

		#region IDXMDevice2 measurement

		public int ShowMeasureFrame
		{
			get { lock (sync) return s.showMeasureFrame; }
			set { lock (sync) { Check(value == 0 || value == 1, "ShowMeasureFrame"); s.showMeasureFrame = value; } }
		}

		public byte MeasureFrameColor
		{
			get { lock (sync) return s.measureFrameColor; }
			set { lock (sync) { Check(value <= 4, "MeasureFrameColor"); s.measureFrameColor = value; } }
		}

		public KArea get_MeasureWindow(int index)
		{
			lock (sync)
			{
				Check(index == 0 || index == 1, "MeasureWindow index");
				return s.measureWindow[index];
			}
		}

		public void set_MeasureWindow(int index, KArea val)
		{
			lock (sync)
			{
				Check((index == 0 || index == 1) && InArea(val, Width(s.readoutArea), Height(s.readoutArea)), "MeasureWindow");
				s.measureWindow[index] = val;
			}
		}

		/// <summary>
		/// Luminance inside measure window 0 on 0..255 (the 12-bit level / 16), overlays left
		/// out: 0 the mean, 1 the minimum, 2 the maximum.
		/// </summary>
		public UInt32 get_MeasureValues(int index)
		{
			lock (sync)
			{
				Check(index >= 0 && index <= 2, "MeasureValues index");
				Update();
				SensorImage img = Build(s.balance, false);
				KArea w = s.measureWindow[0];
				return (uint)(img.Measure(w.start.x / StepX, w.start.y / StepY, w.end.x / StepX, w.end.y / StepY)[index] / 16);
			}
		}

		#endregion

		#region IDXMDevice2 exposure

		public int AET
		{
			get { lock (sync) return s.aet; }
			set { lock (sync) { Check(value == 0 || value == 1, "AET"); s.aet = value; } }
		}

		public int AGC
		{
			get { lock (sync) return s.agc; }
			set { lock (sync) { Check(value == 0 || value == 1, "AGC"); s.agc = value; } }
		}

		public byte AutomaticLevel
		{
			get { lock (sync) return s.autoLevel; }
			set { lock (sync) s.autoLevel = value; }
		}

		/// <summary>0..511; drifts by itself while AGC is on.</summary>
		public UInt16 Gain
		{
			get { lock (sync) { Update(); return s.gain; } }
			set { lock (sync) { Check(value <= 511, "Gain"); s.gain = value; } }
		}

		public byte ExposureMode
		{
			get { lock (sync) return s.exposureMode; }
			set { lock (sync) { Check(value <= 4, "ExposureMode"); s.exposureMode = value; } }
		}

		/// <summary>Base 0..7, counter 1..2097151; drifts by itself while AET is on.</summary>
		public KExposureTime Exposure
		{
			get { lock (sync) { Update(); return s.exposure; } }
			set { lock (sync) { CheckExposure(value, "Exposure"); s.exposure = value; } }
		}

		private static void CheckExposure(KExposureTime e, string what)
		{
			Check(e.exBase <= 7 && e.exCounter >= 1 && e.exCounter <= MaxCounter, what);
		}

		public byte ExposureSequenceMode
		{
			get { lock (sync) return s.sequenceMode; }
			set { lock (sync) { Check(value <= SequenceLength, "ExposureSequenceMode"); s.sequenceMode = value; } }
		}

		public KExposureTime get_ExposureSequenceList(int index)
		{
			lock (sync)
			{
				Check(index >= 0 && index < SequenceLength, "ExposureSequenceList index");
				return s.sequence[index];
			}
		}

		public void set_ExposureSequenceList(int index, KExposureTime val)
		{
			lock (sync)
			{
				Check(index >= 0 && index < SequenceLength, "ExposureSequenceList index");
				CheckExposure(val, "ExposureSequenceList");
				s.sequence[index] = val;
			}
		}

		/// <summary>In the triggered modes (3, 4) 1 runs the internal trigger every TriggerTimer ms.</summary>
		public int Trigger
		{
			get { lock (sync) return s.trigger; }
			set { lock (sync) { Check(value == 0 || value == 1, "Trigger"); s.trigger = value; } }
		}

		public UInt16 TriggerTimer
		{
			get { lock (sync) return s.triggerTimer; }
			set { lock (sync) { Check(value <= 1000, "TriggerTimer"); s.triggerTimer = value; } }
		}

		#endregion

		#region IDXMDevice2 image format

		public KBinningHV Binning
		{
			get { lock (sync) return s.binning; }
			set { lock (sync) { Check(BinningAllowed(value.hBinning) && BinningAllowed(value.vBinning), "Binning"); s.binning = value; } }
		}

		/// <summary>Y8 0, Y12 4, YUV422 51, RGB24 101, D12 151 (half width and height), as the model allows.</summary>
		public byte ColorCoding
		{
			get { lock (sync) return s.colorCoding; }
			set { lock (sync) { Check(CodingAllowed(value), "ColorCoding"); s.colorCoding = value; } }
		}

		/// <summary>Readout area over the binning (halved again for D12).</summary>
		public KSize ImageSize
		{
			get { lock (sync) return Size(); }
		}

		/// <summary>In units of 100 µs.</summary>
		public UInt32 TimeBetweenFrames
		{
			get { lock (sync) return (uint)Math.Max(1, Math.Min(uint.MaxValue, Math.Ceiling(FrameSeconds() * 10000))); }
		}

		/// <summary>Inside domain 1 and at least 32x32; measure windows and lines are moved inside it.</summary>
		public KArea ReadoutArea
		{
			get { lock (sync) return s.readoutArea; }
			set
			{
				lock (sync)
				{
					Check(InArea(value, sensorW, sensorH) && Width(value) >= MinAreaSize && Height(value) >= MinAreaSize, "ReadoutArea");
					s.readoutArea = value;
					FitOverlays();
				}
			}
		}

		/// <summary>0 the current readout area, 1 the largest, 2 the active (default) one, 3 the smallest.</summary>
		public KArea get_ReadoutAreaDomain(int index)
		{
			lock (sync)
			{
				Check(index >= 0 && index <= 3, "ReadoutAreaDomain index");
				if (index == 0)
					return s.readoutArea;
				return index == 3 ? Area(0, 0, MinAreaSize - 1, MinAreaSize - 1) : Area(0, 0, sensorW - 1, sensorH - 1);
			}
		}

		/// <summary>Sensor pixels outside the mask are black.</summary>
		public KArea FrameMask
		{
			get { lock (sync) return s.frameMask; }
			set { lock (sync) { Check(InArea(value, sensorW, sensorH), "FrameMask"); s.frameMask = value; } }
		}

		#endregion

		#region IDXMDevice2 colour and appearance

		/// <summary>0 off, 2 push: after half a second the balance is set and it reads 0 again.</summary>
		public byte AutoWhiteset
		{
			get { lock (sync) { ColorOnly("AutoWhiteset"); Update(); return s.autoWhiteset; } }
			set
			{
				lock (sync)
				{
					ColorOnly("AutoWhiteset");
					Check(value == 0 || value == 2, "AutoWhiteset");
					s.autoWhiteset = value;
					whitesetDue = clock.Elapsed.TotalSeconds + 0.5;
				}
			}
		}

		/// <summary>Gain per channel, 64 = 1.</summary>
		public KRgb ColorBalanceRGB
		{
			get { lock (sync) { ColorOnly("ColorBalanceRGB"); Update(); return s.balance; } }
			set { lock (sync) { ColorOnly("ColorBalanceRGB"); s.balance = value; } }
		}

		/// <summary>128 = unchanged.</summary>
		public byte ColorSaturation
		{
			get { lock (sync) { ColorOnly("ColorSaturation"); return s.saturation; } }
			set { lock (sync) { ColorOnly("ColorSaturation"); s.saturation = value; } }
		}

		/// <summary>Writing it loads the colour balance of that light source.</summary>
		public byte LightSource
		{
			get { lock (sync) { ColorOnly("LightSource"); return s.lightSource; } }
			set
			{
				lock (sync)
				{
					ColorOnly("LightSource");
					Check(value <= 3, "LightSource");
					s.lightSource = value;
					s.balance = Balance(value);
				}
			}
		}

		public SByte GammaIndex
		{
			get { lock (sync) return s.gamma; }
			set { lock (sync) { Check(value >= -8 && value <= 10, "GammaIndex"); s.gamma = value; } }
		}

		/// <summary>0..4095; a quarter of it is added to the 12-bit level.</summary>
		public UInt16 Brightness
		{
			get { lock (sync) return s.brightness; }
			set { lock (sync) { Check(value <= 4095, "Brightness"); s.brightness = value; } }
		}

		/// <summary>32..255, 64 = unchanged.</summary>
		public byte Contrast
		{
			get { lock (sync) return s.contrast; }
			set { lock (sync) { Check(value >= 32, "Contrast"); s.contrast = value; } }
		}

		public byte Sharpness
		{
			get { lock (sync) return s.sharpness; }
			set { lock (sync) s.sharpness = value; }
		}

		#endregion

		#region IDXMDevice2 line generator

		public int get_LGShow(int index)
		{
			lock (sync)
			{
				Check(index == 0 || index == 1, "LGShow index");
				return s.lgShow[index];
			}
		}

		public void set_LGShow(int index, int val)
		{
			lock (sync)
			{
				Check((index == 0 || index == 1) && (val == 0 || val == 1), "LGShow");
				s.lgShow[index] = val;
			}
		}

		public KPosition get_LGPosition(int index)
		{
			lock (sync)
			{
				Check(index == 0 || index == 1, "LGPosition index");
				return s.lgPosition[index];
			}
		}

		public void set_LGPosition(int index, KPosition val)
		{
			lock (sync)
			{
				Check((index == 0 || index == 1) && val.x >= 0 && val.y >= 0 && val.x < Width(s.readoutArea) && val.y < Height(s.readoutArea), "LGPosition");
				s.lgPosition[index] = val;
			}
		}

		/// <summary>Style 0 solid, 1 dashed; colour 0..4.</summary>
		public KStyleLG get_LGStyle(int index)
		{
			lock (sync)
			{
				Check(index == 0 || index == 1, "LGStyle index");
				return s.lgStyle[index];
			}
		}

		public void set_LGStyle(int index, KStyleLG val)
		{
			lock (sync)
			{
				Check((index == 0 || index == 1) && val.style <= 1 && val.color <= 4, "LGStyle");
				s.lgStyle[index] = val;
			}
		}

		/// <summary>Width 0..3 (line of width+1 pixels); length is the arm of the cross, 0 across the image.</summary>
		public KSizeLG LGSize
		{
			get { lock (sync) return s.lgSize; }
			set { lock (sync) { Check(value.width <= 3, "LGSize"); s.lgSize = value; } }
		}

		#endregion

		#region IDXMDevice2 external devices and service

		public byte IOMode
		{
			get { lock (sync) return s.ioMode; }
			set { lock (sync) s.ioMode = value; }
		}

		public byte IOPort
		{
			get { lock (sync) return s.ioPort; }
			set { lock (sync) { Check(value <= 4, "IOPort"); s.ioPort = value; } }
		}

		public byte ExtSerialPortBaudrate
		{
			get { lock (sync) return s.baudrate; }
			set { lock (sync) { Check(Enum.IsDefined(typeof(Enums.Baudrates), (int)value), "ExtSerialPortBaudrate"); s.baudrate = value; } }
		}

		public string ExtSerialData
		{
			get { lock (sync) return s.serialData; }
			set { lock (sync) { Check(value == null || value.Length <= 255, "ExtSerialData"); s.serialData = value ?? ""; } }
		}

		/// <summary>Colour models 0..1 (black and red bars), mono 0..3 (bars, bars and burst, burst).</summary>
		public byte PatternGenerator
		{
			get { lock (sync) return s.pattern; }
			set { lock (sync) { Check(value <= (color ? 1 : 3), "PatternGenerator"); s.pattern = value; } }
		}

		public byte BITStatus
		{
			get { return 0; }
		}

		/// <summary>0 the board (about 35 °C), 1 the sensor (28 °C, lower while cooled).</summary>
		public SByte get_TemperatureStatus(int index)
		{
			lock (sync)
			{
				Check(index == 0 || index == 1, "TemperatureStatus index");
				Update();
				double t = lastUpdate;
				return (sbyte)Math.Round(index == 0 ? 35 + Math.Sin(t / 30) : ccdTemp + 0.6 * Math.Sin(t / 7));
			}
		}

		#endregion

		#region IDXMDevice2 adjustment (not simulated)

		public int AdjustMode
		{
			get { throw new NotImplementedException("AdjustMode"); }
			set { throw new NotImplementedException("AdjustMode"); }
		}

		public byte Adj_Preset
		{
			get { throw new NotImplementedException("Adj_Preset"); }
			set { throw new NotImplementedException("Adj_Preset"); }
		}

		public KVersion Adj_HardwareVersion
		{
			get { throw new NotImplementedException("Adj_HardwareVersion"); }
		}

		public string Adj_SerialNumber
		{
			get { throw new NotImplementedException("Adj_SerialNumber"); }
			set { throw new NotImplementedException("Adj_SerialNumber"); }
		}

		public KVersion Adj_Revision
		{
			get { throw new NotImplementedException("Adj_Revision"); }
			set { throw new NotImplementedException("Adj_Revision"); }
		}

		public byte get_Adj_Eeprom0_Byte(int index)
		{
			throw new NotImplementedException("Adj_Eeprom0_Byte");
		}

		public void set_Adj_Eeprom0_Byte(int index, byte val)
		{
			throw new NotImplementedException("Adj_Eeprom0_Byte");
		}

		public UInt16 get_Adj_Eeprom0_UInt16(int index)
		{
			throw new NotImplementedException("Adj_Eeprom0_UInt16");
		}

		public void set_Adj_Eeprom0_UInt16(int index, UInt16 val)
		{
			throw new NotImplementedException("Adj_Eeprom0_UInt16");
		}

		public UInt32 get_Adj_Eeprom0_UInt32(int index)
		{
			throw new NotImplementedException("Adj_Eeprom0_UInt32");
		}

		public void set_Adj_Eeprom0_UInt32(int index, UInt32 val)
		{
			throw new NotImplementedException("Adj_Eeprom0_UInt32");
		}

		public byte get_Adj_PLD_Byte(int index)
		{
			throw new NotImplementedException("Adj_PLD_Byte");
		}

		public void set_Adj_PLD_Byte(int index, byte val)
		{
			throw new NotImplementedException("Adj_PLD_Byte");
		}

		public UInt16 get_Adj_PLD_UInt16(int index)
		{
			throw new NotImplementedException("Adj_PLD_UInt16");
		}

		public void set_Adj_PLD_UInt16(int index, UInt16 val)
		{
			throw new NotImplementedException("Adj_PLD_UInt16");
		}

		public UInt32 get_Adj_PLD_UInt32(int index)
		{
			throw new NotImplementedException("Adj_PLD_UInt32");
		}

		public void set_Adj_PLD_UInt32(int index, UInt32 val)
		{
			throw new NotImplementedException("Adj_PLD_UInt32");
		}

		public byte get_Adj_AD9949(int index)
		{
			throw new NotImplementedException("Adj_AD9949");
		}

		public void set_Adj_AD9949(int index, byte val)
		{
			throw new NotImplementedException("Adj_AD9949");
		}

		public KAD9949Timing Adj_AfeTiming
		{
			get { throw new NotImplementedException("Adj_AfeTiming"); }
			set { throw new NotImplementedException("Adj_AfeTiming"); }
		}

		public UInt16 get_Adj_MinMaxGain(int index)
		{
			throw new NotImplementedException("Adj_MinMaxGain");
		}

		public void set_Adj_MinMaxGain(int index, UInt16 val)
		{
			throw new NotImplementedException("Adj_MinMaxGain");
		}

		public KLoop Adj_LoopParam
		{
			get { throw new NotImplementedException("Adj_LoopParam"); }
			set { throw new NotImplementedException("Adj_LoopParam"); }
		}

		public byte Adj_Substrat
		{
			get { throw new NotImplementedException("Adj_Substrat"); }
			set { throw new NotImplementedException("Adj_Substrat"); }
		}

		#endregion

		#region IDXMSignature (signing models only)

		private void SigningOnly()
		{
			if (!signing)
				throw new NotImplementedException("Signature needs a signing camera");
		}

		/// <summary>0 off, 1 signature, 2 signature and text.</summary>
		public byte SignatureMode
		{
			get { lock (sync) { SigningOnly(); return signatureMode; } }
			set { lock (sync) { SigningOnly(); Check(value <= 2, "SignatureMode"); signatureMode = value; } }
		}

		public UInt32 SignatureDataTimeout
		{
			get { lock (sync) { SigningOnly(); return signatureTimeout; } }
			set { lock (sync) { SigningOnly(); Check(value >= 1 && value <= 100000, "SignatureDataTimeout"); signatureTimeout = value; } }
		}

		public KPublicKey SignaturePublicKey
		{
			get { lock (sync) { SigningOnly(); return new KPublicKey(); } }
		}

		public int SignatureDataDateTime
		{
			set { lock (sync) { SigningOnly(); Check(value == 0 || value == 1, "SignatureDataDateTime"); signatureDateTime = value; } }
		}

		public string SignatureDataText
		{
			set { lock (sync) { SigningOnly(); Check(value == null || value.Length <= 255, "SignatureDataText"); signatureText = value ?? ""; } }
		}

		#endregion

		#region IDXMCooling (cooling models only)

		private void CoolingOnly()
		{
			if (!cooling)
				throw new NotImplementedException("Cooling needs a cooled camera");
		}

		/// <summary>0 off, 1 controlled (sensor to 10 °C), 2 maximum (to 0 °C).</summary>
		public byte CcdCooling
		{
			get { lock (sync) { CoolingOnly(); return ccdCooling; } }
			set { lock (sync) { CoolingOnly(); Check(value <= 2, "CcdCooling"); Update(); ccdCooling = value; } }
		}

		/// <summary>Cooler power, 0..255.</summary>
		public byte CcdCoolingStatus
		{
			get
			{
				lock (sync)
				{
					CoolingOnly();
					Update();
					if (ccdCooling != 1)
						return ccdCooling == 0 ? (byte)0 : (byte)255;
					return (byte)Math.Max(0, Math.Min(255, 128 + 10 * (ccdTemp - 10)));
				}
			}
		}

		/// <summary>1 off, 4 on: the pixel clock runs at a quarter.</summary>
		public byte SlowScan
		{
			get { lock (sync) { CoolingOnly(); return slowScan; } }
			set { lock (sync) { CoolingOnly(); Check(value == 1 || value == 4, "SlowScan"); slowScan = value; } }
		}

		#endregion
	}

	/// <summary>
	/// One frame as the camera produces it: per-column channel levels (12-bit scale) times
	/// per-row factors (1024 = 1) through a tone curve, overlays on top. A negative column or
	/// row is masked (black).
	/// </summary>
	internal sealed class SensorImage
	{
		internal readonly int Width, Height, Codec;
		internal readonly bool Color;
		internal readonly int[] Red, Green, Blue, Row;
		internal readonly ushort[] Curve = new ushort[4096];
		/// <summary>Overlay rectangles: x0, y0, x1, y1 (inclusive), red, green, blue.</summary>
		internal readonly List<int[]> Marks = new List<int[]>();

		internal SensorImage(int width, int height, int codec, bool color)
		{
			Width = width;
			Height = height;
			Codec = codec;
			Color = color;
			Red = new int[width];
			Green = new int[width];
			Blue = new int[width];
			Row = new int[height];
		}

		internal void Mark(int x0, int y0, int x1, int y1, int[] rgb)
		{
			Marks.Add(new int[] { x0, y0, x1, y1, rgb[0], rgb[1], rgb[2] });
		}

		/// <summary>The 12-bit level of one channel.</summary>
		internal int Level(int[] column, int x, int y)
		{
			int c = column[x], r = Row[y];
			if (c < 0 || r < 0)
				return 0;
			long v = (long)c * r >> 10;
			return Curve[v > 4095 ? 4095 : v];
		}

		/// <summary>The 12-bit luminance.</summary>
		internal int Luma(int x, int y)
		{
			if (!Color)
				return Level(Red, x, y);
			return (77 * Level(Red, x, y) + 150 * Level(Green, x, y) + 29 * Level(Blue, x, y)) >> 8;
		}

		/// <summary>
		/// Mean, minimum and maximum luminance of a rectangle (clipped to the image), from at most
		/// 48x48 samples.
		/// </summary>
		internal double[] Measure(int x0, int y0, int x1, int y1)
		{
			x0 = Math.Max(0, x0);
			y0 = Math.Max(0, y0);
			x1 = Math.Min(Width - 1, x1);
			y1 = Math.Min(Height - 1, y1);
			if (x1 < x0 || y1 < y0)
				return new double[3];
			int nx = Math.Min(48, x1 - x0 + 1), ny = Math.Min(48, y1 - y0 + 1);
			double[] m = { 0, 4095, 0 };
			for (int j = 0; j < ny; j++)
				for (int i = 0; i < nx; i++)
				{
					int v = Luma(x0 + (int)((long)(x1 - x0) * i / Math.Max(1, nx - 1)), y0 + (int)((long)(y1 - y0) * j / Math.Max(1, ny - 1)));
					m[0] += v;
					m[1] = Math.Min(m[1], v);
					m[2] = Math.Max(m[2], v);
				}
			m[0] /= nx * ny;
			return m;
		}
	}
}
