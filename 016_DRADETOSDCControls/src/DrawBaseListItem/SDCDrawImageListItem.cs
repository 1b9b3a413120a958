/*
 * Presents an image draw element as a tappable list row. The row's head text and link style follow
 * the element's data, and tapping the row opens whatever the image links to. The constructor
 * stores the element, registers for update notifications through the base class, and runs Update
 * once so the row is labelled before it is first painted. A tap looks up the linked item and,
 * based on its display type, fills and shows a table list form, shows an edit-display form, or
 * runs a method, then disposes the linked item. Dispose unregisters the notifications and drops
 * the element reference.
 */
using System;
using System.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using DRADETO.SDCControls.Forms;
using SDCModule;
using SDCModule.SDCSupportModule;
using SDCModule.SDCDrawClass;

namespace DRADETO.SDCControls.DrawBaseListItem
{
    public class SDCDrawImageListItem : SDCDrawBaseListItem
    {
        /// <summary>
        /// True only when the draw data is an SDCDrawImage whose link item is non-null; no data, or
        /// any other draw type, gives false.
        /// </summary>
        public bool HasLinkItem
        {
            get
            {
                if (this.ddDrawData != null && this.ddDrawData is SDCDrawImage)
                {
                    SDCDrawImage sdcData = this.ddDrawData as SDCDrawImage;
                    return (sdcData.GetImageLinkItem() != null);
                }
                return false;
            }
        }

        #region Constructor
        public SDCDrawImageListItem(SDCDrawImage baseData)
            : this()
        {
            // Stored before the check so that Update and the tap handler can see the element; a
            // null or already disposed element leaves the row unregistered and unlabelled.
            this.ddDrawData = baseData;
            if (this.ddDrawData != null && !this.ddDrawData.IsDisposed)
            {
                RegisterUpdateEvent();

                // -1 is passed as the symbol ID; this override never reads the symbol ID.
                Update(SDCModule.UpdateType.CONTENT_Draw_Changed, -1);
            }
        }

        /// <summary>
        /// Constructor for don't use.
        /// </summary>
        protected SDCDrawImageListItem()
        {

        }
        #endregion Constructor

        #region Self-defined Functions
        /// <summary>
        /// Sets HeadText from the element's own label and, for an image element, chooses NoLink or
        /// HasLink depending on whether a link item exists. When a link exists and the own label is
        /// null or empty, the link item's label is used instead, e.g. an unlabelled image linked to
        /// an item labelled "Setup" shows "Setup". The return value stays false on every path.
        /// </summary>
        protected override bool Update(SDCModule.UpdateType updateType, int symbolID)
        {
            bool bRet = false;

            if (this.ddDrawData != null && !this.ddDrawData.IsDisposed)
            {
                // Assigned before the image type check, so even a non-image element gets its label
                // as head text.
                this.HeadText = ddDrawData.GetLabel();
                SDCDrawImage drawData = this.ddDrawData as SDCDrawImage;
                if (drawData != null)
                {
                    if (drawData.GetImageLinkItem() == null)
                    {
                        this.ItemStyle = ListItemStyle.NoLink;
                    }
                    else
                    {
                        this.ItemStyle = ListItemStyle.HasLink;
                        if (String.IsNullOrEmpty(this.HeadText))
                        {
                            this.HeadText = drawData.GetImageLinkItem().GetLabel();
                        }
                    }
                    // Repaints so the new head text and style appear; reached only for image
                    // elements.
                    Invalidate();
                }
            }
            return bRet;
        }

        protected override void SDCBaseListItem_Tapped(object sender, EventArgs e)
        {
            if (this.ddDrawData != null && !this.ddDrawData.IsDisposed)
            {
                SDCDrawImage imageData = this.ddDrawData as SDCDrawImage;
                if (imageData != null)
                {

                    // An image linked to a string has nothing to open, so the tap is ignored.
                    if (imageData.IsImageLinkToString())
                    {
                        return;
                    }

                    SDCDrawBase drawData = imageData.GetImageLinkItem();

                    if (drawData != null)
                    {
                        switch (drawData.DisplayType)
                        {
                            case menuItemDrawingStyles.MI_TABLE:
                            case menuItemDrawingStyles.MI_TABLE_WITH_BACKGROUND:
                                // A non-empty draw list still holds earlier contents; destroying
                                // them first lets the fill below start from an empty list.
                                if (drawData.DrawList.Count > 0)
                                {
                                    drawData.Destroy(drawData.SymbolID);
                                }
                                #region "Fill HierList"
                                // Fill flags for the table: inside a dialog path with a dialog
                                // parent and table expansion on, and not in a popup, review or
                                // method dialog.
                                menuHist hist = new menuHist
                                {
                                    dlgInPath = true,
                                    grpDepthHit = false,
                                    inPopMenu = false,
                                    inReview = false,
                                    parentStyle = menuItemDrawingStyles.MI_DIALOG,
                                    inMethDlg = false,
                                    expTblDlg = true,
                                };
                                (drawData as SDCDrawLayout).FillSelfForTable(drawData.SymbolID, hist);
                                #endregion "Fill HierList"

                                // The form is shown modally only when InitialForm succeeds; the
                                // using block disposes it after it closes or when initialization
                                // fails.
                                using (SDCDrawItemListForm sdcDrawItemForm = new SDCDrawItemListForm(drawData, true))
                                {
                                    if (sdcDrawItemForm.InitialForm())
                                    {
                                        sdcDrawItemForm.ShowDialog();
                                    }
                                }
                                // After the dialog closes, the filled contents are destroyed again
                                // unless the item was disposed in the meantime.
                                if (drawData != null && !drawData.IsDisposed) drawData.Destroy(drawData.SymbolID);
                                break;

                            case menuItemDrawingStyles.MI_EDIT_DISP:
                                // If the linked item is not an SDCDrawEditDisplay, the cast gives
                                // null and nothing is shown.
                                SDCDrawEditDisplay displayData = drawData as SDCDrawEditDisplay;
                                if (displayData != null)
                                {
                                    using (SDCDrawEditDisplayForm sdcDrawDisplayForm = new SDCDrawEditDisplayForm(displayData))
                                    {
                                        if (sdcDrawDisplayForm.InitialForm())
                                        {
                                            sdcDrawDisplayForm.ShowDialog();
                                        }
                                    }
                                }
                                break;

                            case menuItemDrawingStyles.MI_METH_BUTTON:
                                SDCDrawMethod methodData = drawData as SDCDrawMethod;
                                if (methodData != null)
                                {
                                    // Runs the method directly; no form is opened for this display
                                    // type.
                                    methodData.ExecuteMethod();
                                }
                                break;
                        }
                        // Reached for every display type, including those that match no case, so
                        // any linked item found on a non-string tap is disposed here.
                        drawData.Dispose();
                        drawData = null;
                    }
                }
            }
        }
        #endregion Self-defined Functions

        #region Dispose

        protected override void Dispose(bool disposing)
        {

            if (disposing)
            {
            }

            // Runs whether or not disposing is true, and before the reference is cleared, so
            // notifications stop before the element is released.
            UnRegisterUpdateEvent();
            this.ddDrawData = null;

            base.Dispose(disposing);
        }

        #endregion Dispose

    }
}
