using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Controls;
using de.belderio.VideoLibrary.Source.DXM;
using de.belderio.VideoLibrary.Source.DXM.Controls;
using Xunit;

namespace DXMControls.Tests
{
	/// <summary>Opens the simulated camera through DXMComponent, as a host does.</summary>
	public sealed class Camera : IDisposable
	{
		public const string Colour = "FG=MVG;CAM=DX40-285CL";
		public readonly DXMComponent Component = new DXMComponent();
		public readonly List<bool> States = new List<bool>();

		public Camera(string profile = Colour)
		{
			Component.ComponentState += (s, e) => States.Add(e.initilized);
			Component.Profile = profile;
		}

		public DXMBaseControl Control { get { return Component.BaseCameraControl; } }

		public IDXMDevice2 Device { get { return Window.DeviceOf(Component); } }

		public void Dispose()
		{
			if (Component.Initialized)
				Component.Profile = null;
			Component.Dispose();
		}
	}

	public class CameraTests
	{
		[Fact]
		public void OpenBuildsThePropertiesFromTheCamera()
		{
			using (Camera camera = new Camera())
			{
				Assert.True(camera.Component.Initialized);
				Assert.Equal(new[] { true }, camera.States);
				Assert.Equal("DX40-285CL", camera.Control.DeviceName.Current);
				Assert.Equal(camera.Device.Gain, camera.Control.Gain.Current);
				Assert.Equal(camera.Device.ImageSize, camera.Control.ImageSize.Current);
				Assert.True(camera.Control.IsColorCamera);
			}
		}

		[Fact]
		public void RefusedCameraFailsAndLeavesNothingOpen()
		{
			DXMComponent component = new DXMComponent();
			Exception error = Assert.ThrowsAny<Exception>(() => component.Profile = "FG=MVG;CAM=DX40-285CL;PROTO=2");
			Assert.Contains("BelderioProtocol=2", error.Message);
			Assert.False(component.Initialized);

			component.Profile = Camera.Colour;
			Assert.True(component.Initialized);
			component.Profile = null;
		}

		[Fact]
		public void SettingsReachTheCameraAndOutOfRangeIsRefused()
		{
			using (Camera camera = new Camera())
			{
				camera.Control.Gain.Current = 300;
				KBinningHV binning = new KBinningHV { hBinning = 2, vBinning = 2 };
				KSize before = camera.Control.ImageSize.Current;
				camera.Control.Binning.Current = binning;

				Assert.Equal(300, camera.Device.Gain);
				Assert.Equal(binning, camera.Device.Binning);
				Assert.Equal(before.w / 2, camera.Control.ImageSize.Current.w);
				Assert.Throws<ArgumentException>(() => camera.Control.Gain.Current = 60000);
			}
		}

		[Fact]
		public void PollingBringsCameraChangesToSubscribers()
		{
			using (Camera camera = new Camera())
			{
				ushort start = camera.Control.Gain.Current;
				int events = 0;
				camera.Control.Gain.PropertyChanged += (s, e) => Interlocked.Increment(ref events);

				camera.Control.AGC.Current = true;

				Assert.True(Window.Wait(() => events > 0 && camera.Control.Gain.Current != start));
				camera.Control.AGC.Current = false;
			}
		}

		[Fact]
		public void SavedProfileRestoresTheSettings()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dxm");
			using (Camera camera = new Camera())
			{
				camera.Control.AGC.Current = false;
				camera.Control.Gain.Current = 123;
				camera.Control.GammaIndex.Current = -5;
				camera.Control.SaveProfile(new List<string> { "Gain", "GammaIndex" }, path);
				camera.Control.Gain.Current = 50;
				camera.Control.GammaIndex.Current = 3;

				camera.Control.LoadProfile(path);

				Assert.Equal(123, camera.Device.Gain);
				Assert.Equal(-5, camera.Device.GammaIndex);
			}
			File.Delete(path);
		}

		[Fact]
		public void FramesReachTheStatisticsAndImageReceive()
		{
			using (Camera camera = new Camera())
			{
				int images = 0;
				camera.Component.ImageReceive += (s, e) => Interlocked.Increment(ref images);

				Assert.True(Window.Wait(() => images > 1));
				var statistics = camera.Component.BaseStatisticControl;
				Assert.True(statistics.Count > 0);
				Assert.InRange(statistics.Mean, statistics.Min, statistics.Max);
			}
		}

		[Fact]
		public void CloseRaisesTheStateAndStopsTheFrames()
		{
			Camera camera = new Camera();
			int images = 0;
			camera.Component.ImageReceive += (s, e) => Interlocked.Increment(ref images);
			Window.Wait(() => images > 0);

			camera.Component.Profile = null;
			int after = images;
			Thread.Sleep(300);

			Assert.Equal(new[] { true, false }, camera.States);
			Assert.False(camera.Component.Initialized);
			Assert.Equal(after, images);
			camera.Dispose();
		}
	}
}
