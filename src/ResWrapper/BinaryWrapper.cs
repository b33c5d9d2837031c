/*
 * Wraps a resource's raw bytes, keeping the original array untouched and holding any edit in a
 * separate array. GetData and Save(Stream) return the edited bytes when there are any, otherwise
 * the original. Save(XmlWriter) and Load(XmlReader) carry only the edit, as a base64 "bin"
 * attribute plus its "length", so an unedited wrapper writes an empty "data" element. Load(Stream)
 * replaces the edit with a file's contents, and Reset drops it. Dirty is only changed by callers
 * or by MakeCopy.
 */
using System;
using System.IO;
using System.Xml;

namespace PETranslator.ResWrapper
{
    /// <summary>
    /// 包装用户自定义的资源类型
    /// </summary>
    public class BinaryWrapper : IResourceDataWrapper, ISupportExport, ISupportImport
    {
        byte[] data;
        bool isCopy;
        bool dirty;
        byte[] newData;

        public BinaryWrapper(byte[] data)
        {
            this.data = data;
            this.newData = null;
        }

        public byte[] SourceData
        {
            get { return data; }
        }

        public byte[] NewData
        {
            get { return newData; }
            set { newData = value; }
        }

        public byte[] GetData()
        {
            // The edit wins over the original; after Reset this falls back to the source bytes.
            return newData ?? data;
        }

        public bool IsCopy
        {
            get { return isCopy; }
        }

        public object MakeCopy(LanguageDirectoryEntry lang)
        {
            // The copy carries the edited bytes, and is dirty when there are any, so they are kept.
            return new BinaryWrapper(data) { isCopy = true, newData = newData, dirty = newData != null };
        }

        public bool CanSave
        {
            get { return true; }
        }

        public void Save(XmlWriter writer)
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
                    if (!reader.MoveToAttribute("length"))
                    {
                        throw new FormatException("只有bin而没有length属性是不可以的");
                    }
                    // The buffer is sized from "length" before "bin" is decoded, so a file with
                    // "bin" but no "length" is rejected. If "length" says 10 but "bin" decodes to
                    // 8 bytes, the check below throws.
                    newData = new byte[reader.ReadContentAsInt()];
                    reader.MoveToAttribute("bin");
                    int readen = reader.ReadContentAsBase64(newData, 0, newData.Length);
                    if (readen != newData.Length)
                    {
                        throw new InvalidDataException("读取的长度与预期的长度不一致。");
                    }
                }
                // Returns from the attribute to the element so Skip moves past the whole "data"
                // element; a node with any other name is left where it is.
                reader.MoveToElement();
                reader.Skip();
            }
        }

        public bool Dirty
        {
            get
            {
                return dirty;
            }
            set
            {
                dirty = value;
            }
        }

        public void Save(Stream stream)
        {
            byte[] data = newData ?? this.data;
            stream.Write(data, 0, data.Length);
        }

        public string FileFilter
        {
            get { return "所有文件(*.*)|*.*"; }
        }

        public string DefaultExt
        {
            get { return "*.*"; }
        }

        /// <summary>
        /// Takes the whole stream as the new data. It needs a seekable stream; the bytes are read
        /// until Length is reached, since a single Read call may return fewer.
        /// </summary>
        public void Load(Stream stream)
        {
            this.newData = new BinaryReader(stream).ReadBytes((int)stream.Length);
        }

        public void Reset()
        {
            // Dirty is not cleared here.
            newData = null;
        }
    }
}
