/*
 * Shows a two-level checklist of system diagnosis results read from a JSON file and runs the
 * checked diagnoses on a background thread. GetItemsByReflect walks the loaded StatesOfSystem by
 * reflection, making one main row per category and one sub row per check, and records each row's
 * result in AllItemResults at the same index as in AllItems. Each row's Tag packs its position:
 * main rows hold their index times 100 plus an expanded flag, and sub rows hold their parent's
 * index times 100 plus their own index. The click, draw and run code all decode that value.
 * LoadFuncs collects the diagnosis methods, which Run calls by sub row index, so the two lists
 * must line up one to one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using DRADETO.Windows.Forms;
using SelreFen.OS;
using System.Drawing;

using DRADETO.UI.SmartDiagnosisCenter.DiagnosisFuncs;
using System.Reflection;
using DRADETO.UI.SmartDiagnosisCenter.NewTypes;
using SelreFen.Application.Core;

namespace DRADETO.UI.SmartDiagnosisCenter
{
    public partial class DiagnosisForm : ucForm
    {
        public DiagnosisForm()
        {
            // InitializeComponent must run first because it creates the tool buttons; the designer
            // leaves their images unset, so they are set here.
            InitializeComponent();

            toolBtnStart.Image = DRADETO.Resources.ImagesManager.Start;
            toolBtnSelect.Image = DRADETO.Resources.ImagesManager.File_SelectAll;
            toolBtnCleanUp.Image = DRADETO.Resources.ImagesManager.Reset;
        }

        #region Attributes.
        /// <summary>
        /// 系统诊断结果
        /// </summary>
        private StatesOfSystem system = null;
        /// <summary>
        /// 将要执行的诊断选项
        /// </summary>
        private List<ucListItem> ExecuteableItems = new List<ucListItem>();
        /// <summary>
        /// 诊断接口类对象列表
        /// </summary>
        private DiagnosisFunctions diagnosisObj = new DiagnosisFunctions();
        /// <summary>
        /// 诊断函数列表
        /// </summary>
        private List<MethodInfo> MethodInfos = new List<MethodInfo>();

        /// <summary>
        /// 旋转类目
        /// </summary>
        private List<ucListItem> SubItems = new List<ucListItem>();
        /// <summary>
        /// 主标题列表
        /// </summary>
        private List<ucListItem> MainItems = new List<ucListItem>();
        /// <summary>
        /// 所有列表项，即：主标签+旋转类目
        /// </summary>
        private List<ucListItem> AllItems = new List<ucListItem>();
        /// <summary>
        /// 诊断全部结果
        /// </summary>
        private List<ComplexType> AllItemResults = new List<ComplexType>();
        /// <summary>
        /// 诊断类目结果
        /// </summary>
        private List<ComplexType> SubItemResults = new List<ComplexType>();

        /// <summary>
        /// Reload timer; timer_Tick switches it off on its first tick, so each enable gives exactly
        /// one reload.
        /// </summary>
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Worker thread running Run; StopThread aborts it and resets it to null, so each Start
        /// creates a fresh thread.
        /// </summary>
        private Thread t = null;
        /// <summary>
        /// True while a run is active. Start sets it, and the Run loop checks it before each check,
        /// so clearing it from the UI thread ends the loop after the current method returns.
        /// </summary>
        private bool runFlag = false;
        /// <summary>
        /// Starts true to match every sub row being checked when built; toolBtnSelect_Click flips
        /// it and applies it to all sub rows.
        /// </summary>
        private bool checkedAll = true;
        #endregion
        #region Control load events.

        #region Form diagnosis 
        private void DiagnosisForm_Load(object sender, EventArgs e)
        {
            JsonHelper.ReadJson(Core.Diagnosis.SmartDiagnosisHelper.SelfDiagnosisDataPath, out system);
            // Level 2 means two reflection levels: the categories of system become main rows and
            // the properties inside each become check rows. The returned row count is not needed
            // here.
            GetItemsByReflect(system, 2, 0);
            LoadFuncs();
        }

        /// <summary>
        /// Repeats the load sequence of DiagnosisForm_Load, then resets the panel's scroll bar and
        /// repaints it.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            // Turned off first so one enable causes a single reload rather than one per interval.
            timer.Enabled = false;
            JsonHelper.ReadJson(Core.Diagnosis.SmartDiagnosisHelper.SelfDiagnosisDataPath, out system);
            GetItemsByReflect(system, 2, 0);
            panel.InitializeScrollBar();
            panel.Refresh();
            LoadFuncs();
        }

        /// <summary>
        /// 通过反射获取所有类目
        /// </summary>
        /// <param name="level"></param>
        private int GetItemsByReflect(Object sys, int level, int iniIndex)
        {
            // 当前行数.
            int tmpIndex = 0;
            // Returns the AllItems index that follows the last row created. At level 2, each
            // non-null property of sys becomes a main row and the method recurses at level 1 into
            // that property's value, whose non-null properties become sub rows. At level 0 it
            // creates nothing and returns 0.
            if (level > 0)
            {
                // Numbering starts at iniIndex, the next free AllItems index passed by the caller,
                // so row positions and Tags stay global across all categories.
                tmpIndex = iniIndex;
                // 获得类型信息
                Type type = sys.GetType();
                // 获得类型本身定义的属性信息数组type类定义的Type级别属性的数组
                PropertyInfo[] propinfos = type.GetProperties();
                for (int i = 0; i < propinfos.Length; ++i)
                {
                    // 属性类型
                    Type propType = propinfos[i].PropertyType;

                    // Null properties get no row and do not advance the index.
                    object val = propinfos[i].GetValue(sys, null);
                    if (val != null)
                    {
                        ucListItem item = new ucListItem();
                        // list start+5
                        item.Size = new Size(530, 55);
                        // Each row gets its own 55-pixel slot, so the list starts fully expanded;
                        // item_Click later shifts rows by multiples of 55.
                        item.Location = new Point(5, tmpIndex * 55);
                        item.HeadImageVisible = true;
                        ComplexType cplxData = new ComplexType();

                        // A type without MDateText leaves the tail text empty. When MDateText
                        // equals the minimum date in the same format, the row shows no date. A
                        // type with MDateText must also have a DateTime property named MDate.
                        PropertyInfo MDatePropertyInfo = propType.GetProperty("MDateText");
                        if (MDatePropertyInfo != null)
                        {
                            Object MDate = MDatePropertyInfo.GetValue(val, null);
                            item.TailText = object.Equals(MDate, ((DateTimeEx)DateTime.MinValue).ToDateString()) ? string.Empty : MDate.ToString();
                            cplxData.MDate = (DateTime)propType.GetProperty("MDate").GetValue(val, null);
                        }

                        PropertyInfo MResulttPropertyInfo = propType.GetProperty("MResult");
                        if (MResulttPropertyInfo != null)
                        {
                            Object m = MResulttPropertyInfo.GetValue(val, null);
                            // The value is read as an int: -1 shows Unknown, 0 shows Fail, and any
                            // other value shows Pass.
                            int Result = System.Convert.ToInt32(m);
                            if (Result == -1)
                            {
                                item.HeadImage = DRADETO.Resources.ImagesManager.Unknown;
                            }
                            else if (Result == 0)
                            {
                                item.HeadImage = DRADETO.Resources.ImagesManager.Fail;
                            }
                            else
                            {
                                item.HeadImage = DRADETO.Resources.ImagesManager.Pass;
                            }
                            cplxData.MResult = Result;
                        }

                        String str;
                        // Level 2 rows are categories; level 1 rows are individual checks.
                        if (level == 2)
                        {
                            // The text is looked up by property name, and the raw name is the
                            // fallback when the lookup returns null or empty.
                            str = DRADETO.Resources.StringsManager.GetString(string.Format("DRADETO_Core_Diagnosis_{0}", propinfos[i].Name));
                            item.HeadText = string.IsNullOrEmpty(str) ? propinfos[i].Name : str;
                            item.ItemStyle = ListItemStyle.Main;
                            item.Tapped += new EventHandler(item_Click);
                            // Main Tag is its own index times 100 plus 1, where the low part 1
                            // marks it expanded, matching the initial layout. For example, a main
                            // row at index 4 gets 401.
                            item.Tag = tmpIndex * 100 + 1;
                            // Only main rows get the custom painter that draws the spin arrow.
                            item.OnDrawItem += new ucListItem.OnDrawItemHandler(item_OnDrawItem);
                            MainItems.Add(item);
                            // AllItemResults gets one entry per row of either kind, so its indexes
                            // match AllItems.
                            AllItemResults.Add(cplxData);
                        }
                        else
                        {
                            // The first seven characters of the property name are dropped for both
                            // the lookup key and the fallback text, so sub property names need at
                            // least seven characters. The fallback turns underscores into dots.
                            str = DRADETO.Resources.StringsManager.GetString(string.Format("DRADETO_Diagnosis_Info_{0}", propinfos[i].Name.Substring(7)));
                            item.HeadText = string.IsNullOrEmpty(str) ? propinfos[i].Name.Substring(7).Replace('_', '.') : str;
                            item.ItemStyle = ListItemStyle.Sub;

                            // Every check starts selected, matching checkedAll being true.
                            item.Checked = true;

                            item.Tapped += new EventHandler(subItem_Click);
                            // Here iniIndex is the index just after the parent main row, so
                            // iniIndex - 1 is the parent. For example, children of the main row at
                            // 4 that sit at 5 and 6 get 405 and 406. item_Click recognises a sub
                            // row by Tag % 100 equalling its own index.
                            item.Tag = (iniIndex - 1) * 100 + tmpIndex;
                            SubItems.Add(item);
                            // The same ComplexType object goes into both result lists, so Run's
                            // writes through SubItemResults also show in AllItemResults.
                            SubItemResults.Add(cplxData);
                            AllItemResults.Add(cplxData);
                        }
                        // Setting Parent adds the row to the panel's controls, which item_Click
                        // scans to find the scroll range.
                        item.Parent = this.panel;
                        AllItems.Add(item);
                        tmpIndex++;

                        if (level - 1 > 0)
                        {
                            // After the recursion, tmpIndex points past the last child. Indexes
                            // iniIndex+1 to tmpIndex-1 are this category's checks, and iniIndex is
                            // its main row.
                            tmpIndex = GetItemsByReflect(val, level - 1, tmpIndex);
                            bool IsAllTrue;
                            bool IsHaveUnknown;

                            IsAllTrue = IsHaveUnknown = false;
                            // Folds the children into the main row: the latest date wins,
                            // IsAllTrue is set when any child has result 0, and IsHaveUnknown is
                            // set when any child has -1.
                            for (int j = iniIndex + 1; j < tmpIndex; j++)
                            {
                                if (AllItemResults[j].MDate > AllItemResults[iniIndex].MDate)
                                {
                                    AllItemResults[iniIndex].MDate = AllItemResults[j].MDate;
                                }
                                if (AllItemResults[j].MResult == 0)
                                {
                                    IsAllTrue = true;
                                }
                                if (AllItemResults[j].MResult == -1)
                                {
                                    IsHaveUnknown = true;
                                }
                            }
                            if (IsAllTrue)
                            {
                                AllItemResults[iniIndex].MResult = -1;
                            }
                            // Any child with 0 makes the main row 0 with Fail; otherwise any -1
                            // makes it -1 with Unknown; otherwise it becomes 1 with Pass. For
                            // example, children with 1, -1 and 1 give -1.
                            if (IsAllTrue)
                            {
                                AllItemResults[iniIndex].MResult = 0;
                                AllItems[iniIndex].HeadImage = DRADETO.Resources.ImagesManager.Fail;
                            }
                            else if (IsHaveUnknown)
                            {
                                AllItemResults[iniIndex].MResult = -1;
                                AllItems[iniIndex].HeadImage = DRADETO.Resources.ImagesManager.Unknown;
                            }
                            else
                            {
                                AllItemResults[iniIndex].MResult = 1;
                                AllItems[iniIndex].HeadImage = DRADETO.Resources.ImagesManager.Pass;
                            }
                            // A minimum date means no child had a date, so the tail stays blank.
                            AllItems[iniIndex].TailText = AllItemResults[iniIndex].MDate == DateTime.MinValue ? string.Empty : ((DateTimeEx)AllItemResults[iniIndex].MDate).ToDateString();

                            // Moves iniIndex to the index the next main row will take.
                            iniIndex = tmpIndex;
                        }
                    }
                }
            }
            // At level 1 this is one past the last child, and the level-2 caller continues
            // numbering from it.
            return tmpIndex;
        }

        /// <summary>
        /// Paints a main row: the background, the head image at the left, head text in the left
        /// half, the spin arrow at the right, and the date right-aligned between the middle and the
        /// arrow.
        /// </summary>
        private void item_OnDrawItem(ucListItem listItem, Graphics g)
        {
            Brush ForeBrush = new SolidBrush(listItem.ForeColor);
            Rectangle itemRect = new Rectangle(0, 0, listItem.Width, listItem.Height);
            SolidBrush BackBrush = new SolidBrush(DRADETO.Resources.ThemesManager.Theme.ListDarkBackClr);
            // Fills one pixel short of the full height, so the row's bottom line is left
            // unpainted.
            g.FillRectangle(BackBrush, new Rectangle(0, 0, listItem.Width, listItem.Height - 1));

            Image image = listItem.HeadImage;
            // The image is centred vertically. HeadImage is read without a null check; every main
            // row gets one of three images when built.
            GraphicsHelper.DrawImageWithDefaultColorKey(g, image, new Rectangle(0, (listItem.Height - image.Height) / 2, image.Width, image.Height), new Rectangle(0, 0, image.Width, image.Height));
            SizeF HeadsizeF = g.MeasureString(listItem.HeadText, listItem.Font);
            g.DrawString(listItem.HeadText, listItem.Font, ForeBrush, new Rectangle(image.Width + 5, (int)(itemRect.Height - HeadsizeF.Height) / 2, itemRect.Width / 2 - (image.Width + 5), itemRect.Height));

            // Tag % 100 is the expanded flag: 1 draws SpinUp and 0 draws SpinDown.
            Image image2 = System.Convert.ToBoolean(System.Convert.ToInt32(listItem.Tag) % 100) ? DRADETO.Resources.ImagesManager.SpinUp : DRADETO.Resources.ImagesManager.SpinDown;
            Rectangle rect = new Rectangle(listItem.Width - image2.Width - 5, (listItem.Height - image2.Height) / 2, image2.Width, image2.Height);
            GraphicsHelper.DrawImageWithDefaultColorKey(g, image2, rect, new Rectangle(0, 0, image2.Width, image2.Height));

            SizeF TailsizeF = g.MeasureString(listItem.TailText, listItem.Font);
            StringFormat strformat = new StringFormat();
            strformat.Alignment = StringAlignment.Far;
            // The date reuses the head text's vertical offset, so both texts sit at the same
            // height.
            g.DrawString(listItem.TailText, listItem.Font, ForeBrush, new Rectangle(itemRect.Width / 2, (int)(itemRect.Height - HeadsizeF.Height) / 2, itemRect.Width / 2 - (image2.Width + 5), itemRect.Height), strformat);
            // The brushes and format are created on every paint, so they are released here.
            strformat.Dispose();
            BackBrush.Dispose();
            ForeBrush.Dispose();
        }

        /// <summary>
        /// Opens or shuts a main row, shows or hides its checks, and moves every later row by 55
        /// pixels per check. Opening a row also shuts any other open one, then the panel's scroll
        /// range is recomputed.
        /// </summary>
        void item_Click(object sender, EventArgs e)
        {
            ucListItem item = sender as ucListItem;

            int tmp = System.Convert.ToInt32(item.Tag);
            int flag = tmp / 100;
            // Flips the low part of the Tag, while flag keeps the row's own index; for example,
            // 401 becomes 400 when the row shuts.
            int display = tmp % 100;
            display = display == 0 ? 1 : 0;
            item.Tag = flag * 100 + display;
            item.Refresh();
            bool visible = Convert.ToBoolean(display);

            int newH = 0;
            // Children sit directly after their main row, so the walk starts at flag+1 and stops
            // at the first row whose Tag % 100 is not its own index.
            int i = flag + 1;
            for (; i < AllItems.Count; i++)
            {
                if (i == Convert.ToInt32(AllItems[i].Tag) % 100) //子项
                {
                    AllItems[i].Visible = visible;
                    // For example, shutting a row with three checks gives newH = -165.
                    newH += (55 * (visible ? 1 : -1));
                }
                else
                {
                    break;
                }
            }
            // Every row after the children moves by newH, hidden or not, so hidden rows are
            // already in the right place when shown again.
            for (; i < AllItems.Count; i++)
            {
                AllItems[i].Location = new Point(5, AllItems[i].Location.Y + newH);
            }

            // 展开时收起其他已展开的主类目
            if (visible)
            {
                // Runs the same hide-and-shift walk for each other main row whose flag is 1; the
                // clicked row's Tag is already set.
                foreach (ucListItem mainItem in MainItems)
                {
                    if (mainItem != item)
                    {
                        int mainTag = Convert.ToInt32(mainItem.Tag);
                        if (mainTag % 100 == 1)
                        {
                            int mainFlag = mainTag / 100;
                            int offset = 0;
                            mainItem.Tag = mainFlag * 100;
                            mainItem.Refresh();
                            // 把该类目下的子项全部隐藏
                            mainFlag++;
                            for (; mainFlag < AllItems.Count; mainFlag++)
                            {
                                if (mainFlag == Convert.ToInt32(AllItems[mainFlag].Tag) % 100) //子项
                                {
                                    AllItems[mainFlag].Visible = false;
                                    offset -= 55;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            for (; mainFlag < AllItems.Count; mainFlag++)
                            {
                                AllItems[mainFlag].Location = new Point(5, AllItems[mainFlag].Location.Y + offset);
                            }
                        }
                    }
                }
            }

            // Only visible rows count toward the bottom. minY starts at 0, so it changes only when
            // a row lies above the panel's top.
            int maxY = 0, minY = 0;
            foreach (Control c in panel.Controls)
            {
                if (c.Visible && c.Bottom > maxY)
                    maxY = c.Bottom;
                if (c.Top < minY)
                    minY = c.Top;
            }
            panel.SetScrollInfo(new SCROLLINFO(0, panel.Height, minY, maxY));
        }

        void subItem_Click(object sender, EventArgs e)
        {
            ucListItem item = sender as ucListItem;
            // Toggles one check's selection; Start and Run read Checked to decide what runs.
            item.Checked = !item.Checked;
        }
        #endregion
        #endregion

        /// <summary>
        /// Collects the public static methods of DiagnosisFunctions. A method with no custom
        /// attributes is always kept; a method with a ControllerTypeAttribute is kept only when its
        /// MType equals the current controller type.
        /// </summary>
        private void LoadFuncs()
        {
            Type t = typeof(DiagnosisFunctions);
            // Run calls MethodInfos[i] for SubItems[i], so the methods kept here must match the
            // sub rows in count and order.
            MethodInfo[] methodInfos = t.GetMethods(BindingFlags.Static | BindingFlags.Public);

            foreach (MethodInfo methodInfo in methodInfos)
            {
                object[] caObjects = methodInfo.GetCustomAttributes(true);
                if (caObjects.Length == 0)
                {
                    MethodInfos.Add(methodInfo);
                }
                else
                {
                    foreach (var item in caObjects)
                    {
                        // 射到定义的参数列类型，检查类型是否匹配，来判断是否可以执行.
                        ControllerTypeAttribute ctAttr = item as ControllerTypeAttribute;
                        // Other attribute types are ignored, so a method that carries only other
                        // attributes is not kept.
                        if (null != ctAttr && ctAttr.MType == DRADETO.Module.Controller.Controller.Entity.ControllerType)
                        {
                            MethodInfos.Add(methodInfo);
                        }
                    }
                }
            }
        }

        #region Buttons events
        private void toolBtnStart_Click(object sender, EventArgs e)
        {
            if (!runFlag)
            {
                ExecuteableItems.Clear();
                for (int i = 0; i < SubItems.Count; i++)
                {
                    if (SubItems[i].Checked)
                    {
                        ExecuteableItems.Add(SubItems[i]);
                    }

                    // Every check row switches to the Warn style, checked or not, until the run
                    // ends or is stopped.
                    SubItems[i].ItemStyle = ListItemStyle.Warn;
                }

                // With nothing checked, no thread starts and a prompt is shown instead.
                if (ExecuteableItems.Count > 0)
                {
                    runFlag = true;
                    t = new Thread(new ThreadStart(Run));
                    // A background thread does not keep the process alive if the form closes
                    // during a run.
                    t.IsBackground = true;
                    t.Start();

                    // Select and clean-up stay disabled while the worker uses the row lists.
                    toolBtnCleanUp.Enabled = toolBtnSelect.Enabled = false;
                    toolBtnStart.Image = DRADETO.Resources.ImagesManager.Stop;
                }
                else
                {
                    DRADETO.UI.Components.IMessageBox.Show(DRADETO.Resources.StringsManager.GetString("DRADETO_Apps_Diagnosis_SelectTip"), DRADETO.Resources.StringsManager.GetString("DRADETO_Apps_Diagnosis"), MessageBoxButtons.OK, MessageBoxIcon.None);
                }
            }
            else
            {
                // Stop running the thread.
                StopThread();
                // runFlag is still true on this branch. The UI is reset and system is saved to the
                // same file a finished run would write.
                if (runFlag)
                {
                    runFlag = false;
                    toolBtnCleanUp.Enabled = toolBtnSelect.Enabled = true;
                    toolBtnStart.Image = DRADETO.Resources.ImagesManager.Start;

                    for (int i = 0; i < SubItems.Count; i++)
                    {
                        SubItems[i].ItemStyle = ListItemStyle.Sub;
                    }

                    JsonHelper.SaveJson(Core.Diagnosis.SmartDiagnosisHelper.SelfDiagnosisDataPath, system);
                }
            }
        }

        /// <summary>
        /// Aborts the worker and waits up to 100 ms for it to end. Any exception is swallowed, and
        /// t is cleared either way.
        /// </summary>
        private void StopThread()
        {
            // Stop running the thread.
            try
            {
                if (null != t)
                {
                    t.Abort();
                    t.Join(100);
                }
            }
            catch { }
            finally
            {
                t = null;
            }
        }

        /// <summary>
        /// Clears runFlag first, so the Run loop also stops and skips its final save if the abort
        /// does not end the thread.
        /// </summary>
        private void DiagnosisForm_Closing(object sender, EventArgs e)
        {
            runFlag = false;
            StopThread();
        }

        /// <summary>
        /// Flips checkedAll and applies it to every check row, also clearing any Warn style.
        /// </summary>
        private void toolBtnSelect_Click(object sender, EventArgs e)
        {
            checkedAll = !checkedAll;
            toolBtnSelect.Image = checkedAll ? DRADETO.Resources.ImagesManager.File_SelectAll : DRADETO.Resources.ImagesManager.File_UnSelectAll;

            foreach (ucListItem item in SubItems)
            {
                item.ItemStyle = ListItemStyle.Sub;
                item.Checked = checkedAll;
            }
        }

        /// <summary>
        /// Deletes the saved file and resets every row and result to a blank state.
        /// </summary>
        private void toolBtnCleanUp_Click(object sender, EventArgs e)
        {
            if (System.IO.File.Exists(Core.Diagnosis.SmartDiagnosisHelper.SelfDiagnosisDataPath))
                System.IO.File.Delete(Core.Diagnosis.SmartDiagnosisHelper.SelfDiagnosisDataPath);

            foreach (ucListItem listItem in AllItems)
            {
                listItem.HeadImage = DRADETO.Resources.ImagesManager.Unknown;
                listItem.TailText = string.Empty;
                listItem.Refresh();
            }
            ComplexType cplxData = new ComplexType();
            for (int i = 0; i < AllItemResults.Count; i++)
            {
                // Values are copied into the existing objects instead of replacing them, because
                // SubItemResults and AllItemResults share these instances.
                AllItemResults[i].MDate = cplxData.MDate;
                AllItemResults[i].MInfo = cplxData.MInfo;
                AllItemResults[i].MResult = cplxData.MResult;
                AllItemResults[i].MValue = cplxData.MValue;
            }

            // Only the end of a run or a stop enables this button again.
            toolBtnCleanUp.Enabled = false;
            StatesOfControllerBoard controllerStatus = null;
            // A new StatesOfSystem replaces the loaded one. Its controller part depends on the
            // controller type and stays null for types other than HT and LT. Its electric part is
            // set only when electricity is enabled and online. Later runs pass this object to the
            // checks.
            if (DRADETO.Module.Controller.ControllerType.HT == DRADETO.Module.Controller.Controller.Entity.ControllerType)
                controllerStatus = new StatesOfControllerBoardHT();
            else if (DRADETO.Module.Controller.ControllerType.LT == DRADETO.Module.Controller.Controller.Entity.ControllerType)
                controllerStatus = new StatesOfControllerBoardLT();
            system = new StatesOfSystem(controllerStatus, (DRADETO.Module.Electric.Electricity.Enabled && DRADETO.Module.Electric.Electricity.Entity.IsOnline) ? new StatesOfElectricBoard() : null);
        }
        #endregion
        #region Thread

        /// <summary>
        /// 执行诊断
        /// </summary>
        private void Run()
        {
            // lastMainIndex is the main row whose checks are running. That row is summarised once
            // a check from another main row reports.
            int lastMainIndex = -1;
            UIThreadDelegate lastUi = null;

            UIThread(this, delegate()
            {
                // Read on the UI thread. ExecuteableItems is never empty here because Start
                // launches Run only when something is checked, and Tag / 100 gives a sub row's
                // parent index.
                lastMainIndex = (System.Convert.ToInt32(ExecuteableItems[0].Tag)/100);
            });

            UIThreadDelegate runUI = null;
            // runFlag is checked before each row, so a stop from the UI ends the loop after the
            // current method returns.
            for (int i = 0; i < SubItems.Count && runFlag; i++)
            {
                // Checked is read here on the worker thread, and unchecked rows are skipped.
                if (SubItems[i].Checked)
                {
                    //还没有执行则变成等待状态.
                    if (null == runUI)
                        runUI = delegate() { SubItems[i].HeadImage = DRADETO.Resources.ImagesManager.Wait; SubItems[i].Refresh(); };
                    // runUI is built once but reads i when it runs; because UIThread waits for the
                    // invoke to finish, it always sees the current row.
                    UIThread(this, runUI);

                    // Static methods ignore the target object. Each method receives system as its
                    // only argument and must return a ComplexType.
                    ComplexType diagResult = (ComplexType)MethodInfos[i].Invoke(diagnosisObj, new object[] { system });
                    // Writing through SubItemResults also updates AllItemResults, which the
                    // summary below reads.
                    SubItemResults[i].MDate = diagResult.MDate;
                    SubItemResults[i].MInfo = diagResult.MInfo;
                    SubItemResults[i].MResult = diagResult.MResult;
                    SubItemResults[i].MValue = diagResult.MValue;

                    UIThread(this, delegate()
                    {
                        SubItems[i].TailText = diagResult.MDateText;
                        // Only a result of 1 shows Pass here; both 0 and -1 show Fail.
                        SubItems[i].HeadImage = diagResult.MResult == 1 ? DRADETO.Resources.ImagesManager.Pass : DRADETO.Resources.ImagesManager.Fail;
                        SubItems[i].Refresh();

                        //更新主类目
                        int flag = (Convert.ToInt32(SubItems[i].Tag) / 100);
                        // A new parent means the previous main row's checks are done, so that row
                        // is summarised now. For example, with lastMainIndex 0 and a check tagged
                        // 405, rows 1 to 3 fold into row 0 and lastMainIndex becomes 4.
                        if (lastMainIndex != flag)
                        {
                            bool IsAllTrue = false;
                            bool IsHaveUnknown = false;
                            DateTime MaxDate = DateTime.MinValue;
                            // Uses the same rule as GetItemsByReflect, and unchecked siblings
                            // count with their stored results. Only the main row's image and date
                            // text change; its AllItemResults entry keeps its value.
                            for (int j = lastMainIndex + 1; j < flag; j++)
                            {
                                if (lastMainIndex == (Convert.ToInt32(AllItems[j].Tag) / 100))
                                {
                                    if (AllItemResults[j].MDate > MaxDate)
                                    {
                                        MaxDate = AllItemResults[j].MDate;
                                    }
                                    if (AllItemResults[j].MResult == 0)
                                    {
                                        IsAllTrue = true;
                                    }
                                    if (AllItemResults[j].MResult == -1)
                                    {
                                        IsHaveUnknown = true;
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }

                            if (IsAllTrue)
                            {
                                AllItems[lastMainIndex].HeadImage = DRADETO.Resources.ImagesManager.Fail;
                            }
                            else if (IsHaveUnknown)
                            {
                                AllItems[lastMainIndex].HeadImage = DRADETO.Resources.ImagesManager.Unknown;
                            }
                            else
                            {
                                AllItems[lastMainIndex].HeadImage = DRADETO.Resources.ImagesManager.Pass;
                            }
                            AllItems[lastMainIndex].TailText = ((DateTimeEx)MaxDate).ToDateString();
                            AllItems[lastMainIndex].Refresh();

                            lastMainIndex = flag;
                        }
                    });
                }
            }
            // Summarises the last main row reached, scanning to the end of the list or to the next
            // main row. This runs even when runFlag ended the loop early.
            UIThread(this, delegate()
            {
                bool IsAllTrue = false;
                bool IsHaveUnknown = false;
                DateTime MaxDate = DateTime.MinValue;
                for (int j = lastMainIndex + 1; j < AllItems.Count; j++)
                {
                    if (lastMainIndex == (System.Convert.ToInt32(AllItems[j].Tag) / 100))
                    {
                        if (AllItemResults[j].MDate > MaxDate)
                        {
                            MaxDate = AllItemResults[j].MDate;
                        }
                        if (AllItemResults[j].MResult == 0)
                        {
                            IsAllTrue = true;
                        }
                        if (AllItemResults[j].MResult == -1)
                        {
                            IsHaveUnknown = true;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                if (IsAllTrue)
                {
                    AllItems[lastMainIndex].HeadImage = DRADETO.Resources.ImagesManager.Fail;
                }
                else if (IsHaveUnknown)
                {
                    AllItems[lastMainIndex].HeadImage = DRADETO.Resources.ImagesManager.Unknown;
                }
                else
                {
                    AllItems[lastMainIndex].HeadImage = DRADETO.Resources.ImagesManager.Pass;
                }
                AllItems[lastMainIndex].TailText = ((DateTimeEx)MaxDate).ToDateString();
                AllItems[lastMainIndex].Refresh();
            });
            //最后刷新界面的状态
            if (runFlag)
            {
                // Skipped when runFlag was cleared, so a stop or close produces no message and no
                // save from here.
                if (lastUi == null)
                {
                    lastUi = () =>
                    {
                        toolBtnCleanUp.Enabled = toolBtnSelect.Enabled = true;
                        toolBtnStart.Image = DRADETO.Resources.ImagesManager.Start;

                        for (int i = 0; i < SubItems.Count; i++)
                        {
                            SubItems[i].ItemStyle = ListItemStyle.Sub;
                        }

                        // runFlag is still true while this runs, because UIThread waits and the
                        // flag is cleared only afterwards, so the finish text is chosen.
                        DRADETO.UI.Components.IMessageBox.Show(runFlag ? DRADETO.Resources.StringsManager.GetString("DRADETO_Apps_Diagnosis_Finish") : DRADETO.Resources.StringsManager.GetString("DRADETO_Apps_Diagnosis_Stop"), DRADETO.Resources.StringsManager.GetString("DRADETO_Apps_Diagnosis"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    };
                }
                UIThread(this, lastUi);
                runFlag = false;
                // The save runs on the worker thread, after the UI has been reset.
                JsonHelper.SaveJson(Core.Diagnosis.SmartDiagnosisHelper.SelfDiagnosisDataPath, system);
            }
        }

        /// <summary>
        /// Runs code on the control's UI thread and waits for it to finish. Exceptions from a
        /// cross-thread invoke, such as those raised once the form is disposed, are swallowed,
        /// while a direct call lets them propagate.
        /// </summary>
        private void UIThread(Control control, UIThreadDelegate code)
        {
            if (control.InvokeRequired)
            {
                try
                {
                    control.Invoke(code);
                }
                catch { }
            }
            else
                code();
        }
        #endregion
    }
}
