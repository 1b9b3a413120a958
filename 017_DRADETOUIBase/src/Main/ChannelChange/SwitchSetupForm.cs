/*
 * Edits a switch configuration in a form. The constructor builds a separate SwitchParams from the
 * caller's values and shows the current switch type name. Tapping the switch-type row opens a
 * RadioListForm that lists every type from SwitchParams.GetSwitchTypes. On OK, the chosen type is
 * written into that separate object. The caller reads the result through SWParam after the form
 * closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Base.Main.ChannelChange
{
    public class SwitchSetupForm : ucForm
    {
        #region Properties
        public String Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        public SwitchParams SWParam
        {
            get { return swParam; }
        }
        #endregion

        #region fields
        private SwitchParams swParam = null;
        private List<SwitchCategory> types = new List<SwitchCategory>();
        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListOptionsItem liSensorSelect;
        private ucListItem liSwitchType;
        #endregion

        #region constructors
        public SwitchSetupForm(SwitchParams pa)
        {
            InitializeComponent();
            // A new instance is built from IsCHAGroup, Wire and SwitchType, so picks made in this
            // form change swParam rather than pa.
            swParam = new SwitchParams(pa.IsCHAGroup, pa.Wire, pa.SwitchType);
            SuspendLayout();
            this.liSwitchType.TailText = pa.SwitchTypeName;
            // The order of types defines the indexes shared with the dialog's name list in
            // liSwitchType_Click.
            types.AddRange(SwitchParams.GetSwitchTypes());
            ResumeLayout(false);
        }
        #endregion

        private void liSensorSelect_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
        }

        private void liSwitchType_Click(object sender, EventArgs e)
        {
            var items = new List<String>();
            foreach (var val in types)
            {
                // The items are built in the same order as types, so a selected index means the
                // same entry in both lists.
                items.Add(SwitchParams.GetSwitchTypeName(val));
            }
            // The dialog opens on the position of the current SwitchType within types.
            using (var rlf = new RadioListForm(liSwitchType.HeadText, items.ToArray(), types.IndexOf(SWParam.SwitchType), false))
            {
                if (rlf.ShowDialog() == DialogResult.OK)
                {
                    // On OK, rlf.SelectedIndex picks the new type and its display name from the
                    // two parallel lists.
                    SWParam.SwitchType = types[rlf.SelectedIndex];
                    liSwitchType.TailText = items[rlf.SelectedIndex];
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Creates the title bar, the right-docked toolbar and the two list rows, and routes
        /// liSwitchType's Tapped event to liSwitchType_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liSensorSelect = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liSwitchType = new DRADETO.Windows.Forms.ucListItem();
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
            // liSensorSelect
            // 
            this.liSensorSelect.Border = true;
            this.liSensorSelect.HeadText = "Sensor Select";
            this.liSensorSelect.LocalizableHeadTextKeyword = "DRADETO_Controller_SensorSelect";
            this.liSensorSelect.LocalizeableOptionsTextKeywords = new string[] {
        "DRADETO_Sensor_Inside",
        "DRADETO_Sensor_External"};
            this.liSensorSelect.Location = new System.Drawing.Point(5, 60);
            this.liSensorSelect.Name = "liSensorSelect";
            this.liSensorSelect.OptionsTexts = new string[] {
        "Inside",
        "External"};
            this.liSensorSelect.Size = new System.Drawing.Size(530, 55);
            this.liSensorSelect.TabIndex = 2;
            this.liSensorSelect.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liSensorSelect_OnOptionsSelectedChanged);
            // 
            // liSwitchType
            // 
            this.liSwitchType.HeadText = "Switch Type";
            this.liSwitchType.LocalizableHeadTextKeyword = "DRADETO_Task_SwitchTypes";
            this.liSwitchType.Location = new System.Drawing.Point(5, 115);
            this.liSwitchType.Name = "liSwitchType";
            this.liSwitchType.Size = new System.Drawing.Size(530, 55);
            this.liSwitchType.TabIndex = 4;
            this.liSwitchType.Tapped += new System.EventHandler(this.liSwitchType_Click);
            // 
            // SwitchSetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liSwitchType);
            this.Controls.Add(this.liSensorSelect);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SwitchSetupForm";
            this.Text = "SwitchSetupForm";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
