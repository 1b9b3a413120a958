/*
 * Collects the sensing-section lengths of two PRTs for a temperature field calibration, then has
 * the user pick the measuring channels. Tapping either list item opens a NumericBox, and an
 * accepted value updates the backing field and the item text; these lengths feed HeightOfTmAt0 and
 * HeightOfTmAt60. The next button opens TemperatureFieldCalChannelSelectForm, and the form closes
 * with OK only when both chosen channels are non-null; callers then read ExtChannel, MoveChannel
 * and the height properties. The static OnDrawListItem and OnDrawListHead paint both list items,
 * laying out a head image, a first text row shrunk to fit and a second text row.
 */
#region Using directives

using System;
using System.Text;

using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Core;
using DRADETO.Core.Module;
using System.Drawing.Imaging;
using DRADETO.Resources;
using SelreFen.IO.Log;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using SelreFen.Application.Core;
#endregion
namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public class TemperatureFieldCalSetupForm : ucForm
    {
        #region Members
        private Controller _controller = Controller.Entity;
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }
        private CalibrationRole _role = CalibrationRole.OperatingMode;
        private const string SetpointSeparator = ", ";
        /// <summary>
        /// Starts as ExternalReferenceChannel.Entity from the constructor and is replaced by
        /// whatever the channel selection dialog returns, including null.
        /// </summary>
        private IChannel extChannel = null;
        public IChannel ExtChannel
        {
            get { return extChannel; }
        }
        
        /// <summary>
        /// Starts as ElectricalChannel.CHA_RTD and is replaced the same way as extChannel.
        /// </summary>
        private IChannel moveChannel = null;
        public IChannel MoveChannel
        {
            get { return moveChannel; }
        }
        bool IsAutoSetup = true;
        private float m_opt = 62.5f;
        /// <summary>
        /// m_opt=d_block/2+LenthOfTexSection/2
        /// </summary>
        public float M_Opt
        {
            get { return m_opt; }
            private set { m_opt = value; }
        }
        private float lengthOfExtRef = 40.0f;
        /// <summary>
        /// (1) sensing section of the external reference PRT at any insertion depth
        /// </summary>
        private float LengthOfExtRefSensingSection
        {
            get { return lengthOfExtRef; }
            set { lengthOfExtRef = value; }
        }
        private float lengthOfTm = 5.0f;
        /// <summary>
        /// (2) sensing section of the axial homogeneity PRT at any insertion depth
        /// </summary>
        private float LengthOfTmSensingSection
        {
            get { return lengthOfTm; }
            set { lengthOfTm = value; }
        }
        /// <summary>
        /// height of Tm block level at module position 0
        /// </summary>
        public float HeightOfTmAt0
        {
            // With the default lengths, (40 - 5) / 2 = 17.5.
            get { return (LengthOfExtRefSensingSection - LengthOfTmSensingSection) / 2.0f; }
        }
        /// <summary>
        /// height of Tm block level at module position 60
        /// </summary>
        public float HeightOfTmAt60
        {
            // With the defaults, 62.5 - 5 / 2 = 60; the value follows M_Opt as passed to the
            // constructor.
            get { return M_Opt - LengthOfTmSensingSection / 2.0f; }
        }
        bool _isSave = false;

        private System.ComponentModel.IContainer components = null;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucPictureBox pbSensorLocation;
        private DRADETO.Windows.Forms.ucLabel lblTex;
        private DRADETO.Windows.Forms.ucLabel lblTm;
        private DRADETO.Windows.Forms.ucListItem liExtRefSensingSection;
        private DRADETO.Windows.Forms.ucListItem liTmSensingSection;
        #endregion
        #region Constructor
        /// <summary>
        /// Stores the arguments, picks the sensor picture by controller type, wires the next button
        /// and installs the custom painter on both list items; the initial tail texts show the
        /// default lengths with two decimals.
        /// </summary>
        public TemperatureFieldCalSetupForm(CalibrationRole role, bool isAutoSetup, float m_opt, bool isSave)
        {
            InitializeComponent();

            this.SuspendLayout();
            IsAutoSetup = isAutoSetup;
            _isSave = isSave;
            lblTex.Font = lblTm.Font = new Font("Lucida Sans Unicode", 12f, FontStyle.Regular);
            // The DRADETO680 controller gets the _High picture, and every other type gets the _Low
            // one.
            if (DRADETO.Module.Controller.Controller.Entity.ControllerType == ControllerType.DRADETO680)
            {
                pbSensorLocation.Image = ImagesManager.TemperatureFieldCalibration_SensorLocation_High;
            }
            else
            {
                pbSensorLocation.Image = ImagesManager.TemperatureFieldCalibration_SensorLocation_Low;
            }
            // None keeps the next button from closing the form by itself; GoCheckChannels decides
            // when it closes.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Image = ImagesManager.NextPoint;
            toolBar.BottomButton.Tapped += new EventHandler(GoStartSensorsTest);

            _role = role;

            M_Opt = m_opt;

            liExtRefSensingSection.TailText = SelreFen.Conversion.TextConverter.Format(LengthOfExtRefSensingSection, 2);
            liTmSensingSection.TailText = SelreFen.Conversion.TextConverter.Format(LengthOfTmSensingSection, 2);
            liExtRefSensingSection.TailAdditionalText = liTmSensingSection.TailAdditionalText = "mm";
            liExtRefSensingSection.HeadSecondRowText = StringsManager.GetString("Calibration_TempField_LengthOfTex");
            liTmSensingSection.HeadSecondRowText = StringsManager.GetString("Calibration_TempField_LengthOfTgrd");
            liExtRefSensingSection.OnDrawItem = new ucListItem.OnDrawItemHandler(OnDrawListItem);
            liTmSensingSection.OnDrawItem = new ucListItem.OnDrawItemHandler(OnDrawListItem);

            // Defaults, so ExtChannel and MoveChannel have values before any selection is made.
            extChannel = DRADETO.Module.Controller.ExternalReferenceChannel.Entity;
            moveChannel = ElectricalChannel.CHA_RTD;
            this.ResumeLayout(false);
        }
        #endregion
        #region Private Methods

        private void GoStartSensorsTest(object sender, EventArgs e)
        {
            GoCheckChannels();
        }
        /// <summary>
        /// Both channels are overwritten as soon as the dialog returns OK, even when one is null,
        /// so after a rejected attempt the properties hold that selection until the user tries
        /// again.
        /// </summary>
        private void GoCheckChannels()
        {
            using (TemperatureFieldCalChannelSelectForm f = new TemperatureFieldCalChannelSelectForm())
            {
                f.Title = StringsManager.GetString("DRADETO_Calibration_TempField_Standard");
                if (f.ShowDialog() == DialogResult.OK)
                {
                    extChannel = f.ExtChannel;
                    moveChannel = f.MoveChannel;
                    // The form closes with OK only when both channels are present; otherwise an
                    // error sound and a message keep it open.
                    if (extChannel != null && moveChannel != null)
                    {
                        this.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        Sound.Error();
                        IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_TempField_Msg_ChannelsNotOnline"), Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    // Cancelling the selection leaves this form open with its current channels.
                    return;
                }
            }
        }
        #endregion
        #region Events

        /// <summary>
        /// The reference sensing length is limited to 0–45 mm with one decimal; the dialog's
        /// ValueText replaces the two-decimal default text.
        /// </summary>
        private void liExtRefSensingSection_Click(object sender, EventArgs e)
        {
            using (NumericBox f = new NumericBox())
            {
                f.Value = LengthOfExtRefSensingSection;
                f.Title = liExtRefSensingSection.HeadText;
                f.LowLimit = 0.0D;
                f.HighLimit = 45.0D;
                f.Decimals = 1;
                f.Message = String.Format("({0}~{1})mm", f.LowLimit, f.HighLimit);
                if (f.ShowDialog() == DialogResult.OK)
                {
                    LengthOfExtRefSensingSection = f.ValueF;
                    liExtRefSensingSection.TailText = f.ValueText;
                }
            }
        }
        /// <summary>
        /// Edited the same way as the reference length, but limited to 0–10 mm.
        /// </summary>
        private void liTmSensingSection_Click(object sender, EventArgs e)
        {
            using (NumericBox f = new NumericBox())
            {
                f.Value = LengthOfTmSensingSection;
                f.Title = liTmSensingSection.HeadText;
                f.Decimals = 1;
                f.LowLimit = 0.0D;
                f.HighLimit = 10.0D;
                f.Message = String.Format("({0}~{1})mm", f.LowLimit, f.HighLimit);
                if (f.ShowDialog() == DialogResult.OK)
                {
                    LengthOfTmSensingSection = f.ValueF;
                    liTmSensingSection.TailText = f.ValueText;
                }
            }
        }
        /// <summary>
        /// Fills the background with the active colour when the item is active, draws the optional
        /// borders, then draws the head via OnDrawListHead and the tail through the item's own
        /// DrawListTail.
        /// </summary>
        private static void OnDrawListItem(ucListItem listItem, Graphics g)
        {
            g.Clear(listItem.Active ? ThemesManager.Theme.ListItemActivedBackClr : listItem.BackColor);
            if (listItem.Border)
            {
                Pen pen = new Pen(listItem.BorderColor, listItem.BorderWidth);
                // The line is offset by half the pen width, rounded up, so a wide pen stays inside
                // the item; for example, width 3 puts it at y 2 and at Height - 2.
                if (listItem.TopBorder) g.DrawLine(pen, 0, (listItem.BorderWidth + 1) / 2, listItem.Width, (listItem.BorderWidth + 1) / 2);
                g.DrawLine(pen, 0, listItem.Height - (listItem.BorderWidth + 1) / 2, listItem.Width, listItem.Height - (listItem.BorderWidth + 1) / 2);
                pen.Dispose();
            }
            OnDrawListHead(listItem, g);
            listItem.DrawListTail(g);
        }
        /// <summary>
        /// Positions the head text from the left edge: after a head image, after a reserved
        /// 54-pixel gap when the image is missing, or at x 8 when no image is shown.
        /// </summary>
        private static void OnDrawListHead(ucListItem listItem, Graphics g)
        {
            int x = 4;          // start x coordinator
            int y = 0;           // start y coordinator
            int width = 0;
            int height = 0;

            Rectangle rect;
            if (listItem.HeadImageVisible)
            {
                if (listItem.HeadImage != null)
                {
                    // The image is vertically centred, and the text starts 14 pixels past its
                    // right edge.
                    rect = new Rectangle(x, (listItem.Height - listItem.HeadImage.Height) / 2, listItem.HeadImage.Width, listItem.HeadImage.Height);
                    GraphicsHelper.DrawImageWithDefaultColorKey(g, listItem.HeadImage, rect, new Rectangle(0, 0, listItem.HeadImage.Width, listItem.HeadImage.Height));
                    x += listItem.HeadImage.Width + 14;
                }
                else x += 54;
                width = listItem.Width - x;
            }
            else
            {
                x = 8;
                // Without an image, the text gets nearly the full width when there is no tail
                // text; otherwise it gets half the width plus 85 pixels, leaving the rest for the
                // tail.
                width = String.IsNullOrEmpty(listItem.TailText) ? (listItem.Width - 20) : (listItem.Width / 2 + 85);
            }

            String text = listItem.HeadText;
            SizeF size = SizeF.Empty;
            int textHeight = 0;

            // notEmptyText is true when HeadText is null or empty; then the height of a single
            // space is used, so the second row can still be placed.
            bool notEmptyText = String.IsNullOrEmpty(text);
            if (notEmptyText) textHeight = (Int32)g.MeasureString(" ", listItem.Font).Height;
            else
            {
                size = g.MeasureString(text, listItem.Font);
                textHeight = (Int32)size.Height;
            }
            // With a second row, the first row is centred in the top half: Height 55 and
            // textHeight 20 give (27 - 20) / 2 = 3, and the second row then starts at 3 + 27 = 30.
            if (!String.IsNullOrEmpty(listItem.HeadSecondRowText)) y = (listItem.Height / 2 - textHeight) / 2;
            else
            {
                // Without a second row, the alignment selects the top (y 4), the centre, or, for
                // any other value, Height - 4.
                if (listItem.HeadTextAlign == DRADETO.Windows.Forms.VerticalAlignment.Top) y = 4;
                else if (listItem.HeadTextAlign == DRADETO.Windows.Forms.VerticalAlignment.Center) y = (listItem.Height - textHeight) / 2;
                else y = listItem.Height - 4;
            }
            if (!String.IsNullOrEmpty(text))
            {
                rect = new Rectangle(x, y, width, textHeight);
                bool isNewFont = false;
                Font font = listItem.Font;
                // Shrinking runs only when AutoAdjustmentFont is set; size was already measured
                // with the item font above.
                if (listItem.AutoAdjustmentFont)
                {
                    // Reduces the font one point at a time until the text fits within 95% of the
                    // width and within the row height, stopping once the size drops below 10
                    // points.
                    while ((size.Width > rect.Width * 0.95f) || (size.Height > textHeight))
                    {
                        if (font.Size < 10f)
                        {
                            break;
                        }
                        Font prevFont = font;
                        font = new Font(prevFont.Name, prevFont.Size - 1f, prevFont.Style);
                        // Each intermediate font this loop created is disposed as soon as it is
                        // replaced; the item's own font is never disposed here.
                        if (isNewFont)
                        {
                            prevFont.Dispose();
                            prevFont = null;
                        }
                        else
                        {
                            isNewFont = true;
                        }
                        size = g.MeasureString(text, font);
                    }
                }
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Near;
                SolidBrush brush = new SolidBrush(listItem.ForeColor);
                g.DrawString(text, font, brush, rect, format);
                brush.Dispose();

                // Disposes the last reduced font, which is the one the text was just drawn with.
                if (isNewFont)
                {
                    font.Dispose();
                    font = null;
                }
            }
            // The second row uses the same x, width and row height as the first row, placed half
            // the item height lower; it is shrunk whether or not AutoAdjustmentFont is set.
            if (!String.IsNullOrEmpty(listItem.HeadSecondRowText))
            {
                y = y + listItem.Height / 2;
                rect = new Rectangle(x, y, width, textHeight);
                SizeF size1 = g.MeasureString(listItem.HeadSecondRowText, listItem.Font);
                bool isNewFont = false;
                Font font = listItem.Font;
                {
                    while ((size1.Width > rect.Width * 0.95f) || (size1.Height > textHeight))
                    {
                        if (font.Size < 10f)
                        {
                            break;
                        }
                        Font prevFont = font;
                        font = new Font(prevFont.Name, prevFont.Size - 1f, prevFont.Style);
                        if (isNewFont)
                        {
                            prevFont.Dispose();
                            prevFont = null;
                        }
                        else
                        {
                            isNewFont = true;
                        }
                        size1 = g.MeasureString(listItem.HeadSecondRowText, font);
                    }
                }

                SolidBrush brush = new SolidBrush(listItem.ForeColor);
                // Drawn at a point, so the rectangle is used only for the fit test.
                g.DrawString(listItem.HeadSecondRowText, font, brush, x, y);

                if (isNewFont)
                {
                    font.Dispose();
                    font = null;
                }
            }
        }
        #endregion
        #region Windows Form Designer generated code
        /// <summary>
        /// Disposes the designer container, if any, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the two list items at the top below the title bar, the sensor picture at the
        /// lower left and the two explanatory labels beside it.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.pbSensorLocation = new DRADETO.Windows.Forms.ucPictureBox();
            this.lblTex = new DRADETO.Windows.Forms.ucLabel();
            this.lblTm = new DRADETO.Windows.Forms.ucLabel();
            this.liExtRefSensingSection = new DRADETO.Windows.Forms.ucListItem();
            this.liTmSensingSection = new DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // titleBar
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // toolBar
            this.toolBar.AutoScroll = true;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.All;
            // pbSensorLocation
            this.pbSensorLocation.Font = new System.Drawing.Font("SimSun", 9f, System.Drawing.FontStyle.Regular);
            this.pbSensorLocation.Image = null;
            this.pbSensorLocation.Location = new System.Drawing.Point(3, 223);
            this.pbSensorLocation.Name = "pbSensorLocation";
            this.pbSensorLocation.Size = new System.Drawing.Size(288, 230);
            this.pbSensorLocation.TabIndex = 15;
            this.pbSensorLocation.Text = "ucPictureBox1";
            // lblTex
            this.lblTex.Alignment = DRADETO.Windows.Forms.Alignment.Top;
            this.lblTex.Font = new System.Drawing.Font("SimSun", 9f, System.Drawing.FontStyle.Regular);
            this.lblTex.LocalizableTextKeyword = "DRADETO_Calibration_TempField_TexInfo";
            this.lblTex.Location = new System.Drawing.Point(297, 223);
            this.lblTex.Name = "lblTex";
            this.lblTex.Size = new System.Drawing.Size(236, 100);
            this.lblTex.TabIndex = 16;
            this.lblTex.Text = "Tref is the external reference PRT";
            this.lblTex.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            // lblTm
            this.lblTm.Alignment = DRADETO.Windows.Forms.Alignment.Top;
            this.lblTm.Font = new System.Drawing.Font("SimSun", 9f, System.Drawing.FontStyle.Regular);
            this.lblTm.LocalizableTextKeyword = "DRADETO_Calibration_TempField_TmInfo";
            this.lblTm.Location = new System.Drawing.Point(297, 353);
            this.lblTm.Name = "lblTm";
            this.lblTm.Size = new System.Drawing.Size(236, 100);
            this.lblTm.TabIndex = 16;
            this.lblTm.Text = "Tgrd is the PRT for axial temperature uniformity testing. Required sensor length is 5 mm.";
            this.lblTm.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            // liExtRefSensingSection
            this.liExtRefSensingSection.HeadText = "Lref";
            this.liExtRefSensingSection.LocalizableHeadTextKeyword = "";
            this.liExtRefSensingSection.Location = new System.Drawing.Point(5, 60);
            this.liExtRefSensingSection.Name = "liExtRefSensingSection";
            this.liExtRefSensingSection.Size = new System.Drawing.Size(530, 55);
            this.liExtRefSensingSection.TabIndex = 18;
            this.liExtRefSensingSection.Text = "ucListItem1";
            this.liExtRefSensingSection.Tapped += new System.EventHandler(this.liExtRefSensingSection_Click);
            // liTmSensingSection
            this.liTmSensingSection.HeadText = "Lgrd";
            this.liTmSensingSection.LocalizableHeadTextKeyword = "";
            this.liTmSensingSection.Location = new System.Drawing.Point(5, 115);
            this.liTmSensingSection.Name = "liTmSensingSection";
            this.liTmSensingSection.Size = new System.Drawing.Size(530, 55);
            this.liTmSensingSection.TabIndex = 18;
            this.liTmSensingSection.Text = "ucListItem1";
            this.liTmSensingSection.Tapped += new System.EventHandler(this.liTmSensingSection_Click);
            // TemperatureFieldCalSetupForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liTmSensingSection);
            this.Controls.Add(this.liExtRefSensingSection);
            this.Controls.Add(this.lblTm);
            this.Controls.Add(this.lblTex);
            this.Controls.Add(this.pbSensorLocation);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TemperatureFieldCalSetupForm";
            this.Text = "DRADETO_Setup_TemperatureFieldCalSetupForm";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
