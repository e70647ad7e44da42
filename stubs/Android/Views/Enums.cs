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
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Bottom = 80,
        Start = 8388611,
        End = 8388613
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
        Visible = 0,
        LayoutStable = 0x100,
        LayoutFullscreen = 0x400,
        LightStatusBar = 0x2000
    }

    [Flags]
    public enum StatusBarVisibility
    {
        Visible = 0
    }

    [Flags]
    public enum SoftInput
    {
        AdjustResize = 0x10,
        AdjustPan = 0x20
    }

    public enum OverScrollMode
    {
        Always = 0,
        IfContentScrolls = 1,
        Never = 2
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        PointerDown = 5,
        PointerUp = 6,
        Pointer2Down = 261,
        Pointer2Up = 262
    }
}
