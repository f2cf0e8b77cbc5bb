/*
 * Turns a measured pixel distance and a length the user types into a named calibration (pixels per
 * unit) and adds it to a list the caller passes in. The constructor stores that list and the pixel
 * count and shows the count. Save checks the entered length and name and asks before replacing
 * entries with the same name. It then adds the new entry and closes. Every change lands in the
 * caller's own list object, which CalibrationList also returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
namespace de.belderio.VideoLibrary.Source.DXM.Controls.Measurement
{
    /// <summary>
    /// Dialog for setting up a new calibration
    /// </summary>
    public class CalibrationDialog : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TextBox textBoxUnitValue;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelPixelValue;
        private System.Windows.Forms.ComboBox comboBoxUnit;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxIdentification;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// The caller's list object itself; Save removes entries from it and adds to it directly.
        /// </summary>
        private System.Collections.Generic.List<CalibrationStruct> list;
        /// <summary>
        /// Measured distance in pixels; it is divided by the entered length to get pixelsPerUnit.
        /// </summary>
        private double pixels;
        private ResourceManager resourceManager;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationDialog));
            this.textBoxUnitValue = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.labelPixelValue = new System.Windows.Forms.Label();
            this.comboBoxUnit = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxIdentification = new System.Windows.Forms.TextBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxUnitValue
            // 
            resources.ApplyResources(this.textBoxUnitValue, "textBoxUnitValue");
            this.textBoxUnitValue.Name = "textBoxUnitValue";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labelPixelValue
            // 
            this.labelPixelValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.labelPixelValue, "labelPixelValue");
            this.labelPixelValue.Name = "labelPixelValue";
            // 
            // comboBoxUnit
            // 
            this.comboBoxUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUnit.FormattingEnabled = true;
            this.comboBoxUnit.Items.AddRange(new object[] {
            resources.GetString("comboBoxUnit.Items"),
            resources.GetString("comboBoxUnit.Items1"),
            resources.GetString("comboBoxUnit.Items2"),
            resources.GetString("comboBoxUnit.Items3"),
            resources.GetString("comboBoxUnit.Items4"),
            resources.GetString("comboBoxUnit.Items5"),
            resources.GetString("comboBoxUnit.Items6"),
            resources.GetString("comboBoxUnit.Items7"),
            resources.GetString("comboBoxUnit.Items8"),
            resources.GetString("comboBoxUnit.Items9"),
            resources.GetString("comboBoxUnit.Items10"),
            resources.GetString("comboBoxUnit.Items11")});
            resources.ApplyResources(this.comboBoxUnit, "comboBoxUnit");
            this.comboBoxUnit.Name = "comboBoxUnit";
            this.comboBoxUnit.SelectedIndexChanged += new System.EventHandler(this.comboBoxUnit_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBoxIdentification
            // 
            resources.ApplyResources(this.textBoxIdentification, "textBoxIdentification");
            this.textBoxIdentification.Name = "textBoxIdentification";
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // CalibrationDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.textBoxIdentification);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxUnit);
            this.Controls.Add(this.labelPixelValue);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxUnitValue);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalibrationDialog";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="pixels">Pixels needed for the calibration</param>
        /// <param name="list">Calibrations</param>
        public CalibrationDialog(double pixels, ref List<CalibrationStruct> list)
        {
            // Supplies the overwrite prompt's text and caption from the project's string table.
            resourceManager = new ResourceManager(
                de.belderio.VideoLibrary.Source.DXM.Controls.StringTable.ResourceManager.BaseName,
                Assembly.GetExecutingAssembly());

            this.InitializeComponent();
            this.list = list;
            this.pixels = pixels; 
            // Selects the default unit; it matches only if one of the resource items equals "mm".
            comboBoxUnit.SelectedItem = "mm";
            labelPixelValue.Text = pixels.ToString("0.00");
        }
         
        private void buttonSave_Click(object sender, EventArgs e)
        {
            //  first check whether there is a proper unit value
            double unitValue = 1.0;
            try
            {

                unitValue = Convert.ToDouble(textBoxUnitValue.Text);
                // A zero length would give an infinite ratio, so it is replaced by 1.0, and the
                // text box shows this too; 250 pixels then give 250 pixels per unit.
                if (unitValue == 0)
                {
                    textBoxUnitValue.Text = "1.0";
                    unitValue = 1.0;
                }
            }
            catch (Exception)
            {
                return;
            }
            // check whether an identification has been entered
            if (textBoxIdentification.Text == "")
            {
                return;
            }
            if (textBoxUnitValue.Text == "")
            {
                return;
            }
            CalibrationStruct calibration = new CalibrationStruct();
            calibration.identification = textBoxIdentification.Text;
            calibration.unit = comboBoxUnit.SelectedItem.ToString();
            // For example, 250 pixels measured over 5 mm gives 50 pixels per mm.
            calibration.pixelsPerUnit = pixels / unitValue;
            bool abortSave = false;

            // Loops over a copy so that removing an entry inside the loop does not break
            // enumeration.
            foreach (CalibrationStruct cal in list.ToArray())
            {
                // if same identification string, give the user an option
                if (cal.identification == calibration.identification)
                {
                    // Each entry with the same name gets its own prompt. Yes removes it. No blocks
                    // the save, but later duplicates are still asked about.
                    if (MessageBox.Show(resourceManager.GetString("overWriteText"),
                        resourceManager.GetString("overWriteCaption"),
                        MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        list.Remove(cal);
                    }
                    else
                    {
                        abortSave = true;
                    }

                }
            }
            // One declined prompt keeps the new entry out, though duplicates confirmed earlier are
            // already gone.
            if(!abortSave)
            {
                list.Add(calibration);
                // Save closes the dialog only here; each failed check returns and leaves it open.
                this.Close();
            }
        }

        /// <summary>
        /// Gets a list of calibrations
        /// </summary>
        public List<CalibrationStruct> CalibrationList { get { return list; } }

        private void comboBoxUnit_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
