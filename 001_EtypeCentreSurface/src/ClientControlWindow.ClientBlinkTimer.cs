/*
 * On each timer tick, syncs the notification bar's three device groups (remote, SAM and mirror)
 * with the clients now in ClientList. Each group's button and toggle are shown while at least one
 * client of that type is listed, and hidden otherwise. Under the window's List permission mode, a
 * group with a pending client blinks: each tick flips the toggle's IsEnabled, and its IsChecked
 * too when an accepted client of that type is present. The six pending/connected flags are shared
 * fields that are rebuilt on every tick, and an empty list hides everything and stops the timer.
 */
using System.Linq;

namespace Etype_CentreSurface
{
    public partial class ClientControlWindow : System.Windows.Window, System.ComponentModel.INotifyPropertyChanged, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// The sender and event arguments are not read. The only state carried from one tick to the
        /// next is the toggles' own IsChecked and IsEnabled values, which is what makes the blink
        /// alternate.
        /// </summary>
        private void ClientBlinkTimer_Tick(object sender, object e)
        {
            // A non-empty list takes the full refresh path. An empty one goes to the else branch,
            // which hides all controls and stops the timer.
            if (ClientList.Items.Count > 0)
            {
                // The flags are cleared first so that they describe only the clients listed at
                // this tick. They are set only when Permission is neither Any nor None.
                SAMsPending = false;
                RemotesPending = false;
                MirrorsPending = false;
                SAMsConnected = false;
                RemotesConnected = false;
                MirrorsConnected = false;
                // The loop works over a list copy of the items, and Cast throws if an item is not
                // a Client. Clients of the same type write to the same toggle, so the last one
                // wins its IsChecked. For example, an Accepted iPad followed by an AlwaysReject
                // iPad leaves the toggle unchecked while RemotesConnected is still true.
                foreach (var X in ClientList.Items.Cast<Client>().ToList())
                {
                    // Device types that match no case are ignored. The match is exact and
                    // case-sensitive. Buttons are shown here; a type with no device left is
                    // hidden below.
                    switch (X.CType)
                    {
                        case "IPAD":
                            CentreSurfaceDm.DM.notifactionBar.RemoteButton.Visibility = System.Windows.Visibility.Visible;
                            CentreSurfaceDm.DM.notifactionBar.RemoteButton.IsHitTestVisible = true;
                            CentreSurfaceDm.DM.notifactionBar.GalritraRemote.Visibility = System.Windows.Visibility.Visible;
                            // The global Any or None mode fixes the checked state of every listed
                            // device and skips the per-client checks. In those modes no flag is
                            // set, so nothing blinks.
                            if (Permission == PermissionStates.Any)
                                CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsChecked = true;
                            else if (Permission == PermissionStates.None)
                                CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsChecked = false;
                            else if (X.CPermission == PermissionStates.Accepted ||
                                X.CPermission == PermissionStates.AlwaysAccept)
                            {
                                // Marks that at least one remote is accepted, which the blink
                                // below uses to decide whether the toggle swings between checked
                                // and unchecked.
                                RemotesConnected = true;
                                CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsChecked = true;
                            }
                            else if (X.CPermission == PermissionStates.Pending)
                                RemotesPending = true;
                            else if (X.CPermission == PermissionStates.AlwaysReject)
                            {
                                // Re-enabling here keeps a rejected device's toggle from staying
                                // greyed out after an earlier blink left it disabled.
                                CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsEnabled = true;
                                CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsChecked = false;
                            }
                            break;
                        // The SAM case follows the same rules as the iPad case, writing to the SAM
                        // controls and the SAM flags.
                        case "SAM":
                            CentreSurfaceDm.DM.notifactionBar.SAMButton.Visibility = System.Windows.Visibility.Visible;
                            CentreSurfaceDm.DM.notifactionBar.SAMButton.IsHitTestVisible = true;
                            CentreSurfaceDm.DM.notifactionBar.SAM.Visibility = System.Windows.Visibility.Visible;
                            if (Permission == PermissionStates.Any)
                                CentreSurfaceDm.DM.notifactionBar.SAM.IsChecked = true;
                            else if (Permission == PermissionStates.None)
                                CentreSurfaceDm.DM.notifactionBar.SAM.IsChecked = false;
                            else if (X.CPermission == PermissionStates.Accepted ||
                                X.CPermission == PermissionStates.AlwaysAccept)
                            {
                                SAMsConnected = true;
                                CentreSurfaceDm.DM.notifactionBar.SAM.IsChecked = true;
                            }
                            else if (X.CPermission == PermissionStates.Pending)
                                SAMsPending = true;
                            else if (X.CPermission == PermissionStates.AlwaysReject)
                            {
                                CentreSurfaceDm.DM.notifactionBar.SAM.IsEnabled = true;
                                CentreSurfaceDm.DM.notifactionBar.SAM.IsChecked = false;
                            }
                            break;
                        // The mirror case follows the same rules again, writing to the Mirror
                        // controls and the mirror flags.
                        case "CDC8-MIRROR":
                            CentreSurfaceDm.DM.notifactionBar.MirrorButton.Visibility = System.Windows.Visibility.Visible;
                            CentreSurfaceDm.DM.notifactionBar.MirrorButton.IsHitTestVisible = true;
                            CentreSurfaceDm.DM.notifactionBar.Mirror.Visibility = System.Windows.Visibility.Visible;
                            if (Permission == PermissionStates.Any)
                                CentreSurfaceDm.DM.notifactionBar.Mirror.IsChecked = true;
                            else if (Permission == PermissionStates.None)
                                CentreSurfaceDm.DM.notifactionBar.Mirror.IsChecked = false;
                            else if (X.CPermission == PermissionStates.Accepted ||
                                X.CPermission == PermissionStates.AlwaysAccept)
                            {
                                MirrorsConnected = true;
                                CentreSurfaceDm.DM.notifactionBar.Mirror.IsChecked = true;
                            }
                            else if (X.CPermission == PermissionStates.Pending)
                                MirrorsPending = true;
                            else if (X.CPermission == PermissionStates.AlwaysReject)
                            {
                                CentreSurfaceDm.DM.notifactionBar.Mirror.IsEnabled = true;
                                CentreSurfaceDm.DM.notifactionBar.Mirror.IsChecked = false;
                            }
                            break;
                    }
                }
                // A type with no device left in the list is hidden, as for an empty list.
                if (!ClientList.Items.Cast<Client>().Any(c => c.CType == "IPAD"))
                {
                    CentreSurfaceDm.DM.notifactionBar.RemoteButton.Visibility = System.Windows.Visibility.Hidden;
                    CentreSurfaceDm.DM.notifactionBar.RemoteButton.IsHitTestVisible = false;
                    CentreSurfaceDm.DM.notifactionBar.GalritraRemote.Visibility = System.Windows.Visibility.Hidden;
                }
                if (!ClientList.Items.Cast<Client>().Any(c => c.CType == "SAM"))
                {
                    CentreSurfaceDm.DM.notifactionBar.SAMButton.Visibility = System.Windows.Visibility.Hidden;
                    CentreSurfaceDm.DM.notifactionBar.SAMButton.IsHitTestVisible = false;
                    CentreSurfaceDm.DM.notifactionBar.SAM.Visibility = System.Windows.Visibility.Hidden;
                }
                if (!ClientList.Items.Cast<Client>().Any(c => c.CType == "CDC8-MIRROR"))
                {
                    CentreSurfaceDm.DM.notifactionBar.MirrorButton.Visibility = System.Windows.Visibility.Hidden;
                    CentreSurfaceDm.DM.notifactionBar.MirrorButton.IsHitTestVisible = false;
                    CentreSurfaceDm.DM.notifactionBar.Mirror.Visibility = System.Windows.Visibility.Hidden;
                }
                // Blinking only happens in List mode, where each client is approved on its own and
                // at least one SAM is still waiting.
                if (SAMsPending && Permission == PermissionStates.List)
                {
                    if (SAMsConnected)
                    {
                        // The loop above has already set IsChecked to true this tick for an
                        // accepted SAM, so the alternation rests on IsEnabled. Tick one starts
                        // enabled and ends disabled and unchecked. Tick two starts disabled and
                        // ends enabled and checked, and the cycle repeats. A later AlwaysReject
                        // SAM can also leave IsChecked false, which sends this tick to the enable
                        // branch.
                        if (CentreSurfaceDm.DM.notifactionBar.SAM.IsChecked == false || CentreSurfaceDm.DM.notifactionBar.SAM.IsEnabled == false)
                        {
                            CentreSurfaceDm.DM.notifactionBar.SAM.IsEnabled = true;
                            CentreSurfaceDm.DM.notifactionBar.SAM.IsChecked = true;
                        }
                        else
                        {
                            CentreSurfaceDm.DM.notifactionBar.SAM.IsEnabled = false;
                            CentreSurfaceDm.DM.notifactionBar.SAM.IsChecked = false;
                        }
                    }
                    else
                    {
                        // With nothing accepted, the toggle stays unchecked and only greys in and
                        // out, one state per tick.
                        CentreSurfaceDm.DM.notifactionBar.SAM.IsChecked = false;
                        if (CentreSurfaceDm.DM.notifactionBar.SAM.IsEnabled == false)
                            CentreSurfaceDm.DM.notifactionBar.SAM.IsEnabled = true;
                        else
                            CentreSurfaceDm.DM.notifactionBar.SAM.IsEnabled = false;
                    }
                }
                // Once nothing is pending, an accepted device's toggle is enabled again after the
                // blink.
                else if (SAMsConnected)
                    CentreSurfaceDm.DM.notifactionBar.SAM.IsEnabled = true;
                // The remote toggle uses the same blink scheme as the SAM toggle, driven by
                // RemotesPending and RemotesConnected.
                if (RemotesPending && Permission == PermissionStates.List)
                {
                    if (RemotesConnected)
                    {
                        if (CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsChecked == false || CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsEnabled == false)
                        {
                            CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsEnabled = true;
                            CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsChecked = true;
                        }
                        else
                        {
                            CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsEnabled = false;
                            CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsChecked = false;
                        }
                    }
                    else
                    {
                        CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsChecked = false;
                        if (CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsEnabled == false)
                            CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsEnabled = true;
                        else
                            CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsEnabled = false;
                    }
                }
                else if (RemotesConnected)
                    CentreSurfaceDm.DM.notifactionBar.GalritraRemote.IsEnabled = true;
                // The mirror toggle uses the same blink scheme, driven by MirrorsPending and
                // MirrorsConnected.
                if (MirrorsPending && Permission == PermissionStates.List)
                {
                    if (MirrorsConnected)
                    {
                        if (CentreSurfaceDm.DM.notifactionBar.Mirror.IsChecked == false || CentreSurfaceDm.DM.notifactionBar.Mirror.IsEnabled == false)
                        {
                            CentreSurfaceDm.DM.notifactionBar.Mirror.IsEnabled = true;
                            CentreSurfaceDm.DM.notifactionBar.Mirror.IsChecked = true;
                        }
                        else
                        {
                            CentreSurfaceDm.DM.notifactionBar.Mirror.IsEnabled = false;
                            CentreSurfaceDm.DM.notifactionBar.Mirror.IsChecked = false;
                        }
                    }
                    else
                    {
                        CentreSurfaceDm.DM.notifactionBar.Mirror.IsChecked = false;
                        if (CentreSurfaceDm.DM.notifactionBar.Mirror.IsEnabled == false)
                            CentreSurfaceDm.DM.notifactionBar.Mirror.IsEnabled = true;
                        else
                            CentreSurfaceDm.DM.notifactionBar.Mirror.IsEnabled = false;
                    }
                }
                else if (MirrorsConnected)
                    CentreSurfaceDm.DM.notifactionBar.Mirror.IsEnabled = true;
            }
            else
            {
                // With no clients, every button and toggle is hidden and the buttons stop taking
                // hits. IsChecked and IsEnabled are left as the last tick set them.
                CentreSurfaceDm.DM.notifactionBar.RemoteButton.Visibility   = System.Windows.Visibility.Hidden;
                CentreSurfaceDm.DM.notifactionBar.RemoteButton.IsHitTestVisible = false;
                CentreSurfaceDm.DM.notifactionBar.MirrorButton.Visibility   = System.Windows.Visibility.Hidden;
                CentreSurfaceDm.DM.notifactionBar.MirrorButton.IsHitTestVisible = false;
                CentreSurfaceDm.DM.notifactionBar.SAMButton.Visibility      = System.Windows.Visibility.Hidden;
                CentreSurfaceDm.DM.notifactionBar.SAMButton.IsHitTestVisible    = false;
                CentreSurfaceDm.DM.notifactionBar.GalritraRemote.Visibility    = System.Windows.Visibility.Hidden;
                CentreSurfaceDm.DM.notifactionBar.Mirror.Visibility         = System.Windows.Visibility.Hidden;
                CentreSurfaceDm.DM.notifactionBar.SAM.Visibility            = System.Windows.Visibility.Hidden;
                // Stopping here ends the ticks while nothing is listed, so this hide step runs
                // once per empty spell rather than every interval.
                StopTimer();
            }
        }
    }
}
