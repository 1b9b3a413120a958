/*
 * Lets the user browse folders under FilePath.UserData, open a matching file as rows of text, edit
 * rows in a keypad dialog and write them back to the file. The constructor picks file suffixes and
 * top folders from its index and keeps only folders that hold a matching file somewhere below.
 * Those folders fill pnlList. Folder taps call NextFolder, and file taps call ShowFile, which
 * fills textList and raises pnlTxtList over the same area. layerIndex, lastPath and currentPath
 * track the position, so btnBack_Click can step back one level or close the form, and
 * btnSave_Click joins textList back into the open file.
 */
using System;
using DRADETO.Core;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;

namespace DRADETO.UI.Setup.Service.Update.Diagnosis
{
    public class EditConfigFileForm : ucForm
    {
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        //*********************************************
        //          Data and property
        //*********************************************
        private string[] postfixs;
        /// <summary>
        /// Top-level folder names under FilePath.UserData; NextFolder reuses them to rebuild the
        /// top list when the user returns to that root.
        /// </summary>
        private string[] folders;
        /// <summary>
        /// Rows of the open file: each holds up to 80 characters, and its flag tells btnSave_Click
        /// whether the row continues on the next one.
        /// </summary>
        private List<ComplexText> textList = new List<ComplexText>();
        /// <summary>
        /// Both list boxes get the same location and size; BringToFront in ShowFile or NextFolder
        /// decides which one the user sees.
        /// </summary>
        private ucListBox pnlTxtList = new ucListBox();
        private ucListBox pnlList = new ucListBox();
        /// <summary>
        /// Entries shown in pnlList: folders that hold a matching file somewhere below, plus
        /// matching files in the folder being shown.
        /// </summary>
        private List<FileSystemInfo> fileSystemInfoList = new List<FileSystemInfo>();
        /// <summary>
        /// Navigation depth: 0 is the top list, and it rises by one for each folder or file opened
        /// by a tap; at 0, Back closes the form.
        /// </summary>
        private int layerIndex;
        private int charsPerLine;
        private bool textChanged;
        /// <summary>
        /// Folder that Back reopens: the parent of the folder shown, or the folder of the open
        /// file.
        /// </summary>
        private string lastPath;
        /// <summary>
        /// The folder or file now shown; btnBack_Click and btnSave_Click use File.Exists on it to
        /// tell text view from folder view.
        /// </summary>
        private string currentPath;


        public string Title
        {
            get
            {
                return titleBar.Title;
            }
            set
            {
                titleBar.Title = value;
            }
        }

        /// <param name="index">0: configuration files, 1: update logs</param>
        public EditConfigFileForm(int index, string titleText)
        {
            InitializeComponent();

            this.Title = titleText;

            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Image = ImagesManager.File_Save;
            this.toolBar.BottomButton.Tapped += new EventHandler(this.btnSave_Click);

            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(this.btnBack_Click);

            // Index 0 allows editing through pnlTxtList_OnItemClicked; index 1 gets no click
            // handler on the rows. Any other index leaves folders null, and the foreach below
            // throws.
            if (index == 0)
            {
                postfixs = new string[] { "config", "host" };
                folders = new string[] { "Profiles" };
                this.pnlTxtList.OnItemClicked = new ucListBox.OnItemClickedHanlder(this.pnlTxtList_OnItemClicked);

            } else if (index == 1)
            {
                postfixs = new string[] { "txt" };
                folders = new string[] { "Log", "UpdateLog" };

                this.pnlTxtList.ItemStyle = ListItemStyle.NoMark;                
            }

            fileSystemInfoList.Clear();
            foreach (string folder in folders)
            {
                // Adds the folder only if a file with one of the suffixes exists in it or below
                // it.
                AddFileSystem(FilePath.UserData + @"\" + folder, postfixs);
            }

            // With no matching folder the list boxes are never given a parent, so the form shows
            // only its title bar and toolbar.
            if (fileSystemInfoList.Count > 0)
            {
                layerIndex = 0;
                charsPerLine = 120;
                textChanged = false;

                pnlList.TotalItemCount = fileSystemInfoList.Count;
                pnlList.DrawItem = new ucListBox.DrawItemHandler(this.pnlList_OnDrawItem);
                pnlList.GetData = new ucListBox.GetDataHandler(this.GetListPageData);
                pnlList.OnItemClicked = new ucListBox.OnItemClickedHanlder(this.pnlList_OnItemClicked);
                pnlList.Size = new System.Drawing.Size(540, 420);
                pnlList.Location = new System.Drawing.Point(0, 60);
                pnlList.Parent = this;

                pnlTxtList.DrawItem = new ucListBox.DrawItemHandler(this.pnlTxtList_OnDrawItem);
                pnlTxtList.GetData = new ucListBox.GetDataHandler(this.GetTxtListPageData);
                pnlTxtList.Size = new System.Drawing.Size(540, 420);
                pnlTxtList.Location = new System.Drawing.Point(0, 60);
                pnlTxtList.Parent = this;
            }

            // A single matching folder is opened at once; layerIndex stays 0, so Back from that
            // folder closes the form instead of showing a one-entry top list.
            if (fileSystemInfoList.Count == 1)
            {
                NextFolder(fileSystemInfoList[0].FullName);
            }
        }

        /// <summary>
        /// Suffixes are tried in order; FileNotContains keeps the folder from being added twice,
        /// e.g. for Profiles holding both a .config and a .host file.
        /// </summary>
        private void AddFileSystem(string path, string[] postfixs)
        {
            foreach (string f in postfixs)
            {
                if(SearchFile("*." + f + "$", path) != null)
                {
                    if (FileNotContains(fileSystemInfoList, path))
                    {
                        fileSystemInfoList.Add(new DirectoryInfo(path));
                    }
                }
            }
        }

        /// <summary>
        /// Compares full paths ignoring case; returns true when path matches none of the entries.
        /// </summary>
        private static bool FileNotContains(List<FileSystemInfo> list, string path)
        {
            foreach (FileSystemInfo i in list)
            {
                if (path.Equals(i.FullName, StringComparison.OrdinalIgnoreCase))
                    return false;
            }

            return true;
        }
        private void pnlList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            FileSystemInfo data = lbItem.BindingContext as FileSystemInfo;
            g.DrawString(data.Name, lbItem.TextFont, lbItem.TextBrush,
                new Rectangle(lbItem.Rect.Left + 4, lbItem.Rect.Top, lbItem.Rect.Width - 4, lbItem.Rect.Height), ucListBox.MiddleLeftFormat);
        }
        /// <summary>
        /// Draws with a font one point smaller than the item font; text over 40 characters is split
        /// into two half-height rows, e.g. 70 characters become 40 on top and 30 below. The font is
        /// created per item and disposed at the end.
        /// </summary>
        private void pnlTxtList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            ComplexText data = lbItem.BindingContext as ComplexText;
            Font f = new Font(lbItem.TextFont.Name, lbItem.TextFont.Size - 1, lbItem.TextFont.Style);
            if (data.Text.Length > 40)
            {
                g.DrawString(data.Text.Substring(0, 40), f, lbItem.TextBrush,
                       new Rectangle(lbItem.Rect.Left + 4, lbItem.Rect.Top, lbItem.Rect.Width - 4, lbItem.Rect.Height / 2),
                       ucGenericPageList<string, string>.MiddleLeftFormat);

                g.DrawString(data.Text.Substring(40), f, lbItem.TextBrush,
                        new Rectangle(lbItem.Rect.Left + 4, lbItem.Rect.Top + lbItem.Rect.Height / 2, lbItem.Rect.Width - 4, lbItem.Rect.Height / 2),
                        ucGenericPageList<string, string>.MiddleLeftFormat);
            }
            else
            {
                g.DrawString(data.Text, f, lbItem.TextBrush,
                       new Rectangle(lbItem.Rect.Left + 4, lbItem.Rect.Top, lbItem.Rect.Width - 4, lbItem.Rect.Height),
                       ucGenericPageList<string, string>.MiddleLeftFormat);
            }
            f.Dispose();
        }
        /// <summary>
        /// Gets one page of the file list.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private List<object> GetListPageData(int index, int count)
        {
            int totalCount = fileSystemInfoList.Count;
            // Clamps the page to the end of the list: with 7 entries, index 5 and count 4 give 2
            // entries. index must not pass the entry count, or GetRange throws.
            int adjustCount = (index + count > totalCount) ? totalCount - index : count;
            List<FileSystemInfo> list = fileSystemInfoList.GetRange(index, adjustCount);

            List<object> dataArray = list.ConvertAll(delegate(FileSystemInfo x) { return (object)x; });
            return dataArray;
        }

        /// <summary>
        /// Same paging rule as GetListPageData, applied to the rows of the open file.
        /// </summary>
        private List<object> GetTxtListPageData(int index, int count)
        {
            int totalCount = textList.Count;
            int adjustCount = (index + count > totalCount) ? totalCount - index : count;
            List<ComplexText> list = textList.GetRange(index, adjustCount);

            List<object> objList = list.ConvertAll(delegate(ComplexText x) { return (object)x; });
            return objList;
        }
        /// <summary>
        /// Item clicked in the file list.
        /// </summary>
        private void pnlList_OnItemClicked(LBItem lbItem)
        {
            FileSystemInfo fileSystmInfo = lbItem.BindingContext as FileSystemInfo;

            // Empty files only hide the save button and are not opened. Other files are opened,
            // with save hidden for names ending in txt, so those files can be viewed but not
            // saved.
            if (fileSystmInfo is FileInfo)
            {
                if ((fileSystmInfo as FileInfo).Length == 0)
                    toolBar.BottomButton.Visible = false;
                else
                {
                    toolBar.BottomButton.Visible = !fileSystmInfo.Name.EndsWith("txt", StringComparison.CurrentCultureIgnoreCase);
                    ShowFile(fileSystmInfo.FullName);
                }
            }
            else
            {
                // Depth goes up before NextFolder so that Back can count its way down to the top
                // list.
                layerIndex++;
                NextFolder(fileSystmInfo.FullName);
            }
        }

        private void pnlTxtList_OnItemClicked(LBItem lbitem)
        {
            ComplexText data = lbitem.BindingContext as ComplexText;
            // Empty rows cannot be edited; a message is shown instead.
            if (string.IsNullOrEmpty(data.Text))
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Settings_UnableEdit"), StringsManager.GetString("DRADETO_Settings_EditConfigFile"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                KeypadBox box = new KeypadBox();
                box.Title = StringsManager.GetString("DRADETO_Settings_EditConfigFile");
                // The limit equals the 80-character row size ShowFile uses when splitting lines.
                box.MaxLength = 80;
                box.PadText = data.Text;
                if (box.ShowDialog() == DialogResult.OK)
                {
                    // Marking the change makes btnBack_Click ask before leaving the file; the row
                    // is then redrawn in place.
                    textChanged = true;
                    int index = textList.IndexOf(data);
                    data.Text = box.PadText;
                    textList[index] = data;
                    pnlTxtList.InvalidateLBItem(lbitem, true);
                }
                box.Dispose();
            }
        }

        [Obsolete]
        private List<string> GetLongText(List<string> shortTextList)
        {
            List<string> longTextList = new List<string>();
            string longText = string.Empty;
            foreach (string txt in shortTextList)
            {
                longText += txt;
                if (!txt.EndsWith(" ") && !txt.EndsWith("."))
                {
                    longTextList.Add(longText + "\r\n");
                    longText = string.Empty;
                }
            }
            return longTextList;
        }

        [Obsolete]
        private List<string> GetShortText(string text, string separator1, string separator2)
        {
            int charIndex = 0;

            string shortText = string.Empty;
            List<string> shortTextList = new List<string>();

            while (shortText.Length + charIndex <= charsPerLine)
            {
                shortText += text.Substring(0, charIndex);
                text = text.Substring(charIndex, text.Length - charIndex);

                charIndex = text.IndexOf(separator1);

                if (charIndex == -1)
                {
                    if (shortText.Length + text.Length <= charsPerLine)
                    {
                        shortTextList.Add(shortText + text);
                    }
                    else
                    {
                        shortTextList.Add(shortText);
                        shortTextList.AddRange(GetShortText(text, separator2, separator1));
                    }
                    return shortTextList;
                }
                charIndex++;
            }
            shortTextList.Add(shortText);

            if (charIndex > charsPerLine)
            {
                shortTextList.AddRange(GetShortText(text, separator2, separator1));
            }
            else
            {
                shortTextList.AddRange(GetShortText(text, separator1, separator2));
            }
            return shortTextList;
        }
        private void ShowFile(string path)
        {
            currentPath = path;
            // FileShare.ReadWrite lets the file be read while another handle has it open for
            // writing; the bytes are decoded as UTF-8.
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            byte[] bytes = new byte[fs.Length];
            fs.Read(bytes, 0, bytes.Length);
            string data = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            fs.Close();

            // CRLF becomes LF and trailing newlines are trimmed before splitting on CR or LF, so a
            // lone CR also ends a line.
            string formatData = data.Replace("\r\n", "\n");
            string[] lines = formatData.TrimEnd('\n').Split(new char[] { '\r', '\n' });

            List<ComplexText> longText = new List<ComplexText>();
            for (int i = 0; i < lines.Length; i++)
            {
                // Empty lines are dropped; btnSave_Click puts a blank line back only before rows
                // that start with [.
                if(!string.IsNullOrEmpty(lines[i]))
                {
                    // Long lines are cut into 80-character rows flagged true, with the remainder
                    // flagged false: a 170-character line gives rows of 80, 80 and 10.
                    while (lines[i].Length > 80)
                    {
                        longText.Add(new ComplexText(lines[i].Substring(0, 80), true));
                        lines[i] = lines[i].Substring(80);
                    }
                    longText.Add(new ComplexText(lines[i], false));
                }
            }

            // A file with no non-empty lines leaves the depth, rows and visible list unchanged.
            if (longText != null && longText.Count > 0)
            {
                layerIndex++;
                // lastPath becomes the file's folder, so Back returns to the folder listing the
                // file came from.
                lastPath = Path.GetDirectoryName(path);
                textList.Clear();
                textList.AddRange(longText);
                pnlTxtList.TotalItemCount = textList.Count;
                pnlTxtList.Update();
                pnlTxtList.BringToFront();
            }
        }
        /// <summary>
        /// Rebuilds fileSystemInfoList for path and shows pnlList; used for folder taps, for Back
        /// and from the constructor.
        /// </summary>
        private void NextFolder(string path)
        {
            currentPath = path;
            fileSystemInfoList.Clear();
            // The root is compared by exact string; there the top list is rebuilt from folders
            // rather than listing every child of UserData.
            if (currentPath.Equals(FilePath.UserData))
            {
                foreach (string folder in folders)
                {
                    AddFileSystem(FilePath.UserData + @"\" + folder, postfixs);
                }
            }
            else
            {

                DirectoryInfo directoryInfo = new DirectoryInfo(path);
                FileSystemInfo[] fileSystemInfos = directoryInfo.GetFileSystemInfos();

                foreach (FileSystemInfo fsInfo in fileSystemInfos)
                {
                    // Subfolders are kept if a matching file lies anywhere below; files are kept
                    // if their lowercased name ends with a suffix.
                    if (fsInfo is DirectoryInfo)
                    {
                        if (SearchFile(postfixs, fsInfo.FullName) != null)
                        {
                            fileSystemInfoList.Add(fsInfo);
                        }
                    }
                    else
                    {
                        foreach (string f in postfixs)
                        {
                            if (fsInfo.Name.ToLower().EndsWith(f))
                            {
                                fileSystemInfoList.Add(fsInfo);
                            }
                        }
                    }
                }
            }
            // Records the parent for the next Back: after opening UserData\Profiles, Back calls
            // NextFolder on UserData, which rebuilds the top list.
            lastPath = Path.GetDirectoryName(path);
            pnlList.TotalItemCount = fileSystemInfoList.Count;
            pnlList.Update();
            pnlList.BringToFront();
        }
        /// <summary>
        /// Searches the folder and its subfolders for the first file whose name matches the pattern.
        /// </summary>
        /// <param name="searchPattern">search pattern</param>
        /// <param name="path">folder to search</param>
        /// <returns></returns>
        public FileInfo SearchFile(string searchPattern, string path)
        {
            // Returns null for a missing folder. Each * in the pattern becomes \S*, and the result
            // is matched as a regular expression against file names, ignoring case.
            DirectoryInfo _directoryInfo = new DirectoryInfo(path);
            if (!_directoryInfo.Exists)
                return null;

            FileSystemInfo[] _fileSystemInfos = _directoryInfo.GetFileSystemInfos();

            if (_fileSystemInfos == null)
                return null;
            
            searchPattern = searchPattern.Replace("*", @"\S*");

            // Entries are visited in GetFileSystemInfos order and each subfolder is searched fully
            // before later entries, so the first hit depth first is returned.
            foreach (FileSystemInfo _fileSystemInfo in _fileSystemInfos)
            {
                if (_fileSystemInfo is DirectoryInfo)
                {
                    FileInfo f = SearchFile(searchPattern, _fileSystemInfo.FullName);
                    if (f != null)
                    {
                        return f;
                    }
                }
                else if (_fileSystemInfo is FileInfo)
                {
                    Match _match = Regex.Match(_fileSystemInfo.Name, searchPattern, RegexOptions.IgnoreCase);
                    if (_match.Success)
                    {
                        return (FileInfo)_fileSystemInfo;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Tries each suffix in turn and returns the first file found; returns null when none match
        /// or postfixs is empty.
        /// </summary>
        public FileInfo SearchFile(string[] postfixs, string path)
        {
            FileInfo fileInfo = null;
            foreach (string f in postfixs)
            {
                fileInfo = SearchFile("*." + f + "$", path);
                if (fileInfo != null)
                    return fileInfo;
            }
            return fileInfo;
        }
        /// <summary>
        /// Back button clicked.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            // At depth 0 the form closes with OK.
            if (layerIndex != 0)
            {
                // currentPath names a file only in text view; there an unsaved edit must be
                // confirmed before leaving, and Cancel keeps the file open.
                if (File.Exists(currentPath))
                {
                    if (textChanged && DialogResult.Cancel == IMessageBox.Show("Do you want to cancel the modification ?", "", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand))
                    {
                        return;
                    }
                    // Leaving the file hides save and clears the changed flag.
                    toolBar.BottomButton.Visible = textChanged = false;
                }

                layerIndex--;
                // NextFolder also moves lastPath up one folder, so repeated Back presses climb
                // from the file to its folder, then to that folder's parent.
                NextFolder(lastPath);
            }
            else
            {
                this.DialogResult = DialogResult.OK;
            }
        }
        /// <summary>
        /// Save button clicked.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Does nothing in folder view, where currentPath is a directory.
            if (!File.Exists(currentPath))
                return;
            if (DialogResult.OK == IMessageBox.Show("Do you want to save the modification ?", "", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand))
            {
                SelreFen.IO.Log.LogHelper.WriteInfo(this.GetType(), "Local: Edit ConfigFile");
                // CreateText overwrites the file. A blank line is written before each row starting
                // with [, flagged rows are written without a newline so a split line is joined
                // again, and other rows end with a newline.
                StreamWriter writer = File.CreateText(currentPath);
                foreach (ComplexText cmplxText in textList)
                {
                    if (cmplxText.Text.StartsWith("[")) writer.WriteLine();
                    if (cmplxText.Truncation)
                    {
                        writer.Write(cmplxText.Text);
                    }
                    else
                    {
                        writer.WriteLine(cmplxText.Text);
                    }
                }
                writer.Close();
                // Clearing the flag lets Back leave without asking.
                textChanged = false;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ((DRADETO.UI.Components.TitleButtons)((DRADETO.UI.Components.TitleButtons.Back | DRADETO.UI.Components.TitleButtons.Save)));
            // 
            // EditConfigFileForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "EditConfigFileForm";
            this.Text = "EditConfigFileForm";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
