/*
 * Animates a dehumidifier picture: a background image, five water frames, two heating-rod frames
 * and an arrow image that blinks on and off. A System.Threading.Timer ticks every frameInterval
 * milliseconds on a thread-pool thread, advances the frame counters and asks for a repaint.
 * OnPaint then reads those counters to decide what to draw. The counters and isDrawBack are shared
 * between the timer thread and the paint code. Water only animates while IsTargetArrived is true,
 * and the Visible setter and Refresh reset state so the next paint redraws the whole background.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.Windows.Drawing;
using SelreFen.OS;

namespace DRADETO.UI.Base.Application.Dehumidification
{
    /// <summary>
    /// 除湿机动图
    /// </summary>
    public class ucDehumidification : ucUserControl
    {
        /// <summary>
        /// Back Image
        /// </summary>
        private DeImage backImage = null;

        /// <summary>
        /// Arrow Images
        /// </summary>
        private DeImage arrows = null;

        /// <summary>
        /// Heating Rod Images
        /// </summary>
        private List<DeImage> heatingRods = null;

        /// <summary>
        /// Water Images
        /// </summary>
        private List<DeImage> Waters = null;

        /// <summary>
        /// 水所在矩形
        /// </summary>
        private readonly Rectangle watersRect = new Rectangle();

        /// <summary>
        /// 每帧间隔
        /// </summary>
        private int frameInterval = 200;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ucDehumidification" /> is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public bool Visible
        {
            // Hides the base property so that showing or hiding the control also starts or stops
            // the animation timer.
            get { return base.Visible; }
            set
            {
                base.Visible = value;
                // Resets the water frame so each showing starts from the first water image.
                index = 0;
                // Showing starts ticks after 10 ms at the normal period; hiding passes -1, which
                // is Timeout.Infinite, so the timer stops firing.
                if (value)
                    showingTimer.Change(10, frameInterval);
                else
                    showingTimer.Change(-1, -1);
                // Refresh clears isDrawBack, so the next paint draws the full background, or
                // clears the control when it is hidden.
                this.Refresh();
            }
        }

        /// <summary>
        /// 定时器
        /// </summary>
        private System.Threading.Timer showingTimer = null;

        /// <summary>
        /// 已到达目标
        /// </summary>
        private bool isTargeArrived = false;

        /// <summary>
        /// 是否已绘制背景
        /// </summary>
        private bool isDrawBack = false;

        /// <summary>
        /// 水动画帧
        /// </summary>
        private int index = 0;

        /// <summary>
        /// 加热棒动画帧
        /// </summary>
        private int rodIndex = 0;

        /// <summary>
        /// 排气扇动画状态
        /// </summary>
        private bool isAction1 = false;

        /// <summary>
        /// 水动画帧计数
        /// </summary>
        private int reIndex = 0;

        /// <summary>
        /// 排气扇动画帧计数
        /// </summary>
        private int aIndex = 0;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is target arrived.
        /// </summary>
        /// <value><c>true</c> if this instance is target arrived; otherwise, <c>false</c>.</value>
        public bool IsTargetArrived
        {
            get { return isTargeArrived; }
            // When false, the water frames neither advance nor draw, but the heating rods and
            // arrows keep animating.
            set { isTargeArrived = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ucDehumidification" /> class.
        /// </summary>
        public ucDehumidification()
        {
            // 初始化内容
            if (!Utility.IsDesignTime)
            {
                // At design time none of the images are loaded and every image field stays null;
                // OnPaint's null checks then skip all drawing. The timer is created in both cases.
                this.backImage = new DeImage(ImagesManager.HeatingStove, 0, 0);
                // Each DeImage pairs an image with its drawing position, and its size comes from
                // the image.
                this.arrows = new DeImage(ImagesManager.Arrows, 71, 216);
                this.heatingRods = new List<DeImage>()
                {
                    new DeImage(ImagesManager.HeatingRods_1, 19, 244),
                    new DeImage(ImagesManager.HeatingRods_2, 19, 244)
                };
                // All water frames share x = 54 and use decreasing y positions; they are shown in
                // list order by index.
                this.Waters = new List<DeImage>()
                {
                    new DeImage(ImagesManager.Water_1, 54, 136),
                    new DeImage(ImagesManager.Water_2, 54, 99),
                    new DeImage(ImagesManager.Water_3, 54, 69),
                    new DeImage(ImagesManager.Water_4, 54, 32),
                    new DeImage(ImagesManager.Water_5, 54, 0)
                };
                // This is the area repainted from the background before each new water frame is
                // drawn, so the previous frame does not show through.
                this.watersRect = new Rectangle(54, 0, 119, 210);
            }
            // 设置定时器进行动画绘制
            this.showingTimer = new System.Threading.Timer(this.TimerCallbackProc, null, 100, this.frameInterval);
        }

        /// <summary>
        /// 定时器回调方法
        /// </summary>
        /// <param name="state">状态</param>
        private void TimerCallbackProc(object state)
        {
            // Each list field is read once into a local, so the null and count checks and the
            // indexing below use the same reference even if Dispose nulls the fields during a
            // tick.
            var waters = this.Waters;
            var rods = this.heatingRods;
            if (this.IsTargetArrived)
            {
                if (waters != null && waters.Count > 0)
                {
                    // reIndex counts ticks 0, 1, 2, and on the third tick the water advances. With
                    // frameInterval = 200, each water frame lasts 600 ms.
                    if (this.reIndex < 2)
                    {
                        this.reIndex++;
                    }
                    else
                    {
                        // Cycles through the water frames: with 5 frames, index goes 0 to 4 and
                        // then wraps to 0.
                        if ((this.index + 1) < waters.Count)
                        {
                            this.index++;
                        }
                        else
                        {
                            this.index = 0;
                        }
                        reIndex = 0;
                        // Forces the next paint to clear and redraw the whole background under the
                        // new water frame.
                        this.isDrawBack = false;
                    }
                }
            }
            // The rod frame changes on every tick; with two images it alternates 0, 1, 0, and so
            // on.
            if (rods != null && rods.Count > 0)
            {
                if ((this.rodIndex + 1) < rods.Count)
                {
                    this.rodIndex++;
                }
                else
                {
                    this.rodIndex = 0;
                }
            }
            // Uses the same three-tick count as the water, so the arrows switch between shown and
            // erased every 600 ms.
            if (this.aIndex < 2)
            {
                this.aIndex++;
            }
            else
            {
                this.isAction1 = !this.isAction1;
                this.aIndex = 0;
            }

            // 重绘
            UIHelper.UIThreadSafe(this, () => { this.Invalidate(this.ClientRectangle); });
        }

        /// <summary>
        /// 刷新并重新绘制背景
        /// </summary>
        public override void Refresh()
        {
            // Clearing the flag makes OnPaint do a full clear and a full background draw instead
            // of the partial water-area redraw.
            this.isDrawBack = false;
            base.Refresh();
        }

        /// <summary>
        /// Called when [paint].
        /// </summary>
        /// <param name="e">The <see cref="PaintEventArgs" /> instance containing the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            if (this.Visible)
            {
                // 绘制背景
                if (this.backImage != null)
                {
                    // The first paint after a reset clears the control and draws the whole
                    // background. Later paints redraw only the water rectangle, and only when
                    // reIndex is 0, which is the paint right after a water-frame change.
                    if (!this.isDrawBack)
                    {
                        g.Clear(this.BackColor);
                        g.DrawImage(this.backImage.Image, 0, 0);
                        this.isDrawBack = true;
                    }
                    else
                    {
                        if (this.reIndex == 0)
                        {
                            // The same rectangle is used as both source and destination, so the
                            // background pixels under the water are copied back one-for-one.
                            g.DrawImage(this.backImage.Image, this.watersRect, this.watersRect, GraphicsUnit.Pixel);
                        }
                    }
                }
                // 绘制水
                if (this.IsTargetArrived)
                {
                    // Water is drawn only on paints where reIndex is 0. On the other two paints of
                    // each three-tick cycle, neither the water area nor the water is redrawn.
                    if (this.reIndex == 0)
                    {
                        if (this.Waters != null)
                        {
                            // Bounds check on index, which the timer thread updates.
                            if (index + 1 <= this.Waters.Count)
                            {
                                DeImage image = this.Waters[index];
                                if (image != null)
                                {
                                    var imAtt = new ImageAttributes();
                                    // SetColorKey with the same low and high colour makes exactly
                                    // the colour returned by ImageHelper.BackgroundKeyColor
                                    // transparent, so only the water shape is drawn over the
                                    // background.
                                    var color = ImageHelper.BackgroundKeyColor(image.Image);
                                    imAtt.SetColorKey(color, color);
                                    g.DrawImage(image.Image, image.Rect, 0, 0,
                                                image.Rect.Width, image.Rect.Height,
                                                GraphicsUnit.Pixel, imAtt);
                                }
                            }
                        }
                    }
                }
                // 绘制加热棒
                if (this.heatingRods != null)
                {
                    // Rods are drawn on every paint with the same colour-key transparency, whether
                    // or not the target has been reached.
                    if (rodIndex + 1 <= this.heatingRods.Count)
                    {
                        DeImage image = this.heatingRods[this.rodIndex];
                        if (image != null)
                        {
                            var imAtt = new ImageAttributes();
                            var color = ImageHelper.BackgroundKeyColor(image.Image);
                            imAtt.SetColorKey(color, color);
                            g.DrawImage(image.Image, image.Rect, 0, 0,
                                        image.Rect.Width, image.Rect.Height,
                                        GraphicsUnit.Pixel, imAtt);
                        }
                    }
                }
                // 绘制排气扇
                if (this.arrows != null)
                {
                    // When isAction1 is true, the arrow image is drawn with colour-key
                    // transparency. Otherwise its rectangle is cleared to BackColor, which makes
                    // the arrows blink.
                    if (this.isAction1)
                    {
                        var imAtt = new ImageAttributes();
                        var color = ImageHelper.BackgroundKeyColor(this.arrows.Image);
                        imAtt.SetColorKey(color, color);
                        g.DrawImage(this.arrows.Image, this.arrows.Rect, 0, 0,
                                    this.arrows.Rect.Width, this.arrows.Rect.Height,
                                    GraphicsUnit.Pixel, imAtt);
                    }
                    else
                    {
                        // Clipping limits the Clear to the arrow area, so the rest of the picture
                        // stays as drawn.
                        g.Clip = new Region(this.arrows.Rect);
                        g.Clear(this.BackColor);
                    }
                }
            }
            else
            {
                // When the control is hidden, the whole client area is cleared to BackColor.
                g.Clip = new Region(new Rectangle(0, 0, this.Width, this.Height));
                g.Clear(this.BackColor);
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.UserControl" /> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The timer is disposed first so that no further ticks are queued. If a later step
                // throws, for example the null image lists at design time, the catch swallows it
                // and the finally still nulls every field.
                this.showingTimer.Dispose();
                this.heatingRods.Clear();
                this.backImage.Dispose();
                this.arrows.Dispose();
                this.Waters.Clear();
            }
            catch
            {

            }
            finally
            {
                this.showingTimer = null;
                this.heatingRods = null;
                this.arrows = null;
                this.backImage = null;
                this.Waters = null;
            }
            // Runs after the try/finally, so base disposal happens even when releasing the images
            // failed.
            base.Dispose(disposing);
        }

        /// <summary>
        /// 图像及其绘制位置
        /// </summary>
        public class DeImage : IDisposable
        {
            /// <summary>
            /// Image
            /// </summary>
            public Image Image
            {
                get { return ds; }
                private set { ds = value; }
            }

            /// <summary>
            /// Rectangle
            /// </summary>
            public Rectangle Rect
            {
                get { return du; }
                private set { du = value; }
            }

            /// <summary>
            /// The rectangle takes its width and height from the image, so a null image throws
            /// here.
            /// </summary>
            public DeImage(Image image, int x, int y)
            {
                this.Image = image;
                this.Rect = new Rectangle(x, y, image.Width, image.Height);
            }

            /// <summary>
            /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
            /// </summary>
            public void Dispose()
            {
                try
                {

                }
                catch
                {
                    this.Image = null;
                }
            }

            private Image ds;
            private Rectangle du;
        }


    }

}
