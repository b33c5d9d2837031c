/*
 * Parses dialog initialization data into entries, each record being a 16-bit control id, a 16-bit
 * message, a 32-bit length and that many bytes; a zero id or the end of the data ends the list.
 * GetData rebuilds the binary from each entry's edited bytes and always appends the zero
 * terminator. Save(XmlWriter) writes one "entry" element per entry, and Load(XmlReader) reads them
 * back in the same order, requiring matching control ids and messages. MakeCopy reparses the
 * original bytes, so a copy starts with no edits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PETranslator.ResWrapper
{
    /// <summary>
    /// 对应于RT_DLGINIT资源类型
    /// </summary>
    public class DialogInitializationWrapper : IResourceDataWrapper
    {
        byte[] data;
        bool isCopy;
        bool dirty;
        List<DialogInitEntry> entries = new List<DialogInitEntry>();

        public DialogInitializationWrapper(byte[] data)
        {
            this.data = data;
            MemoryStream ms = new MemoryStream(data, false);
            BinaryReader br = new BinaryReader(ms);
            
            entries.Clear();
            while (ms.Position < ms.Length)
            {
                // A zero id ends the list; any bytes after it are ignored.
                uint id = br.ReadUInt16();
                if (id == 0)
                {
                    break;
                }
                uint msg = br.ReadUInt16();
                uint len = br.ReadUInt32();
                // Example: if 10 bytes remain after the header and len is 12, the data is rejected
                // before a buffer is allocated.
                if (len > ms.Length - ms.Position)
                {
                    throw new InvalidDataException("数据长度超出资源的剩余长度");
                }
                byte[] newData = new byte[len];
                // The check above means the stream holds at least len bytes, so the whole record
                // is read.
                br.Read(newData, 0, (int)len);
                entries.Add(new DialogInitEntry(id, msg, newData));
            }
        }

        public List<DialogInitEntry> Entries
        {
            get
            {
                return entries;
            }
        }

        public byte[] SourceData
        {
            get
            {
                return data;
            }
        }

        public byte[] GetData()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            foreach (DialogInitEntry entry in entries)
            {
                // Ids and messages were read as 16-bit values, so these casts keep them intact. An
                // entry with 4 data bytes takes 2 + 2 + 4 + 4 = 12 bytes, and the terminator adds
                // 2 more.
                bw.Write((ushort)entry.ControlId);
                bw.Write((ushort)entry.Message);
                bw.Write((uint)entry.NewData.Length);
                bw.Write(entry.NewData, 0, entry.NewData.Length);
            }
            bw.Write((ushort)0);
            return ms.ToArray();
        }

        public bool IsCopy
        {
            get
            {
                return isCopy;
            }
        }

        public object MakeCopy(LanguageDirectoryEntry lang)
        {
            // The language is not used; entries are rebuilt from the original bytes, and Dirty
            // starts false.
            return new DialogInitializationWrapper(data) { isCopy = true };
        }

        public bool CanSave
        {
            get { return true; }
        }

        public void Reset()
        {
            // Each entry goes back to its original bytes; Dirty is not changed.
            foreach (DialogInitEntry entry in entries)
            {
                entry.Reset();
            }
        }

        /// <summary>
        /// No enclosing element is written; the caller supplies it. The code page is stored so the
        /// text decodes the same way after loading.
        /// </summary>
        public void Save(XmlWriter writer)
        {
            foreach (DialogInitEntry entry in entries)
            {
                writer.WriteStartElement("entry");
                writer.WriteStartAttribute("ctrl");
                writer.WriteValue(entry.ControlId);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("msg");
                writer.WriteValue(entry.Message);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("codePage");
                writer.WriteValue(entry.CodePage);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("dataSize");
                writer.WriteValue(entry.NewData.Length);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("newData");
                writer.WriteBase64(entry.NewData, 0, entry.NewData.Length);
                writer.WriteEndAttribute();
                writer.WriteEndElement();
            }
        }

        public void Load(XmlReader reader)
        {
            // One "entry" element is read per existing entry, in order; if the XML holds fewer,
            // the name check throws on the first non-entry node.
            for (int i = 0; i < entries.Count; i++)
            {
                DialogInitEntry entry = entries[i];
                uint id, msg;
                int codePage;
                if (reader.Name != "entry")
                {
                    throw new FormatException("格式错误，节点不是entry");
                }
                if (!reader.MoveToAttribute("ctrl"))
                {
                    throw new FormatException("格式错误，未找到属性ctrl");
                }
                id = (uint)reader.ReadContentAsLong();
                if (!reader.MoveToAttribute("msg"))
                {
                    throw new FormatException("格式错误，未找到属性msg");
                }
                msg = (uint)reader.ReadContentAsLong();
                if (!reader.MoveToAttribute("codePage"))
                {
                    throw new FormatException("格式错误，未找到属性codePage");
                }
                codePage = (int)reader.ReadContentAsLong();
                if (!reader.MoveToAttribute("dataSize"))
                {
                    throw new FormatException("格式错误，未找到属性dataSize");
                }
                int dataSize = reader.ReadContentAsInt();
                byte[] newData = new byte[dataSize];
                if (!reader.MoveToAttribute("newData"))
                {
                    throw new FormatException("格式错误，未找到属性newData");
                }
                int read = reader.ReadContentAsBase64(newData, 0, newData.Length);
                if (read != dataSize)
                {
                    throw new FormatException("格式错误，读取数据长度与预期的不一致。");
                }
                // Ids are compared only after the data is read; entries before a mismatch keep the
                // values already loaded.
                if (entry.ControlId != id)
                {
                    throw new InvalidDataException("读取的控件ID与原先的不一致");
                }
                if (entry.Message != msg)
                {
                    throw new InvalidDataException("读取的消息ID与原先的不一致");
                }
                entry.NewData = newData;
                entry.CodePage = codePage;
                // Back from the attribute to the element, so Skip moves on to the next sibling.
                reader.MoveToElement();
                reader.Skip();
            }
        }

        public bool Dirty
        {
            get
            {
                return dirty;
            }
            set
            {
                dirty = value;
            }
        }
    }
}
