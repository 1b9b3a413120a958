/*
 * Makes a dialog draw element a tappable list row that, when tapped, fills the dialog's contents
 * and shows them in a modal item-list form. The tap clears leftover contents, builds the fill
 * flags from the dialog's own properties, fills, shows the form, and destroys the contents again
 * after the form closes. Construction is left to the layout list item base.
 */
using System;
using System.Windows.Forms;
using DRADETO.Resources;

using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.SDCControls.Forms;
using SDCModule;
using SDCModule.SDCDrawClass;

namespace DRADETO.SDCControls.DrawLayoutListItem
{
    public class SDCDrawDialogListItem : SDCDrawLayoutListItem
    {
        #region	No Use Constructor
        protected SDCDrawDialogListItem()
            : base()
        {

        }
        #endregion	No Use Constructor

        public SDCDrawDialogListItem(SDCDrawDialog ddData)
            : base(ddData)
        {
        }

        protected override void SDCBaseListItem_Tapped(object sender, EventArgs e)
        {
            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                SDCDrawDialog dialogData = ddDrawData as SDCDrawDialog;

                if (dialogData != null)
                {
                    // Clearing leftover contents first means FillSelf never starts on a list that
                    // is not empty.
                    if (dialogData.DrawList.Count > 0)
                    {
                        dialogData.Destroy(dialogData.SymbolID);
                    }

                    #region "Fill Draw Data"
                    // inMethDlg is true when the dialog has external buttons, e.g.
                    // ExternButtonCount 2 gives true and 0 gives false; expTblDlg follows
                    // IsSingleMenuItem.
                    menuHist hist = new menuHist
                    {
                        dlgInPath = true,
                        grpDepthHit = false,
                        inPopMenu = false,
                        inReview = false,
                        parentStyle = menuItemDrawingStyles.MI_DIALOG,
                        inMethDlg = dialogData.ExternButtonCount > 0 ? true : false,
                        expTblDlg = dialogData.IsSingleMenuItem ? true : false,
                    };
                    dialogData.FillSelf(dialogData.SymbolID, hist, IntPtr.Zero);
                    #endregion "Fill Draw Data"

                    // ddDrawData is the same object as dialogData; the form is shown only if
                    // InitialForm succeeds and is disposed on leaving the block.
                    using (SDCDrawItemListForm sdcDrawItemForm = new SDCDrawItemListForm(ddDrawData, true))
                    {
                        if (sdcDrawItemForm.InitialForm())
                        {
                            sdcDrawItemForm.ShowDialog();
                        }
                    }

                    // The filled contents are dropped after the form closes unless the element was
                    // disposed in the meantime.
                    if (ddDrawData != null && !ddDrawData.IsDisposed)
                        dialogData.Destroy(dialogData.SymbolID);
                }
            }
        }
    }
}
