using System;
using System.ComponentModel;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// An entry of a pop-up menu: image and text in a row. A tap raises Tapped and calls the
    /// ClickedHandler the menu's owner set.
    /// </summary>
    public class ucMenuItem : ucButton
    {
        public ucMenuItem()
        {
            Alignment = Alignment.MiddleLeft;
            TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
        }

        /// <summary>
        /// Called when the item is tapped.
        /// </summary>
        [Browsable(false), DefaultValue(null)]
        public EventHandler ClickedHandler { get; set; }

        protected override void OnTapped(EventArgs e)
        {
            base.OnTapped(e);
            if (ClickedHandler != null) ClickedHandler(this, e);
        }
    }
}
