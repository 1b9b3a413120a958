/*
 * Defines the internal callback for a recorded contact running point, handing over its test method
 * and list of contact result points.
 */
using DRADETO.Documenting;
using DRADETO.Documenting.Runtime;
using System.Collections.Generic;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.IO.Log;

namespace DRADETO.UI.Documenting.Test.Methods
{
    internal delegate void ContactRunningPointRecordedHandler(TestMethod testMethod, TContactRunningPoint contactRunningPoint, List<TRunningContactResultPoint> resultList);
}
