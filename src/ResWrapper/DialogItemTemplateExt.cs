/*
 * Reads one control record of an extended dialog template from a stream. It keeps the original
 * geometry and caption alongside editable replacement values, and writes the record back using the
 * replacements. The constructor seeds every New value from the original, so an untouched item
 * saves with its original geometry. The DisplayName, Category and ReadOnly attributes decide how a
 * property view groups original and target fields. Clone gives a copy that can be edited
 * separately.
 */
using System.IO;
using System.ComponentModel;

namespace PETranslator.ResWrapper
{
    /// <summary>
    /// DLGITEMTEMPLATEEX：扩展对话框中的一个控件。布局与DialogItemTemplate相同，另有帮助ID，ID为32位。
    /// </summary>
    public class DialogItemTemplateExt : IDialogItemTemplate, INewText
    {
        /// <summary>
        /// SaveUpdate writes these replacement values instead of x, y, cx and cy. newTitle is
        /// passed to WriteClassAndTitle together with the original caption.
        /// </summary>
        private short newX;
        private short newY;
        private short newWidth;
        private short newHeight;
        private string newTitle;
        private uint helpID;
        private uint exStyle;
        private DialogStyle style;
        private short x;
        private short y;
        private short cx;
        private short cy;
        private uint id;
        private WindowClass winClass;
        private WindowCaption title;
        /// <summary>
        /// Optional trailing bytes whose length is stored as a 16-bit count. The field stays null
        /// when the count is zero.
        /// </summary>
        private byte[] extData;

        public DialogItemTemplateExt(BinaryReader br)
        {
            // Each item starts on a 4-byte boundary, so the stream is padded before the first
            // field is read.
            Common.AlignToDword(br.BaseStream);
            this.helpID = br.ReadUInt32();
            this.exStyle = br.ReadUInt32();
            this.style = (DialogStyle)br.ReadUInt32();
            this.newX = (this.x = br.ReadInt16());
            this.newY = (this.y = br.ReadInt16());
            this.newWidth = (this.cx = br.ReadInt16());
            this.newHeight = (this.cy = br.ReadInt16());
            this.id = br.ReadUInt32();
            // ReadClassAndTitle also fills newTitle, which gives the replacement its starting
            // value.
            DialogItemTemplate.ReadClassAndTitle(br, out this.winClass, out this.title, out this.newTitle);
            ushort extraCount = br.ReadUInt16();
            if (extraCount > 0)
            {
                this.extData = br.ReadBytes(extraCount);
            }
            // Skipping the padding after the extra data leaves the stream at the next item's
            // boundary.
            Common.AlignToDword(br.BaseStream);
        }

        [DisplayName("帮助ID"), Category("原始内容"), ReadOnly(true)]
        public uint HelpID
        {
            get { return this.helpID; }
            set { this.helpID = value; }
        }

        [DisplayName("附加数据"), Category("原始内容"), ReadOnly(true)]
        public byte[] ExtData
        {
            get { return this.extData; }
        }

        [DisplayName("样式"), Category("原始内容"), ReadOnly(true)]
        public DialogStyle Style
        {
            get { return this.style; }
            set { this.style = value; }
        }

        [DisplayName("扩展样式"), Category("原始内容"), ReadOnly(true)]
        public uint ExtendedStyle
        {
            get { return this.exStyle; }
            set { this.exStyle = value; }
        }

        [ReadOnly(true), Category("原始内容"), DisplayName("X坐标")]
        public short X
        {
            get { return this.x; }
            // Setting an original coordinate also overwrites its replacement, so NewX follows X.
            // When both change, assign NewX after X; the same holds for Y, Width and Height.
            set { this.newX = (this.x = value); }
        }

        [Category("目标内容"), DisplayName("替换X坐标")]
        public short NewX
        {
            get { return this.newX; }
            set { this.newX = value; }
        }

        [ReadOnly(true), Category("原始内容"), DisplayName("Y坐标")]
        public short Y
        {
            get { return this.y; }
            set { this.newY = (this.y = value); }
        }

        [Category("目标内容"), DisplayName("替换Y坐标")]
        public short NewY
        {
            get { return this.newY; }
            set { this.newY = value; }
        }

        [ReadOnly(true), Category("原始内容"), DisplayName("宽度")]
        public short Width
        {
            get { return this.cx; }
            set { this.newWidth = (this.cx = value); }
        }

        [Category("目标内容"), DisplayName("替换宽度")]
        public short NewWidth
        {
            get { return this.newWidth; }
            set { this.newWidth = value; }
        }

        [ReadOnly(true), Category("原始内容"), DisplayName("高度")]
        public short Height
        {
            get { return this.cy; }
            set { this.newHeight = (this.cy = value); }
        }

        [Category("目标内容"), DisplayName("替换高度")]
        public short NewHeight
        {
            get { return this.newHeight; }
            set { this.newHeight = value; }
        }

        [ReadOnly(true), Category("原始内容"), DisplayName("ID")]
        public uint Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        [DisplayName("替换标题"), Category("目标内容")]
        public string NewTitle
        {
            get { return this.newTitle; }
            // Null is stored as an empty string, so NewTitle is never null after a set.
            set { this.newTitle = (value ?? string.Empty); }
        }

        [ReadOnly(true), Category("原始内容"), DisplayName("窗体类")]
        public WindowClass WindowClass
        {
            get { return this.winClass; }
            set { this.winClass = value; }
        }

        [ReadOnly(true), DisplayName("标题"), Category("原始内容")]
        public WindowCaption WindowCaption
        {
            get { return this.title; }
            set { this.title = value; }
        }

        public string GetWindowClassName()
        {
            return DialogItemTemplate.GetWindowClassName(this.winClass);
        }

        /// <summary>
        /// 按构造函数读取的顺序写回，坐标和文本标题使用替换值。
        /// </summary>
        public void SaveUpdate(BinaryWriter bw)
        {
            // Pads to a 4-byte boundary before the first field, as the constructor does when
            // reading.
            Common.AlignToDword(bw.BaseStream);
            bw.Write(this.helpID);
            bw.Write(this.exStyle);
            bw.Write((uint)this.style);
            bw.Write(this.newX);
            bw.Write(this.newY);
            bw.Write(this.newWidth);
            bw.Write(this.newHeight);
            bw.Write(this.id);
            DialogItemTemplate.WriteClassAndTitle(bw, this.winClass, this.title, this.newTitle);
            // A null extData writes a count of 0 and no bytes, while a 300-byte array writes 300
            // followed by the bytes. Lengths above 65535 wrap in the ushort cast.
            ushort extraSize = (this.extData == null) ? (ushort)0 : (ushort)this.extData.Length;
            bw.Write(extraSize);
            if (extraSize > 0)
            {
                bw.Write(this.extData, 0, extraSize);
            }
        }

        /// <summary>
        /// MemberwiseClone copies the value fields and string references. winClass and title are
        /// then rebuilt so the clone shares neither object, but extData still refers to the same
        /// array.
        /// </summary>
        public IDialogItemTemplate Clone()
        {
            DialogItemTemplateExt item = (DialogItemTemplateExt)MemberwiseClone();
            if (this.winClass != null)
            {
                item.winClass = this.winClass.IsPredefined ? new WindowClass(this.winClass.WinClassId) : new WindowClass(this.winClass.ClassName);
            }
            if (this.title != null)
            {
                item.title = this.title.IsOrdinalId ? new WindowCaption(this.title.Id) : new WindowCaption(this.title.Text);
            }
            return item;
        }
    }
}
