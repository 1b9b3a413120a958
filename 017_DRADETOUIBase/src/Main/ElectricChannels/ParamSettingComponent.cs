/*
 * Base for parameter-setting sections placed on a parent control at a given left and top position.
 * The constructor stores these three values once. Subclasses read them through protected
 * properties whose setters are private. CHParams and Dispose are virtual hooks: the base versions
 * return null and do nothing.
 */
using DRADETO.Resources;
using SelreFen.IO;
using DRADETO.Windows;
using System.Windows.Forms;
using SelreFen.OS;
using DRADETO.Windows.Forms;


using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Module.Controller;
using DRADETO.UI.Components;

namespace DRADETO.UI.Base.Main.ElectricChannels
{
    /// <summary>
    /// A section component
    /// </summary>
    class ParamSettingComponent
    {
        #region Fields

        Control parent;
        int left;
        int top;
        #endregion
        /// <summary>
        /// The base version returns null, so code reading it must allow for a subclass that does
        /// not override it.
        /// </summary>
        public virtual ElectricChannelParams CHParams
        {
            get
            { return null; }
        }
        #region Properties

        protected Control Parent
        {
            get { return parent; }
            private set { parent = value; }
        }

        protected int Left
        {
            get { return left; }
            private set { left = value; }
        }

        protected int Top
        {
            get { return top; }
            private set { top = value; }
        }
        #endregion
        public ParamSettingComponent(Control parent, int left, int top)
        {
            Parent = parent;
            Left = left;
            Top = top;
        }

        public virtual void Dispose()
        {
        }
    }
}
