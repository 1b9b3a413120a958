/*
 * Builds two panels on a parent user control and keeps them in place: one holds an image label and
 * a value label that show the current step number and target value, and the other holds the
 * previous and next step buttons. Panels are created, added to the parent and shown only while
 * Parent is non-null. Assigning a different parent drops the panel references so that fresh panels
 * are built on it. Position setters move live panels at once, or store the position for later
 * creation. The public setters find child controls by Name, so they need a non-null Parent to have
 * been set first.
 */
using System.Drawing;
using DRADETO.UI.Components;
using DRADETO.Resources;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Base.Application.StepTest
{
    /// <summary>
    /// 单步功能组件
    /// </summary>
    public class StepFunctionComponent
    {
        private ucUserControl parent = null;

        /// <summary>
        /// 组件依附于的父控件
        /// </summary>
        public ucUserControl Parent
        {
            get
            {
                return parent;
            }
            set
            {
                // Reassigning the same parent does nothing, so the existing panels are kept rather
                // than rebuilt.
                if (parent != value)
                {
                    parent = value;
                    // Clearing both references forces the next step to create new panels, and new
                    // buttons, for the new parent instead of reusing the old ones.
                    pnlStepIndications = null;
                    pnlStepOperations = null;
                    ShowStepFunctionControls(pnlStepIndicationsLocation, pnlStepOperationsLocation);
                }
            }
        }

        private ucPanel pnlStepIndications = null;

        /// <summary>
        /// Default positions put the indication panel at x 110 and the operations panel at x 300,
        /// both at y 146, in parent coordinates.
        /// </summary>
        private Point pnlStepIndicationsLocation = new Point(110, 146);
        /// <summary>
        /// 软件要进行的步骤指示栏位置
        /// </summary>
        public Point PnlStepIndicationsLocation
        {
            get
            {
                return pnlStepIndicationsLocation;
            }
            set
            {
                pnlStepIndicationsLocation = value;
                // Before the panels exist, the value is only stored and is applied when they are
                // created.
                if (null != pnlStepIndications)
                    pnlStepIndications.Location = pnlStepIndicationsLocation;
            }
        }

        private ucPanel pnlStepOperations = null;

        private Point pnlStepOperationsLocation = new Point(300, 146);
        /// <summary>
        /// 手动操作(上/下步)面板位置
        /// </summary>
        public Point PnlStepOperationsLocation
        {
            get
            {
                return pnlStepOperationsLocation;
            }
            set
            {
                pnlStepOperationsLocation = value;
                if (null != pnlStepOperations)
                    pnlStepOperations.Location = pnlStepOperationsLocation;
            }
        }

        private ucButton btnLeftStep = null;

        private ucButton btnRightStep = null;
        /// <summary>
        /// 没有参数构造函数
        /// </summary>
        public StepFunctionComponent()
        {
            // Parent is still null here, so the call returns at once and nothing appears until
            // Parent is assigned.
            ShowStepFunctionControls(pnlStepIndicationsLocation, pnlStepOperationsLocation);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="parentCtrl">父控件</param>
        public StepFunctionComponent(ucUserControl parentCtrl)
        {
            Parent = parentCtrl;
        }

        /// <summary>
        /// 显示自动步骤组件
        /// </summary>
        /// <param name="stepIndiLocation">步骤指示栏位置坐标</param>
        /// <param name="stepOperationsLocation">步骤手动操作面板(上步/下步)坐标</param>
        private void ShowStepFunctionControls(Point stepIndiLocation, Point stepOperationsLocation)
        {
            // Without a parent there is nowhere to add the panels, so no panels or buttons are
            // created.
            if (null == Parent) return;

            if (null == pnlStepIndications)
                pnlStepIndications = CreateStepIndicationsPanel(PnlStepIndicationsLocation);
            // Adding only when the panel is not already a child of this parent keeps repeated
            // calls from adding it twice.
            if (pnlStepIndications.Parent != Parent)
                Parent.Controls.Add(pnlStepIndications);
            if (null == pnlStepOperations)
                pnlStepOperations = CreateStepOperatonsPanel(PnlStepOperationsLocation);
            if (pnlStepOperations.Parent != Parent)
                Parent.Controls.Add(pnlStepOperations);
            // Stored positions are reapplied on every call, so a position set while no panel
            // existed still takes effect.
            pnlStepIndications.Location = pnlStepIndicationsLocation;
            pnlStepIndications.Visible = true;
            pnlStepOperations.Location = pnlStepOperationsLocation;
            pnlStepOperations.Visible = true;
        }

        /// <summary>
        /// 创建步骤指示栏
        /// </summary>
        /// <param name="location">步骤指示栏位置</param>
        /// <returns>创建好的步骤指示栏</returns>
        private ucPanel CreateStepIndicationsPanel(Point location)
        {
            ucPanel pnlStepIndicators = new ucPanel();

            ucLabel lblStepImage = new ucLabel();
            ucLabel lblCurStepPoint = new ucLabel();

            // Layout is suspended while the children are set up; ResumeLayout(false) then resumes
            // it without forcing an immediate layout pass.
            pnlStepIndicators.SuspendLayout();

            lblStepImage.Location = new Point(2, 0);
            lblStepImage.Name = "lblStepImage";
            lblStepImage.Size = new Size(55, 55);
            lblStepImage.TabIndex = 11;
            // The overlay style lets the step number written into this label's Text sit over the
            // image.
            lblStepImage.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            lblStepImage.Image = ImagesManager.CycleTimes;

            lblCurStepPoint.Location = new Point(60, 0);
            lblCurStepPoint.Name = "lblCurStepPoint";
            lblCurStepPoint.Size = new Size(75, 55);
            lblCurStepPoint.TabIndex = 12;
            lblCurStepPoint.Alignment = Alignment.MiddleCenter;

            pnlStepIndicators.Controls.Add(lblStepImage);
            pnlStepIndicators.Controls.Add(lblCurStepPoint);
            pnlStepIndicators.Location = location;
            // SetNextTargetValue finds this panel's labels by Name, so these names must stay in
            // step with the strings used there.
            pnlStepIndicators.Name = "pnlStepIndications";
            pnlStepIndicators.Size = new Size(130, 56);
            pnlStepIndicators.TransParent = false;

            pnlStepIndicators.ResumeLayout(false);

            return pnlStepIndicators;
        }

        /// <summary>
        /// 获取向左（上一步）按钮
        /// </summary>
        public ucButton BtnLeftStep
        {
            get
            {
                // This returns the button from the most recently created operations panel, or null
                // if no panel has been built yet.
                return btnLeftStep;
            }
        }

        /// <summary>
        /// 获取向右按钮（下一步）按钮
        /// </summary>
        public ucButton BtnRightStep
        {
            get
            {
                return btnRightStep;
            }
        }

        /// <summary>
        /// 创建手动操作(上/下步)面板
        /// </summary>
        /// <param name="location">面板位置</param>
        /// <returns>创建的面板</returns>
        private ucPanel CreateStepOperatonsPanel(Point location)
        {
            ucPanel result = new ucPanel();

            // The buttons are stored in fields as well as added to the panel, so that BtnLeftStep
            // and BtnRightStep can expose them.
            btnLeftStep = new ucButton();
            btnRightStep = new ucButton();

            // The left button spans x 5 to 60 and the right button spans x 170 to 225, so both fit
            // inside the panel's 230 pixel width with a gap between them.
            btnRightStep.Location = new Point(170, 0);
            btnRightStep.Name = "btnRightStep";
            btnRightStep.Size = new Size(55, 55);
            btnRightStep.TabIndex = 0;
            btnRightStep.TransParent = true;
            btnRightStep.Image = ImagesManager.AutoStep_NextStep;

            btnLeftStep.Location = new Point(5, 0);
            btnLeftStep.Name = "btnLeftStep";
            btnLeftStep.Size = new Size(55, 55);
            btnLeftStep.TabIndex = 0;
            btnLeftStep.TransParent = true;
            btnLeftStep.Image = ImagesManager.AutoStep_PrevStep;

            result.Controls.Add(btnRightStep);
            result.Controls.Add(btnLeftStep);
            result.Location = location;
            result.Name = "pnlStepOperations";
            result.Size = new Size(230, 56);
            result.TransParent = false;

            result.ResumeLayout(false);

            return result;
        }

        /// <summary>
        /// 设置下一目标值
        /// </summary>
        /// <param name="repeatIndex">步骤点编号</param>
        /// <param name="value">目标值</param>
        public void SetNextTargetValue(int repeatIndex, string value)
        {
            // The step number goes to the image label and the target value goes to the value
            // label; each loop stops at the first name match and changes nothing if no child has
            // that name.
            foreach (System.Windows.Forms.Control ctrl in pnlStepIndications.Controls)
            {
                if (ctrl.Name == "lblStepImage")
                {
                    ctrl.Text = repeatIndex.ToString();
                    break;
                }
            }
            foreach (System.Windows.Forms.Control ctrl in pnlStepIndications.Controls)
            {
                if (ctrl.Name == "lblCurStepPoint")
                {
                    ctrl.Text = value;
                    break;
                }
            }
        }

        /// <summary>
        /// 设置“下一步”按钮的可视性
        /// </summary>
        /// <param name="visible">可视性：True/False</param>
        public void SetBtnNextVisible(bool visible)
        {
            // The button is matched by the Name given when it was created, and only its visibility
            // changes; a caller can also reach it directly through BtnRightStep.
            foreach (System.Windows.Forms.Control ctrl in pnlStepOperations.Controls)
            {
                if (ctrl.Name == "btnRightStep")
                {
                    ctrl.Visible = visible;
                    break;
                }
            }
        }

        /// <summary>
        /// 设置“上一步”按钮的可视性
        /// </summary>
        /// <param name="visible">可视性：True/False</param>
        public void SetBtnPrevVisible(bool visible)
        {
            foreach (System.Windows.Forms.Control ctrl in pnlStepOperations.Controls)
            {
                // The search mirrors SetBtnNextVisible, but it targets the left (previous step)
                // button by its Name.
                if (ctrl.Name == "btnLeftStep")
                {
                    ctrl.Visible = visible;
                    break;
                }
            }
        }
    }
}
