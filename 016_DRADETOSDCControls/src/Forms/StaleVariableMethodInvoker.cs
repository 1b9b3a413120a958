using System.Collections.Generic;

namespace DRADETO.SDCControls.Forms
{
    /// <summary>
    /// Asks the engine to keep the given variables of a screen up to date.
    /// </summary>
    public delegate void StaleVariableMethodInvoker(List<nint> variables);
}
