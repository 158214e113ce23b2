/*
 * Sends a single byte value through Parent as a DataMsg, built by SpoofData from the base class's
 * routing fields and SV parameter id; SendSpoof only forwards the last built message, so SpoofData
 * must come first.
 */
using Galritra.Messages;

namespace Galritra.Objects
{
    public class SpoofSwitch : SpoofMessage
    {
       private DataMsg Spoof;
       private byte m_Data;


       public SpoofSwitch()
           : base()
       {

       }

       public SpoofSwitch(BaseObject p)
           : base(p)
       {

       }

       public byte Data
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
           // The byte goes out as a one-element DataBlock, e.g. 1 becomes {0x01}.
           byte[] tmp = new byte[1];
           tmp[0] = Data;
           Spoof.DataBlock = tmp;
       }

       public override void SendSpoof()
       {
           Parent.EntryPointMessage(Spoof);
       }
    }
}
