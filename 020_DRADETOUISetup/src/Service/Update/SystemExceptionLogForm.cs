/*
 * Service page with two rows: one clears the diagnosis logs after an OK/Cancel confirmation, and
 * the other opens the manufacturer log viewer as a modal dialog.
 */
using System;
using System.Windows.Forms;
using DRADETO.Diagnosis;
using DRADETO.Resources;
using DRADETO.UI.Components;

namespace DRADETO.UI.Setup.Service.Update
{
    public partial class SystemExceptionLogForm : DRADETO.Windows.Forms.ucForm
    {
        public SystemExceptionLogForm()
        {
            InitializeComponent();
        }

        private void liClearDiagLog_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Both FactoryClearLog calls run only on OK; any exception from the prompt or from
                // clearing is swallowed.
                if (DialogResult.OK == IMessageBox.Show(StringsManager.GetString("DRADETO_Diagnosis_IsClearExceptionLog"),
                                                               Resources.StringsManager.GetString("DRADETO_Diagnosis_ClearLog"),
                                                              MessageBoxButtons.OKCancel, MessageBoxIcon.Hand))
                {
                    // Clearing is called once with true and once with false.
                    SelfTestManager.FactoryClearLog(true);
                    SelfTestManager.FactoryClearLog(false);
                }
            }
            catch { }
        }

        private void liManufactorLog_Tapped(object sender, EventArgs e)
        {
            using (ManufactorViewLog f = new ManufactorViewLog("DRADETO_ManufactorLog"))
            {
                f.ShowDialog();
            }
        }        
    }
}
