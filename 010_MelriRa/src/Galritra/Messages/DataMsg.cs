/*
 * Carries a float, a 32-bit integer, a byte block and a string in one message. The float and the
 * integer ride inside the base header's packed array, each split across two ushort slots. The byte
 * block goes under "A1" and the string under "A4". GetObjectData fills the four slots before
 * calling the base. The deserialization constructor reads them after the base constructor has
 * unpacked the array.
 */
using System;
using System.Text;
using System.Runtime.Serialization;

namespace Galritra.Messages
{
    [Serializable]
    public class DataMsg : Message
    {
        /// <summary>
        /// Scratch buffer that the deserialization constructor uses to rebuild DataFloat from two
        /// packed slots.
        /// </summary>
        byte[] byteArray = new byte[4];

        public DataMsg()
        {
            MessageType = eMsgType.DataMsg;
        }
        /// <summary>
        /// Lets callers reuse this payload layout under another message type, such as one of the
        /// eMsgType aliases.
        /// </summary>
        public DataMsg(eMsgType dtype)
        {
            MessageType = dtype;
        }
        
        public DataMsg(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            ushort FloatUpper, FloatLower, Dint32;
            FloatUpper = PackedDataBlock[(int)eblockLayout.FloatUpper];
            FloatLower = PackedDataBlock[(int)eblockLayout.FloatLower];
            // Rebuilds the float bytes in the order GetObjectData split them, with each slot's
            // high byte at the even index. On a little-endian machine 1.0f gives bytes 00 00 80
            // 3F. That makes FloatUpper 0x0000 and FloatLower 0x803F, which unpack back to the
            // same four bytes.
            byteArray[1] = (byte)(FloatUpper & 0x00FF);
            byteArray[0] = (byte)((FloatUpper & 0xFF00) >> 8);
            byteArray[3] = (byte)(FloatLower & 0x00FF);
            byteArray[2] = (byte)((FloatLower & 0xFF00) >> 8);
            DataFloat = BitConverter.ToSingle(byteArray, 0);
                
            // The upper slot is widened to int before the shift. So 0xFFFF in both slots gives
            // 0xFFFF0000 | 0xFFFF, and -1 comes back intact.
            DataInt32 = PackedDataBlock[(int)eblockLayout.IntUpper] << 16;
            Dint32 = PackedDataBlock[(int)eblockLayout.IntLower];
            DataInt32 |= Dint32;

            DataBlock = (byte[])info.GetValue("A1", typeof(byte[]));

            DataString = (string)info.GetValue("A4", typeof(string));
        }
        public byte[] DataBlock { get; set; }
        public float DataFloat { get; set; }
        public int DataInt32 { get; set; }
        public string DataString { get; set; }
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            byte[] byteArr;
            ushort FloatLower, FloatUpper, IntLower, IntUpper;
            byteArr = BitConverter.GetBytes(DataFloat);
            // Packs bytes 0 and 1 into one slot and bytes 2 and 3 into the other, high byte first.
            FloatUpper = (ushort)(byteArr[0] << 8);
            FloatLower = (ushort)(byteArr[2] << 8);
            FloatUpper |= byteArr[1];
            FloatLower |= byteArr[3];
            PackedDataBlock[(int)eblockLayout.FloatUpper] = FloatUpper;
            PackedDataBlock[(int)eblockLayout.FloatLower] = FloatLower;

            // Splits the integer into halves; the cast keeps the low 16 bits, so 0x12345678
            // becomes 0x1234 and 0x5678.
            IntUpper = (ushort)(DataInt32 >> 16);
            IntLower = (ushort)DataInt32;
            PackedDataBlock[(int)eblockLayout.IntUpper] = IntUpper;
            PackedDataBlock[(int)eblockLayout.IntLower] = IntLower;
                               
            info.AddValue("A1", DataBlock);
            info.AddValue("A4", DataString);
            // Called last so the float and integer slots are already in the array when the base
            // stores it.
            base.GetObjectData(info, ctxt);
        }

    }
}
