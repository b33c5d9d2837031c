/*
 * Base for resources that are parsed only for display. GetData returns the same byte array the
 * wrapper was built from, so the resource is written back unchanged. The XML save and load members
 * refuse to work.
 */
using System;
using System.Xml;

namespace PETranslator.ResWrapper
{
    /// <summary>
    /// 只显示、不翻译的资源包装的公共部分：数据原样写回，不保存到项目文件。
    /// </summary>
    public abstract class ReadOnlyResourceWrapper : IResourceDataWrapper
    {
        protected readonly byte[] data;
        private bool isCopy;
        private bool isDirty;

        protected ReadOnlyResourceWrapper(byte[] data)
        {
            this.data = data;
        }

        /// <summary>
        /// 由同样的数据重新解析出一个包装。
        /// </summary>
        protected abstract ReadOnlyResourceWrapper Parse(byte[] data);

        public virtual byte[] SourceData
        {
            get { return data; }
        }

        public virtual byte[] GetData()
        {
            return data;
        }

        public bool CanSave
        {
            // Check CanSave before calling Save or Load, because both always throw
            // NotSupportedException.
            get { return false; }
        }

        public void Save(XmlWriter writer)
        {
            throw new NotSupportedException();
        }

        public void Load(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public bool IsCopy
        {
            get { return isCopy; }
        }

        public object MakeCopy(LanguageDirectoryEntry lang)
        {
            // The copy is parsed from the same array reference, not a duplicate, and differs from
            // the original only in IsCopy.
            ReadOnlyResourceWrapper copy = Parse(data);
            copy.isCopy = true;
            return copy;
        }

        public bool Dirty
        {
            get { return isDirty; }
            // Nothing in this class sets the flag; it changes only through this setter.
            set { isDirty = value; }
        }
    }
}
