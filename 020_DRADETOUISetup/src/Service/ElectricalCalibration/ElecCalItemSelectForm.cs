/*
 * Lets the user pick one electrical calibration item from three tabs (external reference, CH1 and
 * CH2) and opens a modal calibration dialog for it. The constructor sets each list item's icon,
 * fills the external-reference item from the PRT channel, and shows the switch items only when the
 * role is not External. Each tap handler calls GoToCalibrate with a numeric calibration item id, a
 * range label and an icon. CJC items and the external item build their own dialogs. In most pairs
 * the CH2 id is the CH1 id plus one, e.g. 0/1 for mA and 25/26 for 30 V.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using SelreFen.Application.Core;

namespace DRADETO.UI.Setup.Service.ElectricalCalibration
{
    /// <summary>
    /// 校准项选择窗口
    /// </summary>
    public partial class ElecCalItemSelectForm : ucForm
    {
        /// <summary>
        /// 校准角色
        /// </summary>
        public CalibrationRole Role 
        {
            // Role is backed by the role field, which starts as External.
            get { return role; }
            // Only the constructor sets Role, so it stays fixed for the life of the form.
            private set { role = value; }
        }

        /// <summary>
        /// Created with the form and disposed in ElecTest_Closing.
        /// </summary>
        private Font HeadTextFont = new Font("Lucida Sans Unicode", 12, FontStyle.Bold);
        /// <summary>
        /// Default value, replaced by the constructor argument before any handler can run.
        /// </summary>
        private CalibrationRole role = CalibrationRole.External;

        /// <summary>
        /// 构造函数
        /// </summary>
        
        public ElecCalItemSelectForm(CalibrationRole role)
        {
            // The designer code must run first, because every list item assigned below is created
            // there.
            InitializeComponent();

            // InitializeComponent has already resumed layout, so this suspends it again to batch
            // the icon and visibility changes until the ResumeLayout call at the end.
            SuspendLayout();

            // Set before the switch below, which reads Role, and before any tap handler passes it
            // on to a dialog.
            this.Role = role;
            // CHA
            liAmA.HeadImage = ImagesManager.Ch_mAIn;
            // The mV item keeps the TC text from the designer, but its tap handler picks the item
            // id from the current electric category.
            liAmV.HeadImage = ImagesManager.Ch_mVIn;
            liAVoltage12.HeadImage = ImagesManager.Ch_VIn;
            // The 12 V and 30 V items share one icon; they differ only in text, id and range.
            liAVoltage30.HeadImage = ImagesManager.Ch_VIn;
            liACJC.HeadImage = ImagesManager.Ch_CJC;
            // The 400 Ω and 4000 Ω items share one icon as well.
            liAOhm400_4.HeadImage = ImagesManager.Ch_OhmIn;
            liAOhm4000_4.HeadImage = ImagesManager.Ch_OhmIn;
            // The designer creates the switch items hidden, so this icon only shows for
            // non-External roles.
            liASwitch.HeadImage = ImagesManager.Ch_Switch;
            // CHB
            liBmA.HeadImage = ImagesManager.Ch_mAIn;
            liBmV.HeadImage = ImagesManager.Ch_mVIn;
            liBVoltage12.HeadImage = ImagesManager.Ch_VIn;
            liBVoltage30.HeadImage = ImagesManager.Ch_VIn;
            liBCJC.HeadImage = ImagesManager.Ch_CJC;
            liBOhm400_4.HeadImage = ImagesManager.Ch_OhmIn;
            liBOhm4000_4.HeadImage = ImagesManager.Ch_OhmIn;
            liBSwitch.HeadImage = ImagesManager.Ch_Switch;
           
            // EXT.REF
            liExternalCal.HeadText = Electricity.Entity.PRT.ExtCalibrationStr;
            // The PRT text and image used here are passed again in liExternalCal_Click, so the
            // list entry and its dialog show the same label.
            liExternalCal.HeadImage = Electricity.Entity.PRT.ExtCalibrationImg;
            
            // Only External is tested, so any other CalibrationRole value falls into the default
            // branch.
            switch(Role)
            {
                //外测
                case CalibrationRole.External:

                    // For External, both switch items keep the Visible = false set by the
                    // designer.
                    break;
                default:
                    // Switch calibration for both channels can be reached only by roles other than
                    // External.
                    liASwitch.Visible = true;
                    liBSwitch.Visible = true;

                    break;
            }
            //tabControl页切换到CHA页
            tabControl.SelectedIndex = 0;
            // Passing false applies the batched changes without forcing a layout pass right away.
            ResumeLayout(false);

        }

        /// <summary>
        /// 跳转到校准页
        /// </summary>
        /// <param name="calItemId"></param>
        /// <param name="ranges"></param>
        /// <param name="image"></param>
        private void GoToCalibrate(UInt16 calItemId, string ranges, Image image)
        {
            // The dialog gets this form's Role, so every item opened from one selector uses the
            // same role.
            using (ElecCalProcessForm ecpForm = new ElecCalProcessForm(calItemId, this.Role, ranges, image))
            {
                // ShowDialog blocks until the calibration dialog closes, and the using block then
                // disposes it.
                ecpForm.ShowDialog();
            }
        }

        /// <summary>
        /// CHA mA校准
        /// </summary>
        private void liAmA_Click(object sender, EventArgs e)
        {
            // Id 0 is the CH1 mA item; CH2 uses 1 with the same range and icon.
            GoToCalibrate(0, "(-30 ~ 30)mA", ImagesManager.Ch_mAIn);
        }

        /// <summary>
        /// CHB mA校准
        /// </summary>
        private void liBmA_Click(object sender, EventArgs e)
        {
            GoToCalibrate(1, "(-30 ~ 30)mA", ImagesManager.Ch_mAIn);
        }

        /// <summary>
        /// CHA mV校准
        /// </summary>
        private void liAmV_Click(object sender, EventArgs e)
        {
            // The category is read at tap time, not when the form is built, so a change made while
            // the form is open is picked up.
            if (Electricity.Entity.Category == ElectricCategory.TC)
            {
                // TC category: CH1 uses id 2 and CH2 uses 3.
                GoToCalibrate(2, "(-75 ~ 75)mV", ImagesManager.Ch_mVIn);
            }
            else
            {
                // Any other category uses id 33 here and 34 for CH2, with the same range label.
                GoToCalibrate(33, "(-75 ~ 75)mV", ImagesManager.Ch_mVIn);
            }
            
        }

        /// <summary>
        /// CHB mV校准
        /// </summary>
        private void liBmV_Click(object sender, EventArgs e)
        {
            if (Electricity.Entity.Category == ElectricCategory.TC)
            {
                GoToCalibrate(3, "(-75 ~ 75)mV", ImagesManager.Ch_mVIn);
            }
            else
            {
                GoToCalibrate(34, "(-75 ~ 75)mV", ImagesManager.Ch_mVIn);
            }
            
        }

        /// <summary>
        /// CHA CJC校准
        /// </summary>
        private void liACJC_Click(object sender, EventArgs e)
        {
            // CJC items do not go through GoToCalibrate. They open a separate dialog keyed by a
            // CjcChType value instead of a numeric id.
            using (ElecCalCjcProcessForm ecpForm = new ElecCalCjcProcessForm(this.Role, CjcChType.CHA, "CJC", ImagesManager.Ch_CJC))
            {
                ecpForm.ShowDialog();
            }
        }

        /// <summary>
        /// CHB CJC校准
        /// </summary>
        private void liBCJC_Click(object sender, EventArgs e)
        {
            using (ElecCalCjcProcessForm ecpForm = new ElecCalCjcProcessForm(this.Role, CjcChType.CHB, "CJC", ImagesManager.Ch_CJC))
            {
                ecpForm.ShowDialog();
            }
        }

        /// <summary>
        /// CHA 400Ω,2W校准
        /// </summary>
        private void liAOhm400_2_Click(object sender, EventArgs e)
        {
            GoToCalibrate(6, "400Ω,2W", ImagesManager.Ch_OhmIn);
        }

        /// <summary>
        /// CHA 400Ω,3W校准
        /// </summary>
        private void liAOhm400_3_Click(object sender, EventArgs e)
        {
            GoToCalibrate(8, "400Ω,3W", ImagesManager.Ch_OhmIn);
        }

        /// <summary>
        /// CHA 400Ω,4W校准
        /// </summary>
        private void liAOhm400_4_Click(object sender, EventArgs e)
        {
            // 400 Ω 4-wire ids are 10 for CH1 and 11 for CH2.
            GoToCalibrate(10, "400Ω,4W", ImagesManager.Ch_OhmIn);
        }

        /// <summary>
        /// CHA 4000Ω,2W校准
        /// </summary>
        private void liAOhm4000_2_Click(object sender, EventArgs e)
        {
            GoToCalibrate(12, "4000Ω,2W", ImagesManager.Ch_OhmIn);
        }

        /// <summary>
        /// CHA 4000Ω,3W校准
        /// </summary>
        private void liAOhm4000_3_Click(object sender, EventArgs e)
        {
            GoToCalibrate(14, "4000Ω,3W", ImagesManager.Ch_OhmIn);
        }

        /// <summary>
        /// CHA 4000Ω,4W校准
        /// </summary>
        private void liAOhm4000_4_Click(object sender, EventArgs e)
        {

            // 4000 Ω 4-wire ids are 16 for CH1 and 17 for CH2.
            GoToCalibrate(16, "4000Ω,4W", ImagesManager.Ch_OhmIn);
        }

        /// <summary>
        /// CHB 400Ω,2W校准
        /// </summary>
        private void liBOhm400_2_Click(object sender, EventArgs e)
        {
            GoToCalibrate(7, "400Ω,2W", ImagesManager.Ch_OhmIn);
        }

        /// <summary>
        /// CHB 400Ω,3W校准
        /// </summary>
        private void liBOhm400_3_Click(object sender, EventArgs e)
        {
            GoToCalibrate(9, "400Ω,3W", ImagesManager.Ch_OhmIn);
        }

        /// <summary>
        /// CHB 400Ω,4W校准
        /// </summary>
        private void liBOhm400_4_Click(object sender, EventArgs e)
        {
            GoToCalibrate(11, "400Ω,4W", ImagesManager.Ch_OhmIn);
        }

        /// <summary>
        /// CHB 4000Ω,2W校准
        /// </summary>
        private void liBOhm4000_2_Click(object sender, EventArgs e)
        {
            GoToCalibrate(13, "4000Ω,2W", ImagesManager.Ch_OhmIn);
        }

        /// <summary>
        /// CHB 4000Ω,3W校准
        /// </summary>
        private void liBOhm4000_3_Click(object sender, EventArgs e)
        {
            GoToCalibrate(15, "4000Ω,3W", ImagesManager.Ch_OhmIn);
        }

        /// <summary>
        /// CHB 4000Ω,4W校准
        /// </summary>
        private void liBOhm4000_4_Click(object sender, EventArgs e)
        {
            GoToCalibrate(17, "4000Ω,4W", ImagesManager.Ch_OhmIn);
        }

        /// <summary>
        /// CHA Voltage(12V)校准
        /// </summary>
        private void liAVoltage12_Click(object sender, EventArgs e)
        {
            // Voltage ids: 23/24 for ±12 V and 25/26 for ±30 V, CH1 first.
            GoToCalibrate(23, "(-12 ~ 12)V", ImagesManager.Ch_VIn);
        }

        /// <summary>
        /// CHB Voltage(12V)校准
        /// </summary>
        private void liBVoltage12_Click(object sender, EventArgs e)
        {
            GoToCalibrate(24, "(-12 ~ 12)V", ImagesManager.Ch_VIn);
        }

        /// <summary>
        /// CHA Voltage(30V)校准
        /// </summary>
        private void liAVoltage30_Click(object sender, EventArgs e)
        {
            GoToCalibrate(25, "(-30 ~ 30)V", ImagesManager.Ch_VIn);
        }

        /// <summary>
        /// CHB Voltage(30V)校准
        /// </summary>
        private void liBVoltage30_Click(object sender, EventArgs e)
        {
            GoToCalibrate(26, "(-30 ~ 30)V", ImagesManager.Ch_VIn);
        }

        /// <summary>
        /// CHA数字量输入校准
        /// </summary>
        private void liASwitchCal_Click(object sender, EventArgs e)
        {
            // Switch items use ids 19 and 20 with a "(0 ~ 100)k" range label; they can only be
            // tapped when the constructor made them visible.
            GoToCalibrate(19, "(0 ~ 100)k", ImagesManager.Ch_Switch);
        }

        /// <summary>
        /// CHB数字量输入校准
        /// </summary>
        private void liBSwitchCal_Click(object sender, EventArgs e)
        {
            GoToCalibrate(20, "(0 ~ 100)k", ImagesManager.Ch_Switch);
        }

        /// <summary>
        /// 窗口初始化事件
        /// </summary>
        private void ElecTest_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 页关闭事件
        /// </summary>
        private void ElecTest_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Frees the font's GDI resources when the form closes; the font cannot be used after
            // this.
            HeadTextFont.Dispose();
        }

        /// <summary>
        /// EXT.REF 400Ω,4W校准
        /// </summary>
        private void liExternalCal_Click(object sender, EventArgs e)
        {
            // The item id comes from the PRT channel's ChannelCode rather than a constant. The
            // explicit cast throws InvalidCastException unless PRT is an ElectricalChannel at run
            // time, and the code is narrowed to ushort.
            using (ElecCalProcessForm ecpForm = new ElecCalProcessForm((ushort)((ElectricalChannel)Electricity.Entity.PRT).ChannelCode,
                this.Role,
                Electricity.Entity.PRT.ExtCalibrationStr,
                Electricity.Entity.PRT.ExtCalibrationImg))
            {
                // Modal like the other items; the dialog is disposed when it closes.
                ecpForm.ShowDialog();
            }
        }
    }
}
