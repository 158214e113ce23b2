/*
 * Holds the console configuration shared by all Galritra UI objects, plus the base handling of
 * state-variable messages coming from the audio side. GetConsoleSize reads the console type,
 * channel counts and bus counts from the current user's registry, decrypting some values with a
 * key picked by console type. It fills shared statics and builds OutputControlLookup, which the
 * get*Names helpers use to turn an output position into a name-array index. Each instance is bound
 * to a DeviceManager. The DecodeMessage overloads unpack DataMsg payloads into typed state
 * variables, matched by runtime class name, and send acks back through SendMessage, which forwards
 * to that DeviceManager. Delay-unit formatting, half-step rounding, aux patch mapping and stack
 * tracing round out the shared helpers.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using System.IO;
using Galritra.Messages;
using Microsoft.Win32;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using CDC_Globals;
using LorroFen;
using CdcEncryption;

namespace Galritra.Objects
{
    /// <summary>
    /// This is the base class from which all Galritra Objects are derived 
    /// It contains general host, name and IndexNumber members
    /// </summary>

    public partial class BaseObject : System.Windows.Threading.DispatcherObject
    {
        #region Base Static Members
        /// <summary>
        /// These layout values are static, so a value written through any object is seen by every
        /// object.
        /// </summary>
        public static int DisplayableInputSlots;
        public static int DisplayableOutputSlots;
        public static int StartOfOutputSlots;
        public static double RightScrollLimit;
        public const string STR_PostFader = "PostFader";
        public const string STR_PreEQ = "PreEQ";
        public const string STR_PreFader = "PreFader";
        public const string STR_PostMute = "PostMute";
        public const string STR_BTG = "BTG";
        public const string STR_BTA = "BTA";
        public const string STR_BTM = "BTM";
        public const string STR_PTG = "PTG";
        public const string STR_PTA = "PTA";
        public const string STR_PTM = "PTM";

        /// <summary>
        /// SendData - This is used to record button status or Off - Off is  DBL_OFF_BUTTON_VALUE
        /// </summary>
        public const double DBL_OFF_BUTTON_VALUE = 0.000;
        /// <summary>
        /// SendData -This is used to record button status or Dimmed - Dimmed is  DBL_DIMMED_BUTTON_VALUE
        /// </summary>
        public const double DBL_DIMMED_BUTTON_VALUE = 0.200;
        /// <summary>
        /// SendData -This is used to record button status or Simi On - Simi On is  DBL_SIMI_ON_BUTTON_VALUE
        /// </summary>
        public const double DBL_SIMI_ON_BUTTON_VALUE = 0.400;
        /// <summary>
        /// SendData -This is used to record button status or Full On - Full On is  DBL_FULL_BUTTON_VALUE
        /// </summary>
        public const double DBL_FULL_BUTTON_VALUE = 1.000;

        /// <summary>
        /// Driver function and window map index of a push button: its Status SV.
        /// </summary>
        public const ushort DRV_PushButton = (ushort)StateVariablesIds.StateVariableIDs.SwitchSvIds.Status;

        // used to lookup console output objects
        public static UInt16[] OutputControlLookup;
        /// <summary>
        /// Inverse of OutputControlLookup, built right after it in GetConsoleSize. Entry v holds
        /// the first position p where OutputControlLookup[p] equals v. When no position maps to v,
        /// the -1 from Array.IndexOf is cast to 65535 in the default unchecked context. For
        /// example, with no mix channels, values 0 to 2 are never produced, so those entries hold
        /// 65535.
        /// </summary>
        public static UInt16[] RevOutputControlLookup;

        #endregion

        #region Base Class Members
        UInt16 m_Handle;
        string m_Name;
        /// <summary>
        /// Parent is the DeviceManager that SendMessage forwards through, so it must be set before
        /// any ack or message is sent. The constructor sets it.
        /// </summary>
        DeviceManager m_Parent;
        #endregion

        #region Static methods
        /// <summary>
        /// Stores the shutdown flag in the shared ShutDown field and also returns it. ShutDown is
        /// preset to true, so it stays true when the CDC info key under HKEY_CURRENT_USER cannot be
        /// opened. A missing or empty value is written back as "yes" and leaves the flag true.
        /// "yes" in any letter case gives true, and any other text gives false.
        /// </summary>
        public static bool TestShutDown()
        {
            RegistryKey Sub;
            string ShutDownKey;

            ShutDown = true;
            if ((Sub = Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true)) != null)
            {
                ShutDownKey = (string)Sub.GetValue(STR_CDC_Shutdown);
                if ((ShutDownKey == "") || (ShutDownKey == null))
                {
                    Sub.SetValue(STR_CDC_Shutdown, "yes");
                }                
                else
                if (ShutDownKey.ToLower() == "yes")
                {
                    ShutDown = true;
                }
                else
                {
                    ShutDown = false;
                }
            }
            return (ShutDown);
        }

        // Set the Console size
        public static bool GetConsoleSize()
        {
            // Returns false as soon as a required registry key or value is missing, or a read,
            // decrypt or parse throws. Statics set before that point keep their new values.
            // Success is never reassigned, so reaching the end returns true. This must run before
            // the get*Names helpers, which index OutputControlLookup.
            bool Success = true;
            bool FoundKey = false;
            string Clearval = "";
            string Result = "";

            RegistryKey Sub;

            string myENC = "CDC8-16 Single PC";

            try
            {
                #region Find Console Version
                // This block runs only while VersionEncryptionKey is unset, so the identity values
                // are read once per process and later calls go straight to the channel counts. If
                // no console type string is stored, the switch below is skipped and the key stays
                // unset, so the block runs again on the next call.
                if (VersionEncryptionKey == null)
                {
                    if ((Sub = Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true)) != null)
                    {
                        ET_Address = (string)Sub.GetValue("ET_CallHome");
                        ET_Name = (string)Sub.GetValue("ET_Name");
                        ET_Password = (string)Sub.GetValue("ET_Password");
                        ET_Email = (string)Sub.GetValue("ET_Email_Address");
                        ConsoleNickName = (string)Sub.GetValue("CDC_ConsoleNickName");

                        // Refreshes the shared ShutDown flag as part of the same one-time read;
                        // the return value is not used here.
                        TestShutDown();

                        ConsoletypeString = (string)Sub.GetValue(CDC_Strings.STR_CDC_ConsoleType);
                        ConsoleFunction = (string)Sub.GetValue(BaseObject.STR_CDC_ConsoleFunc);

                        if (ConsoletypeString != null)
                        {
                            // Each known type string sets the decrypt key and the ConsoleTypes
                            // value. A nickname is written to the registry only when none is
                            // stored, so a user-set nickname survives. Any unrecognised string
                            // falls to the default and is treated like "CDC8-16 Single PC".
                            switch (ConsoletypeString)
                            {
                                case "CDC8-32 Single PC":
                                    VersionEncryptionKey = "Galritra CDC-8     ";
                                    CurrentConsoleTypes = ConsoleTypes.CDC8_32_1PC;
                                    if (ConsoleNickName == null)
                                    {
                                        ConsoleNickName = "Galritra CDC8";
                                        Sub.SetValue("CDC_ConsoleNickName", ConsoleNickName);
                                    }
                                    break;

                                case "CDC8-16 Single PC":
                                    VersionEncryptionKey = "Galritra CDC-8     ";
                                    CurrentConsoleTypes = ConsoleTypes.CDC8_16;
                                    if (ConsoleNickName == null)
                                    {
                                        ConsoleNickName = "Galritra CDC8";
                                        Sub.SetValue("CDC_ConsoleNickName", ConsoleNickName);
                                    }
                                    break;

                                case "CDC5-16 Single PC":
                                    VersionEncryptionKey = "Galritra CDC-5     ";
                                    CurrentConsoleTypes = ConsoleTypes.CDC5_16;
                                    if (ConsoleNickName == null)
                                    {
                                        ConsoleNickName = "Galritra CDC5";
                                        Sub.SetValue("CDC_ConsoleNickName", ConsoleNickName);
                                    }
                                    break;

                                case "CDC6 SideCar A":
                                    VersionEncryptionKey = "Galritra CDC-6     ";
                                    CurrentConsoleTypes = ConsoleTypes.CDC6_SIDECAR_A;
                                    if (ConsoleNickName == null)
                                    {
                                        ConsoleNickName = "Galritra CDC6";
                                        Sub.SetValue("CDC_ConsoleNickName", ConsoleNickName);
                                    }
                                    // The sidecar cases and "CDC6-16 Single PC" also save
                                    // ConsoleFunction to the registry, so the value read back in
                                    // the next block matches this choice. The other cases keep
                                    // whatever function value is already stored.
                                    Sub.SetValue(BaseObject.STR_CDC_ConsoleFunc, "SideCar A");
                                    ConsoleFunction = "SideCar A";

                                    break;
                                case "CDC6 SideCar B":
                                    VersionEncryptionKey = "Galritra CDC-6     ";
                                    CurrentConsoleTypes = ConsoleTypes.CDC6_SIDECAR_B;
                                    if (ConsoleNickName == null)
                                    {
                                        ConsoleNickName = "Galritra CDC6";
                                        Sub.SetValue("CDC_ConsoleNickName", ConsoleNickName);
                                    }
                                    Sub.SetValue(BaseObject.STR_CDC_ConsoleFunc, "SideCar B");
                                    ConsoleFunction = "SideCar B";
                                    break;

                                case "CDC5 SideCar A":
                                    VersionEncryptionKey = "Galritra CDC-5     ";
                                    CurrentConsoleTypes = ConsoleTypes.CDC5_SIDECAR_A;
                                    if (ConsoleNickName == null)
                                    {
                                        ConsoleNickName = "Galritra CDC5";
                                        Sub.SetValue("CDC_ConsoleNickName", ConsoleNickName);
                                    }
                                    Sub.SetValue(BaseObject.STR_CDC_ConsoleFunc, "SideCar A");
                                    ConsoleFunction = "SideCar A";
                                    break;
                                case "CDC5 SideCar B":
                                    VersionEncryptionKey = "Galritra CDC-5     ";
                                    CurrentConsoleTypes = ConsoleTypes.CDC5_SIDECAR_B;
                                    if (ConsoleNickName == null)
                                    {
                                        ConsoleNickName = "Galritra CDC5";
                                        Sub.SetValue("CDC_ConsoleNickName", ConsoleNickName);
                                    }
                                    Sub.SetValue(BaseObject.STR_CDC_ConsoleFunc, "SideCar B");
                                    ConsoleFunction = "SideCar B";
                                    break;

                                case "CDC6-16 Single PC":
                                    VersionEncryptionKey = "Galritra CDC-6     ";
                                    CurrentConsoleTypes = ConsoleTypes.CDC6_16;
                                    if (ConsoleNickName == null)
                                    {
                                        ConsoleNickName = "Galritra CDC6";
                                        Sub.SetValue("CDC_ConsoleNickName", ConsoleNickName);
                                    }
                                    Sub.SetValue(BaseObject.STR_CDC_ConsoleFunc, "Normal");
                                    ConsoleFunction = "Normal";
                                    break;
                                case "CDC6s-16 Single PC":
                                    VersionEncryptionKey = "Galritra CDC-6s    ";
                                    CurrentConsoleTypes = ConsoleTypes.CDC6s_16;
                                    if (ConsoleNickName == null)
                                    {
                                        ConsoleNickName = "Galritra CDC6s";
                                        Sub.SetValue("CDC_ConsoleNickName", ConsoleNickName);
                                    }
                                    break;

                                case "CDC7-32 Single PC":
                                    VersionEncryptionKey = "Galritra CDC-7     ";
                                    CurrentConsoleTypes = ConsoleTypes.CDC7_32_1PC;
                                    if (ConsoleNickName == null)
                                    {
                                        ConsoleNickName = "Galritra CDC7";
                                        Sub.SetValue("CDC_ConsoleNickName", ConsoleNickName);
                                    }
                                    break;

                                case "CDC7s-32 Single PC":
                                    VersionEncryptionKey = "Galritra CDC-7s    ";
                                    CurrentConsoleTypes = ConsoleTypes.CDC7s_32_1PC;
                                    if (ConsoleNickName == null)
                                    {
                                        ConsoleNickName = "Galritra CDC7s";
                                        Sub.SetValue("CDC_ConsoleNickName", ConsoleNickName);
                                    }
                                    break;

                                default:
                                    VersionEncryptionKey = "Galritra CDC-8     ";
                                    CurrentConsoleTypes = ConsoleTypes.CDC8_16;
                                    if (ConsoleNickName == null)
                                    {
                                        ConsoleNickName = "Galritra CDC8";
                                        Sub.SetValue("CDC_ConsoleNickName", ConsoleNickName);
                                    }
                                    break;
                            }

                        }
                        // These two strings are read whether or not a console type was found, and
                        // either may be null.
                        ConsoleModeString = (string)Sub.GetValue(CDC_Strings.STR_CDC_ConsoleMode);
                        ConsoleHeadAmpString = (string)Sub.GetValue(CDC_Strings.STR_CDC_ConsoleHeadAmpControl);
                    }
                    else
                    {
                        // Without the info key nothing is configured and the caller gets false.
                        // VersionEncryptionKey stays null, so the next call tries again.
                        Console.WriteLine("No CDC8 ConsoleData Set");
                        return (false);
                    }
                }


                #endregion
            }
            catch (Exception e)
            {
                // Any registry or cast failure in the identity read ends the method with false
                // before the channel counts are touched.
                Console.WriteLine("{0}", e);
                return (false);
            }

            // Now try and read the CDC8s:Console_LRC value
            try
            {
                #region find Console_LRC
                // ConsoleFunction is read again on every call, so a change made in the registry
                // after the first call is picked up here.
                if ((Sub = Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true)) != null)
                {
                    ConsoleFunction = (string)Sub.GetValue(BaseObject.STR_CDC_ConsoleFunc);
                }

                // The remaining values live under the "Galritra" key. ConsoleKey,
                // ConsoleChannelRef and ConsoleBusRef are decrypted with the key chosen above.
                // Console_LRC is compared as plain text. Each missing value makes the method
                // return false, which skips the type switch and the lookup build.
                if ((Sub = Registry.CurrentUser.OpenSubKey("Galritra", true)) != null)
                {
                    myENC = (string)Sub.GetValue("ConsoleKey");
                    if (myENC != null)
                    {
                        // Clearval is interpreted only after both try blocks, in the ConsoleType
                        // switch. FoundKey records that it was set.
                        Clearval = Encryption.Decrypt(myENC, VersionEncryptionKey);
                        FoundKey = true;
                    }
                    else
                    {
                        Console.WriteLine("No ConsoleKey Set");
                        return (false);
                    }

                    myENC = (string)Sub.GetValue("ConsoleChannelRef");

                    if (myENC != null)
                    {
                        Result = Encryption.Decrypt(myENC, VersionEncryptionKey);
                        // Int32.Parse throws on non-numeric text, and the catch below turns that
                        // into false. The count is clamped to the range 16 to 128: 200 becomes
                        // 128, 8 becomes 16, and 64 stays 64.
                        MaxInputChannels = Int32.Parse(Result);
                        if (MaxInputChannels > 128)
                        {
                            MaxInputChannels = 128;
                        }
                        if (MaxInputChannels < 16)
                        {
                            MaxInputChannels = 16;
                        }
                    }
                    else
                    {
                        Console.WriteLine("No ConsoleChannelRef Set");
                        return (false);
                    }

                    myENC = (string)Sub.GetValue(CDC_Strings.STR_Console_LRC);

                    if (myENC != null)
                    {
                        // A case-insensitive "no" selects the layout without the three mix
                        // channels, and output positions are then shifted by GlobalBusOffset (3)
                        // in the lookup built below. Any other text, including an empty string,
                        // selects three mix channels and no offset.
                        if (myENC.ToLower() == "no")
                        {
                            MaxMixChannels = 0;
                            GlobalBusOffset = 3;
                            MaxListenChannels = 2;
                            NumberOfExtraSlots = 2;
                        }
                        else
                        {
                            MaxMixChannels = 3;
                            GlobalBusOffset = 0;
                            MaxListenChannels = 5;
                            NumberOfExtraSlots = 5;
                        }
                    }
                    else
                    {
                        Console.WriteLine("No Console_LRC Set");
                        return (false);
                    }

                    myENC = (string)Sub.GetValue(CDC_Strings.STR_ConsoleBusRef);
                    if (myENC != null)
                    {
                        Result = Encryption.Decrypt(myENC, VersionEncryptionKey);
                        MaxOutputChannels = Int32.Parse(Result);
                        // Only 24, 30, 48, 54, 56, and 62 or more are recognised. A count of 54
                        // pairs with 56 FPGA buses, and anything above 62 is clamped to 62. Any
                        // other count, such as 32, keeps the parsed value and leaves MaxFpgaBuss
                        // and MonitorOffsett as they were. A count of 56 also leaves
                        // MonitorOffsett unchanged.
                        if (MaxOutputChannels == 24)
                        {
                            MaxOutputChannels = 24;
                            MaxFpgaBuss = 24;
                            MonitorOffsett = 8;
                        }
                        else if (MaxOutputChannels == 30)
                        {
                            MaxOutputChannels = 30;
                            MaxFpgaBuss = 30;
                            MonitorOffsett = 0;
                        }
                        else if (MaxOutputChannels == 48)
                        {
                            MaxOutputChannels = 48;
                            MaxFpgaBuss = 48;
                            MonitorOffsett = 8;
                        }
                        else if (MaxOutputChannels == 54)
                        {
                            MaxOutputChannels = 54;
                            MaxFpgaBuss = 56;
                            MonitorOffsett = 8;
                        }
                        else if (MaxOutputChannels == 56)
                        {
                            MaxOutputChannels = 56;
                            MaxFpgaBuss = 56;
                        }
                        else if (MaxOutputChannels >= 62)
                        {
                            MaxOutputChannels = 62;
                            MaxFpgaBuss = 62;
                            MonitorOffsett = 0;
                        }

                    }
                    else
                    {
                        Console.WriteLine("No ConsoleBusRef Set");
                        return (false);
                    }
                }
                else
                {
                    Console.WriteLine("No Galritra Set");
                    return (false);
                }

                #endregion
            }
            catch (Exception e)
            {
                Console.WriteLine("{0}", e);
                return (false);
            }
            // The decrypted text must equal a whole "ConsoleType=..." string. Anything else gives
            // CDC_TYPE_NOT_SET with the short name "Unknown". Only the CDC5 case also sets rack
            // sizes, screen size, button count and rack offsets; the other types leave those
            // fields as they were.
            if (FoundKey)
            {
                switch (Clearval)
                {
                    case "ConsoleType=CDC5":
                        CDC_Consoletype = eCDC_ConsoleType.Console_Type_CDC5;
                        ConsoletypeShortString = "CDC5";
                        LocalRackMaxInput = 24;
                        LocalRackMaxOutput = 16;
                        CentralScreenWidth = 480;
                        CentralScrenHeight = 360;
                        NotificationbarHeight = 15;
                        MaxUserButtons = 40;
                        LocalRackInputOffset = 32;
                        LocalRackOutputOffset = 40;

                        break;

                    case "ConsoleType=CDC6":
                        CDC_Consoletype = eCDC_ConsoleType.Console_Type_CDC6;
                        ConsoletypeShortString = "CDC6";
                        break;

                    case "ConsoleType=CDC6s":
                        CDC_Consoletype = eCDC_ConsoleType.Console_Type_CDC6s;
                        ConsoletypeShortString = "CDC6s";
                        break;

                    case "ConsoleType=CDC7":
                        CDC_Consoletype = eCDC_ConsoleType.Console_Type_CDC7;
                        ConsoletypeShortString = "CDC7";
                        break;

                    case "ConsoleType=CDC7s":
                        CDC_Consoletype = eCDC_ConsoleType.Console_Type_CDC7s;
                        ConsoletypeShortString = "CDC7s";
                        break;

                    case "ConsoleType=CDC8":
                        CDC_Consoletype = eCDC_ConsoleType.Console_Type_CDC8;
                        ConsoletypeShortString = "CDC8";

                        break;

                    case "ConsoleType=CDC9":
                        CDC_Consoletype = eCDC_ConsoleType.Console_Type_CDC9;
                        ConsoletypeShortString = "CDC9";
                        break;
                    case "ConsoleType=CDC10":
                        CDC_Consoletype = eCDC_ConsoleType.Console_Type_CDC10;
                        ConsoletypeShortString = "CDC10";
                        break;
                    default:
                        CDC_Consoletype = eCDC_ConsoleType.CDC_TYPE_NOT_SET;
                        ConsoletypeShortString = "Unknown";
                        break;
                }
            }

            // The table is built only once, from the counts of the first successful call. It maps
            // a display position to a name-array slot. Positions run straight up to the end of the
            // buses (plus the mix channels, if present), then jump once to a fixed slot. All 255
            // positions are filled with rising values, so no value appears twice.
            if (OutputControlLookup == null)
            {
                UInt16 portforward = 0;
                UInt16 Index = 0;
                OutputControlLookup = new UInt16[255];
                RevOutputControlLookup = new UInt16[255];
                if (MaxMixChannels == 0)
                {
                    // Without mix channels, position 0 starts past the first GlobalBusOffset (3)
                    // slots.
                    Index = (UInt16)GlobalBusOffset;
                }
                for (UInt16 i = 0; i < OutputControlLookup.Length; i++)
                {

                    OutputControlLookup[portforward] = Index;
                    portforward++;
                    Index++;

                    // Each case value plus its bus count is 73, so every bus count lands at the
                    // same slot after the jump. Example with 24 buses and no mix: positions 0 to
                    // 23 map to slots 3 to 26, and Index is then 27. Adding 49 and then 3 gives
                    // 79, so position 24 maps to slot 79.
                    if ((portforward == MaxOutputChannels) && (MaxMixChannels == 0))
                    {
                        switch (MaxOutputChannels)
                        {
                            case 24: Index += 49; break;
                            case 30: Index += 43; break;
                            case 48: Index += 25; break;
                            case 56: Index += 17; break;
                            case 54: Index += 19; break;
                            case 62: Index += 11; break;
                        }
                        Index += 3;
                    }

                    // With mix channels, the jump comes after the buses and the 3 mix channels.
                    // There is no 3-place offset.
                    if ((portforward == MaxOutputChannels + MaxMixChannels) && (MaxMixChannels == 3))
                    {
                        // Example with 24 buses and mix channels: positions 0 to 26 map to slots 0
                        // to 26, and Index is then 27. Adding 49 gives 76, so position 27 maps to
                        // slot 76. A bus count not listed here adds no jump, and the table stays
                        // contiguous.
                        switch (MaxOutputChannels)
                        {
                            case 24: Index += 49; break;
                            case 30: Index += 43; break;
                            case 48: Index += 25; break;
                            case 56: Index += 17; break;
                            case 54: Index += 19; break;
                            case 62: Index += 11; break;
                        }
                    }
                }

                for (UInt16 i = 0; i < OutputControlLookup.Length; i++)
                {
                    // Array.IndexOf scans the whole forward table for each value, giving 255
                    // linear scans. This cost is paid only once.
                    RevOutputControlLookup[i] = (UInt16)Array.IndexOf(OutputControlLookup, i);
                }
            }

            // Runs once per process, after the console type is known. It copies per-rack socket
            // names into the shared name tables from slot 129 onward.
            if (BaseClassInitOK == false)
            {
                Console.WriteLine("BaseObject First Init");
                BaseClassInitOK = true;

                if (CDC_Consoletype == eCDC_ConsoleType.Console_Type_CDC5)
                {
                    for (int SystemInputs = 0; SystemInputs < NumberOfInputsPerRack; SystemInputs++)
                    {
                        // The CDC5 case takes its input names from CDC5SystemInputSocketNames and
                        // its output names from CDC6SystemOutputSocketNames. CDC6, CDC7 and CDC7s
                        // use the CDC6 arrays for both. Any other type leaves the tables as they
                        // were.
                        SystemInputSocketNames[129 + SystemInputs] = CDC5SystemInputSocketNames[SystemInputs];
                        SystemOutPutSocketNames[129 + SystemInputs] = CDC6SystemOutputSocketNames[SystemInputs];
                    }
                }
                else
                    if ((CDC_Consoletype == eCDC_ConsoleType.Console_Type_CDC6) || (CDC_Consoletype == eCDC_ConsoleType.Console_Type_CDC7)
                        || (CDC_Consoletype == eCDC_ConsoleType.Console_Type_CDC7s))
                {
                    for (int SystemInputs = 0; SystemInputs < NumberOfInputsPerRack; SystemInputs++)
                    {
                        SystemInputSocketNames[129 + SystemInputs] = CDC6SystemInputSocketNames[SystemInputs];
                        SystemOutPutSocketNames[129 + SystemInputs] = CDC6SystemOutputSocketNames[SystemInputs];
                    }
                }
            }
            return (Success);
        }

        /// <summary>
        /// dump the Execution Stack to logfile
        /// </summary>
        public static void dumpStack()
        {
            // StackTrace(true) captures file and line data where debug symbols exist; without them
            // File logs as empty and Line Number as 0. Frame 0 is dumpStack itself.
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);

            string Depth = "";


            for (int i = 0; i < stackTrace.FrameCount; i++)
            {
                System.Diagnostics.StackFrame stackFrame = stackTrace.GetFrame(i);

                Logger.Write(string.Format(Depth + " Method: {0}", stackFrame.GetMethod()), "General");
                Logger.Write(string.Format(Depth + " File: {0}", stackFrame.GetFileName()), "General");
                Logger.Write(string.Format(Depth + " Line Number: {0}", stackFrame.GetFileLineNumber()), "General");
                // Each deeper frame is logged indented by two more spaces.
                Depth = Depth + "  ";
            }
            Logger.Write("CDC8 StackDump EXIT", "General");
            Logger.FlushContextItems();
            // Blocks the calling thread for two seconds after the flush.
            Thread.Sleep(2000);
        }

        public static string getOutputChannelBusCltrNames(UInt16 Index)
        {
            // Index is a display position, and it is turned into a slot through
            // OutputControlLookup. A position not below the name array's length returns entry 0.
            // Example with no mix channels: position 0 reads the name at slot 3.
            if (Index < OutputChannelBusCltrNames.Length)
            {
                return OutputChannelBusCltrNames[OutputControlLookup[Index]];
            }
            else
            {
                return OutputChannelBusCltrNames[0];
            }
        }

        public static string getOutputChannelCltrNames(UInt16 Index)
        {
            // Same position-to-slot translation as above, into OutputChannelCltrNames.
            if (Index < OutputChannelCltrNames.Length)
            {
                return OutputChannelCltrNames[OutputControlLookup[Index]];
            }
            else
            {
                return OutputChannelCltrNames[0];
            }
        }

        public static string getOutputChannelOpEqCltrNames(UInt16 Index)
        {
            // Same translation into OutputChannelOpEqCltrNames, with entry 0 returned for
            // positions at or past its length.
            if (Index < OutputChannelOpEqCltrNames.Length)
            {
                return OutputChannelOpEqCltrNames[OutputControlLookup[Index]];
            }
            else
            {
                return OutputChannelOpEqCltrNames[0];
            }
        }

        public string getScrollOrderOutputChannelNames(UInt16 Index)
        {
            // An instance member, unlike the static helpers around it, but it uses the same
            // OutputControlLookup translation.
            if (Index < OutputChannelCltrNames.Length)
            {
                return ScrollOrderOutputChannelNames[OutputControlLookup[Index]];
            }
            else
            {
                return ScrollOrderOutputChannelNames[0];
            }
        }

        public static string getSystemOutputChannelNames(UInt16 Index)
        {
            // Same translation into SystemOutputChannelNames.
            if (Index < SystemOutputChannelNames.Length)
            {
                return SystemOutputChannelNames[OutputControlLookup[Index]];
            }
            else
            {
                return SystemOutputChannelNames[0];
            }
        }

        public static int getIndexOfSystemOutputNames(string Name)
        {
            // Returns a raw array slot, not a display position, with no OutputControlLookup or
            // RevOutputControlLookup applied. The result is -1 when the name is absent, and the
            // first match when the name appears more than once.
            return Array.IndexOf(SystemOutputChannelNames, Name);
        }

        #endregion

        #region Base Class Methods

        /// <summary>
        /// This is the Constructor for the base object
        /// </summary>
        /// <param name="dm">A reference to the devicemanager object</param>
        public BaseObject(DeviceManager dm)
        {
            // Handle, Name, SurfaceParent and IndexNumber stay at their defaults until the owner
            // assigns them.
            this.Parent = dm;
        }

        /// <summary>
        /// The objects Handle - this matches the Audio objects Handle.
        /// </summary>
        public UInt16 Handle
        {
            get
            {
                return this.m_Handle;
            }
            set
            {
                this.m_Handle = value;
            }
        }
        /// <summary>
        /// This is a udefined string that can be used for naming an object
        /// </summary>
        public string Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                this.m_Name = value;
            }
        }

        /// <summary>
        /// This is the suface object that contains this object.
        /// </summary>
        public SurfaceObject SurfaceParent { get; set; }

        /// <summary>
        /// This is an IndexNumber for the object. The Surface object uses this 
        /// to determine which of its children this object is
        /// </summary>
        public UInt16 IndexNumber { get; set; }
        /// <summary>
        /// Get or set the parent object reference - this is the host object.
        /// </summary>
        public DeviceManager Parent
        {
            get
            {
                return this.m_Parent;
            }
            set
            {
                this.m_Parent = value;
            }
        }

        /// <summary>
        /// Rounds the fractional part to the nearest of 0, 0.5 or 1, using cut points at 0.3 and
        /// 0.8. Examples: 2.25 gives 2.0, 2.4 gives 2.5, and 2.85 gives 3.0. For negative input the
        /// remainder is negative, so it is always below 0.3 and the value is truncated toward zero:
        /// -2.4 gives -2.0.
        /// </summary>
        public static float AdjustToPointFive(double input)
        {
            double Integer = Math.Truncate(input);
            double Remainder = input - Math.Truncate(input);

            if (Remainder < 0.300)
            {
                Remainder = 0.0;
            }
            else if (Remainder < 0.800)
            {
                Remainder = 0.5;
            }
            else
            {
                Remainder = 1.0;
            }

            return ((float)(Integer + Remainder));
        }

        /// <summary>
        /// This method takes the actions associated with the coressponding audio object that 
        /// the message was orignated from the 
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public virtual UInt16 AutoEntryPointMessage(Message message)
        {
            return (0);  // 0 == Processed
        }

        /// <summary>
        /// This method updates a local state variable when it receives a message from the
        /// audio component. It should be causes on all state vars except for AutoStateVars
        /// responses to any changes at the state var level are left to the overriding method 
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public virtual bool DecodeMessage(Message message, StateVars sv)
        {

            // Returns false only when an automation message is refused. Every other path returns
            // true, including after a caught exception.
            try
            {
                DataMsg msg = message as DataMsg;

                // Unless AudioObject.UnSafeRecall is set, a message flagged as automation is
                // dropped when it targets a state variable marked automation-safe. The variable is
                // left unchanged and no ack is sent.
                if (!AudioObject.UnSafeRecall)
                {
                    if ((msg.AutomationFlag == true) && (sv.AutomationSafeFlag == true))
                    {
                        return false;
                    }
                }

                // Check the type of the sv and the dta field of the message
                // and update the state var appropriately.

                switch (sv.GetType().Name)
                {
                    // Cases match the exact runtime class name, so a subclass with another name
                    // falls to the default case and is logged, and any requested ack is still
                    // sent. Bytes are read little-endian: {0x78,0x56,0x34,0x12} gives 0x12345678.
                    case "StateVarsSwitch32":
                        {
                            ((StateVarsSwitch32)sv).Data = (UInt32)(msg.DataBlock[0] |
                                ((UInt32)msg.DataBlock[1] << 8) |
                                ((UInt32)msg.DataBlock[2] << 16) | ((UInt32)msg.DataBlock[3] << 24));
                        }
                        break;
                    case "StateVarsSwitch16":
                        ((StateVarsSwitch16)sv).Data = (UInt16)(msg.DataBlock[0] | (UInt16)msg.DataBlock[1] << 8);
                        break;

                    case "StateVarsSwitch":
                        ((StateVarsSwitch)sv).Data = msg.DataBlock[0];
                        break;

                    case "StateVarsByte":
                        ((StateVarsByte)sv).Data = msg.DataBlock[0];
                        break;

                    case "StateVarsGain":
                        ((StateVarsGain)sv).Data = msg.DataFloat;
                        break;

                    case "StateVarsFreq":
                        ((StateVarsFreq)sv).Data = msg.DataFloat;
                        break;

                    case "StateVarsQ":
                        ((StateVarsQ)sv).Data = msg.DataFloat;
                        break;

                    case "StateVarsPercentage":
                        ((StateVarsPercentage)sv).Data = msg.DataFloat;
                        break;

                    case "StateVarsRatio":
                        ((StateVarsRatio)sv).Data = msg.DataFloat;
                        break;

                    case "StateVarsDegree":
                        ((StateVarsDegree)sv).Data = msg.DataFloat;
                        break;

                    case "StateVarsString":
                        ((StateVarsString)sv).Data = msg.DataString;
                        break;

                    case "StateVarsTime":
                        ((StateVarsTime)sv).Data = msg.DataFloat;
                        break;

                    case "StateVarsFloat":
                        ((StateVarsFloat)sv).Data = msg.DataFloat;
                        break;

                    case "StateVarsBlock":
                        ((StateVarsBlock)sv).Data = msg.DataBlock;
                        break;
                    default:
                        Logger.Write("Unhandled switch case!");
                        break;
                }

                // ConvertToAckMessage changes the received message in place, and that same object
                // is sent back through Parent.
                if (msg.AckFlag)
                {
                    msg.ConvertToAckMessage();
                    SendMessage(msg);
                }
            }
            catch (Exception except)
            {
                // Any failure is logged with the object name and SV id and then swallowed, and the
                // method still returns true. This includes a message that is not a DataMsg, where
                // the 'as' cast leaves msg null.
                Logger.Write(String.Format("Object: {0} SvParamID: {1}, sv: {2}", Name, message.SvParamID, sv));
                Logger.Write(String.Format("Exception {0}", except), MelriRa.Properties.ClassSettings.Default.ProcessName, 0, 0, System.Diagnostics.TraceEventType.Critical);
            }
            return (true);  // true = caller can free the message
        }

        /// <summary>
        /// This method updates a local state variable when it receives a message from the
        /// audio component. This is the message from the Audio component -
        /// Any changes to the slider or dial parameters need to be made within this method
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public virtual void DecodeMessage(Message message, AutoStateVars sv)
        {
            // The direct cast here, unlike the 'as' in the overload above, throws for a
            // non-DataMsg. That happens before the try, so the exception reaches the caller.
            DataMsg msg = (DataMsg)message;

            // Set on every call, before decoding, so a snapshot is still flagged when the decode
            // below fails.
            DeviceManager.takeSnapShot = true;

            try
            {
                // The same exact class-name matching as the StateVars overload. An unlisted name
                // writes nothing and logs nothing, but the ack is still sent.
                switch (sv.GetType().Name)
                {
                    case "AutoStateVarsSwitch":
                        // The three switch cases check for a null DataBlock; a null block logs and
                        // leaves DataFromAudio unchanged.
                        if (msg.DataBlock != null)
                        {
                            ((AutoStateVarsSwitch)sv).DataFromAudio = msg.DataBlock[0];
                        }
                        else
                        {
                            Logger.Write("AutoStateVarsSwitch  Msg.DataBlock == null", MelriRa.Properties.ClassSettings.Default.ProcessName);
                        }
                        break;

                    case "AutoStateVarsSwitch16":
                        if (msg.DataBlock != null)
                        {
                            ((AutoStateVarsSwitch16)sv).DataFromAudio = (UInt16)(msg.DataBlock[0] | (UInt16)msg.DataBlock[1] << 8);
                        }
                        else
                        {
                            Logger.Write("AutoStateVarsSwitch  Msg.DataBlock == null", MelriRa.Properties.ClassSettings.Default.ProcessName);
                        }
                        break;

                    case "AutoStateVarsSwitch32":
                        if (msg.DataBlock != null)
                        {
                            ((AutoStateVarsSwitch32)sv).DataFromAudio = (UInt32)(msg.DataBlock[0] | ((UInt32)msg.DataBlock[1] << 8) |
                                ((UInt32)msg.DataBlock[2] << 16) | ((UInt32)msg.DataBlock[3] << 24));
                        }
                        else
                        {
                            Logger.Write("AutoStateVarsSwitch  Msg.DataBlock == null", MelriRa.Properties.ClassSettings.Default.ProcessName);
                        }
                        break;

                    case "AutoStateVarsByte":
                        ((AutoStateVarsByte)sv).DataFromAudio = msg.DataBlock[0];
                        break;

                    case "AutoStateVarsGain":
                        ((AutoStateVarsGain)sv).DataFromAudio = msg.DataFloat;
                        break;

                    case "AutoStateVarsPercentage":
                        ((AutoStateVarsPercentage)sv).DataFromAudio = msg.DataFloat;
                        break;

                    case "AutoStateVarsFreq":
                        ((AutoStateVarsFreq)sv).DataFromAudio = msg.DataFloat;
                        break;

                    case "AutoStateVarsFloat":
                        ((AutoStateVarsFloat)sv).DataFromAudio = msg.DataFloat;
                        break;

                    case "AutoStateVarsQ":
                        ((AutoStateVarsQ)sv).DataFromAudio = msg.DataFloat;
                        break;

                    case "AutoStateVarsString":
                        ((AutoStateVarsString)sv).DataFromAudio = msg.DataString;
                        break;

                    case "AutoStateVarsTime":
                        ((AutoStateVarsTime)sv).DataFromAudio = msg.DataFloat;
                        break;

                    case "AutoStateVarsBlock":
                        ((AutoStateVarsBlock)sv).DataFromAudio = msg.DataBlock;
                        break;

                    case "AutoStateVarsDegree":
                        ((AutoStateVarsDegree)sv).DataFromAudio = msg.DataFloat;
                        break;
                    case "AutoStateVarsRatio":
                        ((AutoStateVarsRatio)sv).DataFromAudio = msg.DataFloat;
                        break;
                }

                // The ack goes back through Parent on the same message object, changed in place.
                if (msg.AckFlag)
                {
                    msg.ConvertToAckMessage();
                    SendMessage(msg);
                }
            }
            catch (Exception e)
            {
                // The type name is logged with the exception so the failing case can be
                // identified; nothing is rethrown.
                Logger.Write(String.Format("Exception {0} {1}", e, sv.GetType().Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        public void EcoReportData(string Message)
        {
            // Frame 1 is the caller, so the trace names the place that called EcoReportData.
            // Without debug symbols the file is empty and the line is 0.
            StackFrame StackFrame = new StackFrame(1, true);

            string FileName = StackFrame.GetFileName();
            int LineNumber = StackFrame.GetFileLineNumber();

            Console.WriteLine("TRACE: " + Message + " - File: " + FileName + "Line: " + LineNumber.ToString());

        }

        public void EcoReportError(string Message)
        {
            // Same caller-frame lookup as EcoReportData, with an "Error:" prefix.
            StackFrame StackFrame = new StackFrame(1, true);

            string FileName = StackFrame.GetFileName();
            int LineNumber = StackFrame.GetFileLineNumber();

            Console.WriteLine("Error: " + Message + " - File: " + FileName + "Line: " + LineNumber.ToString());
        }

        /// <summary>
        /// This is a virtual method. It's purpose to allow messages arriving at the ui 
        /// level to be interrogated and acted upon if necessary. This needs to be overridden
        /// to be used.
        /// </summary>
        /// <param name="message"></param>
        /// <returns>true if the message is to be deleted</returns>

        public virtual UInt16 EntryPointMessage(Message message)
        {
            return (0);  // 0 == Processed
        }

        /// <summary>
        /// this is a overload of above for dealing with messages that do not originate from the Audio Space
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public virtual UInt16 EntryPointMessage(Message message, bool custom = false)
        {
            // A call with only a message binds to the one-argument overload, because C# prefers
            // the candidate that needs no default filled in. This overload runs only when custom
            // is passed explicitly.
            return (0);  // 0 == Processed
        }

        /// <summary>
        /// An empty hook for derived classes; the base does no setup.
        /// </summary>
        public virtual void InitObject()
        {
        }

        /// <summary>
        /// A locked control ignores the surface; switches and encoders keep their own lock.
        /// </summary>
        public virtual bool IsLocked { get; set; }

        /// <summary>
        /// An empty hook, unlike restoreDefaultValues, which throws when not overridden.
        /// </summary>
        public virtual void RestoreFactoryDefaults()
        {
        }

        /// <summary>
        /// An empty hook called per state variable, with its SV id, when defaults are restored.
        /// </summary>
        public virtual void ProcessRestoreDefaultValues(UInt16 SvId, StateVars sv)
        {
        }

        /// <summary>
        /// This is a virtual method. All Objects that are able to restore thir values to factory default 
        /// must ovveride this method
        /// </summary>
        public virtual void restoreDefaultValues()
        {
            // Throws unless a derived class overrides it, so every class reached through this call
            // must supply its own version.
            throw (new Exception("Please Add restoreDefaultValues in yous class"));

        }

        public int SendMessage(Message mess)
        {
            // Returns whatever DmSendMessage returns, where 0 means processed. Parent must be
            // non-null here.
            return (Parent.DmSendMessage(mess));  // 0 = Processed
        }

        public static string ConvertDelayValueBasedOnMode(float delayval, ushort ModeVal, ref string lblDelayValueUnits)
        {
            // delayval is a count of samples at 96 kHz. ModeVal picks the display unit and writes
            // the unit label through the ref parameter. Modes 0 to 3 give samples, time, metric
            // distance and feet. Any other mode returns "No" and leaves the label untouched.
            double delayMs = delayval;
            string DelayValue;

            if (ModeVal == 0)
            {
                // Mode 0 shows the raw sample count with the default double formatting.
                DelayValue = delayMs.ToString();
                lblDelayValueUnits = "Samples";

                return DelayValue;
            }
            if (ModeVal == 1)
            {
                // Mode 1 converts samples to seconds and then picks µs or ms at 1 ms. Example: 48
                // samples is 0.0005 s, below 0.001, so it becomes 500 and returns "500.0" µs.
                // Another: 960 samples is 0.01 s, so it becomes 10 and returns "10.0" ms.
                delayMs = delayval / 96000f;

                if (delayMs < 0.001)
                {
                    delayMs *= 1000000;
                    lblDelayValueUnits = "µs";

                    // N1 gives one decimal with the separators from CultureNumberFormat. The
                    // {0:0.##} pattern then receives a string, which String.Format prints
                    // unchanged, so the N1 text is what is returned.
                    string valWithDecimal = delayMs.ToString("N1", CultureNumberFormat);
                    string DecimalVal = String.Format(CultureNumberFormat, "{0:0.##}", valWithDecimal);

                    return DecimalVal; //base 96Khz
                }
                else if (delayMs >= 0.001)
                {
                    delayMs *= 1000;
                    lblDelayValueUnits = "ms";

                    string valWithDecimal = delayMs.ToString("N1", CultureNumberFormat);
                    string DecimalVal = String.Format(CultureNumberFormat, "{0:0.##}", valWithDecimal);

                    return DecimalVal;
                }

            }
            if (ModeVal == 2)
            {
                // Mode 2 gives the distance sound covers in the delay at 340 m per second,
                // switching to mm below 1 m. Example: 960 samples is 3.4 m and returns "3.4" m.
                // Another: 96 samples is 0.34 m, so it becomes 340 and returns "340.0" mm.
                delayMs = (340 * delayval) / 96000f;

                if (delayMs >= 1)
                {
                    lblDelayValueUnits = "m";

                    string valWithDecimal = delayMs.ToString("N1", CultureNumberFormat); // to one decimal place
                    string DecimalVal = String.Format(CultureNumberFormat, "{0:0.##}", valWithDecimal);

                    return DecimalVal;
                }
                else if (delayMs < 1)
                {
                    delayMs *= 1000;
                    lblDelayValueUnits = "mm";

                    string valWithDecimal = delayMs.ToString("N1", CultureNumberFormat);
                    string DecimalVal = String.Format(CultureNumberFormat, "{0:0.##}", valWithDecimal);
                    return DecimalVal;
                }

            }
            if (ModeVal == 3)
            {
                // Mode 3 is the mode-2 distance converted to feet with two decimals. Example: 960
                // samples is 3.4 m, times 3.2808 is 11.15472, which returns "11.15".
                delayMs = (340 * delayval) / 96000f;
                lblDelayValueUnits = "ft";

                delayMs *= 3.2808;

                string valWithDecimal = delayMs.ToString("N2", CultureNumberFormat);
                string DecimalVal = String.Format(CultureNumberFormat, "{0:0.##}", valWithDecimal);

                return DecimalVal;
            }

            string StrDelayValue;

            // Any ModeVal other than 0 to 3 lands here.
            StrDelayValue = "No";

            return StrDelayValue;
        }

        /// <summary>
        /// ihis method converts auxinput from gui format to audio format. 
        /// As audio format requires '0' value to use as not selected we add 1 to gui format to make it equivalent to audio format.
        /// </summary>
        public static UInt16 ConvertAuxInputPatch(UInt16 NewPatchData)
        {
            // Only the five named sources map to 0 to 4. InputNotAssigned, and any value that is
            // not one of these, maps to the ushort value of InputNotAssigned.
            UInt16 PatchBody;

            switch ((InputAudioPatch)NewPatchData)
            {
                case InputAudioPatch.Oscillator_10Hz:
                    PatchBody = 0;
                    break;
                case InputAudioPatch.Oscillator_1kHz:
                    PatchBody = 1;
                    break;
                case InputAudioPatch.Oscillator_10KHz:
                    PatchBody = 2;
                    break;
                case InputAudioPatch.TalkBack_Mic_In:
                    PatchBody = 3;
                    break;
                case InputAudioPatch.TalkBack_Line_In:
                    PatchBody = 4;
                    break;
                case InputAudioPatch.InputNotAssigned:
                    // unchecked lets the enum value become a ushort even when its underlying value
                    // lies outside the ushort range.
                    PatchBody = unchecked((ushort)InputAudioPatch.InputNotAssigned);
                    break;
                default:
                    PatchBody = unchecked((ushort)InputAudioPatch.InputNotAssigned);
                    break;
            }
            return PatchBody;
        }

        #endregion
    }
}
