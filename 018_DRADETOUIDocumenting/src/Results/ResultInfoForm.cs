/*
 * Turns a stored result into rows of text through GetRows. The same rows feed the on-screen report
 * bitmap drawn by PrintManager and the CSV that Export writes; the print preview gets the result
 * itself. GetRows lists the general fields first. It then builds one table per device under test,
 * judging each point's error against that device's error info, and ends with the contact actions.
 * The form owns the report bitmap and releases it on dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Types;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Print;
using DRADETO.Windows.Forms;

using SelreFen.Application.Core;

namespace DRADETO.UI.Documenting.Results
{
    /// <summary>
    /// Shows one stored result: its task, instrument, operator and date, and the table of points
    /// with their errors and pass/fail; opens the print preview. <see cref="Export"/> writes the
    /// same report to the USB disk.
    /// </summary>
    public class ResultInfoForm : ucForm
    {
        /// <summary>
        /// The USB disk the results are exported to.
        /// </summary>
        internal const string UsbFolder = "\\Hard Disk";

        /// <summary>
        /// The printed page: A4 at 2 pixels per unit, 540 units wide like the preview.
        /// </summary>
        private static readonly Size PageSize = new Size(1080, 1527);

        /// <summary>
        /// Kept only to hand to the print preview.
        /// </summary>
        private readonly TResult _result;

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucToolButton btnPrint;
        private ucPictureView pvReport;
        private IContainer components = null;

        public ResultInfoForm(TResult result)
        {
            InitializeComponent();
            _result = result;

            SuspendLayout();
            List<string[]> rows = GetRows(result);
            // 540 pixels wide like the page. The height fits every row plus 20 pixels but never
            // goes below the 420-pixel view height.
            Bitmap report = new Bitmap(540, Math.Max(420, rows.Count * PrintManager.RowHeight + 20));
            using (Graphics g = Graphics.FromImage(report))
            {
                g.Clear(Color.White);
                PrintManager.DrawRows(g, rows, 0, rows.Count, 540, 10);
            }
            pvReport.Image = report;
            ResumeLayout(false);
        }

        /// <summary>
        /// Writes the result as a CSV file (named after the task and the execution time) to the
        /// USB disk.
        /// </summary>
        public static void Export(TResult result)
        {
            // The name is the task name plus a yyyyMMdd_HHmmss stamp of the execution time; a
            // result without a task is named Result.
            string name = string.Format("{0}_{1:yyyyMMdd_HHmmss}.csv", result.Task != null ? result.Task.Name : "Result", result.ExecuteDateTime);
            // Characters not allowed in file names, such as a slash in the task name, become
            // underscores.
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');

            StringBuilder sb = new StringBuilder();
            foreach (string[] row in GetRows(result))
            {
                for (int i = 0; i < row.Length; i++)
                {
                    if (i > 0) sb.Append(',');
                    // Every field is quoted and inner quotes are doubled, so commas and quotes
                    // survive: a"b is written as "a""b".
                    sb.Append('"').Append(row[i].Replace("\"", "\"\"")).Append('"');
                }
                sb.AppendLine();
            }
            // Overwrites any file of the same name. Encoding.UTF8 starts the file with a byte
            // order mark.
            File.WriteAllText(UsbFolder + "\\" + name, sb.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// The report rows: label/value pairs of the general information, then one line per
        /// point (number and direction, setpoint, reference, DUT, error, tolerance, pass) and, for
        /// switches, one line per contact action.
        /// </summary>
        internal static List<string[]> GetRows(TResult result)
        {
            List<string[]> rows = new List<string[]>();
            TInstrument instrument = result.Instrument;
            rows.Add(new string[] { StringsManager.GetString("DRADETO_Task_Name"), result.Task != null ? result.Task.Name : string.Empty });
            if (instrument != null)
            {
                rows.Add(new string[] { StringsManager.GetString("DRADETO_Task_Instrument_Name"), instrument.Name });
                rows.Add(new string[] { StringsManager.GetString("DRADETO_Task_Instrument_SN"), instrument.SN });
                rows.Add(new string[] { StringsManager.GetString("DRADETO_Task_Instrument_Category"), StringsManager.GetString(EnumDescription.GetEnumDescription(instrument.Category)) });
            }
            rows.Add(new string[] { StringsManager.GetString("DRADETO_Task_ResultType"), StringsManager.GetString(EnumDescription.GetEnumDescription(result.ResultType)) });
            rows.Add(new string[] { StringsManager.GetString("DRADETO_Task_Operator"), result.Operator ?? string.Empty });
            rows.Add(new string[] { StringsManager.GetString("DRADETO_Task_ExecDateTime"), result.ExecuteDateTime.ToString("yyyy/MM/dd HH:mm:ss") });
            rows.Add(new string[] { StringsManager.GetString("DRADETO_Task_Passed"), result.IsPassed ? "PASS" : "FAIL" });

            // Without result data, only the general rows are returned.
            if (result.ResultData == null)
                return rows;

            List<TProcessResultPointList> processLists = result.ResultData.ProcessResultPointLists;
            for (int uut = 0; uut < processLists.Count; uut++)
            {
                // The first table uses the result's instrument. A later index uses the task's
                // instrument at that index when the list has one, and otherwise falls back to the
                // result's instrument.
                TInstrument uutInstrument = uut > 0 && result.Task != null && result.Task.Instruments != null && result.Task.Instruments.Count > uut
                    ? result.Task.Instruments[uut] : instrument;
                rows.Add(new string[] { string.Empty });
                rows.Add(new string[] { "No.", StringsManager.GetString("DRADETO_Task_Setpoints"), StringsManager.GetString("DRADETO_Task_StableType_REF"),
                    StringsManager.GetString("DRADETO_Task_StableType_DUT"), "Error", StringsManager.GetString("DRADETO_Task_Tolerance"), StringsManager.GetString("DRADETO_Task_Passed") });
                // Numbers run on across all repeats of one device and restart at 1 for the next
                // device.
                int number = 0;
                foreach (List<TProcessResultPoint> repeat in processLists[uut])
                {
                    foreach (TProcessResultPoint point in repeat)
                    {
                        // A missing instrument, missing error info or empty output gives
                        // Undefined. That row gets an empty pass cell.
                        ErrorResult error = uutInstrument != null && uutInstrument.ErrorInfo != null && !point.IsOutputEmpty
                            ? point.GetErrorResult(uutInstrument.ErrorInfo) : ErrorResult.Undefined;
                        rows.Add(new string[]
                        {
                            string.Format("{0}{1}", ++number, point.ProcessDirection == ProcessDirection.DOWN ? "↓" : "↑"),
                            ValueText(point.SetValue), ValueText(point.InputValue), ValueText(point.OutputValue),
                            ValueText(error.Error), ValueText(error.Tolerance), error == ErrorResult.Undefined ? string.Empty : (error.IsPassed ? "PASS" : "FAIL")
                        });
                    }
                }
            }

            // Contact rows show the repeat number rather than a running count, together with the
            // switch status and its action value.
            foreach (TContactResultPointList contacts in result.ResultData.ContactResultPointLists)
            {
                rows.Add(new string[] { string.Empty });
                for (int repeat = 0; repeat < contacts.Count; repeat++)
                {
                    foreach (KeyValuePair<DRADETO.Core.Module.SwitchStatus, TContactResultPoint> action in contacts[repeat])
                    {
                        rows.Add(new string[]
                        {
                            string.Format("{0}{1}", repeat + 1, action.Value.Direction == ProcessDirection.DOWN ? "↓" : "↑"),
                            action.Key.ToString(), ValueText(action.Value.ActionValue)
                        });
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// A null or NaN value prints as "--".
        /// </summary>
        private static string ValueText(TValue value)
        {
            return value == null || value.IsNaN ? "--" : value.ToString();
        }

        private void btnPrint_Tapped(object sender, EventArgs e)
        {
            using (PrintPreviewForm form = new PrintPreviewForm(_result, 2, 2, PageSize))
                form.ShowDialog();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            // The report bitmap was created by this form, so it is released here along with the
            // components.
            if (disposing && pvReport.Image != null)
                pvReport.Image.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnPrint = new DRADETO.Windows.Forms.ucToolButton();
            this.pvReport = new DRADETO.Windows.Forms.ucPictureView();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();

            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_Result_General";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Title = "Result";
            this.titleBar.HomeButtonVisible = true;

            this.toolBar.Controls.Add(this.btnPrint);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;

            this.btnPrint.IsDownBorder = true;
            this.btnPrint.Location = new System.Drawing.Point(10, 80);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(80, 80);
            this.btnPrint.Text = "Print";
            this.btnPrint.TransParent = false;
            this.btnPrint.Tapped += new System.EventHandler(this.btnPrint_Tapped);

            this.pvReport.ImageDrawingMode = DRADETO.Windows.Forms.ImageDrawingMode.None;
            this.pvReport.Location = new System.Drawing.Point(0, 60);
            this.pvReport.Name = "pvReport";
            this.pvReport.Size = new System.Drawing.Size(540, 420);

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pvReport);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ResultInfoForm";
            this.Text = "ResultInfoForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
