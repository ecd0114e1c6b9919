/*
 * Decodes one instruction frame per Read call from the shared stream, matching what
 * NetworkInstructionWriter produces. A frame is a four-byte code, then a four-byte item count,
 * then each item as a four-byte length followed by that many bytes. The integers are in the
 * machine's byte order, as BitConverter uses.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace RtxServerPlugin.Core.Network
{
    class NetworkInstructionReader:InstructionIOBase
    {
        public NetworkInstructionReader(Stream stream)
            :base(stream)
        {
        }

        public NetworkInstructionReader(Stream stream, bool closeStream)
            : base(stream, closeStream)
        {
        }

        public NetworkInstruction Read()
        {
            byte[] bytes = GetBytes(ioStream, sizeof(int));
            // Null here means the stream ended between frames, so callers can treat it as the end
            // of input.
            if (bytes == null) { return null; }

            NetworkInstruction instruction = new NetworkInstruction();
            instruction.InstructionCode = BitConverter.ToInt32(bytes, 0);

            bytes = GetBytes(ioStream, sizeof(int));
            int dataCount = BitConverter.ToInt32(bytes, 0);
            if (dataCount < 0)
            {
                throw new ApplicationException("Read NetworkInstruction Error.");
            }
            List<byte[]> datas = new List<byte[]>();

            int dataLength;
            for (int i = 0; i < dataCount; i++)
            {
                bytes = GetBytes(ioStream, sizeof(int));
                dataLength = BitConverter.ToInt32(bytes, 0);

                //读取一个数据流对象 byte[]
                datas.Add(GetBytes(ioStream, dataLength));   
            }
            instruction.Datas = datas.ToArray();
            return instruction;
        }
    }
}
