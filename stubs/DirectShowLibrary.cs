// Stand-in for the host's DirectShow interop declarations: the real ones wrap native COM filter,
// pin and statistics interfaces that are not available here. Only what the library touches is
// declared, as plain managed interfaces, plus a pin class for the stand-in device filters.
using System;

namespace DirectShowLibrary
{
	public enum PinDirection
	{
		Input,
		Output
	}

	/// <summary>
	/// A pin of a native filter. Connect is called on an output pin with the input pin that is to
	/// receive its data.
	/// </summary>
	public interface IPin
	{
		PinDirection Direction { get; }
		IPin ConnectedTo { get; }
		void Connect(IPin receivePin);
		void Disconnect();
	}

	/// <summary>
	/// A native filter; its pins in a fixed order.
	/// </summary>
	public interface IBaseFilter
	{
		IPin[] Pins { get; }
	}

	/// <summary>
	/// Frame counters of a capture filter. Both return 0 on success.
	/// </summary>
	public interface IAMDroppedFrames
	{
		int GetNumDropped(ref int dropped);
		int GetNumNotDropped(ref int notDropped);
	}

	/// <summary>
	/// A pin of the stand-in filters. A link is kept on both sides: Connect stores the peer on
	/// each pin, Disconnect clears both.
	/// </summary>
	public class Pin : IPin
	{
		private static readonly object links = new object();
		private readonly PinDirection direction;
		private readonly string name;
		private IPin peer;

		public Pin(PinDirection direction, string name)
		{
			this.direction = direction;
			this.name = name;
		}

		public PinDirection Direction
		{
			get { return direction; }
		}

		public string Name
		{
			get { return name; }
		}

		public IPin ConnectedTo
		{
			get { lock (links) return peer; }
		}

		/// <summary>
		/// Links this output pin to an input pin. Linking a pair again does nothing; an earlier
		/// link of either pin is dropped first. A pin that is not a stand-in pin is told of the link.
		/// </summary>
		public void Connect(IPin receivePin)
		{
			if (direction != PinDirection.Output || receivePin.Direction != PinDirection.Input)
				throw new InvalidOperationException("Connect links an output pin to an input pin");
			lock (links)
			{
				if (peer == receivePin)
					return;
				Unlink();
				Pin other = receivePin as Pin;
				if (other != null)
				{
					other.Unlink();
					other.peer = this;
				}
				else
					receivePin.Connect(this);
				peer = receivePin;
			}
		}

		public void Disconnect()
		{
			lock (links)
				Unlink();
		}

		public override string ToString()
		{
			return name;
		}

		private void Unlink()
		{
			Pin other = peer as Pin;
			if (other != null)
				other.peer = null;
			else if (peer != null)
				peer.Disconnect();
			peer = null;
		}
	}
}

namespace DirectShowLib
{
	/// <summary>Placeholder: the sources only import this namespace and use nothing from it.</summary>
	internal static class NamespacePlaceholder { }
}

namespace DirectShowLib.DxMedia
{
	/// <summary>Placeholder: the sources only import this namespace and use nothing from it.</summary>
	internal static class NamespacePlaceholder { }
}
