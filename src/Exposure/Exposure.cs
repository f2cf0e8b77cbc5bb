/*
 * Groups three exposure sub-controls (automatic exposure, gain and interactive exposure time)
 * inside one group box. Assigning Component passes the same DXMComponent to each child. The
 * control's background colour is copied to each child once during construction and again whenever
 * it changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace de.belderio.VideoLibrary.Source.DXM.Controls.Exposure
{
    public class Exposure : UserControl
    {
        private DXMComponent dxmComponent = null;
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox;
        private ExposureAutomatic exposureAutomaticControl;
        private ExposureGain exposureGainControl;
        private ExposureTimeInteractive exposureTimeInteractiveControl;

        public Exposure()
        {
            // The children exist only after InitializeComponent, so their colour is copied
            // afterwards; later changes go through Exposure_BackColorChanged.
            this.InitializeComponent();
            this.exposureTimeInteractiveControl.BackColor = this.BackColor;
            this.exposureAutomaticControl.BackColor = this.BackColor;
            this.exposureGainControl.BackColor = this.BackColor;
        }

        [ToolboxItem(true)]
        public DXMComponent Component
        {
            get
            {
                return dxmComponent;
            }
            set
            {
                // The same value, including null, is handed to all three children, and the getter
                // returns the stored value.
                dxmComponent = value;
                exposureAutomaticControl.Component = dxmComponent;
                exposureGainControl.Component = dxmComponent;
                exposureTimeInteractiveControl.Component = dxmComponent;
            }
        }

        private void Exposure_BackColorChanged(object sender, EventArgs e)
        {
            this.exposureTimeInteractiveControl.BackColor = this.BackColor;
            this.exposureAutomaticControl.BackColor = this.BackColor;
            this.exposureGainControl.BackColor = this.BackColor;
        }

        /// <summary>
        /// Gives callers direct access to the exposure-time child.
        /// </summary>
        public ExposureTimeInteractive ExposureTimeControl
        {
            get {
                return exposureTimeInteractiveControl;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Exposure));
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.exposureAutomaticControl = new de.belderio.VideoLibrary.Source.DXM.Controls.Exposure.ExposureAutomatic();
            this.exposureGainControl = new de.belderio.VideoLibrary.Source.DXM.Controls.Exposure.ExposureGain();
            this.exposureTimeInteractiveControl = new de.belderio.VideoLibrary.Source.DXM.Controls.Exposure.ExposureTimeInteractive();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.exposureTimeInteractiveControl);
            this.groupBox.Controls.Add(this.exposureAutomaticControl);
            this.groupBox.Controls.Add(this.exposureGainControl);
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Name = "groupBox";
            this.groupBox.TabStop = false;
            // 
            // exposureAutomaticControl
            // 
            resources.ApplyResources(this.exposureAutomaticControl, "exposureAutomaticControl");
            this.exposureAutomaticControl.Component = null;
            this.exposureAutomaticControl.Name = "exposureAutomaticControl";
            // 
            // exposureGainControl
            // 
            resources.ApplyResources(this.exposureGainControl, "exposureGainControl");
            this.exposureGainControl.Component = null;
            this.exposureGainControl.Name = "exposureGainControl";
            // 
            // exposureTimeInteractiveControl
            // 
            this.exposureTimeInteractiveControl.Component = null;
            resources.ApplyResources(this.exposureTimeInteractiveControl, "exposureTimeInteractive1");
            this.exposureTimeInteractiveControl.Name = "exposureTimeInteractive1";
            // 
            // Exposure
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox);
            this.Name = "Exposure";
            this.BackColorChanged += new System.EventHandler(this.Exposure_BackColorChanged);
            this.groupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
