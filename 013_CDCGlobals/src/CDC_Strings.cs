/*
 * Holds a fixed set of shared string names and values, exposed as public static fields on
 * CDC_Strings so any code can read them without creating an instance.
 */
using System;

namespace CDC_Globals
{
    public class CDC_Strings
    {
        /// <summary>
        /// The constructor does nothing; every member is static, so an instance adds no state.
        /// </summary>
        public CDC_Strings()
        {

        }

        /// <summary>
        /// These are mutable static fields, not constants: an assignment anywhere in the program
        /// changes the value every later reader sees.
        /// </summary>
        public static string STR_CDC_InfoKey = "CDC_ConsoleData";
        public static string STR_CDC_ConsoleStartMode = "CDC_ConsoleStartMode";
        public static string STR_CDC_WarmStartFlag = "WarmStart";
        public static string STR_CDC_ColdStartFlag = "ColdStart";

         public static string STR_CDC_SoftwareVersion = "SoftwareVersion";
        public static string STR_CDC_SoftwareDate = "SoftwareDate";


        public static string STR_CDC_ConsoleType = "CDC_ConsoleType";
        public static string STR_CDC_MegaCommsA_Mode = "MegaCommsA_Mode";   
        public static string STR_CDC_MegaCommsB_Mode = "MegaCommsB_Mode";

        public static string STR_CDC_DspData = "CDC_DspData";
        public static string STR_CDC_DSP_19199 = "PCB19199";
        public static string STR_CDC_DSP_Type = "DSP_TYPE";
        public static string STR_CDC_DSP_19234 = "PCB19234";
        public static string STR_CDC_DSP_19234_A01 = "PCB19234_A01";
        public static string STR_CDC_DSP_Count = "DSP_COUNT";

        public static string STR_CDC_IO_TYPE_193 = "PCB19193";
        public static string STR_CDC_IO_Hardware = "Local_IO_Type";

        public static string STR_CDC_ConsoleMode = "ConsoleMode";
        public static string STR_CDC_MasterMode = "MasterMode";
        public static string STR_CDC_SlaveMode = "SlaveMode";
        public static string STR_CDC_ConsoleHeadAmpControl = "ConsoleHeadAmp";

        public static string STR_CDC_AdminName = "ecomixer";
        public static string STR_CDC_AdminPassword = "<ADMIN_PASSWORD>";

        public static string STR_CDC_ConsoleNickName = "CDC_ConsoleNickName";
        public static string STR_CDC_ServerName = "CDC_ServerName";
        /// <summary>
        /// Unlike the other members, this is a compile-time const, so its value is copied into
        /// referencing code when that code is compiled and cannot be reassigned at runtime.
        /// </summary>
        public const string STR_CDC_LOCAL = "local";

        public static string STR_ConsoleBusRef = "ConsoleBusRef";
        public static string STR_ConsoleKey = "ConsoleKey";
        public static string STR_ConsoleChannelRef = "ConsoleChannelRef";
        public static string STR_Console_LRC = "Console_LRC";


    }
}
