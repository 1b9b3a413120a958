/*
 * Maps a view mode to the matching controller-operate view for the given control, with an empty
 * view for unlisted modes.
 */
namespace DRADETO.UI.Base.Application.StepTest
{
	internal static class ucControllerOperateViewManager
	{
		public static ucControllerOperateView GetView(ucControllerOperateViewMode viewMode, ucControllerOperate uController)
		{
			switch (viewMode)
			{
				case ucControllerOperateViewMode.Standard:
					return new ucStandardControllerOperateView(uController);

				case ucControllerOperateViewMode.Simple:
					return new ucSimpleControllerOperateView(uController);
			
				default:
					return new ucNoneControllerOperateView(uController);
			}
		}
	}
}
