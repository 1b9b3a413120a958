namespace DRADETO.Core
{
    /// <summary>
    /// What the controller controls to (a task's controller reference): 0 the block's own sensor,
    /// 1 an external reference, 2 a presented external reference.
    /// </summary>
    public static class ControlVariableType
    {
        /// <summary>
        /// The block's own (current) sensor.
        /// </summary>
        public const byte Current = 0;
    }
}
