/*
 * Contracts the resource wrappers implement so the UI can handle them by capability. They cover
 * exporting to and importing from files, listing grouped resource IDs, and editing menus and
 * dialogs whose items carry original values alongside replacement ones.
 */
using System.Collections.Generic;
using System.IO;

namespace PETranslator.ResWrapper
{
    /// <summary>
    /// 可以导出到文件的资源。
    /// </summary>
    public interface ISupportExport
    {
        void Save(Stream stream);

        /// <summary>
        /// FileFilter and DefaultExt describe the kind of file Save produces.
        /// </summary>
        string FileFilter { get; }

        string DefaultExt { get; }
    }

    /// <summary>
    /// 可以从文件导入并重置的资源。
    /// </summary>
    public interface ISupportImport
    {
        void Load(Stream stream);

        void Reset();
    }

    /// <summary>
    /// 资源组（图标组、光标组）：其各项是另一种资源类型下的ID。
    /// </summary>
    public interface IIdResourceGroup
    {
        /// <summary>
        /// Each entry is an ID under GroupType, so it has to be looked up in that type's directory
        /// to reach the data.
        /// </summary>
        uint[] GetGroupEntries();

        TypeDirectoryTypes GroupType { get; }
    }

    /// <summary>
    /// 对话框及其控件的替换值（New…）：翻译后的标题和位置大小。
    /// </summary>
    public interface INewText
    {
        string NewTitle { get; set; }

        short NewX { get; set; }

        short NewY { get; set; }

        short NewWidth { get; set; }

        short NewHeight { get; set; }
    }

    public interface IMenuTemplateHeader
    {
        List<IMenuItemTemplate> Menus { get; }

        void SaveDictionary(Stream stream);

        void LoadDictionary(Stream st);
    }

    public interface IMenuItemTemplate
    {
        ushort Id { get; set; }

        MenuItemOption ItemOption { get; set; }

        bool HasId { get; }

        string Text { get; set; }

        /// <summary>
        /// Text is the source string and NewText its translation, the same original/replacement
        /// split that INewText uses for dialogs.
        /// </summary>
        string NewText { get; set; }

        List<IMenuItemTemplate> SubMenus { get; set; }
    }

    public interface IDialogTemplate : INewText
    {
        DialogStyle Style { get; set; }

        uint ExtendedStyle { get; set; }

        short X { get; set; }

        short Y { get; set; }

        short Width { get; set; }

        short Height { get; set; }

        string Title { get; set; }

        FontInfo Font { get; set; }

        FontInfo NewFont { get; set; }

        List<IDialogItemTemplate> Items { get; }

        int ItemCount { get; }

        DialogMenu Menu { get; }

        WindowClass WindowClass { get; }

        void SaveSchema(Stream stream);

        void LoadSchema(Stream stream);

        /// <summary>
        /// DialogItemTemplateExt shows the item-level form of Clone, which rebuilds the class and
        /// caption objects instead of sharing them.
        /// </summary>
        IDialogTemplate Clone();
    }

    public interface IDialogItemTemplate : INewText
    {
        DialogStyle Style { get; set; }

        uint ExtendedStyle { get; set; }

        short X { get; set; }

        short Y { get; set; }

        short Width { get; set; }

        short Height { get; set; }

        uint Id { get; set; }

        WindowClass WindowClass { get; set; }

        WindowCaption WindowCaption { get; set; }

        string GetWindowClassName();

        /// <summary>
        /// Writes the item in binary template form using the replacement values, as
        /// DialogItemTemplateExt.SaveUpdate does.
        /// </summary>
        void SaveUpdate(BinaryWriter bw);

        IDialogItemTemplate Clone();
    }
}
