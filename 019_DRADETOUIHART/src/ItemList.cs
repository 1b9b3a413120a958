/*
 * Shows one level of a HART device menu as a scrolling list form. The constructor turns each child
 * of the menu into a HartItemInfo row, either a submenu or a parameter, and queues background
 * reads for parameters whose values are not yet good. It then wires a ucListBox to page, draw and
 * click those rows. Drawing puts the localized label on the left and the formatted value on the
 * right, shrinking fonts or splitting the row into two lines when both do not fit. Clicking a
 * submenu opens a nested ItemList or a temperature sensor form, while clicking a writable
 * parameter edits a clone in a type-specific dialog, sends the device write command and queues
 * rereads of related parameters. Background reads go through the shared AsyncHartWorker queue,
 * which is cleared when a list opens and again when it closes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DRADETO.Module.Electric;
using SelreFen.Application.Core;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;
using System.Drawing;
using SelreFen.Conversion;
using SelreFen.IO.Log;
using SelreFen.OS.Async;
using SelreFen.OS;
using DRADETO.Core;
using DRADETO.UI.HART.Settings;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HART.Common;
using DRADETO.FieldBus.HARTDD.Parser.Common;
namespace DRADETO.UI.HART
{
    /// <summary>
    /// Borderless 640x480 form holding a title bar, a right-docked toolbar and the page list built
    /// in InitialForm.
    /// </summary>
    public class ItemList : ucForm
    {
        private System.ComponentModel.IContainer components = null;
        private Electricity _Electricity = Electricity.Entity;
        /// <summary>
        /// Backing rows for the page list, in the order of the menu's children. A row's Tag is a
        /// HartMenu for submenus and a Param for parameters; parameter children whose Tag is null
        /// get no row.
        /// </summary>
        private List<HartItemInfo> list = new List<HartItemInfo>();
        private ucListBox pageList = new ucListBox();
        /// <summary>
        /// True only when the channel code is CHA. Background reads, both initial and after edits,
        /// are queued only in that case, so on other channels values that are not good are not
        /// requested from this form.
        /// </summary>
        private bool isInCHAGroup = false;

        ElectricalHartChannel hartChannel = null;

        /// <summary>
        /// Set while a parameter edit runs, so that clicks delivered through nested message loops
        /// (dialogs, Application.DoEvents) are ignored until the edit finishes.
        /// </summary>
        private bool clickDisabled = false;

        public ItemList(HartMenu menu, ElectricalHartChannel channel)
        {
            InitializeComponent();

            this.hartChannel = channel;
            isInCHAGroup = hartChannel.ChannelCode == ElectricalChannelCode.CHA;

            SuspendLayout();

            // The visible title is the raw menu label with underscores shown as spaces; the
            // keyword uses the same DRADETO_HART_ prefix as every string lookup in this form.
            this.titleBar.Title = menu.Label.Replace('_', ' ');
            this.titleBar.LocalizableTitleKeyword = string.Format("DRADETO_HART_{0}", menu.Label);

            InitialForm(menu);

            ResumeLayout(false);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Empties the shared worker queue when this form closes, so reads queued for its rows
            // are dropped.
            AsyncHartWorker.Entity.ClearList();
        }

        private void InitialForm(HartMenu menu)
        {
            // Clears whatever the shared worker still holds, for example reads queued by the
            // parent list that opened this one, before this menu's reads are queued.
            AsyncHartWorker.Entity.ClearList();

            // 构建菜单信息，加载参数要求的所有数据。先加入菜单列表，再逐一添加参数并加入异步队列
            foreach (HartMenu item in menu.ChildMenuList)
            {
                // ditMenu children become navigable rows. Every other child is treated as a
                // parameter, and its Tag is cast to Param, so a Tag of another type throws here.
                if (item.MenuType == MenuType.ditMenu)
                {
                    HartItemInfo info = new HartItemInfo(item.Name, item.Label, true);
                    info.Tag = item;
                    this.list.Add(info);
                }
                else
                {
                    Param param = (Param)item.Tag;
                    if (param == null) continue;
                    HartItemInfo info = new HartItemInfo(item.Name, item.Label, false);
                    info.Tag = param;
                    // IsCanEdit only controls the detail arrow drawn on the row; the click path
                    // checks IsCanWrite on the Param itself.
                    info.IsCanEdit = param.IsCanWrite;
                    this.list.Add(info);

                    #region Hart异步加载参数

                    if (!param.IsGood)
                    {
                        // Only parameters that are not yet good are read. The call is built from
                        // the parameter name, which GetProcessValueTextNew reads back from
                        // call.Param, and the third argument is -1 for dsdev storage and 1
                        // otherwise.
                        XAsyncCall asyncCall = new XAsyncCall(param.Name, GetProcessValueTextNew, param.Storeage == StoreType.dsdev ? -1 : 1, null);
                        if (isInCHAGroup)
                        {
                            AsyncHartWorker.Entity.AddA(asyncCall);
                        }
                    }
                    #endregion
                }
            }
            // Geometry fits the list below the title bar and left of the toolbar: 5 + 530 = 535
            // ends before the toolbar at x 540, and 61 + 419 = 480 matches the client height.
            pageList.AutoScroll = true;
            pageList.Location = new Point(5, 61);
            pageList.Size = new Size(530, 419);
            pageList.ItemHeight = 50;
            pageList.ItemStyle = ListItemStyle.ItemSequence;
            pageList.TotalItemCount = menu.ChildMenuList.Count;
            // Rows are pulled on demand through GetData and painted through DrawItem, so the list
            // box never reads list directly.
            pageList.GetData += new ucListBox.GetDataHandler(PageList_GetPageData);
            pageList.DrawItem += new ucListBox.DrawItemHandler(PageList_OnDrawItem);
            pageList.OnItemClicked = PageList_OnItemClicked;
            // Parent is set last, after every handler is attached, which adds the box to this
            // form's controls.
            pageList.Parent = this;
        }

        private void PageList_OnItemClicked(LBItem lbItem)
        {
            // BindingContext carries the HartItemInfo handed out by PageList_GetPageData. Clicks
            // on rows without one, or while an edit is running, are ignored.
            HartItemInfo itemInfo = lbItem.BindingContext as HartItemInfo;
            if (this.clickDisabled || itemInfo == null) return;
            if (itemInfo.IsMenu)
                MenuItem_Click(itemInfo);
            else
                ParmItem_Click(itemInfo);

        }

        /// <summary>
        /// 获取指定数量的项
        /// </summary>
        /// <param name="index">开始项索引</param>
        /// <param name="count">项数量</param>
        /// <returns>返回项集</returns>
        private List<object> PageList_GetPageData(Int32 index, Int32 count)
        {
            // Clamps the page to the end of list. With 12 items, index 10 and count 5, tempCount
            // is 12 - 10 = 2, so rows 10 and 11 are returned.
            Int32 Sum = list.Count;
            Int32 tempCount = (index + count) > Sum ? (Sum - index) : count;
            List<HartItemInfo> innerList = list.GetRange(index, tempCount);

            // Rows are handed over as plain objects, the type the list box's GetData handler
            // returns.
            return innerList.ConvertAll(x => x as object);
        }

        /// <summary>
        /// 绘制单项
        /// </summary>
        /// <param name="g"></param>
        /// <param name="lbItem"></param>
        private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            // Every row comes from PageList_GetPageData, so the binding is one of this form's
            // HartItemInfo entries.
            HartItemInfo itemInfo = lbItem.BindingContext as HartItemInfo;
            Rectangle lbRect = lbItem.Rect;
            Font lbTextFont = lbItem.TextFont;
            Brush lbTextBrush = lbItem.TextBrush;

            Image arrowImage = null;
            // Only editable rows get the detail arrow; its width is then reserved on the right of
            // the value text in every layout below.
            if (itemInfo.IsCanEdit)
            {
                arrowImage = ImagesManager.DetailArrow;
            }

            int detailWidth = 0;
            int detailHeight = 0;
            if (arrowImage != null)
            {
                detailWidth = arrowImage.Width;
                detailHeight = arrowImage.Height;
                // The arrow sits 2 pixels in from the right edge and is centered vertically: in a
                // 50-pixel row with a 20-pixel image, its top is at Top + 15.
                GraphicsHelper.DrawImageWithDefaultColorKey(g, arrowImage, new Rectangle(lbRect.Left + lbRect.Width - 2 - arrowImage.Width, lbRect.Top + (lbRect.Height - arrowImage.Height) / 2, arrowImage.Width, arrowImage.Height), Alignment.MiddleRight);
            }

            //绘制文本
            string key = string.Format("DRADETO_HART_{0}", itemInfo.Label.Trim());
            // Left text is looked up with the DRADETO_HART_ prefix and the trimmed label.
            string leftText = StringsManager.GetString(key);
            string rightText = string.Empty;

            if (!itemInfo.IsMenu && itemInfo.Tag != null)
            {
                Param param = (Param)itemInfo.Tag;
                // Value text comes from Param.ToString, with null treated as empty and trailing
                // spaces removed before it is measured.
                rightText = param.ToString();
                if (rightText == null) rightText = string.Empty;
                rightText = rightText.TrimEnd();

                if (param is EnumParam || param is PropertyEnumParam)
                {
                    // Enum values are localized with the same prefix; when no translation is
                    // found, underscores in the raw value become spaces.
                    string enumInitKey = string.Format("DRADETO_HART_{0}", rightText);
                    string enumInitValue = StringsManager.GetString(enumInitKey);
                    rightText = string.IsNullOrEmpty(enumInitValue) ? rightText.Replace('_', ' ') : enumInitValue;
                }
                else if (param is DateParam)
                {
                    try
                    {
                        // Dates are rendered again through DateTimeEx.ToDateString; text that does
                        // not parse keeps the ToString form.
                        rightText = DateTimeEx.ToDateString(DateTime.Parse(rightText));
                    }
                    catch
                    {
                    }
                }
                else if (param is SingleParam || param is DoubleParam)
                {
                    try
                    {
                        // Floating values are parsed again from ToString and shown with
                        // TextConverter.Format(value, 4); a parse failure keeps the raw text.
                        double value = double.Parse(param.ToString());
                        rightText = TextConverter.Format(value, 4);
                    }
                    catch
                    {
                    }
                }

                // An empty value lets the label use the whole row.
                if (string.IsNullOrEmpty(rightText))
                {
                    g.DrawString(leftText, lbTextFont, lbTextBrush, new Rectangle(lbRect.Left, lbRect.Top, lbRect.Width, lbRect.Height), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleLeftFormat);
                }
                else
                {
                    SizeF totalSize = g.MeasureString(leftText + rightText, lbTextFont);
                    SizeF leftSize = g.MeasureString(leftText, lbTextFont);
                    SizeF rightSize = g.MeasureString(rightText, lbTextFont);
                    // The label gets the left half of the row and the value the right half minus
                    // the arrow and a 5-pixel gap. For a 530-pixel row with a 20-pixel arrow,
                    // leftWidth is 265 and rightWidth is 265 - 20 - 5 = 240.
                    int leftWidth = lbRect.Width / 2;
                    int rightWidth = lbRect.Width / 2 - detailWidth - 5;
                    // Fonts are shrunk or the row split only when label plus value exceed the row
                    // width less arrow and gap; otherwise both are drawn side by side in the base
                    // font.
                    if (totalSize.Width > lbRect.Width - detailWidth - 5)//换行
                    {
                        bool isLineChanged = false;
                        bool isSecondFont = false;
                        Font newLeftFont = lbTextFont;
                        Font newRightFont;
                        #region 确定左右字体大小
                        // Shrinks the label font one point per pass while it is wider than half
                        // the row, for at most two passes. Each pass creates a Font; from the
                        // second pass on, the previous intermediate font is disposed, and the base
                        // lbTextFont is never disposed.
                        while (leftSize.Width > leftWidth)
                        {
                            newRightFont = newLeftFont;
                            newLeftFont = new Font(newRightFont.Name, newRightFont.Size - 1, newRightFont.Style);
                            leftSize = g.MeasureString(leftText, newLeftFont);

                            if (isSecondFont)
                            {
                                newRightFont.Dispose();
                                newRightFont = null;
                            }
                            else
                                isSecondFont = true;

                            // Example: a 12-point base gives 11 and then 10 points; if the label
                            // at 10 points is still wider than leftWidth, the row switches to two
                            // lines.
                            if (lbTextFont.Size - newLeftFont.Size == 2)
                                if (leftSize.Width > leftWidth)
                                {
                                    isLineChanged = true;
                                    break;
                                }
                        }
                        bool isThirdFont = false;
                        Font newRightFont1 = lbTextFont;
                        // The value font starts again from the base font and shrinks the same way,
                        // also by at most two points. This runs even when the label has already
                        // forced two lines, because the value's font is used in both layouts.
                        while (rightSize.Width > rightWidth && lbTextFont.Size - newRightFont1.Size < 2)
                        {
                            newRightFont = newRightFont1;
                            newRightFont1 = new Font(newRightFont.Name, newRightFont.Size - 1, newRightFont.Style);
                            rightSize = g.MeasureString(rightText, newRightFont1);

                            // Intermediate value fonts are disposed the same way as the label's,
                            // keeping the base font untouched.
                            if (isThirdFont)
                            {
                                newRightFont.Dispose();
                                newRightFont = null;
                            }
                            else
                                isThirdFont = true;

                            if (lbTextFont.Size - newRightFont1.Size == 2)
                                if (rightSize.Width > rightWidth)
                                {
                                    isLineChanged = true;
                                    break;
                                }
                        }
                        #endregion

                        // Single line: the label goes in the left half and the value right-aligned
                        // in the right half, each in its possibly smaller font.
                        if (!isLineChanged)
                        {
                            g.DrawString(leftText, newLeftFont, lbTextBrush, new Rectangle(lbRect.Left, lbRect.Top, leftWidth, lbRect.Height), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleLeftFormat);
                            g.DrawString(rightText, newRightFont1, lbTextBrush, new Rectangle(lbRect.Left + (lbRect.Width / 2), lbRect.Top, rightWidth, lbRect.Height), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleRightFormat);
                        }
                        else
                        {
                            // Two lines: the label fills the top half and the value the bottom
                            // half, right-aligned short of the arrow. The isSecondFont and
                            // isThirdFont flags are true only when a new font replaced the base,
                            // so only created fonts are disposed.
                            g.DrawString(leftText, newLeftFont, lbTextBrush, new Rectangle(lbRect.Left, lbRect.Top, lbRect.Width, lbRect.Height / 2), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleLeftFormat);
                            if (isSecondFont) newLeftFont.Dispose();
                            g.DrawString(rightText, newRightFont1, lbTextBrush, new Rectangle(lbRect.Left, lbRect.Top + lbRect.Height / 2, lbRect.Width - detailWidth - 5, lbRect.Height / 2), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleRightFormat);
                            if (isThirdFont) newRightFont1.Dispose();
                        }
                    }
                    else//不换行
                    {
                        // Enough room: the label takes its measured width plus one pixel, and the
                        // value gets the rest of the row less arrow and gap, right-aligned.
                        leftWidth = (int)leftSize.Width + 1;
                        rightWidth = (int)rightSize.Width + 1;
                        g.DrawString(leftText, lbTextFont, lbTextBrush, new Rectangle(lbRect.Left, lbRect.Top, leftWidth, lbRect.Height), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleLeftFormat);
                        g.DrawString(rightText, lbTextFont, lbTextBrush, new Rectangle(lbRect.Left + leftWidth, lbRect.Top, lbRect.Width - leftWidth - detailWidth - 5, lbRect.Height), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleRightFormat);
                    }
                }
            }
            else
            {
                // Menu rows, and parameter rows without a Tag, show only the label.
                g.DrawString(leftText, lbTextFont, lbTextBrush, new Rectangle(lbRect.Left, lbRect.Top, lbRect.Width, lbRect.Height), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleLeftFormat);
            }
        }


        /// <summary>
        /// 改变一个菜单项的颜色
        /// </summary>
        private bool PageList_OnDrawActiveItem(int rowIndex, HartItemInfo bindObj, bool active)
        {
            // Reports a row as active only when no edit is running and the row is editable.
            return !this.clickDisabled && bindObj.IsCanEdit;
        }


        private void MenuItem_Click(HartItemInfo sender)
        {
            HartMenu menu = (HartMenu)sender.Tag;
            if (menu != null)
            {
                // On temperature devices the SensorMenu opens a dedicated sensor settings form.
                // Every other submenu opens a nested ItemList modally, whose constructor clears
                // the shared worker queue and whose OnClosed clears it again.
                if (((HartCommonDevice)hartChannel.HART.OnlineHartDDDevice).IsTemperatureHart
                    && menu.Name.Equals("SensorMenu", StringComparison.OrdinalIgnoreCase))
                {
                    // Before the sensor form opens, the device is polled again at its known
                    // address. No answer, or an identifier that differs from the online device,
                    // shows a reconnect message and restarts channel polling and reading instead
                    // of opening the form.
                    HartUniversalDevice noPmcDevice = hartChannel.HART.StartPolling(((HartUniversalDevice)hartChannel.HART.OnlineHartDDDevice).PollingAddress);
                    if (noPmcDevice == null || !noPmcDevice.IdentifierInfo.IsEqual(((HartUniversalDevice)hartChannel.HART.OnlineHartDDDevice).IdentifierInfo))
                    {
                        Sound.Error();
                        IMessageBox.Show(StringsManager.GetString("SDC_Device_Reconnect_Message"), StringsManager.GetString("SDC_Device_Reconnect_Title"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                        hartChannel.StartToPollDevice();
                        hartChannel.RestartToReadHart();
                        return;
                    }
                    // The sensor form is loaded under a waiting box: InitialForm succeeding maps
                    // to OK, and only then is the form shown. The using block disposes it either
                    // way.
                    using (TemperatureSensorSettingsForm tssf = new TemperatureSensorSettingsForm(menu, hartChannel))
                    {
                        string message = StringsManager.GetString("DRADETO_HART_Reading_SensorsInfo");
                        string title = StringsManager.GetString("DRADETO_HART");
                        DialogResult rs = IWaitingMessageBox.Show(message, title, (IWaitingMessageBox msgbox) =>
                        {
                            DialogResult result = DialogResult.Cancel;
                            if (tssf.InitialForm())
                                result = DialogResult.OK;
                            return result;
                        });
                        if (rs == DialogResult.OK)
                        {
                            tssf.ShowDialog();
                        }
                    }
                }
                else
                {
                    using (ItemList itemList = new ItemList(menu, hartChannel))
                    {
                        itemList.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// 变更设置项的链表点击事件
        /// </summary>
        private void ParmItem_Click(HartItemInfo sender)
        {
            try
            {
                // Menu rows are routed to MenuItem_Click, so the Tag here is a parameter; a null
                // or read-only one ends the click at once.
                Param p = (Param)sender.Tag;

                if (p == null || !p.IsCanWrite) return;

                bool refreshNeeded = false;
                // Cleared after the catch block, so clicks are enabled again whether the edit
                // succeeds, is cancelled or throws.
                this.clickDisabled = true;

                // Editors receive the result of p.Clone() rather than the row's Param, and
                // FreshRelatedItem reads its related lists from that same object.
                Param param = p.Clone();
                // Dispatch uses the runtime type's simple name. A type with any other name matches
                // no case, so nothing is edited and refreshNeeded stays false.
                switch (param.GetType().Name)
                {
                    case "AsciiParam":
                    case "PAsciiParam":
                        refreshNeeded = EditStringParam(param);
                        break;
                    case "BitEnumParam":
                    case "EnumParam":
                        refreshNeeded = EditEnumParam(param);
                        break;
                    case "UnitEnumParam":
                        refreshNeeded = EditEnumParam(param);
                        break;
                    case "SingleParam":
                        // Single and double values both pass through float.Parse of their text
                        // with the full float range as default bounds; text that does not parse
                        // throws to the catch below.
                        refreshNeeded = EditNumericParam(param, TextStyle.Number, float.Parse(param.ToString()), float.MinValue, float.MaxValue);
                        break;
                    case "DoubleParam":
                        refreshNeeded = EditNumericParam(param, TextStyle.Number, float.Parse(param.ToString()), float.MinValue, float.MaxValue);
                        break;
                    case "Int8Param":
                        // Integer types pass their own default bounds, for example 0 to 65535 for
                        // UInt16Param; a parameter's own limits replace them in EditNumericParam.
                        refreshNeeded = EditNumericParam(param, TextStyle.Integer, float.Parse(param.ToString()), -127, 127);
                        break;
                    case "Int16Param":
                        refreshNeeded = EditNumericParam(param, TextStyle.Integer, float.Parse(param.ToString()), -32767, 32767);
                        break;
                    case "UInt8Param":
                        refreshNeeded = EditNumericParam(param, TextStyle.Integer, float.Parse(param.ToString()), 0, 255);
                        break;
                    case "UInt16Param":
                        refreshNeeded = EditNumericParam(param, TextStyle.Integer, float.Parse(param.ToString()), 0, 65535);
                        break;
                    case "UInt24Param":
                        refreshNeeded = EditNumericParam(param, TextStyle.Integer, float.Parse(param.ToString()), 0, 16777215);
                        break;
                    case "DateParam":
                        refreshNeeded = EditDateParam(param);
                        break;
                    case "TimeParam":
                        refreshNeeded = EditTimeParam(param);
                        break;
                    case "PropertyParam":
                        refreshNeeded = EditPropertyParam(param);
                        break;
                    case "PropertyEnumParam":
                        refreshNeeded = EditPropertyEnumParam(param);
                        break;
                }

                // Lets pending window messages run after the dialog closes, before related reads
                // are queued and the list is repainted.
                Application.DoEvents();
                if (refreshNeeded)
                    FreshRelatedItem(param);
                pageList.Update();
                // SetParamValue opens the splash box before sending; it is closed here after the
                // refresh, and also in the catch so an exception does not leave it open.
                ISplashingBox.CloseBox();
            }
            catch (Exception ex)
            {
                // Exceptions from parsing, editing or sending are logged as fatal and swallowed,
                // so the form stays open.
                LogHelper.WriteFatal(this.GetType(), ex.ToString());
                ISplashingBox.CloseBox();
            }
            this.clickDisabled = false;
        }

        /// <summary>
        /// Queues rereads after a successful write. Refresh-related parameters that are not good
        /// are queued only when one of this list's rows holds them, through GetProcessValueTextNew,
        /// which repaints the list.
        /// </summary>
        private void FreshRelatedItem(Param param)
        {
            if (param.RefreshRelatedParams != null && param.RefreshRelatedParams.Count > 0)
            {
                if (param.RefreshRelatedParams != null)
                {
                    foreach (Param item in param.RefreshRelatedParams)
                    {
                        if (!item.IsGood)
                        {
                            foreach (HartItemInfo info in list)
                            {
                                if (info.IsMenu || info.Tag == null) continue;
                                // Reference comparison: the related Param must be the very object
                                // stored as the row's Tag, and each matching row queues its own
                                // call.
                                if (info.Tag == item)
                                {
                                    XAsyncCall asyncCall = new XAsyncCall(item.Name, GetProcessValueTextNew, 1, null);
                                    if (isInCHAGroup)
                                        AsyncHartWorker.Entity.AddA(asyncCall);
                                }
                            }

                        }
                    }
                }
            }
            // Unit-related parameters that are not good are queued whether or not a row shows
            // them, through GetRelatedParamFresh, which does not repaint.
            if (param.UnitRelatedParams != null && param.UnitRelatedParams.Count > 0)
            {
                if (param.UnitRelatedParams != null)
                {
                    foreach (Param item in param.UnitRelatedParams)
                    {
                        if (!item.IsGood)
                        {
                            XAsyncCall asyncCall = new XAsyncCall(item.Name, GetRelatedParamFresh, 1, null);
                            if (isInCHAGroup)
                                AsyncHartWorker.Entity.AddA(asyncCall);
                        }
                    }
                }
            }
        }


        #region 修改参数
        /// <summary>
        /// The keypad starts with the trimmed current text and limits input to the parameter's
        /// Size. The title uses the localized label when the lookup returns text, otherwise the
        /// label with underscores as spaces; every editor here builds its title this way.
        /// </summary>
        private bool EditStringParam(Param param)
        {
            using (KeypadBox keypad = new KeypadBox(false, false))
            {
                string label = param.Label.Replace('_', ' ');
                string str = StringsManager.GetString(string.Format("DRADETO_HART_{0}", param.Label));
                if (!String.IsNullOrEmpty(str))
                {
                    label = str;
                }
                keypad.Title = label;

                keypad.PadText = param.ToString().Trim();
                keypad.MaxLength = (int)param.Size;
                if (keypad.ShowDialog() == DialogResult.OK)
                {
                    if (SetParamValue(param, keypad.PadText))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Only EnumParam instances are edited. BitEnumParam and UnitEnumParam arrive here from the
        /// switch and continue only if they are EnumParam subclasses.
        /// </summary>
        private bool EditEnumParam(Param param)
        {
            EnumParam p = param as EnumParam;
            if (p == null) return false;

            Dictionary<uint, string> tables = new Dictionary<uint, string>();

            if (p.Tables == null || p.Tables.Count == 0)
                return false;
            // For PVUnit the choices depend on the device category. Each table key is mapped to a
            // system unit id, which is parsed into a Unit so its kind can be tested.
            if (param.Name.Equals("PVUnit", StringComparison.OrdinalIgnoreCase))
            {
                int systemUnitId = -1;
                Unit pUnit = null;
                switch (((HartUniversalDevice)hartChannel.HART.OnlineHartDDDevice).DeviceCategory)
                {
                    // Temperature devices are offered only electric and temperature units; other
                    // units are left out.
                    case HDeviceCategory.Temperature:
                        foreach (uint unitId in p.Tables.Keys)
                        {
                            HUnitMaps.GetSystemUnitId((ushort)unitId, out systemUnitId);
                            pUnit = Unit.ParseText(systemUnitId.ToString());
                            if (pUnit is ElectricUnit || pUnit is TemperatureUnit)
                            {
                                tables.Add(unitId, p.Tables[unitId]);
                            }
                            pUnit = null;
                            systemUnitId = -1;
                        }
                        break;
                    // Pressure devices are offered only pressure units.
                    case HDeviceCategory.Pressure:
                        foreach (uint unitId in p.Tables.Keys)
                        {
                            HUnitMaps.GetSystemUnitId((ushort)unitId, out systemUnitId);
                            pUnit = Unit.ParseText(systemUnitId.ToString());
                            if (pUnit is PressureUnit)
                            {
                                tables.Add(unitId, p.Tables[unitId]);
                            }
                            pUnit = null;
                            systemUnitId = -1;
                        }
                        break;
                    // Other categories keep every unit. Those matching the kind set by
                    // Hart.DEFUALT_DEVICE_CATEGORY go into tables first, and the rest are
                    // collected in otherDic and appended afterwards.
                    default:
                        Dictionary<uint, string> otherDic = new Dictionary<uint, string>();
                        foreach (uint unitId in p.Tables.Keys)
                        {
                            HUnitMaps.GetSystemUnitId((ushort)unitId, out systemUnitId);
                            pUnit = Unit.ParseText(systemUnitId.ToString());
                            if (Hart.DEFUALT_DEVICE_CATEGORY == HDeviceCategory.Pressure)
                            {
                                if (pUnit is PressureUnit)
                                {
                                    tables.Add(unitId, p.Tables[unitId]);
                                }
                                else
                                    otherDic.Add(unitId, p.Tables[unitId]);
                            }
                            else
                            {
                                if (pUnit is ElectricUnit || pUnit is TemperatureUnit)
                                {
                                    tables.Add(unitId, p.Tables[unitId]);
                                }
                                else
                                    otherDic.Add(unitId, p.Tables[unitId]);
                            }
                            pUnit = null;
                            systemUnitId = -1;
                        }

                        foreach (uint unitId in otherDic.Keys)
                        {
                            tables.Add(unitId, otherDic[unitId]);
                        }
                        break;
                }
            }
            else
                tables = p.Tables;

            if (tables != null && tables.Count > 0)
            {
                using (EnumEditForm enumEdit = new EnumEditForm(tables))
                {
                    string label = param.Label.Replace('_', ' ');
                    string str = StringsManager.GetString(string.Format("DRADETO_HART_{0}", param.Label));
                    if (!String.IsNullOrEmpty(str))
                    {
                        label = str;
                    }
                    enumEdit.Title = label;
                    // The dialog preselects the current value, and the chosen key is what
                    // SetParamValue sends.
                    enumEdit.SelectValue = p.Value;

                    if (enumEdit.ShowDialog() == DialogResult.OK)
                    {
                        if (SetParamValue(param, enumEdit.SelectValue))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The caller's bounds apply unless the parameter has limits. A NaN limit means that side
        /// is open, and the title suffix shows what remains: Lower NaN with Upper 100 gives "(&lt;=
        /// 100)", Lower 0 with Upper NaN gives "(&gt;= 0)", and both set gives "(0 ~ 100)".
        /// </summary>
        private bool EditNumericParam(Param param, TextStyle style, float value, float lower, float upper)
        {
            using (NumericBox numBox = new NumericBox())
            {
                numBox.Style = style;
                numBox.Value = value;
                if (style == TextStyle.Number)
                {
                    numBox.Decimals = 4;
                }
                else if (style == TextStyle.Integer)
                {
                    numBox.Decimals = 0;
                }
                numBox.LowLimit = lower;
                numBox.HighLimit = upper;
                string limitStr = string.Empty;
                if (param.HasLimit)
                {
                    numBox.LowLimit = param.Lower;
                    numBox.HighLimit = param.Upper;
                    if (float.IsNaN(param.Lower))
                    {
                        numBox.LowLimit = float.MinValue;
                        limitStr = string.Format("(<= {0})", numBox.HighLimit);
                    }
                    if (float.IsNaN(param.Upper))
                    {
                        numBox.HighLimit = float.MaxValue;
                        limitStr = string.Format("(>= {0})", numBox.LowLimit);
                    }
                    else if (!float.IsNaN(param.Lower))
                        limitStr = string.Format("({0} ~ {1})", numBox.LowLimit, numBox.HighLimit);
                }
                string label = param.Label.Replace('_', ' ');
                string str = StringsManager.GetString(string.Format("DRADETO_HART_{0}", param.Label));
                if (!String.IsNullOrEmpty(str))
                {
                    label = str;
                }
                numBox.Title = string.Format("{0}{1}", label, limitStr);
                if (numBox.ShowDialog() == DialogResult.OK)
                {
                    // Integer styles send the value cast to int, so 12.0 goes out as "12" rather
                    // than in the float's own text form.
                    string value1 = numBox.Value.ToString();
                    if (style == TextStyle.Integer)
                    {
                        value1 = ((int)numBox.Value).ToString();
                    }
                    if (SetParamValue(param, value1))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool EditDateParam(Param param)
        {
            DateParam p = param as DateParam;
            if (p == null) return false;
            // The picker starts at the parameter's Date, and the Date of the chosen DateTimeEx is
            // sent.
            using (DateEditForm datePicker = new DateEditForm(false, new DateTimeEx(p.Date)))
            {
                string label = p.Label.Replace('_', ' ');
                string str = StringsManager.GetString(string.Format("DRADETO_HART_{0}", param.Label));
                if (!String.IsNullOrEmpty(str))
                {
                    label = str;
                }
                datePicker.Title = label;
                if (datePicker.ShowDialog() == DialogResult.OK)
                {
                    if (SetParamValue(param, datePicker.CurrentDateEx.Date))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool EditTimeParam(Param param)
        {
            TimeParam p = param as TimeParam;
            if (p == null) return false;
            // Time parameters hold milliseconds; the picker edits a TimeSpan built from them, and
            // the TimeSpan itself is passed to SetParamValue.
            using (TimeSpanEditForm timePicker = new TimeSpanEditForm(TimeSpan.FromMilliseconds(p.Millisecond)))
            {
                string label = param.Label.Replace('_', ' ');
                string str = StringsManager.GetString(string.Format("DRADETO_HART_{0}", param.Label));
                if (!String.IsNullOrEmpty(str))
                {
                    label = str;
                }
                timePicker.Title = label;
                if (timePicker.ShowDialog() == DialogResult.OK)
                {
                    if (SetParamValue(param, timePicker.TimeSpan))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool EditPropertyEnumParam(Param param)
        {
            PropertyEnumParam p = param as PropertyEnumParam;
            if (p == null) return false;

            // A PropertyEnumParam that has unit-related parameters is not edited here and returns
            // false.
            if (p.UnitRelatedParams == null || p.UnitRelatedParams.Count == 0)
            {
                using (EnumEditForm enumEdit = new EnumEditForm(p.Tables))
                {
                    string label = param.Label.Replace('_', ' ');
                    string str = StringsManager.GetString(string.Format("DRADETO_HART_{0}", param.Label));
                    if (!String.IsNullOrEmpty(str))
                    {
                        label = str;
                    }
                    enumEdit.Title = label;

                    enumEdit.SelectValue = Convert.ToUInt32(p.Value);

                    if (enumEdit.ShowDialog() == DialogResult.OK)
                    {
                        // The selected key is narrowed to a byte before it is written.
                        if (SetParamValue(param, (byte)enumEdit.SelectValue))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private bool EditPropertyParam(Param param)
        {
            PropertyParam p = param as PropertyParam;
            if (p == null) return false;

            // Only a byte-valued property is edited; any other value type reaches the final return
            // false.
            switch (p.Value.GetType().ToString())
            {
                case "System.Byte":
                    using (NumericBox numBox = new NumericBox())
                    {
                        numBox.Style = TextStyle.Integer;
                        numBox.Value = Convert.ToSingle(p.Value);
                        numBox.Decimals = 0;
                        // Defaults to -127 to 127 unless the parameter has limits, and the entered
                        // value is cast to byte before sending.
                        numBox.LowLimit = -127;
                        numBox.HighLimit = 127;
                        string limitStr = string.Empty;
                        if (param.HasLimit)
                        {
                            numBox.LowLimit = param.Lower;
                            numBox.HighLimit = param.Upper;
                            limitStr = string.Format("({0} ~ {1})", numBox.LowLimit, numBox.HighLimit);
                        }
                        string label = param.Label.Replace('_', ' ');
                        string str = StringsManager.GetString(string.Format("DRADETO_HART_{0}", param.Label));
                        if (!String.IsNullOrEmpty(str))
                        {
                            label = str;
                        }
                        numBox.Title = string.Format("{0}{1}", label, limitStr);
                        if (numBox.ShowDialog() == DialogResult.OK)
                        {
                            byte num = (byte)numBox.Value;
                            if (SetParamValue(param, num))
                            {
                                return true;
                            }
                        }
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// 向下发送参数值
        /// </summary>
        /// <param name="param"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool SetParamValue(Param param, object data)
        {
            // Returns true only when the device answers without error. A missing write command, or
            // a zero result from SetValue, stops before anything is sent. GetRequestData is called
            // after SetValue has taken the new data.
            if (param == null || param.WriteCommand == null)
                return false;

            if (param.SetValue(data) == 0)
                return false;

            // On success the splash stays open for ParmItem_Click to close after refreshing; on
            // error it is closed here before the message box appears.
            ISplashingBox.ShowBox(this, StringsManager.GetString("DRADETO_HART_Apply_Setting"), StringsManager.GetString("DRADETO_HART"));
            Application.DoEvents();
            HartError error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.WriteCommand, param.WriteCommand.GetRequestData());
            if (error.IsNoError)
            {
                return true;
            }
            else
            {
                // Error text is localized by the response code's description, falling back to the
                // description itself. Device status codes are shown with an information icon, all
                // others as warnings.
                ResponseCode resCode = hartChannel.HART.OnlineHartDDDevice.GetResponseCode(error, param.WriteCommand);
                string errorInfo = StringsManager.GetString("DRADETO_HART_Error_" + resCode.Description);

                ISplashingBox.CloseBox();
                IMessageBox.Show(string.IsNullOrEmpty(errorInfo) ? resCode.Description : errorInfo, StringsManager.GetString("DRADETO_HART"),
                    MessageBoxButtons.OK,
                    resCode.CodeType == ResponseCodeClass.devReportStatus ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
            }
            return false;
        }
        #endregion


        #region 异步加载菜单参数，或刷新菜单

        /// <summary>
        /// Runs as a worker callback: finds the named parameter on the online device and succeeds
        /// at once if it is already good. Otherwise it sends the read command and succeeds only if
        /// no error is reported and the parameter is then good. A HartException yields Fail.
        /// </summary>
        public void GetProcessValueTextNew(XAsyncCall call, out XAsyncCallResult callResult)
        {
            string param_name = (string)call.Param;
            callResult = XAsyncCallResult.Fail;
            try
            {
                Param param = hartChannel.HART.OnlineHartDDDevice.FindParam(param_name);
                if (param.IsGood) { callResult = XAsyncCallResult.Success; return; }
                if (param.ReadCommand != null)
                {
                    HartError error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand);
                    if (error.IsNoError && param.IsGood)
                    {
                        callResult = XAsyncCallResult.Success;
                    }
                }
            }
            catch (HartException)
            {
                callResult = XAsyncCallResult.Fail;
            }
            finally
            {
                // Runs on every exit, including the early return and exceptions, so the list
                // repaints on the UI thread with whatever value is now stored.
                UIHelper.UIThread(this, () =>
                {
                    pageList.Update();
                }, () =>
                {
                });
            }
        }

        /// <summary>
        /// Same read as GetProcessValueTextNew but without repainting, used for unit-related
        /// parameters that may have no row in this list.
        /// </summary>
        public void GetRelatedParamFresh(XAsyncCall call, out XAsyncCallResult callResult)
        {
            string param_name = (string)call.Param;
            callResult = XAsyncCallResult.Fail;
            try
            {
                Param param = hartChannel.HART.OnlineHartDDDevice.FindParam(param_name);
                if (param.IsGood) { callResult = XAsyncCallResult.Success; return; }
                if (param.ReadCommand != null)
                {
                    HartError error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand);
                    if (error.IsNoError && param.IsGood)
                    {
                        callResult = XAsyncCallResult.Success;
                    }
                }
            }
            catch (HartException)
            {
                callResult = XAsyncCallResult.Fail;
            }
        }

        #endregion

        /// <summary>
        /// Opens a modal list for the menu and disposes it when closed; a null menu or channel does
        /// nothing.
        /// </summary>
        public static void ShowSetupForm(HartMenu menu, ElectricalHartChannel channel)
        {
            if (menu != null && channel != null)
            {
                using (ItemList frmListBoxSetup = new ItemList(menu, channel))
                {
                    frmListBoxSetup.ShowDialog();
                }
            }
        }


        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        /// <summary>
        /// Creates only the title bar and a right-docked toolbar without title buttons. The page
        /// list is added by InitialForm, and the title text is set by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            titleBar = new DRADETO.UI.Components.ucTitleBar();
            toolBar = new DRADETO.UI.Components.ucToolBar();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            titleBar.Image = null;
            titleBar.LocalizableTitleKeyword = "";
            titleBar.Location = new System.Drawing.Point(0, 0);
            titleBar.Name = "titleBar";
            titleBar.TabIndex = 1;
            titleBar.Title = "";
            // 
            // toolBar
            // 
            toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            toolBar.Location = new System.Drawing.Point(540, 0);
            toolBar.Name = "toolBar";
            toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // ItemList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ItemList";
            this.Text = "DeviceSetup";
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
