/*
 * Parses a toolbar resource into its button size and list of command IDs. It does not override
 * GetData, so the original bytes are what gets written back.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PETranslator.ResWrapper
{
    /// <summary>
    /// 工具栏资源（类型241）：版本、按钮宽、高、按钮数，然后是各按钮的命令ID（0为分隔符）。
    /// </summary>
    public class ToolBarWrapper : ReadOnlyResourceWrapper
    {
        private ushort width;
        private ushort height;
        private List<ushort> items = new List<ushort>();

        public ToolBarWrapper(byte[] data)
            : base(data)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(data, false));
            // The leading version word is read only to skip it.
            br.ReadUInt16();
            width = br.ReadUInt16();
            height = br.ReadUInt16();
            int count = br.ReadUInt16();
            // Reads exactly the header's count of IDs. Data too short for them makes BinaryReader
            // throw EndOfStreamException.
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

        protected override ReadOnlyResourceWrapper Parse(byte[] data)
        {
            return new ToolBarWrapper(data);
        }
    }
}
