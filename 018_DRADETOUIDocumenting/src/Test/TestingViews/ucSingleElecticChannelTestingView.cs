/*
 * Lays out a test screen for a single channel: an info bar at the top, then an electric channel
 * display, then a reference channel display. The child controls are not built in the constructor.
 * They are created the first time the view becomes visible. They are parented to the TestForm
 * instead of to this view, so the Visible override copies every visibility change onto them. The
 * electric display is created only when the unit-under-test channel is an ElectricTestChannel, so
 * code using it must allow for null.
 */
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Module;
using DRADETO.Module.Electric;
using DRADETO.UI.Documenting.Test.Channels;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
   /// <summary>
   /// Testing view for a single electric channel
   /// </summary>
   internal class ucSingleElecticChannelTestingView : ucChannelTestingView
       {
       private ucTestInfoBar fb;
       private ucRefChannelControl fc;
       private ucElectricChannelControl fd;

       /// <summary>
       /// Gets or sets a value indicating whether this <see cref="ucSingleElecticChannelTestingView"/> is visible.
       /// </summary>
       /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
       public override bool Visible
           {
           get
               {
               return base.Visible;
               }
           set
               {
               // Setting the current value again does nothing, so the children are neither rebuilt
               // nor touched.
               if (this.Visible != value)
                   {
                   base.Visible = value;
                   // RefChannelControl is always created last, so a null value here means
                   // InitializeComponents has not run yet.
                   if (this.RefChannelControl == null && value)
                       {
                       this.InitializeComponents();
                       }
                   if (this.RefChannelControl != null)
                       {
                       this.TestInfoBar.Visible = this.Visible;
                       this.RefChannelControl.Visible = this.Visible;
                       // The null check is needed because the electric control exists only for
                       // electric unit-under-test channels.
                       if (this.ElectricChannelControl != null) this.ElectricChannelControl.Visible = this.Visible;
                       }
                   }
               }
           }

       protected ucTestInfoBar TestInfoBar
           {
           get { return this.fb; }
           set { this.fb = value; }
           }

       protected ucRefChannelControl RefChannelControl
           {
           get { return this.fc; }
           set { this.fc = value; }
           }

       protected ucElectricChannelControl ElectricChannelControl
           {
           get { return this.fd; }
           set { this.fd = value; }
           }

       /// <summary>
       /// Initializes a new instance of the <see cref="ucSingleElecticChannelTestingView"/> class.
       /// </summary>
       /// <param name="testForm">DRADETO.UI.Documenting.Test.TestForm instance</param>
       /// <param name="refChannel">Reference channel</param>
       /// <param name="uutChannel">UUT channel</param>
       public ucSingleElecticChannelTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel)
         : base(testForm, refChannel, uutChannel)
           {
           }

       /// <summary>
       /// Each control is placed at the previous control's Bottom, so they stack down the form.
       /// With an electric channel, the reference control starts 220 pixels below the info bar's
       /// bottom.
       /// </summary>
       protected virtual void InitializeComponents()
           {
           this.TestInfoBar = new ucTestInfoBar();
           this.TestInfoBar.Location = new System.Drawing.Point(0, 1);
           this.TestInfoBar.Visible = this.Visible;
           this.TestInfoBar.Parent = this.TestForm;
           this.TestInfoBar.RunningPointList = this.RunningInfo.RunningPoints;
           int top = this.TestInfoBar.Bottom;

           if (this.UUTChannel is DRADETO.UI.Documenting.Test.Channels.ElectricTestChannel)
               {
               this.ElectricChannelControl = new ucElectricChannelControl(this.UUTChannel as DRADETO.UI.Documenting.Test.Channels.ElectricTestChannel);
               this.ElectricChannelControl.Location = new System.Drawing.Point(0, top);
               // This is set through ucElectricChannelControl's hiding Size, so a height of 220
               // triggers its taller layout.
               this.ElectricChannelControl.Size = new System.Drawing.Size(538, 220);
               this.ElectricChannelControl.Visible = this.Visible;
               this.ElectricChannelControl.Parent = this.TestForm;
               // The device label shows the name of the first instrument of the running task when
               // that instrument exists.
               if (this.RunningInfo.Task.Instruments[0] != null)
                   this.ElectricChannelControl.DUTName = this.RunningInfo.Task.Instruments[0].Name;
               top = this.ElectricChannelControl.Bottom;
               }
           this.RefChannelControl = new ucRefChannelControl(this.RefChannel);
           this.RefChannelControl.Location = new System.Drawing.Point(0, top);
           this.RefChannelControl.Size = new System.Drawing.Size(538, 230);
           this.RefChannelControl.Visible = this.Visible;
           this.RefChannelControl.Parent = this.TestForm;
           }

       protected override void Dispose(bool disposing)
           {
           if (disposing)
               {
               // Only the references to the info bar and the electric control are cleared here,
               // and the reference control's reference is kept.
               this.TestInfoBar = null;
               this.ElectricChannelControl = null;
               }
           base.Dispose(disposing);
           }
       }
   }
