using System.Xml;

namespace PETranslator
{
    /// <summary>
    /// 资源数据的包装：原始数据、写回PE文件的数据，以及在项目文件中的保存与读取。
    /// </summary>
    public interface IResourceDataWrapper
    {
        byte[] SourceData { get; }

        byte[] GetData();

        bool CanSave { get; }

        void Save(XmlWriter writer);

        void Load(XmlReader reader);

        bool IsCopy { get; }

        object MakeCopy(LanguageDirectoryEntry lang);

        bool Dirty { get; set; }
    }
}
