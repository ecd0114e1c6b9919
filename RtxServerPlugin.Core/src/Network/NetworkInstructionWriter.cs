/*
 * Encodes an instruction into the same frame layout that NetworkInstructionReader decodes and
 * sends it with a single Write call on the shared stream.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace RtxServerPlugin.Core.Network
{
    class NetworkInstructionWriter:InstructionIOBase
    {

        public NetworkInstructionWriter(Stream stream)
            :base(stream)
        {

        }

        public NetworkInstructionWriter(Stream stream, bool closeStream)
            :base(stream, closeStream)
        {

        }

        public void Write(NetworkInstruction instruction)
        {
            // The size is eight header bytes plus, for each item, a four-byte length prefix and
            // its payload; two items of 3 and 5 bytes give 8 + 8 + 8 = 24.
            int totalLength = sizeof(int) * 2;
            totalLength += instruction.Datas.Length * sizeof(int);
            //计算长度
            foreach (byte[] dataItem in instruction.Datas) { totalLength += dataItem.Length; }

            byte[] totalSizeBytes = new byte[totalLength];

            byte[] bytes = BitConverter.GetBytes(instruction.InstructionCode);
            bytes.CopyTo(totalSizeBytes, 0);
            bytes = BitConverter.GetBytes(instruction.Datas.Length);
            bytes.CopyTo(totalSizeBytes, 4);

            int locate = 8;
            foreach (byte[] dataItem in instruction.Datas)
            {
                bytes = BitConverter.GetBytes(dataItem.Length);
                bytes.CopyTo(totalSizeBytes, locate);
                locate += bytes.Length;

                dataItem.CopyTo(totalSizeBytes, locate);
                locate += dataItem.Length;
            }

            // Because the whole frame is built first, it goes out in one Write call rather than
            // one call per field.
            ioStream.Write(totalSizeBytes, 0, totalSizeBytes.Length);
        }
    }
}
