using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using System.Diagnostics;
using System.Reflection;

using de.belderio.VideoLibrary.Common;
using DirectShowLib;

namespace de.belderio.VideoLibrary.Source.DXM.Controls.Color
{
	/// <summary>
	/// Control to set the TypeOfLight used.
	/// </summary>
	public class ColorTypeOfLightSource : System.Windows.Forms.UserControl
	{
		private DXMComponent
			dxmComponent = null;
		private KVL_Enum
			lightSourceCtrl = null;
		private System.Resources.ResourceManager
			resourceManager;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox
			groupBox;
		private System.Windows.Forms.ComboBox
			comboBox;

		private delegate void UpdateLightSourceDelegate();

		public void LightSourceChangedEvent(System.Object sender, de.belderio.VideoLibrary.Common.KVL_PropertyEventArgs args)
		{
			if (lightSourceCtrl != null)
				UpdateLightSource();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ColorTypeOfLightSource()
		{
			// The light-source names are looked up in this table with the key "lightSource" plus
			// the enum member name.
			resourceManager = new System.Resources.ResourceManager("de.belderio.VideoLibrary.Source.DXM.Controls.StringTable", Assembly.GetExecutingAssembly());
			InitializeComponent();
		}

		#region properties

		/// <summary>
		/// Get/Set the DXMComponent
		/// </summary>
		[System.ComponentModel.ToolboxItem(true)]
		public DXMComponent Component
		{
			set
			{
				///
				/// Let go of the previous component and its control first.
				/// 
				if (dxmComponent != null)
				{
					dxmComponent.ComponentState -= new de.belderio.VideoLibrary.Controls.ComponentStateEventHandler(DxmComponentStateChanged);
					DxmComponentStateChanged(dxmComponent, new de.belderio.VideoLibrary.Controls.ComponentStateEventArgs(false));
				}
				dxmComponent = value;
				if (dxmComponent != null)
				{
					///
					/// Register the statechanged event to connect to the device when it is loaded.
					/// 
					dxmComponent.ComponentState +=new de.belderio.VideoLibrary.Controls.ComponentStateEventHandler(DxmComponentStateChanged);
					// The state handler only fires on later changes, so a component that is
					// already initialized has to be read here.
					if (dxmComponent.Initialized)
					{ ///
						/// If it is already initialized then get the controls right now.
						/// 
						GetControls();
					}
				}
			}
			get
			{
				return dxmComponent;
			}
		}

		#endregion

		/// <summary>
		/// Update the dialog with the current value from the camera.
		/// </summary>
		private void UpdateLightSource()
		{
			// PropertyChanged may arrive on a device thread; the call is marshalled to the UI
			// thread and repeated there.
			if (comboBox.InvokeRequired == true)
			{ ///
				/// Because this function is possible to called by a eventhandler from another 
				/// thread and changes the GUI you have to use this construct.
				/// 
				this.Invoke(new UpdateLightSourceDelegate(this.UpdateLightSource));
				return;
			}
			byte val = lightSourceCtrl.Current;
			// The current byte is mapped back to the enum member by name, so it must be a defined
			// value of Range to give a matching resource key.
			object enumVal = Enum.Parse(lightSourceCtrl.Range, val.ToString());
			// If no string matches an item, the selection does not change.
			comboBox.SelectedItem = resourceManager.GetString("lightSource" + enumVal.ToString());
			comboBox.Enabled = lightSourceCtrl.Enabled;
		}

		private void GetControls()
		{
			DXMBaseControl camCtrl = dxmComponent.BaseCameraControl;
			if (camCtrl != null)
			{
				lightSourceCtrl = camCtrl.LightSource;
				if (lightSourceCtrl != null)
				{ ///
					/// Register the changed event for the control and update it with the
					/// actual value.
					/// 
					lightSourceCtrl.PropertyChanged +=new de.belderio.VideoLibrary.Common.KVL_PropertyEventHandler(LightSourceChangedEvent);

					/// 
					/// Fill the combobox with the values from the enum.
					/// 
					comboBox.Items.Clear();
					// A name without a resource entry is not added to the list, so the list can be
					// shorter than the enum.
					foreach (string val in Enum.GetNames(lightSourceCtrl.Range))
					{
						try
						{
							comboBox.Items.Add(resourceManager.GetString("lightSource" + val));
						}
						catch (Exception)
						{ // The name is not in the string table.
						}
					}
					// Setting SelectedItem raises LightSourceChanged, which writes the same value
					// back to the device.
					UpdateLightSource();
				}
				else
				{
					comboBox.Enabled = false;
				}
			}
		}

		private void DxmComponentStateChanged(System.Object sender, de.belderio.VideoLibrary.Controls.ComponentStateEventArgs e)
		{
			if (e.initialized)
			{
				// The lightSourceCtrl check keeps a repeated initialized event from registering
				// PropertyChanged twice and filling the list again.
				if ((lightSourceCtrl == null) && (dxmComponent != null))
				{ ///
					/// Update all the dialog components because the media device is loaded new.
					/// 
					GetControls();
				} 
			}
			else
			{ /// 
				/// Unregister the events and null the controls because the device
				/// is deinitialized.
				/// 
				if (lightSourceCtrl != null)
					lightSourceCtrl.PropertyChanged -= new de.belderio.VideoLibrary.Common.KVL_PropertyEventHandler(LightSourceChangedEvent);
				lightSourceCtrl = null;
			}
		}

		private string GetKeyFromValue(string value)
		{
			string returnKey = "";
			// Only the current UI culture's set is searched, without falling back to parent
			// cultures.
			IDictionaryEnumerator enumer = resourceManager.GetResourceSet(Thread.CurrentThread.CurrentUICulture, false, false).GetEnumerator();
			while (enumer.MoveNext())
			{
				if (value == enumer.Value.ToString())
				{ 
					// The first entry whose text matches wins, so two resources with the same text
					// give the first key's enum name.
					returnKey = enumer.Key.ToString().Remove(0, "lightSource".Length);
					break;
				}
			}
			return returnKey;
		}

		private void LightSourceChanged(object sender, System.EventArgs e)
		{ /// 
			/// Set the control on/off.
			/// 
			System.Windows.Forms.ComboBox comboBox = sender as System.Windows.Forms.ComboBox;
			if (lightSourceCtrl != null && comboBox.SelectedItem != null)
			{ ///
				/// Switch from string to index to enum and set the new light source on the device.
				///
				string key = GetKeyFromValue((comboBox.SelectedItem.ToString()));
				// An empty key means the text was not found, and the device keeps its value.
				if (key != "")
				{
					// Enum.Parse throws if the stripped key is not a member of Range;
					// Convert.ToByte throws if the value is outside 0 to 255.
					lightSourceCtrl.Current = Convert.ToByte(Enum.Parse(lightSourceCtrl.Range, key));
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Component = null;
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorTypeOfLightSource));
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.comboBox = new System.Windows.Forms.ComboBox();
			this.groupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox
			// 
			this.groupBox.AccessibleDescription = null;
			this.groupBox.AccessibleName = null;
			resources.ApplyResources(this.groupBox, "groupBox");
			this.groupBox.BackgroundImage = null;
			this.groupBox.Controls.Add(this.comboBox);
			this.groupBox.Font = null;
			this.groupBox.Name = "groupBox";
			this.groupBox.TabStop = false;
			// 
			// comboBox
			// 
			this.comboBox.AccessibleDescription = null;
			this.comboBox.AccessibleName = null;
			resources.ApplyResources(this.comboBox, "comboBox");
			this.comboBox.BackgroundImage = null;
			this.comboBox.Font = null;
			this.comboBox.FormattingEnabled = true;
			this.comboBox.Name = "comboBox";
			this.comboBox.SelectedIndexChanged += new System.EventHandler(this.LightSourceChanged);
			// 
			// ColorTypeOfLightSource
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.groupBox);
			this.Font = null;
			this.Name = "ColorTypeOfLightSource";
			this.groupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
