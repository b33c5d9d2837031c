using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PETranslator.ResWrapper
{
    /// <summary>
    /// 工具栏资源（类型241）：版本、按钮宽、高、按钮数，然后是各按钮的命令ID（0为分隔符）。
    /// </summary>
    public class ToolBarWrapper : IResourceDataWrapper
    {
        private byte[] data;
        private ushort width;
        private ushort height;
        private List<ushort> items = new List<ushort>();
        private bool isCopy;
        private bool isDirty;

        public ToolBarWrapper(byte[] data)
        {
            this.data = data;
            BinaryReader br = new BinaryReader(new MemoryStream(data, false));
            br.ReadUInt16();
            width = br.ReadUInt16();
            height = br.ReadUInt16();
            int count = br.ReadUInt16();
            for (int i = 0; i < count; i++)
                items.Add(br.ReadUInt16());
        }

        public ushort Width
        {
            get { return width; }
        }

        public ushort Height
        {
            get { return height; }
        }

        public List<ushort> Items
        {
            get { return items; }
        }

        public byte[] SourceData
        {
            get { return data; }
        }

        public byte[] GetData()
        {
            return data;
        }

        public bool CanSave
        {
            get { return false; }
        }

        public void Save(XmlWriter writer)
        {
            throw new NotSupportedException();
        }

        public void Load(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public bool IsCopy
        {
            get { return isCopy; }
        }

        public object MakeCopy(LanguageDirectoryEntry lang)
        {
            return new ToolBarWrapper(data) { isCopy = true };
        }

        public bool Dirty
        {
            get { return isDirty; }
            set { isDirty = value; }
        }
    }
}
