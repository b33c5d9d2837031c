/*
 * Each Entry marks one string in a PE project's bytes by offset, size and storage layout (spec),
 * and pairs it with a translation in TargetText. SourceText reads those bytes through the project
 * on demand and caches the result. Setters that change where or how the source is read clear that
 * cache. Each entry can be written to and read from XML on its own, and SaveDictionary writes a
 * whole list as a dictionary file keyed by raw source bytes, which GetDictionary reads back into a
 * map from source text to translation. NamedEntrySpecification pairs each of the four layouts with
 * a display name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections;
using System.IO;

namespace PETranslator
{
    /// <summary>
    /// Pairs one string layout with a display name; Items is the fixed list of the four layouts.
    /// </summary>
    public class NamedEntrySpecification
    {
        /// <summary>
        /// Built on the first read of Items and reused after that; Array.AsReadOnly gives a wrapper
        /// that callers cannot write elements through.
        /// </summary>
        private static ReadOnlyCollection<NamedEntrySpecification> items;

        private EntrySpecification spec;

        private string name;

        public static ReadOnlyCollection<NamedEntrySpecification> Items
        {
            get
            {
                if (NamedEntrySpecification.items == null)
                {
                    NamedEntrySpecification.items = Array.AsReadOnly<NamedEntrySpecification>(new NamedEntrySpecification[]
                {
                    new NamedEntrySpecification(EntrySpecification.Ansi, "ANSI空终结"), 
                    new NamedEntrySpecification(EntrySpecification.WordZeroFinal, "Unicode空终结"), 
                    new NamedEntrySpecification(EntrySpecification.ByteSizePrefix, "BYTE大小前缀"), 
                    new NamedEntrySpecification(EntrySpecification.WordSizePrefix, "WORD大前缀")
                });
                }
                return NamedEntrySpecification.items;
            }
        }

        public EntrySpecification Spec
        {
            get
            {
                return this.spec;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        internal NamedEntrySpecification(EntrySpecification spec, string name)
        {
            this.spec = spec;
            this.name = name;
        }
    }

    [Serializable]
    public class Entry : IXmlSerializable
    {
        /// <summary>
        /// All source bytes are read through this project, so it must be set before SourceText,
        /// GetBytes or SaveDictionary touch the entry.
        /// </summary>
        internal PEProject prj;

        /// <summary>
        /// The constructor copies these defaults into each new entry, so changing them later
        /// affects only entries created afterwards.
        /// </summary>
        private static int defaultSourceCodePage = 932;

        private static int defaultTargetCodePage = Encoding.Default.CodePage;

        /// <summary>
        /// XML readers hand back line ends as bare "\n"; ReadXml and GetDictionary replace each one
        /// with this value.
        /// </summary>
        private static string lineBreak = Environment.NewLine;

        private int sourceCodePage;

        private int targetCodePage;

        private long offset;

        private int size;

        /// <summary>
        /// Null means not decoded yet; SourceText fills it and the location and code-page setters
        /// clear it.
        /// </summary>
        private string sourceText;

        private string targetText;

        private bool ignore;

        private EntrySpecification spec;

        public static int DefaultSourceCodePage
        {
            get
            {
                return Entry.defaultSourceCodePage;
            }
            set
            {
                Entry.defaultSourceCodePage = value;
            }
        }

        public static int DefaultTargetCodePage
        {
            get
            {
                return Entry.defaultTargetCodePage;
            }
            set
            {
                Entry.defaultTargetCodePage = value;
            }
        }

        public static string LineBreak
        {
            get
            {
                return Entry.lineBreak;
            }
            set
            {
                Entry.lineBreak = value;
            }
        }

        public int SourceCodePage
        {
            get
            {
                return this.sourceCodePage;
            }
            set
            {
                this.sourceCodePage = value;
                // Clearing the cache makes the next SourceText read decode the bytes again with
                // the new code page.
                this.sourceText = null;
            }
        }

        public int TargetCodePage
        {
            get
            {
                return this.targetCodePage;
            }
            set
            {
                // This setter clears no cache, because the target code page plays no part in
                // decoding the source.
                this.targetCodePage = value;
            }
        }

        public long Offset
        {
            get
            {
                return this.offset;
            }
            set
            {
                this.offset = value;
                // The cached text belongs to the old location, so it is dropped.
                this.sourceText = null;
            }
        }

        public int Size
        {
            get
            {
                return this.size;
            }
            set
            {
                this.size = value;
                // For the prefixed layouts the size also caps the decoded length, so the cache is
                // dropped here as well.
                this.sourceText = null;
            }
        }

        public string SourceText
        {
            get
            {
                // The text is decoded only once per cache fill, and the rule used depends on the
                // spec.
                if (this.sourceText == null)
                {
                    int length;
                    switch (this.spec)
                    {
                    // Both zero-terminated layouts pass offset and size straight to GetText.
                    case EntrySpecification.Ansi:
                        length = this.prj.GetAnsiStringLength(this.offset);
                        this.sourceText = this.prj.GetText(this.offset, this.size, this.sourceCodePage);
                        break;
                    case EntrySpecification.WordZeroFinal:
                        length = this.prj.GetUnicodeStringLength(this.offset);
                        this.sourceText = this.prj.GetText(this.offset, this.size, this.sourceCodePage);
                        break;
                    // The prefix byte gives the length, capped to the bytes left after it.
                    // Example: with size 10 and a prefix of 12, 9 bytes are read from offset+1;
                    // with a prefix of 5, 5 bytes are read.
                    case EntrySpecification.ByteSizePrefix:
                        length = this.prj.GetByte(this.offset);
                        length = ((length < this.size) ? length : (this.size - 1));
                        this.sourceText = this.prj.GetText(this.offset + 1L, length, this.sourceCodePage);
                        break;
                    case EntrySpecification.WordSizePrefix:
                        // Example: with size 10 and a prefix of 20, 8 bytes are read from
                        // offset+2; a prefix of 5 keeps 5.
                        length = this.prj.GetShort(this.offset);
                        // The word prefix takes 2 bytes, so the cap is size-2.
                        length = ((length < this.size - 1) ? length : (this.size - 2));
                        this.sourceText = this.prj.GetText(this.offset + 2L, length, this.sourceCodePage);
                        break;
                    default:
                        // A spec outside the four known values, such as an integer read from XML,
                        // lands here.
                        throw new IndexOutOfRangeException();
                    }
                }
                return this.sourceText;
            }
        }

        /// <summary>
        /// Only the project and the two code pages are set; offset, size, spec and texts keep their
        /// defaults until set or read from XML.
        /// </summary>
        internal Entry(PEProject prj)
        {
            this.prj = prj;
            this.sourceCodePage = Entry.defaultSourceCodePage;
            this.targetCodePage = Entry.defaultTargetCodePage;
        }

        /// <summary>
        /// Returns the entry's whole byte range, including any size prefix or terminator inside it.
        /// </summary>
        public byte[] GetBytes()
        {
            return this.prj.GetBytes(this.offset, this.size);
        }

        /// <summary>
        /// All four arguments go to the project unchanged; the entry's own offset and size fields
        /// are not applied.
        /// </summary>
        public void GetBytes(byte[] buf, int offset, int start, int length)
        {
            this.prj.GetBytes(buf, offset, start, length);
        }

        /// <summary>
        /// 获得末尾的NULL字符的字节数（'\0'）
        /// 结尾NULL字符算作一字。
        /// </summary>
        /// <returns>如果没有，那么为零。即使结尾没有NULL字符，那也要返回零。</returns>
        public int GetEndNullBytesCount()
        {
            if (this.size == 0) return 0;
            long i = this.offset + this.size - 1;

            int result = 0;
            // Walks backward from the entry's last byte and stops at the first non-zero byte or at
            // offset. Example: bytes 41 42 00 00 with size 4 give 2; an all-zero range gives the
            // full size.
            for (; i >= this.offset && 0 == this.prj.GetByte(i); i--)
                result++;

            return result;
        }

        public string TargetText
        {
            get
            {
                return this.targetText;
            }
            set
            {
                this.targetText = value;
            }
        }

        public bool Ignore
        {
            get
            {
                return this.ignore;
            }
            set
            {
                this.ignore = value;
            }
        }

        public EntrySpecification Spec
        {
            get
            {
                return this.spec;
            }
            set
            {
                // Setting the same spec again keeps the cached text.
                if (value != this.spec)
                {
                    this.spec = value;
                    this.sourceText = null;
                }
            }
        }

        public XmlSchema GetSchema()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void ReadXml(XmlReader reader)
        {
            // Every attribute is optional, and a missing one keeps the value set by the
            // constructor; spec is cast from its integer with no range check.
            if (reader.MoveToAttribute("spec"))
            {
                this.spec = (EntrySpecification)reader.ReadContentAsInt();
            }
            if (reader.MoveToAttribute("sourceCP"))
            {
                this.sourceCodePage = reader.ReadContentAsInt();
            }
            if (reader.MoveToAttribute("targetCP"))
            {
                this.TargetCodePage = reader.ReadContentAsInt();
            }
            if (reader.MoveToAttribute("offset"))
            {
                this.offset = reader.ReadContentAsInt();
            }
            if (reader.MoveToAttribute("size"))
            {
                this.size = reader.ReadContentAsInt();
            }
            if (reader.MoveToAttribute("ignore"))
            {
                this.ignore = reader.ReadContentAsBoolean();
            }
            // This returns to the element so that Depth measures the entry element itself rather
            // than an attribute.
            reader.MoveToElement();
            int depth = reader.Depth;
            if (reader.ReadToDescendant("text"))
            {
                string text = reader.ReadElementContentAsString();
                // A missing or empty text element leaves TargetText as it was, which is null for a
                // fresh entry.
                if (!string.IsNullOrEmpty(text))
                {
                    this.targetText = text.Replace("\n", Entry.LineBreak);
                }
            }
            // The reader leaves the entry's end tag (or its empty element) behind it.
            while (reader.Depth > depth)
                reader.Read();
            // After this final Read the reader sits past the entry, on the node the caller reads
            // next.
            reader.Read();
        }

        /// <summary>
        /// Attributes go onto the element the caller has opened. The text is written only when
        /// non-null, so a null translation round-trips as absent, while an empty one is written as
        /// an empty element that ReadXml then ignores.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartAttribute("spec");
            writer.WriteValue((int)this.spec);
            writer.WriteStartAttribute("sourceCP");
            writer.WriteValue(this.sourceCodePage);
            writer.WriteStartAttribute("targetCP");
            writer.WriteValue(this.targetCodePage);
            writer.WriteStartAttribute("offset");
            writer.WriteValue(this.offset);
            writer.WriteStartAttribute("size");
            writer.WriteValue(this.size);
            writer.WriteStartAttribute("ignore");
            writer.WriteValue(this.ignore);
            if (this.targetText != null)
            {
                writer.WriteStartElement("text");
                writer.WriteCData(this.targetText);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes a pedictionary/secdic document holding one dic element per non-ignored entry that
        /// has a non-empty translation. Each dic holds the source code page, the source bytes in
        /// BinHex and the translation; GetDictionary reads this exact layout.
        /// </summary>
        public static void SaveDictionary(IList<Entry> list, Stream stream)
        {
            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = true
            };

            XmlWriter xmlWriter = XmlWriter.Create(stream, settings);
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteComment("字典定义，请勿手工修改此文件");

            xmlWriter.WriteStartElement("pedictionary", Common.DictionaryNamespace);
            xmlWriter.WriteAttributeString("ver", "1.0");
            xmlWriter.WriteStartElement("secdic", Common.DictionaryNamespace);

            for (int i = 0; i < list.Count; i++)
            {
                Entry entry = list[i];
                if (!entry.ignore && !string.IsNullOrEmpty(entry.TargetText))
                {
                    xmlWriter.WriteStartElement("dic", Common.DictionaryNamespace);
                    xmlWriter.WriteStartAttribute("sourceCP");
                    xmlWriter.WriteValue(entry.SourceCodePage);
                    // The decoded source goes into an XML comment for a human reader only;
                    // GetDictionary skips comments and matches on sourceBin.
                    xmlWriter.WriteComment(Common.MakeXMLSafeString(entry.SourceText));

                    xmlWriter.WriteStartElement("sourceBin", Common.DictionaryNamespace);
                    byte[] data = null;
                    int len = 0;
                    long realOffset = entry.offset;
                    //设置真实起始地址，len是真实长度。不包括乱七八糟的前缀。
                    switch (entry.spec)
                    {
                        // Unlike SourceText, the length here comes from the prefix or terminator
                        // scan and is not capped by size. Example: a byte prefix of 5 gives the 5
                        // bytes starting at offset+1.
                        case EntrySpecification.Ansi:
                            len = entry.prj.GetAnsiStringLength(entry.offset);
                            break;
                        case EntrySpecification.ByteSizePrefix:
                            realOffset += 1;
                            len = entry.prj.GetByte(entry.offset);
                            break;
                        case EntrySpecification.WordSizePrefix:
                            realOffset += 2;
                            len = entry.prj.GetShort(entry.offset);
                            break;
                        case EntrySpecification.WordZeroFinal:
                            len = entry.prj.GetUnicodeStringLength(entry.offset);
                            break;
                    }
                    // A spec outside the four cases leaves len at 0, so the element is written
                    // empty.
                    data = entry.prj.GetBytes(realOffset, len);

                    xmlWriter.WriteBinHex(data, 0, data.Length);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("targetText", Common.DictionaryNamespace);
                    xmlWriter.WriteCData(entry.TargetText);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteEndElement();
                }
            }

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndDocument();
            // Close flushes the writer; with default settings CloseOutput is false, so the stream
            // stays open for the caller.
            xmlWriter.Close();

        }

        /// <summary>
        /// Reads the file written by SaveDictionary and maps each source text, decoded from
        /// sourceBin with its own code page, to its translation. A missing root, a version other
        /// than "1.0", a missing secdic, or a missing sourceCP or sourceBin throws.
        /// </summary>
        internal static Dictionary GetDictionary(Stream fs)
        {
            // Each sourceBin is read into a buffer of this size, and a read that fills it is
            // rejected, so at most 1023 source bytes fit.
            const int length = 1024;
            Dictionary result = new Dictionary();

            XmlReader xmlReader = XmlReader.Create(fs);

            if (!xmlReader.ReadToFollowing("pedictionary", Common.DictionaryNamespace))
                throw new FormatException("XML文档错误，没有找到pedictionary根元素");

            if (!xmlReader.MoveToAttribute("ver") || xmlReader.Value != "1.0")
                throw new FormatException("字典的版本不支持");

            xmlReader.MoveToElement();
            if (!xmlReader.ReadToDescendant("secdic", Common.DictionaryNamespace))
                throw new FormatException("该字典不适用，没有找到区段字典节");

            // A secdic with no dic child gives an empty dictionary.
            if (xmlReader.ReadToDescendant("dic", Common.DictionaryNamespace))
            {
                // The buffer is reused for every entry; decoding only the first len bytes keeps
                // leftovers from a longer earlier entry out of the key.
                byte[] sourceBin = new byte[length];

                if (!xmlReader.MoveToAttribute("sourceCP"))
                    throw new FormatException("缺乏必需的属性sourceCP");

                int sourceCodePage = xmlReader.ReadContentAsInt();

                xmlReader.MoveToElement();
                if (!xmlReader.ReadToDescendant("sourceBin", Common.DictionaryNamespace))
                    throw new FormatException("缺乏必需的元素sourceBin");

                int len = xmlReader.ReadElementContentAsBinHex(sourceBin, 0, length);
                if (len >= length)
                    throw new OutOfMemoryException("读取的二进制内容超出了缓冲区长度");

                // The same bytes saved under different code pages decode to different keys.
                string orgText = Common.GetEncodingInfo(sourceCodePage).GetEncoding().GetString(sourceBin, 0, len);
                string text;
                xmlReader.ReadEndElement();
                xmlReader.ReadStartElement("targetText", Common.DictionaryNamespace);
                // The translation's "\n" line ends become LineBreak, as in ReadXml.
                text = xmlReader.ReadContentAsString().Replace("\n", LineBreak);
                xmlReader.ReadEndElement();
                // Dictionary.Add maps a source text saved again under another translation to
                // null, which marks it as ambiguous.
                result.Add(orgText, text);

                // This closes the dic element and leaves the reader where ReadToNextSibling can
                // find the next one.
                xmlReader.ReadEndElement();


                // The remaining dic siblings go through the same steps as the first.
                while (xmlReader.ReadToNextSibling("dic", Common.DictionaryNamespace))
                {
                    if (!xmlReader.MoveToAttribute("sourceCP"))
                        throw new FormatException("缺乏必需的属性sourceCP");

                    sourceCodePage = xmlReader.ReadContentAsInt();

                    xmlReader.MoveToElement();
                    if (!xmlReader.ReadToDescendant("sourceBin", Common.DictionaryNamespace))
                        throw new FormatException("缺乏必需的元素sourceBin");

                    len = xmlReader.ReadElementContentAsBinHex(sourceBin, 0, length);
                    if (len >= length)
                        throw new OutOfMemoryException("读取的二进制内容超出了缓冲区长度");
                    orgText = Common.GetEncodingInfo(sourceCodePage).GetEncoding().GetString(sourceBin, 0, len);
                    xmlReader.ReadEndElement();
                    xmlReader.ReadStartElement("targetText", Common.DictionaryNamespace);
                    text = xmlReader.ReadContentAsString().Replace("\n", LineBreak);
                    xmlReader.ReadEndElement();
                    result.Add(orgText, text);

                    xmlReader.ReadEndElement();
                }
            }

            return result;
        }
    }
}
