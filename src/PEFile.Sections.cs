/*
 * Defines the raw PE structures that InitStream reads in order from one BinaryReader: the 8-byte
 * data directory entry and the 40-byte section header, plus a collection that indexes section
 * headers by name. Section headers convert RVAs to file offsets and test whether an RVA falls
 * within their raw data, which PEFile uses to locate resource data. The padding pattern used when
 * the resource section is rebuilt is also kept here.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Collections;

namespace PETranslator
{    
    public sealed partial class PEFile : System.IDisposable
    {
        /// <summary>
        /// An RVA and size pair read from the optional header's data directory table.
        /// </summary>
        public struct DataDirectory
        {
            uint vAddr;
            uint size;

            public DataDirectory(BinaryReader br)
            {
                vAddr = br.ReadUInt32();
                size = br.ReadUInt32();
            }

            public uint VirtualAddress
            {
                get { return vAddr; }
                set { vAddr = value; }
            }
            public uint Size
            {
                get { return size; }
                set { size = value; }
            }
        }

        public class ImageSectionHeader
        {
            byte[] name;
            /// <summary>
            /// The field before virtualAddress, which InitStream and MergeResources treat as the
            /// section's virtual size.
            /// </summary>
            internal uint pAddressVSize;
            internal uint virtualAddress;
            internal uint sizeOfRawData;
            internal uint pointerToRawData;
            internal uint pointerToRelocations;
            internal uint pointerToLinenumbers;
            internal ushort numberOfRelocations;
            internal ushort numberOfLinenumbers;
            internal uint characteristics;

            /// <summary>
            /// Consumes exactly 40 bytes in header field order, so the reader must be positioned at
            /// the start of a section header.
            /// </summary>
            public ImageSectionHeader(BinaryReader br)
            {
                name = new byte[8];
                br.Read(name, 0, 8);
                pAddressVSize = br.ReadUInt32();
                virtualAddress = br.ReadUInt32();
                sizeOfRawData = br.ReadUInt32();
                pointerToRawData = br.ReadUInt32();
                pointerToRelocations = br.ReadUInt32();
                pointerToLinenumbers = br.ReadUInt32();
                numberOfRelocations = br.ReadUInt16();
                numberOfLinenumbers = br.ReadUInt16();
                characteristics = br.ReadUInt32();
            }

            /// <summary>
            /// Decodes the name bytes as ASCII up to the first zero, or all 8 bytes when there is
            /// no zero.
            /// </summary>
            public string SectionName
            {
                get
                {
                    int i = 0;
                    for (; i < name.Length; ++i)
                    {
                        if (name[i] == 0)
                        {
                            break;
                        }
                    }
                    return Encoding.ASCII.GetString(name, 0, i);
                }
            }

            /// <summary>
            /// Maps an RVA by its distance from the section start: VA 0x3000, raw pointer 0x1800
            /// and RVA 0x3450 give 0x1C50. There is no range check, so callers must pick the right
            /// section first.
            /// </summary>
            public uint GetFileOffset(uint rva)
            {
                return rva - virtualAddress + pointerToRawData;
            }

            internal bool IsInSection(uint rva)
            {
                // The range ends at virtualAddress + sizeOfRawData, so addresses beyond the raw
                // data count as outside the section.
                return rva >= virtualAddress && rva < virtualAddress + sizeOfRawData;
            }
        }

        /// <summary>
        /// Fill bytes for the rebuilt resource section: MergeResources takes up to 3 of them for
        /// 4-byte alignment and cycles through all 16 for file alignment.
        /// </summary>
        static byte[] paddingBytes = new byte[] { (byte)'P', (byte)'A', (byte)'D', (byte)'D', (byte)'I', (byte)'N', (byte)'G', (byte)'X', (byte)'X',
            (byte)'P', (byte)'A', (byte)'D', (byte)'D', (byte)'I', (byte)'N', (byte)'G' };

        /// <summary>
        /// Count can be lower than the number of section headers when names repeat, and the indexer
        /// throws KeyNotFoundException for an unknown name.
        /// </summary>
        public class ImageSectionCollection : IEnumerable<ImageSectionHeader>
        {
            Dictionary<string, ImageSectionHeader> dic;
            
            internal ImageSectionCollection(ImageSectionHeader[] sections)
            {
                dic = new Dictionary<string, ImageSectionHeader>();
                for (int i = 0; i < sections.Length; i++)
                {
                    ImageSectionHeader sec = sections[i];
                    // Sections are looked up by name: of several with one name, the first is kept.
                    if (!dic.ContainsKey(sec.SectionName))
                        dic.Add(sec.SectionName, sec);
                }
            }

            public ImageSectionHeader this[string name]
            {
                get
                {
                    return dic[name];
                }
            }

            #region IEnumerable<ImageSectionHeader> 成员

            public IEnumerator<ImageSectionHeader> GetEnumerator()
            {
                // Enumerates the kept sections from the dictionary, one per distinct name.
                return dic.Values.GetEnumerator();
            }

            #endregion

            #region IEnumerable 成员

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return dic.Values.GetEnumerator();
            }

            #endregion

            public int Count
            {
                get { return dic.Count; }
            }
        }
    }
}
