#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Controls;
using de.belderio.VideoLibrary.Helpers;
using System.IO;

using de.belderio.KCC;
#endregion

namespace de.belderio.VideoLibrary.Source.DXM.Controls.Measurement
{
    public class Measurement : UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Measurement));
            this.groupBoxMeasure = new System.Windows.Forms.GroupBox();
            this.groupBoxDistance = new System.Windows.Forms.GroupBox();
            this.buttonSaveMeasurement = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.labelDistPixelsY = new System.Windows.Forms.Label();
            this.labelUnitY = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.labelDistCalibY = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelDistPixelsX = new System.Windows.Forms.Label();
            this.labelUnitX = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.labelDistCalibX = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelDistPixelsXY = new System.Windows.Forms.Label();
            this.labelUnitXY = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.labelDistCalibXY = new System.Windows.Forms.Label();
            this.groupBoxCalibration = new System.Windows.Forms.GroupBox();
            this.buttonRemoveCalib = new System.Windows.Forms.Button();
            this.buttonCalibrate = new System.Windows.Forms.Button();
            this.comboBoxCalibrations = new System.Windows.Forms.ComboBox();
            this.groupBoxMeasure.SuspendLayout();
            this.groupBoxDistance.SuspendLayout();
            this.groupBoxCalibration.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxMeasure
            // 
            this.groupBoxMeasure.AccessibleDescription = null;
            this.groupBoxMeasure.AccessibleName = null;
            resources.ApplyResources(this.groupBoxMeasure, "groupBoxMeasure");
            this.groupBoxMeasure.BackgroundImage = null;
            this.groupBoxMeasure.Controls.Add(this.groupBoxDistance);
            this.groupBoxMeasure.Controls.Add(this.groupBoxCalibration);
            this.groupBoxMeasure.Font = null;
            this.groupBoxMeasure.Name = "groupBoxMeasure";
            this.groupBoxMeasure.TabStop = false;
            // 
            // groupBoxDistance
            // 
            this.groupBoxDistance.AccessibleDescription = null;
            this.groupBoxDistance.AccessibleName = null;
            resources.ApplyResources(this.groupBoxDistance, "groupBoxDistance");
            this.groupBoxDistance.BackgroundImage = null;
            this.groupBoxDistance.Controls.Add(this.buttonSaveMeasurement);
            this.groupBoxDistance.Controls.Add(this.label6);
            this.groupBoxDistance.Controls.Add(this.label4);
            this.groupBoxDistance.Controls.Add(this.label3);
            this.groupBoxDistance.Controls.Add(this.label7);
            this.groupBoxDistance.Controls.Add(this.labelDistPixelsY);
            this.groupBoxDistance.Controls.Add(this.labelUnitY);
            this.groupBoxDistance.Controls.Add(this.label11);
            this.groupBoxDistance.Controls.Add(this.labelDistCalibY);
            this.groupBoxDistance.Controls.Add(this.label2);
            this.groupBoxDistance.Controls.Add(this.labelDistPixelsX);
            this.groupBoxDistance.Controls.Add(this.labelUnitX);
            this.groupBoxDistance.Controls.Add(this.label5);
            this.groupBoxDistance.Controls.Add(this.labelDistCalibX);
            this.groupBoxDistance.Controls.Add(this.label1);
            this.groupBoxDistance.Controls.Add(this.labelDistPixelsXY);
            this.groupBoxDistance.Controls.Add(this.labelUnitXY);
            this.groupBoxDistance.Controls.Add(this.label9);
            this.groupBoxDistance.Controls.Add(this.labelDistCalibXY);
            this.groupBoxDistance.Font = null;
            this.groupBoxDistance.Name = "groupBoxDistance";
            this.groupBoxDistance.TabStop = false;
            // 
            // buttonSaveMeasurement
            // 
            this.buttonSaveMeasurement.AccessibleDescription = null;
            this.buttonSaveMeasurement.AccessibleName = null;
            resources.ApplyResources(this.buttonSaveMeasurement, "buttonSaveMeasurement");
            this.buttonSaveMeasurement.BackgroundImage = null;
            this.buttonSaveMeasurement.Font = null;
            this.buttonSaveMeasurement.Name = "buttonSaveMeasurement";
            this.buttonSaveMeasurement.UseVisualStyleBackColor = true;
            this.buttonSaveMeasurement.Click += new System.EventHandler(this.buttonSaveMeasurement_Click);
            // 
            // label6
            // 
            this.label6.AccessibleDescription = null;
            this.label6.AccessibleName = null;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Font = null;
            this.label6.Name = "label6";
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // label7
            // 
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Font = null;
            this.label7.Name = "label7";
            // 
            // labelDistPixelsY
            // 
            this.labelDistPixelsY.AccessibleDescription = null;
            this.labelDistPixelsY.AccessibleName = null;
            resources.ApplyResources(this.labelDistPixelsY, "labelDistPixelsY");
            this.labelDistPixelsY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelDistPixelsY.Font = null;
            this.labelDistPixelsY.Name = "labelDistPixelsY";
            // 
            // labelUnitY
            // 
            this.labelUnitY.AccessibleDescription = null;
            this.labelUnitY.AccessibleName = null;
            resources.ApplyResources(this.labelUnitY, "labelUnitY");
            this.labelUnitY.Font = null;
            this.labelUnitY.Name = "labelUnitY";
            // 
            // label11
            // 
            this.label11.AccessibleDescription = null;
            this.label11.AccessibleName = null;
            resources.ApplyResources(this.label11, "label11");
            this.label11.Font = null;
            this.label11.Name = "label11";
            // 
            // labelDistCalibY
            // 
            this.labelDistCalibY.AccessibleDescription = null;
            this.labelDistCalibY.AccessibleName = null;
            resources.ApplyResources(this.labelDistCalibY, "labelDistCalibY");
            this.labelDistCalibY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelDistCalibY.Font = null;
            this.labelDistCalibY.Name = "labelDistCalibY";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // labelDistPixelsX
            // 
            this.labelDistPixelsX.AccessibleDescription = null;
            this.labelDistPixelsX.AccessibleName = null;
            resources.ApplyResources(this.labelDistPixelsX, "labelDistPixelsX");
            this.labelDistPixelsX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelDistPixelsX.Font = null;
            this.labelDistPixelsX.Name = "labelDistPixelsX";
            // 
            // labelUnitX
            // 
            this.labelUnitX.AccessibleDescription = null;
            this.labelUnitX.AccessibleName = null;
            resources.ApplyResources(this.labelUnitX, "labelUnitX");
            this.labelUnitX.Font = null;
            this.labelUnitX.Name = "labelUnitX";
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Font = null;
            this.label5.Name = "label5";
            // 
            // labelDistCalibX
            // 
            this.labelDistCalibX.AccessibleDescription = null;
            this.labelDistCalibX.AccessibleName = null;
            resources.ApplyResources(this.labelDistCalibX, "labelDistCalibX");
            this.labelDistCalibX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelDistCalibX.Font = null;
            this.labelDistCalibX.Name = "labelDistCalibX";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // labelDistPixelsXY
            // 
            this.labelDistPixelsXY.AccessibleDescription = null;
            this.labelDistPixelsXY.AccessibleName = null;
            resources.ApplyResources(this.labelDistPixelsXY, "labelDistPixelsXY");
            this.labelDistPixelsXY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelDistPixelsXY.Font = null;
            this.labelDistPixelsXY.Name = "labelDistPixelsXY";
            // 
            // labelUnitXY
            // 
            this.labelUnitXY.AccessibleDescription = null;
            this.labelUnitXY.AccessibleName = null;
            resources.ApplyResources(this.labelUnitXY, "labelUnitXY");
            this.labelUnitXY.Font = null;
            this.labelUnitXY.Name = "labelUnitXY";
            // 
            // label9
            // 
            this.label9.AccessibleDescription = null;
            this.label9.AccessibleName = null;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Font = null;
            this.label9.Name = "label9";
            // 
            // labelDistCalibXY
            // 
            this.labelDistCalibXY.AccessibleDescription = null;
            this.labelDistCalibXY.AccessibleName = null;
            resources.ApplyResources(this.labelDistCalibXY, "labelDistCalibXY");
            this.labelDistCalibXY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelDistCalibXY.Font = null;
            this.labelDistCalibXY.Name = "labelDistCalibXY";
            // 
            // groupBoxCalibration
            // 
            this.groupBoxCalibration.AccessibleDescription = null;
            this.groupBoxCalibration.AccessibleName = null;
            resources.ApplyResources(this.groupBoxCalibration, "groupBoxCalibration");
            this.groupBoxCalibration.BackgroundImage = null;
            this.groupBoxCalibration.Controls.Add(this.buttonRemoveCalib);
            this.groupBoxCalibration.Controls.Add(this.buttonCalibrate);
            this.groupBoxCalibration.Controls.Add(this.comboBoxCalibrations);
            this.groupBoxCalibration.Font = null;
            this.groupBoxCalibration.Name = "groupBoxCalibration";
            this.groupBoxCalibration.TabStop = false;
            // 
            // buttonRemoveCalib
            // 
            this.buttonRemoveCalib.AccessibleDescription = null;
            this.buttonRemoveCalib.AccessibleName = null;
            resources.ApplyResources(this.buttonRemoveCalib, "buttonRemoveCalib");
            this.buttonRemoveCalib.BackgroundImage = null;
            this.buttonRemoveCalib.Font = null;
            this.buttonRemoveCalib.Name = "buttonRemoveCalib";
            this.buttonRemoveCalib.UseVisualStyleBackColor = true;
            this.buttonRemoveCalib.Click += new System.EventHandler(this.buttonRemoveCalib_Click);
            // 
            // buttonCalibrate
            // 
            this.buttonCalibrate.AccessibleDescription = null;
            this.buttonCalibrate.AccessibleName = null;
            resources.ApplyResources(this.buttonCalibrate, "buttonCalibrate");
            this.buttonCalibrate.BackgroundImage = null;
            this.buttonCalibrate.Font = null;
            this.buttonCalibrate.Name = "buttonCalibrate";
            this.buttonCalibrate.UseVisualStyleBackColor = true;            
            this.buttonCalibrate.Click += new System.EventHandler(this.buttonCalibrate_Click);            
            // 
            // comboBoxCalibrations
            // 
            this.comboBoxCalibrations.AccessibleDescription = null;
            this.comboBoxCalibrations.AccessibleName = null;
            resources.ApplyResources(this.comboBoxCalibrations, "comboBoxCalibrations");
            this.comboBoxCalibrations.BackgroundImage = null;
            this.comboBoxCalibrations.Font = null;
            this.comboBoxCalibrations.FormattingEnabled = true;
            this.comboBoxCalibrations.Name = "comboBoxCalibrations";
            this.comboBoxCalibrations.SelectedIndexChanged += new System.EventHandler(this.comboBoxCalibrations_SelectedIndexChanged);
            //
            // Measurement
            //
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.groupBoxMeasure);
            this.Font = null;
            this.Name = "Measurement";
            this.groupBoxMeasure.ResumeLayout(false);
            this.groupBoxDistance.ResumeLayout(false);
            this.groupBoxDistance.PerformLayout();
            this.groupBoxCalibration.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private GroupBox groupBoxMeasure;
        private GroupBox groupBoxDistance;
        private Label label7;
        private Label labelDistPixelsY;
        private Label labelUnitY;
        private Label label11;
        private Label labelDistCalibY;
        private Label label2;
        private Label labelDistPixelsX;
        private Label labelUnitX;
        private Label label5;
        private Label labelDistCalibX;
        private Label label1;
        private Label labelDistPixelsXY;
        private Label labelUnitXY;
        private Label label9;
        private Label labelDistCalibXY;
        private GroupBox groupBoxCalibration;
        private Button buttonRemoveCalib;
        private Button buttonCalibrate;
        private ComboBox comboBoxCalibrations;
        private Label label6;
        private Label label4;
        private Label label3;
        private Button buttonSaveMeasurement;
        
        private DXMComponent dxmComponent;
        private KVL_Position lgPos1Ctrl = null;
        private KVL_Position lgPos2Ctrl = null;
        private KVL_Bool lgShow1Ctrl = null;
        private KVL_Bool lgShow2Ctrl = null;
        private KVL_String serNumCtrl = null;

        private List<CalibrationStruct>	calibrationList = new List<CalibrationStruct>();

        private double distanceX      = 0;
        private double distanceY      = 0;
        private double distanceXY     = 0;
        
        private CalibrationStruct       actualCalibration;
        
        private string appName			= "KCC";
        private string serNum			= "";

		private string	strMeasurementFile	= "";
        private AppParams appParams;

        #region Construction
        public Measurement()
        {
            InitializeComponent();

            buttonSaveMeasurement.Enabled = false;
        }
        #endregion

        #region Access functions
        public string ApplicationName
        {
            set
            {
                appName = value;
            }
        }

        public AppParams AppParams
        {
            set
            {
                appParams = value;
                strMeasurementFile = appParams.measurementStorageFolder + "\\" + appParams.measurementStorageName;
                ReadCalibrationValues();
            }
        }
        #endregion

        #region Camera Control Notification
        public void LgPosChangedEvent(Object sender, KVL_PropertyEventArgs args)
        {
            if ((lgPos1Ctrl != null) && (lgPos2Ctrl != null))
            {
                UpdateDistances();
            }
        }

        public void LgShowChangedEvent(Object sender, KVL_PropertyEventArgs args)
        {
            if ((lgShow1Ctrl != null) && (lgShow2Ctrl != null))
            {
                UpdateDistances();
            }
        }

        private void UpdateDistances()
        {
            if ((lgPos1Ctrl == null) || (lgPos2Ctrl == null))
            {
                return;
            }
            if ((lgShow1Ctrl == null) || (lgShow2Ctrl == null))
            {
                return;
            }

            KPosition pos1 = lgPos1Ctrl.Current;
            KPosition pos2 = lgPos2Ctrl.Current;

            distanceX = Math.Abs(pos2.x - pos1.x);
            distanceY = Math.Abs(pos2.y - pos1.y);

            labelDistPixelsX.Text = distanceX.ToString();
            labelDistPixelsY.Text = distanceY.ToString();

            distanceXY = Math.Sqrt((pos2.x - pos1.x) * (pos2.x - pos1.x) + (pos2.y - pos1.y) * (pos2.y - pos1.y));

            labelDistPixelsXY.Text = distanceXY.ToString("0.00");

            if (lgShow1Ctrl.Current && lgShow2Ctrl.Current)
            {
                groupBoxMeasure.Enabled = true;

                if (comboBoxCalibrations.SelectedIndex == -1)
                {
                    labelDistCalibX.Visible = false;
                    labelDistCalibX.Text = "";
                    labelUnitX.Text = "";
                    labelDistCalibY.Visible = false;
                    labelDistCalibY.Text = "";
                    labelUnitY.Text = "";
                    labelDistCalibXY.Visible = false;
                    labelDistCalibXY.Text = "";
                    labelUnitXY.Text = "";

                    buttonSaveMeasurement.Enabled = false;
                }
                else if (actualCalibration.pixelsPerUnit != 0)
                {
                    labelDistCalibX.Visible = true;
                    labelDistCalibX.Text = (distanceX / actualCalibration.pixelsPerUnit).ToString("0.00");
                    labelUnitX.Text = actualCalibration.unit;

                    labelDistCalibY.Visible = true;
                    labelDistCalibY.Text = (distanceY / actualCalibration.pixelsPerUnit).ToString("0.00");
                    labelUnitY.Text = actualCalibration.unit;

                    labelDistCalibXY.Visible = true;
                    labelDistCalibXY.Text = (distanceXY / actualCalibration.pixelsPerUnit).ToString("0.00");
                    labelUnitXY.Text = actualCalibration.unit;

                    buttonSaveMeasurement.Enabled = true;
                }
            }
            else
            {
                groupBoxMeasure.Enabled = false;

                labelDistPixelsX.Text = "";
                labelDistPixelsY.Text = "";
                labelDistPixelsXY.Text = "";

                labelDistCalibX.Visible = false;
                labelDistCalibX.Text    = "";
                labelUnitX.Text         = "";

                labelDistCalibY.Visible = false;
                labelDistCalibY.Text = "";
                labelUnitY.Text = "";

                labelDistCalibXY.Visible = false;
                labelDistCalibXY.Text = "";
                labelUnitXY.Text = "";
            }
        }
        #endregion

        #region DXMComponent control functions
        [System.ComponentModel.ToolboxItem(true)]
        public DXMComponent Component
        {
            get
            {
                return dxmComponent;
            }
            set
            {
                dxmComponent = value;
                if (dxmComponent != null)
                {
                    dxmComponent.ComponentState += new ComponentStateEventHandler(DxmComponentStateChanged);
                    if (dxmComponent.Initialized)
                    {
                        GetControls();

                    }
                }
            }
        }

        private void GetControls()
        {
            DXMBaseControl dxmBaseControl = dxmComponent.BaseCameraControl;
            if (dxmBaseControl != null)
            {
                lgPos1Ctrl    = dxmBaseControl.LineGeneratorPosition(0);
                lgPos2Ctrl    = dxmBaseControl.LineGeneratorPosition(1);
                lgShow1Ctrl   = dxmBaseControl.LineGeneratorShow(0);
                lgShow2Ctrl   = dxmBaseControl.LineGeneratorShow(1);
                serNumCtrl    = dxmBaseControl.SerialNumber;
            
            
                if (lgPos1Ctrl != null)
                {
                    lgPos1Ctrl.PropertyChanged += new KVL_PropertyEventHandler(LgPosChangedEvent);
                }
                if (lgPos2Ctrl != null)
                {
                    lgPos2Ctrl.PropertyChanged += new KVL_PropertyEventHandler(LgPosChangedEvent);
                }
                if ((lgPos1Ctrl != null) && (lgPos2Ctrl != null))
                {
                    UpdateDistances();
                }

                if (lgShow1Ctrl != null)
                {
                    lgShow1Ctrl.PropertyChanged += new KVL_PropertyEventHandler(LgShowChangedEvent);
                }
                if (lgShow2Ctrl != null)
                {
                    lgShow2Ctrl.PropertyChanged += new KVL_PropertyEventHandler(LgShowChangedEvent);
                }
                if (serNumCtrl != null)
                {
                    serNum = serNumCtrl.Current;
                }
            }
        }

        private void ReadCalibrationValues()
        {
            calibrationList.Clear();

            Inifile iniFile = new Inifile();

            string iniPath = "";

            if (appParams.allUsers)
            {
                iniPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Belderio\\" + appName + ".ini";
            }
            else
            {
                iniPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Belderio\\" + appName + ".ini";
            }


            if (iniFile.Open(iniPath, Inifile.Modes.Reading))
            {
                int index = 1;
                while (true)
                {
                    string identification = iniFile.ReadString("Calibration "+serNum, "Identification_" + index.ToString(), "No Entry");
                    string abbreviation = iniFile.ReadString("Calibration "+serNum, "Abbreviation_" + index.ToString(), "No Entry");
                    string unit = iniFile.ReadString("Calibration "+serNum, "Unit_" + index.ToString(), "No Entry");
                    double pixelsPerUnit = iniFile.ReadDouble("Calibration "+serNum, "PixelsPerUnit_" + index.ToString(), -1);

                    if ((identification == "No Entry") || (abbreviation == "No Entry") || (unit == "No Entry") || (pixelsPerUnit == -1))
                    {
                        break;
                    }

                    index++;

                    CalibrationStruct calib;
                    calib.identification = identification;
                    calib.abbreviation = abbreviation;
                    calib.unit = unit;
                    calib.pixelsPerUnit = pixelsPerUnit;

                    calibrationList.Add(calib);
                }

                iniFile.Close();
            }

            comboBoxCalibrations.Items.Clear();
            foreach (CalibrationStruct calib in calibrationList)
            {
                comboBoxCalibrations.Items.Add(calib.identification);
            }
            if (comboBoxCalibrations.Items.Count > 0)
            {
                comboBoxCalibrations.SelectedIndex = 0;
            }

        }

        private void WriteCalibrationValues()
        {
            Inifile iniFile = new Inifile();

            string iniPath = "";

            if (appParams.allUsers)
            {
                iniPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Belderio\\" + appName + ".ini";
            }
            else
            {
                iniPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Belderio\\" + appName + ".ini";
            }

            bool ret = iniFile.Open(iniPath, Inifile.Modes.Writing);
            if (ret == true)
            {
                int startIndex = 0;
                int endIndex   = 0;

                if (iniFile.FindSection("Calibration " + serNum, ref startIndex, ref endIndex))
                {
                    iniFile.DeleteSection("Calibration "+serNum);
                }

                comboBoxCalibrations.Items.Clear();
                for (int i = 0; i < calibrationList.Count; i++)
                {
                    CalibrationStruct calib = calibrationList[i];

                    comboBoxCalibrations.Items.Add(calib.identification);

                    if (ret == true)
                    {
                        iniFile.WriteString("Calibration "+serNum, "Identification_" + (i + 1).ToString(), calib.identification);
                        iniFile.WriteString("Calibration "+serNum, "Abbreviation_" + (i + 1).ToString(), calib.abbreviation);
                        iniFile.WriteString("Calibration "+serNum, "Unit_" + (i + 1).ToString(), calib.unit);
                        iniFile.WriteDouble("Calibration "+serNum, "PixelsPerUnit_" + (i + 1).ToString(), calib.pixelsPerUnit, 2);
                    }
                }

                if (ret == true)
                {
                    iniFile.Close();
                }
            }
        }
        
        private void DxmComponentStateChanged(object sender, ComponentStateEventArgs e)
        {
            if (e.initialized)
            {
                if ((lgPos1Ctrl == null) &&
                    (lgPos2Ctrl == null) &&
                    (lgShow1Ctrl == null) &&
                    (lgShow2Ctrl == null) &&
                    (dxmComponent != null))
                {
                    GetControls();

                    ReadCalibrationValues();
                }
            }
            else
            {
                if (lgPos1Ctrl != null)
                {
                    lgPos1Ctrl.PropertyChanged -= new KVL_PropertyEventHandler(LgPosChangedEvent);
                }
                if (lgPos2Ctrl != null)
                {
                    lgPos2Ctrl.PropertyChanged -= new KVL_PropertyEventHandler(LgPosChangedEvent);
                }
                if (lgShow1Ctrl != null)
                {
                    lgShow1Ctrl.PropertyChanged -= new KVL_PropertyEventHandler(LgShowChangedEvent);
                }
                if (lgShow2Ctrl != null)
                {
                    lgShow2Ctrl.PropertyChanged -= new KVL_PropertyEventHandler(LgShowChangedEvent);
                }

                lgPos1Ctrl  = null;
                lgPos2Ctrl  = null;
                lgShow1Ctrl = null;
                lgShow2Ctrl = null;

                WriteCalibrationValues();
            }
        }
        #endregion

        #region Windows Form Event handler
        private void buttonCalibrate_Click(object sender, EventArgs e)
        {
            CalibrationDialog calibDlg = new CalibrationDialog(distanceXY, ref calibrationList);

            calibDlg.ShowDialog();

            calibrationList = calibDlg.CalibrationList;

            comboBoxCalibrations.Items.Clear();
            foreach (CalibrationStruct calib in calibrationList)
            {
                comboBoxCalibrations.Items.Add(calib.identification);
            }

            comboBoxCalibrations.SelectedIndex = comboBoxCalibrations.Items.Count - 1;
        }

        private void buttonRemoveCalib_Click(object sender, EventArgs e)
        {
            int selectedIndx = comboBoxCalibrations.SelectedIndex;
            if (selectedIndx != -1)
            {
                foreach (CalibrationStruct calib in calibrationList)
                {
                    if (calib.identification == comboBoxCalibrations.SelectedItem.ToString())
                    {
                        calibrationList.Remove(calib);
                        break;
                    }
                }
                comboBoxCalibrations.Items.RemoveAt(selectedIndx);
            }

            if (comboBoxCalibrations.Items.Count > 0)
            {
                comboBoxCalibrations.SelectedIndex = comboBoxCalibrations.Items.Count - 1;
            }
            else
            {
                comboBoxCalibrations.Items.Clear();
                comboBoxCalibrations.ResetText();
                UpdateDistances();
            }
        }

        private void comboBoxCalibrations_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Removing or clearing the selected item leaves no item selected.
            if (comboBoxCalibrations.SelectedItem == null)
            {
                return;
            }
            string calibID = comboBoxCalibrations.SelectedItem.ToString();

            foreach (CalibrationStruct calib in calibrationList)
            {
                if (calib.identification == calibID)
                {
                    actualCalibration = calib;
                    UpdateDistances();
                    break;
                }
            }
        }

		private void buttonSaveMeasurement_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (strMeasurementFile == "")
				{
					MessageBox.Show("Invalid FileName", "Measurement Results", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				string folder = Path.GetDirectoryName(strMeasurementFile);
				if (!Directory.Exists(folder))
				{
					Directory.CreateDirectory(folder);
				}

				FileStream	myFileStream;
				StreamWriter myStreamWriter;

				if (!File.Exists(strMeasurementFile))
				{
					myFileStream	= File.Open(strMeasurementFile, FileMode.Create, FileAccess.Write, FileShare.None);
					myStreamWriter	= new StreamWriter(myFileStream);
					
				
					myStreamWriter.Write("Date\t");
					myStreamWriter.Write("Time\t");
					myStreamWriter.Write("X-Distance\t");
					myStreamWriter.Write("Y-Distance\t");
					myStreamWriter.Write("XY-Distance\t");
					myStreamWriter.Write("Unit\t");
					myStreamWriter.Write("Calibration Value\t");
					myStreamWriter.Write("Calibration Unit\t");
					myStreamWriter.Write("Calibration Name\t");
					myStreamWriter.WriteLine("");

					myStreamWriter.Write("\t");
					myStreamWriter.Write("\t");
					myStreamWriter.Write("\t");
					myStreamWriter.Write("\t");
					myStreamWriter.WriteLine("");

					myStreamWriter.Flush();
					myStreamWriter.Close();
					myFileStream.Close();
				}

				myFileStream    = File.Open(strMeasurementFile, FileMode.Append, FileAccess.Write, FileShare.None);
				myStreamWriter  = new StreamWriter(myFileStream);

				myStreamWriter.Write(DateTime.Now.ToShortDateString() + " \t");
				myStreamWriter.Write(DateTime.Now.ToString("HH:mm:ss:fff") + " \t");
				myStreamWriter.Write((distanceX / actualCalibration.pixelsPerUnit).ToString("0.00") + "\t");
				myStreamWriter.Write((distanceY / actualCalibration.pixelsPerUnit).ToString("0.00") + "\t");
				myStreamWriter.Write((distanceXY / actualCalibration.pixelsPerUnit).ToString("0.00") + "\t");
				myStreamWriter.Write(actualCalibration.unit + " \t");
				myStreamWriter.Write(actualCalibration.pixelsPerUnit.ToString("0.00") + "\t");
				myStreamWriter.Write("Pixels / " + actualCalibration.unit + "\t");
				myStreamWriter.Write(actualCalibration.identification + "\t");
				myStreamWriter.WriteLine("");

				myStreamWriter.Flush();
				myStreamWriter.Close();
				myFileStream.Close();
			}
			catch (Exception ex)
			{
				Logger.Write("Measurement", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_ERROR);
				throw;
			}
		}

        #endregion
    }
}
