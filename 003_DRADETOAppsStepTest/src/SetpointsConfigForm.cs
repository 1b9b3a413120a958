/*
 * Lists the stored step configurations read from the setpoints JSON. The user can either open one
 * for editing or overwrite one with the current configuration. The constructor loads the JSON once
 * into json and wires a list box to GetData, DrawItem and GetTailImage; isViewMode chooses which
 * click handler and title are used. The list items are the AutoStepConfig objects inside json
 * itself, so the save handler edits an item in place and writes the whole JSON back.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using DRADETO.Resources;
using DRADETO.UI.Base.Application.StepTest;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using SelreFen.Application.Core;

namespace DRADETO.Apps.StepTest
{
    public partial class SetpointsConfigForm : ucForm
    {
        ucTitleBar titleBar;
        ucToolBar toolBar;
        ucListBox listBox = null;

        /// <summary>
        /// Configuration that save mode copies into the chosen slot; the view-mode handler does not
        /// read it.
        /// </summary>
        private AutoStepConfig mStepConfig;

        /// <summary>
        /// In-memory copy of the setpoints file. It is loaded in the constructor and written back
        /// by SetpointsJsonHelper.SaveJson after an overwrite.
        /// </summary>
        private SetpointsJson json;

        public SetpointsConfigForm(bool isViewMode,
                                    AutoStepConfig stepConfig)
        {
            InitializeComponent();

            SetpointsJsonHelper.ReadJson(out json);

            mStepConfig = stepConfig;

            this.SuspendLayout();
            // 列表
            listBox = new ucListBox(true);
            listBox.GetData = new ucListBox.GetDataHandler(GetData);
            listBox.DrawItem = new ucListBox.DrawItemHandler(DrawItem);
            // View mode opens the clicked configuration for editing; save mode overwrites the
            // clicked slot with mStepConfig.
            if (isViewMode)
            {
                // 查看模式
                listBox.OnItemClicked = new ucListBox.OnItemClickedHanlder(OnItemClicked);
                titleBar.LocalizableTitleKeyword = "DRADETO_Step_LoadConfigs";
            }
            else
            {
                listBox.OnItemClicked = new ucListBox.OnItemClickedHanlder(OnItemClicked_SelectItem);
                titleBar.LocalizableTitleKeyword = "DRADETO_Step_SaveToConfigs";
            }
            listBox.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
            listBox.Location = new Point(0, 60);
            listBox.Size = new Size(540, 420);
            listBox.Visible = true;
            // The item count is taken from the entry count once, at construction.
            listBox.TotalItemCount = json.StepConfigs.Count;
            listBox.Parent = this;
            this.ResumeLayout(false);
        }

        #region Private Methods

        /// <summary>
        /// Item绘制委托函数.
        /// </summary>
        /// <remarks>
        /// 每条记录显示两行内容：
        /// 1. 编号(左) ~~~ 配置日期(右)
        /// 2. 描述(左)
        /// </remarks>
        /// <param name="g"></param>
        /// <param name="lbItem"></param>
        private void DrawItem(Graphics g,
                              LBItem lbItem)
        {
            // The drawing area leaves 10 pixels free on the right of the item.
            Rectangle itemRect = new Rectangle(lbItem.Rect.X,
                                               lbItem.Rect.Y,
                                               lbItem.Rect.Width - 10,
                                               lbItem.Rect.Height);

            AutoStepConfig info = lbItem.BindingContext as AutoStepConfig;
            Font headerFont = lbItem.TextFont;
            Font detailFont = lbItem.SecondTextFont;
            Brush textBrush = lbItem.TextBrush;

            int halfItemWidth = (itemRect.Width - lbItem.TailImage.Width) / 2;
            int halfItemHeight = itemRect.Height / 2;

            // The number goes in the upper-left quarter and the description in the lower-left
            // quarter. The date is drawn across the full height of the right half.
            g.DrawString(info.Number.ToString(),
                         headerFont,
                         textBrush,
                         new Rectangle(itemRect.Left,
                                       itemRect.Top,
                                       itemRect.Width / 2,
                                       itemRect.Height / 2),
                         ucGenericPageList<AutoStepConfig, AutoStepConfig>.MiddleLeftFormat
                         );

            string configDate = string.Format("{0}", info.Description);

            g.DrawString(configDate,
                         headerFont,
                         textBrush,
                         new Rectangle(itemRect.Left, itemRect.Top + itemRect.Height / 2,
                                       itemRect.Width / 2,
                                       itemRect.Height / 2),
                         ucGenericPageList<AutoStepConfig, AutoStepConfig>.MiddleLeftFormat
                         );

            // A DateTime.MinValue date marks a slot that has no saved date and is shown as a dash
            // placeholder instead.
            string text = info.ConfigDate == DateTime.MinValue ? string.Format("------ --:--") : info.ConfigDate.ToDateTimeString(" ");

            g.DrawString(text,
                         headerFont,
                         textBrush,
                         new Rectangle(itemRect.Left + itemRect.Width / 2, itemRect.Top,
                                       itemRect.Width / 2 - 10,
                                       itemRect.Height),
                         ucGenericPageList<AutoStepConfig, AutoStepConfig>.MiddleRightFormat
                         );
        }

        /// <summary>
        /// 获取条目数据.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private List<object> GetData(int index, int count)
        {
            List<object> dataList = null;
            // Every stored configuration is returned as the same reference cast to object.
            // DrawItem and the click handlers can therefore cast BindingContext back and change
            // the stored entry directly. The index and count arguments do not narrow the list.
            dataList = json.StepConfigs.ConvertAll((info) => info as object);
            return dataList;
        }
        #endregion

        /// <summary>
        /// Item被单击执行的方法.
        /// </summary>
        /// <param name="item">列表项.</param>
        private void OnItemClicked(LBItem item)
        {
            AutoStepConfig record = item.BindingContext as AutoStepConfig;
            // Slots with no step points are ignored on click.
            if (record.StepPoints.Count == 0)
            {
                return;
            }

            // Opens the editor in PartEdit mode. When it returns OK, its CurrentConfig is saved
            // through AutoStepConfig.SaveStepConfig and this form reports OK through its own
            // DialogResult.
            using (EntryForm entryForm = new EntryForm(Mode.PartEdit, record))
            {
                if (DialogResult.OK == entryForm.ShowDialog())
                {
                    AutoStepConfig.SaveStepConfig(entryForm.CurrentConfig);
                    DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Item被单击执行的方法.
        /// </summary>
        /// <param name="item">列表项.</param>
        private void OnItemClicked_SelectItem(LBItem item)
        {
            using (KeypadBox kpDialog = new KeypadBox())
            {

                AutoStepConfig record = item.BindingContext as AutoStepConfig;

                kpDialog.Title = StringsManager.GetString("DRADETO_Step_Description");
                // The description is limited to 14 characters and starts from the slot's current
                // text.
                kpDialog.MaxLength = 14;
                kpDialog.PadText = record.Description;

                if (DialogResult.OK == kpDialog.ShowDialog())
                {
                    // Overwriting needs two confirmations, the description keypad and the
                    // OK/Cancel prompt; cancelling either one leaves the slot untouched.
                    if (DialogResult.OK == IMessageBox.Show(StringsManager.GetString("DRADETO_Step_AskToOverwriteConfig"),
                        StringsManager.GetString("DRADETO_Step_SaveToConfigs"), MessageBoxButtons.OKCancel, MessageBoxIcon.Hand))
                    {
                        // Range, stroke, timing, cycle and step settings are taken from the
                        // current configuration into the slot record, which is an element of json.
                        record.RangeUnit = mStepConfig.RangeUnit;
                        record.RangeLow = mStepConfig.RangeLow;
                        record.RangeUpper = mStepConfig.RangeUpper;
                        record.StepTime = mStepConfig.StepTime;
                        record.Stroke = mStepConfig.Stroke;
                        record.CycleTimes = mStepConfig.CycleTimes;
                        record.StepPoints = mStepConfig.StepPoints;
                        record.Description = kpDialog.PadText;
                        // The new date replaces the dash placeholder that DrawItem shows for
                        // MinValue.
                        record.ConfigDate = DateTime.Now;

                        record.ElectricChannelsAttached = mStepConfig.ElectricChannelsAttached;
                        // Channel infos are new ElectricChannelInfo instances built from
                        // mStepConfig's, not the same objects.
                        record.Ch1Info = new ElectricChannelInfo(mStepConfig.Ch1Info);
                        record.Ch2Info = new ElectricChannelInfo(mStepConfig.Ch2Info);

                        // The whole JSON, including the edited slot, is written back, and then the
                        // list is refreshed.
                        SetpointsJsonHelper.SaveJson(json);
                        listBox.Update();
                    }
                }
            }
        }


        private Image GetTailImage(LBItem item)
        {
            // Every item shows the same detail arrow.
            return ImagesManager.DetailArrow;
        }
    }

}
