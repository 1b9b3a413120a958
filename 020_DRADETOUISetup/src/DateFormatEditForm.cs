/*
 * Lets the user pick one of the DateTimeEx.DateFormats entries using three radio buttons. The
 * constructor assigns formats to the buttons in their Controls order and checks the current one. A
 * tap stores the chosen format in DateTimeEx.DateFormat and closes the form with OK.
 */
using System;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;

namespace DRADETO.UI.Setup
{
	public class DateFormatEditForm : ucForm
	{
		private ucTitleBar titleBar;
		private ucRadioButton ucRadioButton1;
		private ucRadioButton ucRadioButton2;
        private ucRadioButton ucRadioButton3;
		private ucToolBar toolBar;

        private System.ComponentModel.IContainer components = null;

		public DateFormatEditForm()
		{
            this.InitializeComponent();

			this.SuspendLayout();

			int idx = 0;
			// Controls order follows the Add calls in InitializeComponent, so ucRadioButton1, 2
			// and 3 get formats 0, 1 and 2; any button past the end of DateFormats gets no Tag or
			// text.
			for (int i = 0; i < this.Controls.Count; i++)
			{
				if (this.Controls[i] is ucRadioButton)
				{
                    ucRadioButton btn = (ucRadioButton)this.Controls[i];
					if (idx < DateTimeEx.DateFormats.Length)
					{
						btn.Tag = DateTimeEx.DateFormats[idx];
                        // Spaces become the current separator, e.g. a format "dd MM yyyy" with '/'
                        // is shown as "dd/MM/yyyy"; the Tag keeps the unreplaced format.
                        btn.Text = DateTimeEx.DateFormats[idx].Replace(' ', DateTimeEx.DateSeparator);
						if (DateTimeEx.DateFormats[idx].Equals(DateTimeEx.DateFormat, StringComparison.OrdinalIgnoreCase))
							btn.Checked = true;
					}
					idx++;
				}							
			}

			this.ResumeLayout(false);
		}

        private void radioItem_OnClick(object sender, EventArgs e)
        {
            ucRadioButton btn = sender as ucRadioButton;
            if (btn != null)
            {
                string format = btn.Tag.ToString();
                // Tapping the already-active format (compared case-sensitively here) changes
                // nothing and leaves the form open.
                if (!format.Equals(DateTimeEx.DateFormat))
                {
                    DateTimeEx.DateFormat = format;
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.ucRadioButton1 = new DRADETO.Windows.Forms.ucRadioButton();
            this.ucRadioButton2 = new DRADETO.Windows.Forms.ucRadioButton();
            this.ucRadioButton3 = new DRADETO.Windows.Forms.ucRadioButton();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Setup_DateTime_DateFormat";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Date Format";
            // 
            // ucRadioButton1
            // 
            this.ucRadioButton1.Image = null;
            this.ucRadioButton1.Location = new System.Drawing.Point(5, 140);
            this.ucRadioButton1.Name = "ucRadioButton1";
            this.ucRadioButton1.Size = new System.Drawing.Size(530, 65);
            this.ucRadioButton1.TabIndex = 1;
            this.ucRadioButton1.Tapped += new System.EventHandler(this.radioItem_OnClick);
            // 
            // ucRadioButton2
            // 
            this.ucRadioButton2.Image = null;
            this.ucRadioButton2.Location = new System.Drawing.Point(5, 205);
            this.ucRadioButton2.Name = "ucRadioButton2";
            this.ucRadioButton2.Size = new System.Drawing.Size(530, 65);
            this.ucRadioButton2.TabIndex = 2;
            this.ucRadioButton2.Tapped += new System.EventHandler(this.radioItem_OnClick);
            // 
            // ucRadioButton3
            // 
            this.ucRadioButton3.Image = null;
            this.ucRadioButton3.Location = new System.Drawing.Point(5, 270);
            this.ucRadioButton3.Name = "ucRadioButton3";
            this.ucRadioButton3.Size = new System.Drawing.Size(530, 65);
            this.ucRadioButton3.TabIndex = 3;
            this.ucRadioButton3.Tapped += new System.EventHandler(this.radioItem_OnClick);
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.ucRadioButton1);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.ucRadioButton2);
            this.Controls.Add(this.ucRadioButton3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DateFormatEditForm";
            this.Text = "DRADETO_Setup_DateFormatEditForm";
            this.ResumeLayout(false);
        }
	}
}
