namespace DRADETO.UI.Base.Block
{
    partial class BlockMgrForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnAdd = new DRADETO.Windows.Forms.ucToolButton();
            this.btnDelete = new DRADETO.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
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
            this.titleBar.HomeButtonVisible = true;
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnAdd);
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // btnAdd
            // 
            this.btnAdd.IsDownBorder = true;
            this.btnAdd.Location = new System.Drawing.Point(8, 80);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(80, 80);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.TransParent = false;
            this.btnAdd.Tapped += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(8, 161);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 80);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Click);
            // 
            // BlockMgrForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BlockMgrForm";
            this.Text = "BlockMgrForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucToolButton btnDelete;
        private DRADETO.Windows.Forms.ucToolButton btnAdd;



    }
}
