using System;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace DXMControls.Tests
{
	/// <summary>
	/// The camera of a test behind a connection that fails on one member (e.g. "set_Gain") with an
	/// IOException, as a broken camera link does, or with the given error; every other call reaches
	/// the camera.
	/// </summary>
	public class FailingDevice : RealProxy, IRemotingTypeInfo
	{
		private readonly object device;
		private readonly string failing;
		private readonly Exception error;

		private FailingDevice(Type type, object device, string failing, Exception error = null) : base(type)
		{
			this.device = device;
			this.failing = failing;
			this.error = error ?? new IOException("camera link lost");
		}

		public static T Wrap<T>(T device, string failing)
		{
			return (T)new FailingDevice(typeof(T), device, failing).GetTransparentProxy();
		}

		/// <summary>Puts the failing connection behind a property's own device field, of its own interface.</summary>
		public static void Break(object property, string failing, string field = "device", Exception error = null)
		{
			FieldInfo info = property.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
			info.SetValue(property, new FailingDevice(info.FieldType, info.GetValue(property), failing, error).GetTransparentProxy());
		}

		/// <summary>The proxy casts to every interface of the device, as the camera object does.</summary>
		public string TypeName { get; set; }

		public bool CanCastTo(Type type, object proxy)
		{
			return type.IsInstanceOfType(device);
		}

		public override IMessage Invoke(IMessage message)
		{
			IMethodCallMessage call = (IMethodCallMessage)message;
			if (call.MethodName == failing)
				return new ReturnMessage(error, call);
			object[] args = call.Args;
			try
			{
				object result = call.MethodBase.Invoke(device, args);
				return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
			}
			catch (TargetInvocationException e)
			{
				return new ReturnMessage(e.InnerException, call);
			}
		}
	}
}
