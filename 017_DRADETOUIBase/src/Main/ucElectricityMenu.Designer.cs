namespace DRADETO.UI.Base.Main
{
   partial class ucElectricityMenu
   {
      private System.ComponentModel.IContainer components = null;

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      private void InitializeComponent()
      {
         this.menuScaleItem = new DRADETO.Windows.Forms.ucMenuItem();
         this.menuMinMaxItem = new DRADETO.Windows.Forms.ucMenuItem();
         this.menuSeparateLine3 = new DRADETO.Windows.Forms.ucMenuSeparateLine();
         this.menuZero = new DRADETO.Windows.Forms.ucMenuItem();
         this.menuSeparateLine2 = new DRADETO.Windows.Forms.ucMenuSeparateLine();
         this.menuDisplay = new DRADETO.Windows.Forms.ucMenuItem();
         this.menuSeparateLine1 = new DRADETO.Windows.Forms.ucMenuSeparateLine();
         this.menuSeparateLine4 = new DRADETO.Windows.Forms.ucMenuSeparateLine();
         this.menuSeparateLine5 = new DRADETO.Windows.Forms.ucMenuSeparateLine();
         this.menuCombinationFunc = new DRADETO.Windows.Forms.ucMenuItem();
         this.menuSeparateLine6 = new DRADETO.Windows.Forms.ucMenuSeparateLine();
         this.menuSearch = new DRADETO.Windows.Forms.ucMenuItem();
         this.menuSeparateLine7 = new DRADETO.Windows.Forms.ucMenuSeparateLine();
         this.menuSeparateLine8 = new DRADETO.Windows.Forms.ucMenuSeparateLine();
         this.menuService = new DRADETO.Windows.Forms.ucMenuItem();
         this.menuProcess = new DRADETO.Windows.Forms.ucMenuItem();
         this.menuDeviceSetup = new DRADETO.Windows.Forms.ucMenuItem();
         this.menuSeparateLine9 = new DRADETO.Windows.Forms.ucMenuSeparateLine();
         this.menuHartCommunicator = new DRADETO.Windows.Forms.ucMenuItem();
         this.SuspendLayout();
         // 
         // menuScaleItem
         // 
         this.menuScaleItem.AutoAdjustmentFont = true;
         this.menuScaleItem.ClickedHandler = null;
         this.menuScaleItem.LocalizableTextKeyword = "DRADETO_ElectricSettings_Scale";
         this.menuScaleItem.Location = new System.Drawing.Point(10, 123);
         this.menuScaleItem.Name = "menuScaleItem";
         this.menuScaleItem.Size = new System.Drawing.Size(220, 59);
         this.menuScaleItem.TabIndex = 5;
         this.menuScaleItem.Text = "Scale";
         // 
         // menuMinMaxItem
         // 
         this.menuMinMaxItem.AutoAdjustmentFont = true;
         this.menuMinMaxItem.ClickedHandler = null;
         this.menuMinMaxItem.LocalizableTextKeyword = "DRADETO_ElectricSetting_MinMaxAvg";
         this.menuMinMaxItem.Location = new System.Drawing.Point(10, 184);
         this.menuMinMaxItem.Name = "menuMinMaxItem";
         this.menuMinMaxItem.Size = new System.Drawing.Size(220, 59);
         this.menuMinMaxItem.TabIndex = 7;
         this.menuMinMaxItem.Text = "Min/Max/Avg";
         // 
         // menuSeparateLine3
         // 
         this.menuSeparateLine3.Location = new System.Drawing.Point(12, 182);
         this.menuSeparateLine3.Name = "menuSeparateLine3";
         this.menuSeparateLine3.Size = new System.Drawing.Size(217, 2);
         this.menuSeparateLine3.TabIndex = 6;
         this.menuSeparateLine3.Text = "ucMenuSeparateLine1";
         // 
         // menuZero
         // 
         this.menuZero.AutoAdjustmentFont = true;
         this.menuZero.ClickedHandler = null;
         this.menuZero.LocalizableTextKeyword = "DRADETO_Zero";
         this.menuZero.Location = new System.Drawing.Point(10, 62);
         this.menuZero.Name = "menuZero";
         this.menuZero.Size = new System.Drawing.Size(220, 59);
         this.menuZero.TabIndex = 3;
         this.menuZero.Text = "Zero";
         // 
         // menuSeparateLine2
         // 
         this.menuSeparateLine2.Location = new System.Drawing.Point(12, 121);
         this.menuSeparateLine2.Name = "menuSeparateLine2";
         this.menuSeparateLine2.Size = new System.Drawing.Size(217, 2);
         this.menuSeparateLine2.TabIndex = 4;
         this.menuSeparateLine2.Text = "ucMenuSeparateLine2";
         // 
         // menuDisplay
         // 
         this.menuDisplay.AutoAdjustmentFont = true;
         this.menuDisplay.ClickedHandler = null;
         this.menuDisplay.LocalizableTextKeyword = "ToolsMenu_Hide";
         this.menuDisplay.Location = new System.Drawing.Point(10, 1);
         this.menuDisplay.Name = "menuDisplay";
         this.menuDisplay.Size = new System.Drawing.Size(220, 59);
         this.menuDisplay.TabIndex = 1;
         this.menuDisplay.Text = "Close";
         // 
         // menuSeparateLine1
         // 
         this.menuSeparateLine1.Location = new System.Drawing.Point(12, 60);
         this.menuSeparateLine1.Name = "menuSeparateLine1";
         this.menuSeparateLine1.Size = new System.Drawing.Size(217, 2);
         this.menuSeparateLine1.TabIndex = 2;
         this.menuSeparateLine1.Text = "ucMenuSeparateLine3";
         // 
         // menuSeparateLine4
         // 
         this.menuSeparateLine4.Location = new System.Drawing.Point(10, 243);
         this.menuSeparateLine4.Name = "menuSeparateLine4";
         this.menuSeparateLine4.Size = new System.Drawing.Size(217, 2);
         this.menuSeparateLine4.TabIndex = 8;
         this.menuSeparateLine4.Text = "ucMenuSeparateLine1";
         // 
         // menuSeparateLine5
         // 
         this.menuSeparateLine5.Location = new System.Drawing.Point(10, 304);
         this.menuSeparateLine5.Name = "menuSeparateLine5";
         this.menuSeparateLine5.Size = new System.Drawing.Size(217, 2);
         this.menuSeparateLine5.TabIndex = 8;
         this.menuSeparateLine5.Text = "ucMenuSeparateLine1";
         // 
         // menuCombinationFunc
         // 
         this.menuCombinationFunc.AutoAdjustmentFont = true;
         this.menuCombinationFunc.ClickedHandler = null;
         this.menuCombinationFunc.Location = new System.Drawing.Point(10, 245);
         this.menuCombinationFunc.Name = "menuCombinationFunc";
         this.menuCombinationFunc.Size = new System.Drawing.Size(220, 59);
         this.menuCombinationFunc.TabIndex = 7;
         this.menuCombinationFunc.Text = "Func(A,B)";
         // 
         // menuSeparateLine6
         // 
         this.menuSeparateLine6.Location = new System.Drawing.Point(12, 364);
         this.menuSeparateLine6.Name = "menuSeparateLine6";
         this.menuSeparateLine6.Size = new System.Drawing.Size(217, 2);
         this.menuSeparateLine6.TabIndex = 4;
         this.menuSeparateLine6.Text = "ucMenuSeparateLine2";
         // 
         // menuSearch
         // 
         this.menuSearch.AutoAdjustmentFont = true;
         this.menuSearch.ClickedHandler = null;
         this.menuSearch.LocalizableTextKeyword = "DRADETO_HART_Polling";
         this.menuSearch.Location = new System.Drawing.Point(10, 305);
         this.menuSearch.Name = "menuSearch";
         this.menuSearch.Size = new System.Drawing.Size(220, 59);
         this.menuSearch.TabIndex = 3;
         this.menuSearch.Text = "Search";
         // 
         // menuSeparateLine7
         // 
         this.menuSeparateLine7.Location = new System.Drawing.Point(12, 425);
         this.menuSeparateLine7.Name = "menuSeparateLine7";
         this.menuSeparateLine7.Size = new System.Drawing.Size(217, 2);
         this.menuSeparateLine7.TabIndex = 6;
         this.menuSeparateLine7.Text = "ucMenuSeparateLine1";
         // 
         // menuSeparateLine8
         // 
         this.menuSeparateLine8.Location = new System.Drawing.Point(10, 486);
         this.menuSeparateLine8.Name = "menuSeparateLine8";
         this.menuSeparateLine8.Size = new System.Drawing.Size(217, 2);
         this.menuSeparateLine8.TabIndex = 8;
         this.menuSeparateLine8.Text = "ucMenuSeparateLine1";
         // 
         // menuService
         // 
         this.menuService.AutoAdjustmentFont = true;
         this.menuService.ClickedHandler = null;
         this.menuService.LocalizableTextKeyword = "DRADETO_HART_Service";
         this.menuService.Location = new System.Drawing.Point(10, 427);
         this.menuService.Name = "menuService";
         this.menuService.Size = new System.Drawing.Size(220, 59);
         this.menuService.TabIndex = 7;
         this.menuService.Text = "Service";
         // 
         // menuProcess
         // 
         this.menuProcess.AutoAdjustmentFont = true;
         this.menuProcess.ClickedHandler = null;
         this.menuProcess.LocalizableTextKeyword = "DRADETO_HART_Process";
         this.menuProcess.Location = new System.Drawing.Point(10, 488);
         this.menuProcess.Name = "menuProcess";
         this.menuProcess.Size = new System.Drawing.Size(220, 59);
         this.menuProcess.TabIndex = 7;
         this.menuProcess.Text = "Process";
         // 
         // menuDeviceSetup
         // 
         this.menuDeviceSetup.AutoAdjustmentFont = true;
         this.menuDeviceSetup.ClickedHandler = null;
         this.menuDeviceSetup.LocalizableTextKeyword = "DRADETO_HART_Setup";
         this.menuDeviceSetup.Location = new System.Drawing.Point(10, 366);
         this.menuDeviceSetup.Name = "menuDeviceSetup";
         this.menuDeviceSetup.Size = new System.Drawing.Size(220, 59);
         this.menuDeviceSetup.TabIndex = 5;
         this.menuDeviceSetup.Text = "Settings";
         // 
         // menuSeparateLine9
         // 
         this.menuSeparateLine9.Location = new System.Drawing.Point(10, 549);
         this.menuSeparateLine9.Name = "menuSeparateLine9";
         this.menuSeparateLine9.Size = new System.Drawing.Size(217, 2);
         this.menuSeparateLine9.TabIndex = 8;
         this.menuSeparateLine9.Text = "ucMenuSeparateLine1";
         // 
         // menuHartCommunicator
         // 
         this.menuHartCommunicator.AutoAdjustmentFont = true;
         this.menuHartCommunicator.ClickedHandler = null;
         this.menuHartCommunicator.LocalizableTextKeyword = "DRADETO_SDC_HART_Setup";
         this.menuHartCommunicator.Location = new System.Drawing.Point(10, 551);
         this.menuHartCommunicator.Name = "menuHartCommunicator";
         this.menuHartCommunicator.Size = new System.Drawing.Size(220, 59);
         this.menuHartCommunicator.TabIndex = 9;
         this.menuHartCommunicator.Text = "Hart Communicator";
         // 
         // ucElectricityMenu
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.AutoScroll = false;
         this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
         this.ClientSize = new System.Drawing.Size(240, 610);
         this.Controls.Add(this.menuDeviceSetup);
         this.Controls.Add(this.menuProcess);
         this.Controls.Add(this.menuScaleItem);
         this.Controls.Add(this.menuCombinationFunc);
         this.Controls.Add(this.menuService);
         this.Controls.Add(this.menuSeparateLine9);
         this.Controls.Add(this.menuSeparateLine5);
         this.Controls.Add(this.menuSeparateLine8);
         this.Controls.Add(this.menuMinMaxItem);
         this.Controls.Add(this.menuSeparateLine7);
         this.Controls.Add(this.menuSeparateLine4);
         this.Controls.Add(this.menuSearch);
         this.Controls.Add(this.menuSeparateLine3);
         this.Controls.Add(this.menuSeparateLine6);
         this.Controls.Add(this.menuZero);
         this.Controls.Add(this.menuSeparateLine2);
         this.Controls.Add(this.menuDisplay);
         this.Controls.Add(this.menuSeparateLine1);
         this.Controls.Add(this.menuHartCommunicator);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
         this.Name = "ucElectricityMenu";
         this.Text = "DRADETO_Menu_Electricity";
         this.Deactivate += new System.EventHandler(this.ucScaleMinMaxMenu_Deactivate);
         this.Activated += new System.EventHandler(this.ucScaleMinMaxMenu_Activated);
         this.ResumeLayout(false);
      }

      #endregion
   }
}
