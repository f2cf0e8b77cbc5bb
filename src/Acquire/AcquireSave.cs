/*
 * Takes a still frame from an acquisition component and writes it to disk, either as a bitmap or
 * as raw 16-bit samples. Setting Component hooks AcquireEvent and enables the Snap button;
 * clicking it sets Push on the component. Each AcquireEvent fills the shared rawbitmap and
 * rgbbitmap fields, and SaveBitmap then writes one of them. The format combo box decides which
 * field is saved and which extension the name in the text box is forced to, both when browsing and
 * when saving. Gray 16-bit frames are kept raw and also converted to 32-bit RGB, so either format
 * can be written from them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using de.belderio.VideoLibrary.Acquire;
using de.belderio.VideoLibrary.Acquire.Controls;

namespace de.belderio.VideoLibrary.Source.DXM.Controls.Acquire
{
    public partial class AcquireSave : UserControl
    {

        /// <summary>
        /// Win32 memory copy that SaveRawBitmap uses to move the locked pixel buffer into a managed
        /// array in one call.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
        static extern void CopyMemory(IntPtr Destination, IntPtr Source, [MarshalAs(UnmanagedType.U4)] int Length);

        public AcquireSave()
        {
            InitializeComponent();
            // Snapping needs a component to push, so the button stays off until the Component
            // setter receives a non-null value.
            buttonSnap.Enabled = false;
        }
        private string filename = "";
        private AcquireComponent IacqComponent;

        [ToolboxItem(true)]
        public AcquireComponent Component
        {
            get
            {
                return IacqComponent;
            }
            set
            {
                // The previous component's AcquireEvent handler is removed first, so one snap
                // saves the file once.
                if (IacqComponent != null)
                    IacqComponent.AcquireEvent -= new AcquireEventHandler(this.AcquireEvent);
                IacqComponent = value;
                if (IacqComponent != null)
                {
                    IacqComponent.AcquireEvent += new AcquireEventHandler(this.AcquireEvent);
                    buttonSnap.Enabled = true;

                }
            }

        }

        /// <summary>
        /// Frame from the latest event; rgbbitmap is what the RGB format saves and rawbitmap is
        /// what the Y12 format saves.
        /// </summary>
        Bitmap acquirebitmap;
        Bitmap rgbbitmap;
        Bitmap rawbitmap;

        private void AcquireEvent(object sender, AcquireEventArgs args)
        {
            acquirebitmap = args.bitmap;

            // Gray 16-bit frames keep their samples in rawbitmap and get an RGB copy. 32-bit RGB
            // frames are copied, and rawbitmap is cleared so Y12 saving writes nothing. For any
            // other pixel format both fields keep the previous event's bitmaps, and SaveBitmap
            // saves those.
            if (acquirebitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format16bppGrayScale)
            {
                rawbitmap = acquirebitmap;
                Convert16BitGrayToRGB();
            }
            else if (acquirebitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format32bppRgb)
            {
                rgbbitmap = new Bitmap(acquirebitmap);
                rawbitmap = null;
            }

            SaveBitmap();
        }


        /// <summary>
        /// Builds rgbbitmap from rawbitmap by keeping the upper eight bits of each 16-bit sample
        /// and repeating them in the blue, green and red bytes, with a zero fourth byte. Both
        /// buffers are walked as one run of Width times Height pixels.
        /// </summary>
        unsafe private void Convert16BitGrayToRGB()
        {
            try
            {
                rgbbitmap = new Bitmap(rawbitmap.Width, rawbitmap.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);


                Rectangle rect = new Rectangle(0, 0, rawbitmap.Width, rawbitmap.Height);

                System.Drawing.Imaging.BitmapData sourceData = rawbitmap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadOnly, rawbitmap.PixelFormat);
                System.Drawing.Imaging.BitmapData destData = rgbbitmap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.WriteOnly, rgbbitmap.PixelFormat);


                ushort* sptr = (ushort*)sourceData.Scan0.ToPointer();
                byte* destptr = (byte*)destData.Scan0.ToPointer();
                int size = rgbbitmap.Height * rgbbitmap.Width;


                for (int i = 0; i < size; i++)
                {
                    // Example: sample 0xABCD shifted right by 8 gives 0xAB, so all three colour
                    // bytes of the output pixel are 0xAB.
                    byte pixel = (byte)(*(sptr++) >> 8);
                    *destptr++ = pixel;
                    *destptr++ = pixel;
                    *destptr++ = pixel;
                    *destptr++ = 0;

                }
                rawbitmap.UnlockBits(sourceData);
                rgbbitmap.UnlockBits(destData);
            }
            catch (Exception e)
            {

                throw e;
            }
        }

        /// <summary>
        /// Reads the name from the text box, forces the extension for the chosen format and writes
        /// the corrected name back so the user sees it. It then saves the matching bitmap; nothing
        /// is saved when that bitmap is null.
        /// </summary>
        private void SaveBitmap()
        {
            filename = textBoxFileName.Text;

            if (comboBoxFormat.SelectedItem.ToString() == "RGB")
            {

                if (!filename.EndsWith(".bmp") && !filename.EndsWith(".BMP"))
                {
                    // A name with another extension loses at most four characters from its last
                    // dot, so scan.y12 becomes scan plus .bmp. A name without a dot just gains the
                    // extension, so an empty box gives .bmp.
                    int dotIndex = filename.LastIndexOf('.');
                    if (dotIndex >= 0)
                        filename = filename.Remove(dotIndex, Math.Min(4, filename.Length - dotIndex));
                    filename += ".bmp";
                }
                textBoxFileName.Text = filename;
                if (rgbbitmap != null)
                {
                    try
                    {
                        rgbbitmap.Save(filename);
                    }
                    catch (Exception e)
                    {
                        // A failed write is shown to the user instead of propagating out of the
                        // event handler.
                        MessageBox.Show((e.InnerException ?? e).ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

            }
            else if (comboBoxFormat.SelectedItem.ToString() == "Y12")
            {
                if (!filename.EndsWith(".y12") && !filename.EndsWith(".Y12"))
                {
                    int dotIndex = filename.LastIndexOf('.');
                    if (dotIndex >= 0)
                        filename = filename.Remove(dotIndex, Math.Min(4, filename.Length - dotIndex));
                    filename += ".y12";

                }
                textBoxFileName.Text = filename;
                if (rawbitmap != null)
                {
                    SaveRawBitmap();
                }
            }
        }

        /// <summary>
        /// Writes the 16-bit samples as bare bytes in memory order, Width times Height times two,
        /// with no header, to the name SaveBitmap prepared. FileMode.Create truncates an existing
        /// file.
        /// </summary>
        unsafe private void SaveRawBitmap()
        {
            if (rawbitmap == null)
                return;


            using (BinaryWriter bw = new BinaryWriter(File.Open(filename, FileMode.Create)))
            {
                Rectangle rect = new Rectangle(0, 0, rawbitmap.Width, rawbitmap.Height);

                System.Drawing.Imaging.BitmapData sourceData = rawbitmap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadOnly, rawbitmap.PixelFormat);

                try
                {
                    // Example: a 640 by 480 frame gives 614,400 bytes.
                    int size = rawbitmap.Width * rawbitmap.Height * 2;

                    byte[] rawValues = new byte[size];
                    // The array is pinned for the copy, so the garbage collector cannot move it
                    // meanwhile.
                    fixed (byte* dest = rawValues)
                        CopyMemory((IntPtr)dest, sourceData.Scan0, size);
                    bw.Write(rawValues);
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Unlocking in finally keeps the bitmap usable for later saves even when the
                    // copy or the write fails.
                    rawbitmap.UnlockBits(sourceData);
                }
            }
        }

        /// <summary>
        /// Lets the user pick a target with a filter matching the chosen format. It then applies
        /// the same extension correction as SaveBitmap and puts the result in the text box;
        /// cancelling the dialog changes nothing.
        /// </summary>
        private void Browse_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            if (comboBoxFormat.SelectedItem.ToString() == "RGB")
            {               
                saveFileDialog.Filter = "bmp files (*.bmp)|*.bmp|All files (*.*)|*.*";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    filename = saveFileDialog.FileName;

                    if (!filename.EndsWith(".bmp") && !filename.EndsWith(".BMP"))
                    {
                        int dotIndex = filename.LastIndexOf('.');
                        if (dotIndex >= 0)
                            filename = filename.Remove(dotIndex, Math.Min(4, filename.Length - dotIndex));
                        filename += ".bmp";

                    }
                    textBoxFileName.Text = filename;
                }
            }
            else if (comboBoxFormat.SelectedItem.ToString() == "Y12")
            {
                saveFileDialog.Filter = "y12 files (*.y12)|*.y12|All files (*.*)|*.*";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    filename = saveFileDialog.FileName;

                    if (!filename.EndsWith(".y12") && !filename.EndsWith(".Y12"))
                    {
                        int dotIndex = filename.LastIndexOf('.');
                        if (dotIndex >= 0)
                            filename = filename.Remove(dotIndex, Math.Min(4, filename.Length - dotIndex));
                        filename += ".y12";

                    }
                    textBoxFileName.Text = filename;
                }

            }

        }

        /// <summary>
        /// Nothing is saved here; the file is written later in AcquireEvent, the handler that the
        /// Component setter registered.
        /// </summary>
        private void Snap_Click(object sender, EventArgs e)
        {
            if (IacqComponent != null)
            {
                IacqComponent.Push = true;
            }
        }
    }
}
