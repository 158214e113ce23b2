/*
 * Models one client entry shown in the client control window: its MAC, name, type, IP and
 * permission state. Each setter raises PropertyChanged so that WPF bindings refresh. The
 * constructor turns the permission text into a PermissionStates value through the shared lookup
 * table. The image and brush properties compute their values from CType, IsAlways and CPermission
 * on every read, so their setters serve only to raise change notices. When a client's permission
 * becomes Accepted or AlwaysAccept, raising that notice also enables and checks the matching
 * toggle on the notification bar of CentreSurfaceDm.DM.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.ComponentModel;
using MelriRa;
using System.Runtime.CompilerServices;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Window to control clients that are permitted to access surface_audio_mixer.
    /// </summary>
    public partial class ClientControlWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Maps the permission text a client sends to its enum value. Keys match the enum member
        /// names exactly and, with the default string comparer, case-sensitively, so "accepted" is
        /// not found.
        /// </summary>
        static Dictionary<string, PermissionStates> ParsePermission = new Dictionary<string, PermissionStates>{
            { "Any", PermissionStates.Any},
            { "None", PermissionStates.None},
            { "List", PermissionStates.List},
            { "Pending", PermissionStates.Pending},
            { "Accepted", PermissionStates.Accepted},
            { "Rejected", PermissionStates.Rejected},
            { "AlwaysAccept", PermissionStates.AlwaysAccept},
            { "AlwaysReject", PermissionStates.AlwaysReject}
        };  // Parses Strings of Client Permissions to ENUM

		public class Client : INotifyPropertyChanged
        {
            // Implement INotifyPropertyChanged events
            public event PropertyChangedEventHandler PropertyChanged;

            // Client Fields
            private string clientMAC;
            private string clientName;
            private string clientType;
            /// <summary>
            /// Written by the CType and CTypeImage setters, but the CTypeImage getter does not read
            /// it; the path is derived from CType instead.
            /// </summary>
            private string clientTypeImage;
            private bool isAlways;
            /// <summary>
            /// Stored by the IsAlwaysBrush setter, but the getter picks the brush from IsAlways and
            /// never reads this field.
            /// </summary>
            private Brush isAlwaysBrush;
            private PermissionStates clientPermission;
            /// <summary>
            /// Stored by the CPermissionBrush setter, but the getter derives the brush from
            /// CPermission and never reads this field.
            /// </summary>
            private Brush clientPermissionBrush;
            private string clientIP;

            /// <summary>
            /// Constructor for Client class
            /// </summary>
            /// <param name="MAC">MAC Address of client</param>
            /// <param name="Name">Name of Client</param>
            /// <param name="Type">Client Type, IPAD, CDC8-MIRROR or SAM</param>
            /// <param name="Permission">Is client permitted</param>
            /// <param name="IP">Ip address of the particular client.</param>
            public Client(string MAC, string Name, string Type, string Permission, string IP)
            {
                // No handler can be attached while the constructor runs, so these assignments
                // raise no events and never touch the notification bar.
                CMAC = MAC;
                CName = Name;
                CType = Type;
                PermissionStates outPermission;
                // An unknown string, such as a lowercase name, leaves CPermission at the enum's
                // default value and only writes a console message. A null string makes TryGetValue
                // throw ArgumentNullException.
                if (ParsePermission.TryGetValue(Permission, out outPermission))
                    CPermission = outPermission;
                else
                    Console.WriteLine("Invalid Permission from Client");
                CIP = IP;
            }
            public string CMAC
            {
                get { return clientMAC; }
                set
                {
                    clientMAC = value;
                    NotifyUpdate("CMAC");
                }
            }
            public string CName
            {
                get { return clientName; }
                set
                {
                    clientName = value;
                    NotifyUpdate("CName");
                }
            }
            public string CType
            {
                get { return clientType; }
                set
                {
                    clientType = value;
                    NotifyUpdate("CType");

                    // Types other than the three listed leave the stored image path unchanged. No
                    // CTypeImage notice is raised here, but the CTypeImage getter recomputes the
                    // path from CType on each read.
                    switch (value) 
                    {
                        case "IPAD":
                            clientTypeImage = @"\images\iPad.png";
                            break;
                        case "CDC8-MIRROR":
                            clientTypeImage = @"\images\CDC8 32CH ASSY-PH.png";
                            break;
                        case "SAM":
                            clientTypeImage = @"\images\SAMicon.png";
                            break;
                    }
                }
            }
            public string CTypeImage
            {
                get
                {
                    // Recomputed from CType on every read; any other type, including null, yields
                    // null.
                    switch (this.CType)
                    {
                        case "IPAD":
                            return @"\images\iPad.png";
                        case "CDC8-MIRROR":
                            return @"\images\CDC8 32CH ASSY-PH.png";
                        case "SAM":
                            return @"\images\SAMicon.png";
                        default:
                            return null;
                    }
                }
                set
                {
                    clientTypeImage = value;
                    NotifyUpdate("CTypeImage");
                }
            }
            public bool IsAlways
            {
                get { return isAlways; }
                set
                {
                    isAlways = value;
                    NotifyUpdate("IsAlways");
                    // The brush is set through its property so that an IsAlwaysBrush notice is
                    // raised and bindings re-read the getter, which itself picks Orange or Gray
                    // from IsAlways.
                    if (value)
                        IsAlwaysBrush = Brushes.Orange;
                    else
                        IsAlwaysBrush = Brushes.Gray;
                }
            }
            public Brush IsAlwaysBrush
            {
                get 
                {
                    // Orange marks a client with a standing decision; Gray marks every other
                    // client.
                    if (IsAlways)
                        return Brushes.Orange;
                    else
                        return Brushes.Gray;
                }
                set
                {
                    isAlwaysBrush = value;
                    NotifyUpdate("IsAlwaysBrush");
                }
            }
            public PermissionStates CPermission
            {
                get { return clientPermission; }
                set
                {
                    clientPermission = value;
                    NotifyUpdate("CPermission");

                    // Example: setting AlwaysReject raises CPermission, then raises
                    // CPermissionBrush through that setter, then sets the isAlways field directly,
                    // which raises no IsAlways notice. Moving to a state without "Always" stores
                    // White and does not clear isAlways. The brush getter still returns Lime or
                    // Red from CPermission.
                    switch (value)
                    {
                        case PermissionStates.AlwaysAccept:
                            CPermissionBrush = Brushes.Lime;
                            isAlways = true;
                            break;
                        case PermissionStates.AlwaysReject:
                            CPermissionBrush = Brushes.Red;
                            isAlways = true;
                            break;
                        default:
                            CPermissionBrush = Brushes.White;
                            break;
                    }
                }
            }
            public Brush CPermissionBrush
            {
                get
                {
                    // Accepted and AlwaysAccept show Lime, Rejected and AlwaysReject show Red, and
                    // every other state shows White.
                    switch (CPermission)
                    {
                        case PermissionStates.Accepted:
                            return Brushes.Lime;
                        case PermissionStates.Rejected:
                            return Brushes.Red;
                        case PermissionStates.AlwaysAccept:
                            return Brushes.Lime;
                        case PermissionStates.AlwaysReject:
                            return Brushes.Red;
                        default:
                            return Brushes.White;
                    }
                }
                set 
                {
                    clientPermissionBrush = value;
                    NotifyUpdate("CPermissionBrush");
                }
            }
            public string CIP
            {
                get { return clientIP; }
                set
                {
                    clientIP = value;
                    NotifyUpdate("CIP");
                }
            }


            /// <summary>
            /// Update the property
            /// </summary>
            /// <param name="fieldName">Name of property to update</param>
            private void NotifyUpdate(string fieldName)
            {
                // With no subscribers nothing runs at all: neither the event nor the notification
                // bar side effect.
                if (PropertyChanged != null)
                {
                    // This runs after the setter has stored the new value, so CPermission already
                    // reads the incoming state. Example: a CDC8-MIRROR client moving to Accepted
                    // enables and checks the Mirror toggle. Other types or other states change no
                    // toggle, and nothing here disables a toggle.
                    if (fieldName == "CPermission" && (CPermission == PermissionStates.Accepted || CPermission == PermissionStates.AlwaysAccept))
                    {
                        switch (CType)
                        {
                            case "IPAD":
                                CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsEnabled = true;
                                CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsChecked = true;
                                break;
                            case "CDC8-MIRROR":
                                CentreSurfaceDm.DM.notifactionBar.Mirror.IsEnabled = true;
                                CentreSurfaceDm.DM.notifactionBar.Mirror.IsChecked = true;
                                break;
                            case "SAM":
                                CentreSurfaceDm.DM.notifactionBar.SAM.IsEnabled = true;
                                CentreSurfaceDm.DM.notifactionBar.SAM.IsChecked = true;
                                break;
                        }
                    }

                    // The bar update above runs before this event, so handlers see the toggle
                    // already enabled.
                    PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
                }
            }
        }
    }
}
