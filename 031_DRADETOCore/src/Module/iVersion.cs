namespace DRADETO.Core.Module
{
    /// <summary>
    /// A firmware version as the board reports it.
    /// </summary>
    public class iVersion
    {
        private string _text = string.Empty;

        /// <summary>
        /// Gets or sets the version text.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// The version text.
        /// </summary>
        public override string ToString()
        {
            return _text;
        }
    }
}
