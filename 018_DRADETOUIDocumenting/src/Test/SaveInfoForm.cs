/*
 * Collects the operator, execution date, temperature and humidity for a finished run, lets the
 * user pick a save type, and writes the task results. The list items open editor dialogs that
 * update both the shown text and the backing fields. Operator, temperature, unit and humidity are
 * static, so they carry over to the next form, while the date is reset for each instance. Three
 * radio buttons created in the constructor set _SaveType through their Tag, and the toolbar's
 * bottom button passes it to SaveTaskResults, which updates the task, adds one or two results per
 * instrument that has data, and finally sets DialogResult to OK.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Test.Methods;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using DRADETO.Module.Controller;
using DRADETO.Documenting.Tools;
using DRADETO.Core.Module;

#endregion Using Directives

namespace DRADETO.UI.Documenting.Test
{
    public partial class SaveInfoForm : DRADETO.Windows.Forms.ucForm
    {
        /// <summary>
        /// Instance field, so each new form starts from the current time even if a date was picked
        /// in an earlier one.
        /// </summary>
        private DateTimeEx _ExecDateTime = DateTimeEx.Now;
        private static string _Operator = string.Empty;
        private static Boolean _IsExecDateTimeSettled = false;
        private static float _Temperature = 25.0F;
        private static TemperatureUnit _TemperatureUnit = TemperatureUnit.C;
        private static int _Humidity = 45;

        private DRADETO.Documenting.Runtime.TRunningInfo _RunningInfo = null;

        /// <summary>
        /// 0 saves as-found, 1 as-left and 2 both, matching the radio button tags and the checks in
        /// SaveTaskResults.
        /// </summary>
        private int _SaveType = 0;

        /// <summary>
        /// Indexed by instrument position, so it needs an entry for every instrument that has data,
        /// or SaveTaskResults throws when reading _IsPassed[i].
        /// </summary>
        private bool[] _IsPassed;

        public SaveInfoForm(DRADETO.Documenting.Runtime.TRunningInfo runningInfo, params bool[] isPasseds)
        {
            InitializeComponent();

            // The BackColor given here is replaced later in this constructor by ListDarkBackClr;
            // ForeColor and Transparent stay as set.
            this.lblSaveAs.Transparent = false;
            this.lblSaveAs.BackColor = DRADETO.Resources.ThemesManager.Theme.LableTitleBackColor;
            this.lblSaveAs.ForeColor = DRADETO.Resources.ThemesManager.Theme.LableTitleForeColor;

            _RunningInfo = runningInfo;
            _IsPassed = isPasseds;

            this.SuspendLayout();
            // The button carries no dialog result of its own; the form's result is set to OK only
            // at the end of SaveTaskResults, after saving.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Click);
            this.lblSaveAs.BackColor = DRADETO.Resources.ThemesManager.Theme.ListDarkBackClr;

            this.liOperator.TailText = _Operator;
            this.liDateTime.TailText = _ExecDateTime.ToDateString();

            this.liTemperature.TailAdditionalText = _TemperatureUnit.Name;
            this.liTemperature.TailText = TextConverter.Format(_Temperature, 2);

            this.liHumidity.TailText = string.Format("{0}%RH", _Humidity);

            // The three save-type buttons share one Tapped handler and differ only by Tag; only
            // this one starts checked, matching _SaveType = 0.
            DRADETO.Windows.Forms.ucRadioButton btnSaveAsFound = new DRADETO.Windows.Forms.ucRadioButton();
            btnSaveAsFound.Size = new System.Drawing.Size(530, 50);
            btnSaveAsFound.Location = new System.Drawing.Point(5, 315);
            btnSaveAsFound.Tapped += new EventHandler(btnSaveType_Click);

            btnSaveAsFound.TextAlignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            btnSaveAsFound.Tag = 0;
            btnSaveAsFound.Text = StringsManager.GetString("DRADETO_Task_AsFound");
            btnSaveAsFound.Checked = true;
            btnSaveAsFound.Parent = this;

            DRADETO.Windows.Forms.ucRadioButton btnSaveAsLeft = new DRADETO.Windows.Forms.ucRadioButton();
            btnSaveAsLeft.Size = new System.Drawing.Size(530, 50);
            btnSaveAsLeft.Location = new System.Drawing.Point(5, 370);
            btnSaveAsLeft.Tapped += new EventHandler(btnSaveType_Click);
            btnSaveAsLeft.TextAlignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            btnSaveAsLeft.Tag = 1;
            btnSaveAsLeft.Text = StringsManager.GetString("DRADETO_Task_AsLeft");
            btnSaveAsLeft.Parent = this;

            DRADETO.Windows.Forms.ucRadioButton btnSaveAsBoth = new DRADETO.Windows.Forms.ucRadioButton();
            btnSaveAsBoth.Size = new System.Drawing.Size(530, 50);
            btnSaveAsBoth.Location = new System.Drawing.Point(5, 425);
            btnSaveAsBoth.Tapped += new EventHandler(btnSaveType_Click);
            btnSaveAsBoth.TextAlignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            btnSaveAsBoth.Tag = 2;
            btnSaveAsBoth.Text = StringsManager.GetString("DRADETO_Task_AsBoth");
            btnSaveAsBoth.Parent = this;

            _SaveType = 0;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// On OK, the text is stored in the label and in the static _Operator, which
        /// SaveTaskResults reads; on cancel, both stay as they were. The dialog is disposed either
        /// way.
        /// </summary>
        private void liOperator_Click(object sender, EventArgs e)
        {
            KeypadBox dlg = new KeypadBox();
            dlg.MaxLength = 16;
            dlg.PadText = this.liOperator.TailText;
            dlg.Title = this.liOperator.HeadText;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.liOperator.TailText = dlg.PadText;
                _Operator = this.liOperator.TailText;
            }
            dlg.Dispose();
        }

        private void liExecuteDate_Click(object sender, EventArgs e)
        {
            // The dialog starts from the current _ExecDateTime, and the chosen date replaces it
            // only on OK.
            DateEditForm dlg = new DateEditForm(_ExecDateTime);
            dlg.Title = this.liDateTime.HeadText;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                _IsExecDateTimeSettled = true;
                _ExecDateTime = (DateTimeEx)dlg.CurrentDate;
                this.liDateTime.TailText = _ExecDateTime.ToDateString();
            }

            dlg.Dispose();
        }

        private void liTemperature_Click(object sender, EventArgs e)
        {
            // The limits are -20 and 100 in Celsius, converted to the current unit, so the allowed
            // range is the same physical span in any unit; a Fahrenheit unit, for example, would
            // give bounds of -4 and 212.
            NumericBoxWithUnit dlg = new NumericBoxWithUnit(
                Unit.Convert(-20, TemperatureUnit.C, _TemperatureUnit),
                Unit.Convert(100, TemperatureUnit.C, _TemperatureUnit),
                2,
                _TemperatureUnit);

            dlg.Title = this.liTemperature.HeadText;
            dlg.Value = _Temperature;
            dlg.Decimals = 2;
            dlg.TextSelected = true;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The value is rounded to two decimals before storing, so 23.456 becomes 23.46.
                // The unit chosen in the dialog replaces the stored one, so later dialogs convert
                // their limits into it.
                _Temperature = (float)Math.Round(dlg.ValueF, 2);
                _TemperatureUnit = dlg.Unit;
                this.liTemperature.TailAdditionalText = _TemperatureUnit.Name;
                this.liTemperature.TailText = TextConverter.Format(_Temperature, 2);
            }
            dlg.Dispose();
        }

        private void liHumidity_Click(object sender, EventArgs e)
        {
            NumericBox dlg = new NumericBox();
            dlg.Style = DRADETO.Windows.Forms.TextStyle.Percent;
            dlg.Value = _Humidity;
            dlg.Decimals = 0;
            dlg.LowLimit = 0.0D;
            dlg.HighLimit = 100.0D;
            // The title shows the limits as whole numbers, giving "(0 ~ 100)%RH" after the head
            // text.
            dlg.Title = string.Format("{0}\r({1} ~ {2})%RH", this.liHumidity.HeadText, (int)dlg.LowLimit, (int)dlg.HighLimit);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The cast truncates toward zero, so 45.7 would be stored as 45.
                _Humidity = (int)dlg.ValueF;
                this.liHumidity.TailText = string.Format("{0}%RH", _Humidity.ToString());
            }
            dlg.Dispose();
        }

        private void BottomButton_Click(object sender, EventArgs e)
        {
            SaveTaskResults(_SaveType);
        }

        void btnSaveType_Click(object sender, EventArgs e)
        {
            DRADETO.Windows.Forms.ucRadioButton btnSaved = sender as DRADETO.Windows.Forms.ucRadioButton;
            if (btnSaved != null)
            {
                // Tag is unboxed as int, which works because each radio button gets an int Tag in
                // the constructor.
                this._SaveType = (int)btnSaved.Tag;
            }
        }

        private void SaveTaskResults(int saveAsSelected)//保存任务结果
        {
            // One group id for the whole save links the as-found and as-left results of every
            // instrument saved together.
            Guid resultGroupID = Guid.NewGuid();

            // The test info is written onto the task before any result is built, since each
            // TResult receives this task.
            DRADETO.Documenting.Tasks.TTask task = _RunningInfo.Task;
            task.TestInfo.Humidity = _Humidity;
            task.TestInfo.Temperature = _Temperature;
            task.TestInfo.TemperatureUnit = _TemperatureUnit;
            task.TestInfo.Operator = _Operator;
            task.TestInfo.ExecuteDateTime = _ExecDateTime;
            task.IsExecuted = true;
            task.UpdateTime = DateTime.Now;

            // Loops over instrument positions; i is used both for the process data and for
            // _IsPassed.
            for (int i = 0; i < _RunningInfo.Task.Instruments.Count; i++)
            {
                #region
                List<DRADETO.Documenting.TStandard> standardItems = TaskHelper.GetTaskStandardInfo(Controller.Entity);
                #endregion

                #region 过程数据
                List<DRADETO.Documenting.Results.TProcessResultPointList> processResultPointLists = _RunningInfo.ConvertToProcessResultPointLists(i);
                #endregion

                #region 开关数据
                // Contact data is not taken per instrument: the same call, without an index, runs
                // on every pass.
                List<DRADETO.Documenting.Results.TContactResultPointList> contactResultPointLists = _RunningInfo.ConvertToContactResultPointLists();
                #endregion

                // When an instrument has neither process nor contact data, it is skipped, and
                // later instruments are still saved and marked executed.
                if(processResultPointLists.Count <= 0 && contactResultPointLists.Count <= 0)
                {
                    continue;
                }

                DRADETO.Documenting.Results.TResultData resultPointDatas = new DRADETO.Documenting.Results.TResultData(processResultPointLists, contactResultPointLists);

                DRADETO.Documenting.Results.TResult tResult;
                // With 2, both results are added with the same data and group id; with a value
                // other than 0, 1 or 2, none is added, yet the instrument is still marked executed
                // below.
                if (saveAsSelected == 0 || saveAsSelected == 2)
                {
                    tResult = new DRADETO.Documenting.Results.TResult(DRADETO.Documenting.Types.TResultType.AsFound, _IsPassed[i], _Operator, _ExecDateTime, resultGroupID, resultPointDatas, task, _RunningInfo.Task.Instruments[i], standardItems);
                    DRADETO.Documenting.ResultManager.Add(tResult);
                }
                if (saveAsSelected == 1 || saveAsSelected == 2)
                {
                    tResult = new DRADETO.Documenting.Results.TResult(DRADETO.Documenting.Types.TResultType.AsLeft, _IsPassed[i], _Operator, _ExecDateTime, resultGroupID, resultPointDatas, task, _RunningInfo.Task.Instruments[i], standardItems)
                    ;
                    DRADETO.Documenting.ResultManager.Add(tResult);
                }
                // Reached only for instruments with data, so a skipped instrument's execute info
                // is left as it was.
                DRADETO.Documenting.InstrumentManager.UpdateExecuteInfo(_RunningInfo.Task.Instruments[i].Id, true, DateTime.Now);
            }
            // The task's execute info is updated once, after all instruments, even when every
            // instrument was skipped.
            DRADETO.Documenting.TaskManager.UpdateExecuteInfo(task);

            // The cache folder is removed with everything in it after saving; the Exists check
            // avoids the exception Directory.Delete throws on a missing folder.
            if (System.IO.Directory.Exists(TestMethod.ResultCachePath))
            {
                System.IO.Directory.Delete(TestMethod.ResultCachePath, true);
            }
            // Set only after every write above has run; an exception on the way leaves the dialog
            // result unchanged.
            this.DialogResult = DialogResult.OK;
        }
    }
}
