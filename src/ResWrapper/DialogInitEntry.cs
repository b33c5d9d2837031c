/*
 * Holds one control's initialization record: its control id, message and data bytes, with an
 * editable copy kept apart from the original. Display decodes the edited bytes with the entry's
 * code page and caches the text; each setter that changes the bytes or the encoding clears that
 * cache, so the next read decodes again. Reset restores the copy from the original bytes.
 */
using System;
using System.Text;
using System.ComponentModel;

namespace PETranslator.ResWrapper
{
    public class DialogInitEntry
    {
        private uint ctrlId;
        private uint msg;
        private byte[] data;
        private byte[] newData;
        private string strDisplay;
        private Encoding enc;
        private int codePage;

        public DialogInitEntry(uint id, uint msg, byte[] data)
        {
            this.ctrlId = id;
            this.msg = msg;
            this.data = data;
            // A clone, so edits never touch the original and Reset can rebuild from it.
            this.newData = (byte[])data.Clone();
            // The default is read once here; entries made earlier keep their own code page.
            codePage = Entry.DefaultSourceCodePage;
            enc = Encoding.GetEncoding(codePage);
        }

        public uint ControlId
        {
            get { return ctrlId; }
        }

        public uint Message
        {
            get { return msg; }
        }

        [Browsable(false)]
        public byte[] Data
        {
            get { return data; }
        }

        public byte[] NewData
        {
            get
            {
                return newData;
            }
            set
            {
              if (value == null)
              {
                    throw new ArgumentNullException("value");
              }
              newData = value;
              strDisplay = null;
            }
        }

        public string Display
        {
            get
            {
                if (strDisplay == null)
                {
                    strDisplay = GetDisplay();
                }
                return strDisplay;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                string text = value;
                // 目前的做法是认为最后一个字节是结尾<NUL>，在用户不输入NUL的情况下自动追加'\0'
                // 如果用户输入的就是 'a', '\0', 'b', 那么最后的<NUL>就被算成两个了。

                if (text.Length == 0 || text[text.Length - 1] != '\0')
                {
                    text = text + '\0';
                }
                // In a single-byte code page, "ab" becomes "ab\0" and is stored as three bytes.
                newData = enc.GetBytes(text);
                // The text is decoded again on the next read, without its final NUL.
                strDisplay = null;
            }
        }

        private string GetDisplay()
        {
            
            string str = enc.GetString(newData);
            // Only one trailing NUL is removed: bytes 61 62 00 show as "ab", while 61 00 00 shows
            // as "a\0".
            if (str.Length > 0 && str[str.Length - 1] == '\0')
            {
                str = str.Substring(0, str.Length - 1);
            }
            return str;
        }

        public int CodePage
        {
            get
            {
                return codePage;
            }
            set
            {
                // Only how the stored bytes are decoded changes; newData is not re-encoded.
                if (value != codePage)
                {
                    enc = Encoding.GetEncoding(value);
                    codePage = value;
                    strDisplay = null;
                }
            }
        }
        public void Reset()
        {
            this.newData = (byte[])data.Clone();
            strDisplay = null;
        }

    }
}
