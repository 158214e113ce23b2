/*
 * Holds process-wide constants, enums and lookup tables, plus logging and formatting helpers. Six
 * fixed tables, one per output-channel count (24, 30, 48, 54, 56 and 62), map each meter slot
 * index to three values: a meter buffer block, a position inside that block, and a flat offset
 * that lines up with the IpMeterChannelData enum of the same size. The meterMappingdataGet methods
 * read BaseObject.MaxOutputChannels on every call to pick the table, so that value must be set
 * before meters are mapped. Valid indexes run from 0 to meterMappingdataGetLenght() minus one. The
 * remaining methods log the loaded company assemblies and object errors through the Enterprise
 * Library Logger, and turn numbers and byte arrays into binary and hex-dump text.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;

using Galritra.Objects;
using System.Windows;

namespace Galritra
{
    /// <summary>
    /// A static class cannot be instantiated, so each field below exists once for the whole
    /// process. Several public static fields are not readonly: the name strings, ConsoleNodeType,
    /// and the 62, 30 and 54 mapping arrays. Any code can reassign them or overwrite array
    /// elements, and every later reader sees the change, including the lookup methods further down.
    /// The 24, 48 and 56 tables are private, so outside code reaches them only through those lookup
    /// methods.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// Host and surface names are lowercase strings set when the type initializes. They are
        /// plain static fields rather than const, so they are read at run time, and a reassignment
        /// changes what every later comparison sees. The six surface names below follow one
        /// pattern: left, right or centre, crossed with master or slave.
        /// </summary>
        public static string STR_EcoMixerHostName = "ecomixer";
        /// <summary>
        /// Like the other lowercase names, this is matched by exact text. String equality in C# is
        /// ordinal and case-sensitive, so a differently cased value never compares equal.
        /// </summary>
        public static string STR_localHostName = "local";
        public static string STR_LeftMasterSurfaceName = "leftmastersurface";
        public static string STR_RightMasterSurfaceName = "rightmastersurface";
        public static string STR_CentreMasterSurfaceName = "centremastersurface";
        public static string STR_LeftSlaveSurfaceName = "leftslavesurface";
        public static string STR_RightSlaveSurfaceName = "rightslavesurface";
        public static string STR_CentrSlaveSurfaceName = "centreslavesurface";

        /// <summary>
        /// Unlike the lowercase host and surface names above, these two use mixed case. Any exact
        /// comparison against them must keep the capitals.
        /// </summary>
        public static string STR_AudioDeviceName = "AudioDevice";
        public static string STR_AudioRackName = "AudioRack";

        /// <summary>
        /// ConcoleNodeType
        /// </summary>
        public static ConcoleNode ConsoleNodeType = ConcoleNode.NonSET;

        //This Buffer block enum is used for the InMeter data only not the output meter data
        public enum MeterBlockData:short
        {
            /// <summary>
            /// Dummy is 0, which is also default(MeterBlockData). It is what
            /// meterMappingdataGetBufferNumber returns when BaseObject.MaxOutputChannels is not one
            /// of the six handled sizes. The 54 table also uses it for its 24 padding entries, each
            /// of which carries IpBufferOffset 192.
            /// </summary>
            Dummy			= 0,
            /// <summary>
            /// The four input blocks split the inputs evenly in every table that uses them: A holds
            /// IpBufferOffsets 0-31, B 32-63, C 64-95 and D 96-127. The 24 and 30 tables stop after
            /// block B because they map only 64 inputs. The 54 table stops at IPCH112 inside block
            /// D.
            /// </summary>
            InputMetersA	= 1, 
            InputMetersB	= 2,
            InputMetersC	= 3, 
            InputMetersD	= 4,
            /// <summary>
            /// OutputMetersA holds at most 32 outputs: all 24 in the 24 table, all 30 in the 30
            /// table, and the first 32 in the other four tables. OutputMetersB holds the rest,
            /// counting again from IPCH001: 24 entries in the 48 and 56 tables, 22 in the 54 table
            /// and 30 in the 62 table.
            /// </summary>
            OutputMetersA	= 5,
            OutputMetersB	= 6,
            /// <summary>
            /// LCRMeters appears only in the 24, 48 and 56 tables. It has three entries, IPCH001 to
            /// IPCH003, at IpBufferOffsets 128-130, which equal OPCH_L, OPCH_R and OPCH_C in the
            /// IpMeterChannelData enums of those three sizes.
            /// </summary>
            LCRMeters		= 7,     
            /// <summary>
            /// MonitorMeters has five entries (IPCH001-IPCH005) in the 24, 48 and 56 tables, lining
            /// up with OPBUSMONL through OPBUSPHONESR. It has two entries in the 30, 54 and 62
            /// tables, lining up with OPBUSPHONESL and OPBUSPHONESR. The short underlying type
            /// holds these block values 0-8 with room to spare.
            /// </summary>
            MonitorMeters	= 8,     
        }
        
        //Meter Number for I/O Meter
        public enum MeterChannelData : short 
        {
        /// <summary>
        /// IPCH values count from 0, so each name's number minus one is its value: IPCH001 is 0,
        /// IPCH033 is 32 and IPCH128 is 127. In the mapping tables, input entries keep the global
        /// input number across blocks, so block B starts at IPCH033 rather than restarting. Output
        /// and monitor entries instead reuse IPCH001 upward as a position inside their own block.
        /// </summary>
        IPCH001 = 0 ,
        IPCH002 ,
        IPCH003 ,
        IPCH004 ,
        IPCH005 ,
        IPCH006 ,
        IPCH007 ,
        IPCH008 ,
        IPCH009 ,
        IPCH010 ,
        IPCH011 ,
        IPCH012 ,
        IPCH013 ,
        IPCH014 ,
        IPCH015 ,
        IPCH016 ,
        IPCH017 ,
        IPCH018 ,
        IPCH019 ,
        IPCH020 ,
        IPCH021 ,
        IPCH022 ,
        IPCH023 ,
        IPCH024 ,
        IPCH025 ,
        IPCH026 ,
        IPCH027 ,
        IPCH028 ,
        IPCH029 ,
        IPCH030 ,
        IPCH031 ,
        IPCH032 ,
        IPCH033 ,
        IPCH034 ,
        IPCH035 ,
        IPCH036 ,
        IPCH037 ,
        IPCH038 ,
        IPCH039 ,
        IPCH040 ,
        IPCH041 ,
        IPCH042 ,
        IPCH043 ,
        IPCH044 ,
        IPCH045 ,
        IPCH046 ,
        IPCH047 ,
        IPCH048 ,
        IPCH049 ,
        IPCH050 ,
        IPCH051 ,
        IPCH052 ,
        IPCH053 ,
        IPCH054 ,
        IPCH055 ,
        IPCH056 ,
        IPCH057 ,
        IPCH058 ,
        IPCH059 ,
        IPCH060 ,
        IPCH061 ,
        IPCH062 ,
        IPCH063 ,
        IPCH064 ,
        IPCH065 ,
        IPCH066 ,
        IPCH067 ,
        IPCH068 ,
        IPCH069 ,
        IPCH070 ,
        IPCH071 ,
        IPCH072 ,
        IPCH073 ,
        IPCH074 ,
        IPCH075 ,
        IPCH076 ,
        IPCH077 ,
        IPCH078 ,
        IPCH079 ,
        IPCH080 ,
        IPCH081 ,
        IPCH082 ,
        IPCH083 ,
        IPCH084 ,
        IPCH085 ,
        IPCH086 ,
        IPCH087 ,
        IPCH088 ,
        IPCH089 ,
        IPCH090 ,
        IPCH091 ,
        IPCH092 ,
        IPCH093 ,
        IPCH094 ,
        IPCH095 ,
        IPCH096 ,
        IPCH097 ,
        IPCH098 ,
        IPCH099 ,
        IPCH100 ,
        IPCH101 ,
        IPCH102 ,
        IPCH103 ,
        IPCH104 ,
        IPCH105 ,
        IPCH106 ,
        IPCH107 ,
        IPCH108 ,
        IPCH109 ,
        IPCH110 ,
        IPCH111 ,
        IPCH112 ,
        IPCH113 ,
        IPCH114 ,
        IPCH115 ,
        IPCH116 ,
        IPCH117 ,
        IPCH118 ,
        IPCH119 ,
        IPCH120 ,
        IPCH121 ,
        IPCH122 ,
        IPCH123 ,
        IPCH124 ,
        IPCH125 ,
        IPCH126 ,
        IPCH127 ,
        IPCH128 ,
        /// <summary>
        /// OPCh01 restarts at 0, so OPCh01 through OPCh32 share the values 0-31 with IPCH001
        /// through IPCH032. Enum members with equal values are one value at run time. They compare
        /// equal, cannot both appear as case labels in one switch, and Enum.ToString on such a
        /// value may return any of the names that share it.
        /// </summary>
        OPCh01 = 0 ,
        OPCh02 ,
        OPCh03 ,
        OPCh04 ,
        OPCh05 ,
        OPCh06 ,
        OPCh07 ,
        OPCh08 ,
        OPCh09 ,
        OPCh10 ,
        OPCh11 ,
        OPCh12 ,
        OPCh13 ,
        OPCh14 ,
        OPCh15 ,
        OPCh16 ,
        OPCh17 ,
        OPCh18 ,
        OPCh19 ,
        OPCh20 ,
        OPCh21 ,
        OPCh22 ,
        OPCh23 ,
        OPCh24 ,
        OPCh25 ,
        OPCh26 ,
        OPCh27 ,
        OPCh28 ,
        OPCh29 ,
        OPCh30 ,
        OPCh31 ,
        OPCh32 ,
		/// <summary>
		/// OPCh33 restarts at 0 again, so OPCh33 through OPCh62 equal 0-29. OPCh33 therefore equals
		/// OPCh01 and IPCH001, and a value taken from this enum does not record which name produced
		/// it.
		/// </summary>
		OPCh33 = 0 ,
        OPCh34 ,
        OPCh35 ,
        OPCh36 ,
        OPCh37 ,
        OPCh38 ,
        OPCh39 ,
        OPCh40 ,
        OPCh41 ,
        OPCh42 ,
        OPCh43 ,
        OPCh44 ,
        OPCh45 ,
        OPCh46 ,
        OPCh47 ,
        OPCh48 ,
        OPCh49 ,
        OPCh50 ,
        OPCh51 ,
        OPCh52 ,
        OPCh53 ,
        OPCh54 ,
        OPCh55 ,
        OPCh56 ,
        OPCh57 ,
        OPCh58 ,
        OPCh59 ,
        OPCh60 ,
        OPCh61 ,
        OPCh62 ,
	// For the 48 channel desk
	BUS48_OPChLeft		= 0,
	/// <summary>
	/// The BUS48 group puts OPChLeft, OPChRight and OPChCentre at 0, 1 and 2, and the monitor and
	/// phones names at 0 through 4. BUS48_MonitorLeft therefore equals BUS48_OPChLeft and IPCH001.
	/// The BUS24 and BUS56 groups below repeat exactly these numbers.
	/// </summary>
	BUS48_OPChRight		= 1,
	BUS48_OPChCentre	= 2,
	BUS48_MonitorLeft	= 0,
	BUS48_MonitorRight	= 1,
	BUS48_MonitorWedge	= 2,
	BUS48_PhonesLeft	= 3, 
	BUS48_PhonesRight	= 4,
    
	// For the 54 channel desk
	BUS54_OPChLeft		= 8,
	/// <summary>
	/// In the BUS54 group six names share the value 8, and only the two phones names differ, at 0
	/// and 1. Because all six are equal, code holding the value 8 cannot tell which of them was
	/// meant.
	/// </summary>
	BUS54_OPChRight		= 8,
	BUS54_OPChCentre	= 8,
	BUS54_MonitorLeft	= 8,
	BUS54_MonitorRight	= 8,
	BUS54_MonitorWedge	= 8,
	BUS54_PhonesLeft	= 0, 
	BUS54_PhonesRight	= 1,
	
	// For the 24 channel desk
	BUS24_OPChLeft		= 0,
	/// <summary>
	/// BUS24 repeats the BUS48 numbering one for one: 0-2 for the OPCh names and 0-4 for the
	/// monitor and phones names.
	/// </summary>
	BUS24_OPChRight		= 1,
	BUS24_OPChCentre	= 2,
	BUS24_MonitorLeft	= 0,
	BUS24_MonitorRight	= 1,
	BUS24_MonitorWedge	= 2,
	BUS24_PhonesLeft	= 3, 
	BUS24_PhonesRight	= 4,

	// For the 30 channel desk
	BUS30_OPChLeft		= 8,
	/// <summary>
	/// BUS30 sets its six names to 8, like BUS54. Its two phones names are not here; they are
	/// declared separately at the end of the enum.
	/// </summary>
	BUS30_OPChRight		= 8,
	BUS30_OPChCentre	= 8,
	BUS30_MonitorLeft	= 8,
	BUS30_MonitorRight	= 8,
	BUS30_MonitorWedge	= 8,

	// For the 56 channel desk
	BUS56_OPChLeft		= 0,
	/// <summary>
	/// BUS56 repeats the BUS48 and BUS24 numbering unchanged, so BUS56_PhonesRight is 4, the same
	/// as BUS48_PhonesRight.
	/// </summary>
	BUS56_OPChRight		= 1,
	BUS56_OPChCentre	= 2,
	BUS56_MonitorLeft	= 0,
	BUS56_MonitorRight	= 1,
	BUS56_MonitorWedge	= 2,
	BUS56_PhonesLeft	= 3, 
	BUS56_PhonesRight	= 4,

	// For the 62 channel desk
	BUS62_OPChLeft		= 8, 
	/// <summary>
	/// BUS62 matches BUS54 exactly: six names at 8, with phones left and right at 0 and 1.
	/// </summary>
	BUS62_OPChRight		= 8,
	BUS62_OPChCentre	= 8,
	BUS62_MonitorLeft	= 8,
	BUS62_MonitorRight	= 8,
	BUS62_MonitorWedge	= 8,
	BUS62_PhonesLeft	= 0, 
	BUS62_PhonesRight	= 1,


	/// <summary>
	/// These complete the BUS30 group with 0 and 1, the same phones values BUS54 and BUS62 use.
	/// Since they come last and carry explicit values, their position changes no other member's
	/// value.
	/// </summary>
	BUS30_PhonesLeft = 0 ,		//SMaLL & MEDIUM
	BUS30_PhonesRight = 1 ,    
        };

        //This store the buffer int the offset based on input meter count and max output channels
        //Both output channel 24 and 30 has the same offset base on input meter
        //Both output channel 48 and 62 has the same offset base on input meter
        public struct MeterMappingdata
        {
            /// <summary>
            /// The block the entry's meter sits in. Dummy marks the padding entries at the end of
            /// the 54 table.
            /// </summary>
            public MeterBlockData BufferNumber;
            /// <summary>
            /// Position within the block, stored as a MeterChannelData value. Input entries carry
            /// the global input number, so block C begins at IPCH065, value 64. Output and monitor
            /// entries count from IPCH001 in each block, so the value is only meaningful together
            /// with BufferNumber.
            /// </summary>
            public MeterChannelData Bufferoffset;
            /// <summary>
            /// Flat offset into one combined meter numbering, read with the IpMeterChannelData enum
            /// of the same size. Offsets 0-127 are inputs; values from 128 up are that size's
            /// output, L/C/R, monitor and phones positions. For example, a 62-table entry with 160
            /// is IpMeterChannelData62.OPBUS033. UInt16 holds every offset used here, the largest
            /// being 192.
            /// </summary>
            public UInt16 IpBufferOffset;
            /// <summary>
            /// Sets all three fields. An element never assigned would hold Dummy, IPCH001 (0) and
            /// 0, which is exactly the set of values the lookup methods return for an unsupported
            /// size.
            /// </summary>
            public MeterMappingdata(MeterBlockData No, MeterChannelData offset, UInt16 ipCh)
            {
                BufferNumber = No;
                Bufferoffset = offset;
                IpBufferOffset = ipCh;
            }

        }

        /// <summary>
        /// Struct to build meter mapping for 62 channel console
        /// All change and update enum for 62 channel must be done below only
        /// </summary>
        public static MeterMappingdata[] meterMappingdata62 = {
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH001, 0),     //0
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH002, 1),     //1
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH003, 2),     //2
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH004, 3),     //3
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH005, 4),     //4
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH006, 5),     //5
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH007, 6),     //6
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH008, 7),     //7
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH001, 128),  //8
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH002, 129),  //9
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH003, 130),  //10
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH004, 131),  //11
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH009, 8),     //12      
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH010, 9),     //13
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH011, 10),    //14
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH012, 11),    //15
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH013, 12),    //16
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH014, 13),    //17
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH015, 14),    //18
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH016, 15),    //19
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH005, 132),  //20
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH006, 133),  //21
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH007, 134),  //22
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH008, 135),  //23
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH017, 16),    //24
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH018, 17),    //25
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH019, 18),    //26
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH020, 19),    //27
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH021, 20),    //28
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH022, 21),    //29
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH023, 22),    //30
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH024, 23),    //31
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH009, 136),  //32
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH010, 137),  //33
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH011, 138),  //34
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH012, 139),  //35
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH025, 24),    //36      
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH026, 25),    //37
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH027, 26),    //38
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH028, 27),    //39
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH029, 28),    //40
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH030, 29),    //41
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH031, 30),    //42
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH032, 31),    //43
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH013, 140),  //44
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH014, 141),  //45
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH015, 142),  //46
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH016, 143),  //47

            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH033, 32),    //48 New data, InputMeters B
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH034, 33),    //49
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH035, 34),    //50           
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH036, 35),    //51
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH037, 36),    //52            
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH038, 37),    //53
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH039, 38),    //54
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH040, 39),    //55
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH017, 144),  //56
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH018, 145),  //57 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH019, 146),  //58           
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH020, 147),  //59

            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH041, 40),    //60  
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH042, 41),    //61 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH043, 42),    //62           
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH044, 43),    //63
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH045, 44),    //64           
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH046, 45),    //65
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH047, 46),    //66
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH048, 47),    //67
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH021, 148),  //68
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH022, 149),  //69 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH023, 150),  //70           
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH024, 151),  //71

            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH049, 48),    //72  
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH050, 49),    //73 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH051, 50),    //74           
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH052, 51),    //75           
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH053, 52),    //76           
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH054, 53),    //77
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH055, 54),    //78
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH056, 55),    //79
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH025, 152),  //80
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH026, 153),  //81 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH027, 154),  //82           
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH028, 155),  //83

            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH057, 56),    //84  
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH058, 57),    //85 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH059, 58),    //86           
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH060, 59),    //87           
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH061, 60),    //88           
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH062, 61),    //89
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH063, 62),    //90
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH064, 63),    //91
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH029, 156),  //92
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH030, 157),  //93
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH031, 158),  //94
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH032, 159),  //95

            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH065, 64),    //96  New data
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH066, 65),    //97
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH067, 66),    //98                
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH068, 67),    //99     
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH069, 68),    //100
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH070, 69),    //101
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH071, 70),    //102      
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH072, 71),    //103
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH001, 160),  //104
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH002, 161),  //105 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH003, 162),  //106           
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH004, 163),  //107

            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH073, 72),    //108  
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH074, 73),    //109
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH075, 74),    //110           
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH076, 75),    //111            
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH077, 76),    //112
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH078, 77),    //113
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH079, 78),    //114           
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH080, 79),    //115            
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH005, 164),  //116
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH006, 165),  //117 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH007, 166),  //118           
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH008, 167),  //119

            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH081, 80),    //120  
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH082, 81),    //121
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH083, 82),    //122           
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH084, 83),    //123            
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH085, 84),    //124
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH086, 85),    //125
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH087, 86),    //126           
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH088, 87),    //127            
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH009, 168),  //128
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH010, 169),  //129 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH011, 170),  //130           
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH012, 171),  //131

            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH089, 88),    //132  
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH090, 89),    //133
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH091, 90),    //134           
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH092, 91),    //135            
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH093, 92),    //136
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH094, 93),    //137
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH095, 94),    //138           
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH096, 95),    //139
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH013, 172),  //140
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH014, 173),  //141
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH015, 174),  //142
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH016, 175),  //143
            
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH097, 96),    //144  New data
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH098, 97),    //145
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH099, 98),    //146           
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH100, 99),    //147            
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH101, 100),   //148
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH102, 101),   //149
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH103, 102),   //150           
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH104, 103),   //151
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH017, 176),  //152
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH018, 177),  //153 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH019, 178),  //154           
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH020, 179),  //155
            
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH105, 104),   //156  
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH106, 105),   //157
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH107, 106),   //158           
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH108, 107),   //159
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH109, 108),   //160           
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH110, 109),   //161
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH111, 110),   //162
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH112, 111),   //163
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH021, 180),  //164
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH022, 181),  //165 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH023, 182),  //166           
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH024, 183),  //167

            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH113, 112),   //168
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH114, 113),   //169
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH115, 114),   //170           
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH116, 115),   //171            
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH117, 116),   //172
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH118, 117),   //173
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH119, 118),   //174           
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH120, 119),   //175
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH025, 184),  //176
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH026, 185),  //177 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH027, 186),  //178           
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH028, 187),  //179

            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH121, 120),   //180
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH122, 121),   //181
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH123, 122),   //182
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH124, 123),   //183
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH125, 124),   //184
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH126, 125),   //185
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH127, 126),   //186
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH128, 127),   //187
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH029, 188),  //188 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH030, 189),   

            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH001, 190),  //190
            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH002, 191),   //191
        };

        /// <summary>
        /// Struct to build meter mapping for 30 channel console
        /// All change and update enum for 30 channel must be done below only
        /// </summary>
        public static MeterMappingdata[] meterMappingdata30 = {
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH001, 0),
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH002, 1),
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH003, 2),
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH004, 3),
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH005, 4),
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH006, 5),
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH007, 6),
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH008, 7),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH001, 128),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH002, 129),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH003, 130),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH004, 131),
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH009, 8),      
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH010, 9),
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH011, 10), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH012, 11), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH013, 12), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH014, 13), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH015, 14), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH016, 15), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH005, 132), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH006, 133), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH007, 134), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH008, 135), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH017, 16), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH018, 17), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH019, 18), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH020, 19), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH021, 20), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH022, 21), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH023, 22), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH024, 23), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH009, 136), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH010, 137), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH011, 138), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH012, 139), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH025, 24), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH026, 25), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH027, 26), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH028, 27), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH029, 28), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH030, 29), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH031, 30), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH032, 31),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH013, 140),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH014, 141),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH015, 142),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH016, 143),
            
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH033, 32), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH034, 33), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH035, 34), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH036, 35), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH037, 36), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH038, 37), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH039, 38), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH040, 39),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH017, 144),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH018, 145),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH019, 146),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH020, 147),
             
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH041, 40), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH042, 41), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH043, 42), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH044, 43), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH045, 44), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH046, 45), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH047, 46), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH048, 47), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH021, 148), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH022, 149), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH023, 150), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH024, 151), 
            
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH049, 48), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH050, 49), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH051, 50), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH052, 51), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH053, 52), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH054, 53), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH055, 54), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH056, 55), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH025, 152), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH026, 153), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH027, 154), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH028, 155),

            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH057, 56),   
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH058, 57),   
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH059, 58),   
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH060, 59),   
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH061, 60),   
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH062, 61),   
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH063, 62),   
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH064, 63),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH029, 156),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH030, 157),
            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH001, 158),
            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH002, 159)
        };

		/// <summary>
		/// The 54 table has 192 entries, the same count as the 62 table, and its first 166 entries
		/// match that table exactly. Its next two entries are monitors at 182-183, where the 62
		/// table has outputs 23 and 24 of block B. The last 24 entries are Dummy, placed where the
		/// 62 table holds inputs 113-128, block B outputs 25-30 and its monitors, and keeping the
		/// Bufferoffset the 62 table has there. Each Dummy entry points at 192, which is
		/// IpMeterChannelData54.NotInput.
		/// </summary>
		public static MeterMappingdata[] meterMappingdata54 = {
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH001, 0),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH002, 1),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH003, 2),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH004, 3),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH005, 4),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH006, 5),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH007, 6),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH008, 7),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH001, 128),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH002, 129),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH003, 130),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH004, 131),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH009, 8),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH010, 9),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH011, 10),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH012, 11),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH013, 12),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH014, 13),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH015, 14),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH016, 15),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH005, 132),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH006, 133),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH007, 134),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH008, 135),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH017, 16),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH018, 17),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH019, 18),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH020, 19),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH021, 20),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH022, 21),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH023, 22),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH024, 23),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH009, 136),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH010, 137),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH011, 138),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH012, 139),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH025, 24),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH026, 25),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH027, 26),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH028, 27),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH029, 28),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH030, 29),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH031, 30),
		    new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH032, 31),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH013, 140),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH014, 141),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH015, 142),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH016, 143),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH033, 32),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH034, 33),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH035, 34),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH036, 35),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH037, 36),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH038, 37),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH039, 38),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH040, 39),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH017, 144),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH018, 145),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH019, 146),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH020, 147),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH041, 40),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH042, 41),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH043, 42),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH044, 43),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH045, 44),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH046, 45),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH047, 46),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH048, 47),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH021, 148),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH022, 149),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH023, 150),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH024, 151),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH049, 48),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH050, 49),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH051, 50),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH052, 51),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH053, 52),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH054, 53),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH055, 54),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH056, 55),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH025, 152),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH026, 153),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH027, 154),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH028, 155),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH057, 56),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH058, 57),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH059, 58),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH060, 59),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH061, 60),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH062, 61),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH063, 62),
		    new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH064, 63),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH029, 156),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH030, 157),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH031, 158),
		    new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH032, 159),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH065, 64),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH066, 65),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH067, 66),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH068, 67),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH069, 68),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH070, 69),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH071, 70),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH072, 71),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH001, 160),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH002, 161),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH003, 162),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH004, 163),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH073, 72),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH074, 73),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH075, 74),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH076, 75),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH077, 76),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH078, 77),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH079, 78),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH080, 79),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH005, 164),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH006, 165),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH007, 166),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH008, 167),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH081, 80),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH082, 81),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH083, 82),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH084, 83),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH085, 84),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH086, 85),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH087, 86),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH088, 87),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH009, 168),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH010, 169),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH011, 170),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH012, 171),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH089, 88),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH090, 89),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH091, 90),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH092, 91),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH093, 92),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH094, 93),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH095, 94),
		    new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH096, 95),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH013, 172),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH014, 173),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH015, 174),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH016, 175),
		    new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH097, 96),
		    new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH098, 97),
		    new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH099, 98),
		    new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH100, 99),
		    new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH101, 100),
		    new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH102, 101),
		    new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH103, 102),
		    new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH104, 103),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH017, 176),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH018, 177),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH019, 178),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH020, 179),
		    new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH105, 104),
		    new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH106, 105),
		    new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH107, 106),
		    new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH108, 107),
		    new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH109, 108),
		    new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH110, 109),
		    new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH111, 110),
		    new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH112, 111),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH021, 180),
		    new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH022, 181),
		    new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH001, 182),
		    new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH002, 183),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH113, 192),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH114, 192),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH115, 192),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH116, 192),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH117, 192),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH118, 192),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH119, 192),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH120, 192),

            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH025, 192),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH026, 192),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH027, 192),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH028, 192),


            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH121, 192),          
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH122, 192),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH123, 192),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH124, 192),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH125, 192),          
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH126, 192),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH127, 192),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH128, 192),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH029, 192),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH030, 192),

            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH001, 192),
            new MeterMappingdata(MeterBlockData.Dummy, MeterChannelData.IPCH002, 192)
		};

        /// <summary>
        /// The 24 table has 96 entries in eight rows of twelve: eight inputs, then four non-input
        /// entries. It maps 64 inputs (0-63) in blocks A and B. The first two rows' non-input slots
        /// hold the three LCR meters at 128-130 and five monitors at 155-159. The other six rows
        /// hold outputs IPCH001-IPCH024 at 131-154, matching IpMeterChannelData24. Apart from the
        /// monitor offsets, these 96 entries equal the first 96 of the 48 table.
        /// </summary>
        static MeterMappingdata[] meterMappingdata24 = {
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH001, 0), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH002, 1), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH003, 2), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH004, 3), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH005, 4), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH006, 5), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH007, 6), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH008, 7),
            new MeterMappingdata(MeterBlockData.LCRMeters, MeterChannelData.IPCH001, 128),
            new MeterMappingdata(MeterBlockData.LCRMeters, MeterChannelData.IPCH002, 129),
            new MeterMappingdata(MeterBlockData.LCRMeters, MeterChannelData.IPCH003, 130),
            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH001 , 155),
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH009, 8),      
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH010, 9), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH011, 10), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH012, 11), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH013, 12), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH014, 13), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH015, 14), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH016, 15),
            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH002 , 156),
            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH003 , 157),
            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH004 , 158),
            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH005 , 159),
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH017, 16), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH018, 17), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH019, 18), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH020, 19), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH021, 20), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH022, 21), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH023, 22), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH024, 23),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH001, 131), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH002, 132), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH003, 133), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH004, 134), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH025, 24), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH026, 25), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH027, 26), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH028, 27), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH029, 28), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH030, 29), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH031, 30), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH032, 31),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH005, 135),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH006, 136), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH007, 137), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH008, 138), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH033, 32), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH034, 33), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH035, 34), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH036, 35), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH037, 36), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH038, 37), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH039, 38), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH040, 39),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH009, 139), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH010, 140), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH011, 141), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH012, 142), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH041, 40), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH042, 41), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH043, 42), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH044, 43), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH045, 44), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH046, 45), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH047, 46), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH048, 47),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH013, 143),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH014, 144), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH015, 145), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH016, 146), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH049, 48), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH050, 49), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH051, 50), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH052, 51), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH053, 52), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH054, 53), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH055, 54), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH056, 55), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH017, 147), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH018, 148), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH019, 149), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH020, 150), 
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH057, 56),   
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH058, 57),   
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH059, 58),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH060, 59),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH061, 60),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH062, 61),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH063, 62),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH064, 63),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH021, 151),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH022, 152), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH023, 153), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH024, 154)
        };

        /// <summary>
        /// The 48 table has 192 entries in sixteen rows of eight inputs plus four others, covering
        /// all 128 inputs. LCR sits at 128-130 and monitors at 179-183, both in the first two rows.
        /// OutputMetersA IPCH001-IPCH032 sit at 131-162 and OutputMetersB IPCH001-IPCH016 at
        /// 163-178. OutputMetersB IPCH017-IPCH024 then jump to 184-191, stepping over the monitor
        /// offsets. This matches IpMeterChannelData48, where OPBUS049 follows OPBUSPHONESR.
        /// </summary>
        static MeterMappingdata[] meterMappingdata48 = {
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH001, 0), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH002, 1), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH003, 2), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH004, 3), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH005, 4), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH006, 5), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH007, 6), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH008, 7),
            new MeterMappingdata(MeterBlockData.LCRMeters, MeterChannelData.IPCH001, 128),  
            new MeterMappingdata(MeterBlockData.LCRMeters, MeterChannelData.IPCH002, 129),
            new MeterMappingdata(MeterBlockData.LCRMeters, MeterChannelData.IPCH003, 130),
            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH001 , 179),    
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH009, 8),      
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH010, 9), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH011, 10), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH012, 11), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH013, 12), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH014, 13), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH015, 14), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH016, 15),
            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH002 , 180),
            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH003 , 181),
            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH004 , 182),
            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH005 , 183),
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH017, 16), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH018, 17), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH019, 18), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH020, 19), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH021, 20), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH022, 21), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH023, 22), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH024, 23),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH001, 131), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH002, 132), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH003, 133), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH004, 134), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH025, 24), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH026, 25), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH027, 26), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH028, 27), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH029, 28), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH030, 29), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH031, 30), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH032, 31),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH005, 135),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH006, 136),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH007, 137),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH008, 138),  
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH033, 32),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH034, 33),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH035, 34),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH036, 35),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH037, 36),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH038, 37),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH039, 38),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH040, 39),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH009, 139),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH010, 140),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH011, 141),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH012, 142),  
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH041, 40),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH042, 41),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH043, 42),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH044, 43),   
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH045, 44),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH046, 45),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH047, 46),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH048, 47),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH013, 143),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH014, 144),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH015, 145),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH016, 146),  
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH049, 48),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH050, 49),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH051, 50),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH052, 51),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH053, 52),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH054, 53),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH055, 54),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH056, 55),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH017, 147),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH018, 148),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH019, 149),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH020, 150),  
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH057, 56),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH058, 57),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH059, 58),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH060, 59),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH061, 60),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH062, 61),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH063, 62),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH064, 63),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH021, 151),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH022, 152),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH023, 153),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH024, 154),
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH065, 64),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH066, 65),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH067, 66),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH068, 67),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH069, 68),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH070, 69),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH071, 70),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH072, 71),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH025, 155),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH026, 156),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH027, 157),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH028, 158),
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH073, 72),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH074, 73),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH075, 74),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH076, 75),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH077, 76),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH078, 77),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH079, 78),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH080, 79),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH029, 159),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH030, 160),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH031, 161),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH032, 162),
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH081, 80),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH082, 81),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH083, 82),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH084, 83),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH085, 84),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH086, 85),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH087, 86),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH088, 87),
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH001, 163),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH002, 164),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH003, 165),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH004, 166),
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH089, 88),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH090, 89),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH091, 90),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH092, 91),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH093, 92),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH094, 93),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH095, 94),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH096, 95),
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH005, 167),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH006, 168),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH007, 169),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH008, 170),
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH097, 96),    
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH098, 97),    
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH099, 98),    
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH100, 99),    
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH101, 100),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH102, 101),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH103, 102),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH104, 103),
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH009, 171),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH010, 172),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH011, 173), 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH012, 174),
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH105, 104),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH106, 105),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH107, 106),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH108, 107),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH109, 108),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH110, 109),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH111, 110),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH112, 111),   
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH013, 175),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH014, 176),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH015, 177), 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH016, 178),
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH113, 112),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH114, 113),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH115, 114),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH116, 115),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH117, 116),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH118, 117),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH119, 118),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH120, 119),   
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH017, 184),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH018, 185),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH019, 186), 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH020, 187),
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH121, 120),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH122, 121),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH123, 122),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH124, 123),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH125, 124),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH126, 125),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH127, 126),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH128, 127),
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH021, 188), 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH022, 189), 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH023, 190), 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH024, 191)
        };
        /// <summary>
        /// The 56 table has the same BufferNumber and Bufferoffset as the 48 table at every index;
        /// only IpBufferOffset differs, and only for entries at 179 or above. Here the outputs run
        /// without a break: OutputMetersA at 131-162 and OutputMetersB IPCH001-IPCH024 at 163-186,
        /// with the five monitors last at 187-191. This matches IpMeterChannelData56. Both tables
        /// hold 192 entries, which is why meterMappingdataGetLenght can return this one's length
        /// for size 48 too.
        /// </summary>
        static MeterMappingdata[] meterMappingdata56 = {
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH001, 0), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH002, 1), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH003, 2), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH004, 3), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH005, 4), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH006, 5), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH007, 6), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH008, 7),
            new MeterMappingdata(MeterBlockData.LCRMeters, MeterChannelData.IPCH001, 128),
            new MeterMappingdata(MeterBlockData.LCRMeters, MeterChannelData.IPCH002, 129),
            new MeterMappingdata(MeterBlockData.LCRMeters, MeterChannelData.IPCH003, 130),
            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH001 , 187),
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH009, 8),      
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH010, 9), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH011, 10), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH012, 11), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH013, 12), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH014, 13), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH015, 14), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH016, 15),
            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH002 , 188),
            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH003 , 189),
            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH004 , 190),
            new MeterMappingdata(MeterBlockData.MonitorMeters, MeterChannelData.IPCH005 , 191),
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH017, 16), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH018, 17), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH019, 18), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH020, 19), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH021, 20), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH022, 21), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH023, 22), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH024, 23),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH001, 131), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH002, 132), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH003, 133), 
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH004, 134), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH025, 24), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH026, 25), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH027, 26), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH028, 27), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH029, 28), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH030, 29), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH031, 30), 
            new MeterMappingdata(MeterBlockData.InputMetersA, MeterChannelData.IPCH032, 31),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH005, 135),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH006, 136),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH007, 137),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH008, 138),  
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH033, 32),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH034, 33),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH035, 34),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH036, 35),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH037, 36),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH038, 37),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH039, 38),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH040, 39),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH009, 139),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH010, 140),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH011, 141),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH012, 142),  
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH041, 40),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH042, 41),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH043, 42),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH044, 43),   
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH045, 44),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH046, 45),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH047, 46),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH048, 47),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH013, 143),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH014, 144),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH015, 145),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH016, 146),  
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH049, 48),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH050, 49),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH051, 50),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH052, 51),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH053, 52),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH054, 53),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH055, 54),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH056, 55),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH017, 147),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH018, 148),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH019, 149),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH020, 150),  
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH057, 56),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH058, 57),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH059, 58),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH060, 59),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH061, 60),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH062, 61),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH063, 62),    
            new MeterMappingdata(MeterBlockData.InputMetersB, MeterChannelData.IPCH064, 63),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH021, 151),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH022, 152),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH023, 153),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH024, 154),
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH065, 64),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH066, 65),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH067, 66),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH068, 67),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH069, 68),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH070, 69),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH071, 70),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH072, 71),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH025, 155),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH026, 156),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH027, 157),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH028, 158),
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH073, 72),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH074, 73),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH075, 74),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH076, 75),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH077, 76),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH078, 77),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH079, 78),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH080, 79),
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH029, 159),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH030, 160),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH031, 161),  
            new MeterMappingdata(MeterBlockData.OutputMetersA, MeterChannelData.IPCH032, 162),
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH081, 80),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH082, 81),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH083, 82),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH084, 83),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH085, 84),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH086, 85),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH087, 86),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH088, 87),
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH001, 163),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH002, 164),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH003, 165),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH004, 166),
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH089, 88),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH090, 89),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH091, 90),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH092, 91),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH093, 92),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH094, 93),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH095, 94),    
            new MeterMappingdata(MeterBlockData.InputMetersC, MeterChannelData.IPCH096, 95),
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH005, 167),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH006, 168),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH007, 169),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH008, 170),
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH097, 96),    
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH098, 97),    
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH099, 98),    
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH100, 99),    
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH101, 100),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH102, 101),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH103, 102),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH104, 103),
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH009, 171),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH010, 172),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH011, 173), 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH012, 174),
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH105, 104),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH106, 105),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH107, 106),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH108, 107),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH109, 108),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH110, 109),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH111, 110),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH112, 111),   
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH013, 175),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH014, 176),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH015, 177), 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH016, 178),
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH113, 112),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH114, 113),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH115, 114),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH116, 115),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH117, 116),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH118, 117),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH119, 118),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH120, 119),
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH017, 179),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH018, 180),  
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH019, 181), 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH020, 182),
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH121, 120),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH122, 121),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH123, 122),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH124, 123),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH125, 124),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH126, 125),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH127, 126),   
            new MeterMappingdata(MeterBlockData.InputMetersD, MeterChannelData.IPCH128, 127),
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH021, 183), 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH022, 184), 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH023, 185), 
            new MeterMappingdata(MeterBlockData.OutputMetersB, MeterChannelData.IPCH024, 186)
        };

        /// <summary>
        /// Returns the meter buffer block of the mapping entry for the current console size
        /// </summary>
        public static MeterBlockData meterMappingdataGetBufferNumber(int Index)
        {
            // The table is chosen from BaseObject.MaxOutputChannels on every call, so a size
            // change takes effect on the next lookup. Index is used directly as an array index. It
            // must lie between 0 and the chosen table's Length minus one: 95 for sizes 24 and 30,
            // 191 for the rest. Outside that range the array access throws
            // IndexOutOfRangeException.
            switch (BaseObject.MaxOutputChannels)
            {
                // Example with 24 outputs: index 8 is the first LCR entry, so this returns
                // LCRMeters. Index 32 is the first output entry and returns OutputMetersA.
                case 24:
                    return meterMappingdata24[Index].BufferNumber;
                // The 30 table has 96 entries: eight rows of eight inputs (0-63, blocks A and B),
                // each followed by four others. Its first 94 entries equal the 62 table's first
                // 94. The last two keep offsets 158 and 159 but are MonitorMeters IPCH001-IPCH002
                // instead of outputs 31 and 32. This size has no LCR entries.
                case 30:
                    return meterMappingdata30[Index].BufferNumber;
                // Sizes 48 and 56 have separate tables here even though meterMappingdataGetLenght
                // treats them alike. At indexes whose entry has an offset of 179 or more, the two
                // return the same block but different IpBufferOffsets.
                case 48:
                    return meterMappingdata48[Index].BufferNumber;
                // For size 54, indexes 168 to 191 return Dummy, the padding entries at the end of
                // that table.
                case 54:
                    return meterMappingdata54[Index].BufferNumber;
                // Size 56 gives the same block as size 48 at every index, so this result cannot
                // tell those two sizes apart.
                case 56:
                    return meterMappingdata56[Index].BufferNumber;
                // The 62 table has 192 entries: sixteen rows of eight inputs covering 0-127, each
                // followed by four more entries. OutputMetersA IPCH001-IPCH032 sit at 128-159 and
                // OutputMetersB IPCH001-IPCH030 at 160-189. The last two entries are monitors at
                // 190-191. Example: index 104 is OutputMetersB, IPCH001, offset 160.
                case 62:
                    return meterMappingdata62[Index].BufferNumber;
            }
            // Any other value, including 0 when the size has not been set, skips every table and
            // returns Dummy without using Index. No range check applies on this path.
            return MeterBlockData.Dummy;
        }

        /// <summary>
        /// Returns the offset inside the meter buffer of the mapping entry for the current console size
        /// </summary>
        public static MeterChannelData meterMappingdataGetBufferOffset(int Index)
        {
            // This uses the same table choice and Index range as meterMappingdataGetBufferNumber.
            // To read one consistent entry, call all three getters with the same Index while
            // MaxOutputChannels is unchanged.
            switch (BaseObject.MaxOutputChannels)
            {
                case 24:
                    // Example: index 12 of the 24 table is InputMetersA IPCH009, value 8, the
                    // ninth input.
                    return meterMappingdata24[Index].Bufferoffset;
                case 30:
                    // In the 30 table the last two indexes, 94 and 95, return IPCH001 and IPCH002
                    // as monitor positions, not input positions.
                    return meterMappingdata30[Index].Bufferoffset;
                case 48:
                    // For the 48 table the monitor entries return IPCH001-IPCH005 (0-4), the same
                    // values as the first five inputs, so BufferNumber is needed to tell them
                    // apart.
                    return meterMappingdata48[Index].Bufferoffset;
                case 54:
                    return meterMappingdata54[Index].Bufferoffset;
                case 56:
                    // The 56 table returns the same offsets as the 48 table at every index, since
                    // the two differ only in IpBufferOffset.
                    return meterMappingdata56[Index].Bufferoffset;
                case 62:
                    // Example: index 188 of the 62 table returns IPCH029 (value 28), the 29th
                    // entry of OutputMetersB.
                    return meterMappingdata62[Index].Bufferoffset;
            }
            // The fallback IPCH001 is 0, the same value a real first-channel entry returns. On
            // this path only the Dummy from the block lookup shows that no table was used.
            return MeterChannelData.IPCH001;
        }

        /// <summary>
        /// Returns the input meter buffer offset of the mapping entry for the current console size
        /// </summary>
        public static UInt16 meterMappingdataGetIpBufferOffset(int Index)
        {
            // Returns the flat offset, read against the IpMeterChannelData enum for the current
            // size. Example with 48 outputs: index 11 is the first monitor entry and returns 179,
            // IpMeterChannelData48.OPBUSMONL. Index 176 returns 184, which is OPBUS049.
            switch (BaseObject.MaxOutputChannels)
            {
                case 24:
                    // Example: index 20 of the 24 table returns 156,
                    // IpMeterChannelData24.OPBUSMONR.
                    return meterMappingdata24[Index].IpBufferOffset;
                case 30:
                    return meterMappingdata30[Index].IpBufferOffset;
                case 48:
                    return meterMappingdata48[Index].IpBufferOffset;
                case 54:
                    // Indexes 168 to 191 of the 54 table all return 192, the NotInput value of
                    // IpMeterChannelData54.
                    return meterMappingdata54[Index].IpBufferOffset;
                case 56:
                    return meterMappingdata56[Index].IpBufferOffset;
                // Example: index 190 of the 62 table returns 190,
                // IpMeterChannelData62.OPBUSPHONESL.
                case 62:
                    return meterMappingdata62[Index].IpBufferOffset;
            }
            // The fallback 0 equals IPCH001 in every IpMeterChannelData enum, so by value alone it
            // cannot be told apart from the first input.
            return 0;
        }

        /// <summary>
        /// Returns the number of meter mapping entries
        /// </summary>
        public static int meterMappingdataGetLenght()
        {
            // Gives the number of valid indexes for the three lookups above under the current
            // size: 96 for sizes 24 and 30, 192 otherwise. It has no fallback of its own, so an
            // unsupported size still reports 192, and each of those 192 lookups then returns the
            // Dummy, IPCH001 and 0 defaults.
            if (BaseObject.MaxOutputChannels == 24)
            {
                return meterMappingdata24.Length;
            }
            else if (BaseObject.MaxOutputChannels == 30)
            {
                // The 30 table has 96 entries, the same as the 24 table.
                return meterMappingdata30.Length;
            }
            else if (BaseObject.MaxOutputChannels == 48 || BaseObject.MaxOutputChannels == 56)
            {
                // Size 48 reads the 56 table's Length, which gives the right count only while both
                // tables hold 192 entries. An entry added to just one of them would make the count
                // wrong for the other. The final else covers 54, 62 and every unsupported size
                // with the 62 table's 192, which also equals the 54 table's length.
                return meterMappingdata56.Length;
            }
            else
                return meterMappingdata62.Length;
        }

        /// <summary>
        /// Flat numbering for size 24, used to read IpBufferOffset from the 24 table. Values 0-127
        /// are inputs, 128-130 OPCH_L/R/C, 131-154 OPBUS001-OPBUS024 and 155-159 the monitor and
        /// phones names, with NotInput at 160. The enum lists all 128 inputs even though the 24
        /// table maps only the first 64.
        /// </summary>
        public enum IpMeterChannelData24 : short 
        {
        /// <summary>
        /// Counting starts at 0, so any IPCH member's value is its number minus one; IPCH064 is 63.
        /// Inserting or removing a member would shift every later implicit value and break the
        /// match with the tables.
        /// </summary>
        IPCH001 = 0 ,
        IPCH002 ,
        IPCH003 ,
        IPCH004 ,
        IPCH005 ,
        IPCH006 ,
        IPCH007 ,
        IPCH008 ,
        IPCH009 ,
        IPCH010 ,
        IPCH011 ,
        IPCH012 ,
        IPCH013 ,
        IPCH014 ,
        IPCH015 ,
        IPCH016 ,
        IPCH017 ,
        IPCH018 ,
        IPCH019 ,
        IPCH020 ,
        IPCH021 ,
        IPCH022 ,
        IPCH023 ,
        IPCH024 ,
        IPCH025 ,
        IPCH026 ,
        IPCH027 ,
        IPCH028 ,
        IPCH029 ,
        IPCH030 ,
        IPCH031 ,
        IPCH032 ,
        IPCH033 ,
        IPCH034 ,
        IPCH035 ,
        IPCH036 ,
        IPCH037 ,
        IPCH038 ,
        IPCH039 ,
        IPCH040 ,
        IPCH041 ,
        IPCH042 ,
        IPCH043 ,
        IPCH044 ,
        IPCH045 ,
        IPCH046 ,
        IPCH047 ,
        IPCH048 ,
        IPCH049 ,
        IPCH050 ,
        IPCH051 ,
        IPCH052 ,
        IPCH053 ,
        IPCH054 ,
        IPCH055 ,
        IPCH056 ,
        IPCH057 ,
        IPCH058 ,
        IPCH059 ,
        IPCH060 ,
        IPCH061 ,
        IPCH062 ,
        IPCH063 ,
        IPCH064 ,
        IPCH065 ,
        IPCH066 ,
        IPCH067 ,
        IPCH068 ,
        IPCH069 ,
        IPCH070 ,
        IPCH071 ,
        IPCH072 ,
        IPCH073 ,
        IPCH074 ,
        IPCH075 ,
        IPCH076 ,
        IPCH077 ,
        IPCH078 ,
        IPCH079 ,
        IPCH080 ,
        IPCH081 ,
        IPCH082 ,
        IPCH083 ,
        IPCH084 ,
        IPCH085 ,
        IPCH086 ,
        IPCH087 ,
        IPCH088 ,
        IPCH089 ,
        IPCH090 ,
        IPCH091 ,
        IPCH092 ,
        IPCH093 ,
        IPCH094 ,
        IPCH095 ,
        IPCH096 ,
        IPCH097 ,
        IPCH098 ,
        IPCH099 ,
        IPCH100 ,
        IPCH101 ,
        IPCH102 ,
        IPCH103 ,
        IPCH104 ,
        IPCH105 ,
        IPCH106 ,
        IPCH107 ,
        IPCH108 ,
        IPCH109 ,
        IPCH110 ,
        IPCH111 ,
        IPCH112 ,
        IPCH113 ,
        IPCH114 ,
        IPCH115 ,
        IPCH116 ,
        IPCH117 ,
        IPCH118 ,
        IPCH119 ,
        IPCH120 ,
        IPCH121 ,
        IPCH122 ,
        IPCH123 ,
        IPCH124 ,
        IPCH125 ,
        IPCH126 ,
        IPCH127 ,
        IPCH128 ,
        /// <summary>
        /// OPCH_L is pinned at 128, the value counting would reach anyway after IPCH128 at 127.
        /// OPCH_L, OPCH_R and OPCH_C are therefore 128, 129 and 130.
        /// </summary>
        OPCH_L = 128 ,
        OPCH_R ,
        OPCH_C ,
        /// <summary>
        /// OPBUS001 is 131 and OPBUS024 is 154, the offsets of the 24 table's OutputMetersA entries
        /// IPCH001 through IPCH024.
        /// </summary>
        OPBUS001 ,
        OPBUS002 ,
        OPBUS003 ,
        OPBUS004 ,
        OPBUS005 ,
        OPBUS006 ,
        OPBUS007 ,
        OPBUS008 ,
        OPBUS009 ,
        OPBUS010 ,
        OPBUS011 ,
        OPBUS012 ,
        OPBUS013 ,
        OPBUS014 ,
        OPBUS015 ,
        OPBUS016 ,
        OPBUS017 ,
        OPBUS018 ,
        OPBUS019 ,
        OPBUS020 ,
        OPBUS021 ,
        OPBUS022 ,
        OPBUS023 ,
        OPBUS024 ,
        /// <summary>
        /// OPBUSMONL at 155 through OPBUSPHONESR at 159 line up with the 24 table's five
        /// MonitorMeters entries, IPCH001-IPCH005.
        /// </summary>
        OPBUSMONL ,
        OPBUSMONR ,
        OPBUSMONW ,
        OPBUSPHONESL ,
        OPBUSPHONESR ,
        /// <summary>
        /// NotInput is 160, one past OPBUSPHONESR. No entry in the 24 table carries this offset.
        /// </summary>
        NotInput
        };

        /// <summary>
        /// Numbering for size 30: 0-127 inputs, then OPBUS001-OPBUS030 at 128-157 with no
        /// OPCH_L/R/C members. Phones left and right follow at 158 and 159, and NotInput is 160. Of
        /// the inputs, only offsets 0-63 occur in the 30 table.
        /// </summary>
        public enum IpMeterChannelData30 : short
        {
        IPCH001 = 0 ,
        IPCH002 ,
        IPCH003 ,
        IPCH004 ,
        IPCH005 ,
        IPCH006 ,
        IPCH007 ,
        IPCH008 ,
        IPCH009 ,
        IPCH010 ,
        IPCH011 ,
        IPCH012 ,
        IPCH013 ,
        IPCH014 ,
        IPCH015 ,
        IPCH016 ,
        IPCH017 ,
        IPCH018 ,
        IPCH019 ,
        IPCH020 ,
        IPCH021 ,
        IPCH022 ,
        IPCH023 ,
        IPCH024 ,
        IPCH025 ,
        IPCH026 ,
        IPCH027 ,
        IPCH028 ,
        IPCH029 ,
        IPCH030 ,
        IPCH031 ,
        IPCH032 ,
        IPCH033 ,
        IPCH034 ,
        IPCH035 ,
        IPCH036 ,
        IPCH037 ,
        IPCH038 ,
        IPCH039 ,
        IPCH040 ,
        IPCH041 ,
        IPCH042 ,
        IPCH043 ,
        IPCH044 ,
        IPCH045 ,
        IPCH046 ,
        IPCH047 ,
        IPCH048 ,
        IPCH049 ,
        IPCH050 ,
        IPCH051 ,
        IPCH052 ,
        IPCH053 ,
        IPCH054 ,
        IPCH055 ,
        IPCH056 ,
        IPCH057 ,
        IPCH058 ,
        IPCH059 ,
        IPCH060 ,
        IPCH061 ,
        IPCH062 ,
        IPCH063 ,
        IPCH064 ,
        IPCH065 ,
        IPCH066 ,
        IPCH067 ,
        IPCH068 ,
        IPCH069 ,
        IPCH070 ,
        IPCH071 ,
        IPCH072 ,
        IPCH073 ,
        IPCH074 ,
        IPCH075 ,
        IPCH076 ,
        IPCH077 ,
        IPCH078 ,
        IPCH079 ,
        IPCH080 ,
        IPCH081 ,
        IPCH082 ,
        IPCH083 ,
        IPCH084 ,
        IPCH085 ,
        IPCH086 ,
        IPCH087 ,
        IPCH088 ,
        IPCH089 ,
        IPCH090 ,
        IPCH091 ,
        IPCH092 ,
        IPCH093 ,
        IPCH094 ,
        IPCH095 ,
        IPCH096 ,
        IPCH097 ,
        IPCH098 ,
        IPCH099 ,
        IPCH100 ,
        IPCH101 ,
        IPCH102 ,
        IPCH103 ,
        IPCH104 ,
        IPCH105 ,
        IPCH106 ,
        IPCH107 ,
        IPCH108 ,
        IPCH109 ,
        IPCH110 ,
        IPCH111 ,
        IPCH112 ,
        IPCH113 ,
        IPCH114 ,
        IPCH115 ,
        IPCH116 ,
        IPCH117 ,
        IPCH118 ,
        IPCH119 ,
        IPCH120 ,
        IPCH121 ,
        IPCH122 ,
        IPCH123 ,
        IPCH124 ,
        IPCH125 ,
        IPCH126 ,
        IPCH127 ,
        IPCH128 ,
        /// <summary>
        /// OPBUS001 starts at 128 directly, since this size has no OPCH_L/R/C members. It matches
        /// the 30 table's first OutputMetersA entry.
        /// </summary>
        OPBUS001 = 128 ,
        OPBUS002 ,
        OPBUS003 ,
        OPBUS004 ,
        OPBUS005 ,
        OPBUS006 ,
        OPBUS007 ,
        OPBUS008 ,
        OPBUS009 ,
        OPBUS010 ,
        OPBUS011 ,
        OPBUS012 ,
        OPBUS013 ,
        OPBUS014 ,
        OPBUS015 ,
        OPBUS016 ,
        OPBUS017 ,
        OPBUS018 ,
        OPBUS019 ,
        OPBUS020 ,
        OPBUS021 ,
        OPBUS022 ,
        OPBUS023 ,
        OPBUS024 ,
        OPBUS025 ,
        OPBUS026 ,
        OPBUS027 ,
        OPBUS028 ,
        OPBUS029 ,
        OPBUS030 ,
        /// <summary>
        /// OPBUSPHONESL 158 and OPBUSPHONESR 159 are the 30 table's two MonitorMeters offsets.
        /// </summary>
        OPBUSPHONESL ,
        OPBUSPHONESR ,
        /// <summary>
        /// NotInput is 160 here too, equal to IpMeterChannelData24.NotInput, although the members
        /// before it differ.
        /// </summary>
        NotInput
        };

        /// <summary>
        /// Numbering for size 48: inputs 0-127, OPCH_L/R/C 128-130, OPBUS001-OPBUS048 131-178 and
        /// the monitor and phones names 179-183. After them come OPBUS049-OPBUS056 at 184-191,
        /// OPBUS062-OPBUS064 at 192-194 and NotInput at 195. The 48 table uses offsets up to 191
        /// only.
        /// </summary>
        public enum IpMeterChannelData48 : short
        {
        IPCH001 = 0 ,
        IPCH002 ,
        IPCH003 ,
        IPCH004 ,
        IPCH005 ,
        IPCH006 ,
        IPCH007 ,
        IPCH008 ,
        IPCH009 ,
        IPCH010 ,
        IPCH011 ,
        IPCH012 ,
        IPCH013 ,
        IPCH014 ,
        IPCH015 ,
        IPCH016 ,
        IPCH017 ,
        IPCH018 ,
        IPCH019 ,
        IPCH020 ,
        IPCH021 ,
        IPCH022 ,
        IPCH023 ,
        IPCH024 ,
        IPCH025 ,
        IPCH026 ,
        IPCH027 ,
        IPCH028 ,
        IPCH029 ,
        IPCH030 ,
        IPCH031 ,
        IPCH032 ,
        IPCH033 ,
        IPCH034 ,
        IPCH035 ,
        IPCH036 ,
        IPCH037 ,
        IPCH038 ,
        IPCH039 ,
        IPCH040 ,
        IPCH041 ,
        IPCH042 ,
        IPCH043 ,
        IPCH044 ,
        IPCH045 ,
        IPCH046 ,
        IPCH047 ,
        IPCH048 ,
        IPCH049 ,
        IPCH050 ,
        IPCH051 ,
        IPCH052 ,
        IPCH053 ,
        IPCH054 ,
        IPCH055 ,
        IPCH056 ,
        IPCH057 ,
        IPCH058 ,
        IPCH059 ,
        IPCH060 ,
        IPCH061 ,
        IPCH062 ,
        IPCH063 ,
        IPCH064 ,
        IPCH065 ,
        IPCH066 ,
        IPCH067 ,
        IPCH068 ,
        IPCH069 ,
        IPCH070 ,
        IPCH071 ,
        IPCH072 ,
        IPCH073 ,
        IPCH074 ,
        IPCH075 ,
        IPCH076 ,
        IPCH077 ,
        IPCH078 ,
        IPCH079 ,
        IPCH080 ,
        IPCH081 ,
        IPCH082 ,
        IPCH083 ,
        IPCH084 ,
        IPCH085 ,
        IPCH086 ,
        IPCH087 ,
        IPCH088 ,
        IPCH089 ,
        IPCH090 ,
        IPCH091 ,
        IPCH092 ,
        IPCH093 ,
        IPCH094 ,
        IPCH095 ,
        IPCH096 ,
        IPCH097 ,
        IPCH098 ,
        IPCH099 ,
        IPCH100 ,
        IPCH101 ,
        IPCH102 ,
        IPCH103 ,
        IPCH104 ,
        IPCH105 ,
        IPCH106 ,
        IPCH107 ,
        IPCH108 ,
        IPCH109 ,
        IPCH110 ,
        IPCH111 ,
        IPCH112 ,
        IPCH113 ,
        IPCH114 ,
        IPCH115 ,
        IPCH116 ,
        IPCH117 ,
        IPCH118 ,
        IPCH119 ,
        IPCH120 ,
        IPCH121 ,
        IPCH122 ,
        IPCH123 ,
        IPCH124 ,
        IPCH125 ,
        IPCH126 ,
        IPCH127 ,
        IPCH128 ,
        /// <summary>
        /// OPCH_L is pinned at 128, so OPCH_C is 130 and OPBUS001 follows at 131.
        /// </summary>
        OPCH_L = 128 ,
        OPCH_R ,
        OPCH_C ,
	    OPBUS001 ,
        OPBUS002 ,
        OPBUS003 ,
        OPBUS004 ,
        OPBUS005 ,
        OPBUS006 ,
        OPBUS007 ,
        OPBUS008 ,
        OPBUS009 ,
        OPBUS010 ,
        OPBUS011 ,
        OPBUS012 ,
        OPBUS013 ,
        OPBUS014 ,
        OPBUS015 ,
        OPBUS016 ,
        OPBUS017 ,
        OPBUS018 ,
        OPBUS019 ,
        OPBUS020 ,
        OPBUS021 ,
        OPBUS022 ,
        OPBUS023 ,
        OPBUS024 ,
        OPBUS025 ,
        OPBUS026 ,
        OPBUS027 ,
        OPBUS028 ,
        OPBUS029 ,
        OPBUS030 ,
        OPBUS031 ,
        OPBUS032 ,
        OPBUS033 ,
        OPBUS034 ,
        OPBUS035 ,
        OPBUS036 ,
        OPBUS037 ,
        OPBUS038 ,
        OPBUS039 ,
        OPBUS040 ,
        OPBUS041 ,
        OPBUS042 ,
        OPBUS043 ,
        OPBUS044 ,
        OPBUS045 ,
        OPBUS046 ,
        OPBUS047 ,
        OPBUS048 ,
        /// <summary>
        /// OPBUSMONL is 179, right after OPBUS048 at 178. These five values match the 48 table's
        /// MonitorMeters entries.
        /// </summary>
        OPBUSMONL ,
        OPBUSMONR ,
        OPBUSMONW ,
        OPBUSPHONESL ,
        OPBUSPHONESR ,
        /// <summary>
        /// OPBUS049 is 184 because it is placed after the phones members. That is why the 48
        /// table's OutputMetersB IPCH017 entry carries 184 rather than 179.
        /// </summary>
        OPBUS049,
        OPBUS050,
        OPBUS051,
        OPBUS052,
        OPBUS053,
        OPBUS054,
        OPBUS055,
        OPBUS056,
        /// <summary>
        /// The list moves from OPBUS056 (191) straight to OPBUS062. There are no members numbered
        /// 057 to 061, so 062 to 064 take 192 to 194.
        /// </summary>
        OPBUS062,
        OPBUS063,
        OPBUS064,
        /// <summary>
        /// NotInput is 195.
        /// </summary>
        NotInput
    };

        /// <summary>
        /// Numbering for size 56: inputs 0-127, OPCH_L/R/C 128-130, OPBUS001-OPBUS056 131-186 and
        /// the monitor and phones names 187-191. OPBUS062-OPBUS064 follow at 192-194, with NotInput
        /// at 195. Unlike the 48 enum, every OPBUS member up to 056 comes before the monitor
        /// members.
        /// </summary>
        public enum IpMeterChannelData56 : short
        {
        IPCH001 = 0 ,
        IPCH002 ,
        IPCH003 ,
        IPCH004 ,
        IPCH005 ,
        IPCH006 ,
        IPCH007 ,
        IPCH008 ,
        IPCH009 ,
        IPCH010 ,
        IPCH011 ,
        IPCH012 ,
        IPCH013 ,
        IPCH014 ,
        IPCH015 ,
        IPCH016 ,
        IPCH017 ,
        IPCH018 ,
        IPCH019 ,
        IPCH020 ,
        IPCH021 ,
        IPCH022 ,
        IPCH023 ,
        IPCH024 ,
        IPCH025 ,
        IPCH026 ,
        IPCH027 ,
        IPCH028 ,
        IPCH029 ,
        IPCH030 ,
        IPCH031 ,
        IPCH032 ,
        IPCH033 ,
        IPCH034 ,
        IPCH035 ,
        IPCH036 ,
        IPCH037 ,
        IPCH038 ,
        IPCH039 ,
        IPCH040 ,
        IPCH041 ,
        IPCH042 ,
        IPCH043 ,
        IPCH044 ,
        IPCH045 ,
        IPCH046 ,
        IPCH047 ,
        IPCH048 ,
        IPCH049 ,
        IPCH050 ,
        IPCH051 ,
        IPCH052 ,
        IPCH053 ,
        IPCH054 ,
        IPCH055 ,
        IPCH056 ,
        IPCH057 ,
        IPCH058 ,
        IPCH059 ,
        IPCH060 ,
        IPCH061 ,
        IPCH062 ,
        IPCH063 ,
        IPCH064 ,
        IPCH065 ,
        IPCH066 ,
        IPCH067 ,
        IPCH068 ,
        IPCH069 ,
        IPCH070 ,
        IPCH071 ,
        IPCH072 ,
        IPCH073 ,
        IPCH074 ,
        IPCH075 ,
        IPCH076 ,
        IPCH077 ,
        IPCH078 ,
        IPCH079 ,
        IPCH080 ,
        IPCH081 ,
        IPCH082 ,
        IPCH083 ,
        IPCH084 ,
        IPCH085 ,
        IPCH086 ,
        IPCH087 ,
        IPCH088 ,
        IPCH089 ,
        IPCH090 ,
        IPCH091 ,
        IPCH092 ,
        IPCH093 ,
        IPCH094 ,
        IPCH095 ,
        IPCH096 ,
        IPCH097 ,
        IPCH098 ,
        IPCH099 ,
        IPCH100 ,
        IPCH101 ,
        IPCH102 ,
        IPCH103 ,
        IPCH104 ,
        IPCH105 ,
        IPCH106 ,
        IPCH107 ,
        IPCH108 ,
        IPCH109 ,
        IPCH110 ,
        IPCH111 ,
        IPCH112 ,
        IPCH113 ,
        IPCH114 ,
        IPCH115 ,
        IPCH116 ,
        IPCH117 ,
        IPCH118 ,
        IPCH119 ,
        IPCH120 ,
        IPCH121 ,
        IPCH122 ,
        IPCH123 ,
        IPCH124 ,
        IPCH125 ,
        IPCH126 ,
        IPCH127 ,
        IPCH128 ,
        OPCH_L = 128 ,
        /// <summary>
        /// OPCH_R and OPCH_C are given 129 and 130 explicitly, the same values counting would
        /// produce.
        /// </summary>
        OPCH_R = 129 ,
        OPCH_C = 130 ,
        OPBUS001 ,
        OPBUS002 ,
        OPBUS003 ,
        OPBUS004 ,
        OPBUS005 ,
        OPBUS006 ,
        OPBUS007 ,
        OPBUS008 ,
        OPBUS009 ,
        OPBUS010 ,
        OPBUS011 ,
        OPBUS012 ,
        OPBUS013 ,
        OPBUS014 ,
        OPBUS015 ,
        OPBUS016 ,
        OPBUS017 ,
        OPBUS018 ,
        OPBUS019 ,
        OPBUS020 ,
        OPBUS021 ,
        OPBUS022 ,
        OPBUS023 ,
        OPBUS024 ,
        OPBUS025 ,
        OPBUS026 ,
        OPBUS027 ,
        OPBUS028 ,
        OPBUS029 ,
        OPBUS030 ,
        OPBUS031 ,
        OPBUS032 ,
        OPBUS033 ,
        OPBUS034 ,
        OPBUS035 ,
        OPBUS036 ,
        OPBUS037 ,
        OPBUS038 ,
        OPBUS039 ,
        OPBUS040 ,
        OPBUS041 ,
        OPBUS042 ,
        OPBUS043 ,
        OPBUS044 ,
        OPBUS045 ,
        OPBUS046 ,
        OPBUS047 ,
        OPBUS048 ,
        OPBUS049,
        OPBUS050,
        OPBUS051,
        OPBUS052,
        OPBUS053,
        OPBUS054,
        OPBUS055,
        OPBUS056,
        /// <summary>
        /// OPBUSMONL is 187, matching the 56 table's first MonitorMeters offset, and OPBUSPHONESR
        /// ends at 191.
        /// </summary>
        OPBUSMONL ,
        OPBUSMONR ,
        OPBUSMONW ,
        OPBUSPHONESL ,
        OPBUSPHONESR ,
        /// <summary>
        /// OPBUS062 through OPBUS064 take 192-194, above the 56 table's highest offset of 191.
        /// </summary>
        OPBUS062,
        OPBUS063,
        OPBUS064,
        /// <summary>
        /// NotInput is 195, the same as in the 48 enum.
        /// </summary>
        NotInput
    };

        /// <summary>
        /// Numbering for size 62: inputs 0-127, OPBUS001-OPBUS062 at 128-189 with no OPCH_L/R/C
        /// members, phones at 190-191 and NotInput at 192. Every offset in the 62 table falls
        /// between 0 and 191.
        /// </summary>
        public enum IpMeterChannelData62 : short
        {
        IPCH001 = 0 ,
        IPCH002 ,
        IPCH003 ,
        IPCH004 ,
        IPCH005 ,
        IPCH006 ,
        IPCH007 ,
        IPCH008 ,
        IPCH009 ,
        IPCH010 ,
        IPCH011 ,
        IPCH012 ,
        IPCH013 ,
        IPCH014 ,
        IPCH015 ,
        IPCH016 ,
        IPCH017 ,
        IPCH018 ,
        IPCH019 ,
        IPCH020 ,
        IPCH021 ,
        IPCH022 ,
        IPCH023 ,
        IPCH024 ,
        IPCH025 ,
        IPCH026 ,
        IPCH027 ,
        IPCH028 ,
        IPCH029 ,
        IPCH030 ,
        IPCH031 ,
        IPCH032 ,
        IPCH033 ,
        IPCH034 ,
        IPCH035 ,
        IPCH036 ,
        IPCH037 ,
        IPCH038 ,
        IPCH039 ,
        IPCH040 ,
        IPCH041 ,
        IPCH042 ,
        IPCH043 ,
        IPCH044 ,
        IPCH045 ,
        IPCH046 ,
        IPCH047 ,
        IPCH048 ,
        IPCH049 ,
        IPCH050 ,
        IPCH051 ,
        IPCH052 ,
        IPCH053 ,
        IPCH054 ,
        IPCH055 ,
        IPCH056 ,
        IPCH057 ,
        IPCH058 ,
        IPCH059 ,
        IPCH060 ,
        IPCH061 ,
        IPCH062 ,
        IPCH063 ,
        IPCH064 ,
        IPCH065 ,
        IPCH066 ,
        IPCH067 ,
        IPCH068 ,
        IPCH069 ,
        IPCH070 ,
        IPCH071 ,
        IPCH072 ,
        IPCH073 ,
        IPCH074 ,
        IPCH075 ,
        IPCH076 ,
        IPCH077 ,
        IPCH078 ,
        IPCH079 ,
        IPCH080 ,
        IPCH081 ,
        IPCH082 ,
        IPCH083 ,
        IPCH084 ,
        IPCH085 ,
        IPCH086 ,
        IPCH087 ,
        IPCH088 ,
        IPCH089 ,
        IPCH090 ,
        IPCH091 ,
        IPCH092 ,
        IPCH093 ,
        IPCH094 ,
        IPCH095 ,
        IPCH096 ,
        IPCH097 ,
        IPCH098 ,
        IPCH099 ,
        IPCH100 ,
        IPCH101 ,
        IPCH102 ,
        IPCH103 ,
        IPCH104 ,
        IPCH105 ,
        IPCH106 ,
        IPCH107 ,
        IPCH108 ,
        IPCH109 ,
        IPCH110 ,
        IPCH111 ,
        IPCH112 ,
        IPCH113 ,
        IPCH114 ,
        IPCH115 ,
        IPCH116 ,
        IPCH117 ,
        IPCH118 ,
        IPCH119 ,
        IPCH120 ,
        IPCH121 ,
        IPCH122 ,
        IPCH123 ,
        IPCH124 ,
        IPCH125 ,
        IPCH126 ,
        IPCH127 ,
        IPCH128 ,
        /// <summary>
        /// OPBUS001 sits at 128, directly after the inputs. With 62 consecutive members, OPBUS062
        /// reaches 189.
        /// </summary>
        OPBUS001		= 128 ,
        OPBUS002 ,
        OPBUS003 ,
        OPBUS004 ,
        OPBUS005 ,
        OPBUS006 ,
        OPBUS007 ,
        OPBUS008 ,
        OPBUS009 ,
        OPBUS010 ,
        OPBUS011 ,
        OPBUS012 ,
        OPBUS013 ,
        OPBUS014 ,
        OPBUS015 ,
        OPBUS016 ,
        OPBUS017 ,
        OPBUS018 ,
        OPBUS019 ,
        OPBUS020 ,
        OPBUS021 ,
        OPBUS022 ,
        OPBUS023 ,
        OPBUS024 ,
        OPBUS025 ,
        OPBUS026 ,
        OPBUS027 ,
        OPBUS028 ,
        OPBUS029 ,
        OPBUS030 ,
        OPBUS031 ,
        OPBUS032 ,
        OPBUS033 ,
        OPBUS034 ,
        OPBUS035 ,
        OPBUS036 ,
        OPBUS037 ,
        OPBUS038 ,
        OPBUS039 ,
        OPBUS040 ,
        OPBUS041 ,
        OPBUS042 ,
        OPBUS043 ,
        OPBUS044 ,
        OPBUS045 ,
        OPBUS046 ,
        OPBUS047 ,
        OPBUS048 ,
        OPBUS049,
        OPBUS050,
        OPBUS051,
        OPBUS052,
        OPBUS053,
        OPBUS054,
        OPBUS055,
        OPBUS056,
        OPBUS057,
        OPBUS058,
        OPBUS059,
        OPBUS060,
        OPBUS061,
        OPBUS062,
        /// <summary>
        /// OPBUSPHONESL 190 and OPBUSPHONESR 191 are the 62 table's two MonitorMeters offsets.
        /// </summary>
        OPBUSPHONESL,
        OPBUSPHONESR,
        /// <summary>
        /// NotInput is 192, one past the last offset the 62 table uses.
        /// </summary>
        NotInput
    };

        /// <summary>
        /// Numbering for size 54: inputs 0-127, OPBUS001-OPBUS054 at 128-181, phones at 182-183,
        /// OPBUS055-OPBUS062 at 184-191 and NotInput at 192. The 54 table uses 128-183 for its
        /// outputs and monitors. It uses 192 for every Dummy entry, so a Dummy entry's
        /// IpBufferOffset reads as NotInput in this enum.
        /// </summary>
        public enum IpMeterChannelData54 : short
        {
        IPCH001 = 0 ,
        IPCH002 ,
        IPCH003 ,
        IPCH004 ,
        IPCH005 ,
        IPCH006 ,
        IPCH007 ,
        IPCH008 ,
        IPCH009 ,
        IPCH010 ,
        IPCH011 ,
        IPCH012 ,
        IPCH013 ,
        IPCH014 ,
        IPCH015 ,
        IPCH016 ,
        IPCH017 ,
        IPCH018 ,
        IPCH019 ,
        IPCH020 ,
        IPCH021 ,
        IPCH022 ,
        IPCH023 ,
        IPCH024 ,
        IPCH025 ,
        IPCH026 ,
        IPCH027 ,
        IPCH028 ,
        IPCH029 ,
        IPCH030 ,
        IPCH031 ,
        IPCH032 ,
        IPCH033 ,
        IPCH034 ,
        IPCH035 ,
        IPCH036 ,
        IPCH037 ,
        IPCH038 ,
        IPCH039 ,
        IPCH040 ,
        IPCH041 ,
        IPCH042 ,
        IPCH043 ,
        IPCH044 ,
        IPCH045 ,
        IPCH046 ,
        IPCH047 ,
        IPCH048 ,
        IPCH049 ,
        IPCH050 ,
        IPCH051 ,
        IPCH052 ,
        IPCH053 ,
        IPCH054 ,
        IPCH055 ,
        IPCH056 ,
        IPCH057 ,
        IPCH058 ,
        IPCH059 ,
        IPCH060 ,
        IPCH061 ,
        IPCH062 ,
        IPCH063 ,
        IPCH064 ,
        IPCH065 ,
        IPCH066 ,
        IPCH067 ,
        IPCH068 ,
        IPCH069 ,
        IPCH070 ,
        IPCH071 ,
        IPCH072 ,
        IPCH073 ,
        IPCH074 ,
        IPCH075 ,
        IPCH076 ,
        IPCH077 ,
        IPCH078 ,
        IPCH079 ,
        IPCH080 ,
        IPCH081 ,
        IPCH082 ,
        IPCH083 ,
        IPCH084 ,
        IPCH085 ,
        IPCH086 ,
        IPCH087 ,
        IPCH088 ,
        IPCH089 ,
        IPCH090 ,
        IPCH091 ,
        IPCH092 ,
        IPCH093 ,
        IPCH094 ,
        IPCH095 ,
        IPCH096 ,
        IPCH097 ,
        IPCH098 ,
        IPCH099 ,
        IPCH100 ,
        IPCH101 ,
        IPCH102 ,
        IPCH103 ,
        IPCH104 ,
        IPCH105 ,
        IPCH106 ,
        IPCH107 ,
        IPCH108 ,
        IPCH109 ,
        IPCH110 ,
        IPCH111 ,
        IPCH112 ,
        IPCH113 ,
        IPCH114 ,
        IPCH115 ,
        IPCH116 ,
        IPCH117 ,
        IPCH118 ,
        IPCH119 ,
        IPCH120 ,
        IPCH121 ,
        IPCH122 ,
        IPCH123 ,
        IPCH124 ,
        IPCH125 ,
        IPCH126 ,
        IPCH127 ,
        IPCH128 ,
        /// <summary>
        /// OPBUS001 is 128, so OPBUS054 lands on 181, the last OutputMetersB offset in the 54
        /// table.
        /// </summary>
        OPBUS001 = 128 ,
        OPBUS002 ,
        OPBUS003 ,
        OPBUS004 ,
        OPBUS005 ,
        OPBUS006 ,
        OPBUS007 ,
        OPBUS008 ,
        OPBUS009 ,
        OPBUS010 ,
        OPBUS011 ,
        OPBUS012 ,
        OPBUS013 ,
        OPBUS014 ,
        OPBUS015 ,
        OPBUS016 ,
        OPBUS017 ,
        OPBUS018 ,
        OPBUS019 ,
        OPBUS020 ,
        OPBUS021 ,
        OPBUS022 ,
        OPBUS023 ,
        OPBUS024 ,
        OPBUS025 ,
        OPBUS026 ,
        OPBUS027 ,
        OPBUS028 ,
        OPBUS029 ,
        OPBUS030 ,
        OPBUS031 ,
        OPBUS032 ,
        OPBUS033 ,
        OPBUS034 ,
        OPBUS035 ,
        OPBUS036 ,
        OPBUS037 ,
        OPBUS038 ,
        OPBUS039 ,
        OPBUS040 ,
        OPBUS041 ,
        OPBUS042 ,
        OPBUS043 ,
        OPBUS044 ,
        OPBUS045 ,
        OPBUS046 ,
        OPBUS047 ,
        OPBUS048 ,
        OPBUS049,
        OPBUS050,
        OPBUS051,
        OPBUS052,
        OPBUS053,
        OPBUS054,
        /// <summary>
        /// The phones members are 182 and 183, matching the 54 table's MonitorMeters entries, and
        /// they sit before OPBUS055.
        /// </summary>
        OPBUSPHONESL ,
        OPBUSPHONESR ,
        /// <summary>
        /// OPBUS055 through OPBUS062 take 184-191. No entry in the 54 table uses these offsets.
        /// </summary>
        OPBUS055,
        OPBUS056,
        OPBUS057,
        OPBUS058,
        OPBUS059,
        OPBUS060,
        OPBUS061,
        OPBUS062,
        /// <summary>
        /// NotInput is 192, the offset carried by the 54 table's 24 Dummy entries.
        /// </summary>
        NotInput
    };

        /// <summary>
        /// RealTime Audio device Status Enumaration
        /// </summary>
        public enum AudioDeviceStatus:int
        {
            /// <summary>
            /// Undefined is 0, the default of an int-backed enum, so an uninitialized status reads
            /// as Undefined.
            /// </summary>
            Undefined = 0,
            /// <summary>
            /// NotReady takes 1 from counting.
            /// </summary>
            NotReady,   
            /// <summary>
            /// State2 through State9 take 2 to 9, each value equal to the digit in its name.
            /// </summary>
            State2,  
            State3,  
            State4,  
            State5,
            State6,
            State7,
            State8,
            State9,
            /// <summary>
            /// Ready is 10, the highest value, one past State9.
            /// </summary>
            Ready,
        }
        public enum ConcoleNode : int
        {
            /// <summary>
            /// NonSET is 0, the enum's default and the initial value of ConsoleNodeType, so
            /// ConsoleNodeType reads NonSET until something assigns it.
            /// </summary>
            NonSET = 0,            //0
            /// <summary>
            /// The screen members count up from 1, as their trailing comments record.
            /// </summary>
            MainLeftScreen,         //1
            MainCentreScreen,   //2
            MainRightScreen,    //3
            MainRemoteScreen,   //4
            SlaveLeftScreen,    //5
            SlaveCentreScreen,  //6
            SlaveRightScreen,   //7
            SlaveRemoteScreen,   //8
            // Console roles the main surface tells apart; nothing sets them yet.
            FOH,
            /// <summary>
            /// FOH takes 9, right after SlaveRemoteScreen at 8, so MON is 10, MATRIX 11 and
            /// STAGEBOX 12. Adding a member before FOH would shift all four.
            /// </summary>
            MON,
            MATRIX,
            STAGEBOX
        }
        /// <summary>
        /// Logs one line for each loaded assembly whose AssemblyCompanyAttribute text equals that
        /// of the assembly containing Globals, giving its name, version and file path. Every step
        /// sits in one try block, so a failure is logged as an exception rather than thrown to the
        /// caller.
        /// </summary>
        public static void DumpInfo(System.Reflection.Assembly a)
        {
            try
            {
                // GetExecutingAssembly returns the assembly that contains this code. If that
                // assembly has no company attribute, GetCustomAttribute returns null and reading
                // Company throws NullReferenceException. The catch then logs that exception, and
                // no assembly is listed.
                string myCompany = ((System.Reflection.AssemblyCompanyAttribute)System.Attribute.GetCustomAttribute(System.Reflection.Assembly.GetExecutingAssembly(), typeof(System.Reflection.AssemblyCompanyAttribute), false)).Company;
                // GetAssemblies gives the assemblies loaded into the current AppDomain at this
                // moment, so assemblies loaded later are not listed.
                foreach (System.Reflection.Assembly tmp in System.AppDomain.CurrentDomain.GetAssemblies())
                {
                    // The null-conditional ?. gives null, instead of throwing, for an assembly
                    // without the attribute. Such an assembly then fails the comparison below and
                    // is skipped.
                    string tmpCom = ((System.Reflection.AssemblyCompanyAttribute)System.Attribute.GetCustomAttribute(tmp, typeof(System.Reflection.AssemblyCompanyAttribute), false))?.Company;
                    // String == compares ordinally and case-sensitively, so the company text must
                    // match exactly.
                    if (tmpCom == myCompany)
                    {
                        // CodeBase gives the location as a URI string with a scheme, not as a
                        // plain file path.
                        string fullFileLocation = tmp.CodeBase;
                        // UriBuilder parses that URI so its path component can be read apart from
                        // the scheme.
                        UriBuilder builder = new UriBuilder(fullFileLocation);
                        // The path comes back percent-escaped. Unescaping turns sequences such as
                        // %20 back into spaces, so the logged path is readable.
                        string CorrectPath = Uri.UnescapeDataString(builder.Path);
                        // PadRight widens the name to 24 and the version to 16 characters so the
                        // columns line up from one entry to the next. Longer values are not cut;
                        // they push the following column to the right.
                        Logger.Write(string.Format("Name:{0} Version:{1}, Path:{2}", tmp.GetName().Name.PadRight(24),
                                                                            tmp.GetName().Version.ToString().PadRight(16),
                                                                            CorrectPath));
                    }
                }
            }
            catch (Exception ex)
            {
                // Because the try wraps the whole loop, an exception on one assembly ends the
                // listing there, and assemblies after it are not logged.
                Logger.Write(ex);
            }
        }
        /// <summary>
        /// This method is used to report any error during getting SV from object config, used by ObjectProcess
        /// </summary>
        /// <param name="ex"></param>
        public static void ReportMsgError(Exception ex)
        {
            // Writes two separate log entries, both under the category given by
            // ClassSettings.Default.ProcessName: a fixed message first, then the exception text.
            Logger.Write("Can't find SV in this object", ClassSettings.Default.ProcessName);
            // string.Format calls the exception's ToString, so the entry carries the type, the
            // message and any stack trace. A null ex leaves only the prefix.
            Logger.Write(string.Format("Exception {0}", ex), ClassSettings.Default.ProcessName);
        }
        /// <summary>
        /// Just a simple funtion to convert int to string in Binary, used to convert Level to Binary
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static string IntToBinaryString(int number)
        {
            // Starts empty and stays empty for 0 or any negative number, because the loop runs
            // only while number is above 0. Zero therefore yields an empty string, not the text 0.
            string s = string.Empty;

            // Worked example for 6: the loop reads bit 0, then 1, then 1, shifting 6 to 3 to 1 to
            // 0, and prepends each bit, giving 110.
            while (number > 0)
            {
                // Prepending puts each newly read, more significant bit in front, so the string
                // ends up most significant bit first without a final reverse.
                s = ((number & 1) == 1 ? "1" : "0") + s;
                // Shifting right by one drops the bit just read. A positive int reaches 0 after at
                // most 31 steps, so the loop always ends.
                number >>= 1;
            }

            // The result has no leading zeros and no fixed width; 1 gives 1 and 255 gives eight
            // ones.
            return s;
        }

        public static string HexDump(byte[] bytes, int bytesPerLine = 16)
        {
            // A null array returns the text <null> instead of throwing. An empty array passes
            // through and yields an empty string, because the row loop never runs.
            if (bytes == null) return "<null>";
            int bytesLength = bytes.Length;

            // Lookup table from a nibble value of 0-15 to its uppercase hex digit.
            char[] HexChars = "0123456789ABCDEF".ToCharArray();

            // Column where the first byte's hex digits begin: 8 address digits plus 3 spaces puts
            // it at 11.
            int firstHexColumn =
                  8                   // 8 characters for the address
                + 3;                  // 3 spaces

            // With the default 16 bytes per line: 11 + 16*3 + 1 + 2 = 62, where 1 is the single
            // extra group space from 15/8. That is the column of the first printable character.
            // The (bytesPerLine - 1) / 8 term must agree with the extra space the inner loop adds
            // before every eighth byte.
            int firstCharColumn = firstHexColumn
                + bytesPerLine * 3       // - 2 digit for the hexadecimal value and 1 space
                + (bytesPerLine - 1) / 8 // - 1 extra space every 8 characters from the 9th
                + 2;                  // 2 spaces 

            // With 16 bytes per line and a two-character newline, each row is 62 + 16 + 2 = 80
            // characters.
            int lineLength = firstCharColumn
                + bytesPerLine           // - characters to show the ascii value
                + Environment.NewLine.Length; // Carriage return and line feed (should normally be 2)

            // One row buffer is reused for every row: spaces up to the end, then the newline. Only
            // the address, hex and character columns are overwritten, so the gaps between them
            // stay spaces.
            char[] line = (new String(' ', lineLength - 2) + Environment.NewLine).ToCharArray();
            // Ceiling division gives the row count: 20 bytes at 16 per line gives (20 + 15) / 16 =
            // 2. A bytesPerLine of 0 throws DivideByZeroException here, before any output.
            int expectedLines = (bytesLength + bytesPerLine - 1) / bytesPerLine;
            // The capacity covers all rows, so the builder does not have to grow while appending.
            StringBuilder result = new StringBuilder(expectedLines * lineLength);

            // i is the offset of each row's first byte and advances by bytesPerLine.
            for (int i = 0; i < bytesLength; i += bytesPerLine)
            {
                // The eight address characters are i in hex, most significant nibble first; for i
                // = 48 they read 00000030.
                line[0] = HexChars[(i >> 28) & 0xF];
                line[1] = HexChars[(i >> 24) & 0xF];
                line[2] = HexChars[(i >> 20) & 0xF];
                line[3] = HexChars[(i >> 16) & 0xF];
                line[4] = HexChars[(i >> 12) & 0xF];
                line[5] = HexChars[(i >> 8) & 0xF];
                line[6] = HexChars[(i >> 4) & 0xF];
                line[7] = HexChars[(i >> 0) & 0xF];

                // The column cursors restart for every row, because the hex and character
                // positions are the same on each line.
                int hexColumn = firstHexColumn;
                int charColumn = firstCharColumn;

                for (int j = 0; j < bytesPerLine; j++)
                {
                    // Before bytes 8, 16 and so on within a row, the hex cursor moves one extra
                    // column to make the group gap. With 16 bytes per line, byte 8's digits start
                    // at column 36 instead of 35.
                    if (j > 0 && (j & 7) == 0) hexColumn++;
                    // Past the end of the data the slot is blanked. The buffer still holds the
                    // previous row, so without this the last, shorter row would repeat the tail of
                    // the row before it.
                    if (i + j >= bytesLength)
                    {
                        line[hexColumn] = ' ';
                        line[hexColumn + 1] = ' ';
                        line[charColumn] = ' ';
                    }
                    else
                    {
                        // Each byte fills two hex digits, high nibble first, plus one character
                        // column.
                        byte b = bytes[i + j];
                        line[hexColumn] = HexChars[(b >> 4) & 0xF];
                        line[hexColumn + 1] = HexChars[b & 0xF];
                        // Bytes below 32 print as a middle dot. All others, including 127 and
                        // 128-255, are cast straight to the char with the same code.
                        line[charColumn] = (b < 32 ? '·' : (char)b);
                    }
                    // Each byte takes two digits and one separating space in the hex area, and one
                    // column in the character area.
                    hexColumn += 3;
                    charColumn++;
                }
                // Appending the whole buffer adds the row with its trailing newline, so the result
                // ends with a newline after the last row.
                result.Append(line);
            }
            // For a 20-byte input with 16 bytes per line and a two-character newline, this returns
            // two rows of 80 characters each.
            return result.ToString();
        }
    }
}
