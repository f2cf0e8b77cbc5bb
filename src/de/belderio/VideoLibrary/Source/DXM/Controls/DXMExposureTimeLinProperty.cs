using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
	/// <summary>
	/// The camera's exposure time (base and counter) seen linearly in seconds. Raises
	/// "CurrentValue" when the exposure changes and "" (everything) when pixel clock, readout time
	/// or exposure mode change, since those move the limits.
	/// </summary>
	public class DXMExposureTimeLinProperty
	{
		private static readonly double[] baseSeconds = { 0, 0.000001, 0.00001, 0.0001, 0.001, 0.01, 0.1, 1 };
		private readonly DXMBaseControl bc;

		public event KVL_PropertyEventHandler PropertyChanged;

		public DXMExposureTimeLinProperty(DXMBaseControl bc)
		{
			this.bc = bc;
			if (bc.Exposure != null)
				bc.Exposure.PropertyChanged += delegate { Send("CurrentValue"); };
			if (bc.PixelClock != null)
				bc.PixelClock.PropertyChanged += delegate { Send(""); };
			if (bc.ReadoutTime != null)
				bc.ReadoutTime.PropertyChanged += delegate { Send(""); };
			if (bc.ExposureMode != null)
				bc.ExposureMode.PropertyChanged += delegate { Send(""); };
		}

		/// <summary>The exposure in seconds. A new value is written with the finest base whose counter holds it.</summary>
		public double Current
		{
			get { return bc.Exposure == null ? 0 : Seconds(bc.Exposure.Current); }
			set
			{
				if (bc.Exposure == null || Math.Abs(value - Current) < 0.0000005)
					return;
				KExposureTime time = new KExposureTime();
				for (byte b = 1; b < baseSeconds.Length; b++)
				{
					time.exBase = b;
					time.exCounter = (uint)Math.Max(1, Math.Round(value / baseSeconds[b]));
					if (time.exCounter <= bc.Exposure.Max.exCounter)
						break;
				}
				bc.Exposure.Current = time;
			}
		}

		public double Min
		{
			get { return bc.Exposure == null ? 0 : Seconds(bc.Exposure.Min); }
		}

		/// <summary>The longest exposure; in free running parallel mode the readout time.</summary>
		public double Max
		{
			get
			{
				if (bc.Exposure == null)
					return 0;
				double max = Seconds(bc.Exposure.Max);
				if (bc.ExposureMode != null && bc.ReadoutTime != null && PixelClock > 0 &&
					bc.ExposureMode.Current == (byte)DXMEnums.ExpMode.FreeRunningParallel)
					max = Math.Min(max, bc.ReadoutTime.Current / PixelClock);
				return max;
			}
		}

		private double PixelClock
		{
			get { return bc.PixelClock == null ? 0 : bc.PixelClock.Current; }
		}

		private double Seconds(KExposureTime time)
		{
			double unit = time.exBase == 0 ? (PixelClock > 0 ? 1 / PixelClock : 0) : baseSeconds[Math.Min((int)time.exBase, 7)];
			return time.exCounter * unit;
		}

		private void Send(string paramType)
		{
			KVL_PropertyEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new KVL_PropertyEventArgs(paramType));
		}
	}
}
