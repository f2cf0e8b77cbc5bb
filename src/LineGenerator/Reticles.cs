/*
 * A WinForms user control that shows and edits two line-generator reticles of the camera behind a
 * DXMComponent. Assigning Component subscribes to its state changes, and once the component is
 * initialized GetControls fetches the KVL property objects from BaseCameraControl, subscribes to
 * their changes and pulls their values into the widgets. The Reticle 1 and Reticle 2 buttons
 * choose which reticle the shared show, position, style and color widgets display and write, while
 * line thickness is one value for both. A change of readout area rescales both reticle positions
 * into the new area, and an uninitialized state drops every subscription and reference so the next
 * initialization fetches them again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Controls;

namespace de.belderio.VideoLibrary.Source.DXM.Controls.LineGenerator
{
    public partial class Reticles : UserControl
    {
        /// <summary>
        /// InitializeComponent wires the widget events first, so checking Reticle 1 raises
        /// ReticleSelectChanged; every property object is still null then, so nothing is read or
        /// written.
        /// </summary>
        public Reticles()
        {
            InitializeComponent();

            radioButtonRet1.Checked = true;
        }

        /// <summary>
        /// Gets or sets the line generator component.
        /// </summary>
        /// <value>The Dxm Component.</value>
        [ToolboxItem(true)]
        public DXMComponent Component
        {
            // Each non-null assignment adds a ComponentState handler. If the component is already
            // initialized the controls are fetched at once, otherwise DxmComponentStateChanged
            // fetches them later.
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
            get
            {
                return dxmComponent;
            }
        }

        /// <summary>
        /// Does nothing when BaseCameraControl is null. Index 0 feeds the reticle 1 fields and
        /// index 1 the reticle 2 fields, and all references are stored before any handler is
        /// attached, so the update calls below already see both reticles' objects.
        /// </summary>
        private void GetControls()
        {
            DXMBaseControl control = dxmComponent.BaseCameraControl;

            if (control != null)
            {
                lgSizeCtrl = control.LineGeneratorSize;
                lgShow1Ctrl = control.LineGeneratorShow(0);
                lgPos1Ctrl = control.LineGeneratorPosition(0);
                lgStyle1Ctrl = control.LineGeneratorStyle(0);
                lgShow2Ctrl = control.LineGeneratorShow(1);
                lgPos2Ctrl = control.LineGeneratorPosition(1);
                lgStyle2Ctrl = control.LineGeneratorStyle(1);
                imageSizeCtrl = control.ImageSize;
                aoiCtrl = control.ReadoutArea;
                deviceNameCtrl = control.DeviceName;

                // The size object is shared by both reticles; without it the Thin and Thick
                // buttons are disabled.
                if (lgSizeCtrl != null)
                {
                    lgSizeCtrl.PropertyChanged += new KVL_PropertyEventHandler(LgSizeChangedEvent);
                    // UpdateLgSize checks a thickness button, which raises LineThicknessChanged;
                    // that handler writes only when the button disagrees with the camera, so the
                    // initial pull does not write a new width.
                    UpdateLgSize();
                }
                else
                {
                    this.radioButtonThin.Enabled = false;
                    this.radioButtonThick.Enabled = false;
                }

                if (lgShow1Ctrl != null)
                {
                    // Both reticles' show objects get this same handler, which refreshes the
                    // checkbox from whichever reticle is selected.
                    lgShow1Ctrl.PropertyChanged += new KVL_PropertyEventHandler(LgShowChangedEvent);
                    UpdateLgShow();
                }

                if (lgPos1Ctrl != null)
                {
                    lgPos1Ctrl.PropertyChanged += new KVL_PropertyEventHandler(LgPosChangedEvent);
                    UpdateLgPos();
                }

                if (lgStyle1Ctrl != null)
                {
                    lgStyle1Ctrl.PropertyChanged += new KVL_PropertyEventHandler(LgStyleChangedEvent);
                    // Checking the style and color buttons raises LineStyleChanged and
                    // LineColorChanged, which can write to the camera only when both style objects
                    // exist.
                    UpdateLgStyle();
                }

                if (lgShow2Ctrl != null)
                {
                    lgShow2Ctrl.PropertyChanged += new KVL_PropertyEventHandler(LgShowChangedEvent);
                    UpdateLgShow();
                }

                if (lgPos2Ctrl != null)
                {
                    lgPos2Ctrl.PropertyChanged += new KVL_PropertyEventHandler(LgPosChangedEvent);
                    UpdateLgPos();
                }

                if (lgStyle2Ctrl != null)
                {
                    lgStyle2Ctrl.PropertyChanged += new KVL_PropertyEventHandler(LgStyleChangedEvent);
                    UpdateLgStyle();
                }

                // Widgets are disabled only when neither reticle offers the property. The color
                // buttons follow the style objects because color travels inside the same KStyleLG
                // value.
                if (lgPos1Ctrl == null && lgPos2Ctrl == null)
                {
                    this.numericUpDownRetX.Enabled = false;
                    this.numericUpDownRetY.Enabled = false;
                    this.buttonCenter.Enabled = false;
                }

                if (lgShow1Ctrl == null && lgShow2Ctrl == null)
                {
                    this.checkBoxShow.Enabled = false;
                }

                if (lgStyle1Ctrl == null && lgStyle2Ctrl == null)
                {
                    this.radioButtonSolid.Enabled = false;
                    this.radioButtonDashed.Enabled = false;
                    this.radioButtonBlack.Enabled = false;
                    this.radioButtonG25.Enabled = false;
                    this.radioButtonG50.Enabled = false;
                    this.radioButtonG75.Enabled = false;
                    this.radioButtonWhite.Enabled = false;
                }

                // The area read here is the baseline that UpdateCurrentAoi compares the next area
                // against.
                if (aoiCtrl != null)
                {
                    aoiCtrl.PropertyChanged += new KVL_PropertyEventHandler(CurrentAoiChangedEvent);
                    currentAoi = aoiCtrl.Current;
                }
            }
        }

        /// <summary>
        /// On initialization controls are fetched only when every reference is null, so a control
        /// that already holds them does not subscribe a second time. Enabled states set by
        /// GetControls are not restored by either branch.
        /// </summary>
        private void DxmComponentStateChanged(object sender, ComponentStateEventArgs e)
        {
            if (e.initialized)
            {
                if (lgSizeCtrl == null && lgShow1Ctrl == null && lgPos1Ctrl == null && lgStyle1Ctrl == null &&
                    lgShow2Ctrl == null && lgPos2Ctrl == null && lgStyle2Ctrl == null && imageSizeCtrl == null &&
                    aoiCtrl == null && deviceNameCtrl == null && dxmComponent != null)
                {
                    // the control was initialized very late, request controls now
                    GetControls();
                }
            }
            else
            {
                // full reset 
                if (lgSizeCtrl != null) lgSizeCtrl.PropertyChanged -= new KVL_PropertyEventHandler(LgSizeChangedEvent);
                // Removing with a newly created delegate works because delegates compare equal
                // when target and method match.
                if (lgShow1Ctrl != null) lgShow1Ctrl.PropertyChanged -= new KVL_PropertyEventHandler(LgShowChangedEvent);
                if (lgPos1Ctrl != null) lgPos1Ctrl.PropertyChanged -= new KVL_PropertyEventHandler(LgPosChangedEvent);
                if (lgStyle1Ctrl != null) lgStyle1Ctrl.PropertyChanged -= new KVL_PropertyEventHandler(LgStyleChangedEvent);
                if (lgShow2Ctrl != null) lgShow2Ctrl.PropertyChanged -= new KVL_PropertyEventHandler(LgShowChangedEvent);
                if (lgPos2Ctrl != null) lgPos2Ctrl.PropertyChanged -= new KVL_PropertyEventHandler(LgPosChangedEvent);
                if (lgStyle2Ctrl != null) lgStyle2Ctrl.PropertyChanged -= new KVL_PropertyEventHandler(LgStyleChangedEvent);
                if (aoiCtrl != null) aoiCtrl.PropertyChanged -= new KVL_PropertyEventHandler(CurrentAoiChangedEvent);
                // With every reference null, late events fall through the handlers' null checks,
                // and the next initialized state passes the all-null test and fetches again.
                lgSizeCtrl = null;
                lgShow1Ctrl = null;
                lgPos1Ctrl = null;
                lgStyle1Ctrl = null;
                lgShow2Ctrl = null;
                lgPos2Ctrl = null;
                lgStyle2Ctrl = null;
                imageSizeCtrl = null;
                aoiCtrl = null;
                deviceNameCtrl = null;
            }
        }


        #region Control Events

        /// <summary>
        /// Updates the lg size control.
        /// </summary>
        public void LgSizeChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            // Refreshes the Thin and Thick buttons from the shared size value.
            if (lgSizeCtrl != null)
            {
                UpdateLgSize();
            }
        }

        /// <summary>
        /// Updates the lg show control.
        /// </summary>
        public void LgShowChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            // The guard tests reticle 1's object while UpdateLgShow reads the selected reticle, so
            // an event from either reticle's show object refreshes the checkbox.
            if (lgShow1Ctrl != null)
            {
                UpdateLgShow();
            }
        }

        /// <summary>
        /// Updates the lg pos control.
        /// </summary>
        public void LgPosChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            // Same pattern as the show handler: events from either position object reload the X
            // and Y boxes from the selected reticle.
            if (lgPos1Ctrl != null)
            {
                UpdateLgPos();
            }
        }

        /// <summary>
        /// Updates the lg style control.
        /// </summary>
        public void LgStyleChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            // Reloads style, color and the style caches from the selected reticle.
            if (lgStyle1Ctrl != null)
            {
                UpdateLgStyle();
            }
        }

        /// <summary>
        /// Updates the image size control.
        /// </summary>
        public void ImageSizeChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            // Nothing subscribes this handler, and UpdateImageSize is empty.
            if (imageSizeCtrl != null && lgPos1Ctrl != null && lgPos2Ctrl != null)
            {
                UpdateImageSize();
            }
        }

        /// <summary>
        /// Updates the current readout area control.
        /// </summary>
        public void CurrentAoiChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            // Rescaling touches both reticles, so both position objects must exist.
            if (aoiCtrl != null && lgPos1Ctrl != null && lgPos2Ctrl != null)
            {
                UpdateCurrentAoi();
            }
        }

        /// <summary>
        /// Updates the size of the line thickness.
        /// </summary>
        private void UpdateLgSize()
        {
            KSizeLG s = lgSizeCtrl.Current;

            // Width 0 shows as Thin and every other width as Thick, as in Reticles2. Only one size
            // control is shared by both reticles.
            switch (Convert.ToInt32(s.width))
            {
                case 0:
                    // Setting Checked here raises LineThicknessChanged, which writes nothing when
                    // the button matches the camera's width, so a width of 2 to 4 stays.
                    radioButtonThin.Checked = true;
                    break;
                default:
                    radioButtonThick.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Updates the lg style.
        /// </summary>
        private void UpdateLgStyle()
        {
            // Reads BaseCameraControl.IsColorCamera below, so the component and its camera control
            // must be present.
            KStyleLG l;

            if (radioButtonRet1.Checked)
            {
                l = lgStyle1Ctrl.Current;
            }
            else
            {
                l = lgStyle2Ctrl.Current;
            }

            // lineStyle and lineColor cache the selected reticle's values. LineStyleChanged and
            // LineColorChanged send both fields together, so the field that was not changed must
            // come from this cache; both are set before any button is checked.
            lineStyle = l.style;
            lineColor = l.color;

            // Any style value other than Solid or Dashed shows as Solid; if Solid was not already
            // checked, the raised LineStyleChanged then writes Solid to the camera.
            switch (Convert.ToInt32(l.style))
            {
                case (int)DXMEnums.LineStyles.Solid:
                    radioButtonSolid.Checked = true;
                    break;

                case (int)DXMEnums.LineStyles.Dashed:
                    radioButtonDashed.Checked = true;
                    break;
                default:
                    radioButtonSolid.Checked = true;
                    break;
            }

            // On color cameras the three middle buttons are painted red, green and blue, but they
            // still map to the Gray25, Gray50 and Gray75 values in both directions.
            if (dxmComponent.BaseCameraControl.IsColorCamera)
            {
                radioButtonG25.BackColor = System.Drawing.Color.Red;
                radioButtonG50.BackColor = System.Drawing.Color.Green;
                radioButtonG75.BackColor = System.Drawing.Color.Blue;
            }
            else
            {
                radioButtonG25.BackColor = System.Drawing.Color.DimGray;
                radioButtonG50.BackColor = System.Drawing.Color.DarkGray;
                radioButtonG75.BackColor = System.Drawing.Color.LightGray;
            }

            // Any unknown color value falls back to the Black button, with the same write-through
            // as the style fallback.
            switch (Convert.ToInt32(l.color))
            {
                case (int)DXMEnums.ColorsMono.Black:
                    radioButtonBlack.Checked = true;
                    break;
                case (int)DXMEnums.ColorsMono.Gray25:
                    radioButtonG25.Checked = true;
                    break;
                case (int)DXMEnums.ColorsMono.Gray50:
                    radioButtonG50.Checked = true;
                    break;
                case (int)DXMEnums.ColorsMono.Gray75:
                    radioButtonG75.Checked = true;
                    break;
                case (int)DXMEnums.ColorsMono.White:
                    radioButtonWhite.Checked = true;
                    break;
                default:
                    radioButtonBlack.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Updates the lg position.
        /// </summary>
        private void UpdateLgPos()
        {
            // Setting Value raises ValueChanged only when it differs, and each raise makes
            // SetNewLinePos write both boxes to the selected reticle; the X step therefore writes
            // the new x with the previous y before the Y step writes the final pair. Values
            // outside the boxes' range of 0 to 2000 make the setter throw.
            KPosition p;

            if (radioButtonRet1.Checked)
            {
                p = lgPos1Ctrl.Current;
            }
            else
            {
                p = lgPos2Ctrl.Current;
            }

            numericUpDownRetX.Value = p.x;
            numericUpDownRetY.Value = p.y;
        }

        /// <summary>
        /// Updates the image size.
        /// </summary>
        private void UpdateImageSize()
        {
        }

        /// <summary>
        /// Updates the current readout area.
        /// </summary>
        private void UpdateCurrentAoi()
        {
            // Positions are moved by the area's offset and scaled by its size ratio: x' = (x - dx)
            // * zoom. Example: area 0..1023 becomes 100..611, so zoom is 512/1024 = 0.5, dx is 100
            // and x = 600 becomes (600 - 100) * 0.5 = 250; x = 50 gives -25, which is clamped to
            // 0.
            KArea lastAoi = currentAoi;

            // This return comes before currentAoi is reassigned, so an area of zero width or
            // height stays the baseline and later events also stop here.
            if (lastAoi.end.x - lastAoi.start.x == 0 ||
                lastAoi.end.y - lastAoi.start.y == 0)
            {
                // don't do anything
                return;
            }

            if (aoiCtrl == null)
            {
                return;
            }

            currentAoi = aoiCtrl.Current;

            // Widths count inclusively: an area from 0 to 1023 spans 1024 pixels, giving 512/1024
            // = 0.5 when it shrinks to 0..511.
            double x_zoom = Convert.ToDouble((currentAoi.end.x - currentAoi.start.x + 1)) / Convert.ToDouble((lastAoi.end.x - lastAoi.start.x + 1));
            double y_zoom = Convert.ToDouble((currentAoi.end.y - currentAoi.start.y + 1)) / Convert.ToDouble((lastAoi.end.y - lastAoi.start.y + 1));

            int x_offset = currentAoi.start.x - lastAoi.start.x;
            int y_offset = currentAoi.start.y - lastAoi.start.y;

            KPosition oldValue = lgPos1Ctrl.Current;
            KPosition newValue;
            int x, y;

            // The result is clamped into the new area, counted from zero like the positions. A
            // position that falls outside after scaling is pinned to the nearest edge instead of
            // being written out of range.
            x = Convert.ToInt32(oldValue.x * x_zoom - (x_offset * x_zoom));

            if (x < 0)
            {
                x = 0;
            }
            else if (x > currentAoi.end.x - currentAoi.start.x)
            {
                x = currentAoi.end.x - currentAoi.start.x;
            }

            // Convert.ToInt32 rounds the double to the nearest integer, with halves going to the
            // even neighbour.
            y = Convert.ToInt32(oldValue.y * y_zoom - (y_offset * y_zoom));

            if (y < 0)
            {
                y = 0;
            }
            else if (y > currentAoi.end.y - currentAoi.start.y)
            {
                y = currentAoi.end.y - currentAoi.start.y;
            }

            // Starting from oldValue keeps any other members of the position, and only x and y are
            // replaced.
            newValue = oldValue;
            newValue.x = x;
            newValue.y = y;

            lgPos1Ctrl.Current = newValue;

            // Reticle 2 is moved with the same zoom, offset and clamping as reticle 1.
            oldValue = lgPos2Ctrl.Current;
            x = Convert.ToInt32(oldValue.x * x_zoom - (x_offset * x_zoom));

            if (x < 0)
            {
                x = 0;
            }
            else if (x > currentAoi.end.x - currentAoi.start.x)
            {
                x = currentAoi.end.x - currentAoi.start.x;
            }

            y = Convert.ToInt32(oldValue.y * y_zoom - (y_offset * y_zoom));

            if (y < 0)
            {
                y = 0;
            }
            else if (y > currentAoi.end.y - currentAoi.start.y)
            {
                y = currentAoi.end.y - currentAoi.start.y;
            }

            newValue = oldValue;
            newValue.x = x;
            newValue.y = y;

            lgPos2Ctrl.Current = newValue;
        }

        /// <summary>
        /// Updates the lg show.
        /// </summary>
        private void UpdateLgShow()
        {
            // Setting Checked raises ShowChanged only when the state changes, and that handler
            // writes the same value back to the selected reticle.
            if (radioButtonRet1.Checked)
            {
                checkBoxShow.Checked = lgShow1Ctrl.Current;
            }
            else
            {
                checkBoxShow.Checked = lgShow2Ctrl.Current;
            }
        }

        #endregion

        /// <summary>
        /// Cached style and color of the selected reticle, starting as Solid and Black until
        /// UpdateLgStyle loads real values; both reticles share the cache, so a reticle switch must
        /// reload it.
        /// </summary>
        private byte lineColor = Convert.ToByte(DXMEnums.ColorsMono.Black);
        private byte lineStyle = Convert.ToByte(DXMEnums.LineStyles.Solid);

        #region GUI Event Methods

        /// <summary>
        /// Reticle selection changed event.
        /// </summary>
        private void ReticleSelectChanged(object sender, EventArgs e)
        {
            // Moving the selection raises this for both buttons, one unchecking and one checking;
            // the Checked test makes the refresh run once, for the reticle that became selected.
            RadioButton radioButton = sender as RadioButton;

            if (radioButton.Checked)
            {
                if (lgShow1Ctrl != null && lgShow2Ctrl != null)
                {
                    UpdateLgShow();
                }

                if (lgPos1Ctrl != null && lgPos2Ctrl != null)
                {
                    UpdateLgPos();
                }

                if (lgSizeCtrl != null)  // different size values will not be supported
                {
                    UpdateLgSize();
                }

                if (lgStyle1Ctrl != null && lgStyle2Ctrl != null)
                {
                    UpdateLgStyle();
                }
            }
        }

        /// <summary>
        /// Raised by user clicks and by UpdateLgShow alike, so the camera receives whatever the
        /// checkbox shows for the selected reticle.
        /// </summary>
        private void ShowChanged(object sender, EventArgs e)
        {
            CheckBox check = sender as CheckBox;

            if (radioButtonRet1.Checked)
            {
                // The write goes to the selected reticle's show control, if it has one.
                if (lgShow1Ctrl != null)
                    lgShow1Ctrl.Current = check.Checked;
            }
            else if (lgShow2Ctrl != null)
            {
                lgShow2Ctrl.Current = check.Checked;
            }
        }

        /// <summary>
        /// Either box change writes the full X and Y pair through SetNewLinePos.
        /// </summary>
        private void PosXChanged(object sender, EventArgs e)
        {
            SetNewLinePos();
        }
    
        private void PosYChanged(object sender, EventArgs e)
        {
            SetNewLinePos();
        }

        /// <summary>
        /// Builds a new position from both boxes and writes it to the selected reticle, only when
        /// both reticles have position objects.
        /// </summary>
        private void SetNewLinePos()
        {
            if (lgPos1Ctrl != null && lgPos2Ctrl != null)
            {
                KPosition p;

                p = new KPosition();
                p.x = Convert.ToInt32(numericUpDownRetX.Value);
                p.y = Convert.ToInt32(numericUpDownRetY.Value);

                if (radioButtonRet1.Checked)
                {
                    lgPos1Ctrl.Current = p;
                }
                else
                {
                    lgPos2Ctrl.Current = p;
                }
            }
        }

        /// <summary>
        /// Centers on the full image size, not the readout area. Example: 1280 by 1024 gives 640
        /// and 512; the two box assignments reach the camera as two writes through PosXChanged and
        /// PosYChanged.
        /// </summary>
        private void CenterClick(object sender, EventArgs e)
        {
            if (imageSizeCtrl != null)
            {
                KSize i = imageSizeCtrl.Current;
                this.numericUpDownRetX.Value = Convert.ToInt32(i.w / 2);
                this.numericUpDownRetY.Value = Convert.ToInt32(i.h / 2);
            }
        }

        /// <summary>
        /// Lines the thickness changed.
        /// </summary>
        private void LineThicknessChanged(object sender, EventArgs e)
        {
            if (lgSizeCtrl != null)
            {
                RadioButton radioButton = sender as RadioButton;

                // Example: the camera has width 3 and the user clicks Thin, so (3 == 0) is false
                // and (Thin == Thin) is true, they differ, and width 0 is written. The unchecking
                // button also raises this event but fails the Checked test.
                if (radioButton.Checked && (lgSizeCtrl.Current.width == 0) != (radioButton == radioButtonThin))
                {
                    // Only widths 0 and 1 are ever written. UpdateLgSize maps them back to Thin
                    // and Thick. Length is always sent as 0.
                    KSizeLG s = default(KSizeLG);

                    if (radioButton == radioButtonThin)
                    {
                        s.width = 0;
                    }
                    else if (radioButton == radioButtonThick)
                    {
                        s.width = 1;
                    }
                    s.length = 0;

                    lgSizeCtrl.Current = s;
                }
            }
        }

        /// <summary>
        /// Needs both reticles' style objects. The new style goes into the cache, the cached color
        /// is sent with it, and the pair goes to the selected reticle.
        /// </summary>
        private void LineStyleChanged(object sender, EventArgs e)
        {
            if (lgStyle1Ctrl != null && lgStyle2Ctrl != null)
            {
                RadioButton radioButton = sender as RadioButton;

                if (radioButton.Checked)
                {
                    KStyleLG s = default(KStyleLG);

                    s.color = lineColor;

                    if (radioButton == radioButtonSolid)
                    {
                        lineStyle = Convert.ToByte(DXMEnums.LineStyles.Solid);
                    }
                    else if (radioButton == radioButtonDashed)
                    {
                        lineStyle = Convert.ToByte(DXMEnums.LineStyles.Dashed);
                    }

                    s.style = lineStyle;

                    if (radioButtonRet1.Checked)
                    {
                        lgStyle1Ctrl.Current = s;
                    }
                    else
                    {
                        lgStyle2Ctrl.Current = s;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of LineStyleChanged: the cached style is sent with the newly chosen color, which
        /// is also cached for the next style change.
        /// </summary>
        private void LineColorChanged(object sender, EventArgs e)
        {
            if (lgStyle1Ctrl != null && lgStyle2Ctrl != null)
            {
                RadioButton radioButton = sender as RadioButton;

                if (radioButton.Checked)
                {
                    KStyleLG s = default(KStyleLG);

                    s.style = lineStyle;

                    // Exactly one of these tests matches the sender, since each button has its own
                    // color value.
                    if (radioButton == radioButtonBlack)
                    {
                        lineColor = Convert.ToByte(DXMEnums.ColorsMono.Black);
                    }
                    if (radioButton == radioButtonG25)
                    {
                        lineColor = Convert.ToByte(DXMEnums.ColorsMono.Gray25);
                    }
                    if (radioButton == radioButtonG50)
                    {
                        lineColor = Convert.ToByte(DXMEnums.ColorsMono.Gray50);
                    }
                    if (radioButton == radioButtonG75)
                    {
                        lineColor = Convert.ToByte(DXMEnums.ColorsMono.Gray75);
                    }
                    if (radioButton == radioButtonWhite)
                    {
                        lineColor = Convert.ToByte(DXMEnums.ColorsMono.White);
                    }

                    s.color = lineColor;
                    if (radioButtonRet1.Checked)
                    {
                        lgStyle1Ctrl.Current = s;
                    }
                    else
                    {
                        lgStyle2Ctrl.Current = s;
                    }
                }
            }
        }
        #endregion
    }
}
