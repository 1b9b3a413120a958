using System.ComponentModel;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A page of a ucTabControl: a scrolling panel whose title the tab control shows in its head.
    /// </summary>
    public class ucTabPage : ucPanel
    {
        private string titleText;
        private string localizableTitleKeyword;

        [DefaultValue(null)]
        public string TitleText
        {
            get { return titleText; }
            set
            {
                titleText = value;
                if (Parent != null) Parent.Invalidate();
            }
        }

        /// <summary>
        /// Keyword of the title in the language file; setting it shows that title.
        /// </summary>
        [DefaultValue(null)]
        public string LocalizableTitleKeyword
        {
            get { return localizableTitleKeyword; }
            set
            {
                localizableTitleKeyword = value;
                if (!string.IsNullOrEmpty(value)) TitleText = LocalizedText.Get(value, titleText);
            }
        }

        /// <summary>
        /// The designer sets the plain title after the keyword, so the keyword's title is applied
        /// again when the page is created.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            Localize();
        }

        /// <summary>
        /// Shows the keyword's title (the tab control calls it also for pages not shown yet).
        /// </summary>
        internal void Localize()
        {
            if (!string.IsNullOrEmpty(localizableTitleKeyword)) titleText = LocalizedText.Get(localizableTitleKeyword, titleText);
        }
    }
}
