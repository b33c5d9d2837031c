/*
 * Parses an icon group resource into a list of directory entries and can rebuild a standalone .ico
 * stream from it. The constructor checks the header and reads one 14-byte entry per icon, keeping
 * each entry's trailing resource ID in dwImageOffset. GetGroupEntries and Save both use that ID to
 * find the matching icon under the Icon type and this wrapper's language, and Save takes each
 * icon's raw bytes from there. The source array itself is returned unchanged as the data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml;

namespace PETranslator.ResWrapper
{
    /// <summary>
    /// 图标组的包装类
    /// </summary>
    public class IconGroupWrapper 
        : IResourceDataWrapper, ISupportExport, IIdResourceGroup
	{
        #region 公共属性
        /// <summary>
        /// 图标列表
        /// </summary>
        internal List<ICONDIRENTRY> List
        {
            get { return lst; }
        }
        #endregion

        #region 私有字段
        PEFile pe;
        LanguageDirectoryEntry lang;
        List<ICONDIRENTRY> lst = new List<ICONDIRENTRY>();
        byte[] data;
        bool isCopy;
        bool isDirty;
        #endregion

        #region 公共构造
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="src">图标组自资源表的原始数据</param>
        /// <param name="pe">内存中的PE文件</param>
        /// <param name="lang">语言资源目录</param>
        public unsafe IconGroupWrapper(byte[] src, PEFile pe,
            LanguageDirectoryEntry lang)
        {
            data = src;
            this.pe = pe;
            this.lang = lang;
            // The header is three 16-bit values (reserved, type, count), so anything under six
            // bytes cannot be parsed.
            if (src == null || src.Length < 6)
            {
                throw new FormatException("图标组数据格式错误");
            }
            fixed (byte* b = src)
            {
                short* pi = (short*)b;
                if (*pi++ != 0 || *pi++ != 1) // 不用变换顺序
                {
                    throw new FormatException("图标组数据格式错误");
                }
                // The count is a signed 16-bit value; the check that follows needs 6 + count * 14
                // bytes, computed in long, e.g. count 3 needs at least 48.
                int count = *pi++;
                // 每个图标组目录项在资源中占 14 字节
                if (count < 0 || (long)src.Length < 6L + (long)count * 14)
                {
                    throw new FormatException("图标组数据格式错误");
                }
                byte* pb = (byte*)pi;
                for (int i = 0; i < count; i++)
                {
                    ICONDIRENTRY dir = new ICONDIRENTRY();
                    dir.bWidth = *pb++;
                    dir.bHeight = *pb++;
                    dir.bColorCount = *pb++;
                    dir.bReserved = *pb++;
                    // Four single bytes, two 16-bit values, a 32-bit size and a 16-bit ID make up
                    // the 14 bytes; the pointer is carried through pi and pint so the next entry
                    // starts right after the ID.
                    pi = (short*)pb;
                    dir.wPlanes = *pi++;
                    dir.wBitCount = *pi++;
                    int* pint = (int*)pi;
                    dir.dwBytesInRes = *pint++;
                    pi = (short*)pint;
                    // This 16-bit value is the ID of an individual icon resource, not a file
                    // offset; GetGroupEntries and Save look icons up by it.
                    dir.dwImageOffset = *pi++;
                    pb = (byte*)pi;
                    lst.Add(dir);
                }
            }
        }
        #endregion

        #region IResourceDataWrapper 成员

        public byte[] SourceData
        {
            get { return data; }
        }

        public byte[] GetData()
        {
            return data;
        }

        #endregion

        #region ISupportExport 成员

        public bool CanSave
        {
            get { return false; }
        }

        public void Save(System.Xml.XmlWriter writer)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Load(System.Xml.XmlReader reader)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Save(Stream stream)
        {
            //- 文件头
            BinaryWriter bw = new BinaryWriter(stream);
            bw.Write((Int16)0);
            bw.Write((Int16)1);
            bw.Write((Int16)List.Count);
            // Images start after the 6-byte header and the directory table, and each offset is a
            // running total: with two entries of size S, the first image sits at 6 + 2S and the
            // second at 6 + 2S plus the first image's length.
            int imageOffset = lst.Count * Marshal.SizeOf(typeof(ICONDIRENTRY)) + 6;
            L1TypeDirectoryEntry l1 = pe.Resources
                .GetL1TypedDir(TypeDirectoryTypes.Icon);
            for (int i = 0; i < lst.Count; i++)
            {
                ICONDIRENTRY w = lst[i];
                bw.Write(w.bWidth);
                bw.Write(w.bHeight);
                bw.Write(w.bColorCount);
                bw.Write(w.bReserved);
                bw.Write(w.wPlanes);
                bw.Write(w.wBitCount);
                // Size and offset come from the referenced icon's own bytes, not from the stored
                // dwBytesInRes.
                L2IdEntry l2 = l1.GetL2IdDir((uint)w.dwImageOffset);
                IconWrapper icon = l2.GetLanguage(lang.LangId)
                    .DataWrapper as IconWrapper;
                byte[] data = icon.SourceData;
                bw.Write(data.Length);
                bw.Write(imageOffset);
                imageOffset += data.Length;
            }
            // Writes image bytes in the same order as the directory, so the offsets computed above
            // match where each image lands.
            for (int i = 0; i < lst.Count; i++)
            {
                ICONDIRENTRY w = lst[i];
                L2IdEntry l2 = l1.GetL2IdDir((uint)w.dwImageOffset);
                IconWrapper icon = l2.GetLanguage(lang.LangId)
                    .DataWrapper as IconWrapper;
                byte[] data = icon.SourceData;
                bw.Write(data, 0, data.Length);
            }
        }

        public string FileFilter
        {
            get { return "图标文件(*.ico)|*.ico"; }
        }

        #endregion

        #region ISupportCopy 成员

        public bool IsCopy
        {
            get { return isCopy; }
        }

        public object MakeCopy(LanguageDirectoryEntry lang)
        {
            // The copy shares the same byte array, parses it again under the given language and
            // has isCopy set after construction.
            return new IconGroupWrapper(data, pe, lang) { isCopy = true };
        }

        #endregion

        #region IIdResourceGroup 成员

        public uint[] GetGroupEntries()
        {
            uint[] ids = new uint[List.Count];
            for (int i = 0; i < List.Count; i++)
            {
                ids[i] = (uint)List[i].dwImageOffset;
            }
            return ids;
        }

        public TypeDirectoryTypes GroupType
        {
            get { return TypeDirectoryTypes.Icon; }
        }

        #endregion

        #region IResourceDataWrapper 成员

        /// <summary>
        /// 是否为俺们自己改过动
        /// </summary>
        public bool Dirty
        {
            get { return isDirty; }
            set { isDirty = value; }
        }

        public string DefaultExt
        {
            get
            {
                return ".ico";
            }
        }

        #endregion
    }
}
