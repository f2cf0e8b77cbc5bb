/*
 * A user control for an acquire component, with combo boxes for pixel format and size and check
 * boxes for horizontal and vertical flip, inside nested group boxes. The constructor builds the
 * layout and then disables all four inputs. Only assigning a non-null component through Component
 * enables them again. Assigning null afterwards leaves them as they were.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls.Acquire
{
	/// <summary>
	/// Acquire control for the Acquire component
	/// </summary>
	public class AcquireFormat : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox
			groupBox;
		private System.Windows.Forms.ComboBox
			comboBoxPixelFormat;
		private System.Windows.Forms.GroupBox
			groupBoxSize;
		private System.Windows.Forms.ComboBox
			comboBoxSize;
		private System.Windows.Forms.GroupBox
			groupBoxEffects;
		private System.Windows.Forms.CheckBox
			checkBoxFlipV;
		private System.Windows.Forms.CheckBox
			checkBoxFlipH;

		private de.belderio.VideoLibrary.Acquire.Controls.AcquireComponent
			acqComponent;

		private System.Windows.Forms.GroupBox
			groupBoxFormat;

		/// <summary>
		/// Builds the nested layout: the outer group box holds the format, size and effects group
		/// boxes, and each input is wired to its change handler. Layout is suspended while controls
		/// are added and resumed at the end.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.groupBoxEffects = new System.Windows.Forms.GroupBox();
			this.checkBoxFlipV = new System.Windows.Forms.CheckBox();
			this.checkBoxFlipH = new System.Windows.Forms.CheckBox();
			this.groupBoxFormat = new System.Windows.Forms.GroupBox();
			this.comboBoxPixelFormat = new System.Windows.Forms.ComboBox();
			this.groupBoxSize = new System.Windows.Forms.GroupBox();
			this.comboBoxSize = new System.Windows.Forms.ComboBox();
			this.groupBox.SuspendLayout();
			this.groupBoxEffects.SuspendLayout();
			this.groupBoxFormat.SuspendLayout();
			this.groupBoxSize.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.groupBoxSize);
			this.groupBox.Controls.Add(this.groupBoxEffects);
			this.groupBox.Controls.Add(this.groupBoxFormat);
			this.groupBox.Location = new System.Drawing.Point(0, 0);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(267, 131);
			this.groupBox.TabIndex = 0;
			this.groupBox.TabStop = false;
			this.groupBox.Text = "Acquire Format";
			// 
			// groupBoxEffects
			// 
			this.groupBoxEffects.Controls.Add(this.checkBoxFlipV);
			this.groupBoxEffects.Controls.Add(this.checkBoxFlipH);
			this.groupBoxEffects.Location = new System.Drawing.Point(8, 75);
			this.groupBoxEffects.Name = "groupBoxEffects";
			this.groupBoxEffects.Size = new System.Drawing.Size(253, 49);
			this.groupBoxEffects.TabIndex = 1;
			this.groupBoxEffects.TabStop = false;
			this.groupBoxEffects.Text = "Effects";
			// 
			// checkBoxFlipV
			// 
			this.checkBoxFlipV.AutoSize = true;
			this.checkBoxFlipV.Location = new System.Drawing.Point(147, 20);
			this.checkBoxFlipV.Name = "checkBoxFlipV";
			this.checkBoxFlipV.Size = new System.Drawing.Size(87, 17);
			this.checkBoxFlipV.TabIndex = 1;
			this.checkBoxFlipV.Text = "Flip Vertically";
			this.checkBoxFlipV.UseVisualStyleBackColor = true;
			this.checkBoxFlipV.CheckedChanged += new System.EventHandler(this.FlipVertChanged);
			// 
			// checkBoxFlipH
			// 
			this.checkBoxFlipH.AutoSize = true;
			this.checkBoxFlipH.Location = new System.Drawing.Point(21, 20);
			this.checkBoxFlipH.Name = "checkBoxFlipH";
			this.checkBoxFlipH.Size = new System.Drawing.Size(99, 17);
			this.checkBoxFlipH.TabIndex = 0;
			this.checkBoxFlipH.Text = "Flip Horizontally";
			this.checkBoxFlipH.UseVisualStyleBackColor = true;
			this.checkBoxFlipH.CheckedChanged += new System.EventHandler(this.FlipHorizChanged);
			// 
			// groupBoxFormat
			// 
			this.groupBoxFormat.Controls.Add(this.comboBoxPixelFormat);
			this.groupBoxFormat.Location = new System.Drawing.Point(8, 19);
			this.groupBoxFormat.Name = "groupBoxFormat";
			this.groupBoxFormat.Size = new System.Drawing.Size(124, 49);
			this.groupBoxFormat.TabIndex = 0;
			this.groupBoxFormat.TabStop = false;
			this.groupBoxFormat.Text = "Pixel Format";
			// 
			// comboBoxPixelFormat
			// 
			this.comboBoxPixelFormat.FormattingEnabled = true;
			this.comboBoxPixelFormat.Location = new System.Drawing.Point(7, 20);
			this.comboBoxPixelFormat.Name = "comboBoxPixelFormat";
			this.comboBoxPixelFormat.Size = new System.Drawing.Size(113, 21);
			this.comboBoxPixelFormat.TabIndex = 0;
			this.comboBoxPixelFormat.SelectedIndexChanged += new System.EventHandler(this.ColorCodecChanged);
			// 
			// groupBoxSize
			// 
			this.groupBoxSize.Controls.Add(this.comboBoxSize);
			this.groupBoxSize.Location = new System.Drawing.Point(138, 19);
			this.groupBoxSize.Name = "groupBoxSize";
			this.groupBoxSize.Size = new System.Drawing.Size(124, 49);
			this.groupBoxSize.TabIndex = 1;
			this.groupBoxSize.TabStop = false;
			this.groupBoxSize.Text = "Size";
			// 
			// comboBoxSize
			// 
			this.comboBoxSize.FormattingEnabled = true;
			this.comboBoxSize.Location = new System.Drawing.Point(7, 20);
			this.comboBoxSize.Name = "comboBoxSize";
			this.comboBoxSize.Size = new System.Drawing.Size(113, 21);
			this.comboBoxSize.TabIndex = 0;
			this.comboBoxSize.SelectedIndexChanged += new System.EventHandler(this.AcquireSizeChanged);
			// 
			// AcquireFormat
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox);
			this.Name = "AcquireFormat";
			this.Size = new System.Drawing.Size(270, 133);
			this.groupBox.ResumeLayout(false);
			this.groupBoxEffects.ResumeLayout(false);
			this.groupBoxEffects.PerformLayout();
			this.groupBoxFormat.ResumeLayout(false);
			this.groupBoxSize.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The designer container may be null when nothing registered with it, so it is
				// checked before disposing.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region properties

		/// <summary>
		/// AcquireComponent that the AcquireControl configures
		/// </summary>
		[System.ComponentModel.ToolboxItem(true)]
		public de.belderio.VideoLibrary.Acquire.Controls.AcquireComponent Component
		{
			set
			{
				acqComponent = value;
				if(acqComponent != null)
				{
					checkBoxFlipH.Enabled = true;
					checkBoxFlipV.Enabled = true;
					comboBoxPixelFormat.Enabled = true;
					comboBoxSize.Enabled = true;
				}
			}
			get
			{
				return acqComponent;
			}
		}

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public AcquireFormat()
		{
			InitializeComponent();

			// This runs after InitializeComponent so that the inputs exist before they are
			// disabled.
			checkBoxFlipH.Enabled = false;
			checkBoxFlipV.Enabled = false;
			comboBoxPixelFormat.Enabled = false;
			comboBoxSize.Enabled = false;
		}

		private void ColorCodecChanged(object sender, System.EventArgs e)
		{
		}

		private void AcquireSizeChanged(object sender, System.EventArgs e)
		{
		}

		private void FlipHorizChanged(object sender, System.EventArgs e)
		{
		}

		private void FlipVertChanged(object sender, System.EventArgs e)
		{
		}
	}
}
