/*
 * Shows the image of one logged temperature record in a picture box and offers an export button.
 * The constructor loads the image file into an in-memory copy. The export button hands the
 * record's data and image paths to ExportUForm, shown as a modal dialog and disposed after it
 * closes. Dispose releases the image copy together with the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Core.Module;

using DRADETO.Resources;
using SelreFen.Application.Core;

namespace DRADETO.Apps.TemperatureControlDataLogging
{
    public class ResultDetailForm : ucForm
    {
        private System.ComponentModel.IContainer components = null;
        ucPictureBox _ConnectionDiagramPicture = null;
        ucToolBar toolBar;
        ucToolButton btnExport;
        TemControlDataLoggingInfo _dataInfo;
        public ResultDetailForm(TemControlDataLoggingInfo dataInfo)
        {
            InitializeComponent();
            SuspendLayout();
            btnExport.Image = ImagesManager.Export;
            _dataInfo = dataInfo;
            // Stays null when the image file is missing, which leaves the picture box empty.
            Bitmap bitmap = null;
            // The image is copied out of a Bitmap opened on the file, and that Bitmap is disposed
            // right away. This means the file is not held open while the form is shown, so it can
            // still be copied or deleted.
            if (File.Exists(dataInfo.DataImagePath))
                using (Bitmap source = new Bitmap(dataInfo.DataImagePath))
                    bitmap = new Bitmap(source);
            _ConnectionDiagramPicture = new ucPictureBox();
            _ConnectionDiagramPicture.Location = new Point(0, 0);
            _ConnectionDiagramPicture.Size = new Size(540, 480);
            _ConnectionDiagramPicture.SizeMode = PictureBoxSizeMode.CenterImage;
            _ConnectionDiagramPicture.Visible = true;
            _ConnectionDiagramPicture.Parent = this;
            _ConnectionDiagramPicture.Image = bitmap;
            ResumeLayout();
        }

        void btnExport_Click(object sender, EventArgs e)
        {
            List<string> files = new List<string>();
            files.Add(_dataInfo.DataFilePath);
            // The list order sets the copy order: the data file first, then the image.
            files.Add(_dataInfo.DataImagePath);
            ExportUForm uform= new ExportUForm(files);
            using (uform)
            {
                uform.ShowDialog();
            }
            
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && _ConnectionDiagramPicture != null && _ConnectionDiagramPicture.Image != null)
            {
                // The picture box image is the copy made in the constructor and is owned by this
                // form, so it is disposed here.
                _ConnectionDiagramPicture.Image.Dispose();
            }
            base.Dispose(disposing);
        }

 
        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnExport = new DRADETO.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnExport); 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // btnExport
            // 
            this.btnExport.IsDownBorder = true;
            this.btnExport.Location = new System.Drawing.Point(10, 80);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(80, 80);
            this.btnExport.TabIndex = 1;
            this.btnExport.TransParent = false;
            this.btnExport.Tapped += new System.EventHandler(this.btnExport_Click);
            // 
            // ResultDetailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ResultDetailForm";
            this.Text = "ResultDetailForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        

    }
}
