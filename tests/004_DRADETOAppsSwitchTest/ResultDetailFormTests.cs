/*
 * Opens the switch test's ResultDetailForm on stored SwitchInfo records and reads the cells of its
 * first ucTable through the Finger helpers, checking which row and column each recorded value
 * lands in. The cases are a second-channel setpoint that can be edited by tapping its cell, an
 * up-and-down run that stopped after one action, and a record built by SwitchTestProcess whose
 * first legs recorded nothing. Cells are addressed as [row, column], with each channel in its own
 * column.
 */
using System;
using System.Drawing;
using DRADETO.Apps.SwitchTest;
using DRADETO.Core.Module;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using Tests.Windows;
using Xunit;

namespace Tests.SwitchTest
{
    public class ResultDetailFormTests
    {
        [Fact]
        public void StoredResultShowsAndEditsTheSecondChannelsSetpoint()
        {
            SwitchInfo info = new SwitchInfo();
            info.Guid = Guid.NewGuid().ToString("N");
            info.TestConfig = new SwitchTestConfig(90f, 110f, 10f, 0, 1, true, true, "°C");
            info.TestData.ChbSwitchData.Add(new SwitchPoint(SwitchStatus.Open, 100.2f));
            info.TestData.ChbSetpointEnable = true;
            // The second channel's setpoint is enabled and set to 100, which the form shows in the
            // set point row.
            info.TestData.ChbSetpoint = 100f;
            using (ResultDetailForm form = new ResultDetailForm(info))
            {
                ucTable table = Finger.FindAll<ucTable>(form)[0];
                // One repeat: the set point row is row 5 and the contact type row 6; CH2 is column 2.
                Assert.StartsWith("100.0", table[5, 2].Text);
                Assert.Equal("NO", table[6, 2].Text);
                // Rows of 40 above it and columns of 116 and 210 before it.
                Assert.NotNull(Finger.Opens<NumericBox>(() => Finger.Tap(table, new Point(116 + 210 + 105, 5 * 40 + 27))));
            }
        }

        [Fact]
        public void UpAndDownRecordStoppedAfterOneActionOpens()
        {
            SwitchInfo info = new SwitchInfo { Guid = Guid.NewGuid().ToString("N") };
            info.TestConfig = new SwitchTestConfig(90f, 110f, 10f, 1, 2, true, false, "°C");
            info.TestData.ChaSwitchData.Add(new SwitchPoint(SwitchStatus.Close, 100.2f));
            using (ResultDetailForm form = new ResultDetailForm(info))
            {
                // The single close action recorded on channel A still shows, in row 2 of column 1.
                Assert.StartsWith("100.2", Finger.FindAll<ucTable>(form)[0][2, 1].Text);
            }
        }

        [Fact]
        public void RecordWhoseFirstLegDidNotActOpensWithTheLegThatDid()
        {
            SwitchTestConfig config = new SwitchTestConfig(20f, 150f, 0.2f, 0, 2, true, false, "°C");
            SwitchTestProcess process = new SwitchTestProcess(config);
            // Two NextLeg calls with no action leave the first two legs empty. The action then
            // lands on the third and last leg, so the following NextLeg returns false.
            process.NextLeg();
            process.NextLeg();
            process.AddAction(true, SwitchStatus.Open, 98.5);
            Assert.False(process.NextLeg());
            SwitchInfo info = new SwitchInfo { Guid = Guid.NewGuid().ToString("N"), TestConfig = config, TestData = process.Data };
            using (ResultDetailForm form = new ResultDetailForm(info))
            {
                ucTable table = Finger.FindAll<ucTable>(form)[0];
                // Row 1 carries the open-value caption, row 2 is blank, and row 3 holds 98.5 from
                // the leg that acted.
                Assert.StartsWith(DRADETO.Resources.StringsManager.GetString("DRADETO_Applications_SwitchTest_OpenValue"), table[1, 1].Text);
                Assert.Equal(string.Empty, table[2, 1].Text ?? string.Empty);
                Assert.StartsWith("98.5", table[3, 1].Text);
            }
        }
    }
}
