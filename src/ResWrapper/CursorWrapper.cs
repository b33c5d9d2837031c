/*
 * Parses a single cursor resource by dropping its first four bytes. SourceData gives the image
 * alone, while the inherited GetData still returns the full resource.
 */
using System;

namespace PETranslator.ResWrapper
{
    /// <summary>
    /// 单个光标资源：前4字节为热点坐标，其后是光标图像（.cur文件中的图像数据）。
    /// </summary>
    public class CursorWrapper : ReadOnlyResourceWrapper
    {
        private byte[] image;

        public CursorWrapper(byte[] data)
            : base(data)
        {
            // Null data or data shorter than 4 bytes throws FormatException. Exactly 4 bytes
            // yields an empty image.
            if (data == null || data.Length < 4)
                throw new FormatException("光标数据格式错误");
            image = new byte[data.Length - 4];
            Buffer.BlockCopy(data, 4, image, 0, image.Length);
        }

        /// <summary>
        /// 光标图像，不含热点坐标。
        /// </summary>
        public override byte[] SourceData
        {
            get { return image; }
        }

        protected override ReadOnlyResourceWrapper Parse(byte[] data)
        {
            return new CursorWrapper(data);
        }
    }
}
