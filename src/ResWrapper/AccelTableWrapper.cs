using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PETranslator.ResWrapper
{
    /// <summary>
    /// 加速键表：每项8字节（标志、键码、命令ID、填充），最后一项带End标志。
    /// </summary>
    public class AccelTableWrapper : IResourceDataWrapper
    {
        private byte[] data;
        private List<AccelTableEntry> entries = new List<AccelTableEntry>();
        private bool isCopy;
        private bool isDirty;

        public AccelTableWrapper(byte[] data)
        {
            this.data = data;
            BinaryReader br = new BinaryReader(new MemoryStream(data, false));
            while (br.BaseStream.Position + 8 <= data.Length)
            {
                AccelFlags flags = (AccelFlags)br.ReadUInt16();
                ushort key = br.ReadUInt16();
                ushort id = br.ReadUInt16();
                br.ReadUInt16();
                entries.Add(new AccelTableEntry(flags & ~AccelFlags.End, key, id));
                if ((flags & AccelFlags.End) != 0)
                    break;
            }
        }

        public List<AccelTableEntry> Entries
        {
            get { return entries; }
        }

        public byte[] SourceData
        {
            get { return data; }
        }

        public byte[] GetData()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            for (int i = 0; i < entries.Count; i++)
            {
                AccelFlags flags = entries[i].Flags;
                if (i == entries.Count - 1)
                    flags |= AccelFlags.End;
                bw.Write((ushort)flags);
                bw.Write(entries[i].KeyCode);
                bw.Write(entries[i].Id);
                bw.Write((ushort)0);
            }
            return ms.ToArray();
        }

        public bool CanSave
        {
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
            return new AccelTableWrapper(data) { isCopy = true };
        }

        public bool Dirty
        {
            get { return isDirty; }
            set { isDirty = value; }
        }
    }
}
