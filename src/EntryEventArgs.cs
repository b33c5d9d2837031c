using System;

namespace PETranslator
{
    /// <summary>
    /// 字符串编辑器的条目事件：条目，以及（添加条目时）建议的偏移。
    /// </summary>
    public class EntryEventArgs : EventArgs
    {
        private Entry entry;
        private long offset;

        public EntryEventArgs(Entry entry)
        {
            this.entry = entry;
        }

        public Entry Entry
        {
            get { return entry; }
            set { entry = value; }
        }

        public long Offset
        {
            get { return offset; }
            set { offset = value; }
        }
    }
}
