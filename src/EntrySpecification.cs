using System.Collections.Generic;

namespace PETranslator
{
    /// <summary>
    /// 区段中字符串条目的布局。
    /// </summary>
    public enum EntrySpecification
    {
        /// <summary>以一个0字节结尾的字符串</summary>
        Ansi = 0,
        /// <summary>以一个0字（两个字节）结尾的字符串</summary>
        WordZeroFinal = 1,
        /// <summary>一个字节的长度前缀</summary>
        ByteSizePrefix = 2,
        /// <summary>一个字的长度前缀</summary>
        WordSizePrefix = 3
    }

    /// <summary>
    /// 区段字典：原文到译文。同一原文带有不同译文时，译文为null，表示该项不明确。
    /// </summary>
    public class Dictionary : Dictionary<string, string>
    {
        public new void Add(string source, string target)
        {
            string old;
            if (TryGetValue(source, out old))
            {
                if (old != target)
                {
                    this[source] = null;
                }
            }
            else
            {
                base.Add(source, target);
            }
        }
    }
}
