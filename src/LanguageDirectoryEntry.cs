/*
 * Models one language leaf of a resource directory. It holds the level-two directory that owns it,
 * the language id, and the resource's virtual address, data wrapper, size and code page. Only the
 * owner is checked; every other value is set through its property after construction. The display
 * name comes from a shared lookup on the language id and is also what ToString returns.
 */
using System;
namespace PETranslator
{
    public class LanguageDirectoryEntry
    {
        #region fields
        private L2ResourceDirectoryBase owner;
        private UInt32 langId;
        private UInt32 vAddr;
        private IResourceDataWrapper datawrapper;
        private Int32 dataSize;
        private UInt32 codePage;
        #endregion
        public LanguageDirectoryEntry(UInt32 langId, L2ResourceDirectoryBase owner)
        {
            // A null owner is rejected here, and because Owner has no setter this is the only
            // place it is ever assigned.
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            this.owner = owner;
            this.langId = langId;
        }

        public L2ResourceDirectoryBase Owner
        {
            get { return owner; }
        }
        /// <summary>
        /// 获得或设置语言ID
        /// </summary>
        public UInt32 LangId
        {
            get { return langId; }
            set { langId = value; }
        }
        /// <summary>
        /// 获得或设置虚拟地址
        /// </summary>
        public UInt32 VirtualAddress
        {
            get { return vAddr; }
            set { vAddr = value; }

        }
        /// <summary>
        /// 获得资源包装
        /// </summary>
        public IResourceDataWrapper DataWrapper
        {
            get { return datawrapper; }
            set { datawrapper = value; }
        }
        /// <summary>
        /// 获得资源大小
        /// </summary>
        public Int32 DataSize
        {
            get { return dataSize; }
            set { dataSize = value; }
        }
        /// <summary>
        /// 获得或设置该资源的代码页
        /// </summary>
        public UInt32 CodePage
        {
            get { return codePage; }
            set { codePage = value; }
        }


        /// <summary>
        /// 获得带有国家/地区名字的语言
        /// </summary>
        public string LanguageName
        {
            // This is looked up again on each read, so it follows any later change to LangId.
            get { return Common.GetLangName(langId); }
        }

        public override string ToString()
        {
            return LanguageName;
        }

    }

}
