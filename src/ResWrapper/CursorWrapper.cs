using System;
using System.Xml;

namespace PETranslator.ResWrapper
{
    /// <summary>
    /// 单个光标资源：前4字节为热点坐标，其后是光标图像（.cur文件中的图像数据）。
    /// </summary>
    public class CursorWrapper : IResourceDataWrapper
    {
        private byte[] data;
        private byte[] image;
        private bool isCopy;
        private bool isDirty;

        public CursorWrapper(byte[] data)
        {
            if (data == null || data.Length < 4)
                throw new FormatException("光标数据格式错误");
            this.data = data;
            image = new byte[data.Length - 4];
            Buffer.BlockCopy(data, 4, image, 0, image.Length);
        }

        public ushort HotspotX
        {
            get { return BitConverter.ToUInt16(data, 0); }
        }

        public ushort HotspotY
        {
            get { return BitConverter.ToUInt16(data, 2); }
        }

        /// <summary>
        /// 光标图像，不含热点坐标。
        /// </summary>
        public byte[] SourceData
        {
            get { return image; }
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
            return new CursorWrapper(data) { isCopy = true };
        }

        public bool Dirty
        {
            get { return isDirty; }
            set { isDirty = value; }
        }
    }
}
