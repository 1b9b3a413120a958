/*
 * Lists the child menus of a HART menu in a paged list box and opens a service dialog for the
 * tapped entry against the given electrical HART channel. Initial clears the shared
 * AsyncHartWorker list, wraps each child menu in a HartItemInfo carrying the menu as its Tag, and
 * wires three list box callbacks. GetPageData serves slices of that list, OnDrawItem draws
 * localized text, and OnItemClicked routes to MenuItem_Click. ShowServiceForm is the entry point
 * and shows the form modally.
 */
using DRADETO.Module.Electric;
using DRADETO.UI.Base;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using System.Collections.Generic;
using System;
using System.Drawing;

using DRADETO.FieldBus;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HARTDD.Parser.Common;
using DRADETO.Module.Controller;
using DRADETO.Core.Module;

namespace DRADETO.UI.HART {
	public partial class ServiceForm : ucForm {
		private ElectricalHartChannel hartChannel = null;
		/// <summary>
		/// One entry per child menu in menu order; the list box pages through it, so its count must
		/// match TotalItemCount.
		/// </summary>
		private List<HartItemInfo> list = new List<HartItemInfo>();
		private ucListBox liboxHartItems = new ucListBox();

		public ServiceForm(HartMenu menu,ElectricalHartChannel channel) {
			InitializeComponent();
			this.hartChannel = channel;
			this.Initial(menu);
		}

		private void Initial(HartMenu menu) {
            DRADETO.Module.Electric.AsyncHartWorker.Entity.ClearList();
			foreach (HartMenu child in menu.ChildMenuList) {
				HartItemInfo item = new HartItemInfo(child.Name, child.Label, true);
				item.Tag = child;
				this.list.Add(item);
			}
			// Starts at y=55, below the title area, and its 425-pixel height ends at 480, the
			// form's client height.
			this.liboxHartItems.Location = new System.Drawing.Point(5, 5 + 50);
			this.liboxHartItems.Size = new System.Drawing.Size(530, 425);
			// Equals list.Count because Initial adds exactly one item per child menu.
			this.liboxHartItems.TotalItemCount = menu.ChildMenuList.Count;
			this.liboxHartItems.GetData = new ucListBox.GetDataHandler(this.PageList_GetPageData);
			this.liboxHartItems.DrawItem = new ucListBox.DrawItemHandler(this.PageList_OnDrawItem);
			this.liboxHartItems.OnItemClicked = new ucListBox.OnItemClickedHanlder(this.PageList_OnItemClicked);
			this.liboxHartItems.Parent = this;
		}

		private void PageList_OnItemClicked(LBItem obj) {
			this.MenuItem_Click(obj.BindingContext as HartItemInfo);
		}

		private List<object> PageList_GetPageData(int index, int count) {
			int totalCount = this.list.Count;
			// Clamps the last page, e.g. 12 items, index 10, count 5 gives num 2 and GetRange(10,
			// 2); index must lie within 0 to totalCount.
			int num = index + count > totalCount ? totalCount - index : count;
			var result = this.list.GetRange(index, num);
			// The list box handler expects List<object>, so each item is passed through unchanged
			// as object.
			return result.ConvertAll<object>((HartItemInfo x) => {
				return x;
			});
		}

		private void PageList_OnDrawItem(Graphics g, LBItem lbItem) {
			HartItemInfo data = lbItem.BindingContext as HartItemInfo;
			// The displayed text comes from the string table under "DRADETO_HART_" plus the
			// trimmed label, not from the label itself.
			string resKey = string.Format("DRADETO_HART_{0}", data.Label.Trim());
			string text = StringsManager.GetString(resKey);
			g.DrawString(text, lbItem.TextFont, lbItem.TextBrush, new Rectangle(lbItem.Rect.Left, lbItem.Rect.Top, lbItem.Rect.Width, lbItem.Rect.Height), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleLeftFormat);
		}

		/// <summary>
		/// Menu names match case-insensitively; a name outside these six does nothing when
		/// clicked.
		/// </summary>
		private void MenuItem_Click(HartItemInfo sender) {
			// Tag holds the child HartMenu stored in Initial.
			HartMenu menu = (HartMenu)sender.Tag;
			if (menu == null) { return; }
			string menuName = menu.Name;
			if (menuName.Equals("LoopTest", StringComparison.CurrentCultureIgnoreCase)) {
				using (DAService service = new DAService(DAType.Loop_Test, this.hartChannel)) {
					service.ShowDialog();
				}
			} else if (menuName.Equals("DATrim", StringComparison.CurrentCultureIgnoreCase)) {
				using (DATrim trim = new DATrim(this.hartChannel)) {
					trim.ShowDialog();
				}
            } else if (menuName.Equals("PressureZero", StringComparison.CurrentCultureIgnoreCase)) {
                // Pressure zero opens only for devices that are not temperature HART devices; for
                // those, the click does nothing.
                if (!this.hartChannel.HART.OnlineHartDDDevice.IsTemperatureHart)
                {
                    using (PressureZeroService service = new PressureZeroService(this.hartChannel))
                    {
                        service.ShowDialog();
                    }
                }
			} else if (menuName.Equals("ReRange", StringComparison.CurrentCultureIgnoreCase)) {
				// The range service takes the controller's first channel, cast to
				// TemperatureChannel, together with the HART channel; a null entry returns without
				// a dialog.
				var pressureChannel = (DRADETO.Core.Module.TemperatureChannel)Controller.Entity.Channels[0];
				if (pressureChannel == null) { return; }
				using (ReRangeService service = new ReRangeService(pressureChannel, this.hartChannel)) {
					service.ShowDialog();
				}
			} else if (menuName.Equals("TemperatureZero", StringComparison.CurrentCultureIgnoreCase)) {
				// The zero is taken against the block temperature of the controller.
				using (TemperatureZeroService service = new TemperatureZeroService(Controller.Entity, this.hartChannel)) {
					service.ShowDialog();
				}
			} else if (menuName.Equals("SensorTrim", StringComparison.CurrentCultureIgnoreCase)) {
				// Temperature HART devices pass the device's own SensorTrim submenu and open only
				// when it has children; other devices open the form with a null menu.
				if(this.hartChannel.HART.OnlineHartDDDevice.IsTemperatureHart){
                    HartMenu subMenu = HartMenu.FindChildMenu("SensorTrim", this.hartChannel.HART.OnlineHartDDDevice.Menu);
                    if (subMenu != null && subMenu.ChildMenuList != null && subMenu.ChildMenuList.Count > 0)
                    {
                        using (SensorTrim form = new SensorTrim(subMenu, this.hartChannel))
                        {
                            form.ShowDialog();
                        }
                    }
                }else{
                    using (SensorTrim form = new SensorTrim(null, this.hartChannel))
                    {
                        form.ShowDialog();
                    }
                }				
			}
		}
		/// <summary>
		/// Nothing is shown when either argument is null; the form is disposed once its modal
		/// dialog returns.
		/// </summary>
		public static void ShowServiceForm(HartMenu menu,ElectricalHartChannel channel) {
			if (menu != null && channel != null) {
                using (ServiceForm form = new ServiceForm(menu, channel))
                {
                    form.ShowDialog();
                }
			}
		}
	}

}
