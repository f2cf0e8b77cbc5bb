using System;
using System.Runtime.InteropServices;

namespace de.belderio.VideoLibrary.Helpers
{
	/// <summary>
	/// Frame: the statistics cover a rectangle. Line: they follow a line from (x, y) to (x+cx, y+cy).
	/// </summary>
	public enum StatisticMode
	{
		Frame,
		Line
	}

	/// <summary>
	/// Supplies the region the statistics are computed over; extents may be negative.
	/// </summary>
	public interface IROASource
	{
		void GetROA(out int x, out int y, out int cx, out int cy, StatisticMode mode);
	}

	/// <summary>
	/// Computes min, mean and max of the pixel values in the region of each raw frame. Mono codecs
	/// give the raw value, YUV422 (YUYV) its Y, RGB24 (BGR) its luminance. Runs on the frame
	/// source's thread; the results are read from any thread.
	/// </summary>
	public class StatisticEngine : IRawDataCallback
	{
		private readonly IROASource roaSource;
		private readonly object sync = new object();
		private double min, mean, max;
		private int count;

		public StatisticEngine(IROASource roaSource)
		{
			this.roaSource = roaSource;
			Mode = StatisticMode.Frame;
		}

		public StatisticMode Mode { get; set; }

		public double Min { get { lock (sync) return min; } }
		public double Mean { get { lock (sync) return mean; } }
		public double Max { get { lock (sync) return max; } }

		/// <summary>Pixels in the last region; 0 when it lay outside the image.</summary>
		public int Count { get { lock (sync) return count; } }

		public int RawDataCB(int width, int height, int codec, IntPtr pBuffer, int BufferLen)
		{
			int bytesPerPixel = BytesPerPixel(codec);
			if (bytesPerPixel == 0 || width <= 0 || height <= 0 || BufferLen < width * height * bytesPerPixel)
				return -1;
			byte[] data = new byte[width * height * bytesPerPixel];
			Marshal.Copy(pBuffer, data, 0, data.Length);

			StatisticMode mode = Mode;
			int x, y, cx, cy;
			roaSource.GetROA(out x, out y, out cx, out cy, mode);

			double lo = double.MaxValue, hi = double.MinValue, sum = 0;
			int n = 0;
			if (mode == StatisticMode.Frame)
			{
				if (cx < 0) { x += cx; cx = -cx; }
				if (cy < 0) { y += cy; cy = -cy; }
				int x0 = Math.Max(x, 0), y0 = Math.Max(y, 0);
				int x1 = Math.Min(x + cx, width), y1 = Math.Min(y + cy, height);
				for (int row = y0; row < y1; row++)
					for (int col = x0; col < x1; col++)
						Add(Pixel(data, (row * width + col) * bytesPerPixel, codec), ref lo, ref hi, ref sum, ref n);
			}
			else
			{
				int steps = Math.Max(Math.Abs(cx), Math.Abs(cy));
				for (int i = 0; i <= steps; i++)
				{
					int col = x + (steps == 0 ? 0 : (int)Math.Round((double)cx * i / steps));
					int row = y + (steps == 0 ? 0 : (int)Math.Round((double)cy * i / steps));
					if (col >= 0 && col < width && row >= 0 && row < height)
						Add(Pixel(data, (row * width + col) * bytesPerPixel, codec), ref lo, ref hi, ref sum, ref n);
				}
			}

			lock (sync)
			{
				count = n;
				min = n > 0 ? lo : 0;
				max = n > 0 ? hi : 0;
				mean = n > 0 ? sum / n : 0;
			}
			return 0;
		}

		private static void Add(double value, ref double lo, ref double hi, ref double sum, ref int n)
		{
			lo = Math.Min(lo, value);
			hi = Math.Max(hi, value);
			sum += value;
			n++;
		}

		/// <summary>Bytes per pixel of a ColorCoding value; 0 for an unknown codec.</summary>
		internal static int BytesPerPixel(int codec)
		{
			switch (codec)
			{
				case 0: return 1;
				case 4: case 8: case 51: case 151: return 2;
				case 101: return 3;
				default: return 0;
			}
		}

		private static double Pixel(byte[] data, int offset, int codec)
		{
			switch (codec)
			{
				case 0:
				case 51:
					return data[offset];
				case 101:
					return 0.114 * data[offset] + 0.587 * data[offset + 1] + 0.299 * data[offset + 2];
				default:
					return data[offset] | (data[offset + 1] << 8);
			}
		}
	}
}
