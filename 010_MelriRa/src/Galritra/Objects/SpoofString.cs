/*
 * Wraps a string value in a DataMsg: SpoofData copies the base class's routing fields and SV
 * parameter id and puts Data into DataString, and SendSpoof hands the last built message to
 * Parent, so SpoofData has to be called first.
 */
using Galritra.Messages;

namespace Galritra.Objects
{
    public class SpoofString : SpoofMessage
    {
       private DataMsg Spoof;
       private string m_Data;


       public SpoofString()
           : base()
       {

       }

       public SpoofString(BaseObject p)
           : base(p)
       {
       
       }

       public string Data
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
           Spoof.DataString = Data;
       }

       public override void SendSpoof()
       {
           Parent.EntryPointMessage(Spoof);
       }

       /// <summary>
       /// Left empty, so Data keeps whatever was assigned directly.
       /// </summary>
       public override void GetSVData(ushort SVID)
       {

       }
    }
}
