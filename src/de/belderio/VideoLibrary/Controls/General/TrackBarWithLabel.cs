using System;
using System.Windows.Forms;

namespace de.belderio.VideoLibrary.Controls.General
{
	/// <summary>
	/// A track bar with a text box beside it that shows the bar's value. The text follows the
	/// value through a binding whose Format handler the owner sets.
	/// </summary>
	public class TrackBarWithLabel : UserControl
	{
		public TrackBar trackBar;
		public TextBox textBox;
		private readonly Binding binding;

		public TrackBarWithLabel()
		{
			trackBar = new TrackBar();
			textBox = new TextBox();
			trackBar.AutoSize = false;
			trackBar.TickStyle = TickStyle.None;
			trackBar.Dock = DockStyle.Fill;
			textBox.ReadOnly = true;
			textBox.Dock = DockStyle.Right;
			textBox.Width = 80;
			Controls.Add(trackBar);
			Controls.Add(textBox);
			Size = new System.Drawing.Size(264, 31);

			binding = new Binding("Text", trackBar, "Value", true, DataSourceUpdateMode.Never);
			textBox.DataBindings.Add(binding);
		}

		/// <summary>The handler turns the track bar's value into the text shown.</summary>
		public void SetFormatHandler(ConvertEventHandler handler)
		{
			binding.Format += handler;
			binding.ReadValue();
		}
	}
}
