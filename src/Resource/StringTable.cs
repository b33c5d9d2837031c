/*
 * Reads a list of string items from version-information-style blocks. Each block starts with a
 * 16-bit total size, a value size and a type, then a key string, padding to a DWORD boundary and
 * the value string. After each item the reader seeks to the block's end, and leftBytes is reduced
 * until the blocks are used up.
 */
using System.Collections.Generic;
using System.IO;

namespace PETranslator.Resource
{
    public class StringTable
    {
        private bool isBin;
        internal char[] szKey = new char[8];
        public bool IsBinary
        {
            get { return isBin; }
            set { isBin = value; }
        }
        private List<StringItem> items = new List<StringItem>();
        public List<StringItem> Items
        {
            get { return items; }
        }

        internal void LoadItems(BinaryReader br, int leftBytes)
        {
            items.Clear();
            while(leftBytes > 0)
            {
                long blockEnd;
                ushort blockSize;
                ushort valueSize;
                ushort valueType;
                blockEnd = br.BaseStream.Position;
                blockSize = br.ReadUInt16();
                // The three 16-bit header fields alone take 6 bytes.
                if (blockSize < 6)
                    throw new InvalidDataException("版本信息条目的长度无效。");
                // Example: a block of 0x30 bytes starting at position 100 ends at 148.
                blockEnd += blockSize;
                valueSize = br.ReadUInt16();
                valueType = br.ReadUInt16();
                StringItem item = new StringItem();
                // Type 0 marks a binary value.
                item.IsBinary = valueType == 0;
                item.Key = Common.GetUnicodeString(br);
                leftBytes -= Common.AlignToDword(br.BaseStream);
                item.Value = Common.GetUnicodeString(br, valueSize);
                items.Add(item);
                if (br.BaseStream.Position != blockEnd)
                {
                    // Skips any bytes left in the block, so the next block is read from its own
                    // start.
                    br.BaseStream.Position = blockEnd;
                }
                // leftBytes is reduced by the block size plus any padding.
                leftBytes -= Common.AlignToDword(br.BaseStream);
                leftBytes -= blockSize;
            }
        }
    }
}
