/*
 * Tests the camera component end to end against the simulated camera. They cover opening and
 * refused profiles, settings that reach the device, changes picked up by polling, profile files,
 * frames and statistics, closing, and failed writes that must leave the video graph running. The
 * Camera fixture opens a component the way a host does and records every ComponentState. Most
 * tests compare the control's cached Current values with the device read through Window.DeviceOf.
 * The last tests plant stub filters into private fields of DXMFilter by reflection, to build
 * output pins and to make the camera open fail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using de.belderio.VideoLibrary;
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
			// Subscribed before Profile is set, so the state raised by opening is recorded; the
			// open test expects exactly one true.
			Component.ComponentState += (s, e) => States.Add(e.initialized);
			Component.Profile = profile;
		}

		public DXMBaseControl Control { get { return Component.BaseCameraControl; } }

		public IDXMDevice2 Device { get { return Window.DeviceOf(Component); } }

		public void Dispose()
		{
			// Closes only a component that is still open, so tests that closed it themselves add
			// no second state here.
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
				// The device name reported by the control equals the camera name given in the
				// profile.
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
			// The extra PROTO entry makes opening throw, with the error text naming the protocol
			// value. The component stays uninitialized, and the same instance then opens a normal
			// profile, so a refused open leaves nothing half open.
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
				// 300 lies inside the gain range and reaches the device. 60000 does not, and
				// setting it throws ArgumentException further down.
				camera.Control.Gain.Current = 300;
				KBinningHV binning = new KBinningHV { hBinning = 2, vBinning = 2 };
				KSize before = camera.Control.ImageSize.Current;
				// 2x2 binning halves the cached image width: a width of 1360 before would read 680
				// after.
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
				// Interlocked keeps the count correct if the event is raised on a thread other
				// than the test's.
				camera.Control.Gain.PropertyChanged += (s, e) => Interlocked.Increment(ref events);

				// With AGC on, the camera changes the gain by itself. The test passes only when a
				// changed gain reaches Current and PropertyChanged, and nothing in the test writes
				// the gain directly.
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
				// AGC is switched off first, so the camera cannot alter the gain between the save
				// and the load.
				camera.Control.AGC.Current = false;
				camera.Control.Gain.Current = 123;
				camera.Control.GammaIndex.Current = -5;
				// Only Gain and GammaIndex are saved. LoadProfile must undo the later writes of 50
				// and 3, leaving 123 and -5 on the device.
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

				// More than one ImageReceive is required before the statistics are read. Count
				// must then be positive and Mean must lie between Min and Max.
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
			// The count is taken right after closing and checked again 300 ms later; any frame
			// after the close would raise it.
			int after = images;
			Thread.Sleep(300);

			// Opening and then closing give exactly one true followed by one false.
			Assert.Equal(new[] { true, false }, camera.States);
			Assert.False(camera.Component.Initialized);
			Assert.Equal(after, images);
			camera.Dispose();
		}

		[Theory]
		[InlineData("LoadSettings", (byte)1)]
		[InlineData("SaveSettings", (byte)1)]
		[InlineData("StartupSettings", (byte)2)]
		[InlineData("ShowMeasureFrame", true)]
		[InlineData("MeasureFrameColor", (byte)3)]
		[InlineData("ExposureSequenceMode", (byte)2)]
		public void FailedSettingWriteIsReportedAndTheVideoRelinked(string name, object value)
		{
			using (Camera camera = new Camera())
			{
				object property = typeof(DXMBaseControl).GetProperty(name).GetValue(camera.Control);
				FailingDevice.Break(property, "set_" + name);

				Exception error = Assert.ThrowsAny<Exception>(() => property.GetType().GetProperty("Current").SetValue(property, value));

				Assert.IsType<IOException>(error.InnerException);
				Assert.Equal(GraphState.Run, ((DXMFilter)camera.Component.Filter).GraphDirector.State);
			}
		}

		[Fact]
		public void SavingAProfileToAFolderFails()
		{
			// Opening a directory path as a file throws UnauthorizedAccessException, and
			// SaveProfile passes that on.
			string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
			using (Camera camera = new Camera())
				Assert.Throws<UnauthorizedAccessException>(() => camera.Control.SaveProfile(new List<string> { "Gain" }, folder));
			Directory.Delete(folder);
		}

		[Fact]
		public void ProfileWithoutCameraDropsTheOldControl()
		{
			using (Camera camera = new Camera())
			{
				// A profile whose camera is null still opens. The component then holds no camera
				// or statistic control, rather than those of the previous camera.
				camera.Component.Profile = "FG=MVG;CAM=null";

				Assert.True(camera.Component.Initialized);
				Assert.Null(camera.Component.BaseCameraControl);
				Assert.Null(camera.Component.BaseStatisticControl);
			}
		}

		[Fact]
		public void FrameGrabberWithTwoOutputsGivesCaptureAndPreview()
		{
			// The stub with no camera object has one input and Capture and Preview outputs.
			// Planted as the private frame grabber, it must yield capture and preview pins and no
			// still pin.
			DXMFilter filter = new DXMFilter();
			typeof(DXMFilter).GetField("fgFilter", BindingFlags.Instance | BindingFlags.NonPublic)
				.SetValue(filter, new BaseFilter(new FilterImpl(new Device(null))));

			filter.UpdateOutputPins();

			Assert.NotNull(filter.CapturePin);
			Assert.NotNull(filter.PreviewPin);
			Assert.Null(filter.StillPin);
		}

		/// <summary>A camera without the device interface on the fw grabber, and a camera whose write fails.</summary>
		[Theory]
		[InlineData("FG=fw;CAM=DX40-285FW", null)]
		[InlineData(Camera.Colour, "set_Binning")]
		public void RefusedOrFailingCameraLeavesBothDevicesClosed(string profile, string failing)
		{
			// The real simulated filter supplies a device object. It is either replaced by a plain
			// object, which lacks IDXMDevice2, or wrapped so that writing Binning fails.
			DXMCameraFilter real = new DXMCameraFilter();
			real.Open(profile);
			object camera;
			real.FindObject(null, out camera);
			Device device = new Device(failing == null ? new object() : FailingDevice.Wrap((IDXMDevice2)camera, failing));
			DXMFilter filter = new DXMFilter();
			typeof(DXMFilter).GetField("camFilter", BindingFlags.Instance | BindingFlags.NonPublic)
				.SetValue(filter, new BaseFilter(new FilterImpl(device)));

			// Opening must fail with a real error, not a NullReferenceException.
			Exception error = Assert.ThrowsAny<Exception>(() => filter.Open(profile));

			Assert.IsNotType<NullReferenceException>(error);
			// After the failure the stub camera is closed, and the frame grabber's connection can
			// still be opened and closed directly.
			Assert.False(device.IsOpen);
			((IConnection)filter.FrameGrabberFilter.FilterImpl.DsFilter).Open(profile);
			((IConnection)filter.FrameGrabberFilter.FilterImpl.DsFilter).Close();
			// Releases the simulated camera that served only as the source of the device object.
			real.Close();
		}

		/// <summary>A camera filter that hands out the given device object; with no object, a frame grabber of two outputs.</summary>
		private sealed class Device : DirectShowLibrary.IBaseFilter, IConnection
		{
			private readonly object camera;
			public bool IsOpen;

			public Device(object camera)
			{
				this.camera = camera;
			}

			/// <summary>
			/// With a camera object, the stub exposes one Camera output. Without one, it mimics a
			/// frame grabber with a Camera input and two outputs.
			/// </summary>
			public DirectShowLibrary.IPin[] Pins
			{
				get
				{
					if (camera != null)
						return new DirectShowLibrary.IPin[] { Pin(false, "Camera") };
					return new DirectShowLibrary.IPin[] { Pin(true, "Camera"), Pin(false, "Capture"), Pin(false, "Preview") };
				}
			}

			private static DirectShowLibrary.IPin Pin(bool input, string name)
			{
				return new DirectShowLibrary.Pin(input ? DirectShowLibrary.PinDirection.Input : DirectShowLibrary.PinDirection.Output, name);
			}

			/// <summary>
			/// IsOpen only records Open and Close, so the test can check that a failed open closes
			/// the camera again.
			/// </summary>
			public void Open(string profile) { IsOpen = true; }

			public void Close() { IsOpen = false; }

			/// <summary>
			/// Ignores the name and always hands out the object given to the constructor, which may
			/// be null.
			/// </summary>
			public void FindObject(string name, out object device) { device = camera; }
		}
	}
}
