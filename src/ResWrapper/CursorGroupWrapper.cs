/*
 * Parses a cursor-group resource into a list of directory entries and rebuilds a standalone .cur
 * file from it on export. The last field of each entry holds the id of a separate cursor resource
 * rather than a file offset. Export and GetGroupEntries therefore go through the PEFile's cursor
 * type directory to fetch, in this wrapper's language, the image bytes and hotspot for each id.
 * The raw group bytes are kept unchanged: CanSave is false and the XML Save and Load throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Runtime.InteropServices;

namespace PETranslator.ResWrapper
{
    public class CursorGroupWrapper : IResourceDataWrapper, ISupportExport, IIdResourceGroup
    {
        private PEFile pe;
        private LanguageDirectoryEntry lang;
        private byte[] data;
        private bool isCopy = false;
        private bool isDirty = false;


        internal List<ICONDIRENTRY> List
        {
            get
            {
                return lst;
            }
        }

        List<ICONDIRENTRY> lst = new List<ICONDIRENTRY>();
        public unsafe CursorGroupWrapper(byte[] src, PEFile pe, LanguageDirectoryEntry lang)
        {
            data = src;
            this.pe = pe;
            this.lang = lang;
            // The six header bytes are three Int16 values: a reserved zero, the resource type 2
            // for cursors, and the entry count.
            if (src == null || src.Length < 6)
            {
                throw new FormatException("光标组数据格式错误");
            }
            fixed (byte* pSrc = src)
            {
                Int16* pNow = (Int16*)pSrc;
                //check reserved;
                if (*(pNow++) != 0 || *(pNow++) != 2)
                {
                    throw new FormatException("光标组数据格式错误");
                }
                int count = *(pNow++);
                //每个目录项占14字节：宽、高、位面、位数4个Int16，1个Int32，1个Int16。
                if (count < 0 || 6L + (long)count * 14 > src.Length)
                {
                    throw new FormatException("光标组数据格式错误");
                }
                for (int i = 0; i < count; i++)
                {
                    ICONDIRENTRY de = new ICONDIRENTRY();

                    de.bWidth = (byte)*(pNow++);
                    // 资源中的高度是图像与掩码之和，为图像高度的两倍。
                    de.bHeight = (byte)(*(pNow++) / 2);
                    de.wPlanes = *(pNow++);
                    de.wBitCount = *(pNow++);
                    int* _ptr = (int*)pNow;
                    de.dwBytesInRes = *(_ptr++);
                    pNow = (Int16*)_ptr;
                    // This trailing Int16 is the cursor resource id, stored in dwImageOffset; Save
                    // and GetGroupEntries read it back as that id.
                    de.dwImageOffset = *(pNow++);
                    lst.Add(de);
                }
            }
        }

        #region IResourceDataWrapper 成员

        public byte[] SourceData
        {
            get { return data; }
        }

        public byte[] GetData()
        {
            return data;
        }

        public bool CanSave
        {
            get { return false; }
        }

        public void Save(XmlWriter writer)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Load(XmlReader reader)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool IsCopy
        {
            get { return isCopy; }
        }

        public object MakeCopy(LanguageDirectoryEntry lang)
        {
            // The copy reparses the same byte array but is bound to the new language entry, so its
            // exported images are looked up in that language.
            CursorGroupWrapper grp = new CursorGroupWrapper(
                this.data, pe, lang);
            grp.isCopy = true;
            return grp;
        }

        public bool Dirty
        {
            get
            {
                return isDirty;
            }
            set
            {
                isDirty = value;
            }
        }

        #endregion

        #region ISupportExport 成员

        public void Save(Stream stream)
        {
            BinaryWriter bw = new BinaryWriter(stream);
            bw.Write((short)0);
            bw.Write((short)2);
            bw.Write((short)this.List.Count);

            // The first image starts right after the 6-byte header and one directory entry per
            // cursor; each image's length is then added so the next image follows it.
            int imgOffset = this.lst.Count * Marshal.SizeOf(typeof(ICONDIRENTRY)) + 6;

            L1TypeDirectoryEntry cursors = pe.Resources.GetL1TypedDir(TypeDirectoryTypes.Cursor);

            for (int i = 0; i < lst.Count; i++)
            {
                ICONDIRENTRY old = lst[i];
                // The stored id picks the cursor resource, in this wrapper's language, that
                // supplies the hotspot and the image bytes.
                L2IdEntry l2 = cursors.GetL2IdDir((uint)old.dwImageOffset);
                // Each referenced cursor has to exist in this wrapper's language, because the
                // lookup uses lang.LangId.
                CursorWrapper res = l2.GetLanguage(lang.LangId).DataWrapper as CursorWrapper;
                byte[] data = res.SourceData;
                bw.Write(old.bWidth);
                bw.Write(old.bHeight);
                bw.Write(old.bColorCount);
                bw.Write(old.bReserved);
                // .cur文件的目录项在此处保存热点坐标，即光标资源的前4字节。
                bw.Write(res.GetData(), 0, 4);
                // The size and offset written here both come from the full SourceData length, and
                // the second loop writes those same bytes in the same order, so the offsets line
                // up with the data.
                bw.Write(data.Length);
                bw.Write(imgOffset);
                imgOffset += data.Length;
            }

            //写图像数据
            for (int i = 0; i < lst.Count; i++)
            {
                ICONDIRENTRY dir = lst[i];
                L2IdEntry l2 = cursors.GetL2IdDir((uint)dir.dwImageOffset);
                CursorWrapper res = l2.GetLanguage(lang.LangId).DataWrapper as CursorWrapper;
                byte[] data = res.SourceData;
                bw.Write(data,0,data.Length);
            }
        }

        /// <summary>
        /// 获取资源导出时文件类型过滤器
        /// </summary>

        public string FileFilter
        {
            get { return "光标文件(*.cur)|*.cur"; }
        }

        #endregion

        #region IIdResourceGroup 成员

        public uint[] GetGroupEntries()
        {
            uint[] ids = new uint[this.List.Count];
            for (int i = 0; i < List.Count; i++)
            {
                // Returns the cursor ids in group order; a group of two cursors with ids 1 and 2
                // yields {1, 2}.
                ids[i] = (uint)List[i].dwImageOffset;
            }
            return ids;
        }

        

        public TypeDirectoryTypes GroupType
        {
            get { return TypeDirectoryTypes.Cursor; }

        }

        #endregion

        #region ISupportExport 成员


        public string DefaultExt
        {
            get { return ".cur"; }
        }

        #endregion
    }
}
