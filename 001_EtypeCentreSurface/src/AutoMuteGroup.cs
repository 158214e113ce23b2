/*
 * Static tables for the two mute-group automation classes, read by their constructors and link
 * routines. At construction, each SvIdInitTable row with a type the constructor handles becomes
 * one state variable, stored in SvMap under its AutoSvID. When ActivateAssignments runs, each
 * ChannelLinkData row becomes one link. Column 0 is passed as the first value to SingleAudioLink,
 * AddAssignment and SubscribeTo. Column 1 is the local state variable id, which the bulk-message
 * overloads also use as the SvMap key.
 */
using Galritra.Messages;

using Galritra.Objects;

using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;
using MelriRa;

using Galritra;

using SharedResources;


namespace Etype_CentreSurface
{
    public partial class AutoMuteGroupCtlObj : AutomationSurfaceObject
    {
        /// <summary>
        /// Eight rows, so each of the controller's link loops runs eight times. Example: row {3, 2}
        /// yields SingleAudioLink(3, Handle, 2), and in the bulk overload it also calls
        /// SvMap[2].SubscribeTo(3, ...). Each column-1 value, 2 to 9, needs an SvMap entry, or that
        /// overload's lookup gives null before SubscribeTo is called.
        /// </summary>
        public static ushort[,] ChannelLinkData ={   {3, 2},   
                                                       {4, 3},
                                                       {5, 4},
                                                       {6, 5},
                                                       {7, 6},
                                                       {8, 7},
                                                       {9, 8},
                                                       {10, 9}
                                                        };
        
        /// <summary>
        /// Eight rows whose first arguments, 2 to 9, equal the link table's column-1 values above.
        /// The second argument is cast to AutoStateVarsTypes to choose the constructor's switch
        /// case, so with 4 in every row all eight build the same state variable class.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable = { 
                     new cSvDataTable(2,
                                        4,
                                        "MuteGrp1Sv",
                                        cSvDataTable.AUTOMATIONTYPE_ASSIGNMENTS,
                                        true),
                     new cSvDataTable(3,
                                        4,
                                        "MuteGrp2Sv",
                                        cSvDataTable.AUTOMATIONTYPE_ASSIGNMENTS,
                                         true),
                    new cSvDataTable(4,
                                        4,
                                        "MuteGrp3Sv",
                                        cSvDataTable.AUTOMATIONTYPE_ASSIGNMENTS,
                                         true),
                    new cSvDataTable(5,
                                        4,
                                        "MuteGrp4Sv",
                                        cSvDataTable.AUTOMATIONTYPE_ASSIGNMENTS,
                                        true),
                    new cSvDataTable(6,
                                        4,
                                        "MuteGrp5Sv",
                                        cSvDataTable.AUTOMATIONTYPE_ASSIGNMENTS,
                                        true),
                    new cSvDataTable(7,
                                        4,
                                        "MuteGrp6Sv",
                                        cSvDataTable.AUTOMATIONTYPE_ASSIGNMENTS,
                                        true),
                    new cSvDataTable(8,
                                        4,
                                        "MuteGrp7Sv",
                                        cSvDataTable.AUTOMATIONTYPE_ASSIGNMENTS,
                                        true),
                    new cSvDataTable(9,
                                        4,
                                        "MuteGrp8Sv",
                                        cSvDataTable.AUTOMATIONTYPE_ASSIGNMENTS,
                                        true)
            };

   }


    public partial class AutoMuteGrouplObj : AutomationSurfaceObject
    {
        /// <summary>
        /// Three rows per mute-group object. Column 1 holds 0, 2 and 1, the same values as the
        /// first arguments of the three init rows below but in a different order. Row order here
        /// sets the order in which links are added, not the key order.
        /// </summary>
        public static ushort[,] ChannelLinkData ={   {1, 0},
                                                       {0, 2},
                                                       {2, 1}
                                                        };
        
        /// <summary>
        /// The three rows carry different type values (10, 6 and 4), so each mute group gets state
        /// variables of different classes. A row whose type casts to AutoSvBlock also has its two
        /// transfer buffers allocated by the constructor.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable = { 
                     new cSvDataTable(0,
                                        10,
                                        "MuteAssignementBlock",
                                        cSvDataTable.AUTOMATIONTYPE_ASSIGNMENTS,
                                        true),
                     new cSvDataTable(2,
                                        6,
                                        "MuteName",
                                        cSvDataTable.AUTOMATIONTYPE_ASSIGNMENTS,
                                         true),
                    new cSvDataTable(1,
                                        4,
                                        "MuteAssignChannelInd",
                                        cSvDataTable.AUTOMATIONTYPE_ASSIGNMENTS,
                                         true)
            };

   }
}
