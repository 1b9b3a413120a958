/*
 * Display modes as bit flags: A = 1, B = 2, Ref = 4, so AWithB = 3, BWithRef = 6 and Three = 7.
 */
using System;

namespace DRADETO.UI.Base.Application.StepTest
{
    /// <summary>
    /// 电气显示视图模式
    /// </summary>
    [FlagsAttribute]
    public enum ElectricityDisplayViewMode
    {
        None = 0,
        SingleA = 1,
        SingleB = 2,
        AWithB = 3,
        SingleRef = 4,
        AWithRef = 5,
        BWithRef = 6,
        Three = 7,
    }
}
