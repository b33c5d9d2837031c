/*
 * Parses a raw icon-group resource blob into a list of IconInfo entries, one per directory entry,
 * and lets callers find, replace, add or remove entries by position or by icon ID. The constructor
 * checks a six-byte header (two 16-bit words that must be 0 and 1, then a 16-bit entry count) and
 * confirms the buffer holds that many 14-byte entries. It then hands each entry's address to
 * IconInfo, which reads the fields itself.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace PETranslator.Resource
{
    /// <summary>
    /// 组头
    /// </summary>
    class IconGroupInfo : CollectionBase
    {
        PEFile pe;
        /// <summary>
        /// Leaves pe null and the list empty, so a group can be built up through Add.
        /// </summary>
        public IconGroupInfo() { }

        public unsafe IconGroupInfo(PEFile pe, byte[] groupData)
        {
            if (pe == null)
                throw new ArgumentNullException("pe");

            if (groupData == null)
                throw new ArgumentNullException("groupData");

            this.pe = pe;

            if (groupData.Length < 6)
                throw new FormatException();

            fixed (byte* pdata = groupData)
            {
                ushort* p16 = (ushort*)pdata;
                // The post-increment moves p16 past each header word, so after the count is read
                // it points at the first entry.
                if (*p16++ != 0)
                    throw new FormatException();
                if (*p16++ != 1)
                    throw new FormatException();

                int count = *p16++;
                // Each entry takes 14 bytes after the 6-byte header, so a count of 3 needs at
                // least 48 bytes; anything shorter is rejected before any entry is read.
                if (groupData.Length < 6 + count * 14)
                    throw new FormatException();

                for (int i = 0; i < count; i++)
                {
                    this.List.Add(new IconInfo((byte*)p16, this.pe));
                    // 14 bytes are 7 ushorts, so this advance lands on the next entry.
                    p16 += 7;
                }
            }
        }

        /// <summary>
        /// 向组中添加一个图标
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public int Add(IconInfo info)
        {
            return this.List.Add(info);
        }

        /// <summary>
        /// 通过索引获取图标项
        /// </summary>
        public IconInfo this[int index]
        {
            get
            {
                return List[index] as IconInfo;
            }
            set
            {
                this.List[index] = value;
            }
        }

        /// <summary>
        /// 通过ID获取图标项
        /// </summary>
        public IconInfo this[ushort id]
        {
            // Linear scan returning the first entry whose ID matches; a ushort argument picks this
            // overload over the int one.
            get
            {
                foreach (IconInfo info in this.List)
                {
                    if (info.ID == id)
                        return info;
                }

                // Throws rather than returning null when no entry has the ID.
                throw new KeyNotFoundException();
            }
            set
            {
                // Replaces only the first matching entry and throws if none matches, so it never
                // adds.
                for (int i = 0; i < this.List.Count; i++)
                {
                    if (((IconInfo)this.List[i]).ID == id)
                    {
                        this.List[i] = value;
                        return;
                    }
                }

                throw new KeyNotFoundException();
            }
        }

        /// <summary>
        /// 根据一个对象，删除集合中对应项目
        /// </summary>
        /// <param name="iconInfo"></param>
        public void Remove(IconInfo iconInfo)
        {
            this.List.Remove(iconInfo);
        }
    }
}
