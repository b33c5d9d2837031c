/*
 * Turns one icon image resource into a System.Drawing.Icon. It prefixes the image with a 6-byte
 * icon file header and one 16-byte directory entry, because the Icon stream constructor expects
 * that layout.
 */
using System;
using System.Drawing;
using System.IO;

namespace PETranslator.ResWrapper
{
    public partial class IconWrapper
    {
        /// <summary>
        /// 由图标资源（DIB或PNG图像）构造一个单图像的.ico流，再由它创建图标。
        /// </summary>
        public IconWrapper(byte[] data)
        {
            this.data = data;
            int width, height, bitCount;
            // Data that starts with the PNG signature bytes takes its width and height from the
            // low 16 bits of the big-endian IHDR fields, and 32 bits per pixel is assumed.
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 0x50)
            {
                width = (data[18] << 8) | data[19];
                height = (data[22] << 8) | data[23];
                bitCount = 32;
            }
            else
            {
                width = BitConverter.ToInt32(data, 4);
                // A DIB header stores twice the height because it covers both the colour bitmap
                // and the mask, so a stored 32 by 64 becomes 32 by 32.
                height = BitConverter.ToInt32(data, 8) / 2;
                bitCount = BitConverter.ToUInt16(data, 14);
            }
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write((short)0);
            bw.Write((short)1);
            bw.Write((short)1);
            // The width and height are cast to byte, so 256 becomes 0, which is the file format's
            // value for 256.
            bw.Write((byte)width);
            bw.Write((byte)height);
            bw.Write((byte)0);
            bw.Write((byte)0);
            bw.Write((short)1);
            bw.Write((short)bitCount);
            bw.Write(data.Length);
            // The image offset is 22 (0x16): a 6-byte header plus one 16-byte entry.
            bw.Write(0x16);
            bw.Write(data);
            ms.Seek(0, SeekOrigin.Begin);
            try
            {
                ico = new Icon(ms);
            }
            catch (ArgumentException)
            {
                // An unreadable image leaves ico null instead of throwing, so code using ico must
                // check for null.
                ico = null;
            }
        }
    }
}
