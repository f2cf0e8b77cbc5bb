using System;
using System.Collections.Generic;

namespace de.belderio.VideoLibrary
{
	/// <summary>
	/// A filter of the graph with its pins.
	/// </summary>
	public interface IFilter
	{
		List<IBasePin> InputPins { get; }
		List<IBasePin> OutputPins { get; }
		FilterImpl FilterImpl { get; }
	}

	/// <summary>
	/// A pin of a filter. Filter is the filter that exposes it, DsPin the native pin behind it.
	/// </summary>
	public interface IBasePin
	{
		IFilter Filter { get; }
		DirectShowLibrary.IPin DsPin { get; }
		void ConnectDirect(IBasePin outPin);
	}

	/// <summary>
	/// A video source that opens and closes its devices from a profile.
	/// </summary>
	public interface IVideoSource
	{
		bool IsYUV422Source(string camera, string fg);
		void Open(string profile);
		void Close();
	}

	public enum GraphState
	{
		Stop,
		Pause,
		Run
	}

	/// <summary>
	/// Holds the native filter a BaseFilter wraps.
	/// </summary>
	public class FilterImpl
	{
		private readonly DirectShowLibrary.IBaseFilter dsFilter;

		public FilterImpl(DirectShowLibrary.IBaseFilter dsFilter)
		{
			this.dsFilter = dsFilter;
		}

		public DirectShowLibrary.IBaseFilter DsFilter
		{
			get { return dsFilter; }
		}
	}

	/// <summary>
	/// A pin exposed by a filter. ConnectDirect, called on an input pin, links the native pins.
	/// </summary>
	public class BasePin : IBasePin
	{
		private readonly IFilter filter;
		private readonly DirectShowLibrary.IPin dsPin;

		public BasePin(IFilter filter, DirectShowLibrary.IPin dsPin)
		{
			this.filter = filter;
			this.dsPin = dsPin;
		}

		public IFilter Filter
		{
			get { return filter; }
		}

		public DirectShowLibrary.IPin DsPin
		{
			get { return dsPin; }
		}

		public void ConnectDirect(IBasePin outPin)
		{
			outPin.DsPin.Connect(dsPin);
		}
	}

	/// <summary>A video output of a composite, wrapping an inner filter's native pin.</summary>
	public class VideoPin : BasePin
	{
		public VideoPin(IFilter filter, DirectShowLibrary.IPin dsPin) : base(filter, dsPin) { }
	}

	/// <summary>A trigger output of a composite, wrapping an inner filter's native pin.</summary>
	public class TriggerPin : BasePin
	{
		public TriggerPin(IFilter filter, DirectShowLibrary.IPin dsPin) : base(filter, dsPin) { }
	}

	/// <summary>
	/// Wraps a native filter; its pins are those of the native filter, split by direction.
	/// </summary>
	public class BaseFilter : IFilter
	{
		private readonly FilterImpl impl;
		private readonly List<IBasePin> inputPins = new List<IBasePin>();
		private readonly List<IBasePin> outputPins = new List<IBasePin>();

		public BaseFilter(FilterImpl impl)
		{
			this.impl = impl;
			foreach (DirectShowLibrary.IPin pin in impl.DsFilter.Pins)
			{
				if (pin.Direction == DirectShowLibrary.PinDirection.Input)
					inputPins.Add(new BasePin(this, pin));
				else
					outputPins.Add(new BasePin(this, pin));
			}
		}

		public List<IBasePin> InputPins
		{
			get { return inputPins; }
		}

		public List<IBasePin> OutputPins
		{
			get { return outputPins; }
		}

		public FilterImpl FilterImpl
		{
			get { return impl; }
		}
	}

	/// <summary>
	/// Several filters that the graph sees as one. The Hook* methods let the composite link its
	/// inner filters itself; GraphDirector is set once the composite is in a graph.
	/// </summary>
	public abstract class BaseFilterComposite : IFilter, IDisposable
	{
		private readonly List<IFilter> filters = new List<IFilter>();
		private readonly List<IBasePin> noPins = new List<IBasePin>();

		public List<IFilter> Filters
		{
			get { return filters; }
		}

		public GraphDirector GraphDirector { get; internal set; }

		public List<IBasePin> InputPins
		{
			get { return noPins; }
		}

		public virtual List<IBasePin> OutputPins
		{
			get { return noPins; }
		}

		public FilterImpl FilterImpl
		{
			get { return null; }
		}

		protected void AddFilter(IFilter filter)
		{
			filters.Add(filter);
		}

		/// <summary>Rebuilds the composite's own pins from its inner filters.</summary>
		public virtual void UpdateOutputPins()
		{
		}

		/// <summary>True when the composite linked this inner output pin itself.</summary>
		public virtual bool HookConnect(IBasePin outPin)
		{
			return false;
		}

		public virtual bool AcceptFilter(IFilter filter)
		{
			return filters.Contains(filter);
		}

		public virtual bool HookRemoveFilter(IFilter filter)
		{
			return false;
		}

		public virtual bool Ready2Render()
		{
			return filters.Count > 0;
		}

		/// <summary>
		/// Drops the links between the inner filters: those of one filter, or all of them for null.
		/// Links to filters outside the composite stay.
		/// </summary>
		public void Disconnect(IFilter filter)
		{
			List<DirectShowLibrary.IPin> innerInputs = new List<DirectShowLibrary.IPin>();
			foreach (IFilter f in filters)
				if (f != null)
					foreach (IBasePin pin in f.InputPins)
						innerInputs.Add(pin.DsPin);
			foreach (IFilter f in filters)
			{
				if (f == null || (filter != null && f != filter))
					continue;
				foreach (IBasePin pin in f.InputPins)
					pin.DsPin.Disconnect();
				foreach (IBasePin pin in f.OutputPins)
					if (innerInputs.Contains(pin.DsPin.ConnectedTo))
						pin.DsPin.Disconnect();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}

	/// <summary>
	/// Connects the filters of a graph: each inner output pin is offered to the composite, then
	/// the composite rebuilds its own pins.
	/// </summary>
	public class FilterGraph
	{
		private readonly BaseFilterComposite source;

		public FilterGraph(BaseFilterComposite source)
		{
			this.source = source;
		}

		public void Connect()
		{
			foreach (IFilter filter in source.Filters)
			{
				if (filter == null)
					continue;
				foreach (IBasePin pin in filter.OutputPins)
					source.HookConnect(pin);
			}
			source.UpdateOutputPins();
		}
	}

	/// <summary>
	/// Runs and stops a graph built around a composite video source. Stop leaves the graph built
	/// but without data flow (Pause); Run needs the source ready to render.
	/// </summary>
	public class GraphDirector
	{
		private readonly BaseFilterComposite source;
		private readonly FilterGraph filterGraph;

		public GraphDirector(BaseFilterComposite source)
		{
			this.source = source;
			filterGraph = new FilterGraph(source);
			State = GraphState.Stop;
			source.GraphDirector = this;
		}

		public FilterGraph FilterGraph
		{
			get { return filterGraph; }
		}

		public GraphState State { get; private set; }

		public void Run()
		{
			if (source.Ready2Render())
				State = GraphState.Run;
		}

		public void Stop()
		{
			State = GraphState.Pause;
		}
	}
}
