/*
 * Translates user-option SV IDs to and from the forms the rest of the program uses: an element
 * name, a WPF Color, a button label and a pair of switch-driver colours. All tables are static
 * dictionaries keyed by the ushort value of a UserOption member. The two reverse maps are built
 * from their forward maps by static initializers, which run in textual order. Lookups from an SV
 * ID accept any boxed numeric value through a runtime cast. On a miss, some lookups log through
 * the Enterprise Library Logger and some do not, and each returns null, zero or a default value.
 * Two default layouts list option names as strings, and GoToNameButton turns a go-to target string
 * into a display label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Reflection;
using SharedResources;
using System.Windows.Media;


namespace Galritra.Objects
{
    public class UserOptionDataObj
    {
        /// <summary>
        /// given a a full node string, return just theattribute nsme and associatedd data
        /// </summary>
        public void GetDatanNamefromString(string FromFileName, out string name, out int Data)
        {
            // The whole string must be one well-formed XML element, or Parse throws. For example,
            // "<FXWindow_UserOption Data=\"5\" />" gives name "FXWindow_UserOption" and Data 5.
            XElement element = XElement.Parse(FromFileName);
            name = ("");
            Data = (0);
            name = element.Name.ToString();
            // If the Data attribute is missing, .Value is read on null and throws. Text that is
            // not a number in 0 to 65535 makes ToUInt16 throw, so Data always ends up in that
            // range.
            Data = (UInt16)Convert.ToUInt16((element.Attribute("Data").Value));
        }
        #region translation tables
        
        static public string GetNameFromSvid(object svid)
        {
           // The cast through dynamic is bound at run time, so a boxed UserOption member, a ushort
           // or an int all convert. An argument that cannot convert fails here rather than at
           // compile time.
           ushort TempSVID = (UInt16)(dynamic)svid;
           string cnc;
           if (!SVIDtoNameMap.TryGetValue(TempSVID, out cnc))
           {
               System.Diagnostics.Debug.Assert(true, "Missing entry from User Option -> SV table");
               Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(null),
          "Missing entry from User Option -> SV table"));
           }
           // On a miss, cnc is null, so the caller receives null after the log line has been
           // written.
           return cnc;
        }
        static public object GetSvidFromName(string elementName)
        {
            ushort TempSVID;
            if (!NametoSvid.TryGetValue(elementName, out TempSVID))
            {
                System.Diagnostics.Debug.Assert(true, "Missing entry from User Option -> SV table");
                return (null);
            }
            // Returns a boxed ushort on success and null on a miss, so callers must test for null
            // before unboxing.
            return (TempSVID);
        }
        static public Color GetColorFromSvid(object svid)
        {
            ushort TempSVID = (UInt16)(dynamic)svid;
            Color cnc;
            if (!SVIDtoColourMap.TryGetValue(TempSVID, out cnc))
            {
                System.Diagnostics.Debug.Assert(true, "Missing entry from User Option -> SV table");
            }
            // On a miss, the result is the default Color value, and nothing is logged.
            return cnc;
        }
        static public string GetButtonNameFromSvid(object svid)
        {
            ushort TempSVID = (UInt16)(dynamic)svid;
            string cnc;
            if (!SVIDtoButtonNameMap.TryGetValue(TempSVID, out cnc))
            {
                System.Diagnostics.Debug.Assert(true, "Missing entry from User Option -> SV table");
                // A miss returns null without logging, unlike the reverse lookup below.
                return (null);
            }
            return cnc;
        }

        /// <summary>
        /// Keys are the exact labels from SVIDtoButtonNameMap, including their spaces, so "Go To "
        /// with its trailing space matches but "Go To" does not.
        /// </summary>
        static public object GetSvidFromButtonName(string elementName)
        {
            ushort TempSVID;
            if (!ButtonNametoSvid.TryGetValue(elementName, out TempSVID))
            {
                System.Diagnostics.Debug.Assert(true, "Missing entry from User Option -> SV table");
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(null),
          "Missing entry from User Option -> SV table"));
                
            }
            // On a miss, TryGetValue leaves TempSVID at 0 and the miss is logged. The caller
            // therefore gets a boxed 0 and cannot tell it from a real SV ID of 0.
            return TempSVID;
        }

        /// <summary>
        /// Each entry is a two-element array. Entries made with new SwitchColours[2] hold two
        /// default, zero-valued members.
        /// </summary>
        static public SwitchDrv.SwitchColours[] GetSwitchDrvColorFromSvid(object svid)
        {
            ushort TempSVID = (UInt16)(dynamic)svid;
            SwitchDrv.SwitchColours[] cnc;
            if (!SVIDtoSwitchDrvColourMap.TryGetValue(TempSVID, out cnc))
            {
                System.Diagnostics.Debug.Assert(true, "Missing entry from User Option -> SV table");
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(null),
          "Missing entry from User Option -> SV table"));
            }
            // Returns the array stored in the dictionary itself, so a caller that writes into it
            // changes the result of every later lookup for that SV ID. A miss returns null after
            // logging.
            return cnc;
        }

    
     
        /// <summary>
        /// The collection initializer throws if two UserOption members share a value, and that
        /// failure makes every member of this class unusable. NametoSvid just below is built from
        /// this map, and static initializers run in textual order, so it must stay after this map.
        /// A repeated name here would make ToDictionary throw during type initialization. These
        /// names are the ones the default startup arrays use.
        /// </summary>
        private static Dictionary<UInt16, string> SVIDtoNameMap = new Dictionary<UInt16, string>()
        {
            { (ushort)UserOption.MuteGroup1, "MuteGroup1_UserOption" },
            { (ushort)UserOption.MuteGroup2, "MuteGroup2_UserOption" },
            { (ushort)UserOption.MuteGroup3, "MuteGroup3_UserOption" },
            { (ushort)UserOption.MuteGroup4, "MuteGroup4_UserOption" },
            { (ushort)UserOption.MuteGroup5, "MuteGroup5_UserOption" },
            { (ushort)UserOption.MuteGroup6, "MuteGroup6_UserOption" },
            { (ushort)UserOption.MuteGroup7, "MuteGroup7_UserOption" },
            { (ushort)UserOption.MuteGroup8, "MuteGroup8_UserOption" },
            { (ushort)UserOption.GlobalDelay, "GlobalDelay_UserOption" },
            { (ushort)UserOption.FXWindow,   "FXWindow_UserOption"},
            { (ushort)UserOption.GlobalInputB,   "GlobalInputB_UserOption"},
            { (ushort)UserOption.LayerWindow,   "LayerWnd_UserOption"},
            { (ushort)UserOption.FastVcaLeft,   "FastVcaLeft_UserOption"},
            { (ushort)UserOption.FastVcaRight,   "FastVcaRight_UserOption"},
            { (ushort)UserOption.talkBackMainBus, "TalktoBus_UserOption" },
            { (ushort)UserOption.talkBackAllMainBusses, "TalktoBuses_UserOption" },
            { (ushort)UserOption.PacketToolWavesL, "WavesLarge_UserOption" },                                                  
            { (ushort)UserOption.PacketToolWavesS, "WavesSmall_UserOption" },
            { (ushort)UserOption.Dummy, "Dummy_UserOption" },
            { (ushort)UserOption.Flip, "FlipButton_UserOption"},
            { (ushort)UserOption.Last, "LastButton_UserOption"},
            { (ushort)UserOption.Next, "NextButton_UserOption"},
            { (ushort)UserOption.GoToConsole, "GoTo_UserOption"},
        };

        /// <summary>
        /// Map to find the SVID name from various forms of the same svid
        /// </summary>
        private static Dictionary<string, UInt16> NametoSvid =
            SVIDtoNameMap.ToDictionary(x => x.Value, x => x.Key);

        /// <summary>
        /// Each ColorConverter call parses its hex string once, during type initialization. A
        /// malformed string would throw there.
        /// </summary>
        private static Dictionary<UInt16, Color> SVIDtoColourMap = new Dictionary<UInt16, Color>()
        {
         { (ushort)UserOption.MuteGroup1,    Colors.Red },
         { (ushort)UserOption.MuteGroup2,    Colors.Red },
         { (ushort)UserOption.MuteGroup3,    Colors.Red },
         { (ushort)UserOption.MuteGroup4,    Colors.Red },
         { (ushort)UserOption.MuteGroup5,    Colors.Red },
         { (ushort)UserOption.MuteGroup6,    Colors.Red },
         { (ushort)UserOption.MuteGroup7,    Colors.Red },
         { (ushort)UserOption.MuteGroup8,    Colors.Red },
         { (ushort)UserOption.GlobalDelay,   (Color)new ColorConverter().ConvertFrom("#FF622FAC")},
         { (ushort)UserOption.FXWindow,       (Color)new ColorConverter().ConvertFrom("#FF622FAC")},
         { (ushort)UserOption.GlobalInputB,   (Color)new ColorConverter().ConvertFrom("#FFFFFF00")},
         { (ushort)UserOption.LayerWindow,    (Color)new ColorConverter().ConvertFrom("#FFFDEB00")},
         { (ushort)UserOption.FastVcaLeft,    (Color)new ColorConverter().ConvertFrom("#FFB9FF00")},
         { (ushort)UserOption.FastVcaRight,   (Color)new ColorConverter().ConvertFrom("#FFB9FF00")},
         { (ushort)UserOption.talkBackMainBus,(Color)new ColorConverter().ConvertFrom("#FFFF00FF")},
         { (ushort)UserOption.talkBackAllMainBusses,(Color)new ColorConverter().ConvertFrom("#FFFF00FF")},
         { (ushort)UserOption.PacketToolWavesL,   (Color)new ColorConverter().ConvertFrom("#FF265096")},
         { (ushort)UserOption.PacketToolWavesS,   (Color)new ColorConverter().ConvertFrom("#FF265096")},
         { (ushort)UserOption.Dummy,   Colors.Black},
         { (ushort)UserOption.Flip,   Colors.DimGray},
         { (ushort)UserOption.Last, Colors.Red},
         { (ushort)UserOption.Next, Colors.LimeGreen},
         { (ushort)UserOption.GoToConsole, (Color)new ColorConverter().ConvertFrom("#FFA28CD1")},

    };

        /// <summary>
        /// Every label must be distinct, because ButtonNametoSvid inverts this map with
        /// ToDictionary. Dummy's label is two spaces and GoToConsole's is "Go To " with a trailing
        /// space.
        /// </summary>
        private static Dictionary<UInt16, string> SVIDtoButtonNameMap = new Dictionary<UInt16, string>()
        {
       { (ushort)UserOption.MuteGroup1,"Mute Group 1" },
       { (ushort)UserOption.MuteGroup2,"Mute Group 2" },
       { (ushort)UserOption.MuteGroup3,"Mute Group 3" },
       { (ushort)UserOption.MuteGroup4,"Mute Group 4" },
       { (ushort)UserOption.MuteGroup5,"Mute Group 5" },
       { (ushort)UserOption.MuteGroup6,"Mute Group 6" },
       { (ushort)UserOption.MuteGroup7,"Mute Group 7" },
       { (ushort)UserOption.MuteGroup8,"Mute Group 8" },
        { (ushort)UserOption.GlobalDelay,"Global Delay" },
        { (ushort)UserOption.FXWindow,   "FX Window"},
        { (ushort)UserOption.GlobalInputB,   "Global Input B"},
        { (ushort)UserOption.LayerWindow,   "User Layer Window"},
        { (ushort)UserOption.FastVcaLeft,   "Fast Vca Left Surface"},
        { (ushort)UserOption.FastVcaRight,   "Fast Vca Right Surface"},
       { (ushort)UserOption.talkBackMainBus,"Talk to Bus" },
       { (ushort)UserOption.talkBackAllMainBusses,"Talk to Busses" },
       { (ushort)UserOption.PacketToolWavesL,"Waves L" },                                                  
       { (ushort)UserOption.PacketToolWavesS,"Waves S" },
       { (ushort)UserOption.Dummy, "  " },
        { (ushort)UserOption.Flip, "Flip"},
        { (ushort)UserOption.Last, "Previous Cue"},
        { (ushort)UserOption.Next, "Next Cue"},
        { (ushort)UserOption.GoToConsole, "Go To "},
    };
        /// <summary>
        /// Must stay after SVIDtoButtonNameMap, for the same textual-order reason as NametoSvid.
        /// </summary>
        private static Dictionary<string, UInt16> ButtonNametoSvid =
            SVIDtoButtonNameMap.ToDictionary(x => x.Value, x => x.Key);

        /// <summary>
        /// translate from selectable UO svid to GALRITRA::SWITCH_DRV::SWITCH_COLOURS
        /// </summary>

        static  private Dictionary<UInt16, SwitchDrv.SwitchColours []> SVIDtoSwitchDrvColourMap = new Dictionary<UInt16, SwitchDrv.SwitchColours []>()
        {
        { (ushort)UserOption.MuteGroup1,    new SwitchDrv.SwitchColours[] {   SwitchDrv.SwitchColours.WHITE , SwitchDrv.SwitchColours.RED }},
       { (ushort)UserOption.MuteGroup2,    new SwitchDrv.SwitchColours[] {   SwitchDrv.SwitchColours.WHITE , SwitchDrv.SwitchColours.RED }},
       { (ushort)UserOption.MuteGroup3,    new SwitchDrv.SwitchColours[] {   SwitchDrv.SwitchColours.WHITE , SwitchDrv.SwitchColours.RED }},
       { (ushort)UserOption.MuteGroup4,    new SwitchDrv.SwitchColours[] {   SwitchDrv.SwitchColours.WHITE , SwitchDrv.SwitchColours.RED }},
       { (ushort)UserOption.MuteGroup5,    new SwitchDrv.SwitchColours[] {   SwitchDrv.SwitchColours.WHITE , SwitchDrv.SwitchColours.RED }},
       { (ushort)UserOption.MuteGroup6,    new SwitchDrv.SwitchColours[] {   SwitchDrv.SwitchColours.WHITE , SwitchDrv.SwitchColours.RED }},
       { (ushort)UserOption.MuteGroup7,    new SwitchDrv.SwitchColours[] {   SwitchDrv.SwitchColours.WHITE , SwitchDrv.SwitchColours.RED }},
       { (ushort)UserOption.MuteGroup8,    new SwitchDrv.SwitchColours[] {   SwitchDrv.SwitchColours.WHITE , SwitchDrv.SwitchColours.RED }},
       { (ushort)UserOption.GlobalDelay,  new SwitchDrv.SwitchColours[] {   SwitchDrv.SwitchColours.BLUE ,  SwitchDrv.SwitchColours.OFF }},
       { (ushort)UserOption.FXWindow,  new SwitchDrv.SwitchColours[] {   SwitchDrv.SwitchColours.BLUE ,  SwitchDrv.SwitchColours.WHITE }},
       { (ushort)UserOption.GlobalInputB,  new SwitchDrv.SwitchColours[] {  SwitchDrv.SwitchColours.YELLOW ,  SwitchDrv.SwitchColours.WHITE }},
       { (ushort)UserOption.LayerWindow,  new SwitchDrv.SwitchColours[] {  SwitchDrv.SwitchColours.YELLOW ,  SwitchDrv.SwitchColours.WHITE }},
       { (ushort)UserOption.FastVcaLeft,  new SwitchDrv.SwitchColours[] {   SwitchDrv.SwitchColours.GREEN ,  SwitchDrv.SwitchColours.WHITE }},
       { (ushort)UserOption.FastVcaRight,  new SwitchDrv.SwitchColours[] {  SwitchDrv.SwitchColours.GREEN ,  SwitchDrv.SwitchColours.WHITE }},
       { (ushort)UserOption.talkBackMainBus, new SwitchDrv.SwitchColours[] {  SwitchDrv.SwitchColours.PINK , SwitchDrv.SwitchColours.WHITE }},
       { (ushort)UserOption.talkBackAllMainBusses, new SwitchDrv.SwitchColours[] { SwitchDrv.SwitchColours.PINK , SwitchDrv.SwitchColours.WHITE }},
       { (ushort)UserOption.PacketToolWavesL, new SwitchDrv.SwitchColours[] { SwitchDrv.SwitchColours.CYAN  , SwitchDrv.SwitchColours.WHITE}},
       { (ushort)UserOption.PacketToolWavesS, new SwitchDrv.SwitchColours[] { SwitchDrv.SwitchColours.CYAN  , SwitchDrv.SwitchColours.WHITE}},
       { (ushort)UserOption.Dummy, new SwitchDrv.SwitchColours[2] },
       { (ushort)UserOption.Flip, new SwitchDrv.SwitchColours[2] },
       { (ushort)UserOption.Last, new SwitchDrv.SwitchColours[] { SwitchDrv.SwitchColours.RED , SwitchDrv.SwitchColours.RED }},
       { (ushort)UserOption.Next, new SwitchDrv.SwitchColours[] { SwitchDrv.SwitchColours.GREEN, SwitchDrv.SwitchColours.GREEN }},
       { (ushort)UserOption.GoToConsole, new SwitchDrv.SwitchColours[2] },
    };

        /// <summary>
        /// Entries in "GoTo_UserOption,target" form carry a go-to target after the comma. One entry
        /// is the number NumUserOptions written as a string, not an option name. The other entries
        /// are names from SVIDtoNameMap, with Dummy_UserOption filling the remaining slots.
        /// </summary>
        public static string[] DefaultStartupCDC5 = new string[]{                              
         "GoTo_UserOption,Chan0", "GoTo_UserOption,Chan16", "GoTo_UserOption,Chan32", "GoTo_UserOption,Bus3",
         "GoTo_UserOption,Bus16", "GoTo_UserOption,LCR0", "GoTo_UserOption,Mon30", 
                  ((int) UserOption.NumUserOptions).ToString(), "LastButton_UserOption","NextButton_UserOption",                            
         "MuteGroup1_UserOption", "MuteGroup2_UserOption", "MuteGroup3_UserOption", "MuteGroup4_UserOption",
         "MuteGroup5_UserOption", "MuteGroup6_UserOption", "MuteGroup7_UserOption", "MuteGroup8_UserOption", 
         "GlobalDelay_UserOption", "FXWindow_UserOption", "Dummy_UserOption",  
         "Dummy_UserOption", "Dummy_UserOption", "Dummy_UserOption", "Dummy_UserOption", 
         "Dummy_UserOption", "Dummy_UserOption",  "Dummy_UserOption", "Dummy_UserOption",
         "Dummy_UserOption", "Dummy_UserOption", "Dummy_UserOption", "Dummy_UserOption", 
         "Dummy_UserOption", "Dummy_UserOption", "Dummy_UserOption", "Dummy_UserOption",
         "Dummy_UserOption", "Dummy_UserOption", "Dummy_UserOption", 
                            };

        /// <summary>
        /// default startup when command line 'default' is issued.
        /// </summary>
        public static string[] DefaultStartup = new string[]{
                             "MuteGroup1_UserOption", "MuteGroup2_UserOption", "MuteGroup3_UserOption", "MuteGroup4_UserOption",
                             "MuteGroup5_UserOption", "MuteGroup6_UserOption", "MuteGroup7_UserOption", "MuteGroup8_UserOption",
                             "MuteGroup1_UserOption", "MuteGroup2_UserOption", "MuteGroup3_UserOption", "MuteGroup4_UserOption",
                             "MuteGroup5_UserOption", "MuteGroup6_UserOption", "MuteGroup7_UserOption", "MuteGroup8_UserOption"
                            };
        /// <summary>
        /// Turns a target such as "Chan16" or "Bus3" into a display label. The checks run in order
        /// LCR, Mon, Chan, Bus, and the first substring found wins.
        /// </summary>
        static public string GoToNameButton(string GotoData)
        {
            // An empty string is returned as it is. A null argument passes this test and then
            // throws at the first Contains call.
            if (GotoData != "")
            {
                if (GotoData.Contains("LCR"))
                {
                    GotoData = "LCR";//No channel number for LCR
                }
                else if (GotoData.Contains("Mon"))
                {
                    GotoData = "Monitors"; //No channel number for Mon
                }
                else if (GotoData.Contains("Chan"))
                {
                    // All digits anywhere in the string are joined and parsed, and the channel
                    // shown is that number plus one, so "GoTo_UserOption,Chan16" gives "Chan 17".
                    // A string with "Chan" but no digits makes ToInt16 throw on the empty text,
                    // and more than 32767 overflows.
                    int ChanNumber = System.Convert.ToInt16(new string(GotoData.Where(Char.IsDigit).ToArray()));
                    GotoData = ("Chan " + System.Convert.ToString(ChanNumber + 1));
                }
                else if (GotoData.Contains("Bus"))
                {
                    int ChanNumber = System.Convert.ToInt16(new string(GotoData.Where(Char.IsDigit).ToArray()));
                    // The bus shown is the parsed number minus two, so "Bus3" gives "Bus 1" and
                    // "Bus16" gives "Bus 14".
                    GotoData = ("Bus " + System.Convert.ToString(ChanNumber - 2));
                }
            }
            // A string that matches none of the four substrings comes back unchanged.
            return (GotoData);
        }
     
        #endregion
    }
}
