using System;

namespace DRADETO.Module.Electric
{
    /// <summary>
    /// A fault of the electrical board.
    /// </summary>
    public class ElectricException : Exception
    {
    }
}
