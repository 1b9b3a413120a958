/*
 * Dialog for entering a formula as text. Input comes from a numeric keypad and from buttons for
 * the four operators, both brackets and the channels A and B. Keypad keys go through the text
 * box's InputChar. Each operator, bracket and channel button appends its caption, or replaces the
 * whole text once after All has been tapped. The keypad's Enter sets the result to OK, after which
 * the caller reads the formula through Value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;
using SelreFen.OS;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;

namespace DRADETO.UI.Base.Main.ElectricSettings {
     
    /// <summary>
    /// A window to enter a math formula combining the channels
    /// </summary>
    public class CombinationFuncBox : ucForm {
        ucTitleBar titleBar;
        ucToolBar toolBar;
        ucNumericKeyPad numericKeyPad;
        ucTextBox txtFunction;
        ucButton btnDivesion;
        ucButton btnMulti;
        ucButton btnMinus;
        ucButton btnPlus;
        ucButton btnLeftBracket;
        ucButton btnRightBracket;
        ucButton btnCHA;
        ucButton btnCHB;
        ucButton btnSelectAll;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }        

        private void InitializeComponent() {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.numericKeyPad = new DRADETO.Windows.Forms.ucNumericKeyPad();
            this.txtFunction = new DRADETO.Windows.Forms.ucTextBox();
            this.btnDivesion = new DRADETO.Windows.Forms.ucButton();
            this.btnMulti = new DRADETO.Windows.Forms.ucButton();
            this.btnMinus = new DRADETO.Windows.Forms.ucButton();
            this.btnPlus = new DRADETO.Windows.Forms.ucButton();
            this.btnLeftBracket = new DRADETO.Windows.Forms.ucButton();
            this.btnRightBracket = new DRADETO.Windows.Forms.ucButton();
            this.btnCHA = new DRADETO.Windows.Forms.ucButton();
            this.btnCHB = new DRADETO.Windows.Forms.ucButton();
            this.btnSelectAll = new DRADETO.Windows.Forms.ucButton();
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
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TabIndex = 1;
            // 
            // numericKeyPad
            // 
            this.numericKeyPad.Location = new System.Drawing.Point(105, 194);
            this.numericKeyPad.Name = "numericKeyPad";
            this.numericKeyPad.Size = new System.Drawing.Size(430, 275);
            this.numericKeyPad.TabIndex = 2;
            // 
            // txtFunction
            // 
            this.txtFunction.Location = new System.Drawing.Point(5, 65);
            this.txtFunction.Name = "txtFunction";
            this.txtFunction.Size = new System.Drawing.Size(530, 62);
            this.txtFunction.TabIndex = 3;
            // 
            // btnDivesion
            // 
            this.btnDivesion.Border = true;
            this.btnDivesion.Location = new System.Drawing.Point(4, 200);
            this.btnDivesion.Name = "btnDivesion";
            this.btnDivesion.Size = new System.Drawing.Size(100, 60);
            this.btnDivesion.TabIndex = 4;
            this.btnDivesion.Text = "/";
            this.btnDivesion.TransParent = false;
            this.btnDivesion.Tapped += new System.EventHandler(this.ucButton_Click);
            // 
            // btnMulti
            // 
            this.btnMulti.Border = true;
            this.btnMulti.Location = new System.Drawing.Point(4, 266);
            this.btnMulti.Name = "btnMulti";
            this.btnMulti.Size = new System.Drawing.Size(100, 60);
            this.btnMulti.TabIndex = 4;
            this.btnMulti.Text = "*";
            this.btnMulti.TransParent = false;
            this.btnMulti.Tapped += new System.EventHandler(this.ucButton_Click);
            // 
            // btnMinus
            // 
            this.btnMinus.Border = true;
            this.btnMinus.Location = new System.Drawing.Point(4, 332);
            this.btnMinus.Name = "btnMinus";
            this.btnMinus.Size = new System.Drawing.Size(100, 60);
            this.btnMinus.TabIndex = 4;
            this.btnMinus.Text = "-";
            this.btnMinus.TransParent = false;
            this.btnMinus.Tapped += new System.EventHandler(this.ucButton_Click);
            // 
            // btnPlus
            // 
            this.btnPlus.Border = true;
            this.btnPlus.Location = new System.Drawing.Point(4, 398);
            this.btnPlus.Name = "btnPlus";
            this.btnPlus.Size = new System.Drawing.Size(100, 60);
            this.btnPlus.TabIndex = 4;
            this.btnPlus.Text = "+";
            this.btnPlus.TransParent = false;
            this.btnPlus.Tapped += new System.EventHandler(this.ucButton_Click);
            // 
            // btnLeftBracket
            // 
            this.btnLeftBracket.Border = true;
            this.btnLeftBracket.Location = new System.Drawing.Point(4, 134);
            this.btnLeftBracket.Name = "btnLeftBracket";
            this.btnLeftBracket.Size = new System.Drawing.Size(100, 60);
            this.btnLeftBracket.TabIndex = 4;
            this.btnLeftBracket.Text = "(";
            this.btnLeftBracket.TransParent = false;
            this.btnLeftBracket.Tapped += new System.EventHandler(this.ucButton_Click);
            // 
            // btnRightBracket
            // 
            this.btnRightBracket.Border = true;
            this.btnRightBracket.Location = new System.Drawing.Point(111, 134);
            this.btnRightBracket.Name = "btnRightBracket";
            this.btnRightBracket.Size = new System.Drawing.Size(100, 60);
            this.btnRightBracket.TabIndex = 4;
            this.btnRightBracket.Text = ")";
            this.btnRightBracket.TransParent = false;
            this.btnRightBracket.Tapped += new System.EventHandler(this.ucButton_Click);
            // 
            // btnCHA
            // 
            this.btnCHA.Border = true;
            this.btnCHA.Location = new System.Drawing.Point(218, 134);
            this.btnCHA.Name = "btnCHA";
            this.btnCHA.Size = new System.Drawing.Size(100, 60);
            this.btnCHA.TabIndex = 4;
            this.btnCHA.Text = "A";
            this.btnCHA.TransParent = false;
            this.btnCHA.Tapped += new System.EventHandler(this.ucButton_Click);
            // 
            // btnCHB
            // 
            this.btnCHB.Border = true;
            this.btnCHB.Location = new System.Drawing.Point(325, 134);
            this.btnCHB.Name = "btnCHB";
            this.btnCHB.Size = new System.Drawing.Size(100, 60);
            this.btnCHB.TabIndex = 4;
            this.btnCHB.Text = "B";
            this.btnCHB.TransParent = false;
            this.btnCHB.Tapped += new System.EventHandler(this.ucButton_Click);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Border = true;
            this.btnSelectAll.Location = new System.Drawing.Point(432, 134);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(100, 60);
            this.btnSelectAll.TabIndex = 4;
            this.btnSelectAll.Text = "All";
            this.btnSelectAll.TransParent = false;
            this.btnSelectAll.Tapped += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // CombinationFuncBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.btnPlus);
            this.Controls.Add(this.btnMinus);
            this.Controls.Add(this.btnMulti);
            this.Controls.Add(this.btnCHB);
            this.Controls.Add(this.btnCHA);
            this.Controls.Add(this.btnSelectAll);
            this.Controls.Add(this.btnRightBracket);
            this.Controls.Add(this.btnLeftBracket);
            this.Controls.Add(this.btnDivesion);
            this.Controls.Add(this.txtFunction);
            this.Controls.Add(this.numericKeyPad);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CombinationFuncBox";
            this.Text = "CombinationFuncBox";
            this.ResumeLayout(false);

        }

        System.ComponentModel.IContainer components = null;

        public CombinationFuncBox() {
            InitializeComponent();
            this.numericKeyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(this.numericKeyPad_OnPadKeyPressed);
            this.numericKeyPad.OnPadEnter += new OnPadEnterEventHandler(this.numericKeyPad_OnPadEnter);
            // One Font instance is shared by all nine buttons through chained assignment.
            this.btnCHA.Font = this.btnCHB.Font = this.btnDivesion.Font = this.btnLeftBracket.Font =
                this.btnMinus.Font = this.btnMulti.Font= this.btnPlus.Font = this.btnRightBracket.Font =  this.btnSelectAll.Font  =
                new System.Drawing.Font("Lucida Sans Unicode", 24F,FontStyle.Regular);
        }
        public string Title {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }
        public string Value {
            get {
                return this.txtFunction.Text;
            }
            set {
                this.txtFunction.Text = value;
            }
        }

        void numericKeyPad_OnPadKeyPressed(string value, Keys key) {
            this.txtFunction.InputChar(value);
        }

        void numericKeyPad_OnPadEnter(object sender, EventArgs e) {
            DialogResult = DialogResult.OK;
        }

        void ucButton_Click(object sender, EventArgs e) {
            // The button's caption is the token it adds. The first tap after All replaces the
            // whole formula and clears the flag, and later taps append: text A, then All, then +
            // leaves just +.
            UIHelper.UIThread(this, () => {
                var btn = sender as ucButton;
                if (txtFunction.TextSelected) {
                    txtFunction.Text = btn.Text;
                    txtFunction.TextSelected = false;
                }
                else {
                    txtFunction.Text += btn.Text;
                }
            });
        }

        /// <summary>
        /// This only sets the flag; the next operator, bracket or channel tap acts on it.
        /// </summary>
        void btnSelectAll_Click(object sender, EventArgs e) {
            this.txtFunction.TextSelected = true;
        }
    }

}
