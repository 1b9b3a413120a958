// Stand-in for the managed interface of the HART communicator engine (SDCDll.dll): a method
// button of a device menu; the engine runs the method.
namespace SDCModule.SDCDrawClass
{
    public class SDCDrawMethod : SDCDrawBase
    {
        public SDCDrawMethod(int symbolID, string label)
            : base(symbolID, label, menuItemDrawingStyles.MI_METH_BUTTON)
        {
        }

        /// <summary>
        /// Runs the method; without the native engine there is no method to run.
        /// </summary>
        public void ExecuteMethod()
        {
        }
    }
}
