/*
 * Reads an accelerator table into a list of entries and writes it back in the same
 * 8-byte-per-entry layout. In the binary form the End flag marks only the last entry. It is
 * stripped on reading and re-added to whichever entry is last on writing, so the list can be
 * reordered, extended or shortened freely.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PETranslator.ResWrapper
{
    /// <summary>
    /// 加速键表：每项8字节（标志、键码、命令ID、填充），最后一项带End标志。
    /// </summary>
    public class AccelTableWrapper : ReadOnlyResourceWrapper
    {
        private List<AccelTableEntry> entries = new List<AccelTableEntry>();

        public AccelTableWrapper(byte[] data)
            : base(data)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(data, false));
            // The loop stops at the End flag or when fewer than 8 bytes remain, so trailing
            // partial bytes are ignored.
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

        public override byte[] GetData()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            for (int i = 0; i < entries.Count; i++)
            {
                AccelFlags flags = entries[i].Flags;
                // With three entries, only the third gets 0x80 added. An empty list produces an
                // empty array.
                if (i == entries.Count - 1)
                    flags |= AccelFlags.End;
                bw.Write((ushort)flags);
                bw.Write(entries[i].KeyCode);
                bw.Write(entries[i].Id);
                bw.Write((ushort)0);
            }
            return ms.ToArray();
        }

        protected override ReadOnlyResourceWrapper Parse(byte[] data)
        {
            return new AccelTableWrapper(data);
        }
    }
}
