/*
 * Shows one electric channel's live process value in a big numeric label, with its unit, options
 * text and image, and the device name. It also has extra set-value and cold-junction labels that
 * appear only for thermocouple or RTD channels. The constructor builds the labels and subscribes
 * to three channel events, and Dispose removes those subscriptions. The event handlers push text
 * and colour changes through UIHelper onto lblValue. The hiding Size property moves the value and
 * unit labels down on controls taller than 150 pixels and keeps the cold-junction label pinned
 * near the bottom edge.
 */
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Module;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Documenting.Test.Channels;
using DRADETO.Windows.Forms;
using DRADETO.Core.Module;
using SelreFen.OS;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
       /// <summary>
       /// This UserControl displays the process value of an ElectricTestChannel.
       /// This Usercontrol is only constructed with an argument of ElectricTestChannel
       /// </summary>
   internal class ucElectricChannelControl : ucChannelControl
       {
       protected ucLabel lblUnit;
       protected ucLabel lblDUT;
       /// <summary>
       /// Internal rather than protected, unlike the other labels; it starts hidden.
       /// </summary>
       internal ucLabel lblCJC;
       protected ucNumericLabel lblValue;
       /// <summary>
       /// Internal and hidden at start; the constructor shows it for thermocouple and RTD channels.
       /// </summary>
       internal ucLabel lblSV;
       protected ucLabel lblChOptions;
       
       private void InitializeComponent()
       {
           this.lblChOptions = new DRADETO.Windows.Forms.ucLabel();
           this.lblUnit = new DRADETO.Windows.Forms.ucLabel();
           this.lblDUT = new DRADETO.Windows.Forms.ucLabel();
           this.lblCJC = new DRADETO.Windows.Forms.ucLabel();
           this.lblValue = new DRADETO.Windows.Forms.ucNumericLabel();
           this.lblSV = new DRADETO.Windows.Forms.ucLabel();
           this.SuspendLayout();
           //
           // lblChOptions
           //
           this.lblChOptions.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
           this.lblChOptions.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
           this.lblChOptions.Location = new System.Drawing.Point(1, 1);
           this.lblChOptions.Name = "lblChOptions";
           this.lblChOptions.Size = new System.Drawing.Size(225, 30);
           this.lblChOptions.TabIndex = 1;
           this.lblChOptions.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
           this.lblChOptions.Wrapped = false;
           //
           // lblUnit
           //
           this.lblUnit.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
           this.lblUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Bold);
           this.lblUnit.Location = new System.Drawing.Point(349, 47);
           this.lblUnit.Name = "lblUnit";
           this.lblUnit.Size = new System.Drawing.Size(60, 40);
           this.lblUnit.TabIndex = 2;
           this.lblUnit.Text = "Unit";
           this.lblUnit.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
           //
           // lblDUT
           //
           this.lblDUT.Alignment = DRADETO.Windows.Forms.Alignment.MiddleRight;
           this.lblDUT.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
           this.lblDUT.Location = new System.Drawing.Point(375, 1);
           this.lblDUT.Name = "lblDUT";
           this.lblDUT.Size = new System.Drawing.Size(160, 30);
           this.lblDUT.TabIndex = 1;
           this.lblDUT.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
           //
           // lblCJC
           //
           this.lblCJC.Alignment = DRADETO.Windows.Forms.Alignment.MiddleRight;
           this.lblCJC.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
           this.lblCJC.Location = new System.Drawing.Point(403, 118);
           this.lblCJC.Name = "lblCJC";
           this.lblCJC.Size = new System.Drawing.Size(130, 25);
           this.lblCJC.TabIndex = 8;
           this.lblCJC.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
           this.lblCJC.Visible = false;
           //
           // lblValue
           //
           this.lblValue.Alignment = DRADETO.Windows.Forms.Alignment.MiddleRight;
           this.lblValue.Font = new System.Drawing.Font("Arial", 46F, System.Drawing.FontStyle.Bold);
           this.lblValue.Location = new System.Drawing.Point(110, 50);
           this.lblValue.Name = "lblValue";
           this.lblValue.Size = new System.Drawing.Size(220, 60);
           this.lblValue.TabIndex = 7;
           this.lblValue.Text = "------";
           this.lblValue.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
           //
           // lblSV
           //
           this.lblSV.Alignment = DRADETO.Windows.Forms.Alignment.MiddleRight;
           this.lblSV.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
           this.lblSV.Location = new System.Drawing.Point(239, 1);
           this.lblSV.Name = "lblSV";
           this.lblSV.Size = new System.Drawing.Size(130, 30);
           this.lblSV.TabIndex = 9;
           this.lblSV.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
           this.lblSV.Visible = false;
           //
           // ucElectricChannelControl
           //
           this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
           this.Controls.Add(this.lblValue);
           this.Controls.Add(this.lblDUT);
           this.Controls.Add(this.lblChOptions);
           this.Controls.Add(this.lblUnit);
           this.Controls.Add(this.lblCJC);
           this.Controls.Add(this.lblSV);
           this.Name = "ucElectricChannelControl";
           this.Size = new System.Drawing.Size(538, 150);
           this.ResumeLayout(false);
       
       }

       /// <summary>
       /// Hides the base Size, so the relayout below runs only when the size is set through this
       /// class's type. InitializeComponent's Size assignment also goes through here.
       /// </summary>
       public new System.Drawing.Size Size
       {
           get
           {
               return base.Size;
           }

           set
           {
               // An equal size skips the relayout entirely.
               if (this.Size != value)
               {
                   base.Size = value;
                   // Example: size 538x220 gives value Top 75, unit Top 70 and CJC Top 220-25-5 =
                   // 190. A height of exactly 150 takes the else branch, giving CJC Top 120.
                   if (this.Size.Height > 150)
                   {
                       this.lblValue.Top = 75;
                       this.lblUnit.Top = 70;
                   }
                   else
                   {
                       this.lblValue.Top = 50;
                       this.lblUnit.Top = 45;
                   }
                   this.lblCJC.Top = this.Height - this.lblCJC.Height - 5;
               }
           }
       }

       public override string DUTName
       {
           get
           {
               return this.lblDUT.Text;
           }
           set
           {
               this.lblDUT.Text = value;
           }
       }

       /// <summary>
       /// Constructs an instance of this ucElectricChannelControl
       /// </summary>
       /// <param name="eleCh">ElectricTestChannel instance</param>
       public ucElectricChannelControl(ElectricTestChannel eleCh)
         : base(eleCh)
           {
           InitializeComponent();
           lblChOptions.Image = eleCh.Image;
           lblChOptions.Text = eleCh.OptionsText;
           lblUnit.Text = eleCh.UnitText;
           
           // A thermocouple shows both extra labels, while an RTD shows only the set-value label.
           // Other channel kinds keep both hidden.
           if (eleCh.Channel is DRADETO.Module.Electric.TCChannel)
               {
               lblCJC.Visible = true;
               lblSV.Visible = true;
               }
           if (eleCh.Channel is DRADETO.Module.Electric.RTDChannel)
               {
               lblSV.Visible = true;
               }
           
           // These handlers stay attached until Dispose or the detach delegates in the handlers
           // remove them.
           TestChannel.OnPVTextChanged += this.TestChannel_OnPVTextChanged;
           TestChannel.OnPVOverRanged += this.TestChannel_OnPVOverRanged;
           TestChannel.OnStableChanged += this.TestChannel_OnStableChanged;
           }

       private void TestChannel_OnStableChanged(DRADETO.UI.Documenting.Test.Channels.TestChannel testCh, bool stabled)
           {

           UIHelper.UIThreadSafe(lblValue, () =>
               {                
               });
           }

       private void TestChannel_OnPVOverRanged(DRADETO.UI.Documenting.Test.Channels.TestChannel testCh, bool isOverRange)
           {
           // The first delegate updates the colour. The second delegate detaches this handler from
           // the channel.
           UIHelper.UIThread(lblValue, () =>
             {
                 // The alarm colour marks an over-range reading, and the highlight colour marks a
                 // normal one.
                 System.Drawing.Color clr = isOverRange ? ThemesManager.Theme.AlarmTextClr : ThemesManager.Theme.HighlightTextClr;
                 this.lblValue.ForeColor = clr;
             }, () =>
             {
                 if (TestChannel != null) TestChannel.OnPVOverRanged -= this.TestChannel_OnPVOverRanged;
             }
             );
           }

       private void TestChannel_OnPVTextChanged(DRADETO.UI.Documenting.Test.Channels.TestChannel testCh, string pvText)
           {
              
           UIHelper.UIThread(lblValue, () =>
           {
               this.lblValue.Text = pvText;
               // The extra labels are refreshed together with each new PV text, so the SV and CJC
               // texts follow the reading. Here the SV text is built by joining the value and its
               // unit with no separator.
               if (testCh is DRADETO.UI.Documenting.Test.Channels.ElectricTestChannel)
               {
                   var eleCh = (testCh as DRADETO.UI.Documenting.Test.Channels.ElectricTestChannel).Channel;
                   var tcCh = eleCh as TCChannel;
                   if (tcCh != null)
                   {
                       this.lblCJC.Text = tcCh.CJCInfoText;
                       this.lblSV.Text = tcCh.SVText + tcCh.SVUnit;
                   }
                   var rtdCh = eleCh as RTDChannel;
                   if (rtdCh != null)
                       this.lblSV.Text = rtdCh.SVText + rtdCh.SVUnit;
               }
           }, () => 
             {
                // As with the over-range handler, this detach runs through the second delegate
                // given to UIHelper.UIThread.
                if (TestChannel != null) TestChannel.OnPVTextChanged -= this.TestChannel_OnPVTextChanged; 
             }
            );
           }

       protected override void Dispose(bool disposing)
           {
           if (disposing)
               {
               // Detaches every event handler the constructor attached, so the channel no longer
               // calls back into a disposed control.
               TestChannel.OnPVTextChanged -= this.TestChannel_OnPVTextChanged;
               TestChannel.OnPVOverRanged -= this.TestChannel_OnPVOverRanged;
               TestChannel.OnStableChanged -= this.TestChannel_OnStableChanged;
               }
           base.Dispose(disposing);
           }

       }

   }
