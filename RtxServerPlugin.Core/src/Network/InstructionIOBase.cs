/*
 * Shared base for the instruction reader and writer: it holds the stream both work on and decides
 * whether closing this object also closes that stream. GetBytes gives subclasses an exact-length
 * read that loops over partial Stream.Read results, so callers get all requested bytes, null at a
 * clean end of stream, or an exception.
 */
using System;
using System.IO;

namespace RtxServerPlugin.Core.Network
{
    class InstructionIOBase : IDisposable
    {
        /// <summary>
        /// When false, Close and Dispose leave the stream open so its owner can keep using it.
        /// </summary>
        protected readonly bool closeStream = false;
        protected readonly Stream ioStream;

        public InstructionIOBase(Stream stream)
            :this(stream, false)
        {

        }

        public InstructionIOBase(Stream stream, bool closeStream)
        {
            this.closeStream = closeStream;
            this.ioStream = stream;
        }

        public void Close()
        {
            if (closeStream)
            {
                ioStream.Close();
            }
        }

        protected static byte[] GetBytes(Stream stream, int length)
        {
            // Reads go through a buffer of at most this size, so a 100000-byte request reads up to
            // 81920 bytes and then up to 18080.
            const int chunkSize = 81920;
            int locate = 0;
            int count = 0;

            if (length < 0)
            {
                throw new ApplicationException("Read NetworkInstruction Error.");
            }
            if (length == 0) { return new byte[0]; }

            byte[] chunk = new byte[Math.Min(length, chunkSize)];
            using (MemoryStream buffer = new MemoryStream(chunk.Length))
            {
                while (locate < length
                    && (count = stream.Read(chunk, 0, Math.Min(chunk.Length, length - locate))) > 0)
                {
                    buffer.Write(chunk, 0, count);
                    locate += count;
                }
                // Nothing read means the stream ended before the item began, which is returned as
                // null; a partial read throws instead.
                if (locate == 0) { return null; }
                if (locate != length)
                {
                    throw new ApplicationException("Read NetworkInstruction Error.");
                }
                return buffer.ToArray();
            }
        }

        public void Dispose()
        {
            if (closeStream) { ioStream.Close(); }
        }
    }
}
