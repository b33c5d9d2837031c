using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace PETranslator
{
    /// <summary>
    /// user32的函数与常量，供对话框和菜单的测试使用。
    /// </summary>
    internal static class Win32
    {
        public const int STM_SETIMAGE = 0x0172;
        public const uint GW_HWNDNEXT = 2;
        public const uint GW_CHILD = 5;
        public const uint IMAGE_BITMAP = 0;
        public const uint IMAGE_ICON = 1;

        public delegate IntPtr DialogProc(IntPtr hwndDlg, uint uMsg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr CreateDialogIndirectParam(IntPtr hInstance, IntPtr lpTemplate, IntPtr hWndParent, DialogProc lpDialogFunc, IntPtr dwInitParam);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool MapDialogRect(IntPtr hDlg, ref Rectangle lpRect);

        [DllImport("user32.dll")]
        public static extern IntPtr GetDlgItem(IntPtr hDlg, int nIDDlgItem);

        [DllImport("user32.dll")]
        public static extern int GetDlgCtrlID(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DestroyWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetMenu(IntPtr hWnd, IntPtr hMenu);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr LoadMenuIndirect(IntPtr lpMenuTemplate);
    }
}
