/*
 * Lets the user pick exactly four of eight search fields and saves them into SearchProfile's four
 * button slots. The constructor copies the current Btn1Type..Btn4Type into types, tags each list
 * item with a SearchType, and ticks the items whose tag is already chosen. Item_Tapped keeps the
 * ticks and types in step and refuses a fifth pick. The bottom button writes types back to
 * SearchProfile only when it holds four entries; otherwise the form stays open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.Documenting;
using DRADETO.Resources;
using SelreFen.Application.Core;

namespace DRADETO.UI.Documenting.Datas
{
    /// <summary>
    /// 编辑检索条目窗体
    /// </summary>
    public class EditSearchItemForm : ucForm
    {
        private IContainer components = null;
        /// <summary>
        /// Working selection whose order maps to the buttons: types[0] becomes Btn1Type, and so on.
        /// A removed field that is picked again is appended, so it moves to the last slot.
        /// </summary>
        List<SearchType> types = null;
        /// <summary>
        /// Array order fixes each item's tag: index i gets (SearchType)(i + 1), so liDutName is 1
        /// and liExecuteTime is 8. Reordering this array changes which field each row stands for.
        /// </summary>
        ucListItem[] items = null;

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public EditSearchItemForm()
        {
            InitializeComponent();
            // With None, tapping the button does not close the dialog by itself.
            // BottomButton_Tapped sets OK only when the selection is valid.
            toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            toolBar.BottomButton.Image = ImagesManager.Ok;
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);

            types = new List<SearchType> { SearchProfile.Btn1Type, SearchProfile.Btn2Type,
                SearchProfile.Btn3Type, SearchProfile.Btn4Type
            };
            items = new ucListItem[] { liDutName, liDutSN, 
                    liDutCategory, liTestName, 
                    liOperator, liResultType,
                    liPassed, liExecuteTime
            };

            SuspendLayout();
            for (int i = 0; i < items.Length; i++)
            {
                items[i].ItemStyle = ListItemStyle.CheckBoxListItemStyle;
                // The tag, the localized head text and the tick test all use this same (i + 1)
                // value.
                items[i].Tag = (SearchType)(i + 1);
                items[i].HeadText = StringsManager.GetString(EnumDescription.GetEnumDescription((SearchType)(i + 1)));
                // An item is ticked if its tag equals any of the four loaded types. The break
                // stops the loop at the first match so a later mismatch cannot untick it.
                for (int j = 0; j < types.Count; j++)
                {
                    if ((SearchType)items[i].Tag == types[j])
                    {
                        items[i].Checked = true;
                        break;
                    }
                    else
                    {
                        items[i].Checked = false;
                    }
                }
            }
            ResumeLayout(false);
        }

        /// <summary>
        /// 列表项点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Item_Tapped(object sender, EventArgs e)
        {
            ucListItem item = (sender as ucListItem);
            if (item.Checked)
            {
                item.Checked = false;
                types.Remove((SearchType)item.Tag);
            }
            else
            {
                // Four is the cap. A fifth tap leaves the item unticked and shows a message that
                // closes after 3000 ms.
                if (types.Count < 4)
                {
                    item.Checked = true;
                    types.Add((SearchType)item.Tag);
                }
                else
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Task_SearchItemLimit"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Hand, 3000);
                }
            }
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // Fewer than four picks shows the same limit message and saves nothing.
            if (types.Count == 4)
            {
                SearchProfile.Btn1Type = types[0];
                SearchProfile.Btn2Type = types[1];
                SearchProfile.Btn3Type = types[2];
                SearchProfile.Btn4Type = types[3];
                // Setting DialogResult closes the modal form, so the caller sees OK only after
                // SearchProfile has been updated.
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_SearchItemLimit"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Hand, 3000);
            }
        }
        #endregion

        #region InitializeComponent
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.pnl = new DRADETO.Windows.Forms.ucPanel();
            this.liExecuteTime = new DRADETO.Windows.Forms.ucListItem();
            this.liPassed = new DRADETO.Windows.Forms.ucListItem();
            this.liResultType = new DRADETO.Windows.Forms.ucListItem();
            this.liOperator = new DRADETO.Windows.Forms.ucListItem();
            this.liTestName = new DRADETO.Windows.Forms.ucListItem();
            this.liDutCategory = new DRADETO.Windows.Forms.ucListItem();
            this.liDutSN = new DRADETO.Windows.Forms.ucListItem();
            this.liDutName = new DRADETO.Windows.Forms.ucListItem();
            this.pnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_EditSearchItem";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Edit Search Item";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.All;
            // 
            // pnl
            // 
            this.pnl.AutoScroll = true;
            this.pnl.Controls.Add(this.liExecuteTime);
            this.pnl.Controls.Add(this.liPassed);
            this.pnl.Controls.Add(this.liResultType);
            this.pnl.Controls.Add(this.liOperator);
            this.pnl.Controls.Add(this.liTestName);
            this.pnl.Controls.Add(this.liDutCategory);
            this.pnl.Controls.Add(this.liDutSN);
            this.pnl.Controls.Add(this.liDutName);
            this.pnl.Location = new System.Drawing.Point(0, 60);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(540, 420);
            // 
            // liExecuteTime
            // 
            this.liExecuteTime.LocalizableHeadTextKeyword = "";
            this.liExecuteTime.Location = new System.Drawing.Point(4, 385);
            this.liExecuteTime.Name = "liExecuteTime";
            this.liExecuteTime.Size = new System.Drawing.Size(530, 55);
            this.liExecuteTime.TabIndex = 7;
            this.liExecuteTime.Tapped += new System.EventHandler(this.Item_Tapped);
            // 
            // liPassed
            // 
            this.liPassed.LocalizableHeadTextKeyword = "";
            this.liPassed.Location = new System.Drawing.Point(4, 330);
            this.liPassed.Name = "liPassed";
            this.liPassed.Size = new System.Drawing.Size(530, 55);
            this.liPassed.TabIndex = 6;
            this.liPassed.Tapped += new System.EventHandler(this.Item_Tapped);
            // 
            // liResultType
            // 
            this.liResultType.LocalizableHeadTextKeyword = "";
            this.liResultType.Location = new System.Drawing.Point(4, 275);
            this.liResultType.Name = "liResultType";
            this.liResultType.Size = new System.Drawing.Size(530, 55);
            this.liResultType.TabIndex = 5;
            this.liResultType.Tapped += new System.EventHandler(this.Item_Tapped);
            // 
            // liOperator
            // 
            this.liOperator.LocalizableHeadTextKeyword = "";
            this.liOperator.Location = new System.Drawing.Point(4, 220);
            this.liOperator.Name = "liOperator";
            this.liOperator.Size = new System.Drawing.Size(530, 55);
            this.liOperator.TabIndex = 4;
            this.liOperator.Tapped += new System.EventHandler(this.Item_Tapped);
            // 
            // liTestName
            // 
            this.liTestName.LocalizableHeadTextKeyword = "";
            this.liTestName.Location = new System.Drawing.Point(4, 165);
            this.liTestName.Name = "liTestName";
            this.liTestName.Size = new System.Drawing.Size(530, 55);
            this.liTestName.TabIndex = 3;
            this.liTestName.Tapped += new System.EventHandler(this.Item_Tapped);
            // 
            // liDutCategory
            // 
            this.liDutCategory.LocalizableHeadTextKeyword = "";
            this.liDutCategory.Location = new System.Drawing.Point(4, 110);
            this.liDutCategory.Name = "liDutCategory";
            this.liDutCategory.Size = new System.Drawing.Size(530, 55);
            this.liDutCategory.TabIndex = 2;
            this.liDutCategory.Tapped += new System.EventHandler(this.Item_Tapped);
            // 
            // liDutSN
            // 
            this.liDutSN.LocalizableHeadTextKeyword = "";
            this.liDutSN.Location = new System.Drawing.Point(4, 55);
            this.liDutSN.Name = "liDutSN";
            this.liDutSN.Size = new System.Drawing.Size(530, 55);
            this.liDutSN.TabIndex = 1;
            this.liDutSN.Tapped += new System.EventHandler(this.Item_Tapped);
            // 
            // liDutName
            // 
            this.liDutName.LocalizableHeadTextKeyword = "";
            this.liDutName.Location = new System.Drawing.Point(4, 0);
            this.liDutName.Name = "liDutName";
            this.liDutName.Size = new System.Drawing.Size(530, 55);
            this.liDutName.TabIndex = 0;
            this.liDutName.Tapped += new System.EventHandler(this.Item_Tapped);
            // 
            // EditSearchItemForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "EditSearchItemForm";
            this.Text = "EditSearchItemForm";
            this.pnl.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        /// <summary>
        /// 列表项
        /// </summary>
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucPanel pnl;
        private ucListItem liDutName;
        private ucListItem liExecuteTime;
        private ucListItem liPassed;
        private ucListItem liResultType;
        private ucListItem liOperator;
        private ucListItem liTestName;
        private ucListItem liDutCategory;
        private ucListItem liDutSN;

    }
}
