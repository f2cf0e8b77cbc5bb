using System;
using System.Collections.Generic;

namespace de.belderio.VideoLibrary.Common
{
	/// <summary>
	/// Arguments of a property change. paramType names what changed: "CurrentValue", "MinValue",
	/// "MaxValue", "Enabled", or a property name when a value was rejected.
	/// </summary>
	[Serializable]
	public class KVL_PropertyEventArgs : EventArgs
	{
		public readonly string paramType;

		public KVL_PropertyEventArgs(string paramType)
		{
			this.paramType = paramType;
		}
	}

	public delegate void KVL_PropertyEventHandler(object sender, KVL_PropertyEventArgs args);

	/// <summary>
	/// Base of every camera property: a name, the enabled state and the change event.
	/// </summary>
	[Serializable]
	public abstract class KVL_BaseProperty
	{
		private readonly string name;
		private bool enabled = true;

		[field: NonSerialized]
		public event KVL_PropertyEventHandler PropertyChanged;

		protected KVL_BaseProperty(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				if (enabled != value)
				{
					enabled = value;
					SendPropChangedEvent(this, new KVL_PropertyEventArgs("Enabled"));
				}
			}
		}

		public bool NotImplemented { get; protected set; }

		public bool FormatChanging { get; protected set; }

		/// <summary>
		/// Set while a polled value is copied in: derived setters then store it without writing the device.
		/// </summary>
		public bool UpdateMode { get; set; }

		public bool HasEventHandler()
		{
			return PropertyChanged != null;
		}

		protected void SendPropChangedEvent(object sender, KVL_PropertyEventArgs e)
		{
			KVL_PropertyEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(sender, e);
		}
	}

	/// <summary>
	/// A property holding one value of type T. The base neither checks nor clamps: the device does.
	/// </summary>
	[Serializable]
	public abstract class KVL_Property<T> : KVL_BaseProperty
	{
		private T current;
		private readonly T defaultValue;

		protected KVL_Property(string name, T value) : base(name)
		{
			current = value;
			defaultValue = value;
		}

		public virtual T Current
		{
			get { return current; }
			set
			{
				current = value;
				SendPropChangedEvent(this, new KVL_PropertyEventArgs("CurrentValue"));
			}
		}

		public T Default
		{
			get { return defaultValue; }
		}

		public bool Equals(T value)
		{
			return EqualityComparer<T>.Default.Equals(current, value);
		}
	}

	/// <summary>
	/// A property with a range. Changing a limit raises "MinValue" or "MaxValue".
	/// </summary>
	[Serializable]
	public abstract class KVL_RangeProperty<T> : KVL_Property<T>
	{
		private T min, max;

		protected KVL_RangeProperty(string name, T value) : base(name, value)
		{
		}

		protected KVL_RangeProperty(string name, T min, T max, T defaultVal) : base(name, defaultVal)
		{
			this.min = min;
			this.max = max;
		}

		public T Min
		{
			get { return min; }
			set
			{
				min = value;
				SendPropChangedEvent(this, new KVL_PropertyEventArgs("MinValue"));
			}
		}

		public T Max
		{
			get { return max; }
			set
			{
				max = value;
				SendPropChangedEvent(this, new KVL_PropertyEventArgs("MaxValue"));
			}
		}
	}
}
