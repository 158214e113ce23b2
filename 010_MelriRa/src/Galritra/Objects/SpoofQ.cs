/*
 * Wraps a float value in a DataMsg whose routing fields and SV parameter id come from the base
 * class and whose DataFloat holds the value. SendSpoof hands Parent only the message SpoofData
 * last built, so call SpoofData first.
 */
using Galritra.Messages;

namespace Galritra.Objects
{
    public class SpoofQ : SpoofMessage
    {
       private DataMsg Spoof;
       private float m_Data;


       public SpoofQ()
           : base()
       {

       }

       public SpoofQ(BaseObject p)
           : base(p)
       {

       }

       public float Data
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
           Spoof.DataFloat = Data;
       }

       public override void SendSpoof()
       {
           Parent.EntryPointMessage(Spoof);
       }

       public override void GetSVData(ushort SVID)
       {
           // The ushort converts to float exactly, so 7 is stored as 7.0.
           Data = SVID;
       }
    }
}
