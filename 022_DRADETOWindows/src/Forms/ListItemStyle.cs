namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// How a list item looks and whether it answers a tap: the tappable styles draw the tail
    /// arrow (or a check mark) and raise Tapped, the text styles only show head and tail text.
    /// </summary>
    public enum ListItemStyle
    {
        /// <summary>Head text, tail text and the tail arrow; tapping raises Tapped.</summary>
        Normal,
        /// <summary>Head and tail text only; a tap does nothing.</summary>
        Text,
        /// <summary>A tappable item that shows a check box at its tail.</summary>
        CheckBox,
        /// <summary>Drawn by the caller's OnDrawItem.</summary>
        Custom,

        Default = Normal,
        Selectable = Normal,
        Link = Normal,
        HasLink = Normal,
        Button = Normal,
        Tail = Normal,
        IconText = Normal,
        Double = Normal,
        Widen = Normal,
        HighLight = Normal,
        BitmapSelected = Normal,
        Browse = Normal,
        Clickable = Normal,
        Continue = Normal,
        Complete = Normal,
        TextEntry = Normal,
        TailControl = Normal,
        Main = Normal,
        Sub = Normal,
        Warn = Normal,
        Multi = Normal,
        Multiple = Normal,
        ODD = Normal,
        NormalStyle = Normal,
        ItemSequence = Normal,
        OneLineWithSepLine = Normal,
        TwoLines = Normal,
        TwoLevelText = Normal,
        DeleteItem = CheckBox,
        DeleteStyle = CheckBox,
        CheckBoxListItemStyle = CheckBox,
        ListItemText = Text,
        Readonly = Text,
        Label = Text,
        OnlyText = Text,
        None = Text,
        Simple = Text,
        Static = Text,
        NoLink = Text,
        NoMark = Text,
        OnlyHeadText = Text,
        Single = Text,
        oneLine = Text,
    }
}
