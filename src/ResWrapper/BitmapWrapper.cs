/*
 * Wraps a bitmap resource, whose bytes lack the 14-byte BMP file header. LoadBitmap adds that
 * header in memory so that System.Drawing can decode the bytes, and GetMemoryBitmap strips it
 * again from a re-encoded image. The original bytes stay untouched, while imports from XML or a
 * file set replacement bytes and a replacement bitmap. Bitmap, GetData, Save and MakeCopy prefer
 * the replacement when there is one, and Reset drops it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml;

namespace PETranslator.ResWrapper
{
    public class BitmapWrapper : IResourceDataWrapper, ISupportExport, ISupportImport
    {
        /// <summary>
        /// Original resource bytes; newData holds the replacement and stays null until a Load
        /// succeeds.
        /// </summary>
        private byte[] data;

        private byte[] newData;

        /// <summary>
        /// Decoded from data in the constructor; newBitmap is the decoded replacement.
        /// </summary>
        private Bitmap bitmap;

        private Bitmap newBitmap;

        private const ushort bmSign = 19778;

        /// <summary>
        /// Size of the file header that BMP files carry and resource data lacks.
        /// </summary>
        private const int fileHeaderSize = 14;

        private bool isCopy;

        private bool isDirty;

        public Bitmap Bitmap
        {
            get
            {
                return this.newBitmap ?? this.bitmap;
            }
            set
            {
                this.newBitmap = value;
            }
        }

        public BitmapWrapper(byte[] data)
        {
            this.data = data;
            this.bitmap = BitmapWrapper.LoadBitmap(data);
        }

        /// <summary>
        /// Builds an in-memory BMP file from raw resource bytes. The pixel-data offset is worked
        /// out from the info header when it can be, and the Bitmap is decoded from that buffer.
        /// </summary>
        public static unsafe Bitmap LoadBitmap(byte[] data)
        {
            int length = data.Length;
            uint dataOffset = fileHeaderSize;
            uint headerSize = 28u;
            int colorCount = 0;
            if (length >= 40)
            {
                fixed (byte* pData = data)
                {
                    // Only the first byte of the header-size field is read; the value 40 selects
                    // the layout read below.
                    headerSize = *pData;
                    if (headerSize == 40u)
                    {
                        // At offsets 14 and 32 of the 40-byte header lie the bit count and the
                        // colors-used count; only the low 16 bits of the count are read.
                        ushort bitCount = *(ushort*)(pData + 14);
                        ushort colorsUsed = *(ushort*)(pData + 32);
                        if (bitCount <= 8)
                        {
                            // Example: at 8 bits with colors-used 0 the palette has 256 entries,
                            // so the offset is 54 + 1024 = 1078. At 4 bits with colors-used 10 the
                            // offset is 54 + 40 = 94.
                            colorCount = (int)(colorsUsed == 0 ? 1u << bitCount : colorsUsed);
                            dataOffset = (uint)(54 + 4 * colorCount);
                        }
                        else
                        {
                            // Above 8 bits no palette is counted, so pixels start right after the
                            // 14 + 40 header bytes.
                            dataOffset = 54u;
                        }
                    }
                }
            }
            // Leaves room for the file header at the front and copies the resource bytes after it.
            byte[] file = new byte[fileHeaderSize + length];
            Buffer.BlockCopy(data, 0, file, fileHeaderSize, length);
            MemoryStream memoryStream = new MemoryStream(file);
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
            // Four fields make up the 14 header bytes: the signature, the total file size, a zero
            // int covering both reserved words, and the pixel-data offset.
            binaryWriter.Write(bmSign);
            binaryWriter.Write((uint)(length + fileHeaderSize));
            binaryWriter.Write(0);
            binaryWriter.Write(dataOffset);
            // The stream is not disposed, because a GDI+ Bitmap built from a stream reads from it
            // for the bitmap's lifetime.
            memoryStream.Seek(0L, SeekOrigin.Begin);
            return new Bitmap(memoryStream);
        }

        public byte[] SourceData
        {
            get
            {
                return this.data;
            }
        }

        public byte[] GetData()
        {
            return this.newData ?? this.SourceData;
        }

        public bool CanSave
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Writes the current bytes, replacement first, as a base64 attribute with their length
        /// beside them; Load expects this layout.
        /// </summary>
        public void Save(XmlWriter writer)
        {
            byte[] data = this.GetData();
            writer.WriteStartElement("bitmapData");
            writer.WriteStartAttribute("length");
            writer.WriteValue(data.Length);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("data");
            writer.WriteBase64(data, 0, data.Length);
            writer.WriteEndAttribute();
            writer.WriteEndElement();
        }

        public void Load(XmlReader reader)
        {
            // The reader must already be on the bitmapData element.
            if (reader.Name != "bitmapData")
            {
                throw new InvalidDataException("文档格式错误，该元素应该为bitmapData");
            }
            if (!reader.MoveToAttribute("length"))
            {
                throw new InvalidDataException("缺乏必需的属性length");
            }
            int length = reader.ReadContentAsInt();
            if (length <= 0)
            {
                throw new InvalidDataException("长度不正确");
            }
            reader.MoveToAttribute("data");
            byte[] loaded = new byte[length];
            // The decoded byte count must match the stored length exactly.
            if (reader.ReadContentAsBase64(loaded, 0, length) != length)
            {
                throw new InvalidDataException("读取的长度和预期的长度不一致。");
            }
            // Skip moves past the whole element.
            reader.Skip();
            // The bytes are decoded before either field changes, so a failed decode keeps the
            // previous replacement.
            Bitmap bitmap = BitmapWrapper.LoadBitmap(loaded);
            this.newData = loaded;
            this.newBitmap = bitmap;
        }

        public bool IsCopy
        {
            get
            {
                return this.isCopy;
            }
        }

        /// <summary>
        /// The copy shares the original bytes and any replacement objects by reference and is
        /// marked as a copy.
        /// </summary>
        public object MakeCopy(LanguageDirectoryEntry lang)
        {
            return new BitmapWrapper(this.data)
            {
                isCopy = true,
                newData = this.newData,
                newBitmap = this.newBitmap,
                isDirty = this.isDirty
            };
        }

        public bool Dirty
        {
            get
            {
                return this.isDirty;
            }
            set
            {
                this.isDirty = value;
            }
        }

        public void Save(Stream stream)
        {
            // Saves in the format the current bitmap was decoded from.
            this.Bitmap.Save(stream, this.Bitmap.RawFormat);
        }

        public string FileFilter
        {
            get
            {
                return "位图文件(*.bmp)|*.bmp";
            }
        }

        /// <summary>
        /// The file is decoded first, then converted to resource bytes without a file header.
        /// </summary>
        public void Load(Stream stream)
        {
            Bitmap bitmap = new Bitmap(stream);
            this.newData = this.GetMemoryBitmap(bitmap);
            this.newBitmap = bitmap;
        }

        /// <summary>
        /// Re-encodes the bitmap as BMP, checks the signature and the zero reserved field, skips
        /// the size and the offset, and returns everything after those 14 bytes: the reverse of
        /// LoadBitmap.
        /// </summary>
        private byte[] GetMemoryBitmap(Bitmap newBitmap)
        {
            MemoryStream memoryStream = new MemoryStream();
            newBitmap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Bmp);
            memoryStream.Seek(0L, SeekOrigin.Begin);
            BinaryReader binaryReader = new BinaryReader(memoryStream);
            if (binaryReader.ReadUInt16() != bmSign)
            {
                throw new FormatException("查找位图签名时发生错误");
            }
            binaryReader.ReadUInt32();
            if (binaryReader.ReadUInt32() != 0u)
            {
                throw new FormatException("读取位图格式时发现意外的数据");
            }
            binaryReader.ReadUInt32();
            byte[] resourceBytes = new byte[memoryStream.Length - memoryStream.Position];
            memoryStream.Read(resourceBytes, 0, resourceBytes.Length);
            return resourceBytes;
        }

        /// <summary>
        /// Drops both replacements and clears Dirty, so Bitmap and GetData return the original
        /// again.
        /// </summary>
        public void Reset()
        {
            this.newBitmap = null;
            this.newData = null;
            this.Dirty = false;
        }

        public string DefaultExt
        {
            get
            {
                return ".bmp";
            }
        }
    }
}
