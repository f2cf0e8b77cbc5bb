/*
 * Three property controls tie a library value (a timeout, a text and a public key) to the
 * signature interface that the base control exposes as dxm2SignatureControl. Each constructor that
 * takes a base control stores it, takes the signature interface from it and registers the control
 * in the base control's propList. The timeout and key constructors also read the device's current
 * value into the stored value. A NotImplementedException sets NotImplemented, and any other read
 * failure clears Enabled. Setters send new values to the device, and getters return the stored
 * copy without asking the device again.
 */
using System;
using de.belderio.VideoLibrary.Common;
using VK = de.belderio.VideoLibrary.Common;
using LG = de.belderio.VideoLibrary.Common.Logger;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    /// <summary>
    /// Property control for signaturetext timeout.
    /// </summary>
    [Serializable()]
    public class SignatureDataTimeoutProperty : VK.KVL_UInt32
    {
        /// <summary>
        /// Marked NonSerialized so that serializing keeps only the base-class value. After
        /// deserialization this field and signDevice are null, so the setter then only updates the
        /// stored value.
        /// </summary>
        [NonSerialized()]
        private DXM.Controls.DXMBaseControl baseCtrl;
        [NonSerialized()]
        private IDXMSignature signDevice;

        #region Constructors

        /// <summary>
        /// Private property control for signaturetext timeout.
        /// </summary>
        /// <param name="current">Current value.</param>
        public SignatureDataTimeoutProperty(uint current)
            : base("SignatureDataTimeout", current, true)
        {
        }

        /// <summary>
        /// Property control for signaturetext timeout.
        /// </summary>
        /// <param name="minVal">Minimum Value.</param>
        /// <param name="maxVal">Maximum Value. </param>
        /// <param name="defaultVal">Default Value.</param>
        /// <param name="baseCtrl">Base control.</param>
        public SignatureDataTimeoutProperty(uint minVal,
                                           uint maxVal,
                                           uint defaultVal,
                                           DXM.Controls.DXMBaseControl baseCtrl)
            : base("SignatureDataTimeout", minVal, maxVal, defaultVal)
        {
            // The constructor that takes only a value leaves both references null, so that kind of
            // instance never talks to a device and is not added to any propList.
            this.baseCtrl = baseCtrl;
            if (baseCtrl != null)
            {
                signDevice = baseCtrl.dxm2SignatureControl;
                if (signDevice != null)
                {
                    try
                    {
                        // This is the only device read of the timeout. Later reads of Current
                        // return the copy stored here or by the setter.
                        uint timeout = signDevice.SignatureDataTimeout;
                        // Writes through base.Current rather than this.Current. The override's
                        // setter would send the value just read back to the device.
                        base.Current = timeout;
                        LG.Write("SignatureDataTimeoutProperty", "GetSignatureDataTimeout " + timeout.ToString(), LG.TYPE_INFO);
                    }
                    catch (NotImplementedException ex)
                    {
                        // An unsupported feature sets NotImplemented, which makes later
                        // assignments do nothing. Any other failure instead marks the control
                        // disabled, and the default given to the constructor stays as the current
                        // value.
                        NotImplemented = true;
                        LG.Write("SignatureDataTimeoutProperty", ex.TargetSite + ": " + ex.Message + " \n" + ex.StackTrace, LG.TYPE_WARNING);
                    }
                    catch (Exception ex)
                    {
                        Enabled = false;
                        LG.Write("SignatureDataTimeoutProperty", ex.TargetSite + ": " + ex.Message + " \n" + ex.StackTrace, LG.TYPE_WARNING);
                    }
                }
                // The control is registered whether the device was missing, the read succeeded or
                // the read failed. Every control built with a base control therefore ends up in
                // propList.
                baseCtrl.propList.Add(this);
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Current Value for module signaturetext TIMEOUT.
        /// </summary>
        public override uint Current
        {
            // Returns the cached value and logs each access. It does not query the device.
            get
            {
                uint timeout = base.Current;
                LG.Write("SignatureDataTimeoutProperty", "GetSignatureDataTimeout " + timeout.ToString(), LG.TYPE_INFO);
                return timeout;
            }
            set
            {
                // Once the flag is set, by the constructor or by an earlier failed write, every
                // later assignment returns at once and changes neither the device nor the stored
                // value.
                if (NotImplemented == true) return;
                // Only a value that base.Equals reports as different reaches the device. Assigning
                // an equal value is a no-op that does not log.
                if (base.Equals(value) == false)
                {
                    if (signDevice != null)
                    {
                        try
                        {
                            signDevice.SignatureDataTimeout = value;
                            LG.Write("SignatureDataTimeoutProperty", "SetSignatureDataTimeout " + value.ToString(), LG.TYPE_INFO);
                        }
                        catch (Exception ex)
                        {
                            // NotImplementedException is logged and the value is not stored; any
                            // other device failure is logged and rethrown.
                            if (ex is NotImplementedException)
                            {
                                NotImplemented = true;
                                LG.Write("SignatureDataTimeoutProperty", ex.TargetSite + ": " + ex.Message + " \n" + ex.StackTrace, LG.TYPE_WARNING);
                                return;
                            }
                            if (ex is ArgumentException)
                            {
                                LG.Write("SignatureDataTimeoutProperty", this.Name + ": " + value.ToString(), LG.TYPE_WARNING);
                                // Catches ArgumentException and types derived from it, such as
                                // ArgumentOutOfRangeException. It rethrows them as a plain
                                // ArgumentException that names the property and the rejected
                                // value, and keeps the device exception as the inner one. For
                                // example, assigning 500 gives the message "SignatureDataTimeout:
                                // 500".
                                throw new ArgumentException(this.Name + ": " + value.ToString(), ex);
                            }
                            if (!(ex is NotImplementedException))
                            {
                                LG.Write("SignatureDataTimeoutProperty", ex.TargetSite + ": " + ex.Message + " \n" + ex.StackTrace, LG.TYPE_WARNING);
                                throw;
                            }
                        }
                    }
                    // Stored after the device call, so a failed device write leaves the old value
                    // here, as the device holds it.
                    base.Current = value;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Property control for signaturetext.
    /// </summary>
    [Serializable()]
    public class SignatureDataTextProperty : VK.KVL_String
    {
        [NonSerialized()]
        private DXM.Controls.DXMBaseControl baseCtrl;
        [NonSerialized()]
        private IDXMSignature signDevice;

        #region Constructors

        /// <summary>
        /// Private property control for signaturetext.
        /// </summary>
        /// <param name="currentVal">Current.</param>
        public SignatureDataTextProperty(string currentVal)
            : base("SignatureDataText", currentVal)
        {
        }

        /// <summary>
        /// Property control for signaturetext.
        /// </summary>
        /// <param name="defaultVal">Default Value.</param>
        /// <param name="baseCtrl">Base control.</param>
        public SignatureDataTextProperty(string defaultVal,
                                           DXM.Controls.DXMBaseControl baseCtrl)
            : base("SignatureDataText", defaultVal)
        {
            // This constructor only stores the default. It does not read any text back from the
            // device, so Current starts as defaultVal whatever the device holds.
            this.baseCtrl = baseCtrl;
            if (baseCtrl != null)
            {
                // The text control is registered even when dxm2SignatureControl is null.
                // Assignments then only change the stored string.
                signDevice = baseCtrl.dxm2SignatureControl;
                baseCtrl.propList.Add(this);
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Current Value for module signaturetext text.
        /// </summary>
        public override string Current
        {
            set
            {
                if (NotImplemented == true) return;
                if (base.Equals(value) == false)
                {
                    // The text is stored before the device call. A device write that then throws
                    // has already replaced the local value.
                    base.Current = value;
                    if (signDevice != null)
                    {
                        try
                        {
                            signDevice.SignatureDataText = value;
                            LG.Write("SignatureDataTextProperty", "SetSignatureDataText " + value.ToString(), LG.TYPE_INFO);
                        }
                        catch (Exception ex)
                        {
                            if (ex is NotImplementedException)
                            {
                                // The flag is set, so later assignments return at 909. The current
                                // assignment has already stored the new text at 912.
                                NotImplemented = true;
                                LG.Write("SignatureDataTextProperty", ex.TargetSite + ": " + ex.Message + " \n" + ex.StackTrace, LG.TYPE_WARNING);
                            }
                            if (ex is ArgumentException)
                            {
                                LG.Write("SignatureDataTextProperty", this.Name + ": " + value.ToString(), LG.TYPE_WARNING);
                                // An ArgumentException from the device is wrapped with the
                                // property name and the text that was rejected, and the original
                                // is kept as the inner exception.
                                throw new ArgumentException(this.Name + ": " + value.ToString(), ex);
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Property control for signature publicKey.
    /// </summary>
    [Serializable()]
    public class SignaturePublicKeyProperty : VK.KVL_PublicKey
    {
        [NonSerialized()]
        private DXM.Controls.DXMBaseControl baseCtrl;
        [NonSerialized()]
        private IDXMSignature signDevice;

        #region Constructors

        /// <summary>
        /// Private property control for signature PublicKey.
        /// </summary>
        /// <param name="current">Current Values</param>
        public SignaturePublicKeyProperty(KPublicKey current)
            : base("SignaturePublicKey", current, true)
        {
        }

        /// <summary>
        /// Property control for signature PublicKey.
        /// </summary>
        /// <param name="baseCtrl">Base control.</param>
        public SignaturePublicKeyProperty(DXM.Controls.DXMBaseControl baseCtrl)
            : base("SignaturePublicKey")
        {
            // The constructor without a base control takes a ready key and never contacts a
            // device.
            this.baseCtrl = baseCtrl;
            if (baseCtrl != null)
            {
                signDevice = baseCtrl.dxm2SignatureControl;
                if (signDevice != null)
                {
                    try
                    {
                        // The key is fetched from the device only here. Reads of Current return
                        // this cached object.
                        KPublicKey publicKey = signDevice.SignaturePublicKey;
                        base.Current = publicKey;
                        // If the device returns null, calling ToString throws a
                        // NullReferenceException. The general catch below handles it and clears
                        // Enabled, after base.Current has already been set to null.
                        LG.Write("SignaturePublicKey", "GetSignaturePublicKey " + publicKey.ToString(), LG.TYPE_INFO);
                    }
                    catch (NotImplementedException ex)
                    {
                        NotImplemented = true;
                        LG.Write("SignaturePublicKeyProperty", ex.TargetSite + ": " + ex.Message + " \n" + ex.StackTrace, LG.TYPE_WARNING);
                    }
                    catch (Exception ex)
                    {
                        Enabled = false;
                        LG.Write("SignaturePublicKeyProperty", ex.TargetSite + ": " + ex.Message + " \n" + ex.StackTrace, LG.TYPE_WARNING);
                    }
                }
                baseCtrl.propList.Add(this);
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Current Value for SignaturePublicKey.
        /// </summary>
        public override KPublicKey Current
        {
            // Only the getter is overridden, so this class adds logging to reads. Each read logs
            // the key's ToString text.
            get
            {
                KPublicKey publicKey = base.Current;
                LG.Write("SignaturePublicKeyProperty", "GetSignaturePublicKey " + publicKey.ToString(), LG.TYPE_INFO);
                return publicKey;
            }
        }

        #endregion
    }
}
