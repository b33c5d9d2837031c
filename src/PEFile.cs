/*
 * Holds PEFile's header state: the resource structure sizes and data directory indices used by the
 * resource code, the header fields that InitStream fills in read order, and the arrays built from
 * them. GetFileOffset maps an RVA to a file offset through the section table. The public
 * properties expose a few optional header values, with setters limited to the assembly.
 */
namespace PETranslator
{
    partial class PEFile
    {
        /// <summary>
        /// Sizes in bytes of a resource directory header, a directory entry and a data entry;
        /// MergeResources lays out the rebuilt section with them.
        /// </summary>
        private const int SIZEOF_IMAGE_RESOURCE_DIRECTORY = 16;
        private const int SIZEOF_IMAGE_RESOURCE_DIRECTORY_ENTRY = 8;
        private const int SIZEOF_IMAGE_RESOURCE_DATA_ENTRY = 16;

        private const int IMAGE_DIRECTORY_ENTRY_EXPORT = 0;
        private const int IMAGE_DIRECTORY_ENTRY_IMPORT = 1;
        /// <summary>
        /// Index of the resource entry in the data directory table; InitStream reads it and
        /// MergeResources rewrites it.
        /// </summary>
        private const int IMAGE_DIRECTORY_ENTRY_RESOURCE = 2;
        private const int IMAGE_DIRECTORY_ENTRY_EXCEPTION = 3;
        private const int IMAGE_DIRECTORY_ENTRY_SECURITY = 4;
        private const int IMAGE_DIRECTORY_ENTRY_BASERELOC = 5;
        private const int IMAGE_DIRECTORY_ENTRY_DEBUG = 6;
        private const int IMAGE_DIRECTORY_ENTRY_COPYRIGHT = 7;
        private const int IMAGE_DIRECTORY_ENTRY_GLOBALPTR = 8;
        private const int IMAGE_DIRECTORY_ENTRY_TLS = 9;
        private const int IMAGE_DIRECTORY_ENTRY_LOAD_CONFIG = 10;

        internal PEFile.ImageSectionCollection Sections
        {
            get { return sectionDic; }
        }

        public byte[] MD5
        {
            get { return md5; }
        }

        /// <summary>
        /// Returns the offset computed by the first section whose raw range holds rva. A result of
        /// 0 means no section matched, which cannot be told apart from a real offset of 0.
        /// </summary>
        public uint GetFileOffset(uint rva)
        {
            if (sections != null)
            {
                for (int i = 0; i < sections.Length; i++)
                {
                    if (sections[i].IsInSection(rva))
                    {
                        return sections[i].GetFileOffset(rva);
                    }
                }
            }
            return 0;
        }

        const short IMAGE_DOS_SIGNATURE = 0x5A4D;     // MZ
        const int IMAGE_NT_SIGNATURE = 0x00004550;    // PE 
        const ushort IMAGE_NT_OPTIONAL_HDR64_MAGIC = 0x20B;    // PE32+

        ushort machineType;
        ushort numberOfSections;
        uint timeDateStamp;
        uint pointerToSymbolTable;
        uint numberOfSymbols;
        ushort sizeOfOptionalHeader;
        ushort characteristics;

        //-------optionHead ---------------
        ushort magic;
        byte majorLinkerVersion;
        byte minorLinkerVersion;
        uint sizeOfCode;
        uint sizeOfInitializedData;
        uint sizeOfUninitializedData;
        uint addressOfEntryPoint;
        uint baseOfCode;
        /// <summary>
        /// Stays 0 for PE32+ images, whose optional header has no such field.
        /// </summary>
        uint baseOfData;
        /// <summary>
        /// Stored as ulong so that PE32+ 8-byte values fit; PE32 values are widened.
        /// </summary>
        ulong imageBase;

        uint sectionAlignment;
        uint fileAlignment;
        ushort majorOperatingSystemVersion;
        ushort minorOperatingSystemVersion;
        ushort majorImageVersion;
        ushort minorImageVersion;
        ushort majorSubsystemVersion;
        ushort minorSubsystemVersion;
        uint reserved1;
        uint sizeOfImage;
        uint sizeOfHeaders;
        uint checkSum;
        ushort subsystem;

        ushort dllCharacteristics;
        /// <summary>
        /// The four stack and heap sizes are ulong for the same reason as imageBase.
        /// </summary>
        ulong sizeOfStackReserve;
        ulong sizeOfStackCommit;
        ulong sizeOfHeapReserve;
        ulong sizeOfHeapCommit;
        uint loaderFlags;
        uint numberOfRvaAndSizes;

        /// <summary>
        /// Always 16 entries, filled by InitStream whatever numberOfRvaAndSizes says.
        /// </summary>
        private DataDirectory[] dd = new DataDirectory[16];
        /// <summary>
        /// Section headers in table order; sectionDic indexes the same objects by name.
        /// </summary>
        private ImageSectionHeader[] sections;
        private ImageSectionCollection sectionDic;
        /// <summary>
        /// MD5 of the whole stream, taken at the end of InitStream; md5 below is taken by the
        /// constructor before parsing.
        /// </summary>
        byte[] fileHash;

        /// <summary>
        /// The section holding the resource directory, set only when the file has one;
        /// MergeResources compares section headers against it by reference.
        /// </summary>
        ImageSectionHeader _resSection;

        //---------------------------------
        byte[] md5;

        /// <summary>
        /// File offset of the NT headers, read from offset 60.
        /// </summary>
        uint ptrNewHeader;

        /// <summary>
        /// 获取代码的大小。
        /// </summary>
        /// <value>The size of the code.</value>
        public uint SizeOfCode
        {
            get { return sizeOfCode; }
            internal set { sizeOfCode = value; }
        }

        public uint SizeOfInitializedData
        {
            get { return sizeOfInitializedData; }
            internal set { sizeOfInitializedData = value; }
        }

        public uint SizeOfUninitializedData
        {
            get { return sizeOfUninitializedData; }
            internal set { sizeOfUninitializedData = value; }
        }

        public uint AddressOfEntryPoint
        {
            get { return addressOfEntryPoint; }
            internal set { addressOfEntryPoint = value; }
        }

        public uint BaseOfCode
        {
            get { return baseOfCode; }
            internal set { baseOfCode = value; }
        }

        public uint BaseOfData
        {
            get { return baseOfData; }
            internal set { baseOfData = value; } 
        }


    }
}
