namespace DRADETO.UI.Base.Main.ControllerViews
{
    /// <summary>
    /// The view of a controller control that shows nothing: the control is hidden.
    /// </summary>
    class NoneControllerView : ControllerView
    {
        public NoneControllerView(ucController uController)
            : base(uController, ControllerViewMode.None)
        {
        }

        /// <summary>
        /// Only hides the controller control; this view has no layout of its own.
        /// </summary>
        public override void RelayOut()
        {
            this.ControllerControl.Visible = false;
        }
    }
}
