/*
 * Shows a menu of calibration entries and opens the matching modal calibration form when one is
 * tapped. The constructor decides which entries are visible from the calibration role, whether the
 * electricity module is enabled and the controller type. It then stacks the visible entries
 * top-down inside the scrolling panel. The role captured at construction is passed on to every
 * sub-form. Calibration data entry is offered only after CheckFacCalHistory finds manufacturing
 * self-calibration and axial temperature data with at least one point each.
 */
using System;
using System.Text;
using System.Windows.Forms;
using SelreFen.OS;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;
using SelreFen.Application.Core;
using DRADETO.Core;
using ControllerCalibration = DRADETO.Core.ControllerCalibration;


namespace DRADETO.UI.Setup.Service
{
    public partial class CalibrationSelectForm : ucForm
    {
        /// <summary>
        /// Forwards to the title bar, so callers can set the heading before showing the form.
        /// </summary>
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// Overwritten by the constructor and then passed to every calibration sub-form this menu
        /// opens.
        /// </summary>
        CalibrationRole _role = CalibrationRole.Field;
        /// <summary>
        /// Sets each item's Visible property and a matching local flag at the same time;
        /// InitializeCalItems positions items from these flags, not from the controls.
        /// </summary>
        public CalibrationSelectForm(CalibrationRole role)
        {
            InitializeComponent();
            _role = role;

            // Defaults apply to any item the branches below leave alone; self-calibration is
            // passed to the layout as always visible and the interval item is never laid out.
            bool electricalCalVisible = true ;
            bool temperatureCalVisible = true ;
            bool axialtempCalVisible = true ;
            bool TemperCalEntryVisible = true ;
            bool TemperHistoryVisible = true ;
            bool TouchCalVisible = false ;
            bool ACVoltCalVisible = false ;
            bool ControllerCalVisible = false ;
            bool CalIntervalVisible = false ;
            bool DueDateVisible = true ;
            switch (_role)
            {
                // Manufacturing and CalService share one branch: they hide temperature calibration
                // and data entry and show controller, AC volt and touch calibration, while Field
                // does the opposite.
                case CalibrationRole.Manufacturing:
                case CalibrationRole.CalService:
                    liTempCal.Visible = temperatureCalVisible = false;
                    liEntry.Visible = TemperCalEntryVisible = false;
                    liControllerCal.Visible = ControllerCalVisible = true;
                    liACVoltCal.Visible = ACVoltCalVisible = true;
                    liTouchCal.Visible = TouchCalVisible = true;
                    break;
                case CalibrationRole.Field:
                    liTempCal.Visible = temperatureCalVisible = true;
                    liEntry.Visible = TemperCalEntryVisible = true;
                    liControllerCal.Visible = ControllerCalVisible = false;
                    liACVoltCal.Visible = ACVoltCalVisible = false;
                    liTouchCal.Visible = TouchCalVisible = false;
                    break;
                default:
                    break;
            }
            // Electrical calibration is hidden only when the electricity module reports it is
            // disabled; otherwise its default stays in force.
            if (!DRADETO.Module.Electric.Electricity.Enabled)
            {
                liElectricCal.Visible = electricalCalVisible = false;
            }    
            // Replaces the AC volt choice made by the switch. Example: CalService with a non-dual
            // controller has AC volt shown by the switch, then hidden here.
            if (DRADETO.Module.Controller.Controller.Entity.ControllerType == DRADETO.Module.Controller.ControllerType.DualType
                && _role != CalibrationRole.Field)
            {
                liACVoltCal.Visible = ACVoltCalVisible = true;
            }
            else
            {
                liACVoltCal.Visible = ACVoltCalVisible = false;
            }
            // Layout is suspended while items are moved; the panel scroll bar is set up only after
            // positioning, so it sees the final item positions.
            SuspendLayout();
            InitializeCalItems(true, electricalCalVisible, temperatureCalVisible, axialtempCalVisible, TemperCalEntryVisible,
                        TemperHistoryVisible, TouchCalVisible, ACVoltCalVisible, ControllerCalVisible,
                        CalIntervalVisible, DueDateVisible); 
            panel.InitializeScrollBar();

            // The self-calibration heading uses a different localization keyword for Field than
            // for every other role.
            liSelfCal.LocalizableHeadTextKeyword = role == CalibrationRole.Field ? "DRADETO_Calibration_IndicationCorrection" : "DRADETO_Calibration_IndicationCorrection_Fac";
            ResumeLayout(false);
        }

        /// <summary>
        /// Places each visible item directly below the previous one, starting at 1, in a fixed
        /// order unlike the designer order; hidden items keep their designer positions. Example
        /// with 55-pixel items, Field role and electricity enabled: self 1, electric 56,
        /// temperature 111, axial 166, entry 221, history 276, due date 331.
        /// </summary>
        void InitializeCalItems(bool selfcV, bool elecCalV, bool tempcV, bool axialcV, bool entryV, bool historyV, bool touchV, bool acvoltV, bool controlV, bool intervalV, bool DueDateV)
        {
            int top = 1;
            if (selfcV)
            {
                liSelfCal.Top = top;
                top = liSelfCal.Bottom;
            }
            if (elecCalV)
            {
                liElectricCal.Top = top;
                top = liElectricCal.Bottom;
            }
            if (tempcV)
            {
                liTempCal.Top = top;
                top = liTempCal.Bottom;
            }
            if (axialcV)
            {
                liAxialUniformityCal.Top = top;
                top = liAxialUniformityCal.Bottom;
            }
            if (entryV)
            {
                liEntry.Top = top;
                top = liEntry.Bottom;
            }
            if (historyV)
            {
                liTempCalHistory.Top = top;
                top = liTempCalHistory.Bottom;
            }
            if (acvoltV)
            {
                liACVoltCal.Top = top;
                top = liACVoltCal.Bottom;
            }
            if (intervalV)
            {
                liCalibrationInterval.Top = top;
                top = liCalibrationInterval.Bottom;
            }
            if (touchV)
            {
                liTouchCal.Top = top;
                top = liTouchCal.Bottom;
            }
            if (controlV)
            {
                liControllerCal.Top = top;
                top = liControllerCal.Bottom;
            }
            if (DueDateV)
            {
                liCalDueDate.Top = top;
                top = liCalDueDate.Bottom;
            }
        }

        /// <summary>
        /// Saves the two channels and their ChannelParams before opening the electrical calibration
        /// dialog, then hands them back to LoadChannels after it closes, whatever the dialog
        /// result.
        /// </summary>
        private void liElectricCal_Click(object sender, EventArgs e)
        {
            var chA = DRADETO.Module.Electric.Electricity.Entity.CHA;
            var chB = DRADETO.Module.Electric.Electricity.Entity.CHB;
            var paramA = chA.ChannelParams;
            var paramB = chB.ChannelParams;
            using (DRADETO.UI.Setup.Service.ElectricalCalibration.ElecCalItemSelectForm elecCalForm = new DRADETO.UI.Setup.Service.ElectricalCalibration.ElecCalItemSelectForm(_role))
            {
                elecCalForm.ShowDialog();
            }
            DRADETO.Module.Electric.Electricity.Entity.LoadChannels(chA, paramA, chB, paramB);
        }


        /// <summary>
        /// Opens the controller calibration chooser for the current role, titled with this item's
        /// heading.
        /// </summary>
        private void liControllerCal_Click(object sender, EventArgs e)
        {
            using (ControllerCalibrationSelectForm controllerCalForm = new ControllerCalibrationSelectForm(this._role))
            {
                controllerCalForm.Title = liControllerCal.HeadText;
                controllerCalForm.ShowDialog();
            }
        }

        /// <summary>
        /// Native touch calibration starts only if the user confirms with OK; Cancel does nothing.
        /// </summary>
        private void liTouchCal_Click(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Touch_MsgAskToStart"), 
                liTouchCal.HeadText, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                Native.TouchCalibrate();
            }
        }

        /// <summary>
        /// Runs the controller process form for the AC voltage calibration item.
        /// </summary>
        private void liACVoltCal_Click(object sender, EventArgs e)
        {
            using (ControllerProcessForm controllerProcessForm = new ControllerProcessForm(CalItem.AC_V, _role))
            {
                controllerProcessForm.Title = liACVoltCal.HeadText;
                controllerProcessForm.ShowDialog();
            }
        }

        /// <summary>
        /// Wired to the Load event by the designer; it does no work.
        /// </summary>
        private void CalibrationSelectForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the means chooser for PV data with the third argument true; self-calibration opens
        /// the same form with false.
        /// </summary>
        private void liTemperatureCal_Click(object sender, EventArgs e)
        {
            using (DRADETO.UI.Setup.Service.ControllerCal.TempCalMeansSelectForm tempCalMeansForm = new Service.ControllerCal.TempCalMeansSelectForm(ControllerCalibration.DataType.PV, _role, true))
            {
                tempCalMeansForm.Title = liTempCal.HeadText;
                if (tempCalMeansForm.ShowDialog() == DialogResult.OK)
                {

                }
            }
        }

        /// <summary>
        /// Same chooser as temperature calibration, but for the temperature field data type.
        /// </summary>
        private void liAxialUniformityCal_Click(object sender, EventArgs e)
        {
            using (DRADETO.UI.Setup.Service.ControllerCal.TempCalMeansSelectForm tempCalMeansForm = new Service.ControllerCal.TempCalMeansSelectForm(ControllerCalibration.DataType.TempField, _role, true))
            {
                tempCalMeansForm.Title = liAxialUniformityCal.HeadText;
                if (tempCalMeansForm.ShowDialog() == DialogResult.OK)
                {

                }
            }
        }

        /// <summary>
        /// Opens the stored calibration data list for the current role.
        /// </summary>
        private void liTempCalHistory_Click(object sender, EventArgs e)
        {
            using (DRADETO.UI.Setup.Service.ControllerCal.CalibrationDataSelectForm selectFrom = new Service.ControllerCal.CalibrationDataSelectForm(_role))
            {
                selectFrom.Title = liTempCalHistory.HeadText;
                if (selectFrom.ShowDialog() == DialogResult.OK)
                {

                }
            }
        }

        /// <summary>
        /// Opens the same chooser as temperature calibration, for PV data, but with the third
        /// argument false.
        /// </summary>
        private void liSelfCal_Tapped(object sender, EventArgs e)
        {
            using (DRADETO.UI.Setup.Service.ControllerCal.TempCalMeansSelectForm tempCalMeansForm = new Service.ControllerCal.TempCalMeansSelectForm(ControllerCalibration.DataType.PV, _role, false))
            {
                tempCalMeansForm.Title = liSelfCal.HeadText;
                if (tempCalMeansForm.ShowDialog() == DialogResult.OK)
                {

                }
            }
        }

        /// <summary>
        /// Warns and stops if manufacturing calibration history is incomplete. Otherwise the user
        /// picks one of three options; cancelling that list ends the handler.
        /// </summary>
        private void liEntry_Tapped(object sender, EventArgs e)
        {
            if (CheckFacCalHistory() == false)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_ManufacTempCalNotImplemented"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            int selectCalType = 0;
            using (RadioListForm calSelectList = new RadioListForm(liEntry.HeadText, new string[] { StringsManager.GetString("DRADETO_Calibration_TemperatureCalibration"), StringsManager.GetString("DRADETO_Calibration_TempField"), StringsManager.GetString("DRADETO_Task_StableType_Both") }))
            {
                if (calSelectList.ShowDialog() == DialogResult.OK)
                    selectCalType = calSelectList.SelectedIndex;
                else return;
            }
            string form = liEntry.HeadText;
            // Index 0 checks PV setpoints and then opens PV correction with them. Index 1 checks
            // field setpoints and then opens the field calibration check. Index 2 opens the
            // combined data input form, which takes no role.
            switch (selectCalType)
            {
                case 0:
                    using (DRADETO.UI.Setup.Service.ControllerCal.TempCalSetpointsCheckForm setpointsCheck = new Service.ControllerCal.TempCalSetpointsCheckForm(_role, ControllerCalibration.DataType.PV))
                    {
                        setpointsCheck.Title = form;
                        if (setpointsCheck.ShowDialog() == DialogResult.OK)
                        {
                            // The setpoints come from the check form only after it returns OK; the
                            // follow-on form is not opened otherwise.
                            float[] setpiont = setpointsCheck.Setpoints;
                            using (DRADETO.UI.Setup.Service.ControllerCal.ControllerPVCorrectForm tempCalDataImputForm = new Service.ControllerCal.ControllerPVCorrectForm(_role, setpiont, false, true))
                            {
                                tempCalDataImputForm.Title = form;
                                if (tempCalDataImputForm.ShowDialog() == DialogResult.OK)
                                {

                                }
                            }
                        }
                    }
                    break;
                case 1:
                    using (DRADETO.UI.Setup.Service.ControllerCal.TempCalSetpointsCheckForm setpointsCheck = new Service.ControllerCal.TempCalSetpointsCheckForm(_role,  ControllerCalibration.DataType.Field))
                    {
                        setpointsCheck.Title = form;
                        if (setpointsCheck.ShowDialog() == DialogResult.OK)
                        {
                            float[] setpiont = setpointsCheck.Setpoints;
                            using (var form2 = new DRADETO.UI.Setup.Service.ControllerCal.TemperatureFieldCalCheckForm(_role, true, setpiont, false))
                            {
                                form2.Title = form;
                                form2.ShowDialog();
                            }
                        }
                    }
                    break;
                case 2:
                    using (DRADETO.UI.Setup.Service.ControllerCal.TemperatureCalDataImputForm tempCalDataImputForm = new Service.ControllerCal.TemperatureCalDataImputForm())
                    {
                        tempCalDataImputForm.Title = liEntry.HeadText;
                        if (tempCalDataImputForm.ShowDialog() == DialogResult.OK)
                        {

                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Reads manufacturing self-calibration and axial temperature correction data. Because of
        /// the short-circuit &amp;&amp;, the second read is skipped if the first fails. Returns
        /// true only if both reads succeed and both results are non-null with CalPointCount above
        /// zero. Example: 5 self-calibration points but 0 axial points gives false.
        /// </summary>
        private bool CheckFacCalHistory()
        {
            bool ok = true;
            DRADETO.Module.Controller.ControllerCalibrationData selfCalData = null;
            ok = ok && DRADETO.Module.Controller.Controller.Commands.GetSelfCalibrationFinally(out selfCalData, CalibrationRole.Manufacturing);
            DRADETO.Module.Controller.TemperatureFieldCalibrationData temperatureCalData = null;
            ok = ok && DRADETO.Module.Controller.Controller.Commands.GetAxialTempCorrection(out temperatureCalData, CalibrationRole.Manufacturing);
            if (ok)
            {
                if (selfCalData != null && temperatureCalData != null && selfCalData.CalPointCount > 0 && temperatureCalData.CalPointCount > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Opens the calibration due date form for the current role under a localized title.
        /// </summary>
        private void liCalDueDate_Tapped(object sender, EventArgs e)
        {
            using (var form = new CalDueDate(_role))
            {
                form.Title = StringsManager.GetString("DRADETO_CalDueDate");
                form.ShowDialog();
            }
        }
    }
}
