namespace PETranslator
{
    /// <summary>
    /// 资源类型的ID（RT_*），PE文件中L1目录的无名入口即为这些值。
    /// </summary>
    public enum TypeDirectoryTypes : uint
    {
        Cursor = 1,
        Bitmap = 2,
        Icon = 3,
        Menu = 4,
        Dialog = 5,
        String = 6,
        FontDir = 7,
        Font = 8,
        Accelerator = 9,
        RCData = 10,
        MessageTable = 11,
        GroupCursor = 12,
        GroupIcon = 14,
        Version = 16,
        DlgInclude = 17,
        PlugPlay = 19,
        Vxd = 20,
        AniCursor = 21,
        AniIcon = 22,
        Html = 23,
        Manifest = 24,
        DlgInit = 240,
        ToolBar = 241
    }
}
