/*
 * Lays out the standard single-window controller operate view by restyling and repositioning the
 * shared controller control's labels, standby button and step panels. RelayOut first applies the
 * big PV fonts and the positions common to every size, then reads the control's current height and
 * places the PV row, standby button and step-operation panel for one of two fixed heights.
 */
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using System.Drawing;
using DRADETO.Module.Electric.Enums;

namespace DRADETO.UI.Base.Application.StepTest
{
	class ucStandardControllerOperateView : ucControllerOperateView
	{
		#region constants

        //新增自訂大小的狀態
        protected const int HEIGHT_NORMAL = 330;
        /// <summary>
        /// Matched exactly against ControllerControl.Height in RelayOut; a height equal to neither
        /// constant gets no height-specific placement.
        /// </summary>
        protected const int HEIGHT_MAX = 480;
        #endregion

        #region properties

        /// <summary>
        /// The standard view always reports one sub-window.
        /// </summary>
        public override int SubWndCount
        {
            get { return 1; }
        }

        #endregion

        #region construction

        public ucStandardControllerOperateView(ucControllerOperate uController)
            : base(uController, ucControllerOperateViewMode.Standard)
        {
        }

        #endregion

        #region ucControllerOperateView members

        /// <summary>
        /// The top-row positions are set unconditionally, while the lower rows depend on the height
        /// switch. Any height other than 330 or 480 leaves lblPV, lblUnit, lblTime, btnStandby and
        /// the operations panel wherever they already were.
        /// </summary>
        public override void RelayOut()
        {
            ControllerControl.Visible = true;

            this.ControllerControl.lblPV.Font = ThemesManager.Theme.PVBigFont;
            this.ControllerControl.lblUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            this.ControllerControl.lblUnit.Font = ThemesManager.Theme.PVUnitBigFont;
            this.ControllerControl.lblPV.Size = new Size(260,58);
            // Read once before the switch; the label resizing above does not change the control's
            // own height.
            int height = this.ControllerControl.Height;

            this.ControllerControl.lblOptions.Location = new Point(5, 5);
            this.ControllerControl.lblSetPoint.Location = new Point(55, 5);
            StepComponent.PnlStepIndicationsLocation = new Point(400, 5);

            //增加自訂大小的高度調整
            switch (height)
            {
                case HEIGHT_NORMAL:
                    //2015.12.20 因為Spinner滾輪後，會導致PV小數點後的位數改變進而跳動，故將位置稍為往左調整
                    this.ControllerControl.lblPV.Location = new Point(90, 125);
                    this.ControllerControl.lblUnit.Location = new Point(350, 120);
                    this.ControllerControl.lblTime.Location = new Point(350, 155);
                    this.ControllerControl.btnStandby.Location = new Point(445, 115);
                    StepComponent.PnlStepOperationsLocation = new Point(150, 240);
                    break;
                // Shifts the PV row down 65 px (lblPV at y 190 instead of 125) and the operations
                // panel down 100 px (340 instead of 240) to use the taller area.
                case HEIGHT_MAX:
                    this.ControllerControl.lblPV.Location = new Point(90, 190);
                    this.ControllerControl.lblUnit.Location = new Point(350, 185);
                    this.ControllerControl.lblTime.Location = new Point(350, 220);
                    this.ControllerControl.btnStandby.Location = new Point(445, 180);
                    StepComponent.PnlStepOperationsLocation = new Point(150, 340);
                    break;
            }
        }

        #endregion
    }
}
