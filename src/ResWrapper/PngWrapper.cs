/*
 * Holds an image resource as its original bytes plus an optional replacement, both loaded through
 * System.Drawing. When a replacement is present it takes precedence for Image, GetData and export.
 * A replacement comes either from an import stream or from the data element of an XML file, and
 * Save writes it back to XML as base64 with its length, or writes an empty element when nothing
 * was replaced. The export file filter and extension are worked out once from the original image's
 * format, not from the replacement's.
 */
using System;

using System.IO;
using System.Drawing;
using System.Xml;
namespace PETranslator.ResWrapper
{
    public class PngWrapper : IResourceDataWrapper, ISupportExport, ISupportImport
    {
       
        Image img;
        Image newImg;

        /// <summary>
        /// The memory streams stay referenced because a System.Drawing Image read from a stream
        /// needs that stream for its whole lifetime.
        /// </summary>
        MemoryStream msSrc;
        MemoryStream msNew;

        byte[] data;
        byte[] newData;

        string filter;
        string defaultExt;
        bool isCopy = false;
        bool isDirty = false;
        #region IResourceDataWrapper 成员

        public Image Image
        {
            get { return newImg ?? img; }
        }

        public byte[] SourceData
        {
            get { return data; }
        }

        public PngWrapper(byte[] data)
        {
            this.data = data;
            msSrc = new MemoryStream(data, false);
            img = Image.FromStream(msSrc);
            defaultExt = GetDefaultExt(this.img.RawFormat);
            // For a PNG source this gives the format name followed by "|*.png"; a format not
            // recognised here gives "|*.*".
            filter = GetImageFormatString(this.img.RawFormat) + "|*" + defaultExt;
        }

        private string GetImageFormatString(System.Drawing.Imaging.ImageFormat imageFormat)
        {
            if (imageFormat.Guid == System.Drawing.Imaging.ImageFormat.Bmp.Guid)
            {
                return "位图(BMP)";
            }
            else if (imageFormat.Guid == System.Drawing.Imaging.ImageFormat.Emf.Guid)
            {
                return "增强型图元文件 (EMF)";
            }
            else if (imageFormat.Guid == System.Drawing.Imaging.ImageFormat.Gif.Guid)
            {
                return "图形交换格式(GIF)";
            }
            else if (imageFormat.Guid == System.Drawing.Imaging.ImageFormat.Jpeg.Guid)
            {
                return "获取联合图像专家组格式 (JPEG) ";
            }
            else if (imageFormat.Guid == System.Drawing.Imaging.ImageFormat.Png.Guid)
            {
                return "W3C可移植网络图形格式(PNG)";
            }

            else if (imageFormat.Guid == System.Drawing.Imaging.ImageFormat.Tiff.Guid)
            {
                return "标记图像文件格式 (TIFF)";
            }
            else if (imageFormat.Guid == System.Drawing.Imaging.ImageFormat.Wmf.Guid)
            {
                return "Windows 图元文件 (WMF) ";
            }
            return "未知格式";
        }

        private string GetDefaultExt(System.Drawing.Imaging.ImageFormat imageFormat)
        {
            if (imageFormat.Guid == System.Drawing.Imaging.ImageFormat.Bmp.Guid)
            {
                return ".bmp";
            }
            else if (imageFormat.Guid == System.Drawing.Imaging.ImageFormat.Emf.Guid)
            {
                return ".emf";
            }
            else if (imageFormat.Guid == System.Drawing.Imaging.ImageFormat.Gif.Guid)
            {
                return ".gif";
            }
            else if (imageFormat.Guid == System.Drawing.Imaging.ImageFormat.Jpeg.Guid)
            {
                return ".jpg";
            }
            else if (imageFormat.Guid == System.Drawing.Imaging.ImageFormat.Png.Guid)
            {
                return ".png";
            }

            else if (imageFormat.Guid == System.Drawing.Imaging.ImageFormat.Tiff.Guid)
            {
                return ".tif";
            }
            else if (imageFormat.Guid == System.Drawing.Imaging.ImageFormat.Wmf.Guid)
            {
                return ".wmf";
            }
            return ".*";
        }

        public byte[] GetData()
        {
            // newImg, msNew and newData are set together and cleared together, so a non-null
            // newImg means msNew holds the replacement bytes.
            if (newImg != null)
            {
                return msNew.ToArray();
            }
            else
            {
                return data;
            }
        }

        public bool CanSave
        {
            get { return true; }
        }

        public void Save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("data");
            if (newData != null)
            {
                writer.WriteStartAttribute("bin");
                writer.WriteBase64(newData, 0, newData.Length);
                writer.WriteEndAttribute();

                writer.WriteStartAttribute("length");
                writer.WriteValue(newData.Length);
                writer.WriteEndAttribute();
            }
            writer.WriteEndElement();
        }

        public void Load(XmlReader reader)
        {
            if (reader.Name == "data")
            {
                if (reader.MoveToAttribute("bin"))
                {
                    {
                        // The length is read first so the buffer can be sized before the base64
                        // text is decoded. If fewer bytes decode than the length promises, the
                        // load throws instead of keeping a short image.
                        if (!reader.MoveToAttribute("length"))
                        {
                            throw new FormatException("只有bin而没有length属性是不可以的");
                        }
                        int length = reader.ReadContentAsInt();
                        byte[] buf = new byte[length];

                        reader.MoveToAttribute("bin");

                        if (reader.ReadContentAsBase64(buf, 0, buf.Length) != buf.Length)
                        {
                            throw new  System.IO.InvalidDataException("读取的长度与预期的长度不一致。");
                        }
                        MemoryStream tmpMs = new MemoryStream(buf, false);
                        // Image.FromStream runs before any field changes, so a buffer that is not
                        // a readable image throws and leaves the current replacement in place.
                        newImg = Image.FromStream(tmpMs);
                        newData = buf;
                        msNew = tmpMs;
                        isDirty = true;
                    }
                }
                // Returning to the element and skipping it leaves the reader on the node after
                // data, whether or not a bin attribute was present.
                reader.MoveToElement();
                reader.Skip();
            }
        }

        public bool IsCopy
        {
            get { return isCopy; }
        }

        public object MakeCopy(LanguageDirectoryEntry lang)
        {
            // The copy reparses the original bytes but shares this instance's replacement stream,
            // image and bytes by reference. It is marked dirty only when a replacement exists.
            PngWrapper ret = new PngWrapper(this.data);
            ret.msNew = msNew;
            ret.newImg = newImg;
            ret.newData = newData;
            ret.isCopy = true;
            ret.isDirty = newData != null;
            return ret;
        }

        public bool Dirty
        {
            get
            {
                return isDirty;
            }
            set
            {
               
                isDirty = value;
            }
        }

        #endregion

        #region ISupportExport 成员

        public void Save(Stream stream)
        {
            // Exports the replacement bytes when there are any, otherwise the original resource
            // bytes.
            stream.Write(newData ?? data, 0, newData == null ? data.Length : newData.Length);
  
        }

        /// <summary>
        /// 获取资源导出时文件类型过滤器
        /// </summary>
        public string FileFilter
        {
            get { return filter; }
        }

        public string DefaultExt
        {
            get { return defaultExt; }
        }

        #endregion

        #region ISupportImport 成员

        public void Load(Stream stream)
        {
            // Reads up to stream.Length bytes from the current position, so a stream that cannot
            // report Length throws here.
            byte[] buf = new BinaryReader(stream).ReadBytes((int)stream.Length);
            MemoryStream tmpMs = new MemoryStream(buf, false);
            newImg = Image.FromStream(tmpMs);
            newData = buf;
            msNew = tmpMs;
            isDirty = true;
        }


        /// <summary>
        /// Drops the replacement so the original image and bytes are used again; Dirty is left as
        /// it was.
        /// </summary>
        public void Reset()
        {
            newData = null;
            msNew = null;
            newImg = null;
        }
        #endregion
    }
}
