/*
 * Reads one dialog control from a DLGITEMTEMPLATE byte layout: style, extended style, position,
 * size, a 16-bit id, window class, title, and extra bytes. It keeps both the original values and
 * editable replacements, and SaveUpdate writes the same layout back using the replacements.
 * ReadClassAndTitle and WriteClassAndTitle handle the class and title parts, where a 65535 word
 * marks an ordinal; both are internal and static for reuse. Property attributes group read-only
 * originals apart from editable replacements in a property grid.
 */
using System.IO;
using System.ComponentModel;

namespace PETranslator.ResWrapper
{
    public class DialogItemTemplate : IDialogItemTemplate, INewText
    {
        /// <summary>
        /// The replacement geometry and title that SaveUpdate writes; the constructor sets them
        /// equal to the originals.
        /// </summary>
        private short newX;

        private short newY;

        private short newWidth;

        private short newHeight;

        private string newTitle;

        private uint exStyle;

        private DialogStyle style;

        private short x;

        private short y;

        private short cx;

        private short cy;

        private uint id;

        private WindowClass winClass;

        private WindowCaption title;

        internal ushort extraCount;

        private byte[] extData;

        /// <summary>
        /// The reader must sit at the start of an item, or just before the padding that leads to
        /// it.
        /// </summary>
        public DialogItemTemplate(BinaryReader br)
        {
            Common.AlignToDword(br.BaseStream);
            this.style = (DialogStyle)br.ReadUInt32();
            this.exStyle = br.ReadUInt32();
            // Both the original and the replacement start with the read value.
            this.newX = (this.x = br.ReadInt16());
            this.newY = (this.y = br.ReadInt16());
            this.newWidth = (this.cx = br.ReadInt16());
            this.newHeight = (this.cy = br.ReadInt16());
            // The id is a 16-bit word on disk but is held as uint.
            this.id = br.ReadUInt16();
            ReadClassAndTitle(br, out this.winClass, out this.title, out this.newTitle);
            // A count word, then exactly that many bytes of extra data.
            this.extraCount = br.ReadUInt16();
            if (this.extraCount > 0)
            {
                this.extData = new byte[this.extraCount];
                br.Read(this.extData, 0, this.extraCount);
            }
            // Skips the padding so that the next item starts DWORD-aligned.
            Common.AlignToDword(br.BaseStream);
        }

        /// <summary>
        /// 读取控件的窗体类和标题；DLGITEMTEMPLATEEX中这两部分的格式与此相同。
        /// </summary>
        internal static void ReadClassAndTitle(BinaryReader br, out WindowClass winClass, out WindowCaption title, out string newTitle)
        {
            newTitle = null;
            // A 65535 word means a class ordinal follows; any other word is the first character of
            // a class-name string.
            ushort marker = br.ReadUInt16();
            if (65535 == marker)
            {
                marker = br.ReadUInt16();
                winClass = new WindowClass((PredefinedWindowClassType)marker);
            }
            else
            {
                // Steps back two bytes because the marker word was the string's first character.
                br.BaseStream.Seek(-2L, SeekOrigin.Current);
                string unicodeString = Common.GetUnicodeString(br);
                winClass = new WindowClass(unicodeString);
            }
            marker = br.ReadUInt16();
            if (marker == 65535)
            {
                marker = br.ReadUInt16();
                title = new WindowCaption(marker);
            }
            else if (marker == 0)
            {
                // A lone zero word is an empty title's terminator; newTitle stays null for this
                // title and for an ordinal title.
                title = new WindowCaption(string.Empty);
            }
            else
            {
                br.BaseStream.Seek(-2L, SeekOrigin.Current);
                string unicodeString = Common.GetUnicodeString(br);
                title = new WindowCaption(unicodeString);
                // A text title starts with a replacement equal to the original.
                newTitle = unicodeString;
            }
        }

        /// <summary>
        /// 按ReadClassAndTitle读取的格式写回窗体类和标题，文本标题使用替换值。
        /// </summary>
        internal static void WriteClassAndTitle(BinaryWriter bw, WindowClass winClass, WindowCaption title, string newTitle)
        {
            // Writes the form that ReadClassAndTitle reads: a predefined class as 65535 and its
            // id, and any other class as a name string.
            if (winClass.IsPredefined)
            {
                bw.Write((ushort)65535);
                bw.Write((ushort)winClass.WinClassId);
            }
            else
            {
                Common.WriteUnicodeString(winClass.ClassName, bw);
            }
            if (!title.IsOrdinalId)
            {
                // A text title is written from the replacement text; a null replacement writes
                // string.Empty.
                Common.WriteUnicodeString(newTitle ?? string.Empty, bw);
            }
            else
            {
                bw.Write((ushort)65535);
                bw.Write(title.Id);
            }
        }

        /// <summary>
        /// Category 原始内容 groups original values that ReadOnly marks read-only in a property grid;
        /// 目标内容 groups the editable replacements.
        /// </summary>
        [DisplayName("附加数据"), Category("原始内容"), ReadOnly(true)]
        public byte[] ExtData
        {
            get
            {
                return this.extData;
            }
        }

        [DisplayName("样式"), Category("原始内容"), ReadOnly(true)]
        public DialogStyle Style
        {
            get
            {
                return this.style;
            }
            set
            {
                this.style = value;
            }
        }

        [DisplayName("扩展样式"), ReadOnly(true), Category("原始内容")]
        public uint ExtendedStyle
        {
            get
            {
                return this.exStyle;
            }
            set
            {
                this.exStyle = value;
            }
        }

        [ReadOnly(true), Category("原始内容"), DisplayName("X坐标")]
        public short X
        {
            get
            {
                return this.x;
            }
            // The setters of the original geometry also overwrite the replacement, which drops any
            // edit; the same holds for Y, Width and Height.
            set
            {
                this.newX = (this.x = value);
            }
        }

        [Category("目标内容"), DisplayName("替换X坐标")]
        public short NewX
        {
            get
            {
                return this.newX;
            }
            set
            {
                this.newX = value;
            }
        }

        [Category("目标内容"), DisplayName("替换Y坐标")]
        public short NewY
        {
            get
            {
                return this.newY;
            }
            set
            {
                this.newY = value;
            }
        }

        [ReadOnly(true), Category("原始内容"), DisplayName("Y坐标")]
        public short Y
        {
            get
            {
                return this.y;
            }
            set
            {
                this.newY = (this.y = value);
            }
        }

        [Category("目标内容"), DisplayName("替换宽度")]
        public short NewWidth
        {
            get
            {
                return this.newWidth;
            }
            set
            {
                this.newWidth = value;
            }
        }

        [Category("原始内容"), DisplayName("宽度"), ReadOnly(true)]
        public short Width
        {
            get
            {
                return this.cx;
            }
            set
            {
                this.newWidth = (this.cx = value);
            }
        }

        [Category("目标内容"), DisplayName("替换高度")]
        public short NewHeight
        {
            get
            {
                return this.newHeight;
            }
            set
            {
                this.newHeight = value;
            }
        }

        [ReadOnly(true), Category("原始内容"), DisplayName("高度")]
        public short Height
        {
            get
            {
                return this.cy;
            }
            set
            {
                this.newHeight = (this.cy = value);
            }
        }

        [ReadOnly(true), Category("原始内容"), DisplayName("ID")]
        public uint Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        [DisplayName("替换标题"), Category("目标内容")]
        public string NewTitle
        {
            get
            {
                return this.newTitle;
            }
            set
            {
                // Null is stored as empty, so the title is then written as an empty string.
                this.newTitle = (value ?? string.Empty);
            }
        }

        public string GetWindowClassName()
        {
            return GetWindowClassName(this.winClass);
        }

        /// <summary>
        /// A predefined class by its Chinese name, any other class by its own name.
        /// </summary>
        internal static string GetWindowClassName(WindowClass winClass)
        {
            // A predefined class gets a Chinese label, and an id not listed below gets an
            // "unknown" label.
            if (winClass.IsPredefined)
            {
                switch (winClass.WinClassId)
                {
                case PredefinedWindowClassType.Button:
                    return "按钮";
                case PredefinedWindowClassType.Edit:
                    return "文本框";
                case PredefinedWindowClassType.Static:
                    return "静态文本";
                case PredefinedWindowClassType.ListBox:
                    return "列表框";
                case PredefinedWindowClassType.ScrollBar:
                    return "滚动条";
                case PredefinedWindowClassType.ComboBox:
                    return "组合框";
                default:
                    return "（未知）";
                }
            }
            else
            {
                return winClass.ClassName;
            }
        }

        /// <summary>
        /// Writes the item in the constructor's layout using the replacement geometry and title.
        /// The leading alignment also covers padding left by the item before.
        /// </summary>
        public void SaveUpdate(BinaryWriter bw)
        {
            Common.AlignToDword(bw.BaseStream);
            bw.Write((uint)this.style);
            bw.Write(this.exStyle);
            bw.Write(this.newX);
            bw.Write(this.newY);
            bw.Write(this.newWidth);
            bw.Write(this.newHeight);
            // The id is cut to 16 bits, matching the word read in the constructor.
            bw.Write((ushort)this.id);
            WriteClassAndTitle(bw, this.winClass, this.title, this.newTitle);
            // The count is taken from the array itself, and a missing array is written as zero.
            ushort extraSize = (this.extData == null) ? (ushort)0 : (ushort)this.extData.Length;
            bw.Write(extraSize);
            if (extraSize > 0)
            {
                bw.Write(this.extData, 0, extraSize);
            }
        }

        [ReadOnly(true), Category("原始内容"), DisplayName("窗体类")]
        public WindowClass WindowClass
        {
            get
            {
                return this.winClass;
            }
            set
            {
                this.winClass = value;
            }
        }

        [ReadOnly(true), DisplayName("标题"), Category("原始内容")]
        public WindowCaption WindowCaption
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
            }
        }

        /// <summary>
        /// MemberwiseClone copies fields by reference, so the class and title objects are rebuilt
        /// to stop the clone sharing them; extData stays shared.
        /// </summary>
        public IDialogItemTemplate Clone()
        {
            IDialogItemTemplate clone = (IDialogItemTemplate)base.MemberwiseClone();
            if (this.WindowClass != null)
            {
                clone.WindowClass = (this.WindowClass.IsPredefined ? new WindowClass(this.WindowClass.WinClassId) : new WindowClass(this.WindowClass.ClassName));
            }
            if (this.WindowCaption != null)
            {
                clone.WindowCaption = (this.WindowCaption.IsOrdinalId ? new WindowCaption(this.WindowCaption.Id) : new WindowCaption(this.WindowCaption.Text));
            }
            return clone;
        }
    }
}
