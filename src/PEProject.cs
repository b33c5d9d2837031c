using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace PETranslator
{
    /// <summary>
    /// 一个PE文件的翻译项目：资源、对资源的操作、区段中的字符串条目，保存为.pep文件，并生成翻译后的PE文件。
    /// </summary>
    public class PEProject : IDisposable
    {
        private string fileName;
        private PEFile pe;
        private PreActionSet actions;
        private Dictionary<string, List<Entry>> sections = new Dictionary<string, List<Entry>>();

        /// <summary>
        /// 在指定的PE文件上开始一个新项目。
        /// </summary>
        public PEProject(string fileName)
        {
            // The full path is what Save writes, so Open can find the PE file again from any
            // working directory.
            this.fileName = Path.GetFullPath(fileName);
            pe = new PEFile(this.fileName);
            actions = new PreActionSet(this);
        }

        public string FileName
        {
            get { return fileName; }
        }

        public PEFile PEFile
        {
            get { return pe; }
        }

        public PreActionSet Actions
        {
            get { return actions; }
        }

        /// <summary>
        /// 已分析的区段：区段名到其条目。
        /// </summary>
        public Dictionary<string, List<Entry>> Sections
        {
            get { return sections; }
        }

        /// <summary>
        /// 应用一个资源操作并记入项目。
        /// </summary>
        public void AddAction(PreResourceAction action)
        {
            // The action is applied before it is recorded, so an action that throws is never saved
            // in the project.
            action.Apply();
            actions.Add(action);
        }

        #region 读取PE文件的内容

        public byte GetByte(long offset)
        {
            return GetBytes(offset, 1)[0];
        }

        public ushort GetShort(long offset)
        {
            return BitConverter.ToUInt16(GetBytes(offset, 2), 0);
        }

        public byte[] GetBytes(long offset, int size)
        {
            byte[] buf = new byte[size];
            GetBytes(buf, offset, 0, size);
            return buf;
        }

        public int GetBytes(byte[] buf, long offset, int start, int length)
        {
            return pe.Read(buf, (uint)offset, (uint)start, (uint)length);
        }

        /// <summary>
        /// 严格按代码页解码：无效的字节会引发异常。结尾的0不属于文本。
        /// </summary>
        public string GetText(long offset, int size, int codePage)
        {
            byte[] buf = GetBytes(offset, size);
            Encoding enc = Encoding.GetEncoding(codePage, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
            int len = buf.Length;
            // Trailing zero bytes are not text. For example, 41 42 00 00 decodes from two bytes.
            while (len > 0 && buf[len - 1] == 0)
                len--;
            // For UTF-16, trimming can split a character whose high byte is 0. For example, 41 00
            // 42 00 00 00 trims to 3 bytes, and adding one back gives the 4 bytes of "AB".
            if (enc is UnicodeEncoding && len % 2 != 0)
                len++;
            return enc.GetString(buf, 0, len);
        }

        /// <summary>
        /// 从偏移处到0字节的字节数。
        /// </summary>
        public int GetAnsiStringLength(long offset)
        {
            byte[] buf = new byte[256];
            int length = 0;
            int read;
            // The file is scanned in 256-byte chunks until a read returns nothing. If no zero byte
            // is found, the count runs to the end of the file.
            while ((read = GetBytes(buf, offset + length, 0, buf.Length)) > 0)
            {
                for (int i = 0; i < read; i++)
                {
                    if (buf[i] == 0)
                        return length + i;
                }
                length += read;
            }
            return length;
        }

        /// <summary>
        /// 从偏移处到0字的字节数。
        /// </summary>
        public int GetUnicodeStringLength(long offset)
        {
            byte[] buf = new byte[256];
            int length = 0;
            int read;
            // A chunk needs at least two bytes to hold one whole 16-bit character.
            while ((read = GetBytes(buf, offset + length, 0, buf.Length)) > 1)
            {
                // Only even positions are tested, so 41 00 00 42 is not taken as a terminator.
                for (int i = 0; i + 1 < read; i += 2)
                {
                    if (buf[i] == 0 && buf[i + 1] == 0)
                        return length + i;
                }
                // An odd trailing byte is left out of the count, so the next chunk rereads it at
                // the same even alignment.
                length += read & ~1;
            }
            return length;
        }

        #endregion

        /// <summary>
        /// 分析区段：每段连续的非0字节连同其后的0字节为一个条目。
        /// </summary>
        public List<Entry> AnalyseSection(string name)
        {
            PEFile.ImageSectionHeader sec = pe.Sections[name];
            byte[] buf = GetBytes(sec.pointerToRawData, (int)sec.sizeOfRawData);
            List<Entry> list = new List<Entry>();
            int i = 0;
            // Leading zero bytes are skipped. Each entry's Size includes its trailing zeros, and
            // that is the room EncodeEntry has. For example, 41 42 00 00 43 00 gives entries of
            // size 4 and 2.
            while (i < buf.Length)
            {
                if (buf[i] == 0)
                {
                    i++;
                    continue;
                }
                int start = i;
                while (i < buf.Length && buf[i] != 0)
                    i++;
                while (i < buf.Length && buf[i] == 0)
                    i++;
                Entry entry = new Entry(this);
                entry.Offset = sec.pointerToRawData + start;
                entry.Size = i - start;
                entry.Spec = EntrySpecification.Ansi;
                list.Add(entry);
            }
            // This replaces any earlier analysis of the same section, including the translations
            // in it.
            sections[name] = list;
            return list;
        }

        #region 项目文件

        /// <summary>
        /// FindResource looks up these same attribute names, so the two methods must change
        /// together.
        /// </summary>
        internal static void WriteResourceKey(XmlWriter writer, L1ResourceDirectoryBase l1, L2ResourceDirectoryBase l2)
        {
            if (l1 is L1TypeDirectoryEntry)
                writer.WriteAttributeString("type", ((uint)((L1TypeDirectoryEntry)l1).Type).ToString());
            else
                writer.WriteAttributeString("typeName", ((L1NamedDirectoryEntry)l1).Name);
            if (l2 is L2IdEntry)
                writer.WriteAttributeString("id", ((L2IdEntry)l2).Id.ToString());
            else
                writer.WriteAttributeString("name", ((L2NamedEntry)l2).Name);
        }

        internal static bool FindResource(PEFile pe, XmlElement elem, out L1ResourceDirectoryBase l1, out L2ResourceDirectoryBase l2)
        {
            l1 = null;
            l2 = null;
            // A missing resource gives false rather than an exception; callers turn it into a
            // FormatException.
            if (pe.Resources == null)
                return false;
            if (elem.HasAttribute("type"))
                l1 = pe.Resources.GetL1TypedDir((TypeDirectoryTypes)uint.Parse(elem.GetAttribute("type")));
            else
                l1 = pe.Resources.NamedEntrylist.Find(x => x.Name == elem.GetAttribute("typeName"));
            if (l1 == null)
                return false;
            if (elem.HasAttribute("id"))
                l2 = l1.GetL2IdDir(uint.Parse(elem.GetAttribute("id")));
            else
                l2 = l1.NamedEntries.Find(x => x.Name == elem.GetAttribute("name"));
            return l2 != null;
        }

        private IEnumerable<KeyValuePair<L1ResourceDirectoryBase, L2ResourceDirectoryBase>> AllResources()
        {
            if (pe.Resources == null)
                yield break;
            // Named type directories come before ID ones, and this order is the order of the saved
            // resource elements.
            List<L1ResourceDirectoryBase> l1s = new List<L1ResourceDirectoryBase>(pe.Resources.NamedEntrylist);
            l1s.AddRange(pe.Resources.IdEntrylist);
            foreach (L1ResourceDirectoryBase l1 in l1s)
            {
                foreach (L2NamedEntry l2 in l1.NamedEntries)
                    yield return new KeyValuePair<L1ResourceDirectoryBase, L2ResourceDirectoryBase>(l1, l2);
                foreach (L2IdEntry l2 in l1.IdEntries)
                    yield return new KeyValuePair<L1ResourceDirectoryBase, L2ResourceDirectoryBase>(l1, l2);
            }
        }

        /// <summary>
        /// 保存项目文件：PE文件的路径与MD5、资源操作、修改过的资源、区段的条目。
        /// </summary>
        public void Save(string path)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(path, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("peproject");
                writer.WriteAttributeString("ver", "1.0");
                writer.WriteStartElement("pefile");
                writer.WriteAttributeString("path", fileName);
                // The MD5 is stored as Base64 so that Open can refuse a PE file that has changed
                // since saving.
                writer.WriteAttributeString("md5", Convert.ToBase64String(pe.MD5));
                writer.WriteEndElement();

                // Open replays the actions before it looks up resources, so saved resources are
                // found in the tree as the actions left it.
                writer.WriteStartElement("actions");
                foreach (PreResourceAction action in actions)
                    action.Write(writer);
                writer.WriteEndElement();

                writer.WriteStartElement("resources");
                foreach (var res in AllResources())
                {
                    foreach (LanguageDirectoryEntry lang in res.Value.Languages)
                    {
                        // Only resources whose wrapper can save and is dirty are written; the
                        // others are read again from the PE file itself.
                        if (lang.DataWrapper.CanSave && lang.DataWrapper.Dirty)
                        {
                            writer.WriteStartElement("resource");
                            WriteResourceKey(writer, res.Key, res.Value);
                            writer.WriteAttributeString("lang", lang.LangId.ToString());
                            lang.DataWrapper.Save(writer);
                            writer.WriteEndElement();
                        }
                    }
                }
                writer.WriteEndElement();

                writer.WriteStartElement("sections");
                foreach (var sec in sections)
                {
                    writer.WriteStartElement("section");
                    writer.WriteAttributeString("name", sec.Key);
                    foreach (Entry entry in sec.Value)
                    {
                        writer.WriteStartElement("entry");
                        entry.WriteXml(writer);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        /// <summary>
        /// 打开项目文件。PE文件在项目保存后被修改过时引发InvalidDataException。
        /// </summary>
        public static PEProject Open(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            XmlElement root = doc.DocumentElement;
            if (root.Name != "peproject" || root.GetAttribute("ver") != "1.0" || root["pefile"] == null)
                throw new FormatException("该文件不是有效的PETranslator项目文件。");
            // The constructor opens the PE file before the checksum check, so the catch below
            // disposes it on any later failure.
            PEProject prj = new PEProject(root["pefile"].GetAttribute("path"));
            try
            {
                // The checksum is checked first, so no action is applied to a modified file.
                if (!Common.CompareMD5(prj.pe.MD5, Convert.FromBase64String(root["pefile"].GetAttribute("md5"))))
                    throw new InvalidDataException("PE文件 " + prj.fileName + " 在项目保存之后已被修改，无法打开该项目。");

                foreach (XmlElement elem in root.SelectNodes("actions/action"))
                    prj.AddAction(PreResourceAction.Read(elem, prj.pe));

                foreach (XmlElement elem in root.SelectNodes("resources/resource"))
                {
                    L1ResourceDirectoryBase l1;
                    L2ResourceDirectoryBase l2;
                    LanguageDirectoryEntry lang = null;
                    if (FindResource(prj.pe, elem, out l1, out l2))
                        lang = l2.GetLanguage(uint.Parse(elem.GetAttribute("lang")));
                    if (lang == null)
                        throw new FormatException("项目文件中的资源在PE文件中不存在。");
                    XmlNodeReader reader = new XmlNodeReader(elem);
                    // The first Read moves onto the resource element and the second onto its first
                    // child, which holds the wrapper's saved data.
                    reader.Read();
                    if (reader.Read() && reader.NodeType == XmlNodeType.Element)
                        lang.DataWrapper.Load(reader);
                    // The wrapper is marked dirty so the resource is written again by the next
                    // Save, even when it had no child data to load.
                    lang.DataWrapper.Dirty = true;
                }

                foreach (XmlElement elem in root.SelectNodes("sections/section"))
                {
                    List<Entry> list = new List<Entry>();
                    foreach (XmlElement item in elem.SelectNodes("entry"))
                    {
                        Entry entry = new Entry(prj);
                        XmlNodeReader reader = new XmlNodeReader(item);
                        reader.Read();
                        entry.ReadXml(reader);
                        list.Add(entry);
                    }
                    // If a section name appears twice, the later list replaces the earlier one.
                    prj.sections[elem.GetAttribute("name")] = list;
                }
            }
            catch
            {
                prj.Dispose();
                throw;
            }
            return prj;
        }

        #endregion

        #region 生成PE文件

        /// <summary>
        /// 按条目的布局编码其译文，不足的部分填0。译文放不下时引发异常，消息中带有条目的偏移。
        /// </summary>
        internal static byte[] EncodeEntry(Entry entry)
        {
            // A null translation encodes as empty. This encoding uses the default fallback, so
            // characters it cannot map are replaced instead of throwing.
            byte[] text = Encoding.GetEncoding(entry.TargetCodePage).GetBytes(entry.TargetText ?? string.Empty);
            int start = 0, need = text.Length;
            switch (entry.Spec)
            {
                case EntrySpecification.Ansi:
                    // Ansi needs one terminating zero byte and WordZeroFinal needs two. The
                    // zero-filled result array supplies them.
                    need += 1;
                    break;
                case EntrySpecification.WordZeroFinal:
                    need += 2;
                    break;
                case EntrySpecification.ByteSizePrefix:
                    start = 1;
                    // A text longer than 255 bytes cannot fit the length prefix, so need is forced
                    // past any entry size. For example, a 300-byte text always fails.
                    need = text.Length > byte.MaxValue ? int.MaxValue : need + 1;
                    break;
                case EntrySpecification.WordSizePrefix:
                    start = 2;
                    need = text.Length > ushort.MaxValue ? int.MaxValue : need + 2;
                    break;
            }
            // For example, an Ansi entry of size 6 holds 5 text bytes plus the zero; 6 text bytes
            // need 7 and throw.
            if (need > entry.Size)
                throw new InvalidOperationException(string.Format("偏移 0x{0:X8} 处的译文（{1}字节）超出了条目的大小（{2}字节）。", entry.Offset, need, entry.Size));
            byte[] result = new byte[entry.Size];
            if (entry.Spec == EntrySpecification.ByteSizePrefix)
                result[0] = (byte)text.Length;
            else if (entry.Spec == EntrySpecification.WordSizePrefix)
                BitConverter.GetBytes((ushort)text.Length).CopyTo(result, 0);
            Buffer.BlockCopy(text, 0, result, start, text.Length);
            return result;
        }

        private static bool IsTranslated(Entry entry)
        {
            return !entry.Ignore && !string.IsNullOrEmpty(entry.TargetText);
        }

        /// <summary>
        /// 把条目写入一个已有的PE文件：restore为真时写回原始字节，否则写入译文（未翻译或忽略的条目跳过）。
        /// 所有条目先编码，任何一个放不下时不写入任何内容。
        /// </summary>
        public void WriteEntries(string path, IEnumerable<Entry> entries, bool restore)
        {
            // Every entry is encoded before the file is opened, so an entry that does not fit
            // throws with the file untouched.
            List<KeyValuePair<long, byte[]>> blocks = new List<KeyValuePair<long, byte[]>>();
            foreach (Entry entry in entries)
            {
                if (restore)
                    blocks.Add(new KeyValuePair<long, byte[]>(entry.Offset, entry.GetBytes()));
                else if (IsTranslated(entry))
                    blocks.Add(new KeyValuePair<long, byte[]>(entry.Offset, EncodeEntry(entry)));
            }
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.ReadWrite))
            {
                WriteBlocks(fs, blocks);
            }
        }

        private static void WriteBlocks(Stream fs, List<KeyValuePair<long, byte[]>> blocks)
        {
            foreach (var block in blocks)
            {
                // Blocks are written at raw file offsets in list order, so where blocks overlap
                // the later one wins.
                fs.Seek(block.Key, SeekOrigin.Begin);
                fs.Write(block.Value, 0, block.Value.Length);
            }
        }

        /// <summary>
        /// 生成翻译后的PE文件：复制源文件，写入各区段中已翻译的条目，再写入资源。失败时不留下目标文件。
        /// </summary>
        public void Build(string target)
        {
            List<KeyValuePair<long, byte[]>> blocks = new List<KeyValuePair<long, byte[]>>();
            // Entries are encoded before the copy, so an entry that does not fit leaves no target
            // file at all.
            foreach (List<Entry> list in sections.Values)
            {
                foreach (Entry entry in list)
                {
                    if (IsTranslated(entry))
                        blocks.Add(new KeyValuePair<long, byte[]>(entry.Offset, EncodeEntry(entry)));
                }
            }
            // An existing target is overwritten, and the catch below deletes it if a later step
            // fails.
            File.Copy(fileName, target, true);
            try
            {
                using (FileStream fs = new FileStream(target, FileMode.Open, FileAccess.ReadWrite))
                {
                    WriteBlocks(fs, blocks);
                    // Section entries are written before the resources are merged into the same
                    // stream.
                    pe.MergeResources(fs);
                }
            }
            catch
            {
                File.Delete(target);
                throw;
            }
        }

        #endregion

        public void Dispose()
        {
            pe.Dispose();
        }
    }
}
