using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using de.belderio.VideoLibrary.Helpers;

namespace de.belderio.VideoLibrary.Acquire
{
	/// <summary>Carries an acquired frame.</summary>
	public class AcquireEventArgs : EventArgs
	{
		public readonly Bitmap bitmap;

		public AcquireEventArgs(Bitmap bitmap)
		{
			this.bitmap = bitmap;
		}
	}

	public delegate void AcquireEventHandler(object sender, AcquireEventArgs args);
}

namespace de.belderio.VideoLibrary.Acquire.Controls
{
	/// <summary>
	/// Takes single frames from a video source's capture pin. Setting Push asks for the next frame;
	/// it arrives through AcquireEvent on the source's thread, as 16 bpp grey for the mono codecs
	/// and as 32 bpp RGB for colour. Where the platform cannot make 16 bpp grey bitmaps, mono
	/// frames come as 32 bpp RGB too.
	/// </summary>
	public class AcquireComponent : Component
	{
		private readonly CapturePin pin;
		private volatile bool push;

		public event AcquireEventHandler AcquireEvent;

		public AcquireComponent()
		{
			pin = new CapturePin(this);
		}

		public AcquireComponent(IContainer container) : this()
		{
			container.Add(this);
		}

		public bool Push
		{
			get { return push; }
			set { push = value; }
		}

		/// <summary>Connects to the source's first output pin, its capture pin.</summary>
		public IFilter VideoSource
		{
			set { value.OutputPins[0].DsPin.Connect(pin); }
		}

		private void Deliver(int width, int height, int codec, IntPtr buffer)
		{
			if (!push)
				return;
			push = false;
			Bitmap bitmap = codec == 101 || codec == 51 ? null : Grey16(width, height, codec, buffer);
			if (bitmap == null)
				bitmap = Rgb32(width, height, codec, buffer);
			AcquireEventHandler handler = AcquireEvent;
			if (handler != null)
				handler(this, new AcquireEventArgs(bitmap));
		}

		/// <summary>A 16 bpp grey copy of a mono frame (Y8 scaled to 16 bit); null where unsupported.</summary>
		private static Bitmap Grey16(int width, int height, int codec, IntPtr buffer)
		{
			Bitmap bitmap;
			try
			{
				bitmap = new Bitmap(width, height, PixelFormat.Format16bppGrayScale);
			}
			catch (Exception)
			{
				return null;
			}
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
			short[] row = new short[width];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
					row[x] = (short)(codec == 0 ? Marshal.ReadByte(buffer, y * width + x) << 8 : Marshal.ReadInt16(buffer, (y * width + x) * 2));
				Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, width);
			}
			bitmap.UnlockBits(data);
			return bitmap;
		}

		/// <summary>A 32 bpp RGB copy: BGR for RGB24, Y of YUYV for YUV422, grey for the mono codecs.</summary>
		private static Bitmap Rgb32(int width, int height, int codec, IntPtr buffer)
		{
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppRgb);
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
			int[] row = new int[width];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					int i = y * width + x;
					if (codec == 101)
						row[x] = Marshal.ReadByte(buffer, i * 3) | Marshal.ReadByte(buffer, i * 3 + 1) << 8 | Marshal.ReadByte(buffer, i * 3 + 2) << 16;
					else
					{
						int grey = codec == 0 || codec == 51 ? Marshal.ReadByte(buffer, codec == 0 ? i : i * 2)
							: (ushort)Marshal.ReadInt16(buffer, i * 2) >> (codec == 8 ? 8 : 4);
						row[x] = grey | grey << 8 | grey << 16;
					}
				}
				Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, width);
			}
			bitmap.UnlockBits(data);
			return bitmap;
		}

		/// <summary>The component's input pin: the capture pin it is connected to hands it every frame.</summary>
		private class CapturePin : DirectShowLibrary.IPin, IRawDataCallback
		{
			private readonly AcquireComponent owner;

			public CapturePin(AcquireComponent owner)
			{
				this.owner = owner;
			}

			public DirectShowLibrary.PinDirection Direction
			{
				get { return DirectShowLibrary.PinDirection.Input; }
			}

			public DirectShowLibrary.IPin ConnectedTo { get; private set; }

			public void Connect(DirectShowLibrary.IPin receivePin)
			{
				ConnectedTo = receivePin;
			}

			public void Disconnect()
			{
				ConnectedTo = null;
			}

			public int RawDataCB(int width, int height, int codec, IntPtr pBuffer, int BufferLen)
			{
				owner.Deliver(width, height, codec, pBuffer);
				return 0;
			}
		}
	}
}
