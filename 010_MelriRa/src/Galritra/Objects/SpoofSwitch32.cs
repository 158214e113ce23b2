/*
 * Sends a 32-bit value through Parent as a DataMsg whose DataBlock holds it as four bytes;
 * SpoofData fills the routing fields and SV parameter id through an object initializer, and
 * SendSpoof forwards only the message SpoofData last built.
 */
using System;
using Galritra.Messages;

namespace Galritra.Objects
{
    public class SpoofSwitch32 : SpoofMessage
    {
       private DataMsg Spoof;
       private UInt32 m_Data;


       public SpoofSwitch32()
           : base()
       {

       }

       public SpoofSwitch32(BaseObject p)
           : base(p)
       {

       }

       public UInt32 Data
       {
           get 
           {
               return m_Data;
           }
           set
           {
               m_Data = value;
           }
       }

       public override void SpoofData()
       {
           //set up messages
           Spoof = new DataMsg()
           {
               DestServerID = DestServerID,
               DestHandle = DestHandle,
               SvParamID = SvParamID,
               SrcHandle = SrcHandle,
               SourceServerID = SourceServerID
           };
           // Bytes go out least significant first: 0x12345678 becomes {0x78, 0x56, 0x34, 0x12}.
           byte[] tmp = new byte[4];
           tmp[0] = (byte)(Data & 0xff);
           tmp[1] = (byte)((Data & 0xff00) >> 8);
           tmp[2] = (byte)((Data & 0xff0000) >> 16);
           tmp[3] = (byte)((Data & 0xff000000) >> 24);
           Spoof.DataBlock = tmp;
       }

       public override void SendSpoof()
       {
           Parent.EntryPointMessage(Spoof);
       }
    }
}
