/*
 * Pairs a search type with the two ucButton controls tied to it, a label and a button; all three
 * are set through the constructor and exposed as plain read-write properties.
 */
using DRADETO.Windows.Forms;
namespace DRADETO.UI.Documenting.Datas
{
    public class SearchItem
    {
        SearchType _searchType;
        ucButton _label, _button;

        public SearchType SearchType
        {
            get { return _searchType; }
            set { _searchType = value; }
        }

		public ucButton Label
        {
			get { return _label; }
			set { _label = value; }
        }

		public ucButton Button
        {
			get { return _button; }
			set { _button = value; }
        }

        public SearchItem(SearchType type, ucButton label, ucButton button)
        {
            this.SearchType = type;
            this.Label = label;
            this.Button = button;
        }
    }
}
