/*
 * Abstract base for views bound to a ucControllerOperate and a view mode, with empty virtual hooks
 * for drawing, layout and sub-window count that subclasses override.
 */
using System.Drawing;

namespace DRADETO.UI.Base.Application.StepTest
{
	abstract class ucControllerOperateView
	{
		protected ucControllerOperate ControllerControl { get; private set; } = null;
		public static StepFunctionComponent StepComponent = new StepFunctionComponent();
		public ucControllerOperateViewMode ViewMode { get; private set; } = ucControllerOperateViewMode.None;

		public virtual int SubWndCount => 0;

		private ucControllerOperateView() 
		{

		}

		public ucControllerOperateView(ucControllerOperate uController, ucControllerOperateViewMode ctrlViewMode)
		{
			ControllerControl = uController;
			ViewMode = ctrlViewMode;
			// StepComponent is static and shared, so each new view re-points its Parent to its own
			// controller, replacing any earlier view's setting.
			StepComponent.Parent = ControllerControl;
		}

		public virtual void OnDraw(Graphics g)
		{

		}

		public virtual void RelayOut()
		{

		}
	}
}
