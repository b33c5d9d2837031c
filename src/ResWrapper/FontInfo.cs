/*
 * Small data types for dialog resources: the font block of a dialog template, a control caption
 * that is either a resource ordinal or text, and the 16-byte directory entry of an icon or cursor
 * file. FontInfo shows as an expandable node in property views and can be cloned when editing a
 * replacement font.
 */
using System;
using System.ComponentModel;

namespace PETranslator.ResWrapper
{
    /// <summary>
    /// 对话框模板中的字体信息。
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FontInfo : ICloneable
    {
        private ushort pointsize;
        private string typeface;
        private FontWeight weight;
        private bool italic;
        private CharSet charset;

        [DisplayName("字号")]
        public ushort Pointsize
        {
            get { return pointsize; }
            set { pointsize = value; }
        }

        [DisplayName("字体")]
        public string Typeface
        {
            get { return typeface; }
            set { typeface = value; }
        }

        [DisplayName("粗细")]
        public FontWeight Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        [DisplayName("斜体")]
        public bool Italic
        {
            get { return italic; }
            set { italic = value; }
        }

        [DisplayName("字符集")]
        public CharSet Charset
        {
            get { return charset; }
            set { charset = value; }
        }

        public object Clone()
        {
            // A shallow copy is enough because every field is a value type or an immutable string.
            return MemberwiseClone();
        }

        public override string ToString()
        {
            // A 9-point font shows as its typeface followed by ", 9". A null typeface gives just
            // ", 9".
            return typeface + ", " + pointsize;
        }
    }

    /// <summary>
    /// 对话框控件的标题：资源序号或者文本。
    /// </summary>
    public class WindowCaption
    {
        private ushort id;
        private string text;
        private bool isOrdinalId;

        /// <summary>
        /// An ordinal caption sets isOrdinalId. The text constructor leaves it false and id at 0.
        /// </summary>
        public WindowCaption(ushort id)
        {
            this.id = id;
            this.isOrdinalId = true;
        }

        public WindowCaption(string text)
        {
            this.text = text;
        }

        public ushort Id
        {
            get { return id; }
        }

        public string Text
        {
            get { return text; }
        }

        public bool IsOrdinalId
        {
            get { return isOrdinalId; }
        }

        public override string ToString()
        {
            // Ordinals show in hexadecimal inside brackets, so id 255 shows as [FF].
            return isOrdinalId ? "[" + id.ToString("X") + "]" : text;
        }
    }

    /// <summary>
    /// .ico/.cur文件中的目录项，16字节。
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    internal struct ICONDIRENTRY
    {
        /// <summary>
        /// Pack = 1 keeps four bytes, two shorts and two ints contiguous, giving exactly 16 bytes.
        /// </summary>
        public byte bWidth;
        public byte bHeight;
        public byte bColorCount;
        public byte bReserved;
        public short wPlanes;
        public short wBitCount;
        public int dwBytesInRes;
        public int dwImageOffset;
    }
}
