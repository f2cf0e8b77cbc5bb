/*
 * Presents a camera filter and a frame grabber filter as one composite video source in a
 * DirectShow graph. The constructor adds both filters. Open then opens the frame grabber and the
 * camera with the same profile string, checks the device's protocol and interface version, logs
 * its identity, and writes binning, colour coding and readout area before marking the source open.
 * The open flag gates both HookConnect, which wires the camera output straight into the frame
 * grabber's first input, and Ready2Render. Close and Unlink stop the graph, Link and Open start it
 * again, and the exposed pins are rebuilt from the frame grabber's outputs.
 */
using System;
using System.Collections.Generic;
using de.belderio.VideoLibrary;
using de.belderio.VideoLibrary.Helpers;
using de.belderio.VideoLibrary.Acquire;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM
{
    public class DXMFilter : BaseFilterComposite, IVideoSource, IConnection, IDynLink, IDroppedFrames, IDisposable
    {
        /// <summary>
        /// The two wrapped DirectShow filters, created in the constructor and added to the
        /// composite; HookRemoveFilter sets the matching field to null.
        /// </summary>
        IFilter fgFilter;
        IFilter camFilter;

        /// <summary>
        /// True only between a fully successful Open and a Close; HookConnect and Ready2Render both
        /// depend on it.
        /// </summary>
        bool bOpen;
        private bool disposed;

        List<IBasePin> outputPins = new List<IBasePin>();
        public DXMFilter()
        {
            // The camera filter is added to the composite before the frame grabber, matching the
            // numbering noted above AcceptFilter.
            fgFilter = new BaseFilter(new FilterImpl((DirectShowLibrary.IBaseFilter)new DXMFrameGrabberFilter()));
            camFilter = new BaseFilter(new FilterImpl((DirectShowLibrary.IBaseFilter)new DXMCameraFilter()));

            Logger.Write("DXMFilter", "AddCameraFilter");
            base.AddFilter(camFilter);

            Logger.Write("DXMFilter", "AddFramegrabberFilter");
            base.AddFilter(fgFilter);
        }

        #region BaseFilter
        /// <summary>
        /// Returns this composite's own pin list, filled by UpdateOutputPins, not the frame
        /// grabber's pins.
        /// </summary>
        public override List<IBasePin> OutputPins
        {
            get {
                return outputPins;
            }
        }

        /// <summary>
        /// Rebuilds the list from the frame grabber's outputs in a fixed order: capture video,
        /// preview video, then trigger. CapturePin, PreviewPin and StillPin depend on this order.
        /// If the frame grabber has one output or none, the list stays empty and those properties
        /// return null; with two outputs there is no trigger pin and StillPin returns null.
        /// </summary>
        public override void UpdateOutputPins(){
            // Cleared first, so repeated calls do not add the same pins twice.
            outputPins.Clear();
            if (fgFilter.OutputPins.Count > 1) {
                outputPins.Add( new VideoPin(this, fgFilter.OutputPins[0].DsPin) );
                outputPins.Add(new VideoPin(this, fgFilter.OutputPins[1].DsPin));
                if (fgFilter.OutputPins.Count > 2)
                    outputPins.Add( new TriggerPin(this, fgFilter.OutputPins[2].DsPin) );
            }
        }

        /// <summary>
        /// Only a camera output pin while open is handled: it is connected directly to the frame
        /// grabber's first input and true is returned. Any other pin, or any pin while closed,
        /// returns false.
        /// </summary>
        public override bool HookConnect(IBasePin outPin)
        {
            if (outPin.Filter == camFilter && bOpen == true) {
                fgFilter.InputPins[0].ConnectDirect(outPin);
                return true;
            }
            return false;
        }

        //natural device filters:

        //0 - camera
        //1 - Framegrabber
        public override bool AcceptFilter(IFilter filter)
        {
            // Compared by reference, so only the two filters created in the constructor are
            // accepted.
            if (filter == camFilter || filter == fgFilter )
                return true;
            else
                return false;
        }

        public override bool HookRemoveFilter(IFilter filter)
        {
            // The removed filter's field becomes null and true is returned; an unknown filter
            // returns false.
            if (filter == camFilter) {
                camFilter = null;
                return true;
            } else if (filter == fgFilter) {
                fgFilter = null;
                return true;
            }
            return false;
        }

        public override bool Ready2Render()
        {
            return base.Ready2Render() && bOpen;
        }

        #endregion

       #region IVideoSource

        /// <summary>
        /// Any camera name containing DX40S, in any case, counts as YUV422 on any grabber. The
        /// other models also need grabber MVG: DXC100-CL and DX40-1020CL are compared ignoring
        /// case, while the -274CL test is case-sensitive. For example, dx40-1020cl with mvg returns
        /// true, and with VCE returns false.
        /// </summary>
        public bool IsYUV422Source(string cameraName,string frameGrabberName) {
            if (cameraName.ToUpper().Contains("DX40S"))
                return true;

            if (cameraName.ToUpper() == "DXC100-CL"
                || cameraName.ToUpper() == "DX40-1020CL" 
                || (cameraName.Contains("40") && cameraName.Contains("-274CL"))) {
                    if (frameGrabberName.ToUpper() == "MVG")
                        return true;
                }
            return false;
        }

        public void Open(string profile)
        {
            // Opening twice throws; Close must come first.
            if (bOpen == true)
            {
                    throw new System.Exception("DXMFilter already opened");
            }

            // must be available
            if (!(fgFilter.FilterImpl.DsFilter is IConnection))
            {
                Logger.Write("DXMFilter", "No FramegrabberFilter IConnection found", Logger.TYPE_ERROR);
                throw new System.InvalidCastException("FramegrabberFilter IConnection");
            }

            if (!(fgFilter.FilterImpl.DsFilter is IRawDataSource))
            {
                Logger.Write("DXMFilter", "No FramegrabberFilter IAcqCtrl found", Logger.TYPE_ERROR);
                throw new System.InvalidCastException("FramegrabberFilter IAcqCtrl");
            }

            if (!(camFilter.FilterImpl.DsFilter is IConnection))
            {
                Logger.Write("DXMFilter", "No CameraFilter IConnection found", Logger.TYPE_ERROR);
                throw new System.InvalidCastException("CameraFilter IConnection");
            }

            // The interface checks above run before either device opens, so a failed check leaves
            // both closed. An existing graph is stopped and Disconnect is called before the
            // devices open.
            if (GraphDirector != null)
            {
                GraphDirector.Stop();
                Disconnect(null);
            }

            // open framegrabber
            try
            {
                // The frame grabber opens before the camera; its errors are logged and rethrown
                // unchanged.
                Logger.Write("DXMFilter", "Open FramegrabberFilter " + profile);
                ((IConnection) fgFilter.FilterImpl.DsFilter).Open(profile);
            }
            catch (System.Exception)
            {
                Logger.Write("DXMFilter", "Cannot open FGFilter: " + fgFilter.FilterImpl.DsFilter.ToString() + " (" + profile + ")", Logger.TYPE_ERROR);
                throw;
            }

            // open camera
            try
            {
                Logger.Write("DXMFilter", "Open CameraFilter " + profile);
                ((IConnection) camFilter.FilterImpl.DsFilter).Open(profile);
            }
            catch (System.Exception)
            {
                // The camera error is logged, and the frame grabber opened above is then closed so
                // neither device stays open.
                Logger.Write("DXMFilter", "Cannot open CAMFilter: " + camFilter.FilterImpl.DsFilter.ToString() + " (" + profile + ")", Logger.TYPE_ERROR);
                // abort framegrabber
                ((IConnection) fgFilter.FilterImpl.DsFilter).Close();
                throw;
            }
	
            // get object
            object objExternal;
            // The camera filter hands out one device object. IGufi supplies name, serial number
            // and interface version, while IDXMDevice2 supplies protocol and settings; either cast
            // may yield null.
            IGufi kvlGufi;
            IDXMDevice2 kvlDXMDevice;

            (camFilter.FilterImpl.DsFilter as IConnection).FindObject(null, out objExternal);
            kvlGufi = objExternal as IGufi;
            kvlDXMDevice = objExternal as IDXMDevice2;

            string frameGrabberName = "";
            string cameraName = "";

            // If the parser cast fails, both names stay empty strings and the name checks below
            // compare against those.
            IProfileParser parser = new ProfileParser() as IProfileParser;
            if (parser != null) {
                parser.ProfileString = profile;
                frameGrabberName = parser.FGName;
                cameraName = parser.CamName;
            }

            // Three cases. With the device interface, the protocol is read from Ping. Without it
            // and with camera name "null", the source opens without device checks, connects and
            // runs the graph, and returns. Otherwise the check below refuses the camera.
            uint kvlPing=0;
            try
            {
                if (kvlDXMDevice != null)
                    kvlPing = kvlDXMDevice.Ping;
                else if (cameraName == "null")
                {
                    // capture pin can connect
                    bOpen = true;

                    if (GraphDirector != null)
                    {
                        Logger.Write("DXMFilter", "GraphDirector.FilterGraph.Connect");
                        GraphDirector.FilterGraph.Connect();
                        GraphDirector.Run();
                    }
                    return;
                }
            }
            catch (System.Exception)
            {
                // close all devices
                ((IConnection) camFilter.FilterImpl.DsFilter).Close();
                ((IConnection) fgFilter.FilterImpl.DsFilter).Close();
                // Any exception while reading Ping closes both devices and is replaced by an
                // ArgumentOutOfRangeException with an empty message.
                throw new System.ArgumentOutOfRangeException("");
            }

            // Protocol 3 is required unless the frame grabber is "fw"; a camera without the device
            // interface is refused on any frame grabber.
            if (kvlDXMDevice == null || (kvlPing != 3 && frameGrabberName.ToLower() != "fw"))
            {
                ((IConnection)camFilter.FilterImpl.DsFilter).Close();
                ((IConnection)fgFilter.FilterImpl.DsFilter).Close();
                // The message carries the protocol value read, or 0 when there was no device
                // interface.
                throw new System.Exception("FirmwareRevision=1.5, BelderioProtocol=" + kvlPing.ToString());
            }

            #region GetCameraInfo
            // get camera description
            KVersion kvlInterfaceVersion;
            KVersion kvlRevisionVersion;
            KVersion kvlSoftwareVersion;
            KVersion kvlFirmwareVersion;
            KVersion kvlHardwareVersion;

            // Compared as major * 100 + minor: 1.99 gives 199 and is refused, while 2.0 gives 200
            // and 2.5 gives 205, both accepted.
            kvlInterfaceVersion = kvlGufi.FunctionModelVersion;
             // we need at lease version 2.0
            if ((kvlInterfaceVersion.major * 100) + kvlInterfaceVersion.minor < 200)
                {
                    ((IConnection) camFilter.FilterImpl.DsFilter).Close();
                    ((IConnection)fgFilter.FilterImpl.DsFilter).Close();
                    throw new System.Exception("FirmwareRevision=" + kvlInterfaceVersion.major + "." + kvlInterfaceVersion.minor);
                }

                string kvlDeviceName;
                string kvlSerialNumber;

            try
            {
                // The device name and the four versions are read first so the log block can show
                // them; the name also drives the model checks below.
                kvlDeviceName = kvlGufi.DeviceName;
                kvlRevisionVersion = kvlDXMDevice.Revision;
                kvlSoftwareVersion = kvlDXMDevice.SoftwareVersion;
                kvlFirmwareVersion = kvlDXMDevice.FirmwareVersion;
                kvlHardwareVersion = kvlDXMDevice.HardwareVersion;
                kvlSerialNumber = kvlGufi.SerialNumber;

                Logger.Write("CameraInfo", "-------------------------------------------------------");
                Logger.Write("CameraInfo", "Type           =" + kvlDeviceName);
                Logger.Write("CameraInfo", "Serial         =" + kvlSerialNumber);
                Logger.Write("CameraInfo", "FuMoVersion    =(" + kvlInterfaceVersion.major + "," + kvlInterfaceVersion.minor + ')');
                Logger.Write("CameraInfo", "Revision       =(" + kvlRevisionVersion.major + "," + kvlRevisionVersion.minor + ')');
                Logger.Write("CameraInfo", "SoftwareVersion=(" + kvlSoftwareVersion.major + "," + kvlSoftwareVersion.minor + ')');
                Logger.Write("CameraInfo", "FirmwareVersion=(" + kvlFirmwareVersion.major + "," + kvlFirmwareVersion.minor + ')');
                Logger.Write("CameraInfo", "HardwareVersion=(" + kvlHardwareVersion.major + "," + kvlHardwareVersion.minor + ')');
                Logger.Write("CameraInfo", "-------------------------------------------------------");
                #endregion

                //reading out Camera-information:
                if (kvlDeviceName.ToUpper() == "DX40S" || kvlDeviceName.ToUpper() == "DX4S")
                {
                    // A DX40S or DX4S on a VCE grabber only logs an error, and opening continues.
                    if (frameGrabberName.ToUpper() == "VCE")
                    {
                        Logger.Write("DXMFilter", "Signature Camera on PCMCIA Device not supportet", Logger.TYPE_ERROR);
                    }
                }

                // must be reset
                if (frameGrabberName.ToLower() != "fw")
                {
                    // Both fields are set to 1 before the struct is written to the device as a
                    // whole.
                    KBinningHV kvlBinning;

                    kvlBinning.hBinning = 1;
                    kvlBinning.vBinning = 1;

                    kvlDXMDevice.Binning = kvlBinning;
                }

				// check for yuv422 support
                if (IsYUV422Source(kvlDeviceName,frameGrabberName) 
                    && kvlDXMDevice.ColorCoding == (byte)Controls.DXMEnums.ColorCodecColor21.RGB24)
                {
                    kvlDXMDevice.ColorCoding = (byte)Controls.DXMEnums.ColorCodecColor21.YUV422;
                }
			
                if (frameGrabberName.ToLower() != "fw")
                {
                    // The readout area is set from the device's active domain, except on "fw".
                    kvlDXMDevice.ReadoutArea = kvlDXMDevice.get_ReadoutAreaDomain((int)Controls.DXMEnums.ReadoutAreaIndexV20.active);
                }
            }
            catch (System.Exception)
            {
                // A failed device read or write closes both devices before the error is passed on.
                ((IConnection)camFilter.FilterImpl.DsFilter).Close();
                ((IConnection)fgFilter.FilterImpl.DsFilter).Close();
                throw;
            }

            // capture pin can connect
            bOpen = true;

            if (GraphDirector != null)
            {
                Logger.Write("DXMFilter","GraphDirector.FilterGraph.Connect");
                GraphDirector.FilterGraph.Connect();
                GraphDirector.Run();
            }
        }

        public void Close()
        {
            // Closing a source that is not open throws.
            if (bOpen == false)
            {
                    throw new System.Exception("DXMFilter already closed");
            }

            // If the graph is running, it is stopped and the camera filter disconnected before the
            // devices close.
            Unlink();

            if (!(fgFilter.FilterImpl.DsFilter is IConnection))
            {
                Logger.Write("DXMFilter", "No FramegrabberFilter IConnection found", Logger.TYPE_ERROR);
                throw new System.InvalidCastException("FramegrabberFilter IConnection");
            }

            if (!(camFilter.FilterImpl.DsFilter is IConnection))
            {
                Logger.Write("DXMFilter", "No CameraFilter IConnection found", Logger.TYPE_ERROR);
                throw new System.InvalidCastException("CameraFilter IConnection");
            }

            ((IConnection)camFilter.FilterImpl.DsFilter).Close();
            ((IConnection)fgFilter.FilterImpl.DsFilter).Close();
            // Cleared only after both Close calls return; a failed interface check above leaves
            // the flag true.
            bOpen = false;
        }
        #endregion

        #region IDevice
        public IFilter FrameGrabberFilter
        {
            get { return fgFilter; }
        }

        public IFilter CameraFilter
        {
            get { return camFilter; }
        }

        public void FindObject(string name, out object pUnkObject)
        {
            // Only the name Camera, compared case-sensitively, yields the camera's device object;
            // any other name gives null.
            pUnkObject = null;
            if (name == "Camera")
            {              
                (camFilter.FilterImpl.DsFilter as IConnection).FindObject(null, out pUnkObject);
            }
        }
        #endregion

        #region IDynInit
        public IBasePin CapturePin
        {
            get { return outputPins!=null &&  outputPins.Count>0 ? outputPins[0] : null; }
        }

        public IBasePin PreviewPin
        {
            get { return outputPins != null && outputPins.Count > 1 ? outputPins[1] : null; }
        }

        public IBasePin StillPin
        {
            get { return outputPins != null && outputPins.Count > 2 ? outputPins[2] : null; }
        }
        #endregion

	    #region IDynLink
        /// <summary>
        /// Acts only while the graph runs: it stops the graph, disconnects the camera filter and
        /// returns true. In any other state nothing happens and false is returned.
        /// </summary>
        public bool Unlink()
        {
            if (GraphDirector != null && GraphDirector.State == GraphState.Run)
            {
                GraphDirector.Stop();
                Disconnect(camFilter);

                return true;
            }
            return false;
        }

        public bool Link()
        {
            // Acts only when the graph is paused: it connects and runs the graph and returns true.
            if (GraphDirector != null && GraphDirector.State == GraphState.Pause)
            {
                GraphDirector.FilterGraph.Connect();
                GraphDirector.Run();

                return true;
            }
            return false;
        }
        #endregion

        #region IDisposable
        protected override void Dispose(bool disposing)
        {
            // Only the disposed flag is set here; the devices are not closed by this method.
            if (!this.disposed)
            {
            }
            this.disposed = true;

            base.Dispose(disposing);
        }
        #endregion


        public int DroppedFrames
        {
            get {
                int ret = 0;
                // Returns 0 when the frame grabber does not implement IAMDroppedFrames; otherwise
                // the count comes from GetNumDropped.
                if (fgFilter.FilterImpl.DsFilter is DirectShowLibrary.IAMDroppedFrames) {
                    DirectShowLibrary.IAMDroppedFrames droppedFrames = fgFilter.FilterImpl.DsFilter as DirectShowLibrary.IAMDroppedFrames;
                    droppedFrames.GetNumDropped(ref ret);
                }
                return ret;
            }
        }

        public int NotDroppedFrames
        {
            get {
                int ret = 0;
                // Same fallback of 0, with the count of frames not dropped taken from
                // GetNumNotDropped.
                if (fgFilter.FilterImpl.DsFilter is DirectShowLibrary.IAMDroppedFrames) {
                    DirectShowLibrary.IAMDroppedFrames droppedFrames = fgFilter.FilterImpl.DsFilter as DirectShowLibrary.IAMDroppedFrames;
                    droppedFrames.GetNumNotDropped(ref ret);
                }
                return ret;
            }
        }
    }
}
