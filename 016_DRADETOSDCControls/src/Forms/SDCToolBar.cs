/*
 * Defines the right-docked side toolbar used by SDC forms and a base form that hosts it. Of the
 * toolbar's four tool buttons, Device Status and Communication Status each open their own modal
 * form, Standard Source raises a static event so subscribers can switch view, and Help is created
 * without a tap handler. SDCBaseUpdateForm combines a title bar with this toolbar and offers
 * SDCUpdateHelper so that data-change notifications run the virtual Update on the form's UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.SDCControls.Forms
{
    /// <summary>
    /// Parameterless callback type used by the static SwitchToControlEvent.
    /// </summary>
    public delegate void SwitchToControlEventHandler();

    public class SDCToolBar : ucToolBar
    {
        /// <summary>
        /// Created in InitializeComponent; unlike the other three buttons, it gets no Tapped
        /// handler.
        /// </summary>
        private ucToolButton buttonHelp;
        private ucToolButton buttonDeviceStatus;
        private ucToolButton buttonCommStatus;
        private ucToolButton buttonStandardSource;

        /// <summary>
        /// 顯示StandardSource Form
        /// </summary>
        public static event SwitchToControlEventHandler SwitchToControlEvent = null;

        private System.ComponentModel.IContainer components = null;
        public SDCToolBar()
        {
            // Builds four 90x80 buttons in one column at x 4: communication status at y 80, device
            // status at 160, standard source at 240 and help at 320, and docks the toolbar to the
            // right.
            InitializeComponent();
        }

        #region Buttons
        /// <summary>
        /// HELP
        /// </summary>
        public ucButton ButtonHelp
        {
            // Returned as the ucButton base type, so callers can change Enabled or Visible, as
            // SDCBaseUpdateForm does with Help.
            get { return buttonHelp; }
        }
        /// <summary>
        /// Communication Status
        /// </summary>
        public ucButton ButtonCommStatus
        {
            get { return buttonCommStatus; }
        }
        /// <summary>
        /// Device Status
        /// </summary>
        public ucButton ButtonDeviceStatus
        {
            get { return buttonDeviceStatus; }
        }
        /// <summary>
        /// Standard Source Reference
        /// </summary>
        public ucButton ButtonStandardSource
        {
            get { return buttonStandardSource; }
        }
        #endregion Buttons

        #region Button Event Handler
        /// <summary>
        /// Device Status for Base Form  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void buttonDeviceStatus_Tapped(object sender, EventArgs e)
        {
            // Shown modally and disposed by the using block once closed.
            using (SDCDeviceStatusForm sdcDeviceStatusForm = new SDCDeviceStatusForm())
            {
               sdcDeviceStatusForm.ShowDialog();
            }

        }


        /// <summary>
        /// Communication Status for Base Form  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void buttonCommStatus_Tapped(object sender, EventArgs e)
        {
            using (SDCCommStatusForm sdcCommStatusForm = new SDCCommStatusForm())
            {
                sdcCommStatusForm.ShowDialog();
            }


        }
        /// <summary>
        /// Standard Source Reference  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void buttonStandardSource_Tapped(object sender, EventArgs e)
        {
            // Skips the call when nothing is subscribed; because the event is static, a subscriber
            // receives taps from every toolbar instance.
            if (SDCToolBar.SwitchToControlEvent != null)
            {
                SDCToolBar.SwitchToControlEvent();
            }
        }
        #endregion Button Event Handler

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region 元件設計工具產生的程式碼
        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonHelp = new ucToolButton();
            this.buttonCommStatus = new ucToolButton();
            this.buttonDeviceStatus = new ucToolButton();
            this.buttonStandardSource = new ucToolButton();
            this.SuspendLayout();
            // 
            // buttonHelp
            // 
            this.buttonHelp.Font = new System.Drawing.Font("SimSun", 9F);
            this.buttonHelp.Location = new System.Drawing.Point(4, 320);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(90, 80);
            this.buttonHelp.TabIndex = 0;
            this.buttonHelp.TransParent = false;
            this.buttonHelp.Image = ImagesManager.SDC.Help;
            // 
            // buttonCommStatus
            // 
            this.buttonCommStatus.Font = new System.Drawing.Font("SimSun", 9F);
            this.buttonCommStatus.Location = new System.Drawing.Point(4, 80);
            this.buttonCommStatus.Name = "buttonCommStatus";
            this.buttonCommStatus.Size = new System.Drawing.Size(90, 80);
            this.buttonCommStatus.TabIndex = 0;
            this.buttonCommStatus.TransParent = false;
            this.buttonCommStatus.Enabled = true;
            this.buttonCommStatus.Visible = true;
            this.buttonCommStatus.Image = ImagesManager.SDC.CommStatus;
            this.buttonCommStatus.Tapped += new System.EventHandler(this.buttonCommStatus_Tapped);
            // 
            // buttonDeviceStatus
            // 
            this.buttonDeviceStatus.Font = new System.Drawing.Font("SimSun", 9F);
            this.buttonDeviceStatus.Location = new System.Drawing.Point(4,160);
            this.buttonDeviceStatus.Name = "buttonCommStatus";
            this.buttonDeviceStatus.Size = new System.Drawing.Size(90, 80);
            this.buttonDeviceStatus.TabIndex = 0;
            this.buttonDeviceStatus.TransParent = false;
            this.buttonDeviceStatus.Enabled = true;
            this.buttonDeviceStatus.Visible = true;
            this.buttonDeviceStatus.Image = ImagesManager.SDC.DeviceStatus;
            this.buttonDeviceStatus.Tapped += new System.EventHandler(this.buttonDeviceStatus_Tapped);
         
            // 
            //buttonStandardSource
            // 
            this.buttonStandardSource.Font = new System.Drawing.Font("SimSun", 9F);
            this.buttonStandardSource.Location = new System.Drawing.Point(4, 240);
            this.buttonStandardSource.Name = "buttonStandardSource";
            this.buttonStandardSource.Size = new System.Drawing.Size(90, 80);
            this.buttonStandardSource.TabIndex = 0;
            this.buttonStandardSource.TransParent = false;
            this.buttonStandardSource.Enabled = true;
            this.buttonStandardSource.Visible = true;
            this.buttonStandardSource.Image = ImagesManager.SDC.TemperatureRef;
            this.buttonStandardSource.Tapped += new System.EventHandler(this.buttonStandardSource_Tapped);
            // 
            // SDCToolBar
            // 
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonDeviceStatus);
            this.Controls.Add(this.buttonCommStatus);
            this.Controls.Add(this.buttonStandardSource);
            this.Dock = System.Windows.Forms.DockStyle.Right;
            this.ResumeLayout(false);

        }
        #endregion
    }

    public class SDCBaseUpdateForm : SDCBaseForm
    {
        public delegate void MethodInvoker();
        public event StaleVariableMethodInvoker RegisterUpdateVariable = null;
        public event MethodInvoker UnregisterUpdateVariable = null;

        protected SDCToolBar sdcToolBar;
        protected ucTitleBar ddItemTitleBar;

        /// <summary>
        /// Created empty in InitializeComponent, so it is non-null once the constructor finishes.
        /// </summary>
        protected List<nint> updateVariableList = null;
        
        protected SDCBaseUpdateForm()
        {
            // Places a 540x55 title bar at the top left and the 100-pixel-wide toolbar docked
            // right at x 540 on a 640x480 borderless form, with the toolbar's Help button disabled
            // and hidden.
            InitializeComponent();
        }

        #region Self-defined Fuction/Method
        /// <summary>
        /// Runs Update on the form's UI thread. From another thread it queues the call with
        /// BeginInvoke and returns without waiting; on the UI thread it runs the call through
        /// Invoke before returning. The helper returns false in both cases, whatever Update
        /// returns.
        /// </summary>
        protected bool SDCUpdateHelper(SDCModule.UpdateType updateType, int symbolID)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker d = delegate
                {
                    Update(updateType, symbolID);
                };
                this.BeginInvoke(d, null);
            }
            else
            {
                MethodInvoker d = delegate
                {
                    Update(updateType, symbolID);
                };
                this.Invoke(d, null);
            }
            return false;
        }

        /// <summary>
        /// Hook for subclasses; the base version does nothing and returns false.
        /// </summary>
        protected virtual bool Update(SDCModule.UpdateType updateType, int symbolID)
        {
            return false;
        }
        #endregion Self-defined Fuction/Method

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            { 

            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region 元件設計工具產生的程式碼
        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.sdcToolBar = new SDCControls.Forms.SDCToolBar();
            this.ddItemTitleBar = new ucTitleBar();
            this.updateVariableList = new System.Collections.Generic.List<nint>();
            this.SuspendLayout();
            // 
            // sdcToolBar
            // 
            this.sdcToolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.sdcToolBar.Location = new System.Drawing.Point(540, 0);
            this.sdcToolBar.Name = "sdcToolBar";
            this.sdcToolBar.Size = new System.Drawing.Size(100, 480);
            this.sdcToolBar.TitleButtons = TitleButtons.None;
            this.sdcToolBar.ButtonHelp.Enabled = false;
            this.sdcToolBar.ButtonHelp.Visible = false;
            // 
            // ddItemTitleBar
            //                                   
            this.ddItemTitleBar.Image = null;
            this.ddItemTitleBar.LocalizableTitleKeyword = "";
            this.ddItemTitleBar.Location = new System.Drawing.Point(0, 0);
            this.ddItemTitleBar.Name = "ddItemTitleBar";
            this.ddItemTitleBar.Size = new System.Drawing.Size(540, 55);
            this.ddItemTitleBar.TabIndex = 1;
            this.ddItemTitleBar.Title = "";
            // 
            // SDCBaseUpdateForm
            //                                                                                      
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ddItemTitleBar);
            this.Controls.Add(this.sdcToolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SDCBaseUpdateForm";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
