/*
 * Lets the user pick the channels for a temperature field calibration: an external reference
 * channel and a moved RTD channel. The standard-sensor option decides the state. Option 0 binds
 * ExternalReferenceChannel.Entity and ElectricalChannel.CHA_RTD and enables the row dialogs, while
 * any other option clears both channels and makes the row taps do nothing. The list is created
 * disabled, so its option changes only from code. The OK button closes the form only under option
 * 0, after loading the move channel; callers then read ExtChannel and MoveChannel.
 */
using System;
using System.Text;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Resources;
using DRADETO.Core.Module;
using DRADETO.Module.Electric;
using DRADETO.Module.Controller;
using DRADETO.UI.Base.Sensors;
using DRADETO.UI.Base.Main.ChannelChange;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Windows;
using DRADETO.Communication;
using DRADETO.Core;
using DRADETO.UI;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public class TemperatureFieldCalChannelSelectForm : ucForm
    {
        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListOptionsItem liStandard;
        private ucListItem liSensorMove;
        /// <summary>
        /// Both channel fields become null when a non-zero standard option is chosen, so the public
        /// getters can return null.
        /// </summary>
        IChannel extChannel = null;
        IChannel moveChannel = null;
        private ucListItem liRef;

        public string Title { get { return titleBar.Title; } set { titleBar.Title = value; } }
        public IChannel ExtChannel { get { return extChannel; } }

        /// <summary>
        /// 有待测温度
        /// </summary>
        public IChannel MoveChannel { get { return moveChannel; } }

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
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liStandard = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liSensorMove = new DRADETO.Windows.Forms.ucListItem();
            this.liRef = new DRADETO.Windows.Forms.ucListItem();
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
           
            // 
            // liStandard
            // 
            this.liStandard.Border = true;
            this.liStandard.Enabled = false;
            this.liStandard.HeadText = "Standard sensors";
            this.liStandard.LocalizableHeadTextKeyword = "DRADETO_Calibration_TempField_Standard";
            this.liStandard.LocalizeableOptionsTextKeywords = new string[] {
                "DRADETO_Calibration_TempField_Local",
                "DRADETO_Other"};
            this.liStandard.Location = new System.Drawing.Point(5, 60);
            this.liStandard.Name = "liStandard";
            this.liStandard.OptionsTexts = new string[] {
                "Ext. Ref",
                "Other"};
            this.liStandard.Size = new System.Drawing.Size(530, 55);
            this.liStandard.TabIndex = 17;
            this.liStandard.Text = "ucListOptionsItem1";
            this.liStandard.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liStandard_OnOptionsSelectedChanged);
            // 
            // liSensorMove
            // 
            this.liSensorMove.HeadText = "Tgrd Sensor";
            this.liSensorMove.LocalizableHeadTextKeyword = "DRADETO_Calibration_TempField_MoveChannel";
            this.liSensorMove.Location = new System.Drawing.Point(5, 170);
            this.liSensorMove.Name = "liSensorMove";
            this.liSensorMove.Size = new System.Drawing.Size(530, 55);
            this.liSensorMove.TabIndex = 14;
            this.liSensorMove.Text = "ucListItem1";
            this.liSensorMove.Tapped += new System.EventHandler(this.liSensorMove_Click);
            // 
            // liRef
            // 
            this.liRef.HeadText = "Ext.REF";
            this.liRef.LocalizableHeadTextKeyword = "DRADETO_Calibration_TempField_ExTemp";
            this.liRef.Location = new System.Drawing.Point(5, 115);
            this.liRef.Name = "liRef";
            this.liRef.Size = new System.Drawing.Size(530, 55);
            this.liRef.TabIndex = 15;
            this.liRef.Text = "ucListItem1";
            this.liRef.Tapped += new System.EventHandler(this.liRef_Click);
            // 
            // TemperatureFieldCalChannelSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liSensorMove);
            this.Controls.Add(this.liRef);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liStandard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TemperatureFieldCalChannelSelectForm";
            this.Text = "TemperatureFieldCalChannelSelectForm";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public TemperatureFieldCalChannelSelectForm()
        {
            InitializeComponent();
            // Starts with the same pair that option 0 selects, so both rows show channel names
            // before any option change.
            extChannel = ExternalReferenceChannel.Entity;
            moveChannel = ElectricalChannel.CHA_RTD;
            liRef.TailText = extChannel.Name;
            liSensorMove.TailText = moveChannel.Name;
            
            // DialogResult None stops the bottom button from closing the form on its own;
            // OnOk_Click decides whether to set OK.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(OnOk_Click);

           
        }


        private void OnOk_Click(object sender, EventArgs e)
        {
            // Only option 0 closes the dialog. With any other option the tap does nothing and the
            // form stays open.
            if (liStandard.SelectedIndex == 0)
            {
                // Calls Load on the move channel before returning OK, so the caller gets the
                // channel after its Load call.
                moveChannel.Load();
                this.DialogResult = DialogResult.OK;
            }
        }

        private void liStandard_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
           
            if (liStandard.SelectedIndex == 0)
            {
                extChannel = DRADETO.Module.Controller.ExternalReferenceChannel.Entity;
                moveChannel = DRADETO.Module.Electric.ElectricalChannel.CHA_RTD;
                liRef.TailText = extChannel.Name;
                liSensorMove.TailText = moveChannel.Name;
                                
            }
            else
            {
                 // Clearing both channels makes ExtChannel and MoveChannel return null and blanks
                 // the row texts.
                 extChannel = null;
                moveChannel = null;
                liRef.TailText = string.Empty;
                liSensorMove.TailText = string.Empty;
            }
           
        }

        private void liRef_Click(object sender, EventArgs e)
        {
            if (liStandard.SelectedIndex == 0)
            {

              
                ExternalRefTemperatureParams ext=ExternalReferenceChannel.Entity.TemperatureParams;
                // The sensor dialog is reached only when the external reference has temperature
                // parameters and a sensor.
                if (ext != null&&ext.Sensor!=null)
                {
                     string sn = DRADETO.Module.Controller.ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;
                string modifySn = string.Empty;
                    // First looks the sensor up by its Id parsed as a Guid (the Guid constructor
                    // throws if Id is not in Guid format). If that returns null, it searches by
                    // name, serial and temperature type. If both lookups return null, no dialog
                    // opens.
                    TemperatureSensorInfo info = TableUUTSensor.GetSensor(new Guid(ext.Sensor.Id));
                    if(info==null)
                         info = TableUUTSensor.GetSensor(ext.Sensor.Name, sn, SelreFen.SensorLib.Enums.SensorType.Temperature,false);
                    if (info != null)
                    {
                        using (SensorsSmartInfoForm frm = new SensorsSmartInfoForm(info, false, true, ExternalReferenceChannel.Entity.ReferenceCategory == ReferenceSensorCategory.ExtReference))
                        {
                            frm.Title = StringsManager.GetString("DRADETO_Sensor_CheckExternal");
                            frm.ShowDialog();
                            modifySn = frm.CurrentSensorInfo.SN;

                        }

                    }




                }

            }
            else
            {
                
            }
        }

        private void liSensorMove_Click(object sender, EventArgs e)
        {
            if (liStandard.SelectedIndex == 0)
            {
            
                // Under option 0 moveChannel is CHA_RTD, cast here to reach its RTD parameters for
                // the setup dialog.
                RTDChannel chRTD = moveChannel as RTDChannel;
                using (RTDSetupForm frm = new RTDSetupForm(chRTD.RTDParams, true))
                {
                    frm.Title = StringsManager.GetString("DRADETO_Sensor_RTD");
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        // Only an OK result reloads CHA_RTD through Electricity.Entity with the
                        // edited configuration and refreshes the row's name.
                        Electricity.Entity.LoadChannels(ElectricalChannel.CHA_RTD, frm.RTDConfiguration);
                        liSensorMove.TailText = ElectricalChannel.CHA_RTD.Name;
                    }
                }
            }
            else
            {
                
            }
        }


    }
}
