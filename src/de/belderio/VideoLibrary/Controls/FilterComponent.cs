using System;
using System.ComponentModel;

namespace de.belderio.VideoLibrary.Controls
{
	/// <summary>
	/// Tells whether the component's devices were opened (true) or closed (false).
	/// </summary>
	public class ComponentStateEventArgs : EventArgs
	{
		public readonly bool initialized;

		public ComponentStateEventArgs(bool initialized)
		{
			this.initialized = initialized;
		}
	}

	public delegate void ComponentStateEventHandler(object sender, ComponentStateEventArgs e);

	/// <summary>
	/// A component that owns one filter. The filter comes from CreateFilter when the component is
	/// built, and is put into a graph of its own when it is a composite video source.
	/// </summary>
	public abstract class FilterComponent : Component
	{
		private IFilter filter;

		public event ComponentStateEventHandler ComponentState;

		protected FilterComponent()
		{
			filter = CreateFilter();
			if (filter is BaseFilterComposite)
				new GraphDirector((BaseFilterComposite)filter);
		}

		protected FilterComponent(IContainer container) : this()
		{
			container.Add(this);
		}

		public abstract IFilter CreateFilter();

		public IFilter Filter
		{
			get { return filter; }
		}

		public bool Initialized { get; protected set; }

		protected void SendComponentStateChanged(object sender, ComponentStateEventArgs e)
		{
			ComponentStateEventHandler handler = ComponentState;
			if (handler != null)
				handler(sender, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && filter is IDisposable)
				((IDisposable)filter).Dispose();
			base.Dispose(disposing);
		}
	}
}
