/*
 * Runs a write-and-read-back test of the external smart storage and shows a live resistance
 * reading while the form is open. Load clears the electricity entity's IsRefNotInTesting flag and
 * subscribes to the PRT channel's PV event. Closing sets the flag back and unsubscribes, so the
 * two handlers must stay paired. The start button writes a fixed float to the resistor-info offset
 * and reads four bytes back from the same place. It reports success only when those bytes convert
 * back to the same value.
 */
using System;
using System.Text;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using System.Windows;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Core.Module;
using DRADETO.Module.Electric;
using SelreFen.Conversion;
using SelreFen.OS;
using DRADETO.Communication.Comm;
using DRADETO.Communication;
using SelreFen.SensorLib.Sensors;

namespace DRADETO.UI.Setup.Service.Update.Diagnosis
{
    /// <summary>
    /// Class SmartStorageTestForm.
    /// </summary>
    public class SmartStorageTestForm : ucForm
    {
        #region fields.
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucButton btnStartTest;
        private ucNumericLabel lblTV;
        private ucLabel lblTVUnit;
        #endregion fields.

        /// <summary>
        /// Fixed pattern written during the test; changing it changes what is stored at the
        /// resistor-info offset in external storage.
        /// </summary>
        float testValue = 3.14f;

        #region properties.
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            // Title is also the caption of the test result message boxes, and it stays empty
            // unless a caller sets it.
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }
        #endregion properties.


        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartStorageTestForm"/> class.
        /// </summary>
        public SmartStorageTestForm()
        {
            InitializeComponent();
            this.SuspendLayout();
            // These settings replace the font and text values given in InitializeComponent, so
            // they must run after it.
            this.btnStartTest.Text = StringsManager.GetString("DRADETO_Diagnosis_ExtStorage_Start");
            this.btnStartTest.Image = ImagesManager.Start;
            this.btnStartTest.Font = new System.Drawing.Font("Lucida Sans Unicode", 24F, System.Drawing.FontStyle.Regular);


            this.lblTV.Font = ThemesManager.Theme.PVMediumFont;
            // Dashes show until the first PRT reading arrives.
            this.lblTV.Text = "------";
            this.lblTVUnit.Font = ThemesManager.Theme.PVUnitMediumFont;
            this.ResumeLayout(false);
        }

        #region methods.
        private void btnStartTest_Click(object sender, EventArgs e)
        {
            // The button stays disabled through the synchronous write, read and compare, and is
            // re-enabled on both result paths.
            this.btnStartTest.Enabled = false;

            // Set Ext storage tets value.
            byte[] data = testValue.GetBytes(false);
            if (Electricity.Commands.SetExtStorageInfo(SMARTSTORAGE.ExtResistorInfoOffset, data))
            {
                // Check operation.
                byte[] bytes = null;
                // Reads 4 bytes, the size of a float, from the same offset just written.
                if (Electricity.Commands.GetExtStorageInfo(SMARTSTORAGE.ExtResistorInfoOffset, 4, ref bytes))
                {
                    // Exact equality is required. A failed write, a failed read or a differing
                    // value all fall through to the failure message.
                    if (bytes.ToSingle().Equals(testValue))
                    {
                        IMessageBox.Show("Test Successed!", this.Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        this.btnStartTest.Enabled = true;
                        return; 
                    }
                }
            }

            IMessageBox.Show("Test Failed!", this.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            this.btnStartTest.Enabled = true;
        }
        #endregion methods.

        private void SmartStorageTestForm_Load(object sender, EventArgs e)
        {
            Electricity.Entity.IsRefNotInTesting = false;
            RegisitEvent(true);
        }

        private void SmartStorageTestForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Electricity.Entity.IsRefNotInTesting =true;
            RegisitEvent(false);
        }

        private void RegisitEvent(bool value)
        {
            if (value)
            {
                // Delegate equality compares target and method, so removing a new delegate
                // instance detaches an earlier one. Removing first prevents a double subscription
                // on repeated loads.
                Electricity.Entity.PRT.OnPVValueChanged -= new DRADETO.Core.Module.OnPVValueChangedEventHandler(PRT_OnPVValueChanged);
                Electricity.Entity.PRT.OnPVValueChanged += new DRADETO.Core.Module.OnPVValueChangedEventHandler(PRT_OnPVValueChanged);
            }
            else
            {
                Electricity.Entity.PRT.OnPVValueChanged -= new DRADETO.Core.Module.OnPVValueChangedEventHandler(PRT_OnPVValueChanged);
            }
        }

        void PRT_OnPVValueChanged(IChannel ch, params double[] value)
        {
           
            UIHelper.UIThread(this, ()=>{
                // Shows the channel's own formatted PV text; the unit label stays fixed at ohms.
                this.lblTV.Text = ch.PVText;
                }, ()=>
                    {
                        RegisitEvent(false);
                    });
        }

        /// <summary>
        /// Releases the unmanaged resources used by the form and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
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
            this.titleBar = new global::DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new global::DRADETO.UI.Components.ucToolBar();
            this.btnStartTest = new global::DRADETO.Windows.Forms.ucButton();
            this.lblTV = new global::DRADETO.Windows.Forms.ucNumericLabel();
            this.lblTVUnit = new global::DRADETO.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // btnStartTest
            // 
            this.btnStartTest.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnStartTest.Location = new System.Drawing.Point(170, 130);
            this.btnStartTest.Name = "btnStartTest";
            this.btnStartTest.Size = new System.Drawing.Size(220, 100);
            this.btnStartTest.TabIndex = 2;
            this.btnStartTest.TextImageRelationStyle = global::DRADETO.Windows.Forms.TextImageRelationStyle.ImageAboveText;
            this.btnStartTest.TransParent = false;
            this.btnStartTest.Tapped += new System.EventHandler(this.btnStartTest_Click);
            // 
            // lblTV
            // 
            this.lblTV.Alignment = global::DRADETO.Windows.Forms.Alignment.Center;
            this.lblTV.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblTV.Location = new System.Drawing.Point(110, 300);
            this.lblTV.Name = "lblTV";
            this.lblTV.Size = new System.Drawing.Size(260, 60);
            this.lblTV.TabIndex = 4;
            this.lblTV.TextImageRelationStyle = global::DRADETO.Windows.Forms.TextImageRelationStyle.None;
            // 
            // lblTVUnit
            // 
            this.lblTVUnit.Alignment = global::DRADETO.Windows.Forms.Alignment.LeftTop;
            this.lblTVUnit.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblTVUnit.Location = new System.Drawing.Point(377, 300);
            this.lblTVUnit.Name = "lblTVUnit";
            this.lblTVUnit.Size = new System.Drawing.Size(48, 30);
            this.lblTVUnit.TabIndex = 5;
            this.lblTVUnit.Text = "Ω";
            this.lblTVUnit.TextImageRelationStyle = global::DRADETO.Windows.Forms.TextImageRelationStyle.None;
            // 
            // SmartStorageTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lblTVUnit);
            this.Controls.Add(this.lblTV);
            this.Controls.Add(this.btnStartTest);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SmartStorageTestForm";
            this.Text = "SmartStorageTestForm";
            this.Load += new System.EventHandler(this.SmartStorageTestForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SmartStorageTestForm_Closing);
            this.ResumeLayout(false);
        }
    }
}
