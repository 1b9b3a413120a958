/*
 * Abstract base for views hosted by a ucController: each instance binds one controller and one
 * view mode at construction, fixed afterwards by private setters. Subclasses override painting,
 * relayout and the sub-window count.
 */
using System.Drawing;

namespace DRADETO.UI.Base.Main.ControllerViews
{
    /// <summary>
    /// ucController 의 하위 view 처리를 위해 필요한 부분을 정의한 class(Main.ControllerView와는 다름)
    /// </summary>
    abstract class ControllerView
    {
        /// <summary>
        /// Height presets, from largest to smallest, for subclasses to choose from.
        /// </summary>
        protected const int HEIGHT_VERY_HIGH = 400;
        protected const int HEIGHT_HIGH = 270;
        protected const int HEIGHT_NORMAL = 230;
        protected const int HEIGHT_LOW = 210;

        ucController controllerControl = null;
        protected ucController ControllerControl
        {
            get { return controllerControl; }
            private set { controllerControl = value; }
        }

        ControllerViewMode viewMode = ControllerViewMode.None;
        public ControllerViewMode ViewMode
        {
            get { return viewMode; }
            private set { viewMode = value; }
        }

        public virtual int SubWndCount { get { return 0; } }

        /// <summary>
        /// Private, so every subclass must pass a controller and a mode through the public
        /// constructor.
        /// </summary>
        private ControllerView() { }

        public ControllerView(ucController uController, ControllerViewMode ctrlViewMode)
        {
            this.ControllerControl = uController;
            this.ViewMode = ctrlViewMode;
        }

        // painting
        public virtual void OnDraw(Graphics g) { }

        // resized
        public virtual void RelayOut() { }
    }
}
