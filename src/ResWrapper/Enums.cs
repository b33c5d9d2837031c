/*
 * Numeric codes that the resource parsers compare against raw fields: dialog style bits, menu item
 * flags, predefined control class ordinals, accelerator flags, and font charset and weight values.
 */
using System;

namespace PETranslator.ResWrapper
{
    /// <summary>
    /// 对话框样式中与模板格式有关的位。
    /// </summary>
    [Flags]
    public enum DialogStyle : uint
    {
        DS_SETFONT = 0x40,
        /// <summary>
        /// 0x48 contains the 0x40 bit, so a test for DS_SETFONT also matches DS_SHELLFONT.
        /// </summary>
        DS_SHELLFONT = 0x48
    }

    /// <summary>
    /// 菜单项的选项（MF_*）。
    /// </summary>
    [Flags]
    public enum MenuItemOption : ushort
    {
        Nothing = 0,
        Grayed = 0x01,
        Inactive = 0x02,
        Bitmap = 0x04,
        Checked = 0x08,
        PopupMenu = 0x10,
        /// <summary>
        /// HasChildren and IsEnd are aliases sharing the values of PopupMenu and Final, so ToString
        /// may print either name for those values.
        /// </summary>
        HasChildren = PopupMenu,
        MenuBarBreak = 0x20,
        MenuBreak = 0x40,
        Final = 0x80,
        IsEnd = Final,
        OwnerDraw = 0x100
    }

    /// <summary>
    /// 对话框控件的预定义窗口类序号。
    /// </summary>
    public enum PredefinedWindowClassType : ushort
    {
        Other = 0,
        Button = 0x80,
        Edit = 0x81,
        Static = 0x82,
        ListBox = 0x83,
        ScrollBar = 0x84,
        ComboBox = 0x85
    }

    /// <summary>
    /// 加速键的标志（ACCEL.fVirt）。
    /// </summary>
    [Flags]
    public enum AccelFlags : ushort
    {
        VirtKey = 0x01,
        NoInvert = 0x02,
        Shift = 0x04,
        Control = 0x08,
        Alt = 0x10,
        /// <summary>
        /// AccelTableWrapper removes this bit when reading and sets it only on the last entry when
        /// writing.
        /// </summary>
        End = 0x80
    }

    public enum CharSet : byte
    {
        ANSI = 0,
        Default = 1,
        Symbol = 2,
        ShiftJIS = 128,
        Hangul = 129,
        GB2312 = 134,
        ChineseBig5 = 136,
        OEM = 255
    }

    public enum FontWeight : ushort
    {
        /// <summary>
        /// Weights step by 100 from 100 to 900, and 0 means no preference.
        /// </summary>
        DontCare = 0,
        Thin = 100,
        ExtraLight = 200,
        Light = 300,
        Normal = 400,
        Medium = 500,
        SemiBold = 600,
        Bold = 700,
        ExtraBold = 800,
        Heavy = 900
    }
}
