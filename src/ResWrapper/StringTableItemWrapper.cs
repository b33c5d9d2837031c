/*
 * Wraps one string-table block of 16 slots, each stored as a UTF-16 length followed by that many
 * code units with no terminator. The constructor parses the raw bytes into two copies: items
 * (original) and newItems (edited). The indexer's isSource flag picks which copy to use. GetData
 * encodes only newItems, and Save and Load exchange its non-empty slots as XML item elements keyed
 * by ordinal.
 */
using System;
using System.IO;
using System.Xml;

namespace PETranslator.ResWrapper
{
    public class StringTableItemWrapper : IResourceDataWrapper
    {
        public StringTableItemWrapper(byte[] src)
        {
            items = new string[16];
            newItems = new string[16];

            this.src = src;
            unsafe
            {
                fixed (byte* p = src)
                {
                    // The bytes are read as 16-bit units, so a trailing odd byte is ignored. If
                    // the units run out before 16 slots, the remaining slots stay null. For
                    // example, units {2,'H','i',0} give slot 0 "Hi" and leave slot 1 empty.
                    ushort* up = (ushort*)p;
                    int count = src.Length / 2;
                    int pos = 0;
                    for (int i = 0; i < 16; i++)
                    {
                        if (pos >= count)
                            break;
                        int strlen = up[pos++];
                        if (strlen != 0)
                        {
                            // A length that reaches past the remaining units throws instead of
                            // reading beyond the array.
                            if (strlen > count - pos)
                                throw new InvalidDataException("字符串资源的长度超出数据范围");
                            string t = new string((char*)up, pos, strlen);
                            pos += strlen;
                            items[i] = t;
                            newItems[i] = t;
                        }
                    }
                }
            }
        }

        public string this[int index, bool isSource]
        {
            get
            {
                // Both arrays always have 16 slots, so only indexes 0–15 are valid.
                if (index < 0 || index > 15)
                    throw new ArgumentOutOfRangeException("index");
                if (isSource)
                    return items[index];
                else
                    return newItems[index];
            }
            set
            {
                if (index < 0 || index > 15)
                    throw new ArgumentOutOfRangeException("index");
                if (isSource)
                    items[index] = value;
                else
                    newItems[index] = value;
            }
        }

        private byte[] src;
        public byte[] SourceData
        {
            get { return src; }
        }

        private string[] items;
        private string[] newItems;
        public byte[] GetData()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            for (int i = 0; i < 16; i++)
            {
                string str = newItems[i];
                // Null and empty slots are both written as a single 0 length, and the constructor
                // reads that back as null.
                if (string.IsNullOrEmpty(str))
                    bw.Write((ushort)0);
                else
                {
                    bw.Write((ushort)str.Length);
                    for (int j = 0; j < str.Length; j++)
                        bw.Write((ushort)str[j]);
                }
            }
            return ms.ToArray();
        }

        public bool CanSave
        {
            get { return true; }
        }

        public void Save(XmlWriter writer)
        {
            for (int i = 0; i < 16; i++)
            {
                if (!string.IsNullOrEmpty(newItems[i]))
                {
                    writer.WriteStartElement("item");
                    writer.WriteStartAttribute("ordinal");
                    writer.WriteValue(i);
                    writer.WriteEndAttribute();
                    writer.WriteValue(newItems[i]);
                    writer.WriteEndElement();
                }
            }
        }

        public void Load(XmlReader reader)
        {
            // The reader must start on the first item element. ReadElementContentAsString moves
            // past each item, and the loop stops at the first node not named item. Only the slots
            // listed in the XML are replaced.
            while (reader.Name == "item")
            {
                if (!reader.MoveToAttribute("ordinal"))
                    throw new InvalidDataException("字符串资源item缺乏必需的属性ordinal");
                int idx = reader.ReadContentAsInt();
                if (idx > 15 || idx < 0)
                    throw new InvalidDataException("字符串资源的item的属性ordinal无效");

                reader.MoveToElement();
                string str = reader.ReadElementContentAsString();
                newItems[idx] = str;
            }
        }

        public bool IsCopy
        {
            get { return isCopy; }
        }
        private bool isCopy;

        public object MakeCopy(LanguageDirectoryEntry lang)
        {
            // The copy is rebuilt from the same src array, so both of its copies hold the original
            // strings and edits in newItems are not carried over.
            return new StringTableItemWrapper(src) { isCopy = true };
        }

        public bool Dirty
        {
            get { return isDirty; }
            set { isDirty = value; }
        }
        private bool isDirty;
    }
}
