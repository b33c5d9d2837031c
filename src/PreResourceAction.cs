/*
 * Holds one saved action on a resource, identified by its level-1 and level-2 directory entries
 * and its source language, and moves it to and from the project XML. Write emits an action element
 * whose type attribute comes from the subclass, and WriteElemData then adds the resource child.
 * Read does the reverse: it locates the resource in the loaded PE file and picks the subclass from
 * the type attribute.
 */
using System;
using System.Xml;

namespace PETranslator
{
    /// <summary>
    /// 项目保存的、对一个资源（L1目录、L2入口、源语言）的操作。打开项目时由项目文件中的元素重新生成并应用。
    /// </summary>
    public abstract class PreResourceAction
    {
        /// <summary>
        /// The three identity fields are set only by the constructor and exposed read-only, so an
        /// action always points at the same resource.
        /// </summary>
        L1ResourceDirectoryBase l1;
        L2ResourceDirectoryBase l2;
        UInt32 sourceLang;

        protected PreResourceAction(L1ResourceDirectoryBase l1, L2ResourceDirectoryBase l2, UInt32 sourceLang)
        {
            this.l1 = l1;
            this.l2 = l2;
            this.sourceLang = sourceLang;
        }

        public L1ResourceDirectoryBase L1
        {
            get { return l1; }
        }

        public L2ResourceDirectoryBase L2
        {
            get { return l2; }
        }

        public UInt32 SourceLang
        {
            get { return sourceLang; }
        }

        /// <summary>
        /// The returned name becomes the type attribute. Read recognises only "copy", so a new
        /// subclass also needs a case there.
        /// </summary>
        protected abstract string GetTypeName();

        /// <summary>
        /// 对PE文件的资源树应用此操作。
        /// </summary>
        public abstract void Apply();

        /// <summary>
        /// 写入资源所在的类型、ID或名称以及源语言。
        /// </summary>
        protected virtual void WriteElemData(XmlWriter writer)
        {
            writer.WriteStartElement("resource");
            PEProject.WriteResourceKey(writer, l1, l2);
            writer.WriteStartAttribute("lang");
            writer.WriteValue(sourceLang);
            writer.WriteEndElement();
        }

        internal void Write(XmlWriter writer)
        {
            writer.WriteStartElement("action");
            writer.WriteAttributeString("type", GetTypeName());
            WriteElemData(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// 由项目文件中的action元素重新生成操作。
        /// </summary>
        internal static PreResourceAction Read(XmlElement elem, PEFile pe)
        {
            XmlElement res = elem["resource"];
            L1ResourceDirectoryBase l1;
            L2ResourceDirectoryBase l2;
            // A missing resource child and a key that no longer matches the PE file both end in
            // the same FormatException.
            if (res == null || !PEProject.FindResource(pe, res, out l1, out l2))
            {
                throw new FormatException("项目文件中的操作所指的资源不存在。");
            }
            uint lang = uint.Parse(res.GetAttribute("lang"));
            switch (elem.GetAttribute("type"))
            {
                case "copy":
                    // targetLang is read as a child element of action. If it is absent, the
                    // indexer gives null and InnerText throws NullReferenceException.
                    return new PreCopyResourceAction(l1, l2, lang, uint.Parse(elem["targetLang"].InnerText));
                default:
                    throw new FormatException("未知的操作类型：" + elem.GetAttribute("type"));
            }
        }
    }
}
