using System;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// Which of the two standard buttons of a tool bar a form names as its own (top: back, bottom:
    /// confirm); combinable. The other names are the spellings the screens use for the same
    /// choices; names of buttons the tool bar does not have count as none.
    /// </summary>
    [Flags]
    public enum TitleButtons
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        All = Top | Bottom,

        NONE = None,
        Empty = None,
        No = None,
        Menu = None,
        Help = None,
        HelpButton = None,
        Reset = None,
        System = None,
        Title = None,
        InstrumentConnect = None,

        TopButton = Top,
        Up = Top,
        Back = Top,
        Cancel = Top,
        Close = Top,
        CloseButton = Top,
        OnlyClose = Top,

        BottomButton = Bottom,
        Ok = Bottom,
        Save = Bottom,
        Delete = Bottom,
        Right = Bottom,
        RightButton = Bottom,
        RightOnly = Bottom,

        Both = All,
        Top_Bottom = All,
        LeftRight = All,
        OKCancel = All,
        OK_Cancel = All,
        CancelAndOK = All,
    }
}
