/*
 * A Windows Forms control with a Snap button that asks a linked acquisition component for a frame
 * and keeps the last bitmap it delivers. Setting Component moves the event subscription and
 * enables the button. Snap then sets Push, and the AcquireEvent handler stores the bitmap that
 * SnappedBitmap returns.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using de.belderio.VideoLibrary.Acquire;
using de.belderio.VideoLibrary.Acquire.Controls;

namespace de.belderio.VideoLibrary.Source.DXM.Controls.Acquire
{
	public class AcquireStandard : System.Windows.Forms.UserControl
	{
		private AcquireComponent	acqComponent;
		private Bitmap				acquireBitmap;

		private System.ComponentModel.IContainer components;

		#region Constructors

		public AcquireStandard()
		{
			InitializeComponent();
			// Snap stays disabled until a non-null Component is assigned.
			buttonSnap.Enabled = false;     
		}
        
		#endregion

		#region Data Exchange

		[ToolboxItem( true )]
		public AcquireComponent Component
		{
			get { return acqComponent; }
			set
			{
				// A previously linked component loses its handler, so frames arrive once.
				if ( acqComponent != null )
					acqComponent.AcquireEvent -= new AcquireEventHandler( AcquireEvent );
				acqComponent = value;
    
				if ( acqComponent != null )
				{
					acqComponent.AcquireEvent += new AcquireEventHandler( AcquireEvent );
					buttonSnap.Enabled = true;
				}
			}
		}
        
		private void AcquireEvent( object sender, AcquireEventArgs args )
		{
			// Each event overwrites the reference, so SnappedBitmap holds only the newest frame.
			acquireBitmap = args.bitmap;
		}

		private void SnapClick(object sender, EventArgs e)
		{
			// Push only requests a frame; SnappedBitmap changes when AcquireEvent arrives.
			if ( acqComponent != null )
				acqComponent.Push = true;
		}

        
		public Bitmap SnappedBitmap
		{
			// Null until the first AcquireEvent arrives after a snap.
			get { return acquireBitmap; }
		}
        
		#endregion


		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();

			base.Dispose( disposing );
		}

		#region Visual

		private System.Windows.Forms.Button	buttonSnap;
		private System.Windows.Forms.GroupBox groupBox;
		/// <summary>
		/// Both extra buttons are created hidden, and no Click handler is wired to them here.
		/// </summary>
		private System.Windows.Forms.Button buttonSnapClose;
		private System.Windows.Forms.Button buttonSnapMinimize;

		private void InitializeComponent()
		{
			buttonSnap = new System.Windows.Forms.Button();
			groupBox = new System.Windows.Forms.GroupBox();
			buttonSnapMinimize = new System.Windows.Forms.Button();
			buttonSnapClose = new System.Windows.Forms.Button();
			groupBox.SuspendLayout();
			this.SuspendLayout();
			//
			// buttonSnap
			//
			buttonSnap.Location = new System.Drawing.Point(83, 22);
			buttonSnap.Name = "buttonSnap";
			buttonSnap.Size = new System.Drawing.Size(96, 23);
			buttonSnap.TabIndex = 0;
			buttonSnap.Text = "Snap";
			buttonSnap.UseVisualStyleBackColor = true;
			buttonSnap.Click += new System.EventHandler(SnapClick);
			//
			// groupBox
			//
			groupBox.Controls.Add(buttonSnapClose);
			groupBox.Controls.Add(buttonSnapMinimize);
			groupBox.Controls.Add(buttonSnap);
			groupBox.Location = new System.Drawing.Point(4, 4);
			groupBox.Name = "groupBox";
			groupBox.Size = new System.Drawing.Size(263, 56);
			groupBox.TabIndex = 1;
			groupBox.TabStop = false;
			groupBox.Text = "Acquire";
			//
			// buttonSnapMinimize
			//
			buttonSnapMinimize.Location = new System.Drawing.Point(161, 22);
			buttonSnapMinimize.Name = "buttonSnapMinimize";
			buttonSnapMinimize.Size = new System.Drawing.Size(96, 23);
			buttonSnapMinimize.TabIndex = 1;
			buttonSnapMinimize.Text = "Snap + Minimize";
			buttonSnapMinimize.UseVisualStyleBackColor = true;
			buttonSnapMinimize.Visible = false;
			//
			// buttonSnapClose
			//
			buttonSnapClose.Location = new System.Drawing.Point(6, 22);
			buttonSnapClose.Name = "buttonSnapClose";
			buttonSnapClose.Size = new System.Drawing.Size(96, 23);
			buttonSnapClose.TabIndex = 2;
			buttonSnapClose.Text = "Snap + Close";
			buttonSnapClose.UseVisualStyleBackColor = true;
			buttonSnapClose.Visible = false;
			//
			// AcquireStandard
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(groupBox);
			this.Name = "AcquireStandard";
			this.Size = new System.Drawing.Size(270, 62);
			groupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
