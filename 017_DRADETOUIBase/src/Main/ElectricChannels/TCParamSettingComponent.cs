/*
 * Lays out three stacked list rows for editing a thermocouple channel's parameters: the sensor,
 * the cold-junction compensation mode and the fixed compensation value. Each edit is written
 * straight back into the TCParams object passed to the constructor. That object is stored before
 * InitializeComponents builds the rows, because the rows take their starting text from it. The
 * fixed-value row is shown only when the mode is not Auto, and both the mode handler and the
 * sensor handler apply that rule again. Dispose detaches and releases the rows, which belong to
 * the container rather than to this component.
 */
using System;
using System.Text;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Core;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using SelreFen.Application.Core;
using DRADETO.Module.Electric;
using SelreFen.Conversion;

namespace DRADETO.UI.Base.Main.ElectricChannels
{
    /// <summary>
    /// 热电偶参数设置类
    /// </summary>
    class TCParamSettingComponent : ParamSettingComponent
    {
        #region Members

        ucListItem liSensor = null;
        ucListOptionsItem liCjcType = null;
        ucListItem liFixedValue = null;

        /// <summary>
        /// Parameter object that every handler below edits; CHParams hands it to the base class
        /// under the common channel-parameter type.
        /// </summary>
        TCParams cl;
        public override ElectricChannelParams CHParams
        {
            get { return TCParams; }
        }
        TCParams TCParams
        {
            get { return cl; }
            set { cl = value; }
        }

        #endregion

        #region Constractor

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="parent">容器</param>
        /// <param name="left">容器的左</param>
        /// <param name="top">容器的上</param>
        /// <param name="chParams">热电偶参数</param>
        public TCParamSettingComponent(Control parent, int left, int top, TCParams chParams)
            : base(parent, left, top)
        {
            TCParams = chParams;
            // Must follow the assignment above, since InitializeComponents reads Sensor, CJCType,
            // Unit and FixedValueText from TCParams.
            InitializeComponents();
        }
        #endregion

        #region Methods
        /// <summary>
        /// 初始化控件
        /// </summary>
        public void InitializeComponents()
        {
            //Sensor
            this.liSensor = new ucListItem()
            {
                LocalizableHeadTextKeyword = "DRADETO_Sensor_SensorType",
                Location = new System.Drawing.Point(this.Left, this.Top),
                Name = "liSensor",
                Size = new System.Drawing.Size(530, 55),
            };
            liSensor.Tapped += new EventHandler(liSensor_Click);
            // Rows are parented to the container, not to this component, and each row starts at
            // the previous row's Bottom, so with 55-pixel rows they sit at Top, Top+55 and
            // Top+110.
            liSensor.Parent = Parent;
            //Cjc类型
            this.liCjcType = new ucListOptionsItem()
            {
                LocalizableHeadTextKeyword = "DRADETO_Sensor_TCCJCType",
                Location = new System.Drawing.Point(this.Left, this.liSensor.Bottom),
                Name = "liCjcType",
                Size = new System.Drawing.Size(530, 55),
                OptionsTexts = new string[] { StringsManager.GetString("DRADETO_Sensor_TCAuto"), StringsManager.GetString("DRADETO_Sensor_TCFixed") },
                OptionCount = 2,
            };
            // The option order must match the CJCType values, because SelectedIndex is set from
            // (int)CJCType below and the handler casts the index straight back to CJCType.
            this.liCjcType.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liCjcType_OnOptionsSelectedChanged);
            this.liCjcType.Parent = Parent;

            //Cjc数值
            this.liFixedValue = new ucListItem()
            {
                LocalizableHeadTextKeyword = "DRADETO_Sensor_TCFixedValue",
                Location = new System.Drawing.Point(this.Left, this.liCjcType.Bottom),
                Name = "liFixedValue",
                Size = new System.Drawing.Size(530, 55),
            };
            liFixedValue.Tapped += new EventHandler(liFixedValue_Click);
            liFixedValue.Parent = Parent;
            //赋值给控件
            this.liSensor.TailText = TCParams.Sensor.Name;
            this.liCjcType.SelectedIndex = (int)TCParams.CJCType;
            // In Auto mode the row is hidden and its texts are left unset; the mode handler fills
            // them if the user later switches away from Auto.
            if (TCParams.CJCType == CJCType.Auto)
            {
                liFixedValue.Visible = false;
            }
            else
            {
                this.liFixedValue.TailAdditionalText = TCParams.Unit.Name;
                this.liFixedValue.TailText = TCParams.FixedValueText;
                this.liFixedValue.Visible = true;
            }
        }

        void liFixedValue_Click(object sender, EventArgs e)
        {
            float temp = float.NaN;
            // The editor starts from the value currently shown on the row; temp stays NaN only
            // when that text parses to NaN.
            if (!float.IsNaN(float.Parse(this.liFixedValue.TailText)))
            {
                temp = float.Parse(this.liFixedValue.TailText);
            }
            using (NumericBox f = new NumericBox())
            {
                f.Title = this.liFixedValue.HeadText;
                f.Value = temp;
                f.Decimals = 2;
                // The allowed range is -10 to 50 Celsius converted into the channel's unit, so the
                // limits follow the unit shown on the row; in Fahrenheit that would be 14 to 122.
                f.LowLimit = TemperatureUnit.ConvertFromCelsius(-10f, TCParams.Unit);
                f.HighLimit = TemperatureUnit.ConvertFromCelsius(50f, TCParams.Unit);
                f.Message = string.Format("({0}~{1})", TextConverter.Format(f.LowLimit, 2), TextConverter.Format(f.HighLimit, 2));
                f.TextSelected = true;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    // Only an OK result writes back; the stored value and the row text are updated
                    // together, with the text formatted to two decimals.
                    TCParams.FixedValue = f.ValueF;
                    this.liFixedValue.TailText = TextConverter.Format((double)f.ValueF, 2);
                }
            }
        }

        void liSensor_Click(object sender, EventArgs e)
        {
            using (TCSensorSelectForm f = new TCSensorSelectForm())
            {
                f.Title = StringsManager.GetString("DRADETO_Sensor_TCGetSensor");
                if (f.ShowDialog() == DialogResult.OK)
                {
                    TCParams.Sensor = f.Sensor;
                    this.liSensor.TailText = f.Sensor.Name;

                    // After a new sensor is chosen, the mode row is made visible and the
                    // fixed-value row's visibility is set again from the current CJCType; the mode
                    // itself is kept.
                    this.liCjcType.Visible = true;
                    switch (TCParams.CJCType)
                    {
                        case CJCType.Auto:
                            liFixedValue.Visible = false;
                            break;
                        case CJCType.Fixed:
                            liFixedValue.Visible = true;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        void liCjcType_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // When the result is not Auto, the unit and value texts are refreshed as well, since
            // they were never filled if the component started in Auto mode.
            TCParams.CJCType = (CJCType)liCjcType.SelectedIndex;
            if (TCParams.CJCType == CJCType.Auto)
                liFixedValue.Visible = false;
            else
            {
                this.liFixedValue.TailAdditionalText = TCParams.Unit.Name;
                this.liFixedValue.TailText = TCParams.FixedValueText;
                this.liFixedValue.Visible = true;
            }
        }

        public override void Dispose()
        {
            // Each row is detached from the shared container before it is disposed, and its field
            // is nulled so a second Dispose call skips it; base.Dispose runs last.
            if (this.liSensor != null)
            {
                this.liSensor.Parent = null;
                this.liSensor.Dispose();
                this.liSensor = null;
            }
            if (this.liCjcType != null)
            {
                this.liCjcType.Parent = null;
                this.liCjcType.Dispose();
                this.liCjcType = null;
            }
            if (this.liFixedValue != null)
            {
                this.liFixedValue.Parent = null;
                this.liFixedValue.Dispose();
                this.liFixedValue = null;
            }
            base.Dispose();
        }

        #endregion
    } 
}
