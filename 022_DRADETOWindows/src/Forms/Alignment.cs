using System;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Where a control places its text or image: a horizontal flag (Left, HCenter, Right) combined
    /// with a vertical one (Top, VCenter, Bottom). A missing horizontal flag means left, a missing
    /// vertical one the middle. The other names are the spellings callers use for the same places.
    /// </summary>
    [Flags]
    public enum Alignment
    {
        Left = 1,
        HCenter = 2,
        Right = 4,
        Top = 8,
        VCenter = 16,
        Bottom = 32,

        Middle = VCenter,
        Center = HCenter | VCenter,
        TopLeft = Top | Left,
        LeftTop = Top | Left,
        TopCenter = Top | HCenter,
        TopRight = Top | Right,
        MiddleLeft = VCenter | Left,
        LeftMiddle = VCenter | Left,
        LeftCenter = VCenter | Left,
        MIDDLE_LEFT = VCenter | Left,
        MiddleCenter = VCenter | HCenter,
        CenterMiddle = VCenter | HCenter,
        VCenterHCenter = VCenter | HCenter,
        MiddleRight = VCenter | Right,
        RightMiddle = VCenter | Right,
        RightCenter = VCenter | Right,
        BottomLeft = Bottom | Left,
        BottomCenter = Bottom | HCenter,
        BottomRight = Bottom | Right,
        Bottom_Right = Bottom | Right,
        BOTTOM_RIGHT = Bottom | Right,
    }
}
