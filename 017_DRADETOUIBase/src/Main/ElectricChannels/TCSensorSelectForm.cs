/*
 * Shows thermocouple sensors in a three-column icon grid and closes with OK as soon as one is
 * picked, exposing the choice through Sensor. The grid gets two parallel lists, one of display
 * names and one of binding objects. Database entries of the two thermocouple types come first,
 * followed by the built-in TCs. A picked built-in entry is returned directly, while a database
 * entry is loaded by its Id and converted to a TemperatureSensor.
 */
using SelreFen.SensorLib;
using SelreFen.SensorLib.Enums;
using SelreFen.Formulae.Temperature.TCS;
using DRADETO.Resources;

namespace DRADETO.UI.Base.Main.ElectricChannels
{
	public partial class TCSensorSelectForm : DRADETO.Windows.Forms.ucForm
    {
        public TCSensorSelectForm(bool isTemperatureConvertible)
        {
            InitializeComponent();
            this.SuspendLayout();
            // With the bottom button hidden, picking a grid item is what sets OK here.
            toolBar.BottomButton.Visible = false;
            var sensorInfos = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensorInfo(new SearchCondition{ SearchAll = false , Types = new System.Collections.Generic.List<SensorType>{ SensorType.T_TC, SensorType.T_TCCJT} });
            var sensorInfosNames = new System.Collections.Generic.List<string>();
            // sensors and sensorInfosNames must grow in the same order, because the grid pairs
            // them by position.
            sensors.AddRange(sensorInfos.ConvertAll<object>(x => x));
            sensorInfosNames.AddRange(sensorInfos.ConvertAll<string>(x => x.Name));

            foreach (var s in SelreFen.Formulae.Temperature.TCS.TC.InnerTCs)
            {
                // When isTemperatureConvertible is false every built-in TC is listed; when it is
                // true, only those whose IsTemperatureConvertible is set are listed.
                if (!isTemperatureConvertible || s.IsTemperatureConvertible)
                {
                    sensors.Add(s);
                    sensorInfosNames.Add(s.Name);
                }
            }

            this.grid.Location = new System.Drawing.Point(0, 55);
            this.grid.Parent = this;
            this.grid.Size = new System.Drawing.Size(540, 420);
            this.grid.OnSingleSelectedChanged += new DRADETO.Windows.Forms.OnSingleSelectedChangedHandler(grid_OnSingleSelectedChanged);
            this.grid.Style = DRADETO.Windows.Forms.GVStyle.Icon;
            this.grid.MarginLeft = 5;
            this.grid.MarginTop = 5;
            this.grid.MarginBottom = 5;
            this.grid.MarginRight = 5;
            this.grid.Columns = 3;
            this.grid.ItemHeight = 55;
            this.grid.ItemWidth = 170;
            this.grid.Font = new System.Drawing.Font("Lucida Sans Unicode", 18f, System.Drawing.FontStyle.Bold);

            this.grid.Initialize(sensorInfosNames, sensors, new int[] { -1 });
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Passes false, so every built-in TC is listed.
        /// </summary>
        public TCSensorSelectForm():this(false)
        {
        }
        /// <summary>
        /// Binding objects of any other type are ignored, which leaves Sensor and DialogResult
        /// unchanged.
        /// </summary>
        void grid_OnSingleSelectedChanged(DRADETO.Windows.Forms.ucGridView sender, DRADETO.Windows.Forms.GVItem selItem, DRADETO.Windows.Forms.GVItem prevItem)
        {
            if (selItem.BindingContext is SelreFen.Formulae.Temperature.TemperatureSensor)
            {
                this.Sensor = selItem.BindingContext as SelreFen.Formulae.Temperature.TemperatureSensor;

                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else if (selItem.BindingContext is  TemperatureSensorInfo)
            {
                var tmp = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensor((selItem.BindingContext as TemperatureSensorInfo).Id);
                this.Sensor = DRADETO.Core.Module.SensorInfosMgr.GetSensor(tmp);
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

	}
}
