using System;
using System.IO;

namespace System.IO
{
    public static class StreamHelper
    {
        public static MemoryStream CloneToMemoryStream(this Stream obj)
        {
            byte[] bytes = obj.GetAllBytes();

            obj.Seek(0, SeekOrigin.Begin);

            return new MemoryStream(bytes);
        }

        public static byte[] GetAllBytes(this Stream obj)
        {
            obj.Seek(0, SeekOrigin.Begin);
            return new BinaryReader(obj).ReadBytes((Int32)obj.Length);
        }
    }
}
