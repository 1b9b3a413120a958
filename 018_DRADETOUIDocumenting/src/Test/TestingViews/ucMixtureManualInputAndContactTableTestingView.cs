/*
 * A testing view that holds a manual-input table view and a contact table view and shows one of
 * them at a time. The manual-input view is shown while the current running point is a process
 * point, and the contact view otherwise. A running-point change handler updates the choice inside
 * UIHelper.UIThread with the test form. The Visible override applies the same choice whenever this
 * view itself is shown or hidden. CreatTable and SynchronizeData are empty here, so this view
 * draws no table of its own.
 */
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Core;
using DRADETO.Core.Module;

using DRADETO.Windows.Forms;

using DRADETO.Resources;
using SelreFen.OS;

using DRADETO.Documenting;
using DRADETO.Documenting.Types;
using DRADETO.Documenting.Runtime;

using DRADETO.UI.Documenting.Test.Channels;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    internal class ucMixtureManualInputAndContactTableTestingView : ucTableTestingView
    {
        /// <summary>
        /// The flag starts as true, so the manual-input view is the one shown before any running
        /// point changes.
        /// </summary>
        private bool _IsProcessPointTest = true;

        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                // The setter acts only on a real change. The visible child then follows this
                // view's visibility, and the other child is always hidden.
                if (base.Visible != value)
                {
                    base.Visible = value;
                    if (this.IsProcessPointTest)
                    {
                        this.ManualInputTableView.Visible = base.Visible;
                        this.ContactTableView.Visible = false;
                    }
                    else
                    {
                        this.ManualInputTableView.Visible = false;
                        this.ContactTableView.Visible = base.Visible;
                    }
                }
            }
        }
        protected bool IsProcessPointTest
        {
            get
            {
                return this._IsProcessPointTest;
            }
            set
            {
                if (this._IsProcessPointTest != value)
                {
                    this._IsProcessPointTest = value;
                }
            }
        }

        private ucSingleManualInputTableTestingView ManualInputTableView { get; set; }
        private ucContactTableTestingView ContactTableView { get; set; }

        public ucMixtureManualInputAndContactTableTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel, SwitchTestChannel swTestCh, SwitchTestChannel secondSwTestCh)
            : base(testForm, refChannel, uutChannel)
        {
            // Both children share the test form and reference channel. The contact view gets the
            // two switch channels in place of the UUT channel.
            this.ManualInputTableView = new ucSingleManualInputTableTestingView(testForm, refChannel, uutChannel);
            this.ContactTableView = new ucContactTableTestingView(testForm, refChannel, swTestCh, secondSwTestCh);
            this.InitializeEvents(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.ManualInputTableView != null)
                {
                    this.ManualInputTableView.Dispose();
                    this.ManualInputTableView = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The empty override stops the base view from building a table, since both children supply
        /// their own.
        /// </summary>
        protected override void CreatTable(Control parent, Point location, Size sz)
        {
        }

        protected override void InitializeEvents(bool isRegister)
        {
            if (isRegister)
            {
                // Passing true subscribes to point changes, and false removes the handler again.
                // The new delegate still matches because delegates compare by target and method.
                RunningInfo.RunningPoints.OnRunningPointChanged += new RunningPointChangedHandle(this.RunningPoints_OnRunningPointChanged);
            }
            else
            {
                RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandle(this.RunningPoints_OnRunningPointChanged);
            }
        }

        protected override void SynchronizeData()
        {
        }

        protected void RunningPoints_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            UIHelper.UIThread(this.TestForm, delegate()
            {
                // The flag is updated even while this view is hidden, so the Visible setter picks
                // the right child later. For example, a change to a non-process point while hidden
                // sets the flag to false, and a later Visible = true then shows the contact view.
                this.IsProcessPointTest = curPoint is TProcessRunningPoint;
                if (this.Visible)
                {
                    if (this.IsProcessPointTest)
                    {
                        this.ContactTableView.Visible = false;
                        this.ManualInputTableView.Visible = this.Visible;
                    }
                    else
                    {
                        this.ContactTableView.Visible = this.Visible;
                        this.ManualInputTableView.Visible = false;
                    }
                }
            });
        }
    }
}
