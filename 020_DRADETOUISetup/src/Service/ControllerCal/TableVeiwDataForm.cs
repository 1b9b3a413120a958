/*
 * Shows four parallel float series as a grid on a borderless form. The constructor places the
 * table, reads the controller's temperature unit, then builds one header row and one row per
 * index. Values are converted from Celsius into that unit.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.Module.Controller;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using DRADETO.UI.Components;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public partial class TableVeiwDataForm : ucForm
    {
        ucTable table = new ucTable();
        TemperatureUnit sysUnit = TemperatureUnit.C;

        public TableVeiwDataForm(float[] _spoints, float[] _extpoints, float[] _movepoints, float[] _dtpoints)
        {
            InitializeComponent();

            this.SuspendLayout();
            // 
            // table
            // 
            this.table.Location = new System.Drawing.Point(10, 60);
            this.table.Parent = this;
            this.table.Size = new System.Drawing.Size(520, 410);
            this.table.ColumnHeadAlwaysVisible = false;
            // The table's own column head is hidden. InitializeTable adds its own header as the
            // first row instead.
            this.table.ColumnHeadHeight = 0;
            // Must be read before InitializeTable, which uses sysUnit for both header unit names
            // and value conversion.
            sysUnit = Controller.Entity.TemperatureUnit;
            InitializeTable(_spoints, _extpoints, _movepoints, _dtpoints);
            this.ResumeLayout(false);
        }

        void InitializeTable(float[] _spoints, float[] _extpoints, float[] _movepoints, float[] _dtpoints)
        {
            this.table.Clear();
           
            this.table.AddColumn("setpoints", 120);
            this.table.AddColumn("extpoints", 120);
            this.table.AddColumn("movepoints", 120);
            this.table.AddColumn("dtpoints", 120);
            int rowHeight = 45;
            // The header row is 60 tall (45 + 15) to fit two-line labels. For the third label, the
            // localized text is itself the format string, so a {0} in it receives 17.5 and {1}
            // receives the unit name.
            this.table.AddRow(rowHeight + 15, string.Format("{0} \r\n{1}", StringsManager.GetString("DRADETO_SetPoint"), sysUnit.Name),
                string.Format("{0} \r\n{1}", StringsManager.GetString("DRADETO_Calibration_TempField_ExTemp"), sysUnit.Name),
                string.Format(StringsManager.GetString("DRADETO_Calibration_TempField_MoveLowTemp") +"\r\n{1}",17.5f, sysUnit.Name),
                string.Format("{0} \r\n{1}", StringsManager.GetString("DRADETO_Calibration_TempField_DiffTemp"), sysUnit.Name));
         
             // Rows stop at the shortest array. For example, lengths 5, 5, 4 and 5 give four data
             // rows, and the fifth values are dropped. An empty array leaves only the header.
             int count = Math.Min(Math.Min(_spoints.Length, _extpoints.Length), Math.Min(_movepoints.Length, _dtpoints.Length));
                for (int i = 0; i < count; i++)
                {                    
                    // The difference column uses ConvertDiffFromCelsius rather than
                    // ConvertFromCelsius.
                    this.table.AddRow(rowHeight, TextConverter.Format(sysUnit.ConvertFromCelsius(_spoints[i]), 3), TextConverter.Format(sysUnit.ConvertFromCelsius(_extpoints[i]), 3),
                        TextConverter.Format(sysUnit.ConvertFromCelsius(_movepoints[i]), 3)
                        , TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(_dtpoints[i], sysUnit), 3));
            }
        }
    }
}
