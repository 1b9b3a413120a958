/*
 * Lets the user choose a boot logo from image files in a BootLogo folder under the application's
 * startup path. The constructor sets up a two-column grid, and the Load event then fills it with
 * one item per matching file, captioned with the file name and carrying its FileInfo. Picking an
 * item passes that file's full path to BootLogoHelper.UpdateBootLogo. On success the form ends
 * with DialogResult.OK; on failure it shows a warning and stays open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Core.Platform;
using SelreFen.OS;

namespace DRADETO.UI.Setup.Service.Maintenance
{
    public class UpdateBootLogoForm : ucForm
    {
        ucGridView grid = new ucGridView();
        /// <summary>
        /// Computed once per process from the startup path, and read again each time the form
        /// loads.
        /// </summary>
        static string BootLogoDic = string.Format("{0}\\BootLogo\\", Utility.StartupPath);
        /// <summary>
        /// Each entry is matched as a case-sensitive substring of FileInfo.Extension, so ".png"
        /// matches but ".PNG" and ".jpeg" match nothing and are left out.
        /// </summary>
        static List<string> ImgTypes = new List<string>() { "bmp", "jpg", "gif", "png" };

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private System.ComponentModel.IContainer components = null;

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }


        public UpdateBootLogoForm()
        {
            InitializeComponent();
            this.SuspendLayout();

            grid = new ucGridView();
            // The grid spans x 5 to 535, which leaves room for the toolbar that
            // InitializeComponent places at x 540.
            grid.Size = new Size(530, 420);
            grid.Location = new Point(5, 60);
            grid.MarginLeft = 5;
            grid.MarginTop = 5;
            grid.Style = GVStyle.Box;
            grid.Parent = this;
            grid.Font = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);
            // Removing the handler before adding it keeps it attached exactly once.
            grid.OnSingleSelectedChanged -= new OnSingleSelectedChangedHandler(grid_OnSingleSelectedChanged);
            grid.OnSingleSelectedChanged += new OnSingleSelectedChangedHandler(grid_OnSingleSelectedChanged);
            grid.Columns = 2;
            grid.ItemWidth = 250;
            grid.ItemHeight = 60;
            grid.VScroller.Pos = 0;
            grid.Invalidate();
            this.ResumeLayout(false);
        }

        void grid_OnSingleSelectedChanged(ucGridView sender, GVItem selItem, GVItem prevItem)
        {
            // Load gives every item a FileInfo, and any item without one is ignored here.
            FileInfo fi = selItem.BindingContext as FileInfo;
            if (fi != null)
            {
                bool result = BootLogoHelper.UpdateBootLogo(fi.FullName);
                if (result)
                {
                    // This closes the form when it was shown with ShowDialog. On failure the form
                    // stays open so another image can be picked.
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    IMessageBox.Show(StringsManager.GetString("Maintenance_SaveFailed"), 
                        StringsManager.GetString("DRADETO_Services_UpdateLogo"), 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Warning);
                }
            }
        }

        void UpdateBootLogoForm_Load(object sender, EventArgs e)
        {
            // If the folder is missing, the grid is left empty and nothing fails.
            if(Directory.Exists(BootLogoDic))
            {
                List<FileInfo> fis = new List<FileInfo>();
                List<object> objs = new List<object>();
                List<string> caps = new List<string>();

                DirectoryInfo dix = new DirectoryInfo(BootLogoDic);
                FileInfo[] fs = dix.GetFiles();
                foreach(FileInfo f in fs)
                {
                    if (ImgTypes.FindIndex(
                            new Predicate<string>(
                                delegate(string x) { return f.Extension.Contains(x); }
                            )
                        ) >= 0
                    )
                    {
                        fis.Add(f);
                    }
                }
                // Both lists are built from fis in the same order, so each caption lines up with
                // its FileInfo.
                objs = fis.ConvertAll<object>(new Converter<FileInfo, object>(delegate(FileInfo x) { return x; }));
                caps = fis.ConvertAll<string>(new Converter<FileInfo, string>(delegate(FileInfo x) { return x.Name; }));
                grid.Initialize(caps, objs, new int[1]);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.None;
            // 
            // UpdateBootLogoForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "UpdateBootLogoForm";
            this.Text = "UpdateBootLogoForm";
            this.Load += new EventHandler(this.UpdateBootLogoForm_Load);
            this.ResumeLayout(false);
        }
    }
}
