/*
 * Displays four live controller readings in a list: two raw internal temperatures, supply voltage
 * and supply current. The readings refresh whenever the controller raises its PV value event. The
 * handler ignores the event's channel and values and reads the shared ControlRelatedData fields
 * instead, passing the update to UIHelper.UIThread for this form.
 */
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using static DRADETO.Module.Controller.LiveData;
using SelreFen.Conversion;
using SelreFen.OS;


namespace DRADETO.UI.Setup.Service.Update.ControllingInfo
{
    /// <summary>
    /// Class ControllingInfoForm.
    /// </summary>
    public class ControllingInfoForm : ucForm
    {
        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucPanel pnl;
        private ucListItem liInternalTempRaw;
        private ucListItem liSupplyCurrent;
        private ucListItem liSupplyVoltage;
        private ucListItem liInternalDiffTempRaw;

        /// <summary>
        /// Temperatures are shown with 4 decimals, voltage and current with 6.
        /// </summary>
        int _temDecimals = 4;
        int _elecDecimals = 6;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public ControllingInfoForm()
        {
            InitializeComponent();
            this.SuspendLayout();
            // Removing before adding keeps a single subscription even if the same handler was
            // attached already.
            Controller.Entity.OnPVValueChanged -= this.Entity_OnPVValueChanged;

            Controller.Entity.OnPVValueChanged += this.Entity_OnPVValueChanged;
            this.ResumeLayout(false);
        }

        private void Entity_OnPVValueChanged(IChannel ch, params double[] value)
        {
            // The second delegate detaches this handler from the controller event. It is the only
            // place in this form where the subscription is removed.
            UIHelper.UIThread(this, () =>
                {
                    liInternalTempRaw.TailText = TextConverter.Format(ControlRelatedData.InternalTempRaw, _temDecimals, false);
                    liInternalDiffTempRaw.TailText = TextConverter.Format(ControlRelatedData.InternalDiffTempRaw, _temDecimals, false);
                    liSupplyVoltage.TailText = TextConverter.Format(ControlRelatedData.SupplyVoltage, _elecDecimals, false);
                    liSupplyCurrent.TailText = TextConverter.Format(ControlRelatedData.SupplyCurrent, _elecDecimals, false);
                }, () =>
                {
                    Controller.Entity.OnPVValueChanged -= Entity_OnPVValueChanged;
                });
        }

        /// <summary>
        /// Releases the unmanaged resources used by the form and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer-owned components only on an explicit Dispose call and only when
            // the container exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBar = new global::DRADETO.UI.Components.ucToolBar();
            this.titleBar = new global::DRADETO.UI.Components.ucTitleBar();
            this.pnl = new global::DRADETO.Windows.Forms.ucPanel();
            this.liInternalTempRaw = new global::DRADETO.Windows.Forms.ucListItem();
            this.liInternalDiffTempRaw = new global::DRADETO.Windows.Forms.ucListItem();
            this.liSupplyVoltage = new global::DRADETO.Windows.Forms.ucListItem();
            this.liSupplyCurrent = new global::DRADETO.Windows.Forms.ucListItem();
            this.pnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "Controlling Info";
            // 
            // pnl
            // 
            this.pnl.AutoScroll = true;
            this.pnl.Controls.Add(this.liSupplyCurrent);
            this.pnl.Controls.Add(this.liSupplyVoltage);
            this.pnl.Controls.Add(this.liInternalDiffTempRaw);
            this.pnl.Controls.Add(this.liInternalTempRaw);
            this.pnl.Location = new System.Drawing.Point(0, 55);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(540, 425);
            // 
            // liInternalTempRaw
            // 
            this.liInternalTempRaw.HeadText = "InternalTempRaw";
            this.liInternalTempRaw.ItemStyle = global::DRADETO.Windows.Forms.ListItemStyle.OnlyHeadText;
            this.liInternalTempRaw.LocalizableHeadTextKeyword = "";
            this.liInternalTempRaw.Location = new System.Drawing.Point(0, 0);
            this.liInternalTempRaw.Name = "liInternalTempRaw";
            this.liInternalTempRaw.Size = new System.Drawing.Size(536, 40);
            this.liInternalTempRaw.TabIndex = 1;
            // 
            // liInternalDiffTempRaw
            // 
            this.liInternalDiffTempRaw.HeadText = "InternalDiffTempRaw";
            this.liInternalDiffTempRaw.ItemStyle = global::DRADETO.Windows.Forms.ListItemStyle.OnlyHeadText;
            this.liInternalDiffTempRaw.LocalizableHeadTextKeyword = "";
            this.liInternalDiffTempRaw.Location = new System.Drawing.Point(0, 40);
            this.liInternalDiffTempRaw.Name = "liInternalDiffTempRaw";
            this.liInternalDiffTempRaw.Size = new System.Drawing.Size(536, 40);
            this.liInternalDiffTempRaw.TabIndex = 2;
            // 
            // liSupplyVoltage
            // 
            this.liSupplyVoltage.HeadText = "SupplyVoltage(V)";
            this.liSupplyVoltage.ItemStyle = global::DRADETO.Windows.Forms.ListItemStyle.OnlyHeadText;
            this.liSupplyVoltage.LocalizableHeadTextKeyword = "";
            this.liSupplyVoltage.Location = new System.Drawing.Point(0, 80);
            this.liSupplyVoltage.Name = "liSupplyVoltage";
            this.liSupplyVoltage.Size = new System.Drawing.Size(536, 40);
            this.liSupplyVoltage.TabIndex = 3;
            // 
            // liSupplyCurrent
            // 
            this.liSupplyCurrent.HeadText = "SupplyCurrent(A)";
            this.liSupplyCurrent.ItemStyle = global::DRADETO.Windows.Forms.ListItemStyle.OnlyHeadText;
            this.liSupplyCurrent.LocalizableHeadTextKeyword = "";
            this.liSupplyCurrent.Location = new System.Drawing.Point(0, 120);
            this.liSupplyCurrent.Name = "liSupplyCurrent";
            this.liSupplyCurrent.Size = new System.Drawing.Size(536, 40);
            this.liSupplyCurrent.TabIndex = 4;
            // 
            // ControllingInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ControllingInfoForm";
            this.Text = "ControllingInfoForm";
            this.pnl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
