// Stand-in for the managed interface of the HART communicator engine (SDCDll.dll): an item of a
// device menu the engine draws. Without the native engine the program makes the items itself from
// the device's menu tree (see SDCDrawLayout.ItemSource).
using System;
using System.Collections.Generic;

namespace SDCModule.SDCDrawClass
{
    /// <summary>
    /// Raised by the engine when a drawn item changes.
    /// </summary>
    public delegate bool SDCUpdateEventHandler(UpdateType updateType, int symbolID);

    public class SDCDrawBase : IDisposable
    {
        private readonly List<SDCDrawBase> drawList = new List<SDCDrawBase>();
        private bool isDisposed;

        /// <summary>
        /// Raised when the item's content changes.
        /// </summary>
        public event SDCUpdateEventHandler Updated;

        public SDCDrawBase(int symbolID, string label, menuItemDrawingStyles displayType)
        {
            SymbolID = symbolID;
            Label = label;
            DisplayType = displayType;
        }

        public int SymbolID { get; private set; }

        public menuItemDrawingStyles DisplayType { get; private set; }

        protected string Label { get; set; }

        /// <summary>
        /// The value read for a variable item, shown beside its label.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// The items the engine filled this item with.
        /// </summary>
        public List<SDCDrawBase> DrawList
        {
            get { return drawList; }
        }

        public bool IsDisposed
        {
            get { return isDisposed; }
        }

        public string GetLabel()
        {
            return Label;
        }

        /// <summary>
        /// Releases the filled items of the symbol.
        /// </summary>
        public void Destroy(int symbolID)
        {
            foreach (SDCDrawBase item in drawList)
                item.Dispose();
            drawList.Clear();
        }

        protected bool OnUpdated(UpdateType updateType, int symbolID)
        {
            SDCUpdateEventHandler handler = Updated;
            return handler != null && handler(updateType, symbolID);
        }

        public void Dispose()
        {
            if (isDisposed)
                return;
            Destroy(SymbolID);
            isDisposed = true;
        }
    }
}
