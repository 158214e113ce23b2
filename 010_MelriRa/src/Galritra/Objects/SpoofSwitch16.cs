/*
 * Sends a 16-bit value through Parent as a DataMsg whose DataBlock holds it as two bytes;
 * SpoofData builds the message from the base class's routing fields and SV parameter id and must
 * run before SendSpoof forwards it.
 */
using System;
using Galritra.Messages;

namespace Galritra.Objects
{
    public class SpoofSwitch16 : SpoofMessage
    {
       private DataMsg Spoof;
       private UInt16 m_Data;


       public SpoofSwitch16()
           : base()
       {

       }

       public SpoofSwitch16(BaseObject p)
           : base(p)
       {

       }

       public UInt16 Data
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
           Spoof = new DataMsg();
           Spoof.DestServerID = DestServerID;
           Spoof.DestHandle = DestHandle;
           Spoof.SvParamID = SvParamID;
           Spoof.SrcHandle = SrcHandle;
           Spoof.SourceServerID = SourceServerID;

           // Low byte first (little-endian): 0x1234 becomes {0x34, 0x12}.
           byte[] tmp = new byte[2];
           tmp[0] = (byte)(Data & 0xff);
           tmp[1] = (byte)((Data & 0xff00) >> 8);

           Spoof.DataBlock = tmp;
       }

       public override void SendSpoof()
       {
           Parent.EntryPointMessage(Spoof);
       }
    }
}
