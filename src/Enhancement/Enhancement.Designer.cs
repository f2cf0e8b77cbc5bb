namespace de.belderio.VideoLibrary.Source.DXM.Controls.Enhancement
{
    partial class Enhancement
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Enhancement));
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.label_Edges = new System.Windows.Forms.Label();
            this.trackBarWithLabel_Edges = new de.belderio.VideoLibrary.Controls.General.TrackBarWithLabel();
            this.label_Brightness = new System.Windows.Forms.Label();
            this.trackBarWithLabel_Brightness = new de.belderio.VideoLibrary.Controls.General.TrackBarWithLabel();
            this.label_Contrast = new System.Windows.Forms.Label();
            this.trackBarWithLabel_Contrast = new de.belderio.VideoLibrary.Controls.General.TrackBarWithLabel();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.label_Edges);
            this.groupBox.Controls.Add(this.trackBarWithLabel_Edges);
            this.groupBox.Controls.Add(this.label_Brightness);
            this.groupBox.Controls.Add(this.trackBarWithLabel_Brightness);
            this.groupBox.Controls.Add(this.label_Contrast);
            this.groupBox.Controls.Add(this.trackBarWithLabel_Contrast);
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Name = "groupBox";
            this.groupBox.TabStop = false;
            // 
            // label_Edges
            // 
            resources.ApplyResources(this.label_Edges, "label_Edges");
            this.label_Edges.Name = "label_Edges";
            // 
            // trackBarWithLabel_Edges
            // 
            resources.ApplyResources(this.trackBarWithLabel_Edges, "trackBarWithLabel_Edges");
            this.trackBarWithLabel_Edges.BackColor = System.Drawing.SystemColors.Control;
            this.trackBarWithLabel_Edges.Name = "trackBarWithLabel_Edges";
            // 
            // label_Brightness
            // 
            resources.ApplyResources(this.label_Brightness, "label_Brightness");
            this.label_Brightness.Name = "label_Brightness";
            // 
            // trackBarWithLabel_Brightness
            // 
            resources.ApplyResources(this.trackBarWithLabel_Brightness, "trackBarWithLabel_Brightness");
            this.trackBarWithLabel_Brightness.BackColor = System.Drawing.SystemColors.Control;
            this.trackBarWithLabel_Brightness.Name = "trackBarWithLabel_Brightness";
            // 
            // label_Contrast
            // 
            resources.ApplyResources(this.label_Contrast, "label_Contrast");
            this.label_Contrast.Name = "label_Contrast";
            // 
            // trackBarWithLabel_Contrast
            // 
            resources.ApplyResources(this.trackBarWithLabel_Contrast, "trackBarWithLabel_Contrast");
            this.trackBarWithLabel_Contrast.BackColor = System.Drawing.SystemColors.Control;
            this.trackBarWithLabel_Contrast.Name = "trackBarWithLabel_Contrast";
            // 
            // Enhancement
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox);
            this.Name = "Enhancement";
            this.BackColorChanged += new System.EventHandler(this.Enhancement_BackColorChanged);
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.Label label_Contrast;
        private de.belderio.VideoLibrary.Controls.General.TrackBarWithLabel trackBarWithLabel_Contrast;
        private System.Windows.Forms.Label label_Edges;
        private de.belderio.VideoLibrary.Controls.General.TrackBarWithLabel trackBarWithLabel_Edges;
        private System.Windows.Forms.Label label_Brightness;
        private de.belderio.VideoLibrary.Controls.General.TrackBarWithLabel trackBarWithLabel_Brightness;
    }
}
