/*
 * Reads the fixed-size version block of a version resource: the BinaryReader constructor checks a
 * 32-bit signature and then reads twelve more 32-bit values, in their stored order, into the
 * fields. The properties expose each field for reading and setting. Two static helpers turn raw
 * numbers into dotted or decimal text.
 */
using System;
using System.IO;

namespace PETranslator.Resource
{
    /// <summary>
    /// 程序带的版本资源的固定文件信息
    /// </summary>
    public class VsFixedFileInfo
    {
        /// <summary>
        /// 结构版本
        /// </summary>
        private uint dwStrucVersion;

        /// <summary>
        /// 高二字节的文件版本
        /// </summary>
        private uint dwFileVersionMS;

        /// <summary>
        /// 低二字节的文件版本
        /// </summary>
        private uint dwFileVersionLS;

        /// <summary>
        /// 高二字节的产品版本
        /// </summary>
        private uint dwProductVersionMS;

        /// <summary>
        /// 低二字节的产品版本
        /// </summary>
        private uint dwProductVersionLS;

        /// <summary>
        /// 固定文件属性布尔掩码
        /// </summary>
        private uint dwFileFlagMask;

        /// <summary>
        /// 文件的固定属性
        /// </summary>
        private VsFileFlags dwFileFlags;

        /// <summary>
        /// 文件的操作系统
        /// </summary>
        private OperationSystemType dwFileOS;

        /// <summary>
        /// 文件的类型
        /// </summary>
        private VsFileType dwFileType;

        /// <summary>
        /// 文件的子类型
        /// </summary>
        private uint dwFileSubtype;

        /// <summary>
        /// 文件创建日期的高四字节
        /// </summary>
        private uint dwFileDateMS;

        /// <summary>
        /// 文件创建日期的低四字节
        /// </summary>
        private uint dwFileDateLS;

        /// <summary>
        /// Leaves every field zero or the enum's zero value, for callers that set the properties
        /// themselves.
        /// </summary>
        public VsFixedFileInfo()
        {
        }

        /// <summary>
        /// Consumes exactly 52 bytes from the reader's current position: the signature and twelve
        /// fields.
        /// </summary>
        public VsFixedFileInfo(System.IO.BinaryReader br)
        {
            // Any other first value means the reader is not positioned at a fixed file info block.
            if (br.ReadUInt32() != 0xFEEF04BD)
            {
                throw new PEFormatException("版本资源的格式不正确");
            }
            // Reading order must match the stored layout; swapping two lines would silently assign
            // values to the wrong fields.
            this.StrucVersion = br.ReadUInt32();
            // Each MS/LS pair is two separate 32-bit values; GetVersionString turns one of them
            // into a major.minor string.
            this.FileVersionMS = br.ReadUInt32();
            this.FileVersionLS = br.ReadUInt32();
            this.ProductVersionMS = br.ReadUInt32();
            this.ProductVersionLS = br.ReadUInt32();
            this.FileFlagMask = br.ReadUInt32();
            // The casts keep raw numbers even when they match no named member of VsFileFlags,
            // OperationSystemType or VsFileType.
            this.FileFlags = (VsFileFlags)br.ReadUInt32();
            this.FileOS = (OperationSystemType)br.ReadUInt32();
            this.FileType = (VsFileType)br.ReadUInt32();
            this.FileSubtype = br.ReadUInt32();
            this.FileDateMS = br.ReadUInt32();
            this.FileDateLS = br.ReadUInt32();
        }

        /// <summary>
        /// Splits one 32-bit value into its high and low 16-bit halves, e.g. 0x00050002 gives
        /// "5.2".
        /// </summary>
        internal static string GetVersionString(UInt32 ver)
        {
            UInt16 MajorVer = (UInt16)(ver >> 16);
            UInt16 MinorVer = (UInt16)ver;
            return MajorVer.ToString() + "." + MinorVer.ToString();
        }

        /// <summary>
        /// Reads each of the four hex digits as a decimal digit, so 0x1234 gives "1234"; a digit
        /// above 9 carries, e.g. 0x00A0 gives "100", and leading zeros drop, e.g. 0x0012 gives
        /// "12".
        /// </summary>
        private static string GetString(UInt16 oct)
        {
            // ret is multiplied by 10 between digits, shifting earlier digits left one decimal
            // place.
            int ret = 0;
            ret += (oct & 0xf000) >> 12;
            ret *= 10;
            ret += (oct & 0x0f00) >> 8;
            ret *= 10;
            ret += (oct & 0x00f0) >> 4;
            ret *= 10;
            ret += (oct & 0xf);
            return ret.ToString();
        }

        /// <summary>
        /// 结构版本
        /// </summary>
        public uint StrucVersion
        {
            get { return dwStrucVersion; }
            set { dwStrucVersion = value; }
        }

        /// <summary>
        /// 高二字节的文件版本
        /// </summary>
        public uint FileVersionMS
        {
            get { return dwFileVersionMS; }
            set { dwFileVersionMS = value; }
        }

        /// <summary>
        /// 低二字节的文件版本
        /// </summary>
        public uint FileVersionLS
        {
            get { return dwFileVersionLS; }
            set { dwFileVersionLS = value; }
        }

        /// <summary>
        /// 高二字节的产品版本
        /// </summary>
        public uint ProductVersionMS
        {
            get { return dwProductVersionMS; }
            set { dwProductVersionMS = value; }
        }

        /// <summary>
        /// 低二字节的产品版本
        /// </summary>
        public uint ProductVersionLS
        {
            get { return dwProductVersionLS; }
            set { dwProductVersionLS = value; }
        }

        /// <summary>
        /// 固定文件属性布尔掩码
        /// </summary>
        public uint FileFlagMask
        {
            get { return dwFileFlagMask; }
            set { dwFileFlagMask = value; }
        }

        /// <summary>
        /// 文件的固定属性
        /// </summary>
        public VsFileFlags FileFlags
        {
            get { return dwFileFlags; }
            set { dwFileFlags = value; }
        }

        /// <summary>
        /// 文件的操作系统
        /// </summary>
        public OperationSystemType FileOS
        {
            get { return dwFileOS; }
            set { dwFileOS = value; }
        }

        /// <summary>
        /// 文件的类型
        /// </summary>
        public VsFileType FileType
        {
            get { return dwFileType; }
            set { dwFileType = value; }
        }

        /// <summary>
        /// 文件的子类型
        /// </summary>
        public uint FileSubtype
        {
            get { return dwFileSubtype; }
            set { dwFileSubtype = value; }
        }

        /// <summary>
        /// 文件创建日期的高四字节
        /// </summary>
        public uint FileDateMS
        {
            // The date is held as two 32-bit halves, this one and FileDateLS; nothing here
            // combines them.
            get { return dwFileDateMS; }
            set { dwFileDateMS = value; }
        }

        /// <summary>
        /// 文件创建日期的低四字节
        /// </summary>
        public uint FileDateLS
        {
            get { return dwFileDateLS; }
            set { dwFileDateLS = value; }
        }
    }
}
