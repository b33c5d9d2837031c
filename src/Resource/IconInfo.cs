/*
 * Holds one icon-group directory entry, read from 14 bytes of resource data, with a settable
 * property for each field. The constructor reads, in order: width, height and color count bytes,
 * one skipped byte, 16-bit planes and bit count, a 32-bit image size and a 16-bit ID. That is
 * 1+1+1+1+2+2+4+2 = 14 bytes, the stride IconGroupInfo uses. The pointer is not bounds-checked, so
 * the caller must guarantee 14 readable bytes.
 */
using System.Drawing;

namespace PETranslator.Resource
{
    #region 图标信息
    /// <summary>
    /// 图标信息
    /// </summary>
    class IconInfo
    {
        PEFile pe;
        internal unsafe IconInfo(byte* pointerToData, PEFile pe)
        {
            this.pe = pe;
            bWidth = *pointerToData++;
            bHeight = *pointerToData++;
            bColors = *pointerToData++;
            // Skips the one unread byte so planes start at offset 4.
            pointerToData++;

            ushort* pdata = (ushort*)pointerToData;
            wPlanes = *pdata++;
            wBitCount = *pdata++;
            // The size sits at offset 8 and is read as one 32-bit value.
            uint* pdword = (uint*)pdata;
            dwBytesInImage = *pdword++;
            pdata = (ushort *)pdword;
            // ID is the last two bytes, at offset 12.
            wID = *pdata;
        }

        byte bWidth; 
        /// <summary>
        /// 宽
        /// </summary>
        public byte Width
        {
            get { return bWidth; }
            set { bWidth = value; }
        }

        byte bHeight;

        /// <summary>
        /// 高
        /// </summary>
        public byte Height
        {
            get { return bHeight; }
            set { bHeight = value; }
        }

        byte bColors; // Number of colors in image (0 if >=8bpp) 

        public byte Colors
        {
            get { return bColors; }
            set { bColors = value; }
        }

        ushort wPlanes; // Color Planes 

        public ushort Planes
        {
            get { return wPlanes; }
            set { wPlanes = value; }
        }

        ushort wBitCount; // Bits per pixel 

        public ushort BitCount
        {
            get { return wBitCount; }
            set { wBitCount = value; }
        }

        uint dwBytesInImage; // How many bytes in this resource? 
        /// <summary>
        /// 数据大小
        /// </summary>
        public uint BytesInImage
        {
            get { return dwBytesInImage; }
            set { dwBytesInImage = value; }
        }

        ushort wID;

        /// <summary>
        /// 图标id
        /// </summary>
        public ushort ID
        {
            get { return wID; }
            set { wID = value; }
        }
    }
    #endregion
}
