/*
 * Message unit of the TCP protocol: an integer code plus an array of byte-array fields.
 * NetworkInstructionReader fills it and NetworkInstructionWriter sends it.
 */
namespace RtxServerPlugin.Core.Network
{
    class NetworkInstruction
    {
        public NetworkInstruction()
        {
        }

        int instructionCode;
        public int InstructionCode
        {
            get
            {
                return instructionCode;
            }
            set
            {
                instructionCode = value;
            }
        }

        /// <summary>
        /// Field meaning depends on the code. For example, code 1 carries an RTX ID at index 0.
        /// </summary>
        byte[][] datas;

        public byte[][] Datas
        {
            get
            {
                return datas;
            }
            set
            {
                datas = value;
            }
        }
    }
}
