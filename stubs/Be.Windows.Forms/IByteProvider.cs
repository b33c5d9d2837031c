// Stand-in for the part of the hex-box library (Be.Windows.Forms) that the string editor uses; the
// library is not served here. It holds only the members the program calls: a byte source read by
// index, and a provider over a file.
using System;
using System.IO;

namespace Be.Windows.Forms
{
    /// <summary>
    /// A source of bytes read by their index.
    /// </summary>
    public interface IByteProvider
    {
        long Length { get; }

        byte ReadByte(long index);
    }

    /// <summary>
    /// The bytes of a file, read on demand; the file is opened for reading only.
    /// </summary>
    public class FileByteProvider : IByteProvider, IDisposable
    {
        private readonly FileStream stream;

        public FileByteProvider(string fileName)
        {
            stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }

        public long Length
        {
            get { return stream.Length; }
        }

        public byte ReadByte(long index)
        {
            stream.Position = index;
            int value = stream.ReadByte();
            if (value < 0)
                throw new ArgumentOutOfRangeException("index");
            return (byte)value;
        }

        public void Dispose()
        {
            stream.Dispose();
        }
    }
}
