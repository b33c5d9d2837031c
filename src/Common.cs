/*
 * Shared helpers for the translator. The static constructor builds a table of characters that
 * MakeXMLSafeString replaces before text is written to XML. Other methods read and write UTF-16
 * strings through BinaryReader and BinaryWriter and skip the stream ahead to word or dword
 * boundaries. SaveDictionary and LoadDictionary write and read the same dictionary XML layout
 * under DictionaryNamespace. The class also holds file-dialog filters, a language ID table with
 * display names, and a lazily sorted encoding list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using PETranslator.ResWrapper;

namespace PETranslator
{
    static class Common
    {
        // xml命名空间
        public static string DictionaryNamespace = "http://schemas.pet-translator.example/pet/dictionary";
        public static string DialogSchemaNamespace = "http://schemas.pet-translator.example/pet/dialogSchema";

        // 不能映射到XML字符的非Unicode代码页单字节字符
        internal static char[] invalidXMLChars;
        /// <summary>
        /// Runs once, before any member of Common is used, so invalidXMLChars is full before
        /// MakeXMLSafeString scans it. Each byte is decoded on its own with Encoding.Default, so
        /// the table holds whatever that code page gives for control bytes 0x00–0x1F and high bytes
        /// 0x80–0xFF.
        /// </summary>
        static unsafe Common()
        {
            // The two loops add 32 and 128 entries, so index ends at exactly 160, the array
            // length.
            invalidXMLChars = new char[32 + 128];
            int index = 0;
            // 控制字符
            for (int i = 0; i < 32; i++)
            {
                byte ch = (byte)i;
                char cwc;
                System.Text.Encoding.Default.GetChars(&ch, 1, &cwc, 1);
                invalidXMLChars[index++] = cwc;
            }
            // 0x80-0xff
            for (int i = 0x80; i <= 0xff; i++)
            {
                byte ch = (byte)i;
                char cwc;
                System.Text.Encoding.Default.GetChars(&ch, 1, &cwc, 1);
                invalidXMLChars[index++] = cwc;
            }
        }

        // 比较两个MD5值是否相同
        internal static bool CompareMD5(byte[] p1, byte[] p2)
        {
            // Anything other than two non-null 16-byte arrays throws instead of returning false;
            // otherwise it returns false at the first differing byte.
            if (p1 == null || p2 == null || p1.Length != p2.Length || p1.Length != 16)
                throw new ArgumentException("");
            for (int i = 0; i < p1.Length; i++)
            {
                if (p1[i] != p2[i])
                    return false;
            }
            return true;
        }

        // 对安全字符串进行重置，以免其中的非法字符导致写入xml错误
        // 此过程转换的字符无法还原
        internal static string MakeXMLSafeString(string text)
        {
            // Works on a StringBuilder so characters are replaced in place and the length never
            // changes. Each '-' becomes '_', and each character found in invalidXMLChars becomes
            // '?'. For example, "IDC-OK" becomes "IDC_OK". Every other character costs a scan of
            // up to 160 entries.
            StringBuilder sb = new StringBuilder(text);
            for (int i = 0; i < sb.Length; i++)
            {
                char ch = sb[i];
                if (ch == '-') sb[i] = '_';                     // 对于XML名称中-是非法的,但在RC中大量-符号被使用
                else
                    for (int j = 0; j < invalidXMLChars.Length; j++)
                    {
                        if (ch == invalidXMLChars[j])
                        {
                            sb[i] = '?';
                            break;
                        }
                    }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Filled on first read, sorted by DisplayName with string.CompareTo, then cached, so every
        /// caller gets the same sorted array.
        /// </summary>
        internal static EncodingInfo[] Encodings
        {
            get
            {
                if (encodings == null)
                {
                    encodings = Encoding.GetEncodings();
                    Array.Sort<EncodingInfo>(encodings, delegate(EncodingInfo a, EncodingInfo b)
                    {
                        return a.DisplayName.CompareTo(b.DisplayName);
                    }
                    );
                }
                return encodings;
            }
        }
        internal static EncodingInfo[] encodings;

        // 取得指定代码页的信息
        public static EncodingInfo GetEncodingInfo(int codePage)
        {
            // Reading Encodings in the loop condition fills the cache before encodings[i] is
            // indexed. This is a linear search, and a code page with no match throws
            // ArgumentOutOfRangeException.
            for (int i = 0; i < Encodings.Length; i++)
            {
                if (encodings[i].CodePage == codePage)
                    return Encodings[i];
            }
            throw new ArgumentOutOfRangeException("codePage");
        }

        /// <summary>
        /// Dialog filter strings: display text and pattern alternate, separated by '|', and several
        /// patterns in one entry are joined with ';'.
        /// </summary>
        internal static string FilterExeDll = "应用程序，动态链接库|*.exe;*.dll;*.ocx|应用程序(*.exe)|*.exe|动态链接库(*.dll)|*.dll|ActiveX控件(*.ocx)|*.ocx|所有文件(*.*)|*.*";
        internal static string FilterPEProject = "PETranslator项目文件(*.pep)|*.pep";
        internal static string FilterDictionary = "PETranslator字典文件(*.ped)|*.ped";
        internal static string FilterDialog = "PETranslator对话框模式文件(*.pds)|*.pds";

        // 空字符串,用于序列化用
        internal static readonly ushort[] unicodeEmptyString = new ushort[1];

        // 语言Id,用于序列化用
        internal static readonly uint[] langs = new uint[]{
        0x0000, 0x0400, 0x0401, 0x0402, 0x0403, 0x0404, 0x0804,
        0x0405, 0x0406, 0x0407, 0x0807, 0x0408, 0x0409, 0x0809,
        0x0c09, 0x1009, 0x040a, 0x080a, 0x0c0a, 0x040b, 0x040c,
        0x080c, 0x0c0c, 0x100c, 0x040d, 0x040e, 0x040f, 0x0410,
        0x0810, 0x0411, 0x0412, 0x0413, 0x0813, 0x0414, 0x0814,
        0x0415, 0x0416, 0x0816, 0x0417, 0x0418, 0x0419, 0x041a,
        0x081a, 0x041b, 0x041c, 0x041d, 0x041e, 0x041f, 0x0420,
        0x0421};

        /// <summary>
        /// Gives a Chinese display name for each id listed in langs, for example 0x0804 returns
        /// 中文（中国）; any other id gets the unknown-language text. A new language must be added both
        /// to langs and to this switch.
        /// </summary>
        internal static string GetLangName(uint langId)
        {
            switch (langId)
            {
                case 0x0000: return "中性";
                case 0x0400: return "默认";
                case 0x0401: return "阿拉伯语（沙特阿拉伯）";
                case 0x0402: return "保加利亚语";
                case 0x0403: return "加泰隆语";
                case 0x0404: return "中文（台湾）";
                case 0x0804: return "中文（中国）";
                case 0x0405: return "捷克语";
                case 0x0406: return "丹麦语";
                case 0x0407: return "德语（德国）";
                case 0x0807: return "德语（瑞士）";
                case 0x0408: return "希腊语";
                case 0x0409: return "英语（美国）";
                case 0x0809: return "英语（英国）";
                case 0x0c09: return "英语（澳大利亚）";
                case 0x1009: return "英语（加拿大）";
                case 0x040a: return "西班牙语（传统）";
                case 0x080a: return "西班牙语（墨西哥）";
                case 0x0c0a: return "西班牙语（国际）";
                case 0x040b: return "芬兰语";
                case 0x040c: return "法语（法国）";
                case 0x080c: return "法语（比利时）";
                case 0x0c0c: return "法语（加拿大）";
                case 0x100c: return "法语（瑞士）";
                case 0x040d: return "希伯来语";
                case 0x040e: return "匈牙利语";
                case 0x040f: return "冰岛语";
                case 0x0410: return "意大利语（意大利）";
                case 0x0810: return "意大利语（瑞士）";
                case 0x0411: return "日语";
                case 0x0412: return "朝鲜语";
                case 0x0413: return "荷兰语（荷兰）";
                case 0x0813: return "荷兰语（比利时）";
                case 0x0414: return "挪威语（伯克梅尔）";
                case 0x0814: return "挪威语（尼诺斯克）";
                case 0x0415: return "波兰语";
                case 0x0416: return "葡萄牙语（巴西）";
                case 0x0816: return "葡萄牙语（葡萄牙）";
                case 0x0417: return "罗曼什语（瑞士）";
                case 0x0418: return "罗马尼亚语";
                case 0x0419: return "俄语";
                case 0x041a: return "克罗地亚语";
                case 0x081a: return "塞尔维亚语（拉丁）";
                case 0x041b: return "斯洛伐克语";
                case 0x041c: return "阿尔巴尼亚语";
                case 0x041d: return "瑞典语";
                case 0x041e: return "泰语";
                case 0x041f: return "土耳其语";
                case 0x0420: return "乌都语";
                case 0x0421: return "印度尼西亚语";
            }
            return "(未知语言)";
        }

        // 将Unicode字符串转换为字节数组
        internal static ushort[] ToUnicodeBytes(string value)
        {
            // Null or empty input returns the shared one-element unicodeEmptyString, which is a
            // lone terminator. Otherwise the array is one element longer than the string and its
            // last element stays 0. For example, "OK" gives {'O','K',0}.
            if (string.IsNullOrEmpty(value)) return unicodeEmptyString;

            ushort[] tmp = new ushort[value.Length + 1];
            // BlockCopy counts bytes, two for each character.
            Buffer.BlockCopy(value.ToCharArray(), 0, tmp, 0, value.Length * 2);
            return tmp;
        }

        // 向流中写入一个Unicode字符串(0结尾)
        internal unsafe static void WriteUnicodeString(string text, BinaryWriter bw)
        {
            // Writes each UTF-16 code unit as a little-endian ushort, then a 0 terminator. "AB"
            // takes 6 bytes; null or empty writes only the 2-byte terminator.
            // GetUnicodeString(BinaryReader) reads this layout back.
            if (string.IsNullOrEmpty(text))
            {
                bw.Write((ushort)0);
                return;
            }

            fixed (char* p = text)
            {
                for (int i = 0; i < text.Length; i++)
                    bw.Write((ushort)p[i]);
                bw.Write((ushort)0);
            }
        }

        // 从流里面读取一个Unicode字符串
        // 假定当前位置处于字符串的起始点
        public unsafe static string GetUnicodeString(BinaryReader br)
        {
            // Two passes: the first counts code units up to the terminator, then the reader seeks
            // back and copies them into a string of exactly that length. The stream must be
            // seekable. On return, the position is just past the terminator.
            long start = br.BaseStream.Position;

            int len = 0;
            ushort tmp;
            while ((tmp = br.ReadUInt16()) != 0) len++;     // 获得长度
            br.BaseStream.Seek(start, SeekOrigin.Begin);

            // The spaces only reserve len characters; the fixed pointer overwrites every one of
            // them in the second pass.
            string str = new string(' ', len);        // 创建

            fixed (char* p = str)
            {
                char* ptr = p;
                while ((tmp = br.ReadUInt16()) != 0)
                    *ptr++ = (char)tmp;
            }
            return str;
        }

        // 从流中读取指定长度的Unicode字符串
        // 假定当前位置处于字符串的起始点
        // 且不带0结尾
        public static string GetUnicodeString(BinaryReader br, int length)
        {
            // Reads exactly length code units and no terminator, so any zero code units inside the
            // range stay in the string.
            StringBuilder sb = new StringBuilder(length);
            for (int i = 0; i < length; i++)
                sb.Append((char)br.ReadUInt16());
            return sb.ToString();
        }

        /// <summary>
        /// After the terminated string, skips to the next multiple of 4 only when alignDword is
        /// true. For example, if the string ends at position 0x1A, 0x1A % 4 = 2, so it seeks 2
        /// bytes to 0x1C.
        /// </summary>
        public static string GetUnicodeString(BinaryReader br, bool alignDword)
        {
            String result = GetUnicodeString(br);
            int endPadding = (int)(br.BaseStream.Position % 4);
            if (endPadding != 0)
            {
                if (alignDword)
                {
                    br.BaseStream.Seek(4 - endPadding, SeekOrigin.Current);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the bytes skipped, 0 to 3, counted from stream position 0. For example, position
        /// 13 gives 13 % 4 = 1, so padding is 3 and the new position is 16.
        /// </summary>
        public static int AlignToDword(Stream stream)
        {
            int padding = (int)(stream.Position % 4);
            if (padding != 0)
            {
                padding = 4 - padding;
                stream.Seek(padding, SeekOrigin.Current);
            }
            return padding;
        }

        /// <summary>
        /// Same as AlignToDword with a 2-byte boundary, so it skips 0 or 1 bytes.
        /// </summary>
        public static int AlignToWord(Stream stream)
        {
            int padding = (int)(stream.Position % 2);
            if (padding != 0)
            {
                padding = 2 - padding;
                stream.Seek(padding, SeekOrigin.Current);
            }
            return padding;
        }

        // 保存字典到指定的流
        public static void SaveDictionary(Stream stream, List<DictionaryEntry> dic)
        {
            // Writes indented XML in the order pedictionary (ver="1.0"), then wchardic, then one
            // dic element per entry in list order. Elements use DictionaryNamespace but the hint,
            // src and dest attributes have no namespace, which is what LoadDictionary reads. With
            // default settings, closing the writer leaves the stream open.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            XmlWriter writer = XmlWriter.Create(stream, settings);
            writer.WriteStartDocument();

            writer.WriteComment("字典定义，请勿手工修改此文件");
            writer.WriteStartElement("pedictionary", DictionaryNamespace);
            writer.WriteAttributeString("ver", "1.0");
            writer.WriteStartElement("wchardic", DictionaryNamespace);
            foreach (DictionaryEntry entry in dic)
            {
                writer.WriteStartElement("dic", DictionaryNamespace);
                // No WriteEndAttribute is needed, because the next WriteStartAttribute or
                // WriteEndElement closes the open attribute.
                writer.WriteStartAttribute("hint");
                writer.WriteValue(entry.Hint);
                writer.WriteStartAttribute("src");
                writer.WriteValue(entry.Source);
                writer.WriteStartAttribute("dest");
                writer.WriteValue(entry.Destination);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndElement();           // pedictionary
            writer.WriteEndDocument();
            writer.Close();
        }

        // 从流读取出字典有关的部分
        public static void LoadDictionary(Stream st, List<DictionaryEntry> dic)
        {
            // Errors in the root or its version throw before dic.Clear(), so the caller's list is
            // kept in those cases. A missing wchardic or a wchardic with no dic children leaves
            // dic empty without an error.
            using (XmlReader reader = XmlReader.Create(st))
            {
                if (!reader.ReadToFollowing("pedictionary", Common.DictionaryNamespace))
                    throw new FormatException("未能找到字典根元素pedictionary");
                if (!reader.MoveToAttribute("ver") || reader.Value != "1.0")
                    throw new FormatException("未能找到必须的属性ver或者版本号未知。");
                // Returns from the ver attribute to the element, so ReadToDescendant searches that
                // element's children.
                reader.MoveToElement();

                dic.Clear();
                if (reader.ReadToDescendant("wchardic", Common.DictionaryNamespace))        // 读取Unicode字典
                {
                    if (!reader.ReadToDescendant("dic", Common.DictionaryNamespace))
                        return;

                    do          // 读取替换条目
                    {
                        DictionaryEntry entry = new DictionaryEntry();
                        // Reads attributes by the same names SaveDictionary writes; hint is parsed
                        // as an int.
                        reader.MoveToAttribute("hint");
                        entry.Hint = reader.ReadContentAsInt();
                        reader.MoveToAttribute("src");
                        entry.Source = reader.ReadContentAsString();
                        reader.MoveToAttribute("dest");
                        entry.Destination = reader.ReadContentAsString();
                        dic.Add(entry);

                    } while (reader.ReadToNextSibling("dic", Common.DictionaryNamespace));
                }
            }
        }

        /// <summary>
        /// Parses length hex digits from p[start] on, ignoring case. Each digit shifts result left
        /// by 4 bits, so "1A" gives 1, then 0x10 | 0xA = 26. A non-hex character still shifts but
        /// adds nothing, and digits past the eighth push the earliest ones out of the 32 bits.
        /// </summary>
        internal static uint GetUIntFromUnicode(char[] p, int start, int length)
        {
            uint result = 0;
            for (int i = 0; i < length; i++)
            {
                char ch = char.ToLowerInvariant(p[i + start]);
                result <<= 4;
                if (ch >= '0' && ch <= '9')
                    result |= (uint)(ch - '0');
                else if (ch >= 'a' && ch <= 'f')
                    result |= (uint)((ch - 'a') + 10);
            }
            return result;
        }
    }
}
