using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DRADETO.Diagnosis;
using DRADETO.UI;
using DRADETO.UI.Components;
using DRADETO.UI.SmartDiagnosisCenter;
using DRADETO.Windows.Forms;
using SelreFen.Application.ExceptionV2;
using Tests.Windows;
using Xunit;

namespace Tests.SmartDiagnosisCenter
{
    /// <summary>
    /// Runs in the electrical module tests' collection: the main window uses the modules the
    /// controller and electrical tests start on their board stand-ins.
    /// </summary>
    [Collection("Test collection for Tests.Electric.ElectricityTests")]
    public class NotificationTests
    {
        [Fact]
        public void NewFaultIsListedAtOnceOpensItsDetailAndPromptsOverTheWindow()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Controller.ControllerTests).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Electric.ElectricityTests).TypeHandle);
            string prompted = null, detail = null;
            // The prompt and the detail are modal: read and close each as it opens.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is IMessageBox)
                    {
                        prompted = f.Controls["lblMessage"].Text;
                        Finger.Tap(f.Controls["btn" + DialogResult.OK]);
                        return;
                    }
                    if (f is DetailForm)
                    {
                        detail = Finger.FindAll<ucTitleBar>(f)[0].Title;
                        f.Close();
                        return;
                    }
                }
            };
            using (MainForm main = Finger.BuildAnsweringNo(() => new MainForm()))
            using (NotificationForm notice = new NotificationForm())
            {
                main.Show();
                notice.Show();
                ucListBox list = Finger.FindAll<ucListBox>(notice)[0];
                int before = list.TotalItemCount;
                timer.Start();
                try
                {
                    ExceptionManager.Add(new TException(998, SelfTestManager.PromptOption, "Test fault", "cause", "solution"));
                    SmartDiagnosisCore.Refresh();
                    Assert.True(Finger.WaitFor(() => list.TotalItemCount == before + 1 && prompted != null, 5));
                    Assert.Equal("Test fault", prompted);

                    // The newest notice is the first row.
                    Finger.Tap(list, new Point(10, list.ItemHeight / 2));
                    Assert.True(Finger.WaitFor(() => detail != null, 5));
                    Assert.Equal("Test fault", detail);
                }
                finally
                {
                    timer.Stop();
                    // Closed as the user closes it, so that it no longer listens for notices.
                    notice.Close();
                    ExceptionManager.Remove(998);
                    SmartDiagnosisCore.Refresh();
                }
            }
        }

        [Fact]
        public void LogViewDrawsTheLineOfACausesSecondLine()
        {
            // The second line of the cause stands in the file as a line of its own, with the solution.
            SelfTestManager._diagnosisLogger.LogFunc(new DRADETO.Diagnosis.Log.DiagnosisLog(
                (SelreFen.Application.Core.DateTimeEx)System.DateTime.Now, 997, "Test fault", "cause one\ncause two", "solution"));
            using (ViewLogForm form = new ViewLogForm("View log"))
            using (Bitmap bitmap = new Bitmap(640, 480))
            {
                ucListBox list = Finger.FindAll<ucListBox>(form)[0];
                list.DrawToBitmap(bitmap, new Rectangle(Point.Empty, list.Size));
            }
        }
    }
}
