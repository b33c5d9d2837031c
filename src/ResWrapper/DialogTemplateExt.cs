/*
 * Parses a binary extended dialog template and keeps each editable value twice: an original, and a
 * replacement that starts equal to it. GetData turns the dialog back into bytes. It takes the
 * header, menu and window class from the originals and the position, size, title and font from the
 * replacements, and each child item writes its own part. SaveSchema and Save write the replacement
 * values to XML, and LoadSchema and Load read them back. Loading requires the srctitle attribute
 * to match the original title and pairs item elements with child items by position. Setting an
 * original-value property also resets its replacement, while the New* setters change only the
 * replacement.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;

namespace PETranslator.ResWrapper
{
    /// <summary>
    /// 对话框模板扩展类。提供扩展的组件支持。
    /// </summary>
    public class DialogTemplateExt : IDialogTemplate, IResourceDataWrapper, INewText
    {
        /// <summary>
        /// 原始数据。
        /// </summary>
        private byte[] srcData = null;

        /// <summary>
        /// 帮助ID。
        /// </summary>
        private uint helpID = 0;

        /// <summary>
        /// 扩展样式。
        /// </summary>
        private uint exStyle = 0;

        /// <summary>
        /// 样式。
        /// </summary>
        private DialogStyle style = 0;

        /// <summary>
        /// X坐标。
        /// </summary>
        private short x = 0;

        /// <summary>
        /// Y坐标。
        /// </summary>
        private short y = 0;

        /// <summary>
        /// 宽度。
        /// </summary>
        private short cx = 0;

        /// <summary>
        /// 高度。
        /// </summary>
        private short cy = 0;

        /// <summary>
        /// 菜单。
        /// </summary>
        private DialogMenu menu = null;

        /// <summary>
        /// 窗对象类型。
        /// </summary>
        private WindowClass winClass = null;

        /// <summary>
        /// 标题栏文本。
        /// </summary>
        private string title = null;

        /// <summary>
        /// 字体。
        /// </summary>
        private FontInfo font = null;

        /// <summary>
        /// 子组件列表。
        /// </summary>
        private List<IDialogItemTemplate> items = new List<IDialogItemTemplate>();

        /// <summary>
        /// 替换X坐标。
        /// </summary>
        private short newX = 0;

        /// <summary>
        /// 替换Y坐标。
        /// </summary>
        private short newY = 0;

        /// <summary>
        /// 替换宽度。
        /// </summary>
        private short newWidth = 0;

        /// <summary>
        /// 替换字体。
        /// </summary>
        private FontInfo newFont = null;

        /// <summary>
        /// 替换高度。
        /// </summary>
        private short newHeight = 0;

        /// <summary>
        /// 替换标题文本。
        /// </summary>
        private string newTitle = null;

        /// <summary>
        /// 是否拷贝。
        /// </summary>
        private bool isCopy = false;

        /// <summary>
        /// 是否脏数据。
        /// </summary>
        private bool isDirty = false;        

        /// <summary>
        /// 从资源数据加载对话框。
        /// </summary>
        /// <param name="data">资源数据。</param>
        public DialogTemplateExt(byte[] data)
            : this(new BinaryReader(new MemoryStream(data)))
        {
            // The parse has already run in the chained constructor by this point, so a malformed
            // buffer throws before any instance exists. The unchanged input bytes are kept so that
            // MakeCopy can parse them again.
            this.srcData = data;
        }

        /// <summary>
        /// 从二进制读取器加载数据。
        /// </summary>
        /// <param name="br"></param>
        private DialogTemplateExt(BinaryReader br)
        {
            // An extended template begins with version word 1 followed by 0xFFFF. Because ||
            // short-circuits, the second word is read only when the first one equals 1.
            if (br.ReadUInt16() != 1 || br.ReadUInt16() != 0xFFFF)
            {
                throw new ArgumentException("菜单版本或签名错误");
            }

            HelpID = br.ReadUInt32();
            ExtendedStyle = br.ReadUInt32();
            Style = (DialogStyle)br.ReadUInt32();

            // The count sits here in the header, but the items themselves follow the title and
            // font. GetData writes items.Count in its place instead of this value.
            UInt16 itemCount = br.ReadUInt16();

            // The chained assignment gives the original and the replacement the same starting
            // value, so an unedited dialog writes back its own geometry.
            newX = x = br.ReadInt16();
            newY = y = br.ReadInt16();
            newWidth = cx = br.ReadInt16();
            newHeight = cy = br.ReadInt16();

            // A marker of 0 means there is no menu, and 0xFFFF means a 16-bit ordinal follows. Any
            // other value is the first UTF-16 character of a null-terminated name.
            UInt16 marker = br.ReadUInt16();

            if (marker == 0)
                menu = null;
            else if (marker == 0xFFFF)
            {
                ushort ordinalId = br.ReadUInt16();
                menu = new DialogMenu(ordinalId);
            }
            else
            {
                // In the name case the marker word is really the first character of the name, so
                // the stream steps back 2 bytes to read it again as part of the string. The
                // underlying MemoryStream supports seeking.
                br.BaseStream.Seek(-2, SeekOrigin.Current);
                string menuName = Common.GetUnicodeString(br);
                menu = new DialogMenu(menuName);
            }

            // The window class uses the same three-way encoding as the menu: 0 for none, 0xFFFF
            // plus an ordinal, or an inline name.
            marker = br.ReadUInt16();

            if (marker == 0)
                winClass = null;
            else if (marker == 0xFFFF)
            {
                ushort classId = br.ReadUInt16();
                // The ordinal is cast to the predefined class enumeration, and GetData writes it
                // back through WinClassId.
                winClass = new WindowClass((PredefinedWindowClassType)classId);
            }
            else
            {
                br.BaseStream.Seek(-2, SeekOrigin.Current);
                string className = Common.GetUnicodeString(br);
                winClass = new WindowClass(className);
            }

            // The title string is always present in the template and also seeds the replacement
            // title.
            newTitle = title = Common.GetUnicodeString(br);

            // The font block exists only when either font style flag is set. GetData checks the
            // same condition, so reading and writing stay symmetric.
            if ((Style & DialogStyle.DS_SETFONT) != 0 || (Style & DialogStyle.DS_SHELLFONT) != 0)
            {
                FontInfo fInfo = new FontInfo();
              
                fInfo.Pointsize = br.ReadUInt16();
                fInfo.Weight = (FontWeight)br.ReadUInt16();
                fInfo.Italic = br.ReadBoolean();
                fInfo.Charset = (CharSet)br.ReadByte();
                fInfo.Typeface = Common.GetUnicodeString(br);

                // The Font setter assigns the same object to both font and newFont. newFont is
                // then replaced with a clone so that edits to the replacement font leave the
                // original untouched, and this only works because the clone comes after the
                // setter.
                this.Font = fInfo;
                this.newFont = (FontInfo)fInfo.Clone();

            }

            items.Clear();

            // Items start on a 4-byte boundary. The alignment is measured from the stream
            // position, and the stream starts at the first byte of the resource.
            Common.AlignToDword(br.BaseStream);

            // Each DialogItemTemplateExt constructor consumes its own bytes from the shared
            // reader. The resulting order is the one LoadSchemaInner relies on when it matches
            // item elements by position.
            for (int i = 0; i < itemCount; i++)
            {
                items.Add(new DialogItemTemplateExt(br));
            }

        }


        /// <summary>
        /// 获取当前对话框的最新数据。
        /// </summary>
        /// <returns>最新数据。</returns>
        public byte[] GetData()
        {

            using (MemoryStream stm = new MemoryStream())
            {

                // The writer writes into stm, and ToArray at the end returns everything written so
                // far.
                BinaryWriter bw = new BinaryWriter(stm);

                // This is the same version and signature pair the constructor checks, so the
                // output can be parsed again.
                bw.Write((ushort)1);
                bw.Write((ushort)0xFFFF);
                bw.Write(helpID);
                bw.Write(exStyle);
                bw.Write((uint)style);

                // The count comes from the current list, so items added to or removed from Items
                // change what is written.
                bw.Write((ushort)items.Count);

                // The replacement geometry is written; the original x, y, cx and cy values never
                // reach the output.
                bw.Write(NewX);
                bw.Write(newY);
                bw.Write(NewWidth);
                bw.Write(NewHeight);

                if (menu == null)
                {
                    bw.Write((ushort)0);
                }
                else if (!menu.IsOrdinalId)
                {
                    // A named menu is written as its string alone, and its first character takes
                    // the place of the marker the parser tests.
                    Common.WriteUnicodeString(menu.MenuName, bw);
                }
                else
                {
                    bw.Write((ushort)0xFFFF);
                    bw.Write(menu.OrdinalId);
                }

                // This reverses the parser's class encoding: 0 for no class, 0xFFFF plus the
                // ordinal for a predefined class, or the class name.
                if (winClass == null)
                {
                    bw.Write((ushort)0);
                }
                else if (winClass.IsPredefined)
                {
                    bw.Write((ushort)0xFFFF);
                    bw.Write((ushort)winClass.WinClassId);
                }
                else
                {
                    Common.WriteUnicodeString(winClass.ClassName, bw);
                }

                // The replacement title is written, so a translated title ends up in the output
                // bytes.
                Common.WriteUnicodeString(newTitle, bw);

                // Whenever a font flag is set, a font must be written, and only newFont is
                // consulted. If NewFont has been set to null, the method throws instead.
                if ((style & DialogStyle.DS_SETFONT) != 0 || (style & DialogStyle.DS_SHELLFONT) != 0)
                {
                    if (newFont != null)
                    {
                        bw.Write(newFont.Pointsize);
                        bw.Write((ushort)newFont.Weight);
                        bw.Write(newFont.Italic);
                        bw.Write((byte)newFont.Charset);
                        Common.WriteUnicodeString(newFont.Typeface, bw);
                    }
                    else
                        throw new PEFormatException("对话框 " + title + " 使用了用户字体，但是未提供字体信息。");
                }

                // Each item appends its own encoding to the same writer in list order, after the
                // dialog header.
                for (ushort i = 0; i < items.Count; i++)
                {
                    items[i].SaveUpdate(bw);
                }

                return stm.ToArray();

            }

        }


        /// <summary>
        /// 获取或设置该对话框的样式。
        /// </summary>
        [Category("原始内容")]
        [DisplayName("对话框样式")]
        [ReadOnly(true)]
        public DialogStyle Style { get => style; set => style = value; }

        /// <summary>
        /// 获取或设置该对话框的扩展样式。
        /// </summary>
        [Category("原始内容")]
        [DisplayName("扩展样式")]
        [ReadOnly(true)]
        public uint ExtendedStyle { get => exStyle; set => exStyle = value; }

        /// <summary>
        /// 获取或设置对话框X坐标。
        /// </summary>
        [Category("原始内容")]
        [DisplayName("X坐标")]
        [ReadOnly(true)]
        public short X
        {
            get => x;
            // Assigning an original value also overwrites the replacement and discards any edit
            // made through NewX. The Y, Width, Height, Title and Font setters behave the same way.
            set { newX = x = value; }
        }

        /// <summary>
        /// The "目标内容" properties carry no ReadOnly attribute, so a PropertyGrid lets users edit
        /// them. The "原始内容" properties are shown read-only in the grid.
        /// </summary>
        [Category("目标内容")]
        [DisplayName("替换X坐标")]
        public short NewX
        {
            get => newX;
            set
            {
                newX = value;
            }
        }

        [Category("目标内容")]
        [DisplayName("替换Y坐标")]
        public short NewY
        {
            get => newY;
            set
            {
                newY = value;
            }
        }

        /// <summary>
        /// 获取或设置对话框Y坐标。
        /// </summary>
        [Category("原始内容")]
        [DisplayName("Y坐标")]
        [ReadOnly(true)]
        public short Y
        {
            get => y;
            set { newY = y = value; }
        }

        [Category("目标内容")]
        [DisplayName("替换宽度")]
        public short NewWidth
        {
            get => newWidth;
            set {
                newWidth = value;
            }
        }

        /// <summary>
        /// 获取或设置对话框的宽度。
        /// </summary>
        [Category("原始内容")]
        [DisplayName("宽度")]
        [ReadOnly(true)]
        public short Width
        {
            get => cx;
            set { newWidth = cx = value; }
        }

        [Category("目标内容")]
        [DisplayName("替换高度")]
        public short NewHeight
        {
            get => newHeight;
            set
            {
                newHeight = value;
            }
        }

        /// <summary>
        /// 获取或设置对话框的高度。
        /// </summary>
        [Category("原始内容")]
        [DisplayName("高度")]
        [ReadOnly(true)]
        public short Height
        {
            get => cy;
            set { newHeight = cy = value; }
        }

        [Category("目标内容")]
        [DisplayName("替换标题")]
        public string NewTitle
        {
            get => newTitle;
            set
            {
                newTitle = value;
            }
        }

        /// <summary>
        /// 获取或设置对话框标题。
        /// </summary>
        [Category("原始内容")]
        [DisplayName("标题")]
        [ReadOnly(true)]
        public string Title
        {
            get => title;
            set { newTitle = title = value; }
        }

        [Category("目标内容")]
        [DisplayName("替换字体")]
        public FontInfo NewFont
        {
            get => newFont;
            set
            {
                newFont = value;
            }
        }

        /// <summary>
        /// 获取对话框字体。
        /// </summary>
        [Category("原始内容")]
        [DisplayName("字体")]
        [ReadOnly(true)]
        public FontInfo Font
        {
            get => font;
            // Unlike the constructor, this setter makes newFont the same object as font, so
            // changing members of NewFont afterwards also changes Font.
            set { newFont = font = value; }
        }

        /// <summary>
        /// 获取或设置对话框帮助ID。
        /// </summary>
        [Category("原始内容")]
        [DisplayName("帮助ID")]
        [ReadOnly(true)]
        public uint HelpID { get => helpID; set => helpID = value; }

        /// <summary>
        /// 获取子组件列表。
        /// </summary>
        [Browsable(false)]
        public List<IDialogItemTemplate> Items => items;

        /// <summary>
        /// 获取子组件数量。
        /// </summary>
        [Category("原始内容")]
        [DisplayName("项目数")]
        [ReadOnly(true)]
        public int ItemCount => items.Count;

        /// <summary>
        /// 获取对话框菜单。
        /// </summary>
        [Category("原始内容")]
        [DisplayName("菜单")]
        [ReadOnly(true)]
        public DialogMenu Menu => menu;

        /// <summary>
        /// 获取对话框窗口类型。
        /// </summary>
        [Category("原始内容")]
        [DisplayName("窗体类")]
        [ReadOnly(true)]
        public WindowClass WindowClass => winClass;

        /// <summary>
        /// These are the bytes passed to the public constructor, and edits made to this object do
        /// not change them.
        /// </summary>
        [Browsable(false)]
        public byte[] SourceData => srcData;

        /// <summary>
        /// 将当前对话框的描述符以模式保存到流中。
        /// </summary>
        /// <param name="stream">输出流。</param>
        public void SaveSchema(Stream stream)
        {
            // Indented output keeps the schema readable. With the default settings the caller's
            // stream is left open after Close.
            XmlWriterSettings xws = new XmlWriterSettings();
            xws.Indent = true;
            XmlWriter xw = XmlWriter.Create(stream, xws);

            xw.WriteStartDocument();
            xw.WriteComment("PETranslator对话框模式定义，请勿手工修改此文件");
            // LoadSchema looks for this root element and namespace and requires ver to be exactly
            // "1.0".
            xw.WriteStartElement("petDialogSchema", Common.DialogSchemaNamespace);
            xw.WriteAttributeString("ver", "1.0");
            WriteSchemaInner(xw);
            xw.WriteEndElement();
            xw.WriteEndDocument();
            xw.Close();
        }

        /// <summary>
        /// 在模式编写器中将对话框描述符的内容写入到当前模式编写器中。
        /// </summary>
        /// <param name="writer">模式编写器。</param>
        private void WriteSchemaInner(XmlWriter writer)
        {
            // srctitle holds the original title, which LoadSchemaInner compares to tell whether
            // the schema belongs to this dialog. title holds the replacement.
            writer.WriteStartElement("dialog", Common.DialogSchemaNamespace);
            // Starting the next attribute or element implicitly closes the current attribute, so
            // no explicit end call is needed.
            writer.WriteStartAttribute("srctitle");
            writer.WriteValue(this.Title);
            writer.WriteStartAttribute("title");
            writer.WriteValue(this.NewTitle);

            // Only the replacement rectangle is stored; the original geometry is always taken from
            // the binary data.
            writer.WriteStartElement("rectangle", Common.DialogSchemaNamespace);
            writer.WriteStartAttribute("x");
            writer.WriteValue(this.newX);
            writer.WriteStartAttribute("y");
            writer.WriteValue(this.newY);
            writer.WriteStartAttribute("cx");
            writer.WriteValue(this.newWidth);
            writer.WriteStartAttribute("cy");
            writer.WriteValue(this.newHeight);
            writer.WriteEndElement();

            // The font element is written without its own namespace, so it takes the default one
            // in scope, which is the namespace LoadSchemaInner checks for.
            if (this.newFont != null)
            {
                writer.WriteStartElement("font");
                writer.WriteStartAttribute("typeface");
                writer.WriteValue(this.newFont.Typeface);
                writer.WriteStartAttribute("size");
                writer.WriteValue(this.newFont.Pointsize);
                writer.WriteStartAttribute("charset");
                // Charset and weight are written as plain numbers, and the loader reads them back
                // as integers before casting them to the enumerations.
                writer.WriteValue((byte)this.newFont.Charset);
                writer.WriteStartAttribute("weight");
                writer.WriteValue((ushort)this.newFont.Weight);
                writer.WriteStartAttribute("italic");
                writer.WriteValue(this.newFont.Italic);
                writer.WriteEndElement();
            }

            // Items are written in list order, which is the order the loader uses to pair them
            // back up.
            writer.WriteStartElement("items", Common.DialogSchemaNamespace);

            foreach (IDialogItemTemplate item in this.Items)
            {
                writer.WriteStartElement("item", Common.DialogSchemaNamespace);
                writer.WriteStartAttribute("id");
                writer.WriteValue(item.Id);

                // The title attribute is left out when the replacement is null or empty, and the
                // loader then leaves that item's NewTitle as it is.
                if (!String.IsNullOrEmpty(item.NewTitle))
                {
                    writer.WriteStartAttribute("title");
                    writer.WriteValue(item.NewTitle);
                }

                writer.WriteStartElement("rectangle", Common.DialogSchemaNamespace);
                writer.WriteStartAttribute("x");
                writer.WriteValue(item.NewX);
                writer.WriteStartAttribute("y");
                writer.WriteValue(item.NewY);
                writer.WriteStartAttribute("cx");
                writer.WriteValue(item.NewWidth);
                writer.WriteStartAttribute("cy");
                writer.WriteValue(item.NewHeight);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// 从流中加载模式并附加到当前对话框描述符中。
        /// </summary>
        /// <param name="stream">输入流。</param>
        public void LoadSchema(Stream stream)
        {
            // ReadToFollowing searches forward through the document for the root, so leading
            // content such as the comment is skipped.
            using (XmlReader reader = XmlReader.Create(stream))
            {
                if (!reader.ReadToFollowing("petDialogSchema", Common.DialogSchemaNamespace))
                    throw new FormatException("未能找到字典根元素petDialogSchema");

                if (!reader.MoveToAttribute("ver") || reader.Value != "1.0")
                    throw new FormatException("未能找到必须的属性ver或者版本号未知。");

                // After reading ver the reader sits on an attribute, so it returns to the element
                // before searching its descendants.
                reader.MoveToElement();

                // If there is no dialog element, the method returns without changing anything.
                if (reader.ReadToDescendant("dialog", Common.DialogSchemaNamespace))
                    LoadSchemaInner(reader);
            }
        }

        /// <summary>
        /// 从模式读取器解码内容并附加到当前对话框描述符中。
        /// </summary>
        /// <param name="reader">模式读取器。</param>
        private void LoadSchemaInner(XmlReader reader)
        {
            // Name is the qualified name, so this test only passes when the element has no prefix,
            // which is how WriteSchemaInner writes it.
            if (reader.Name != "dialog")
                throw new FormatException("必需为dialog元素");

            if (!reader.MoveToAttribute("srctitle"))
                throw new FormatException("结构缺乏必需的属性srctitle");

            // A mismatch here stops the load before any replacement value has been changed.
            if (reader.Value != this.Title)
                throw new InvalidDataException("对话框标题不一致，请确保使用对应的模式文件。");

            if (!reader.MoveToAttribute("title"))
                throw new FormatException("结构缺乏必需的属性title");

            this.NewTitle = reader.Value;

            reader.MoveToElement();
            // This assumes that rectangle is the dialog's first child element, which is the order
            // WriteSchemaInner produces.
            reader.ReadToDescendant("rectangle", Common.DialogSchemaNamespace);

            reader.MoveToAttribute("x");
            // ReadContentAsInt reads the attribute's value. In C#'s default unchecked context the
            // cast to short wraps, so for example 70000 becomes 4464.
            this.newX = (short)reader.ReadContentAsInt();

            reader.MoveToAttribute("y");
            this.newY = (short)reader.ReadContentAsInt();

            reader.MoveToAttribute("cx");
            this.newWidth = (short)reader.ReadContentAsInt();

            reader.MoveToAttribute("cy");
            this.newHeight = (short)reader.ReadContentAsInt();

            // Skip leaves the rectangle element, and the whitespace loop below steps over the
            // indentation SaveSchema added, landing on the next element.
            reader.Skip();

            while (reader.NodeType == XmlNodeType.Whitespace && reader.Read()) ;

            // The font element is optional; when it is missing the replacement font keeps its
            // current value.
            if (reader.Name == "font" && reader.NamespaceURI == Common.DialogSchemaNamespace && reader.NodeType == XmlNodeType.Element)
            {
                reader.MoveToAttribute("typeface");
                string typeface = reader.Value;
                reader.MoveToAttribute("size");
                int size = reader.ReadContentAsInt();
                reader.MoveToAttribute("charset");
                byte charset = (byte)reader.ReadContentAsInt();
                reader.MoveToAttribute("weight");
                int weight = reader.ReadContentAsInt();
                reader.MoveToAttribute("italic");
                bool italic = reader.ReadContentAsBoolean();

                // A dialog without a font gets a new replacement font here. GetData only writes it
                // when a font style flag is set.
                if (this.newFont == null)
                {
                    this.newFont = new FontInfo();
                }

                this.newFont.Typeface = typeface;
                this.newFont.Pointsize = (ushort)size;
                this.newFont.Charset = (CharSet)charset;
                this.newFont.Weight = (FontWeight)(ushort)weight;
                this.newFont.Italic = italic;

                reader.Skip();
            }   


            while (reader.NodeType == XmlNodeType.Whitespace && reader.Read()) ;


            // i indexes the dialog's items in the same order as the item elements.
            int i = 0;

            if (reader.Name == "items" && reader.NamespaceURI == Common.DialogSchemaNamespace && reader.NodeType == XmlNodeType.Element)
            {
                if (reader.ReadToDescendant("item", Common.DialogSchemaNamespace))
                {
                    do
                    {
                        IDialogItemTemplate item = this.items[i];

                        // The id attribute is optional: when it is missing no check is made, and
                        // when it is present it must equal the item's Id at that position.
                        if (reader.MoveToAttribute("id") &&
                             reader.ReadContentAsLong() != item.Id)
                            throw new InvalidDataException("无法匹配该ID的元素:" + items[i].Id);

                        if (reader.MoveToAttribute("title"))
                        {
                            item.NewTitle = reader.ReadContentAsString();
                        }

                        reader.MoveToElement();
                        // The item's rectangle is found the same way as the dialog's, by returning
                        // to the element and then descending.
                        reader.ReadToDescendant("rectangle", Common.DialogSchemaNamespace);

                        reader.MoveToAttribute("x");
                        item.NewX = (short)reader.ReadContentAsInt();

                        reader.MoveToAttribute("y");
                        item.NewY = (short)reader.ReadContentAsInt();

                        reader.MoveToAttribute("cx");
                        item.NewWidth = (short)reader.ReadContentAsInt();

                        reader.MoveToAttribute("cy");
                        item.NewHeight = (short)reader.ReadContentAsInt();

                        reader.Skip();

                        while (reader.NodeType == XmlNodeType.Whitespace && reader.Read()) ;

                        // Each item holds only its rectangle, so after the first Skip the reader
                        // is on the item's end tag. This Skip moves past that tag to the next
                        // sibling.
                        reader.Skip();

                        while (reader.NodeType == XmlNodeType.Whitespace && reader.Read()) ;

                        // The loop stops at whichever runs out first. For example, with 3 dialog
                        // items and 5 item elements it ends when i reaches 3.
                        i++;
                    } while ((i < this.items.Count) && (reader.Name == "item" && reader.NodeType == XmlNodeType.Element));

                    // Item elements beyond the dialog's items are passed over.
                    while (reader.NodeType != XmlNodeType.EndElement)
                        reader.Skip();
                }

                // This moves past the items element so the reader reaches the dialog's end tag.
                reader.Skip();

                while (reader.NodeType == XmlNodeType.Whitespace && reader.Read()) ;

            }

            // ReadEndElement requires an end tag here and throws an XmlException if anything else
            // follows inside the dialog element.
            reader.ReadEndElement();

        }

        /// <summary>
        /// 获取是否为拷贝。
        /// </summary>
        [Browsable(false)]
        public bool IsCopy => isCopy;

        /// <summary>
        /// 制作资源的拷贝。
        /// </summary>
        /// <param name="lang">语言信息。</param>
        /// <returns>返回的拷贝。</returns>
        public object MakeCopy(LanguageDirectoryEntry lang)
        {
            // The copy is parsed again from the source bytes, so it starts with the original
            // values in both the original and replacement slots and carries none of this object's
            // edits. isCopy is set after the constructor runs.
            return new DialogTemplateExt(this.srcData)
            {
                isCopy = true
            };

        }

        /// <summary>
        /// 获取是否可以保存。
        /// </summary>
        [Browsable(false)]
        public bool CanSave => true;

        /// <summary>
        /// 是否脏数据。
        /// </summary>
        [Browsable(false)]
        public bool Dirty { get => isDirty; set => isDirty = value; }

        /// <summary>
        /// 将模式内容写入到编写器中。
        /// </summary>
        /// <param name="writer">模式写入器。</param>
        public void Save(XmlWriter writer)
        {
            // Only the dialog element is written, without the root or version attribute, so it can
            // be embedded in a document the caller owns.
            WriteSchemaInner(writer);
        }

        /// <summary>
        /// 从模式读取器中读取内容。
        /// </summary>
        /// <param name="reader">模式读取器。</param>
        public void Load(XmlReader reader)
        {
            // The reader must already be on the dialog element, because LoadSchemaInner checks the
            // current node's name.
            LoadSchemaInner(reader);
        }

        /// <summary>
        /// 对话框克隆。
        /// </summary>
        /// <returns>克隆。</returns>
        public IDialogTemplate Clone()
        {
            // MemberwiseClone shares the reference fields. The items, the replacement font and
            // the window class are rebuilt below, but font, menu and srcData stay shared.
            DialogTemplateExt clonedDialog = (DialogTemplateExt)this.MemberwiseClone();
            // The replacement font is cloned so that edits made to the copy's NewFont do not reach
            // this dialog.
            if (this.newFont != null)
                clonedDialog.newFont = (FontInfo)this.newFont.Clone();
           
            // At this point clonedDialog.items is still this dialog's list, so its count only sets
            // the capacity of the new list.
            clonedDialog.items = new List<IDialogItemTemplate>(clonedDialog.items.Count);

            for (int i = 0; i < this.items.Count; i++)
            {
                // Each item clones itself, so the geometry and titles of items in the copy can be
                // edited independently.
                clonedDialog.items.Add(this.items[i].Clone());
            }

            if (this.WindowClass != null)
                clonedDialog.winClass = (this.WindowClass.IsPredefined) ? new WindowClass(this.WindowClass.WinClassId) : new WindowClass(this.WindowClass.ClassName);

            return clonedDialog;
        }
    }
}
