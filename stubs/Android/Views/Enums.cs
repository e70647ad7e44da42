// Stand-in for the Android.Views enums (Mono.Android) the code names.
using System;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        CenterHorizontal = 1,
        Right = 5,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Bottom = 80,
        Start = 8388611
    }

    [Flags]
    public enum WindowManagerFlags
    {
        TranslucentStatus = 0x04000000,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000)
    }

    [Flags]
    public enum SystemUiFlags
    {
        LayoutStable = 0x100,
        LayoutFullscreen = 0x400,
        LightStatusBar = 0x2000
    }

    /// <summary>
    /// Empty here; Mono.Android defines Visible and Hidden for it.
    /// </summary>
    [Flags]
    public enum StatusBarVisibility
    {
    }

    [Flags]
    public enum SoftInput
    {
        AdjustPan = 0x20
    }

    public enum OverScrollMode
    {
        Never = 2
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        PointerDown = 5,
        PointerUp = 6,
        Pointer2Down = 261,
        Pointer2Up = 262
    }
}
