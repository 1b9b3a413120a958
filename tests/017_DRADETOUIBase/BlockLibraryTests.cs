using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DRADETO.Module.Controller.Blocks;
using DRADETO.UI.Base.Block;
using Tests.Windows;
using Xunit;

namespace Tests.UIBase
{
    /// <summary>
    /// Runs in the controller tests' collection: the calibration screen reads the controller they
    /// start on the board stand-in.
    /// </summary>
    [Collection("Test collection for Tests.Controller.ControllerTests")]
    public class BlockLibraryTests
    {
        [Fact]
        public void BlockSavedOnItsCalibrationScreenIsFoundInPointOrder()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Controller.ControllerTests).TypeHandle);
            string name = "Block " + Guid.NewGuid().ToString("N").Substring(0, 8);
            BlockStyle block = new BlockStyle { Name = name, CalPoints = new[] { 100f, 0f, 50f }, Actuals = new[] { 100.4f, 0.1f, 50.2f } };
            try
            {
                using (BlockCalibrationForm form = new BlockCalibrationForm(block))
                {
                    ControllerSettingTests.Answer(DialogResult.OK);
                    Finger.Tap(form.Controls.Find("btnPrevStep", true)[0]);
                }

                // Saved sorted by point, each measured value staying with its point.
                Assert.Contains(name, BlockMgr.GetFilesNames());
                BlockStyle found = BlockMgr.GetBlockStyle(name);
                Assert.Equal(new[] { 0f, 50f, 100f }, found.CalPoints);
                Assert.Equal(new[] { 0.1f, 50.2f, 100.4f }, found.Actuals);
            }
            finally
            {
                BlockMgr.DeleteBlock(name);
            }
        }
    }
}
