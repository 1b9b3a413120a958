/*
 * Shows and edits a switch channel's switch type. The component places one list item on its parent
 * control at Left/Top, labelled with the current type name. Tapping the item opens a radio-list
 * dialog built from SwitchParams.GetSwitchTypes. Confirming the dialog writes the chosen category
 * back into the same SwitchParams object, which is also exposed through CHParams. Dispose detaches
 * and releases the list item.
 */
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DRADETO.UI.Base.Main.ElectricChannels
{
    /// <summary>
    /// Switch通道参数设置组件
    /// </summary>
    internal class SwitchParamSettingComponent : ParamSettingComponent
    {
        #region Properties

        ///<inheritdoc/>       
        public override ElectricChannelParams CHParams => SwitchParam;

        /// <summary>
        /// 通道参数
        /// </summary>
        private SwitchParams SwitchParam { get; set; }

        #endregion

        #region Private members

        /// <summary>
        /// Switch类型 - ListItem
        /// </summary>
        private ucListItem liSwitchType = null;

        #endregion

        #region Instance constructor/destructor

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="parent">父控件</param>
        /// <param name="left">初始左边</param>
        /// <param name="top">初始上边</param>
        /// <param name="chParams">通道参数</param>
        public SwitchParamSettingComponent(Control parent, int left, int top, SwitchParams chParams) : base(parent, left, top)
        {
            // Must be assigned before InitializeComponents, which reads SwitchParam.SwitchTypeName
            // for the initial tail text.
            SwitchParam = chParams;
            InitializeComponents();
        }

        #endregion

        #region Methods

        /// <summary>
        /// 初始化界面
        /// </summary>
        private void InitializeComponents()
        {
            // 
            // liSwitchType
            // 
            this.liSwitchType = new ucListItem()
            {
                LocalizableHeadTextKeyword = "DRADETO_Task_SwitchTypes",
                Location = new System.Drawing.Point(Left, Top),
                Name = "liSwitchType",
                Size = new System.Drawing.Size(530, 55),
            };
            liSwitchType.Tapped += liSwitchType_Click;
            // The list item is attached to this component's Parent, so it is shown there at the
            // Left/Top passed to the constructor.
            this.liSwitchType.Parent = this.Parent;
            this.liSwitchType.TailText = SwitchParam.SwitchTypeName;
        }

        /// <summary>
        /// Switch Type点击事件
        /// </summary>
        /// <param name="sender">事件激发者</param>
        /// <param name="e">事件参数</param>
        private void liSwitchType_Click(object sender, EventArgs e)
        {
            // Names is filled in the same order as Categories, so one dialog index selects
            // matching entries in both lists.
            List<SwitchCategory> Categories = SwitchParams.GetSwitchTypes().ToList();
            List<string> Names = new List<string>();
            foreach (SwitchCategory category in Categories)
            {
                Names.Add(SwitchParams.GetSwitchTypeName(category));
            }
            // IndexOf gives the preselected row; it is -1 when the current type is not among the
            // listed categories.
            using (RadioListForm frmNP = new RadioListForm(this.liSwitchType.HeadText, Names.ToArray(), Categories.IndexOf(this.SwitchParam.SwitchType), false))
            {
                if (frmNP.ShowDialog() == DialogResult.OK)
                {
                    // Only an OK result changes anything. The SwitchParams instance from the
                    // constructor is changed in place, so holders of CHParams see the new type.
                    this.SwitchParam.SwitchType = Categories[frmNP.SelectedIndex];
                    liSwitchType.TailText = Names[frmNP.SelectedIndex];
                }
            }
        }

        /// <summary>
        /// 释放非托管资源
        /// </summary>
        public override void Dispose()
        {
            if (this.liSwitchType != null)
            {
                // Removing the item from the parent first takes it out of the parent's controls
                // before disposal. Nulling the field lets a second Dispose skip this block.
                this.liSwitchType.Parent = null;
                this.liSwitchType.Dispose();
                this.liSwitchType = null;
            }
            base.Dispose();
        }

        #endregion
    }
}
