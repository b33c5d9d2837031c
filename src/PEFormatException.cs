/*
 * An exception for invalid Portable Executable data whose Message always puts a fixed format-error
 * line before the message given at construction; the serialization constructor lets it be rebuilt
 * from serialized data.
 */
using System;

using System.Runtime.Serialization;

namespace PETranslator
{
        [Serializable]
    public class PEFormatException : Exception
    {
        public PEFormatException() { }
        public PEFormatException(string message) : base(message) { }
        public PEFormatException(string message, Exception inner) : base(message, inner) { }
        protected PEFormatException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }

        public override string Message
        {
            get
            {
                string inner = base.Message;
                return "无效的Portable Excutable 格式" + Environment.NewLine + inner;
            }
        }
    }
}
