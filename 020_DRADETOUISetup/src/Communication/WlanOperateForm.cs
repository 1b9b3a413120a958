/*
 * Modal WLAN dialog with two large option buttons, connect and delete. The caller must read
 * DialogResult together with ConnectEnable, because tapping connect ends the dialog with Cancel
 * rather than OK.
 */
using System;
using System.Windows.Forms;
using DRADETO.Communication;
using DRADETO.UI;
using DRADETO.Windows;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Wlan.WIFI.Lrd;
using DRADETO.Resources.Themes;
using DRADETO.Module.Controller;

namespace DRADETO.UI.Setup.Communication
{
    public class WlanOperateForm : ucForm
    {
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.UI.Components.ucTitleBar titleBar;     
        private DRADETO.Windows.Forms.ucRadioButton btnConnect;
        private DRADETO.Windows.Forms.ucRadioButton btnDelete;
        private WIFIAdapter adapter = WIFIAdapter.Entity;

        /// <summary>
        /// Set only by the connect handler. Callers must test this flag, since DialogResult is
        /// Cancel on that path and Cancel alone cannot tell connect apart from another way of
        /// closing.
        /// </summary>
        public bool ConnectEnable = false;       
        private System.ComponentModel.IContainer components = null;

        public WlanOperateForm()
        {
            InitializeComponent();       
            // Hides the toolbar's bottom button; the two option handlers set DialogResult instead.
            toolBar.BottomButton.Visible = false;
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            ConnectEnable = true;
            this.DialogResult = DialogResult.Cancel;           
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // OK signals delete; ConnectEnable is not touched here.
            this.DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
             
        }

        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.btnConnect = new DRADETO.Windows.Forms.ucRadioButton();
            this.btnDelete = new DRADETO.Windows.Forms.ucRadioButton();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.Empty;
           
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_WLAN_SelectOperation";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 9;
            this.titleBar.Title = "";

            // 
            // btnConnect
            // 
            this.btnConnect.Image = null;
            this.btnConnect.LocalizableTextKeyword = "DRADETO_WLAN_ConnectToPoint";
            this.btnConnect.Location = new System.Drawing.Point(5, 56);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(530, 65);
            this.btnConnect.TabIndex = 11;
            this.btnConnect.Tapped += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Image = null;
            this.btnDelete.LocalizableTextKeyword = "DRADETO_WLAN_DeletePoint";
            this.btnDelete.Location = new System.Drawing.Point(5, 126);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(530, 65);
            this.btnDelete.TabIndex = 12;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Click);
            // 
            // WlanOperateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.btnDelete);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WlanOperateForm";
            this.Text = "DRADETO_Setup_WlanInfoForm";
            this.ResumeLayout(false);

        }
    }
}
