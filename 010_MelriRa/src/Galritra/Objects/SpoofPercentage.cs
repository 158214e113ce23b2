/*
 * Wraps a float value in a DataMsg, copying the base class's routing fields and SV parameter id
 * and putting the value in DataFloat. SendSpoof forwards whatever SpoofData last built to Parent,
 * so SpoofData must run first.
 */
using Galritra.Messages;

namespace Galritra.Objects
{
    public class SpoofPercentage : SpoofMessage
    {
       private DataMsg Spoof;
       private float m_Data;


       public SpoofPercentage()
           : base()
       {

       }

       public SpoofPercentage(BaseObject p)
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
           // SVID widens to float exactly, e.g. 42 becomes 42.0.
           Data = SVID;
       }
    }
}
