/*
 * Empty controller view for the None mode: its only behaviour is hiding the controller control on
 * every relayout, so no controller labels are positioned.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.Core;
using DRADETO.Resources;
using SelreFen.IO.Profile;

namespace DRADETO.UI.Base.Application.StepTest
{
    internal class ucNoneControllerOperateView : ucControllerOperateView
    {
        public ucNoneControllerOperateView(ucControllerOperate controller)
            : base(controller, ucControllerOperateViewMode.None)
        { }

        public override void RelayOut()
        {
            ControllerControl.Visible = false;
        }
    }
}
