/*
 * Extension methods that read a whole seekable stream into a byte array, or copy it into a new
 * MemoryStream, leaving the source stream positioned at its start.
 */
using System;
using System.IO;

namespace System.IO
{
    public static class StreamHelper
    {
        public static MemoryStream CloneToMemoryStream(this Stream stream)
        {
            byte[] bytes = stream.GetAllBytes();

            stream.Seek(0, SeekOrigin.Begin);

            return new MemoryStream(bytes);
        }

        public static byte[] GetAllBytes(this Stream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);
            return new BinaryReader(stream).ReadBytes((Int32)stream.Length);
        }
    }
}
