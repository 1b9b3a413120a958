/*
 * Service screen for system board replacement, holding a title bar, a tool bar and a single Data
 * Restore list item. Tapping that item opens RestoreDataSelect as a modal dialog and disposes it
 * once it closes; nothing else on this form changes state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.IO;
using SelreFen.OS;

using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.Core;


namespace DRADETO.UI.Setup.Service.Update
{
    public class SystemBoardReplacementForm : DRADETO.Windows.Forms.ucForm
    { 
        private ucListItem liDataRestore;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private ucToolBar ucToolBar1;
        private System.ComponentModel.IContainer components = null;

        public SystemBoardReplacementForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The dialog's result is ignored; the using block disposes the window after ShowDialog
        /// returns.
        /// </summary>
        private void liDataRestore_Click(object sender, EventArgs e)
        {
            using (RestoreDataSelect window = new RestoreDataSelect())
            {
                window.ShowDialog();
            }
        }
 
        #region Windows Form Designer generated code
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

        private void InitializeComponent()
        {
            this.liDataRestore = new DRADETO.Windows.Forms.ucListItem();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.ucToolBar1 = new DRADETO.UI.Components.ucToolBar();
            this.SuspendLayout();
            // 
            // liDataRestore
            // 
            this.liDataRestore.HeadText = "Data Restore";
            this.liDataRestore.LocalizableHeadTextKeyword = "DRADETO_Service_DataRestore";
            this.liDataRestore.Location = new System.Drawing.Point(5, 60);
            this.liDataRestore.Name = "liDataRestore";
            this.liDataRestore.Size = new System.Drawing.Size(530, 55);
            this.liDataRestore.TabIndex = 6;
            this.liDataRestore.Tapped += new System.EventHandler(this.liDataRestore_Click);
            // 
            // titleBar
            // 
            this.titleBar.HomeButtonVisible = true;
            this.titleBar.Image = ((System.Drawing.Image)(null));
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Service_SystemBoard_Replace";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 10;
            this.titleBar.Title = "System Board Replacement";
            // 
            // ucToolBar1
            // 
            this.ucToolBar1.AutoScroll = true;
            this.ucToolBar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.ucToolBar1.Location = new System.Drawing.Point(540, 0);
            this.ucToolBar1.Name = "ucToolBar1";
            this.ucToolBar1.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // SystemBoardReplacementForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ucToolBar1);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liDataRestore);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SystemBoardReplacementForm";
            this.Text = "DRADETO_Setup_DiagnosisInfoForm";
            this.ResumeLayout(false);

        }

        #endregion

    }
}
