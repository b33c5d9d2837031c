/*
 * Parses a PE image's headers and its three-level resource tree from a seekable stream, and
 * rebuilds the resource section into another stream. The constructor hashes the stream, then
 * InitStream reads the DOS and NT headers, the data directories and the section table, and walks
 * the resource directory. Root entries name the types, LoadL2Entries reads each type's names or
 * IDs, LoadL3Entries reads each language's data, and CreateDataWrapper wraps those bytes according
 * to the type. The loading steps share one BinaryReader and seek on the same stream, so each level
 * reads its whole entry table before following offsets. MergeResources lays the tree back out in a
 * temporary file, patches sizeOfImage, the resource data directory and the resource section header
 * of the target stream, and then copies the new section into it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using PETranslator;
using PETranslator.ResWrapper;
using System.IO;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace PETranslator
{
    partial class PEFile
    {
        /// <summary>
        /// The stream the image is read from; it is set to null when construction fails and is
        /// disposed by Dispose.
        /// </summary>
        System.IO.Stream fileStream;

        TypeDirectoryTypes currentType;

        string currentCategory;

        /// <summary>
        /// Reader over fileStream, created by InitStream and handed to LoadL2Entries and
        /// LoadL3Entries; every Seek on fileStream moves its position.
        /// </summary>
        private System.IO.BinaryReader br;
        /// <summary>
        /// Root of the parsed resource tree. It stays null when the resource data directory has a
        /// zero address, and then GetTypeDirectory returns null and MergeResources does nothing.
        /// </summary>
        private ResourceDirectory resources;

        /// <summary>
        /// Opens the path read-only, so this object keeps the file open until Dispose; a parse
        /// failure in the other constructor disposes this FileStream.
        /// </summary>
        public PEFile(string filePath) :
            this(new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        {
        }

        internal System.IO.Stream FileStream
        {
            get { return fileStream; }
        }

        const int BufSize = 0x1000;
        byte[] readbuf = new byte[BufSize];

        /// <summary>
        /// The stream must be readable and seekable because it is first hashed from start to end
        /// and then parsed with random seeks. The null check runs after the assignment, so a null
        /// stream leaves fileStream null and throws ArgumentNullException. The seek and read checks
        /// throw before the try, so a stream they reject is not disposed, while any failure inside
        /// the try disposes it and clears fileStream before rethrowing.
        /// </summary>
        public PEFile(System.IO.Stream stream)
        {
            fileStream = stream;
            if (stream == null)
                throw new ArgumentNullException("stream");
            if (!fileStream.CanSeek)
                throw new ApplicationException("文件流不能进行查找操作。");
            if (!fileStream.CanRead)
                throw new ApplicationException("文件流不能进行读取。");
            try
            {
                var md5Hash = System.Security.Cryptography.MD5.Create();
                // md5 is the hash of the whole stream as passed in; InitStream rewinds to the
                // start again on its own.
                md5 = md5Hash.ComputeHash(fileStream);
                fileStream.Seek(0, System.IO.SeekOrigin.Begin);
                InitStream();
            }
            catch
            {
                // The stream is disposed even when the caller supplied it, so the caller must not
                // reuse it after a failed construction.
                fileStream.Dispose();
                fileStream = null;
                throw;
            }
        }

        public ResourceDirectory Resources
        {
            get { return resources; }
        }

        /// <summary>
        /// Reads the headers in file order with one BinaryReader, so every read below must match
        /// the on-disk field width. A failed signature or resource check throws PEFormatException,
        /// which the constructor catches by disposing the stream and rethrowing.
        /// </summary>
        private unsafe void InitStream()
        {
            fileStream.Seek(0, System.IO.SeekOrigin.Begin);
            // Encoding.Default only affects the reader's character methods; names here are read as
            // raw bytes and decoded with Encoding.Unicode.
            br = new System.IO.BinaryReader(fileStream, Encoding.Default);
            short m_dosheader = br.ReadInt16();
            if (m_dosheader != IMAGE_DOS_SIGNATURE)
            {
                throw new PEFormatException("未发现DOS头部");
            }
            // Offset 60 in the DOS header holds the file offset of the NT headers.
            fileStream.Seek(60, SeekOrigin.Begin);
            ptrNewHeader = (uint)br.ReadInt32();
            fileStream.Seek(ptrNewHeader, SeekOrigin.Begin);
            int m_ntheader = br.ReadInt32();
            if (m_ntheader != IMAGE_NT_SIGNATURE)
            {
                throw new PEFormatException("未发现PE头部");
            }

            // The file header fields follow the 4-byte signature directly.
            machineType = br.ReadUInt16();
            numberOfSections = br.ReadUInt16();
            timeDateStamp = br.ReadUInt32();
            pointerToSymbolTable = br.ReadUInt32();
            numberOfSymbols = br.ReadUInt32();
            sizeOfOptionalHeader = br.ReadUInt16();
            characteristics = br.ReadUInt16();

            // Start of the optional header; magic selects between the PE32 and PE32+ layouts used
            // below.
            magic = br.ReadUInt16();
            majorLinkerVersion = br.ReadByte();
            minorLinkerVersion = br.ReadByte();
            sizeOfCode = br.ReadUInt32();
            sizeOfInitializedData = br.ReadUInt32();
            sizeOfUninitializedData = br.ReadUInt32();
            addressOfEntryPoint = br.ReadUInt32();
            baseOfCode = br.ReadUInt32();
            // PE32+ has no baseOfData, and its imageBase and the stack and heap sizes take 8 bytes.
            bool pe32Plus = magic == IMAGE_NT_OPTIONAL_HDR64_MAGIC;
            if (!pe32Plus)
                baseOfData = br.ReadUInt32();
            imageBase = pe32Plus ? br.ReadUInt64() : br.ReadUInt32();
            sectionAlignment = br.ReadUInt32();
            fileAlignment = br.ReadUInt32();
            majorOperatingSystemVersion = br.ReadUInt16();
            minorOperatingSystemVersion = br.ReadUInt16();
            majorImageVersion = br.ReadUInt16();
            minorImageVersion = br.ReadUInt16();
            majorSubsystemVersion = br.ReadUInt16();
            minorSubsystemVersion = br.ReadUInt16();
            reserved1 = br.ReadUInt32();
            sizeOfImage = br.ReadUInt32();
            sizeOfHeaders = br.ReadUInt32();
            checkSum = br.ReadUInt32();
            subsystem = br.ReadUInt16();
            dllCharacteristics = br.ReadUInt16();
            sizeOfStackReserve = pe32Plus ? br.ReadUInt64() : br.ReadUInt32();
            sizeOfStackCommit = pe32Plus ? br.ReadUInt64() : br.ReadUInt32();
            sizeOfHeapReserve = pe32Plus ? br.ReadUInt64() : br.ReadUInt32();
            sizeOfHeapCommit = pe32Plus ? br.ReadUInt64() : br.ReadUInt32();
            loaderFlags = br.ReadUInt32();
            numberOfRvaAndSizes = br.ReadUInt32();
            // Exactly 16 data directory entries are read whatever numberOfRvaAndSizes says, and
            // the section table is taken to begin right after them.
            for (int i = 0; i < 16; i++)
            {
                dd[i] = new DataDirectory(br);
            }
            // Each section header consumes 40 bytes from the current position.
            sections = new ImageSectionHeader[numberOfSections];
            for (int i = 0; i < numberOfSections; i++)
            {
                sections[i] = new ImageSectionHeader(br);
            }
            // Lookup by name keeps only the first section of each name, while sections keeps every
            // header in table order.
            sectionDic = new ImageSectionCollection(sections);

            DataDirectory resourceTable = dd[IMAGE_DIRECTORY_ENTRY_RESOURCE];
            // A zero resource address means the file has no resources, and resources stays null.
            if (resourceTable.VirtualAddress != 0)
            {
                // The section that holds the resource directory RVA; every resource data RVA is
                // later converted to a file offset through this section alone.
                _resSection = GetSection(resourceTable.VirtualAddress);
                // A raw size smaller than the virtual size is rejected, because the whole resource
                // tree is read from raw file bytes and none of it may lie in the part that exists
                // only in memory.
                if (_resSection.sizeOfRawData < _resSection.pAddressVSize)
                {
                    throw new PEFormatException("资源目录长度不正确，该文件可能已经被压缩，无法编辑此文件。");
                }

                // offBase is the file offset of the root directory; every offset stored inside the
                // tree is relative to it.
                uint offBase = _resSection.GetFileOffset(resourceTable.VirtualAddress);
                fileStream.Seek(offBase, SeekOrigin.Begin);
                ResourceDirectory resDir = new ResourceDirectory();
                // The 16-byte root header ends with the two entry counts read next.
                resDir.Characteristics = br.ReadUInt32();
                resDir.TimeDateStamp = br.ReadUInt32();
                resDir.MajorVersion = br.ReadUInt16();
                resDir.MinorVersion = br.ReadUInt16();
                //有名入口（L1目录）
                ushort numberOfNameEntries = br.ReadUInt16();
                //无名入口（L1目录）
                ushort numberOfIdEntries = br.ReadUInt16();
                // Entries are 8 bytes each, so allL1 stores them as pairs: slot 2i holds the name
                // offset or type ID and slot 2i+1 holds the subdirectory offset. With 1 named and
                // 2 ID entries, allL1 has 6 slots and the second ID entry sits in slots 4 and 5.
                // All pairs are read before anything else because the name lookups below seek away
                // from the table.
                int sumOfDir = numberOfNameEntries + numberOfIdEntries;
                uint[] allL1 = new uint[sumOfDir * 2];
                for (int i = 0; i < sumOfDir; i++)
                {
                    allL1[i << 1] = br.ReadUInt32();
                    allL1[1 + (i << 1)] = br.ReadUInt32();
                }

                // Named entries come first in the table, so indices 0 to numberOfNameEntries-1 are
                // the named ones; j carries straight on into the ID loop.
                int j = 0;
                //有名L1目录列表
                for (; j < numberOfNameEntries; j++)
                {
                    // The high bit marks a name string; masking it off leaves the offset from
                    // offBase to a length-prefixed UTF-16 name.
                    uint offToData = allL1[j << 1] & 0x7fffffff;

                    fileStream.Seek(offBase + offToData, SeekOrigin.Begin); //定位到类目名称
                    ushort strLen = br.ReadUInt16();
                    // The length counts UTF-16 code units, so a length of 5 reads 10 bytes.
                    byte[] nameBytes = br.ReadBytes(strLen << 1);
                    string strName = Encoding.Unicode.GetString(nameBytes, 0, nameBytes.Length);
                    currentCategory = strName;
                    L1NamedDirectoryEntry entry = new L1NamedDirectoryEntry(strName);
                    resDir.NamedEntrylist.Add(entry);
                }
                //无名L1目录列表
                for (; j < sumOfDir; ++j)
                {
                    // For ID entries, the first slot is the resource type number itself.
                    currentType = (TypeDirectoryTypes)allL1[j << 1];
                    L1TypeDirectoryEntry entry = new L1TypeDirectoryEntry(currentType);
                    resDir.IdEntrylist.Add(entry);
                }

                // Subdirectories are loaded only after every root entry exists. offsetIndex walks
                // the odd slots of allL1 in the same order the two lists were filled, so
                // NamedEntrylist[j] pairs with slot 2j+1 and IdEntrylist[j] with slot
                // 2(numberOfNameEntries+j)+1.
                int offsetIndex = 1;
                j = 0;
                while (j < numberOfNameEntries)
                {
                    LoadL2Entries(resDir.NamedEntrylist[j], br, offBase, allL1[offsetIndex]);
                    ++j;
                    offsetIndex += 2;
                }
                j = 0;
                while (j < numberOfIdEntries)
                {
                    LoadL2Entries(resDir.IdEntrylist[j], br, offBase, allL1[offsetIndex]);
                    ++j;
                    offsetIndex += 2;
                }
                resources = resDir;
            }

            // fileHash is taken over the whole stream again after parsing, which leaves the reader
            // positioned at the end of the stream.
            fileStream.Seek(0, SeekOrigin.Begin);
            var md5Hash = System.Security.Cryptography.MD5.Create();
            fileHash = md5Hash.ComputeHash(fileStream);
        }

        /// <summary>
        /// 读取L2入口
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="br"></param>
        /// <param name="baseOffset"></param>
        /// <param name="offToData"></param>
        private unsafe void LoadL2Entries(L1ResourceDirectoryBase dir, BinaryReader br, uint baseOffset, uint offToData)
        {
            // Clears the subdirectory flag on the root entry's offset, which leaves an offset from
            // baseOffset, the file offset of the root directory.
            offToData &= 0x7fffffff;
            dir.IdEntries.Clear();
            br.BaseStream.Seek(baseOffset + offToData, SeekOrigin.Begin);
            dir.Characteristics = br.ReadUInt32();
            dir.TimeDateStamp = br.ReadUInt32();
            dir.MajorVersion = br.ReadUInt16();
            dir.MinorVersion = br.ReadUInt16();
            // The 16-byte directory header ends with the named and ID entry counts.
            int namedEntryCount = br.ReadUInt16();
            int idEntryCount = br.ReadUInt16();
            int sumEntry = namedEntryCount + idEntryCount;

            // All entry pairs are read up front because each LoadL3Entries call below moves the
            // shared stream. The loop advances i twice per pass, so with 3 entries it runs for i =
            // 0, 2 and 4 and fills slots 0 to 5.
            uint[] allL2 = new uint[sumEntry << 1];
            for (int i = 0; i < allL2.Length; ++i)
            {
                allL2[i++] = br.ReadUInt32();
                allL2[i] = br.ReadUInt32();
            }

            int j = 0;
            for (; j < namedEntryCount; ++j)
            {
                // Masking off the name flag gives the offset of the name string from baseOffset.
                uint off = allL2[j << 1] & 0x7fffffff;

                fileStream.Seek(baseOffset + off, SeekOrigin.Begin);
                ushort strLen = br.ReadUInt16();
                byte[] nameBytes = br.ReadBytes(strLen << 1);
                string strName = Encoding.Unicode.GetString(nameBytes, 0, nameBytes.Length);
                L2NamedEntry entry = new L2NamedEntry(strName);
                // LoadL3Entries receives the root-level entry dir so that CreateDataWrapper can
                // choose a wrapper by resource type.
                LoadL3Entries(dir, entry, br, baseOffset, allL2[(j << 1) + 1]);
                dir.NamedEntries.Add(entry);
            }
            for (; j < sumEntry; ++j)
            {
                // For ID entries, the first slot is the numeric ID, stored as-is without masking.
                uint off = allL2[j << 1];
                L2IdEntry entry = new L2IdEntry(off);
                LoadL3Entries(dir, entry, br, baseOffset, allL2[(j << 1) + 1]);
                dir.IdEntries.Add(entry);
            }
        }

        /// <summary>
        /// 加载本地化资源
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="dir"></param>
        /// <param name="br"></param>
        /// <param name="baseOffset"></param>
        /// <param name="offsetToData"></param>
        private void LoadL3Entries(L1ResourceDirectoryBase l1, L2ResourceDirectoryBase dir, BinaryReader br, uint baseOffset, uint offsetToData)
        {
            // Removes the subdirectory flag from the L2 entry's offset; Languages is cleared so
            // that a reload replaces the list.
            offsetToData &= 0x7fffffff;
            dir.Languages.Clear();
            br.BaseStream.Seek(baseOffset + offsetToData, SeekOrigin.Begin);
            dir.Characteristics = br.ReadUInt32();
            dir.TimeDateStamp = br.ReadUInt32();
            dir.MajorVersion = br.ReadUInt16();
            dir.MinorVersion = br.ReadUInt16();
            int namedEntryCount = br.ReadUInt16();
            int idEntryCount = br.ReadUInt16();
            int sumEntry = namedEntryCount + idEntryCount;
            // Entry pairs are read in full before any data is read, since each language seeks
            // first to its data entry and then to its data.
            uint[] allL3 = new uint[sumEntry << 1];
            for (int i = 0; i < allL3.Length; ++i)
            {
                allL3[i++] = br.ReadUInt32();
                allL3[i] = br.ReadUInt32();
            }
            // Named and ID entries are treated alike here: slot 2j is taken as the language ID,
            // and slot 2j+1 as the offset of a 16-byte data entry, with no flag bit to strip.
            for (int j = 0; j < sumEntry; ++j)
            {
                uint id = allL3[j << 1];
                LanguageDirectoryEntry child = new LanguageDirectoryEntry(id, dir);
                uint offset = allL3[(j << 1) + 1] + baseOffset;
                br.BaseStream.Seek(offset, SeekOrigin.Begin);
                child.VirtualAddress = br.ReadUInt32();
                uint size = br.ReadUInt32();
                child.DataSize = (int)size;
                child.CodePage = br.ReadUInt32();
                br.ReadUInt32();//Reserved
                // The data RVA is mapped to a file offset through the resource section. For
                // example, RVA 0x3450 in a section at RVA 0x3000 whose raw data starts at 0x1800
                // gives offset 0x1C50.
                uint dataOffset = _resSection.GetFileOffset(child.VirtualAddress);
                // The sum is widened to long so it cannot wrap: offset 0xFFFFFFF0 plus size 0x20
                // is compared as 0x100000010 against the stream length instead of wrapping to
                // 0x10.
                if ((long)dataOffset + size > br.BaseStream.Length)
                {
                    throw new PEFormatException("资源数据长度不正确。");
                }
                // A size of zero gives an empty array and reads nothing.
                byte[] data = new byte[size];
                br.BaseStream.Seek(dataOffset, SeekOrigin.Begin);
                br.Read(data, 0, (int)size);
                // The wrapper is chosen from the root-level entry l1, so every language of one
                // type gets the same kind of wrapper.
                child.DataWrapper = CreateDataWrapper(data, child, l1);
                dir.Languages.Add(child);
            }
        }

        /// <summary>
        /// Data under named root entries is checked by its leading bytes, and data under typed
        /// entries by its type. Anything unmatched, including types listed with only a break, falls
        /// through to a BinaryWrapper over the raw bytes.
        /// </summary>
        private unsafe IResourceDataWrapper CreateDataWrapper(byte[] data, LanguageDirectoryEntry lang, L1ResourceDirectoryBase l1)
        {
            if (l1 is L1NamedDirectoryEntry)
            {
                try
                {
                    // Six bytes are needed before ptr[0] to ptr[5] can be indexed; shorter data
                    // skips the checks.
                    if (data.Length >= 6)
                    fixed (byte* ptr = data)
                    {
                        // Either of the two fixed byte signatures below produces a PngWrapper.
                        // Other data falls back to BinaryWrapper, as does data for which anything
                        // inside the try throws.
                        if (ptr[0] == 0x89 && ptr[1] == 0x50 && ptr[2] == 0x4e && ptr[3] == 0x47 && ptr[4] == 0x0d && ptr[5] == 0x0a)
                        {
                            return new PngWrapper(data);
                        }
                        else if (ptr[0] == 0x47 && ptr[1] == 0x49 && ptr[2] == 0x46 && ptr[3] == 0x38 && ptr[4] == 0x39)
                        {
                            return new PngWrapper(data);
                        }
                    }
                }
                catch
                { }
            }
            else if (l1 is L1TypeDirectoryEntry)
            {
                switch (((L1TypeDirectoryEntry)l1).Type)
                {
                    case TypeDirectoryTypes.FontDir:
                        break;
                    case TypeDirectoryTypes.Font:
                        break;
                    case TypeDirectoryTypes.RCData:
                        break;
                    case TypeDirectoryTypes.MessageTable:
                        break;
                    case TypeDirectoryTypes.DlgInclude:
                        break;
                    case TypeDirectoryTypes.PlugPlay:
                        break;
                    case TypeDirectoryTypes.Vxd:
                        break;
                    case TypeDirectoryTypes.AniCursor:
                        break;
                    case TypeDirectoryTypes.AniIcon:
                        break;
                    case TypeDirectoryTypes.Manifest:
                        break;

                    case TypeDirectoryTypes.Cursor:
                        return new CursorWrapper(data);
                    case TypeDirectoryTypes.Bitmap:
                        return new BitmapWrapper(data);
                    case TypeDirectoryTypes.Icon:
                        return new IconWrapper(data);
                    case TypeDirectoryTypes.Menu:
                        return new MenuTemplateHeader(data);
                    case TypeDirectoryTypes.Dialog:
                        // A first word of 1 followed by 0xFFFF marks the extended dialog template
                        // form. Four bytes are needed before the test, and anything else is parsed
                        // as a standard DialogTemplate.
                        if (data.Length >= 4 && data[0] == 1 && data[1] == 0 && data[2] == 0xFF && data[3] == 0xFF)
                            return new DialogTemplateExt(data);
                        return new DialogTemplate(data);
                    case TypeDirectoryTypes.String:
                        return new StringTableItemWrapper(data);
                    case TypeDirectoryTypes.Accelerator:
                        return new AccelTableWrapper(data);
                    case TypeDirectoryTypes.GroupCursor:
                        // Group wrappers receive this PEFile and the language entry in addition to
                        // the bytes.
                        return new CursorGroupWrapper(data, this, lang);
                    case TypeDirectoryTypes.GroupIcon:
                        return new IconGroupWrapper(data, this, lang);
                    case TypeDirectoryTypes.Version:
                        return new VersionInfoWrapper(data);
                    case TypeDirectoryTypes.Html:
                        return new BinaryWrapper(data);
                    case TypeDirectoryTypes.DlgInit:
                        return new DialogInitializationWrapper(data);
                    case TypeDirectoryTypes.ToolBar:
                        return new ToolBarWrapper(data);
                }
            }
            return new BinaryWrapper(data);
        }

        //得到资源所在区段
        private ImageSectionHeader GetSection(uint rva)
        {
            // Returns the first section, in table order, whose range from virtualAddress up to but
            // not including virtualAddress + sizeOfRawData contains rva, or null when none does or
            // there is no section table.
            if (sections != null)
            {
                ImageSectionHeader target = null;
                foreach (var section in sections)
                {
                    if (section.virtualAddress <= rva && section.virtualAddress +
                        section.sizeOfRawData > rva)
                    {
                        target = section;
                        break;
                    }
                }
                return target;
            }
            return null;
        }

        #region IDisposable 成员

        /// <summary>
        /// Disposes the stream this object reads from, which closes a file opened by the path
        /// constructor.
        /// </summary>
        public void Dispose()
        {
            if (fileStream != null)
            {
                fileStream.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// Returns null when the file has no resource directory; otherwise the lookup is done by
        /// ResourceDirectory.GetL1TypedDir.
        /// </summary>
        public L1TypeDirectoryEntry GetTypeDirectory(TypeDirectoryTypes type)
        {
            return resources == null ? null : resources.GetL1TypedDir(type);
        }

        /// <summary>
        /// Reads from an absolute file offset into buff, starting at index start, and returns the
        /// count reported by Stream.Read, which can be less than length. start and length are cast
        /// to int, so they must not exceed int.MaxValue.
        /// </summary>
        public int Read(byte[] buff, uint offset, uint start, uint length)
        {
            fileStream.Seek(offset, System.IO.SeekOrigin.Begin);
            return fileStream.Read(buff, (int)start, (int)length);
        }

        /// <summary>
        /// Rounds value up to a multiple of alignment: AlignUp(0x1234, 0x1000) is 0x2233 / 0x1000 *
        /// 0x1000 = 0x2000, and an already aligned 0x2000 stays 0x2000. alignment must not be zero.
        /// </summary>
        private static uint AlignUp(uint value, uint alignment)
        {
            return (value + alignment - 1) / alignment * alignment;
        }

        /// <summary>
        /// 重新生成资源区段并写入目标文件
        /// </summary>
        /// <param name="fs">目标文件流</param>
        internal void MergeResources(System.IO.Stream fs)
        {
            // Builds the new section in a temporary file in four regions: directories, entries and
            // data entries from offset 0 to dirSize; length-prefixed names up to dirSize +
            // namesSize; data blocks from the next 4-byte boundary; then fill up to fileAlignment.
            // fs must hold the same PE layout this object parsed, because section positions and
            // sizes come from this object and not from fs.
            ResourceDirectory root = Resources;
            if (root == null)
                return;
            // 资源区段从开头起被整个重写，资源目录前面的区段数据会丢失
            if (dd[IMAGE_DIRECTORY_ENTRY_RESOURCE].VirtualAddress != _resSection.virtualAddress)
                throw new NotSupportedException("无法修改资源区段，资源目录不在区段开头时无法重写资源区段。");

            //目录、入口与数据入口的总长度，同时收集名称字符串（先L1名称，后L2名称）
            int dirSize = SIZEOF_IMAGE_RESOURCE_DIRECTORY + (root.IdEntrylist.Count + root.NamedEntrylist.Count) * SIZEOF_IMAGE_RESOURCE_DIRECTORY_ENTRY;
            // Collects names in the order the writer consumes them: root names first, then L2
            // names in traversal order. Insert(i, ...) keeps root names ahead of L2 names already
            // appended, so with roots A and B, where A has named child a1 and B has b1, the list
            // becomes A, B, a1, b1.
            List<string> names = new List<string>();
            for (int i = 0; i < root.NamedEntrylist.Count; i++)
            {
                L1NamedDirectoryEntry l1 = root.NamedEntrylist[i];
                // Each root-level directory adds a 16-byte header plus 8 bytes per child.
                dirSize += SIZEOF_IMAGE_RESOURCE_DIRECTORY + (l1.NamedEntries.Count + l1.IdEntries.Count) * SIZEOF_IMAGE_RESOURCE_DIRECTORY_ENTRY;
                names.Insert(i, l1.Name);
                for (int j = 0; j < l1.NamedEntries.Count; j++)
                {
                    L2NamedEntry l2 = l1.NamedEntries[j];
                    // Each L2 directory adds 16 bytes plus, for each language, an 8-byte entry and
                    // a 16-byte data entry, so all data entries are counted inside dirSize.
                    dirSize += SIZEOF_IMAGE_RESOURCE_DIRECTORY + l2.Languages.Count * (SIZEOF_IMAGE_RESOURCE_DIRECTORY_ENTRY + SIZEOF_IMAGE_RESOURCE_DATA_ENTRY);
                    names.Add(l2.Name);
                }
                for (int j = 0; j < l1.IdEntries.Count; j++)
                {
                    L2IdEntry l2 = l1.IdEntries[j];
                    dirSize += SIZEOF_IMAGE_RESOURCE_DIRECTORY + l2.Languages.Count * (SIZEOF_IMAGE_RESOURCE_DIRECTORY_ENTRY + SIZEOF_IMAGE_RESOURCE_DATA_ENTRY);
                }
            }
            // Example: one typed root entry with two ID children of one language each gives 16 + 8
            // for the root, 16 + 2 * 8 for the type directory and 2 * (16 + 8 + 16) for the
            // children, 136 bytes in all.
            for (int i = 0; i < root.IdEntrylist.Count; i++)
            {
                L1TypeDirectoryEntry l1 = root.IdEntrylist[i];
                dirSize += SIZEOF_IMAGE_RESOURCE_DIRECTORY + (l1.NamedEntries.Count + l1.IdEntries.Count) * SIZEOF_IMAGE_RESOURCE_DIRECTORY_ENTRY;
                for (int j = 0; j < l1.NamedEntries.Count; j++)
                {
                    L2NamedEntry l2 = l1.NamedEntries[j];
                    dirSize += SIZEOF_IMAGE_RESOURCE_DIRECTORY + l2.Languages.Count * (SIZEOF_IMAGE_RESOURCE_DIRECTORY_ENTRY + SIZEOF_IMAGE_RESOURCE_DATA_ENTRY);
                    names.Add(l2.Name);
                }
                for (int j = 0; j < l1.IdEntries.Count; j++)
                {
                    L2IdEntry l2 = l1.IdEntries[j];
                    dirSize += SIZEOF_IMAGE_RESOURCE_DIRECTORY + l2.Languages.Count * (SIZEOF_IMAGE_RESOURCE_DIRECTORY_ENTRY + SIZEOF_IMAGE_RESOURCE_DATA_ENTRY);
                }
            }

            int namesSize = 0;
            for (int i = 0; i < names.Count; i++)
            {
                // Each name takes a 2-byte length plus 2 bytes per UTF-16 unit, so "ABC" takes 8
                // bytes.
                namesSize += (names[i].Length + 1) * 2;
            }

            // The section is assembled in a temporary file so that its final raw size is known
            // before the target headers are patched; the finally block deletes the file.
            string tempPath = Path.GetTempFileName();
            FileStream temp = new FileStream(tempPath, FileMode.Create);
            // Encoding.Unicode makes Write(char[]) emit 2 bytes per char, which matches the size
            // counted in namesSize.
            BinaryWriter bw = new BinaryWriter(temp, Encoding.Unicode);
            try
            {
                //名称字符串
                temp.Seek(dirSize, SeekOrigin.Begin);
                // Names are written first, starting at dirSize, the same place nameOffset starts
                // from below.
                for (int i = 0; i < names.Count; i++)
                {
                    string name = names[i];
                    bw.Write((ushort)name.Length);
                    bw.Write(name.ToCharArray());
                }

                // Rewinds to write the directory tree; every offset written from here on is
                // relative to the section start, which is where the resource directory begins.
                temp.Seek(0, SeekOrigin.Begin);
                // l1DirOffset starts just past the root header and its entries, 24 bytes in the
                // dirSize example above.
                uint l1DirOffset = (uint)(SIZEOF_IMAGE_RESOURCE_DIRECTORY + (root.IdEntrylist.Count + root.NamedEntrylist.Count) * SIZEOF_IMAGE_RESOURCE_DIRECTORY_ENTRY);
                uint nameOffset = (uint)dirSize;
                // nameIndex walks names in the order the list was built, so every pass below must
                // visit the entries in that same order.
                int nameIndex = 0;

                //根目录
                bw.Write(root.Characteristics);
                bw.Write(root.TimeDateStamp);
                bw.Write(root.MajorVersion);
                bw.Write(root.MinorVersion);
                bw.Write((ushort)root.NamedEntrylist.Count);
                bw.Write((ushort)root.IdEntrylist.Count);
                for (int i = 0; i < root.NamedEntrylist.Count; i++)
                {
                    L1NamedDirectoryEntry l1 = root.NamedEntrylist[i];
                    // A set high bit in the first word marks a name offset; the high bit in the
                    // second word marks a subdirectory.
                    bw.Write(0x80000000u | nameOffset);
                    bw.Write(l1DirOffset | 0x80000000u);
                    // nameOffset moves on by the name's stored size, for example 8 bytes for a
                    // 3-character name.
                    nameOffset += (uint)((names[nameIndex++].Length + 1) << 1);
                    l1DirOffset += (uint)(SIZEOF_IMAGE_RESOURCE_DIRECTORY + SIZEOF_IMAGE_RESOURCE_DIRECTORY_ENTRY * (l1.NamedEntries.Count + l1.IdEntries.Count));
                }
                for (int i = 0; i < root.IdEntrylist.Count; i++)
                {
                    L1TypeDirectoryEntry l1 = root.IdEntrylist[i];
                    bw.Write((uint)l1.Type);
                    bw.Write(l1DirOffset | 0x80000000u);
                    l1DirOffset += (uint)(SIZEOF_IMAGE_RESOURCE_DIRECTORY + SIZEOF_IMAGE_RESOURCE_DIRECTORY_ENTRY * (l1.NamedEntries.Count + l1.IdEntries.Count));
                }

                //L1目录
                uint l2DirOffset = l1DirOffset;
                // L1 directories follow the root in the same order as the root entries, named ones
                // first, so each l1DirOffset computed above lands on its directory.
                for (int i = 0; i < root.NamedEntrylist.Count; i++)
                {
                    L1NamedDirectoryEntry l1 = root.NamedEntrylist[i];
                    bw.Write(l1.Characteristics);
                    bw.Write(l1.TimeDateStamp);
                    bw.Write(l1.MajorVersion);
                    bw.Write(l1.MinorVersion);
                    bw.Write((ushort)l1.NamedEntries.Count);
                    bw.Write((ushort)l1.IdEntries.Count);
                    for (int j = 0; j < l1.NamedEntries.Count; j++)
                    {
                        L2NamedEntry l2 = l1.NamedEntries[j];
                        bw.Write(0x80000000u | nameOffset);
                        bw.Write(l2DirOffset | 0x80000000u);
                        nameOffset += (uint)((names[nameIndex++].Length + 1) << 1);
                        // Each L2 directory reserves 16 bytes plus 8 per language; its data
                        // entries are placed after all L2 directories.
                        l2DirOffset += (uint)(SIZEOF_IMAGE_RESOURCE_DIRECTORY + l2.Languages.Count * SIZEOF_IMAGE_RESOURCE_DIRECTORY_ENTRY);
                    }
                    for (int j = 0; j < l1.IdEntries.Count; j++)
                    {
                        L2IdEntry l2 = l1.IdEntries[j];
                        bw.Write(l2.Id);
                        bw.Write(l2DirOffset | 0x80000000u);
                        l2DirOffset += (uint)(SIZEOF_IMAGE_RESOURCE_DIRECTORY + l2.Languages.Count * SIZEOF_IMAGE_RESOURCE_DIRECTORY_ENTRY);
                    }
                }
                // Typed root directories follow the named ones, matching the order of the root
                // entries.
                for (int i = 0; i < root.IdEntrylist.Count; i++)
                {
                    L1TypeDirectoryEntry l1 = root.IdEntrylist[i];
                    bw.Write(l1.Characteristics);
                    bw.Write(l1.TimeDateStamp);
                    bw.Write(l1.MajorVersion);
                    bw.Write(l1.MinorVersion);
                    bw.Write((ushort)l1.NamedEntries.Count);
                    bw.Write((ushort)l1.IdEntries.Count);
                    for (int j = 0; j < l1.NamedEntries.Count; j++)
                    {
                        L2NamedEntry l2 = l1.NamedEntries[j];
                        bw.Write(0x80000000u | nameOffset);
                        bw.Write(l2DirOffset | 0x80000000u);
                        nameOffset += (uint)((names[nameIndex++].Length + 1) << 1);
                        l2DirOffset += (uint)(SIZEOF_IMAGE_RESOURCE_DIRECTORY + l2.Languages.Count * SIZEOF_IMAGE_RESOURCE_DIRECTORY_ENTRY);
                    }
                    for (int j = 0; j < l1.IdEntries.Count; j++)
                    {
                        L2IdEntry l2 = l1.IdEntries[j];
                        bw.Write(l2.Id);
                        bw.Write(l2DirOffset | 0x80000000u);
                        l2DirOffset += (uint)(SIZEOF_IMAGE_RESOURCE_DIRECTORY + l2.Languages.Count * SIZEOF_IMAGE_RESOURCE_DIRECTORY_ENTRY);
                    }
                }

                //L2目录（语言）
                uint dataEntryOffset = l2DirOffset;
                // L2 directories are written in the same traversal as the L1 entries that point to
                // them. Every language is written as an ID entry, so the named count is 0, and the
                // second word carries no high bit because it points to a 16-byte data entry rather
                // than a directory.
                for (int i = 0; i < root.NamedEntrylist.Count; i++)
                {
                    L1NamedDirectoryEntry l1 = root.NamedEntrylist[i];
                    for (int j = 0; j < l1.NamedEntries.Count; j++)
                    {
                        L2NamedEntry l2 = l1.NamedEntries[j];
                        bw.Write(l2.Characteristics);
                        bw.Write(l2.TimeDateStamp);
                        bw.Write(l2.MajorVersion);
                        bw.Write(l2.MinorVersion);
                        bw.Write((ushort)0);
                        bw.Write((ushort)l2.Languages.Count);
                        for (int k = 0; k < l2.Languages.Count; k++)
                        {
                            bw.Write(l2.Languages[k].LangId);
                            bw.Write(dataEntryOffset);
                            dataEntryOffset += SIZEOF_IMAGE_RESOURCE_DATA_ENTRY;
                        }
                    }
                    for (int j = 0; j < l1.IdEntries.Count; j++)
                    {
                        L2IdEntry l2 = l1.IdEntries[j];
                        bw.Write(l2.Characteristics);
                        bw.Write(l2.TimeDateStamp);
                        bw.Write(l2.MajorVersion);
                        bw.Write(l2.MinorVersion);
                        bw.Write((ushort)0);
                        bw.Write((ushort)l2.Languages.Count);
                        for (int k = 0; k < l2.Languages.Count; k++)
                        {
                            bw.Write(l2.Languages[k].LangId);
                            bw.Write(dataEntryOffset);
                            dataEntryOffset += SIZEOF_IMAGE_RESOURCE_DATA_ENTRY;
                        }
                    }
                }
                // Children of typed roots follow, in the same order as in the earlier passes.
                for (int i = 0; i < root.IdEntrylist.Count; i++)
                {
                    L1TypeDirectoryEntry l1 = root.IdEntrylist[i];
                    for (int j = 0; j < l1.NamedEntries.Count; j++)
                    {
                        L2NamedEntry l2 = l1.NamedEntries[j];
                        bw.Write(l2.Characteristics);
                        bw.Write(l2.TimeDateStamp);
                        bw.Write(l2.MajorVersion);
                        bw.Write(l2.MinorVersion);
                        bw.Write((ushort)0);
                        bw.Write((ushort)l2.Languages.Count);
                        for (int k = 0; k < l2.Languages.Count; k++)
                        {
                            bw.Write(l2.Languages[k].LangId);
                            bw.Write(dataEntryOffset);
                            dataEntryOffset += SIZEOF_IMAGE_RESOURCE_DATA_ENTRY;
                        }
                    }
                    for (int j = 0; j < l1.IdEntries.Count; j++)
                    {
                        L2IdEntry l2 = l1.IdEntries[j];
                        bw.Write(l2.Characteristics);
                        bw.Write(l2.TimeDateStamp);
                        bw.Write(l2.MajorVersion);
                        bw.Write(l2.MinorVersion);
                        bw.Write((ushort)0);
                        bw.Write((ushort)l2.Languages.Count);
                        for (int k = 0; k < l2.Languages.Count; k++)
                        {
                            bw.Write(l2.Languages[k].LangId);
                            bw.Write(dataEntryOffset);
                            dataEntryOffset += SIZEOF_IMAGE_RESOURCE_DATA_ENTRY;
                        }
                    }
                }

                //数据入口
                DataDirectory resourceTable = dd[IMAGE_DIRECTORY_ENTRY_RESOURCE];
                // Data begins at the first 4-byte boundary after the names. For example, dirSize +
                // namesSize = 138 gives padding (4 - 2) % 4 = 2 and dataStart 140, while 140 gives
                // padding 0.
                uint dataStart = (uint)(dirSize + namesSize);
                int padding = (int)(4u - dataStart % 4u) % 4;
                dataStart += (uint)padding;
                // The data RVA is the directory's RVA plus the offset within the new section,
                // which is correct because the check at the top requires the directory to start
                // its section.
                uint dataRva = resourceTable.VirtualAddress + dataStart;
                // GetData is called once per language and its bytes are kept, so the sizes written
                // into the data entries match the blocks written later.
                List<byte[]> blocks = new List<byte[]>();
                for (int i = 0; i < root.NamedEntrylist.Count; i++)
                {
                    L1NamedDirectoryEntry l1 = root.NamedEntrylist[i];
                    for (int j = 0; j < l1.NamedEntries.Count; j++)
                    {
                        L2NamedEntry l2 = l1.NamedEntries[j];
                        for (int k = 0; k < l2.Languages.Count; k++)
                        {
                            LanguageDirectoryEntry lang = l2.Languages[k];
                            bw.Write(dataRva);
                            byte[] data = lang.DataWrapper.GetData();
                            blocks.Add(data);
                            bw.Write((uint)data.Length);
                            bw.Write(lang.CodePage);
                            bw.Write(0u);
                            // dataRva advances by the data length rounded up to 4: 10 bytes at RVA
                            // 0x308C give 0x3096, which is rounded to 0x3098.
                            dataRva += (uint)data.Length;
                            if (dataRva % 4u != 0u)
                                dataRva += 4u - dataRva % 4u;
                        }
                    }
                    for (int j = 0; j < l1.IdEntries.Count; j++)
                    {
                        L2IdEntry l2 = l1.IdEntries[j];
                        for (int k = 0; k < l2.Languages.Count; k++)
                        {
                            LanguageDirectoryEntry lang = l2.Languages[k];
                            bw.Write(dataRva);
                            byte[] data = lang.DataWrapper.GetData();
                            blocks.Add(data);
                            bw.Write((uint)data.Length);
                            bw.Write(lang.CodePage);
                            bw.Write(0u);
                            dataRva += (uint)data.Length;
                            if (dataRva % 4u != 0u)
                                dataRva += 4u - dataRva % 4u;
                        }
                    }
                }
                // Data entries follow the same order as the language entries, so each language
                // entry's dataEntryOffset points at its own record.
                for (int i = 0; i < root.IdEntrylist.Count; i++)
                {
                    L1TypeDirectoryEntry l1 = root.IdEntrylist[i];
                    for (int j = 0; j < l1.NamedEntries.Count; j++)
                    {
                        L2NamedEntry l2 = l1.NamedEntries[j];
                        for (int k = 0; k < l2.Languages.Count; k++)
                        {
                            LanguageDirectoryEntry lang = l2.Languages[k];
                            bw.Write(dataRva);
                            byte[] data = lang.DataWrapper.GetData();
                            blocks.Add(data);
                            bw.Write((uint)data.Length);
                            bw.Write(lang.CodePage);
                            bw.Write(0u);
                            dataRva += (uint)data.Length;
                            if (dataRva % 4u != 0u)
                                dataRva += 4u - dataRva % 4u;
                        }
                    }
                    for (int j = 0; j < l1.IdEntries.Count; j++)
                    {
                        L2IdEntry l2 = l1.IdEntries[j];
                        for (int k = 0; k < l2.Languages.Count; k++)
                        {
                            LanguageDirectoryEntry lang = l2.Languages[k];
                            bw.Write(dataRva);
                            byte[] data = lang.DataWrapper.GetData();
                            blocks.Add(data);
                            bw.Write((uint)data.Length);
                            bw.Write(lang.CodePage);
                            bw.Write(0u);
                            dataRva += (uint)data.Length;
                            if (dataRva % 4u != 0u)
                                dataRva += 4u - dataRva % 4u;
                        }
                    }
                }

                //资源数据，按4字节对齐
                temp.Seek(dataStart, SeekOrigin.Begin);
                // Blocks are written in the same order as their data entries and with the same
                // 4-byte rounding as dataRva, so each block sits at the RVA its entry records.
                for (int i = 0; i < blocks.Count; i++)
                {
                    temp.Write(blocks[i], 0, blocks[i].Length);
                    padding = (4 - (int)(temp.Position % 4L)) % 4;
                    for (int k = 0; k < padding; k++)
                    {
                        // Alignment to 4 needs at most 3 bytes, taken from the start of
                        // paddingBytes.
                        temp.WriteByte(paddingBytes[k]);
                    }
                }
                // virtualSize ends at the last data byte; only the raw size is padded to
                // fileAlignment.
                uint virtualSize = (uint)temp.Position;
                // Fills to the next file alignment boundary. Position 0x1234 with alignment 0x200
                // leaves 0x34 over, so 0x1CC bytes are added and rawSize becomes 0x1400; an
                // already aligned position adds none.
                int tail = (int)((fileAlignment - (uint)temp.Position % fileAlignment) % fileAlignment);
                for (int k = 0; k < tail; k++)
                {
                    // The padding pattern repeats every 16 bytes.
                    temp.WriteByte(paddingBytes[k % paddingBytes.Length]);
                }
                uint rawSize = (uint)temp.Position;

                // sizeOfImage must cover the aligned end of the rebuilt resource section and of
                // every other section, so the largest aligned end wins.
                uint newSizeOfImage = AlignUp(_resSection.virtualAddress + virtualSize, sectionAlignment);
                // The resource section may only grow in raw size when it is the last entry in the
                // section table; a section of the same or smaller size is rewritten in place.
                if (_resSection.sizeOfRawData < rawSize)
                {
                    for (int i = 0; i < sections.Length; i++)
                    {
                        if (sections[i] == _resSection && i + 1 < sections.Length)
                        {
                            throw new NotSupportedException("无法修改资源区段，资源区段不是最后一个区段时无法扩大资源区段大小。");
                        }
                    }
                }
                for (int i = 0; i < sections.Length; i++)
                {
                    if (sections[i] != _resSection)
                    {
                        // Other sections use their recorded virtual size, rounded up to
                        // sectionAlignment.
                        uint end = AlignUp(sections[i].virtualAddress + sections[i].pAddressVSize, sectionAlignment);
                        if (end > newSizeOfImage)
                        {
                            newSizeOfImage = end;
                        }
                    }
                }

                //修改目标文件头部
                fs.Seek(0, SeekOrigin.Begin);
                // reader and writer share fs and its position, so each read below only skips a
                // field and each write overwrites the field at the current position. Neither is
                // disposed, so fs stays open for the caller.
                BinaryReader reader = new BinaryReader(fs);
                BinaryWriter writer = new BinaryWriter(fs);
                short dosHeader = reader.ReadInt16();
                if (dosHeader != IMAGE_DOS_SIGNATURE)
                {
                    throw new PEFormatException("未发现DOS头部");
                }
                fs.Seek(60, SeekOrigin.Begin);
                uint newHeader = (uint)reader.ReadInt32();
                fs.Seek(newHeader, SeekOrigin.Begin);
                int ntHeader = reader.ReadInt32();
                if (ntHeader != IMAGE_NT_SIGNATURE)
                {
                    throw new PEFormatException("未发现PE头部");
                }
                reader.ReadUInt16(); //machineType
                reader.ReadUInt16(); //numberOfSections
                reader.ReadUInt32(); //timeDateStamp
                reader.ReadUInt32(); //pointerToSymbolTable
                reader.ReadUInt32(); //numberOfSymbols
                reader.ReadUInt16(); //sizeOfOptionalHeader
                reader.ReadUInt16(); //characteristics
                reader.ReadUInt16(); //magic
                reader.ReadByte();   //majorLinkerVersion
                reader.ReadByte();   //minorLinkerVersion
                reader.ReadUInt32(); //sizeOfCode
                reader.ReadUInt32(); //sizeOfInitializedData
                reader.ReadUInt32(); //sizeOfUninitializedData
                reader.ReadUInt32(); //addressOfEntryPoint
                reader.ReadUInt32(); //baseOfCode
                reader.ReadUInt32(); //baseOfData (PE32+: the low half of imageBase)
                reader.ReadUInt32(); //imageBase
                reader.ReadUInt32(); //sectionAlignment
                reader.ReadUInt32(); //fileAlignment
                reader.ReadUInt16(); //majorOperatingSystemVersion
                reader.ReadUInt16(); //minorOperatingSystemVersion
                reader.ReadUInt16(); //majorImageVersion
                reader.ReadUInt16(); //minorImageVersion
                reader.ReadUInt16(); //majorSubsystemVersion
                reader.ReadUInt16(); //minorSubsystemVersion
                reader.ReadUInt32(); //reserved1
                // Overwrites the sizeOfImage field, which follows reserved1.
                writer.Write(newSizeOfImage); //sizeOfImage
                reader.ReadUInt32(); //sizeOfHeaders
                reader.ReadUInt32(); //checkSum
                reader.ReadUInt16(); //subsystem
                reader.ReadUInt16(); //dllCharacteristics
                reader.ReadUInt32(); //sizeOfStackReserve
                reader.ReadUInt32(); //sizeOfStackCommit
                reader.ReadUInt32(); //sizeOfHeapReserve
                reader.ReadUInt32(); //sizeOfHeapCommit
                if (magic == IMAGE_NT_OPTIONAL_HDR64_MAGIC)
                    fs.Seek(16, SeekOrigin.Current); //PE32+: the four sizes take 8 bytes each
                reader.ReadUInt32(); //loaderFlags
                reader.ReadUInt32(); //numberOfRvaAndSizes
                // The 16 data directories follow; only the resource entry is rewritten, keeping
                // its RVA and setting its size to virtualSize.
                for (int i = 0; i < 16; i++)
                {
                    if (i != IMAGE_DIRECTORY_ENTRY_RESOURCE)
                    {
                        reader.ReadUInt32();
                        reader.ReadUInt32();
                    }
                    else
                    {
                        writer.Write(dd[IMAGE_DIRECTORY_ENTRY_RESOURCE].VirtualAddress);
                        writer.Write(virtualSize);
                    }
                }

                //区段表
                for (int i = 0; i < numberOfSections; i++)
                {
                    // Section headers follow the data directories; each is 40 bytes, 8 for the
                    // name and 32 read or written below.
                    ImageSectionHeader section = sections[i];
                    if (section != _resSection)
                    {
                        fs.Seek(8, SeekOrigin.Current);
                        reader.ReadUInt32();
                        reader.ReadUInt32();
                        reader.ReadUInt32();
                        reader.ReadUInt32();
                        reader.ReadUInt32();
                        reader.ReadUInt32();
                        reader.ReadUInt16();
                        reader.ReadUInt16();
                        reader.ReadUInt32();
                    }
                    else
                    {
                        fs.Seek(8, SeekOrigin.Current);
                        // VirtualSize gets the unpadded size and SizeOfRawData the file-aligned
                        // size; the virtual address is kept.
                        writer.Write(virtualSize);
                        reader.ReadUInt32();
                        writer.Write(rawSize);
                        uint pointerToRawData = reader.ReadUInt32();
                        reader.ReadUInt32();
                        reader.ReadUInt32();
                        reader.ReadUInt16();
                        reader.ReadUInt16();
                        reader.ReadUInt32();

                        //写入新的资源数据
                        fs.Seek(pointerToRawData, SeekOrigin.Begin);
                        // The new section overwrites the file starting at the section's existing
                        // PointerToRawData.
                        temp.Seek(0, SeekOrigin.Begin);
                        byte[] buffer = new byte[1024];
                        int read = 0;
                        uint remaining = rawSize;
                        // Copies rawSize bytes in 1024-byte chunks. temp holds exactly rawSize
                        // bytes, so 0x1400 bytes, for example, take five reads.
                        do
                        {
                            read = temp.Read(buffer, 0, 1024);
                            fs.Write(buffer, 0, read);
                            remaining -= (uint)read;
                        } while (remaining > 0);
                    }
                }
            }
            finally
            {
                // The temporary file is removed whether or not the rewrite succeeded, and fs keeps
                // whatever had been written to it by then.
                temp.Dispose();
                if (File.Exists(tempPath))
                {
                    File.Delete(tempPath);
                }
            }
        }
    }
}
