/*
 * Holds version-resource blocks read from a binary reader. VarFileInfo parses its Var children
 * into VarEntry items, and StringItem is a plain key and value pair with no parsing of its own.
 */
using System.Collections.Generic;
using System.IO;

namespace PETranslator.Resource
{
    // 查看文件版本信息可以查阅MSDN：
    // http://msdn.microsoft.com/en-us/library/ff468914.aspx

    #region  文件版本

    /// <summary>
    /// 变量文件版本信息块
    /// </summary>
    public class VarFileInfo : IVersionInfoBlock
    {
        /// <summary>
        /// Key always returns this constant, and ToString shows it.
        /// </summary>
        public const string KEY = "VarFileInfo";
        private bool isBinary;
        List<VarEntry> items = new List<VarEntry>();
        public string Key
        {
            get { return KEY; }
        }

        /// <summary>
        /// 获取或设置是否是二进制结构。值必须为0
        /// </summary>
        public bool IsBinary
        {
            get { return isBinary; }
            set { isBinary = value; }
        }

        /// <summary>
        /// 获取该块拥有的子块，成员类型为VarEntry
        /// </summary>
        public List<VarEntry> Items
        {
            get { return items; }
            set { items = value; }
        }

        public override string ToString()
        {
            return Key;
        }
        /// <summary>
        /// Each child starts with a total length word, a value length word and a type word, then a
        /// null-terminated key and padding to a DWORD boundary; its value is read as 32-bit words.
        /// leftBytes loses the value AlignToDword returns and then the child's length, and the loop
        /// ends once it is zero or less.
        /// </summary>
        public void LoadChildren(BinaryReader br, int leftBytes)
        {
            while (leftBytes > 0)
            {
                VarEntry item = new VarEntry();
                ushort len = br.ReadUInt16();
                ushort childLen = br.ReadUInt16();
                ushort type = br.ReadUInt16();
                item.Key = Common.GetUnicodeString(br);
                // Type 0 maps to IsBinary true, and any other type maps to false.
                item.IsBinary = (type == 0);
                leftBytes -= Common.AlignToDword(br.BaseStream);

                // The value length is counted in bytes and read four at a time, rounding up: a
                // length of 6 reads two words.
                for (int i = 0; i < childLen; i += 4)
                {
                    item.Values.Add(br.ReadUInt32());
                }
                this.Items.Add(item);

                leftBytes -= len;
            }

        }
    }

    [System.Diagnostics.DebuggerDisplay("Key={Key},Value={Value}")]
    public class StringItem 
    {
        private bool isBinary;
        private string key;
        private string val;
        /// <summary>
        /// 获取或设置是否是二进制结构。值必须为0
        /// </summary>
        public bool IsBinary
        {
            get { return isBinary; }
            set { isBinary = value; }
        }

        /// <summary>
        /// 获取或设置项目名
        /// </summary>
        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        /// <summary>
        /// 获取或设置项目值
        /// </summary>
        public string Value
        {
            get { return val; }
            set { val = value; }
        }
    }

    #endregion
}
