/*
 * A borderless dialog that lets the user turn a switch channel on or off and pick its switch
 * category. The constructor chooses CHA or CHB channel objects from param.IsCHAGroup. It then
 * loads the starting state through SetSwitchParams and fills the category list from
 * SwitchParams.GetSwitchTypes. Tapping the type row opens a RadioListForm built from that list,
 * and toggling the enable row shows or hides the type row. After the toolbar's bottom button sets
 * DialogResult to OK, the caller reads IsEnable and ChSwitchType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.Apps.SwitchTest
{
    public class ChSwitchSetupForm : ucForm
    {
        private IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;

        /// <summary>
        /// Set in the constructor from the channel group. CHA gives CHA_Switch and any other group
        /// gives CHB_Switch; the as-cast leaves this null if that value is not a SwitchChannel.
        /// </summary>
        private SwitchChannel sChannel = null;
        private ElectricalChannel noneChannel = null;

        private ucListItem liSwitchType;

        /// <summary>
        /// 离合器类型字典
        /// </summary>
        List<SwitchCategory> types = new List<SwitchCategory>();

        private ucListOptionsItem liChannelOpen;

        /// <summary>
        /// Follows the ON/OFF row, where index 0 means true and index 1 means false; it also
        /// decides whether liSwitchType is visible.
        /// </summary>
        private bool isEnable;

        public bool IsEnable
        {
            get
            {
                return isEnable;
            }
        }

        private SwitchCategory chSwitchType;

        public SwitchCategory ChSwitchType { get => chSwitchType; private set => chSwitchType = value; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liSwitchType = new DRADETO.Windows.Forms.ucListItem();
            this.liChannelOpen = new DRADETO.Windows.Forms.ucListOptionsItem();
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
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liSwitchType
            // 
            this.liSwitchType.HeadText = "Switch Type";
            this.liSwitchType.LocalizableHeadTextKeyword = "DRADETO_Task_SwitchTypes";
            this.liSwitchType.Location = new System.Drawing.Point(5, 5 + 55 + 55);
            this.liSwitchType.Name = "liSwitchType";
            this.liSwitchType.Size = new System.Drawing.Size(530, 55);
            this.liSwitchType.TabIndex = 25;
            this.liSwitchType.Tapped += new System.EventHandler(this.liSwitchType_Click);

            // liChannelOpen
            this.liChannelOpen.Border = true;

            this.liChannelOpen.HeadText = "Channel enable";
            this.liChannelOpen.LocalizableHeadTextKeyword = "DRADETO_Applications_SwitchTest_ChannelEnable";
            this.liChannelOpen.LocalizeableOptionsTextKeywords = new string[] { "DRADETO_On", "DRADETO_Off" };
            this.liChannelOpen.Location = new System.Drawing.Point(5, 5 + 55);
            this.liChannelOpen.Name = "liChannelOpen";
            this.liChannelOpen.OptionsTexts = new string[] { "ON", "OFF" };
            this.liChannelOpen.Size = new System.Drawing.Size(530, 55);
            this.liChannelOpen.TabIndex = 26;
            this.liChannelOpen.Text = "ucListOptionsItem1";
            this.liChannelOpen.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(this.liChannelOpen_OnOptionsSelectedChanged);
            // 
            // ChSwitchSetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liChannelOpen);
            this.Controls.Add(this.liSwitchType);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ChSwitchSetupForm";
            this.Text = "ChSwitchSetupForm";
            this.ResumeLayout(false);

        }

        #endregion

        public string Title
        {
            get
            {
                return titleBar.Title;
            }
            set
            {
                titleBar.Title = value;
            }
        }

        public ChSwitchSetupForm(SwitchParams param, bool enable)
        {
            InitializeComponent();
            sChannel = ((param.IsCHAGroup == ChannelGroup.CHA) ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHB_Switch) as SwitchChannel;
            noneChannel = (param.IsCHAGroup == ChannelGroup.CHA) ? ElectricalChannel.CHA_None : ElectricalChannel.CHB_None;
            this.SuspendLayout();
            // With DialogResult None the button does not close the form by itself; OnOkClick sets
            // OK, which ends a modal ShowDialog.
            this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.toolBar.BottomButton.Tapped += OnOkClick;

            // properties
            SetSwitchParams(param, enable);

            // 离合器类型
            types.AddRange(SwitchParams.GetSwitchTypes());
            this.ResumeLayout(false);
        }

        void OnOkClick(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        #region - Parameter Settings -

        private void SetSwitchParams(SwitchParams sParams, bool enable)
        {
            isEnable = enable;
            liSwitchType.Visible = isEnable;
            // Index 0 is "ON" and index 1 is "OFF", in the order of OptionsTexts.
            liChannelOpen.SelectedIndex = this.isEnable ? 0 : 1;
            // ChSwitchType and the displayed text both start from sParams.SwitchType until the
            // user picks a type.
            ChSwitchType = sParams.SwitchType;
            liSwitchType.TailText = SwitchParams.GetSwitchTypeName(sParams.SwitchType);
        }
        #endregion
        /// <summary>
        /// 切换类型事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void liSwitchType_Click(object sender, EventArgs e)
        {
            // texts is built in the same order as types, so one index from the dialog maps to both
            // the category and its display name.
            List<string> texts = new List<string>();
            foreach (var type in types)
            {
                texts.Add(SwitchParams.GetSwitchTypeName(type));
            }

            // The current category is passed as the preselected index; IndexOf gives -1 if
            // ChSwitchType is not in the list.
            using (RadioListForm dlg = new RadioListForm((liSwitchType.HeadText), texts.ToArray(), types.IndexOf(ChSwitchType), false))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    ChSwitchType = this.types[dlg.SelectedIndex];
                    liSwitchType.TailText = texts[dlg.SelectedIndex];
                }
            }
        }

        private void liChannelOpen_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Index 0 ("ON") enables the channel and shows the type row; any other index disables
            // it and hides the row.
            this.isEnable = liChannelOpen.SelectedIndex == 0 ? true : false;
            liSwitchType.Visible = this.isEnable;
        }
    }
}
