/*
 * Builds a single DataMsg that stands in for a value coming from elsewhere, and hands it to a
 * parent object's EntryPointMessage. SpoofMessage holds the parent and the routing fields:
 * destination and source server IDs, handles and the SV parameter ID. Each subclass adds a typed
 * Data payload (one byte, a float or a byte array). The caller sets the routing fields and Data,
 * or fills Data from an SV ID through GetSVData, then calls SpoofData to build the message.
 * SendSpoof must come after SpoofData, because the built message lives in a per-instance field
 * that stays null until SpoofData has run.
 */
using System;
using Galritra.Messages;

namespace Galritra.Objects
{
    public class SpoofMessage
    {
        private BaseObject m_Parent;
        public SpoofMessage()
        {
            Parent = null;
        }
        public SpoofMessage(BaseObject p)
        {
            Parent = p;
        }

        /// <summary>
        /// Stays null when the parameterless constructor is used, and nothing here sets it later,
        /// so SendSpoof in any subclass throws until a caller assigns Parent.
        /// </summary>
        public BaseObject Parent
        {
            get { return m_Parent; }
            set { m_Parent = value; }
        }

        /// <summary>
        /// These three are no-ops in the base. A subclass that does not override one of them, as
        /// SpoofBlock does with GetSVData, silently does nothing.
        /// </summary>
        public virtual void SendSpoof()
        {
        }
        public virtual void SpoofData()
        {
        }
        public virtual void GetSVData(ushort SViD)
        {
        }
        /// <summary>
        /// Sets both handles and the SV parameter ID in one call. It does not touch the server IDs,
        /// which must be set through their properties.
        /// </summary>
        public void SetServer(ushort DestHand, ushort SVID, ushort SrcHand)
        {
            DestHandle = DestHand;
            SvParamID = SVID;
            SrcHandle = SrcHand;
        }
        /// <summary>
        /// Leaves SvParamID at whatever it held before, so a value from an earlier SetServer or
        /// SetSV carries over.
        /// </summary>
        public void SetServer(ushort DestHand, ushort SrcHand)
        {
            DestHandle = DestHand;
            SrcHandle = SrcHand;
        }
        public void SetSV(ushort SVID)
        {
            SvParamID = SVID;
        }

        public ushort DestHandle { get; set; }

        public Message.eServerIDs DestServerID { get; set; }

        /// <summary>
        /// None of the SpoofData overrides in this file copy MessageType into the DataMsg they
        /// build.
        /// </summary>
        public Message.eMsgType MessageType { get; set; }

        public Message.eServerIDs SourceServerID { get; set; }

        public ushort SrcHandle { get; set; }

        public ushort SvParamID { get; set; }

   }


    /// <summary>
    /// Spoof a byte value, (usually one control byte)
    /// </summary>

    public class SpoofByte : SpoofMessage
    {
        private byte m_Data;
        /// <summary>
        /// Built by SpoofData and replaced on each call. SendSpoof sends whatever was built last,
        /// so a change to Data after SpoofData is not sent until SpoofData runs again.
        /// </summary>
        private DataMsg Spoof;


        public SpoofByte()
        {
        }

        public SpoofByte(BaseObject p)
            : base (p)
        {
            
        }

        public byte Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        public override void SpoofData()
        {
            Spoof = new DataMsg();
            Spoof.DestServerID = DestServerID;
            Spoof.DestHandle = DestHandle;
            Spoof.SvParamID = SvParamID;
            Spoof.SrcHandle = SrcHandle;
            Spoof.SourceServerID = SourceServerID;
            // A new one-byte array is made on every call, so each built message holds its own copy
            // of the current byte.
            byte[] x = new byte[1];
            x[0] = Data;
            Spoof.DataBlock = x;
        }
        public override void SendSpoof()
        {
            Parent.EntryPointMessage(Spoof);
        }

        public override void GetSVData(ushort SVID)
        {
            // The ushort is narrowed to a byte. In the default unchecked context only the low 8
            // bits survive, so SVID 291 (0x0123) gives Data 35 (0x23).
            Data = (byte)SVID;
        }
    }

    /// <summary>
    /// standard 4 byte floating num
    /// </summary>
    public class SpoofFloat : SpoofMessage
    {
        private float m_Data;
        private DataMsg Spoof;
        public SpoofFloat()
        {
        }
        public SpoofFloat(BaseObject p)
            : base(p)
        {
        }

        public float Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        public override void SpoofData()
        {
            Spoof = new DataMsg();
            Spoof.DestServerID = DestServerID;
            Spoof.DestHandle = DestHandle;
            Spoof.SvParamID = SvParamID;
            Spoof.SrcHandle = SrcHandle;
            Spoof.SourceServerID = SourceServerID;
            // The float is stored by value, so later changes to Data do not reach the built
            // message.
            Spoof.DataFloat = Data;
        }
        public override void SendSpoof()
        {
            Parent.EntryPointMessage(Spoof);
        }

        public override void GetSVData(ushort SVID)
        {
            // Every ushort value converts exactly to float, since it is below 2^24. SVID 1000, for
            // example, gives Data 1000.0f.
            Data = SVID;
        }
    }
    /// <summary>
    /// Special float for frequency
    /// </summary>
    public class SpoofFreq : SpoofMessage
    {
        private float m_Data;
        private DataMsg Spoof;
        public SpoofFreq()
        {
        }
        public SpoofFreq(BaseObject p)
            : base(p)
        {
        }

        public float Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        /// <summary>
        /// Builds the same message shape as SpoofFloat: routing fields plus DataFloat.
        /// </summary>
        public override void SpoofData()
        {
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
            // Exact ushort-to-float conversion, as in SpoofFloat, so SVID 440 gives 440.0f.
            Data = SVID;
        }
    }
    /// <summary>
    /// special float for Gain
    /// </summary>
    public class SpoofGain : SpoofMessage
    {
        private float m_Data;
        private DataMsg Spoof;
        public SpoofGain()
        {
        }
        public SpoofGain(BaseObject p)
            : base(p)
        {
        }

        public float Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        public override void SpoofData()
        {
            Spoof = new DataMsg();
            Spoof.DestServerID = DestServerID;
            Spoof.DestHandle = DestHandle;
            Spoof.SvParamID = SvParamID;
            Spoof.SrcHandle = SrcHandle;
            Spoof.SourceServerID = SourceServerID;
            // The gain value is carried in DataFloat unchanged; no scaling is applied here.
            Spoof.DataFloat = Data;
        }
        public override void SendSpoof()
        {
            Parent.EntryPointMessage(Spoof);
        }

        public override void GetSVData(ushort SVID)
        {
            Data = SVID;
        }
    }
    /// <summary>
    /// Special float for degrees Left/right
    /// </summary>
    public class SpoofDegree : SpoofMessage
    {
        private float m_Data;
        private DataMsg Spoof;
        public SpoofDegree()
        {
        }
        public SpoofDegree(BaseObject p)
            : base(p)
        {
        }

        public float Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        public override void SpoofData()
        {
            Spoof = new DataMsg();
            Spoof.DestServerID = DestServerID;
            Spoof.DestHandle = DestHandle;
            Spoof.SvParamID = SvParamID;
            Spoof.SrcHandle = SrcHandle;
            Spoof.SourceServerID = SourceServerID;
            // The degree value is carried in DataFloat unchanged; no scaling is applied here.
            Spoof.DataFloat = Data;
        }
        public override void SendSpoof()
        {
            Parent.EntryPointMessage(Spoof);
        }

        public override void GetSVData(ushort SVID)
        {
            Data = SVID;
        }
    }
    /// <summary>
    /// block of byte values
    /// </summary>
    public class SpoofBlock : SpoofMessage
    {
        private byte[] m_Data;
        private DataMsg Spoof;

        public SpoofBlock()
        {
            // The parameterless constructor starts with 35 zero bytes, while the parent
            // constructor starts with 100, so the block length depends on which constructor was
            // used.
            m_Data = new byte[35]
            { Convert.ToByte(0),Convert.ToByte(0),Convert.ToByte(0),Convert.ToByte(0),
              Convert.ToByte(0),Convert.ToByte(0),Convert.ToByte(0),Convert.ToByte(0),
              Convert.ToByte(0),Convert.ToByte(0),Convert.ToByte(0),Convert.ToByte(0),
              Convert.ToByte(0),Convert.ToByte(0),Convert.ToByte(0),Convert.ToByte(0),
              Convert.ToByte(0),Convert.ToByte(0),Convert.ToByte(0),Convert.ToByte(0),
              Convert.ToByte(0),Convert.ToByte(0),Convert.ToByte(0),Convert.ToByte(0),
              Convert.ToByte(0),Convert.ToByte(0),Convert.ToByte(0),Convert.ToByte(0),
              Convert.ToByte(0),Convert.ToByte(0),Convert.ToByte(0),Convert.ToByte(0),
              Convert.ToByte(0),Convert.ToByte(0),Convert.ToByte(0)};
        }
        public SpoofBlock(BaseObject p)
            : base(p)
        {
            // A new byte array is all zeros, so this gives a 100-byte zero block.
            m_Data = new byte[100];
        }

        public byte[] Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        public override void SpoofData()
        {
            Spoof = new DataMsg();
            Spoof.DestServerID = DestServerID;
            Spoof.DestHandle = DestHandle;
            Spoof.SvParamID = SvParamID;
            Spoof.SrcHandle = SrcHandle;
            Spoof.SourceServerID = SourceServerID;
            // The Data array itself is handed over, not a copy made here. Writing into the same
            // array after SpoofData can therefore change what the built message carries.
            Spoof.DataBlock = Data;
        }
        /// <summary>
        /// There is no GetSVData override, so calling it on a SpoofBlock leaves Data untouched.
        /// </summary>
        public override void SendSpoof()
        {
            Parent.EntryPointMessage(Spoof);
        }
    }
}
