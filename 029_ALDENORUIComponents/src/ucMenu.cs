using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// A popup menu: a borderless window the caller places (Location) and opens beside a control;
    /// it hides again when it loses the focus or one of its items is tapped.
    /// </summary>
    public class ucMenu : Form
    {
        public ucMenu()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = ThemesManager.Theme.BackColor;
            ForeColor = ThemesManager.Theme.LabelForeClr;
        }

        /// <summary>
        /// The width the menu takes when it opens.
        /// </summary>
        [DefaultValue(0)]
        public int PresetWidth { get; set; }

        /// <summary>
        /// How many items the menu shows; derived menus count theirs.
        /// </summary>
        [Browsable(false)]
        public virtual int DisplayedMenuItemCount
        {
            get { return 0; }
        }

        /// <summary>
        /// Opens the menu at its Location beside the control, on top of the control's form.
        /// </summary>
        public void Show(Control control, MenuPopupDirection direction)
        {
            if (PresetWidth > 0)
                Width = PresetWidth;
            Form owner = control != null ? control.FindForm() : null;
            if (Visible)
            {
                Activate();
                return;
            }
            if (owner != null)
                Show(owner);
            else
                Show();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.Click += new EventHandler(Item_Click);
        }

        private void Item_Click(object sender, EventArgs e)
        {
            Hide();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            Hide();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(ThemesManager.Theme.LineClr))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
