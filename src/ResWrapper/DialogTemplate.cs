/*
 * Parses a standard dialog template from bytes into two sets of values: the originals, and
 * replacement position, size, title and font values that an editor changes. GetData writes these
 * back as bytes. Parsing and writing follow the same field order: style, extended style, item
 * count, rectangle, menu, window class, title, a font when DS_SETFONT is set, then the items.
 * Setting an original-value property also resets its replacement. Save, Load, SaveSchema and
 * LoadSchema carry the replacements through XML, matched to this dialog by its original title and
 * to items by position and id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel; // 需要设置编辑器显示的属性定义。
using System.Xml;


namespace PETranslator.ResWrapper
{
    public class DialogTemplate : IDialogTemplate, IResourceDataWrapper, INewText
    {
        /// <summary>
        /// The bytes the template was parsed from. MakeCopy parses them again to build a fresh
        /// copy, so later edits never reach them.
        /// </summary>
        private byte[] data; // 原始数据

        // 样式
        private DialogStyle style;
        private uint dwExtendedStyle;
        // 内部用
        internal ushort cdit;
        // X坐标
        private short x;
        // Y坐标
        private short y;
        // 以下是在对话框模板的头字段上的属性。
        // 对话框宽
        private short cx;
        // 对话框高
        private short cy;
        // 菜单
        private DialogMenu menu;
        // 窗口类
        private WindowClass winClass;

        // 标题
        private string title;
        // 字体信息
        private FontInfo font;

        // 子项
        private List<IDialogItemTemplate> items = new List<IDialogItemTemplate>();

        /// <summary>
        /// The private constructor runs first and parses the bytes, so data is stored only after
        /// parsing succeeds. The array must begin at the style field.
        /// </summary>
        public DialogTemplate(byte[] data) : this(new BinaryReader(new MemoryStream(data, false)))
        {
            this.data = data;
        }

        // 以下是编辑要更改的新属性
        private short newX;
        /// <summary>
        /// Replacement values start equal to the parsed ones and are what GetData and the XML
        /// methods write.
        /// </summary>
        private short newY;
        private short newWidth;
        private FontInfo newFont;
        private short newHeight;
        private bool isCopy; // 是否副本
    
        /// <summary>
        /// Changed only through the Dirty property; nothing in this class sets it by itself.
        /// </summary>
        private bool isDirty;

        private DialogTemplate(BinaryReader br)
        {
            // reader应该位于模板的“一般样式”字段上
            style = (DialogStyle)br.ReadUInt32();
            this.ExtendedStyle = br.ReadUInt32();
            ushort itemCount = br.ReadUInt16();
            this.newX = this.x = br.ReadInt16();
            this.newY = this.y = br.ReadInt16();
            this.newWidth = this.cx = br.ReadInt16();
            this.newHeight = this.cy = br.ReadInt16();

            // Menu and window class use the same encoding. A word of 0 means none, 0xFFFF means an
            // ordinal word follows, and any other value is the first character of a
            // null-terminated UTF-16 name.
            ushort next = br.ReadUInt16();
            // 菜单可以指定为数字或者文本
            if (next == 0)
            {
                this.menu = null;
            }
            else if (next == 0xFFFF) {
                //菜单指定为16位ID
                next = br.ReadUInt16();
                menu = new DialogMenu(next);
            } else {
                // 菜单指定为文本，以空字符结束
                br.BaseStream.Seek(-2, SeekOrigin.Current);
                // The rewind makes the name include the character already read. For a menu named
                // M, the word 0x004D is neither marker, so the reader steps back two bytes and
                // reads "M".
                string menuName = Common.GetUnicodeString(br);              
                menu = new DialogMenu(menuName);
                
            }

            next = br.ReadUInt16();
            // 窗体类可以指定为数字或者文本
            if (next == 0)
            {
                this.winClass = null;
            }
            else if (next == 0xFFFF)
            {
                //窗体类指定为16位ID
                next = br.ReadUInt16();
                winClass = new WindowClass((PredefinedWindowClassType)next);
            }
            else
            {
                // 窗体类指定为文本，以空字符结束
                br.BaseStream.Seek(-2, SeekOrigin.Current);
                string className = Common.GetUnicodeString(br);
                winClass = new WindowClass(className);
            }            
                     
            // The title string follows the window class and seeds the replacement title.
            this.newTitle = this.title =  Common.GetUnicodeString(br);

            // 如果DS_SETFONT，则字体信息是对话框标题后的信息
            // 在此情况下读取对话框字体信息
            if ((style & DialogStyle.DS_SETFONT) != 0)
            {
                // With DS_SETFONT, the point size word and the typeface follow the title. The Font
                // setter points newFont at the same object, so a clone replaces it to keep edits
                // to the replacement from changing the original.
                FontInfo tfont = new FontInfo();
                tfont.Pointsize = br.ReadUInt16();
                tfont.Typeface = Common.GetUnicodeString(br);
                Font = tfont;
                this.newFont = (FontInfo)tfont.Clone();
            }

            items.Clear();
            // 对齐到Dword
            Common.AlignToDword(br.BaseStream);
            // Items start on a DWORD boundary, and the item count from the header alone decides
            // how many are read.
            for (int i = 0; i < itemCount; i++)
            {
                items.Add(new DialogItemTemplate(br));
            }
        }

        // ****** 属性部分。

        // 对话框样式
        [Category("原始内容")]
        [DisplayName("对话框样式")]
        [ReadOnly(true)]
        public DialogStyle Style
        {
            // GetData writes this value, and its DS_SETFONT bit decides whether a font block is
            // written, so changing it adds or drops that block.
            get { return style; }
            set { style = value; }
        }

        [Category("原始内容")]
        [DisplayName("扩展样式")]
        [ReadOnly(true)]
        public uint ExtendedStyle
        {
            get { return dwExtendedStyle; }
            set { dwExtendedStyle = value; }
        }

        [Category("原始内容")]
        [DisplayName("X坐标")]
        [ReadOnly(true)]
        public short X
        {
            get { return x; }
            // Setting an original value also resets the replacement, discarding any edit; X, Y,
            // Width, Height, Title and Font all behave this way.
            set { x = value; this.newX = value; }
        }

        /// <summary>
        /// 编辑：X坐标
        /// </summary>
        [Category("目标内容")]
        [DisplayName("替换X坐标")]
        public short NewX
        {
            get { return newX; }
            set { newX = value; }
        }

        [Category("目标内容")]
        [DisplayName("替换Y坐标")]
        public short NewY
        {
            get { return newY; }
            set { newY = value; }
        }



        [Category("原始内容")]
        [DisplayName("Y坐标")]
        [ReadOnly(true)]
        public short Y
        {
            get { return y; }
            set { y = value; this.newY = value; }
        }

        [Category("目标内容")]
        [DisplayName("替换宽度")]
        public short NewWidth
        {
            get { return newWidth; }
            set { newWidth = value; }
        }

        [Category("原始内容")]
        [DisplayName("宽度")]
        [ReadOnly(true)]
        public short Width
        {
            get { return cx; }
            set { cx = value; this.newWidth = value; }
        }

        [Category("目标内容")]
        [DisplayName("替换高度")]
        public short NewHeight
        {
            get { return newHeight; }
            set { newHeight = value; }
        }

        [Category("原始内容")]
        [DisplayName("高度")]
        [ReadOnly(true)]
        public short Height
        {
            get { return cy; }
            set { this.cy = value; this.newHeight = value; }
        }

        [Category("目标内容")]
        [DisplayName("替换标题")]
        public string NewTitle
        {
            get { return newTitle; }
            set { newTitle = value; }
        }

        [Category("原始内容")]
        [DisplayName("标题")]
        [ReadOnly(true)]
        public string Title
        {
            get { return title; }
            set { newTitle = title = value; }
        }

        [Category("目标内容")]
        [DisplayName("替换字体")]
        public FontInfo NewFont
        {
            get { return newFont; }
            set { newFont = value; }
        }

        [Category("原始内容")]
        [DisplayName("字体")]
        [ReadOnly(true)]
        public FontInfo Font
        {
            get { return font; }
            // Both fields get the same object here, so unless NewFont is later replaced, changes
            // made through it also show in Font.
            set { this.font = value; this.newFont = value; }
        }


        private string newTitle;

        [Browsable(false)]
        public List<IDialogItemTemplate> Items
        {
            get
            {
                return items;
            }
        }

        [Category("原始内容")]
        [DisplayName("项目数")]
        [ReadOnly(true)]
        public int ItemCount
        {
            // GetData writes this count, not the one read from the header, so adding or removing
            // items changes the header.
            get { return items.Count; }
        }

        [Category("原始内容")]
        [DisplayName("菜单")]
        [ReadOnly(true)]
        public DialogMenu Menu
        {
            // No setter: GetData always writes the menu and window class as parsed.
            get { return menu; }            
        }

        [Category("原始内容")]
        [DisplayName("窗体类")]
        [ReadOnly(true)]
        public WindowClass WindowClass
        {
            get { return winClass; }            
        }

        [Browsable(false)]
        public byte[] SourceData
        {
            get { return data; }
        }

        // ****** 方法部分。

        public byte[] GetData()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryWriter bw = new BinaryWriter(ms);
                bw.Write((uint)style);
                bw.Write(dwExtendedStyle);
                bw.Write((ushort)items.Count);
                // Writes the fields in the order the constructor reads them, taking position,
                // size, title and font from the replacements and everything else from the
                // originals.
                bw.Write(NewX);
                bw.Write(newY);
                bw.Write(NewWidth);
                bw.Write(NewHeight);
                // 应用菜单
                if (this.menu == null)
                {
                    bw.Write((ushort)0);
                }
                else if (!this.menu.IsOrdinalId)
                {
                    // A named menu is written as its string alone; its first character serves as
                    // the non-marker word that the parser rewinds over.
                    Common.WriteUnicodeString(this.menu.MenuName, bw);
                }
                else
                {
                    bw.Write((ushort)0xFFFF);
                    bw.Write(this.menu.OrdinalId);
                }

                // 应用窗口类
                if (this.winClass == null)
                {
                    bw.Write((ushort)0);
                }
                else if (this.winClass.IsPredefined)
                {
                    bw.Write((ushort)0xFFFF);
                    bw.Write((ushort)this.winClass.WinClassId);
                }
                else
                {
                    Common.WriteUnicodeString(this.winClass.ClassName, bw);
                }
                // 应用标题
                Common.WriteUnicodeString(this.newTitle, bw);

                if ((this.style & DialogStyle.DS_SETFONT) != 0)
                {
                    // Only the point size and typeface are written, the same fields the
                    // constructor reads. A template whose style asks for a font but has no
                    // replacement font fails with PEFormatException.
                    if (this.newFont != null)
                    {
                        bw.Write(newFont.Pointsize);
                        Common.WriteUnicodeString(newFont.Typeface, bw);
                    }
                    else
                    {
                        throw new PEFormatException("对话框 " + this.title + " 使用了用户字体，但是未提供字体信息。");
                    }
                }
                // 应用提交数据
                for (ushort i = 0; i < items.Count; i++)
                {
                    // Each item appends its own bytes through SaveUpdate, in list order.
                    items[i].SaveUpdate(bw);
                }

                return ms.ToArray();
            }
        }

        [Browsable(false)]
        public bool CanSave
        {
            get { return true; }
        }

        public void Save(XmlWriter writer)
        {
            // Writes only the dialog element, with no root or declaration, so it can sit inside a
            // larger document; Load expects the reader to be on such an element.
            this.WriteSchemaInner(writer);
        }

        public void Load(XmlReader reader)
        {
            this.LoadSchemaInner(reader);
        }

        public void SaveSchema(Stream stream)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // LoadSchema checks for the petDialogSchema root and its ver value of 1.0 before
            // reading the dialog element. Closing the writer flushes it; with default settings the
            // stream stays open.
            XmlWriter writer = XmlWriter.Create(stream, settings);
            writer.WriteStartDocument();
            writer.WriteComment("PETranslator对话框模式定义，请勿手工修改此文件");
            writer.WriteStartElement("petDialogSchema", Common.DialogSchemaNamespace);
            writer.WriteAttributeString("ver", "1.0");
            this.WriteSchemaInner(writer);

            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
        }

        private void WriteSchemaInner(XmlWriter writer)
        {
            writer.WriteStartElement("dialog", Common.DialogSchemaNamespace);
            // srctitle keeps the original title so loading can reject a file made for another
            // dialog, while title carries the replacement. The output is a dialog element with
            // these two attributes, then a rectangle holding the replacement x, y, cx and cy. A
            // font element follows when a replacement font exists, then an items element with one
            // item per dialog item in list order.
            writer.WriteStartAttribute("srctitle");
            writer.WriteValue(this.Title);
            writer.WriteStartAttribute("title");
            writer.WriteValue(this.NewTitle);
            writer.WriteStartElement("rectangle", Common.DialogSchemaNamespace);
            writer.WriteStartAttribute("x");
            writer.WriteValue(newX);
            writer.WriteStartAttribute("y");
            writer.WriteValue(newY);
            writer.WriteStartAttribute("cx");
            writer.WriteValue(this.newWidth);
            writer.WriteStartAttribute("cy");
            writer.WriteValue(this.newHeight);
            writer.WriteEndElement();
            if (this.newFont != null)
            {
                writer.WriteStartElement("font");
                writer.WriteStartAttribute("typeface");
                writer.WriteValue(this.newFont.Typeface);
                writer.WriteStartAttribute("size");
                writer.WriteValue(this.newFont.Pointsize);
                writer.WriteStartAttribute("charset");
                writer.WriteValue((byte)this.newFont.Charset);
                writer.WriteStartAttribute("weight");
                writer.WriteValue((ushort)this.newFont.Weight);
                writer.WriteStartAttribute("italic");
                writer.WriteValue(this.newFont.Italic);
                writer.WriteEndElement();
            }
            writer.WriteStartElement("items", Common.DialogSchemaNamespace);
            foreach (var item in this.Items)
            {
                writer.WriteStartElement("item", Common.DialogSchemaNamespace);
                writer.WriteStartAttribute("id");
                writer.WriteValue(item.Id);
                // An empty or null replacement title is left out, and loading then keeps the
                // item's current title.
                if (!string.IsNullOrEmpty(item.NewTitle))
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

        public void LoadSchema(Stream stream)
        {
            using (XmlReader reader = XmlReader.Create(stream))
            {
                // A missing root, or a ver other than exactly 1.0, throws FormatException. A root
                // without a dialog element changes nothing.
                if (!reader.ReadToFollowing("petDialogSchema", Common.DialogSchemaNamespace))
                {
                    throw new FormatException("未能找到字典根元素petDialogSchema");
                }

                if (!reader.MoveToAttribute("ver") || reader.Value != "1.0")
                {
                    throw new FormatException("未能找到必须的属性ver或者版本号未知。");
                }
                // The reader is on the ver attribute and has to return to the element before
                // searching its descendants.
                reader.MoveToElement();
                if (reader.ReadToDescendant("dialog", Common.DialogSchemaNamespace))
                {
                    this.LoadSchemaInner(reader);
                }
            }

        }

        /// <summary>
        /// The reader must be on the dialog element, and only its name is checked. Values are
        /// applied as they are read, so an exception partway leaves the title and earlier values
        /// already changed.
        /// </summary>
        private void LoadSchemaInner(XmlReader reader)
        {
            if (reader.Name != "dialog")
            {
                throw new FormatException("必需为dialog元素");
            }

            if (!reader.MoveToAttribute("srctitle"))
            {
                throw new FormatException("结构缺乏必需的属性srctitle");
            }
            // The stored source title must equal Title exactly, or InvalidDataException is thrown
            // before anything is changed.
            if (reader.Value != this.Title)
            {
                throw new InvalidDataException("对话框标题不一致，请确保使用对应的模式文件。");
            }
            if (!reader.MoveToAttribute("title"))
            {
                throw new FormatException("结构缺乏必需的属性title");
            }
            this.NewTitle = reader.Value;
            reader.MoveToElement();
            reader.ReadToDescendant("rectangle", Common.DialogSchemaNamespace);
            reader.MoveToAttribute("x");
            // Values are cast to short, which wraps out-of-range numbers: 40000 becomes -25536.
            this.newX = (short)reader.ReadContentAsInt();
            reader.MoveToAttribute("y");
            this.newY = (short)reader.ReadContentAsInt();
            reader.MoveToAttribute("cx");
            this.newWidth = (short)reader.ReadContentAsInt();
            reader.MoveToAttribute("cy");
            this.newHeight = (short)reader.ReadContentAsInt();
            // Skip leaves the rectangle, and the loop below passes over whitespace so the next
            // test sees the following element.
            reader.Skip();

            // 移动结点
            while (reader.NodeType == XmlNodeType.Whitespace && reader.Read())
            {
            }

            // The font element is optional. When present, it updates the existing replacement font
            // in place or creates one, so any other holder of the same FontInfo object sees the
            // change. Charset is taken as a byte and weight as an unsigned 16-bit value.
            if (reader.Name == "font" && reader.NamespaceURI == Common.DialogSchemaNamespace && (reader.NodeType == XmlNodeType.Element))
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

            while (reader.NodeType == XmlNodeType.Whitespace && reader.Read())
            {
            }

            // File items are matched to dialog items by position: the i-th item element updates
            // items[i]. An id attribute, when present, must equal that item's Id, while a missing
            // id is accepted. The loop stops once every dialog item is matched or the next node is
            // not an item element. With two dialog items and three item elements, the loop below
            // skips the third.
            int i = 0;
            if (reader.Name == "items" && reader.NamespaceURI == Common.DialogSchemaNamespace && (reader.NodeType == XmlNodeType.Element))
            {
                if (reader.ReadToDescendant("item", Common.DialogSchemaNamespace))
                {
                    do
                    {
                        IDialogItemTemplate item = this.items[i];
                        if (reader.MoveToAttribute("id"))
                        {
                            long id = reader.ReadContentAsLong();
                            if (id != item.Id)
                            {
                                throw new InvalidDataException("无法匹配该ID的元素:" + this.items[i].Id);
                            }
                        }
                        if (reader.MoveToAttribute("title"))
                        {
                            // Without a title attribute, the item's replacement title is left
                            // unchanged.
                            item.NewTitle = reader.ReadContentAsString();
                        }
                        reader.MoveToElement();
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
                        // 移动结点
                        while (reader.NodeType == XmlNodeType.Whitespace && reader.Read())
                        {
                        }
                        // This Skip leaves the item element itself, now that the rectangle has
                        // been passed.
                        reader.Skip(); // skip item

                        // 移动结点
                        while (reader.NodeType == XmlNodeType.Whitespace && reader.Read())
                        {
                        }
                        i++;
                    } while (i < this.items.Count && reader.Name == "item" && (reader.NodeType == XmlNodeType.Element));
                    // Item elements beyond the dialog's items are passed over.
                    while (reader.NodeType != XmlNodeType.EndElement)
                    {
                        reader.Skip();
                    }
                }
                // Leaves the items element, whether or not it had any item children.
                reader.Skip();
                // 移动结点
                while (reader.NodeType == XmlNodeType.Whitespace && reader.Read())
                {
                }
            }
            // Consumes the closing dialog tag, leaving the reader after the dialog element for the
            // caller.
            reader.ReadEndElement();

        }

        // 以下是为方便的接口访问定义的属性和方法
        [Browsable(false)]
        public bool IsCopy
        {
            get { return this.isCopy; }
        }
        /// <summary>
        /// Parses the stored bytes again, so the copy starts from the original values and does not
        /// carry this instance's replacements or item edits; only the copy is marked as a copy.
        /// </summary>
        public object MakeCopy(LanguageDirectoryEntry lang)
        {
            DialogTemplate newDlg = new DialogTemplate(this.data);
            newDlg.isCopy = true;
            return newDlg;
        }

        [Browsable(false)]
        public bool Dirty
        {
            get
            {
                return isDirty;
            }
            set
            {
                isDirty = value;
            }
        }

        /// <summary>
        /// The items list is copied deeply, and the replacement font and the window class are
        /// rebuilt. Other reference fields, such as the original font and the menu, are still
        /// shared with the original after the memberwise clone.
        /// </summary>
        public IDialogTemplate Clone()
        {
            // MemberwiseClone copies the value fields, including the replacement coordinates and
            // title, isCopy and isDirty, so the clone starts with the same edits and flags.
            DialogTemplate dupe = (DialogTemplate)this.MemberwiseClone();
            if (this.newFont != null)
            {
                dupe.newFont = (FontInfo)this.newFont.Clone();
            }
            dupe.items = new List<IDialogItemTemplate>(dupe.items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                dupe.items.Add(items[i].Clone());
            }
            if (this.WindowClass != null)
            {
                dupe.winClass = this.WindowClass.IsPredefined ? new WindowClass(this.WindowClass.WinClassId) : new WindowClass(this.WindowClass.ClassName);
            }
            return dupe;
        }
    }

}
