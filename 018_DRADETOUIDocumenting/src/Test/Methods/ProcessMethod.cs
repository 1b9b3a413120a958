/*
 * Defines the internal callback for a recorded process running point, handing over its test method
 * and two separate lists of process result points.
 */
using System.Collections.Generic;
using DRADETO.Documenting;
using DRADETO.Documenting.Runtime;
using SelreFen.Application.Core;
using DRADETO.Module.Electric;
using DRADETO.UI.Documenting.Datas;
using System.Windows.Forms;
using SelreFen.IO.Log;
using DRADETO.FieldBus.HART;


namespace DRADETO.UI.Documenting.Test.Methods
{
    internal delegate void ProcessRunningPointRecordedHandler(TestMethod testMethod, TProcessRunningPoint processRunningPoint, List<TRunningProcessResultPoint> firstResultList, List<TRunningProcessResultPoint> secondResultList);
}
