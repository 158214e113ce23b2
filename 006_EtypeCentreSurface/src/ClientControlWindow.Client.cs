/*
 * The nested Client class holds one client's MAC, name, type, permission and IP for WPF data
 * binding, and raises PropertyChanged whenever any setter runs. The constructor turns the
 * permission text into a PermissionStates value through the static ParsePermission table. If the
 * text is unknown, it only writes a console message and leaves the permission at the enum's
 * default. The image and brush getters work out their values from CType, IsAlways and CPermission,
 * so the backing fields their setters store are not what bindings read. When a listener is
 * attached and the permission becomes accepted, the matching toggle on the shared notification bar
 * is enabled and checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using System.ComponentModel;
using SharedResources;
using Cad_DataLayer;
using MelriRa;
using MindScapePiano_DataLayer;

namespace Etype_CentreSurface {
	/// <summary>
    /// Interaction logic for ClientControlWindow.xaml
    /// </summary>
    public partial class ClientControlWindow : Window, INotifyPropertyChanged {
        public class Client : INotifyPropertyChanged {
            private string clientMAC;
            private string clientName;
            private string clientType;
            private string clientTypeImage;
            private bool isAlways;
            private System.Windows.Media.Brush isAlwaysBrush;
            private PermissionStates clientPermission;
            private System.Windows.Media.Brush clientPermissionBrush;
            private string clientIP;
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// No handler can be subscribed while the constructor runs, so these setter calls raise
            /// no events and never touch the notification bar.
            /// </summary>
            public Client(string MAC, string Name, string Type, string Permission, string IP) {
                CMAC = MAC;
                CName = Name;
                CType = Type;
                PermissionStates CS;
                // The lookup is case-sensitive, so "Pending" maps to PermissionStates.Pending but
                // "pending" goes to the else branch. A null string makes TryGetValue throw.
                if (ParsePermission.TryGetValue(Permission, out CS)) {
                    CPermission = CS;  }
                else { Console.WriteLine("Invalid Permission from Client"); }   
                CIP = IP;
            }

            public string CMAC {
                get { return clientMAC; }
                set {
                    clientMAC = value;
                    NotifyUpdate("CMAC");
                }
            }

            public string CName {
                get { return clientName; }
                set {
                    clientName = value;
                    NotifyUpdate("CName");
                }
            }

            public string CType {
                get { return clientType; }
                set {
                    clientType = value;
                    NotifyUpdate("CType");
                    // The backing field changes only for the three known types and keeps its old
                    // value otherwise. The CTypeImage getter ignores this field anyway.
                    switch (value) {
                        case "IPAD": clientTypeImage = @"\images\iPad.png"; break;
                        case "CDC8-MIRROR": clientTypeImage = @"\images\CDC8 32CH ASSY-PH.png"; break;
                        case "SAM": clientTypeImage = @"\images\SAMicon.png"; break;
                    }
                }
            }

            public string CTypeImage {
                get { 
                    // Any type other than these three returns null.
                    switch(CType) {
                        case "IPAD": return @"\images\iPad.png";
                        case "CDC8-MIRROR": return @"\images\CDC8 32CH ASSY-PH.png";
                        case "SAM": return @"\images\SAMicon.png";
                        default: return null;
                    } 
                }
                set {
                    clientTypeImage = value;
                    NotifyUpdate("CTypeImage");
                }
            }

            public bool IsAlways {
                get { return isAlways; }
                set {
                    isAlways = value;
                    NotifyUpdate("IsAlways");
                    // The brush passed here only triggers the IsAlwaysBrush notification, because
                    // that getter works out the colour from isAlways again.
                    if (value) IsAlwaysBrush = Brushes.Orange;
                    else IsAlwaysBrush = Brushes.Gray;
                }
            }

            public System.Windows.Media.Brush IsAlwaysBrush {
                get { 
                    if(IsAlways) return Brushes.Orange;
                    else return Brushes.Gray;
                }
                set {
                    isAlwaysBrush = value;
                    NotifyUpdate("IsAlwaysBrush");
                }
            }

            public PermissionStates CPermission {
                get { return clientPermission; }
                set {
                    clientPermission = value;
                    NotifyUpdate("CPermission");
                    switch (value) {
                        // The two Always states write the isAlways field directly, so no IsAlways
                        // or IsAlwaysBrush notification is raised. Other states never reset it to
                        // false.
                        case PermissionStates.AlwaysAccept: 
                            // NotifyUpdate("CPermission") has already run, so listeners see the
                            // CPermission change before the CPermissionBrush change.
                            CPermissionBrush = Brushes.Lime;
                            isAlways = true;
                            break;
                        case PermissionStates.AlwaysReject:
                            CPermissionBrush = Brushes.Red;
                            isAlways = true;
                            break;
                        default: CPermissionBrush = Brushes.White; break;
                    }
                }
            }

            public System.Windows.Media.Brush CPermissionBrush {
                get { 
                    // The getter decides the colour, not the value passed to the setter. For
                    // example, Rejected gets White from the CPermission setter but reads back as
                    // Red here.
                    switch(CPermission) {
                        case PermissionStates.Accepted: return Brushes.Lime;
                        case PermissionStates.Rejected: return Brushes.Red;
                        case PermissionStates.AlwaysAccept: return Brushes.Lime;
                        case PermissionStates.AlwaysReject: return Brushes.Red;
                        default: return Brushes.White;
                    }
                }
                set {
                    clientPermissionBrush = value;
                    NotifyUpdate("CPermissionBrush");
                }
            }

            public string CIP {
                get { return clientIP; }
                set {
                    clientIP = value;
                    NotifyUpdate("CIP");
                }
            }

            private void NotifyUpdate(string fieldName) {
                if (PropertyChanged != null) {
                    // This side effect runs only when a listener is attached, and only for the
                    // CPermission notification.
                    if (fieldName == "CPermission") {
                        if (CPermission == PermissionStates.Accepted || CPermission == PermissionStates.AlwaysAccept) {
                            switch (CType) {
                                // CentreSurfaceDm.DM is a static instance shared by every Client,
                                // so each accepted client turns on its type's toggle for the whole
                                // window. Unknown types change nothing, and a later rejection does
                                // not turn the toggle off here.
                                case "IPAD": CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsEnabled = true; CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsChecked = true; break;
                                case "CDC8-MIRROR": CentreSurfaceDm.DM.notifactionBar.Mirror.IsEnabled = true; CentreSurfaceDm.DM.notifactionBar.Mirror.IsChecked = true; break;
                                case "SAM": CentreSurfaceDm.DM.notifactionBar.SAM.IsEnabled = true; CentreSurfaceDm.DM.notifactionBar.SAM.IsChecked = true; break;
                            }
                        }
                    }
                    // The event is raised after any notification bar update, so handlers see the
                    // toggles already set.
                    PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
                }
            }
        }

        /// <summary>
        /// This table is static and shared by every Client. Each key spells its enum member's name
        /// exactly.
        /// </summary>
        private static Dictionary<string, PermissionStates> ParsePermission = new Dictionary<string, PermissionStates>() {
            { "Any", PermissionStates.Any },
            { "None", PermissionStates.None },
            { "List", PermissionStates.List },
            { "Pending", PermissionStates.Pending },
            { "Accepted", PermissionStates.Accepted },
            { "Rejected", PermissionStates.Rejected },
            { "AlwaysAccept", PermissionStates.AlwaysAccept },
            { "AlwaysReject", PermissionStates.AlwaysReject }
        };
    }

}
