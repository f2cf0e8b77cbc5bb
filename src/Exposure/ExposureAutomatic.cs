/*
 * Gives the user a level track bar and AGC/AET check boxes tied to the AutomaticLevel, AGC and AET
 * controls of a DXMComponent's camera control. Assigning Component subscribes to the component's
 * state event. On initialization, GetControls fetches the three controls, listens to their
 * PropertyChanged events and copies their range and values into the UI. On uninitialization, the
 * listeners are removed and the references are cleared. Edits in the UI are written back to a
 * camera control only while one is held. Changes from the camera come in through the Update
 * methods, which move onto the UI thread with Invoke. Any control the camera lacks disables the
 * matching UI part.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using de.belderio.VideoLibrary.Common;
using KVL_DXM;

namespace de.belderio.VideoLibrary.Source.DXM.Controls.Exposure
{
	public class ExposureAutomatic : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.Label label_Level;
		private System.Windows.Forms.CheckBox checkBox_AET;
		private System.Windows.Forms.CheckBox checkBox_AGC;
		private de.belderio.VideoLibrary.Controls.General.TrackBarWithLabel trackBarWithLabel_Level;



		private System.ComponentModel.IContainer components = null;
		// camera controls interfaces
		KVL_Byte autoLevelCtrl = null;
		KVL_Bool agcCtrl = null;
		KVL_Bool aetCtrl = null;

		/// <summary>
		/// These are the defaults until a camera is attached: a 0..255 range starting at 127.
		/// GetControls replaces the range with the camera's own limits.
		/// </summary>
		ushort min = 0;
		ushort max = 0xFF;

		int startValue = 127;

		/// <summary>
		/// The range is set before the value, so 127 is always inside it. ValueChanged is hooked
		/// last, so the start value never reaches a camera.
		/// </summary>
		public ExposureAutomatic()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			trackBarWithLabel_Level.trackBar.Minimum = min;
			trackBarWithLabel_Level.trackBar.Maximum = max;
			trackBarWithLabel_Level.trackBar.Value = startValue;

			SetTrackBarFormatHandler(new ConvertEventHandler(binding_Format));

			trackBarWithLabel_Level.trackBar.ValueChanged += new System.EventHandler(AutoLevelChanged);
		}

		DXMComponent dxmComponent = null;
		[ToolboxItem(true)]
		public DXMComponent Component
		{
			get
			{
				return dxmComponent;
			}
			// Subscribes to state changes before checking Initialized, so a component that
			// initializes later still fills the panel; the previous component and its camera
			// controls are let go first.
			set
			{
				if (dxmComponent != null)
				{
					dxmComponent.ComponentState -= new de.belderio.VideoLibrary.Controls.ComponentStateEventHandler(DxmComponentStateChanged);
					DxmComponentStateChanged(dxmComponent, new de.belderio.VideoLibrary.Controls.ComponentStateEventArgs(false));
				}
				dxmComponent = value;
				if (dxmComponent != null)
				{
					dxmComponent.ComponentState += new de.belderio.VideoLibrary.Controls.ComponentStateEventHandler(DxmComponentStateChanged);
					if (dxmComponent.Initialized)
						GetControls();
				}
			}
		}

		#region Methods

		/// <summary>
		/// Expects dxmComponent to be set, and does nothing when the component has no camera
		/// control. Setting the track bar value or a check box state here raises ValueChanged or
		/// CheckedChanged when the value differs, which writes the same value back to the camera.
		/// </summary>
		void GetControls()
		{
			DXMBaseControl bc = dxmComponent.BaseCameraControl;
			if (bc != null)
			{
				autoLevelCtrl = bc.AutomaticLevel;
				agcCtrl = bc.AGC;
				aetCtrl = bc.AET;

				if (autoLevelCtrl != null)
				{
					autoLevelCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.AutoLevelChangedEvent);
					min = (ushort)autoLevelCtrl.Min;
					max = (ushort)autoLevelCtrl.Max;
					startValue = (ushort)autoLevelCtrl.Current;
					trackBarWithLabel_Level.trackBar.Minimum = min;
					trackBarWithLabel_Level.trackBar.Maximum = max;
					UpdateAutoLevel();
				}
				else
					trackBarWithLabel_Level.Enabled = false;

				if (agcCtrl != null)
				{
					agcCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.AgcChangedEvent);
					UpdateAgc();
				}
				else
					checkBox_AGC.Enabled = false;

				if (aetCtrl != null)
				{
					aetCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.AetChangedEvent);
					UpdateAet();
				}
				else
					checkBox_AET.Enabled = false;
			}
		}

		/// <summary>
		/// On initialization, the controls are fetched only if none is held yet, which keeps the
		/// handlers from being subscribed twice. On uninitialization, clearing the fields makes the
		/// UI event handlers stop writing to the released controls.
		/// </summary>
		void DxmComponentStateChanged(Object sender, de.belderio.VideoLibrary.Controls.ComponentStateEventArgs e)
		{
			if (e.initialized)
			{
				if ((autoLevelCtrl == null) 
					&& (agcCtrl == null) 
					&& (aetCtrl == null))
					if (dxmComponent != null)
						GetControls();
			}
			else
			{
				if (autoLevelCtrl != null)
					autoLevelCtrl.PropertyChanged -= new KVL_PropertyEventHandler(this.AutoLevelChangedEvent);
				if (agcCtrl != null)
					agcCtrl.PropertyChanged -= new KVL_PropertyEventHandler(this.AgcChangedEvent);
				if (aetCtrl != null)
					aetCtrl.PropertyChanged -= new KVL_PropertyEventHandler(this.AetChangedEvent);						

				autoLevelCtrl = null;
				agcCtrl = null;
				aetCtrl = null;
			}
		}
		/// <summary>
		/// if the automatic exposure value has changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		public void AutoLevelChangedEvent(Object sender, KVL_PropertyEventArgs args)
		{
			// The Update methods dereference the field, so a notification that arrives after
			// detaching is ignored.
			if (autoLevelCtrl != null)
				UpdateAutoLevel();
		}
		/// <summary>
		/// Obtain agc value
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		public void AgcChangedEvent(Object sender, KVL_PropertyEventArgs args)
		{
			if (agcCtrl != null)
				UpdateAgc();
		}

		/// <summary>
		/// obtain aec value
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		public void AetChangedEvent(Object sender, KVL_PropertyEventArgs args)
		{
			if (aetCtrl != null)
				UpdateAet();
		}

		delegate void UpdateAgcDelegate();
		private void UpdateAgc()
		{
			// When called from a non-UI thread, the method re-runs itself on the UI thread through
			// the blocking Invoke and then returns.
			if (checkBox_AGC.InvokeRequired)
			{
				this.Invoke(new UpdateAgcDelegate(UpdateAgc));
				return;
			}							
			checkBox_AGC.Checked = agcCtrl.Current;
			checkBox_AGC.Enabled = agcCtrl.Enabled;
		}
		delegate void UpdateAetDelegate();
		private void UpdateAet()
		{
			if (checkBox_AET.InvokeRequired)
			{
				this.Invoke(new UpdateAetDelegate(UpdateAet));
				return;
			}					
			checkBox_AET.Checked = aetCtrl.Current;
			checkBox_AET.Enabled = aetCtrl.Enabled;	
		}
		delegate void UpdateAutoDelegate();
		private void UpdateAutoLevel()
		{
			if (trackBarWithLabel_Level.trackBar.InvokeRequired)
			{
				this.Invoke(new UpdateAutoDelegate(UpdateAutoLevel));
				return;
			}			
			trackBarWithLabel_Level.trackBar.Value = (int)autoLevelCtrl.Current;
			trackBarWithLabel_Level.Enabled = autoLevelCtrl.Enabled;											
		}

		/// <summary>
		/// Shows the 0..255 level as a percentage with one decimal. For example, 127 becomes "49.8
		/// %" and 255 becomes "100.0 %".
		/// </summary>
		private void binding_Format(object sender, ConvertEventArgs e)
		{
			if (e.DesiredType == typeof(string)) 
			{
				// I'm converting from double to string...
				e.Value = (Convert.ToDouble(e.Value) / 2.55).ToString("0.0") + " %";
			}
		}

		public void SetTrackBarFormatHandler(ConvertEventHandler formatHandler)
		{
			trackBarWithLabel_Level.SetFormatHandler(formatHandler);
		}


		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Going through the Component setter unsubscribes from the component and from
				// every camera control before disposal.
				Component = null;
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExposureAutomatic));
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.trackBarWithLabel_Level = new de.belderio.VideoLibrary.Controls.General.TrackBarWithLabel();
			this.label_Level = new System.Windows.Forms.Label();
			this.checkBox_AET = new System.Windows.Forms.CheckBox();
			this.checkBox_AGC = new System.Windows.Forms.CheckBox();
			this.groupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox
			// 
			this.groupBox.AccessibleDescription = null;
			this.groupBox.AccessibleName = null;
			resources.ApplyResources(this.groupBox, "groupBox");
			this.groupBox.BackgroundImage = null;
			this.groupBox.Controls.Add(this.trackBarWithLabel_Level);
			this.groupBox.Controls.Add(this.label_Level);
			this.groupBox.Controls.Add(this.checkBox_AET);
			this.groupBox.Controls.Add(this.checkBox_AGC);
			this.groupBox.Font = null;
			this.groupBox.Name = "groupBox";
			this.groupBox.TabStop = false;
			// 
			// trackBarWithLabel_Level
			// 
			this.trackBarWithLabel_Level.AccessibleDescription = null;
			this.trackBarWithLabel_Level.AccessibleName = null;
			this.trackBarWithLabel_Level.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			resources.ApplyResources(this.trackBarWithLabel_Level, "trackBarWithLabel_Level");
			this.trackBarWithLabel_Level.BackColor = System.Drawing.SystemColors.Control;
			this.trackBarWithLabel_Level.BackgroundImage = null;
			this.trackBarWithLabel_Level.Font = null;
			this.trackBarWithLabel_Level.Name = "trackBarWithLabel_Level";
			// 
			// label_Level
			// 
			this.label_Level.AccessibleDescription = null;
			this.label_Level.AccessibleName = null;
			resources.ApplyResources(this.label_Level, "label_Level");
			this.label_Level.Font = null;
			this.label_Level.Name = "label_Level";
			// 
			// checkBox_AET
			// 
			this.checkBox_AET.AccessibleDescription = null;
			this.checkBox_AET.AccessibleName = null;
			resources.ApplyResources(this.checkBox_AET, "checkBox_AET");
			this.checkBox_AET.BackgroundImage = null;
			this.checkBox_AET.Font = null;
			this.checkBox_AET.Name = "checkBox_AET";
			this.checkBox_AET.UseVisualStyleBackColor = true;
			this.checkBox_AET.CheckedChanged += new System.EventHandler(this.AetChanged);
			// 
			// checkBox_AGC
			// 
			this.checkBox_AGC.AccessibleDescription = null;
			this.checkBox_AGC.AccessibleName = null;
			resources.ApplyResources(this.checkBox_AGC, "checkBox_AGC");
			this.checkBox_AGC.BackgroundImage = null;
			this.checkBox_AGC.Font = null;
			this.checkBox_AGC.Name = "checkBox_AGC";
			this.checkBox_AGC.UseVisualStyleBackColor = true;
			this.checkBox_AGC.CheckedChanged += new System.EventHandler(this.AgcChanged);
			// 
			// $this
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.groupBox);
			this.Font = null;
			this.Name = "ExposureAutomatic";
			this.BackColorChanged += new System.EventHandler(this.ExposureAutomatic_BackColorChanged);
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region Control events
		/// <summary>
		/// Only writes while an AET control is held. It also fires when UpdateAet changes Checked.
		/// </summary>
		private void AetChanged(object sender, System.EventArgs e)
		{
			CheckBox ctrl = sender as CheckBox;
			if (aetCtrl != null)
				aetCtrl.Current = ctrl.Checked;
		}

		private void AgcChanged(object sender, System.EventArgs e)
		{
			CheckBox ctrl = sender as CheckBox;
			if (agcCtrl != null)
				agcCtrl.Current = ctrl.Checked;
		}

		private void AutoLevelChanged(object sender, System.EventArgs e)
		{
			TrackBar ctrl = sender as TrackBar;
			if (autoLevelCtrl != null)
				autoLevelCtrl.Current = Convert.ToByte(ctrl.Value);
		}

		#endregion
		private void ExposureAutomatic_BackColorChanged(object sender, EventArgs e)
		{
			// Keeps the track bar's background the same as the panel's.
			trackBarWithLabel_Level.BackColor = this.BackColor;
		}
	}
}
