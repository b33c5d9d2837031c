using System;
using System.Collections.Generic;
using System.IO;

namespace PETranslator.Resource
{
    /// <summary>
    /// VS_VERSIONINFO下的一个子块（StringFileInfo、VarFileInfo或其他）。
    /// </summary>
    public interface IVersionInfoBlock
    {
        string Key { get; }

        bool IsBinary { get; set; }

        void LoadChildren(BinaryReader br, int leftBytes);
    }

    /// <summary>
    /// StringFileInfo：每种语言一个字符串表。
    /// </summary>
    public class StringFileInfo : IVersionInfoBlock
    {
        public const string KEY = "StringFileInfo";
        private bool isBinary;
        private List<StringTable> tables = new List<StringTable>();

        public string Key
        {
            get { return KEY; }
        }

        public bool IsBinary
        {
            get { return isBinary; }
            set { isBinary = value; }
        }

        public List<StringTable> StringTableEntry
        {
            get { return tables; }
        }

        public override string ToString()
        {
            return Key;
        }

        public void LoadChildren(BinaryReader br, int leftBytes)
        {
            while (leftBytes > 0)
            {
                long start = br.BaseStream.Position;
                ushort len = br.ReadUInt16();
                br.ReadUInt16();
                ushort type = br.ReadUInt16();
                if (len < 6)
                    throw new InvalidDataException("Invalid version entry length.");
                StringTable table = new StringTable();
                table.IsBinary = (type == 0);
                string key = Common.GetUnicodeString(br);
                key.CopyTo(0, table.szKey, 0, Math.Min(key.Length, table.szKey.Length));
                Common.AlignToDword(br.BaseStream);
                table.LoadItems(br, (int)(start + len - br.BaseStream.Position));
                tables.Add(table);
                br.BaseStream.Position = start + len;
                leftBytes -= len + Common.AlignToDword(br.BaseStream);
            }
        }
    }

    /// <summary>
    /// VarFileInfo中的一项，如Translation：若干个32位值。
    /// </summary>
    public class VarEntry
    {
        private string key;
        private bool isBinary;
        private List<uint> values = new List<uint>();

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public bool IsBinary
        {
            get { return isBinary; }
            set { isBinary = value; }
        }

        public List<uint> Values
        {
            get { return values; }
        }
    }

    /// <summary>
    /// 未知版本块中的一项：键与原始值。
    /// </summary>
    public class OtherVersionEntry
    {
        private bool isBinary;
        private string key;
        private byte[] value;

        public OtherVersionEntry(bool isBinary, string key, byte[] value)
        {
            this.isBinary = isBinary;
            this.key = key;
            this.value = value;
        }

        public bool IsBinary
        {
            get { return isBinary; }
        }

        public string Key
        {
            get { return key; }
        }

        public byte[] Value
        {
            get { return value; }
        }
    }

    [Flags]
    public enum VsFileFlags : uint
    {
        VS_FF_DEBUG = 0x01,
        VS_FF_PRERELEASE = 0x02,
        VS_FF_PATCHED = 0x04,
        VS_FF_PRIVATEBUILD = 0x08,
        VS_FF_INFOINFERRED = 0x10,
        VS_FF_SPECIALBUILD = 0x20
    }

    public enum VsFileType : uint
    {
        VFT_UNKNOWN = 0,
        VFT_APP = 1,
        VFT_DLL = 2,
        VFT_DRV = 3,
        VFT_FONT = 4,
        VFT_VXD = 5,
        VFT_STATIC_LIB = 7
    }

    [Flags]
    public enum OperationSystemType : uint
    {
        VOS_UNKNOWN = 0,
        VOS__WINDOWS16 = 0x1,
        VOS__PM16 = 0x2,
        VOS__PM32 = 0x3,
        VOS__WINDOWS32 = 0x4,
        VOS_DOS = 0x10000,
        VOS_OS216 = 0x20000,
        VOS_OS232 = 0x30000,
        VOS_NT = 0x40000
    }
}
