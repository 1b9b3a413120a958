namespace ALDENOR.UI.Components
{
    public class CheckItem
    {
        /// <summary>
        /// The item held by this entry
        /// </summary>
        public object Item { get;  private set; }

        /// <summary>
        /// Specifies the index location of the object 
        /// </summary>
        public int Index { get; private set; }


        /// <summary>
        /// Item and index are stored as given; neither can change after construction.
        /// </summary>
        public CheckItem(object item, int index)
        {
            Item = item;
            Index = index;
        }
    }
}
