/*
 * Lets the user pick a preview component's display mode from a combo box filled with the mode
 * enum's names. Assigning Component fills the list and selects the current mode, then disables the
 * flip and full-screen controls; changing the selection writes the parsed mode back to the
 * component.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace de.belderio.VideoLibrary.Source.DXM.Controls.Preview
{
	public partial class PreviewFormat : UserControl
	{
		private de.belderio.VideoLibrary.Preview.Controls.PreviewComponent previewComponent;
		
		[ToolboxItem(true)]
		public de.belderio.VideoLibrary.Preview.Controls.PreviewComponent Component
		{
			get
			{
				return previewComponent;
			}
			set
			{
				previewComponent = value;

				if (previewComponent != null) {
					// Set current settings
					comboBoxMode.Items.Clear();
					foreach (string item in Enum.GetNames(typeof(de.belderio.VideoLibrary.Preview.VideoDisplayMode)))
					{
						comboBoxMode.Items.Add(item);
					}
					// Turning the current mode into its enum name gives a string that matches one
					// of the items just added.
					object val = Enum.Parse(typeof (de.belderio.VideoLibrary.Preview.VideoDisplayMode), ((de.belderio.VideoLibrary.Preview.VideoDisplayMode)previewComponent.DisplayMode).ToString());
					// This raises DisplayModeChanged, which writes the same mode back, because
					// previewComponent is already assigned above.
					comboBoxMode.SelectedItem = val.ToString();
				}

				// Disable uneeded buttons
				buttonFullScreen.Enabled = false;
				checkBoxFlipH.Enabled = false;
				checkBoxFlipV.Enabled = false;
			}
		}
		
		#region Constructor
		public PreviewFormat()
		{
			InitializeComponent();
		}
		#endregion
		
		#region Event Handler
		
		private void DisplayModeChanged(object sender, EventArgs e)
		{
			ComboBox src = sender as ComboBox;
			if (previewComponent != null) {
				// Reverses the setter's mapping, turning the selected name back into the enum
				// value.
				previewComponent.DisplayMode = (de.belderio.VideoLibrary.Preview.VideoDisplayMode)Enum.Parse(typeof (de.belderio.VideoLibrary.Preview.VideoDisplayMode), src.SelectedItem.ToString());
			}
		}
		
		private void FullScreenClick(object sender, EventArgs e)
		{
			if (previewComponent != null) {
				previewComponent.DisplayMode = de.belderio.VideoLibrary.Preview.VideoDisplayMode.FullScreen;
			}
		}
		
		private void FlipHorizontallyCheckChanged(object sender, EventArgs e)
		{
			
		}
		
		private void FlipVerticallyCheckChanged(object sender, EventArgs e)
		{
			
		}
		
		
		#endregion
	}
}
