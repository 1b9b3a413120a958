using System.Windows.Forms;
using DRADETO.UI.Base;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using System.Drawing;
using System.Diagnostics;
using DRADETO.Documenting;
using DRADETO.Documenting.Types;
using DRADETO.UI.Documenting.Common;

namespace DRADETO.UI.Documenting.Test
{
    public partial class ucHartMenu : ucMenu
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.menuDeviceSetup = new DRADETO.Windows.Forms.ucMenuItem();
            this.menuProcess = new DRADETO.Windows.Forms.ucMenuItem();
            this.menuService = new DRADETO.Windows.Forms.ucMenuItem();
            this.menuSearch = new DRADETO.Windows.Forms.ucMenuItem();
            this.menuSeparateLine1 = new DRADETO.Windows.Forms.ucMenuSeparateLine();
            this.menuSeparateLine2 = new DRADETO.Windows.Forms.ucMenuSeparateLine();
            this.menuSeparateLine3 = new DRADETO.Windows.Forms.ucMenuSeparateLine();
            this.SuspendLayout();
            // 
            // menuDeviceSetup
            // 
            this.menuDeviceSetup.AutoAdjustmentFont = true;
            this.menuDeviceSetup.ClickedHandler = null;
            this.menuDeviceSetup.LocalizableTextKeyword = "DRADETO_HART_Setup";
            this.menuDeviceSetup.Location = new System.Drawing.Point(10, 60);
            this.menuDeviceSetup.Name = "menuDeviceSetup";
            this.menuDeviceSetup.Size = new System.Drawing.Size(220, 59);
            this.menuDeviceSetup.TabIndex = 9;
            this.menuDeviceSetup.Text = "Settings";
            // 
            // menuProcess
            // 
            this.menuProcess.AutoAdjustmentFont = true;
            this.menuProcess.ClickedHandler = null;
            this.menuProcess.LocalizableTextKeyword = "DRADETO_HART_Process";
            this.menuProcess.Location = new System.Drawing.Point(10, 180);
            this.menuProcess.Name = "menuProcess";
            this.menuProcess.Size = new System.Drawing.Size(220, 59);
            this.menuProcess.TabIndex = 10;
            this.menuProcess.Text = "Process";
            // 
            // menuService
            // 
            this.menuService.AutoAdjustmentFont = true;
            this.menuService.ClickedHandler = null;
            this.menuService.LocalizableTextKeyword = "DRADETO_HART_Service";
            this.menuService.Location = new System.Drawing.Point(10, 120);
            this.menuService.Name = "menuService";
            this.menuService.Size = new System.Drawing.Size(220, 59);
            this.menuService.TabIndex = 11;
            this.menuService.Text = "Service";
            // 
            // menuSearch
            // 
            this.menuSearch.AutoAdjustmentFont = true;
            this.menuSearch.ClickedHandler = null;
            this.menuSearch.LocalizableTextKeyword = "DRADETO_HART_Polling";
            this.menuSearch.Location = new System.Drawing.Point(10, 0);
            this.menuSearch.Name = "menuSearch";
            this.menuSearch.Size = new System.Drawing.Size(220, 59);
            this.menuSearch.TabIndex = 8;
            this.menuSearch.Text = "Search";
            // 
            // menuSeparateLine1
            // 
            this.menuSeparateLine1.Location = new System.Drawing.Point(10, 59);
            this.menuSeparateLine1.Name = "menuSeparateLine1";
            this.menuSeparateLine1.Size = new System.Drawing.Size(217, 1);
            this.menuSeparateLine1.TabIndex = 12;
            this.menuSeparateLine1.Text = "ucMenuSeparateLine1";
            // 
            // menuSeparateLine2
            // 
            this.menuSeparateLine2.Location = new System.Drawing.Point(10, 119);
            this.menuSeparateLine2.Name = "menuSeparateLine2";
            this.menuSeparateLine2.Size = new System.Drawing.Size(217, 1);
            this.menuSeparateLine2.TabIndex = 13;
            this.menuSeparateLine2.Text = "ucMenuSeparateLine1";
            // 
            // menuSeparateLine3
            // 
            this.menuSeparateLine3.Location = new System.Drawing.Point(10, 179);
            this.menuSeparateLine3.Name = "menuSeparateLine3";
            this.menuSeparateLine3.Size = new System.Drawing.Size(217, 1);
            this.menuSeparateLine3.TabIndex = 14;
            this.menuSeparateLine3.Text = "ucMenuSeparateLine1";
            // 
            // ucHartMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = false;
            this.ClientSize = new System.Drawing.Size(240, 240);
            this.Controls.Add(this.menuDeviceSetup);
            this.Controls.Add(this.menuProcess);
            this.Controls.Add(this.menuService);
            this.Controls.Add(this.menuSearch);
            this.Controls.Add(this.menuSeparateLine1);
            this.Controls.Add(this.menuSeparateLine2);
            this.Controls.Add(this.menuSeparateLine3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ucHartMenu";
            this.Text = "ucHartMenu";
            this.ResumeLayout(false);

        }

        #endregion

        public ucMenuItem menuDeviceSetup;
        public ucMenuItem menuProcess;
        public ucMenuItem menuService;
        public ucMenuItem menuSearch;
        private ucMenuSeparateLine menuSeparateLine1;
        private ucMenuSeparateLine menuSeparateLine2;
        private ucMenuSeparateLine menuSeparateLine3;

    }
}
