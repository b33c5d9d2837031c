/*
 * Models the header of a resource directory table, with its characteristics, time stamp and
 * version fields, plus the entries under it. These entries are kept as separate lists of named
 * entries and id entries. GetL1TypedDir finds a first-level entry by type, searching the id list
 * only.
 */
using System;
using System.Collections.Generic;

namespace PETranslator
{
    // 本单元用于解析PE文件中资源目录的结构
    // 更多信息，可以参考：http://msdn.microsoft.com/library/ms648009(VS.85).aspx   Microsoft PE and COFF Specification    

    #region 资源目录表头结构

    public abstract class ResourceDirectoryBase
    {
        /// <summary>
        /// These header fields are stored as given, without validation.
        /// </summary>
        private uint characteristics;
        private uint timeDateStamp;
        private ushort majorVersion;
        private ushort minorVersion;
        public uint Characteristics
        {
            get
            {
                return characteristics;
            }
            set
            {
                characteristics = value;
            }
        }

        public uint TimeDateStamp
        {
            get
            {
                return timeDateStamp;
            }
            set
            {
                timeDateStamp = value;
            }
        }

        public ushort MajorVersion
        {
            get
            {
                return majorVersion;
            }
            set
            {
                majorVersion = value;
            }
        }

        public ushort MinorVersion
        {
            get
            {
                return minorVersion;
            }
            set
            {
                minorVersion = value;
            }
        }
    }

    public class ResourceDirectory : ResourceDirectoryBase
    {
        /// <summary>
        /// The lists are internal so code in this assembly can fill them; the properties have no
        /// setters but still hand out the live lists.
        /// </summary>
        internal List<L1NamedDirectoryEntry> NamedEntrylist
        {
            get { return namedEntrylist; }
        }
        internal List<L1TypeDirectoryEntry> IdEntrylist
        {
            get { return idEntrylist; }
        }

        private List<L1NamedDirectoryEntry> namedEntrylist = new List<L1NamedDirectoryEntry>();

        private List<L1TypeDirectoryEntry> idEntrylist = new List<L1TypeDirectoryEntry>();

        /// <summary>
        /// 获取指定的1级类型目录入口
        /// </summary>
        /// <param name="type">目录</param>
        /// <returns>1级类型目录入口</returns>
        public L1TypeDirectoryEntry GetL1TypedDir(TypeDirectoryTypes type)
        {
            // A linear scan in list order: with duplicates the first entry of the type wins, and
            // null comes back when none matches, so callers must check.
            foreach (var item in this.IdEntrylist)
            {
                if (item.Type == type)
                {
                    return item;
                }
            }
            return null;
        }
    }
    #endregion
}
