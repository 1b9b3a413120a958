using DRADETO.UI.Components ;
using DRADETO.Windows.Forms ;

namespace DRADETO.UI.HART
{
  partial class TemperatureZeroService
  {
    private ucToolBar toolBar;
    private ucPanel ucPVPanel;
    private ucPanel ucPressurePanel;
    private ucNumericLabel lbValue1;
    private ucLabel lbRange1;
    private ucNumericLabel lbValue2;
    private ucLabel lbUnit1;
    private ucLabel lbUnit2;
    private ucLabel lbRange2;
    private ucButton btnZero;
    private ucTitleBar titleBar;

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.toolBar = new ucToolBar();
      this.ucPVPanel = new ucPanel();
      this.lbUnit1 = new ucLabel();
      this.lbRange1 = new ucLabel();
      this.lbValue1 = new ucNumericLabel();
      this.ucPressurePanel = new ucPanel();
      this.lbUnit2 = new ucLabel();
      this.lbRange2 = new ucLabel();
      this.lbValue2 = new ucNumericLabel();
      this.btnZero = new ucButton();
      this.titleBar = new ucTitleBar();
      this.ucPVPanel.SuspendLayout();
      this.ucPressurePanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolBar
      // 
      this.toolBar.AutoScroll = true;
      this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
      this.toolBar.LocalizableTitleKeyword = "DRADETO_HART_Pressure_Zero";
      this.toolBar.Location = new System.Drawing.Point(540, 0);
      this.toolBar.Name = "toolBar";
      this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
      // 
      // ucPVPanel
      // 
      this.ucPVPanel.AutoScroll = true;
      this.ucPVPanel.Border = true;
      this.ucPVPanel.Controls.Add(this.lbUnit1);
      this.ucPVPanel.Controls.Add(this.lbRange1);
      this.ucPVPanel.Controls.Add(this.lbValue1);
      this.ucPVPanel.Location = new System.Drawing.Point(4, 65);
      this.ucPVPanel.Name = "ucPVPanel";
      this.ucPVPanel.Size = new System.Drawing.Size(393, 206);
      this.ucPVPanel.TransParent = true;
      // 
      // lbUnit1
      // 
      this.lbUnit1.Alignment = DRADETO.Windows.Forms.Alignment.MiddleCenter;
      this.lbUnit1.Font = new System.Drawing.Font("Arial", 18F);
      this.lbUnit1.Location = new System.Drawing.Point(174, 70);
      this.lbUnit1.Name = "lbUnit1";
      this.lbUnit1.Size = new System.Drawing.Size(205, 40);
      this.lbUnit1.TabIndex = 2;
      this.lbUnit1.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextLeft;
      // 
      // lbRange1
      // 
      this.lbRange1.Alignment = DRADETO.Windows.Forms.Alignment.TopLeft;
      this.lbRange1.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F);
      this.lbRange1.Location = new System.Drawing.Point(14, 12);
      this.lbRange1.Name = "lbRange1";
      this.lbRange1.Size = new System.Drawing.Size(365, 35);
      this.lbRange1.TabIndex = 1;
      this.lbRange1.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageLeftTextRight;
      // 
      // lbValue1
      // 
      this.lbValue1.Font = new System.Drawing.Font("Arial Narrow", 46F);
      this.lbValue1.Location = new System.Drawing.Point(80, 125);
      this.lbValue1.Name = "lbValue1";
      this.lbValue1.Size = new System.Drawing.Size(240, 55);
      this.lbValue1.TabIndex = 0;
      this.lbValue1.Text = "00.0000";
      this.lbValue1.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextLeft;
      // 
      // ucPressurePanel
      // 
      this.ucPressurePanel.AutoScroll = true;
      this.ucPressurePanel.Border = true;
      this.ucPressurePanel.Controls.Add(this.lbUnit2);
      this.ucPressurePanel.Controls.Add(this.lbRange2);
      this.ucPressurePanel.Controls.Add(this.lbValue2);
      this.ucPressurePanel.Location = new System.Drawing.Point(4, 277);
      this.ucPressurePanel.Name = "ucPressurePanel";
      this.ucPressurePanel.Size = new System.Drawing.Size(400, 200);
      this.ucPressurePanel.TransParent = true;
      // 
      // lbUnit2
      // 
      this.lbUnit2.Alignment = DRADETO.Windows.Forms.Alignment.MiddleCenter;
      this.lbUnit2.Font = new System.Drawing.Font("Arial", 18F);
      this.lbUnit2.Location = new System.Drawing.Point(174, 70);
      this.lbUnit2.Name = "lbUnit2";
      this.lbUnit2.Size = new System.Drawing.Size(205, 40);
      this.lbUnit2.TabIndex = 2;
      this.lbUnit2.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextLeft;
      // 
      // lbRange2
      // 
      this.lbRange2.Alignment = DRADETO.Windows.Forms.Alignment.TopLeft;
      this.lbRange2.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F);
      this.lbRange2.Location = new System.Drawing.Point(14, 12);
      this.lbRange2.Name = "lbRange2";
      this.lbRange2.Size = new System.Drawing.Size(365, 35);
      this.lbRange2.TabIndex = 1;
      this.lbRange2.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageLeftTextRight;
      // 
      // lbValue2
      // 
      this.lbValue2.Font = new System.Drawing.Font("Arial Narrow", 46F);
      this.lbValue2.Location = new System.Drawing.Point(80, 125);
      this.lbValue2.Name = "lbValue2";
      this.lbValue2.Size = new System.Drawing.Size(240, 55);
      this.lbValue2.TabIndex = 0;
      this.lbValue2.Text = "00.0000";
      this.lbValue2.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextLeft;
      // 
      // btnZero
      // 
      this.btnZero.Border = true;
      this.btnZero.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F);
      this.btnZero.LocalizableTextKeyword = "DRADETO_Hart_Zero";
      this.btnZero.Location = new System.Drawing.Point(410, 350);
      this.btnZero.Name = "btnZero";
      this.btnZero.Size = new System.Drawing.Size(124, 65);
      this.btnZero.TabIndex = 8;
      this.btnZero.Text = "Zero";
      this.btnZero.TransParent = false;
      this.btnZero.Tapped += new System.EventHandler(this.btnZero_Click);
      // 
      // titleBar
      // 
      this.titleBar.Image = null;
      this.titleBar.LocalizableTitleKeyword = "";
      this.titleBar.Location = new System.Drawing.Point(0, 0);
      this.titleBar.Name = "titleBar";
      this.titleBar.TabIndex = 11;
      this.titleBar.Title = "Temperature Zero Trim";
      // 
      // TemperatureZeroService
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(640, 480);
      this.Controls.Add(this.titleBar);
      this.Controls.Add(this.btnZero);
      this.Controls.Add(this.ucPressurePanel);
      this.Controls.Add(this.ucPVPanel);
      this.Controls.Add(this.toolBar);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "TemperatureZeroService";
      this.Text = "TemperatureZeroTrim";
      this.ucPVPanel.ResumeLayout(false);
      this.ucPressurePanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion
  }
}
