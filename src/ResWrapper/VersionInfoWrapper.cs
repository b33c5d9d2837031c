/*
 * Walks a version-information resource. After the header and key it reads the optional fixed
 * block, then each top-level child block up to the declared length. Children keyed as
 * StringFileInfo or VarFileInfo go to their own fields and all others go to Others. Each block
 * parses its own children within a byte budget it is given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PETranslator.Resource;

namespace PETranslator.ResWrapper
{
    /// <summary>
    /// 版本信息（VS_VERSIONINFO）的包装：固定信息、StringFileInfo、VarFileInfo以及其他子块。
    /// </summary>
    public class VersionInfoWrapper : ReadOnlyResourceWrapper
    {
        private VsFixedFileInfo fixedFileInfo;
        private StringFileInfo stringFile;
        private VarFileInfo varFile;
        private List<OtherVersionInfo> others = new List<OtherVersionInfo>();

        public VersionInfoWrapper(byte[] data)
            : base(data)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(data, false));
            ushort length = br.ReadUInt16();
            ushort valueLength = br.ReadUInt16();
            br.ReadUInt16();
            Common.GetUnicodeString(br);
            // The value starts on a 4-byte boundary after the key.
            Common.AlignToDword(br.BaseStream);
            if (valueLength != 0)
            {
                fixedFileInfo = new VsFixedFileInfo(br);
                // This relies on VsFixedFileInfo having consumed 52 bytes. The seek then lands at
                // the end of the declared value, so a 52-byte value seeks 0 and a 60-byte one
                // skips 8.
                br.BaseStream.Seek(valueLength - 52, SeekOrigin.Current);
                Common.AlignToDword(br.BaseStream);
            }
            // The end is bounded by both the header length and the actual array, so an overstated
            // length cannot run past the data. The loop needs 6 bytes, the size of a child
            // header's three words.
            long end = Math.Min(length, data.Length);
            while (br.BaseStream.Position + 6 <= end)
            {
                long start = br.BaseStream.Position;
                ushort len = br.ReadUInt16();
                br.ReadUInt16();
                ushort type = br.ReadUInt16();
                if (len < 6)
                    throw new InvalidDataException("Invalid version entry length.");
                string key = Common.GetUnicodeString(br);
                Common.AlignToDword(br.BaseStream);
                IVersionInfoBlock block;
                // A second block with the same key replaces the field, so only the last one is
                // kept.
                if (key == StringFileInfo.KEY)
                    block = stringFile = new StringFileInfo();
                else if (key == VarFileInfo.KEY)
                    block = varFile = new VarFileInfo();
                else
                {
                    OtherVersionInfo other = new OtherVersionInfo(type == 0, key);
                    others.Add(other);
                    block = other;
                }
                block.IsBinary = (type == 0);
                // The budget is the rest of this child. For example, a child at 92 with length 300
                // gets 392 minus the current position.
                block.LoadChildren(br, (int)(start + len - br.BaseStream.Position));
                // Repositioning after LoadChildren keeps the walk in step however much the block
                // read. A length of 298 from 92 ends at 390, which aligns to 392.
                br.BaseStream.Position = start + len;
                Common.AlignToDword(br.BaseStream);
            }
        }

        public VsFixedFileInfo FixedFileInfo
        {
            get { return fixedFileInfo; }
        }

        public StringFileInfo StringFile
        {
            get { return stringFile; }
        }

        public VarFileInfo VarFile
        {
            get { return varFile; }
        }

        public List<OtherVersionInfo> Others
        {
            get { return others; }
        }

        protected override ReadOnlyResourceWrapper Parse(byte[] data)
        {
            return new VersionInfoWrapper(data);
        }
    }
}
