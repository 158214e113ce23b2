/*
 * Drives the notification bar's three client-type controls (remote, SAM, mirror) from the current
 * contents of ClientList on each timer tick. A non-empty list makes a pass over the clients that
 * shows each type present and sets its toggle's checked state, either from the window-wide
 * Permission or, failing that, from each client's own CPermission. That pass also records per-type
 * pending and connected flags. A second stage uses those flags to blink a type's toggle while
 * Permission is List and one of its clients is pending. An empty list hides every control and
 * stops the timer.
 */
using CentreSurfaceDm;
using SharedResources;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using WinForms = System.Windows.Forms;

namespace Etype_CentreSurface
{
    public partial class ClientControlWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        private void ClientBlinkTimer_Tick(object sender, object e)
        {
            // Only a non-empty list runs the per-client pass; the else branch hides every control
            // regardless of type.
            if (((ItemsControl)ClientList).Items.Count > 0)
            {
                // All six flags are cleared and rebuilt from scratch on every tick, so a client
                // that left the list or changed state since the last tick no longer counts as
                // pending or connected.
                SAMsPending = false;
                RemotesPending = false;
                MirrorsPending = false;
                SAMsConnected = false;
                RemotesConnected = false;
                MirrorsConnected = false;

                // The loop walks a List copy of the items taken before it starts, not the live
                // ItemCollection.
                foreach (Client c in ((ItemsControl)this.ClientList).Items.Cast<Client>().ToList())
                {
                    // Only these three CType strings are handled; a client of any other type
                    // changes nothing on the bar.
                    switch (c.CType)
                    {
                        case "IPAD":
                            DM.notifactionBar.RemoteButton.Visibility = Visibility.Visible;
                            DM.notifactionBar.RemoteButton.IsHitTestVisible = true;
                            DM.notifactionBar.GalritraRemote.Visibility = Visibility.Visible;

                            // The window-wide Permission takes precedence: Request forces the
                            // toggle checked and None forces it unchecked, and in both cases the
                            // client's CPermission is never read and no flag is set. With several
                            // clients of one type, the last one in the list decides IsChecked,
                            // while the flags only ever go from false to true.
                            if (Permission == PermissionStates.Request)
                            {
                                DM.notifactionBar.GalritraRemote.IsChecked = true;
                            }
                            else if (Permission == PermissionStates.None)
                            {
                                DM.notifactionBar.GalritraRemote.IsChecked = false;
                            }
                            else if (c.CPermission == PermissionStates.Accepted || c.CPermission == PermissionStates.AlwaysAccept)
                            {
                                RemotesConnected = true;
                                DM.notifactionBar.GalritraRemote.IsChecked = true;
                            }
                            else if (c.CPermission == PermissionStates.Pending)
                            {
                                RemotesPending = true;
                            }
                            else if (c.CPermission == PermissionStates.AlwaysReject)
                            {
                                // An AlwaysReject client re-enables the toggle, which a blink tick
                                // may have left disabled, and shows it unchecked.
                                DM.notifactionBar.GalritraRemote.IsEnabled = true;
                                DM.notifactionBar.GalritraRemote.IsChecked = false;
                            }

                            break;
                        // Same decision chain as the IPAD branch, applied to the SAM controls and
                        // the SAM flags.
                        case "SAM":
                            DM.notifactionBar.SAMButton.Visibility = Visibility.Visible;
                            DM.notifactionBar.SAMButton.IsHitTestVisible = true;
                            DM.notifactionBar.SAM.Visibility = Visibility.Visible;

                            if (Permission == PermissionStates.Request)
                            {
                                DM.notifactionBar.SAM.IsChecked = true;
                            }
                            else if (Permission == PermissionStates.None)
                            {
                                DM.notifactionBar.SAM.IsChecked = false;
                            }
                            else if (c.CPermission == PermissionStates.Accepted || c.CPermission == PermissionStates.AlwaysAccept)
                            {
                                SAMsConnected = true;
                                DM.notifactionBar.SAM.IsChecked = true;
                            }
                            else if (c.CPermission == PermissionStates.Pending)
                            {
                                SAMsPending = true;
                            }
                            else if (c.CPermission == PermissionStates.AlwaysReject)
                            {
                                DM.notifactionBar.SAM.IsEnabled = true;
                                DM.notifactionBar.SAM.IsChecked = false;
                            }

                            break;
                        // Same decision chain as the IPAD branch, applied to the mirror controls
                        // and the mirror flags.
                        case "CDC8-MIRROR":
                            DM.notifactionBar.MirrorButton.Visibility = Visibility.Visible;
                            DM.notifactionBar.MirrorButton.IsHitTestVisible = true;
                            DM.notifactionBar.Mirror.Visibility = Visibility.Visible;

                            if (Permission == PermissionStates.Request)
                            {
                                DM.notifactionBar.Mirror.IsChecked = true;
                            }
                            else if (Permission == PermissionStates.None)
                            {
                                DM.notifactionBar.Mirror.IsChecked = false;
                            }
                            else if (c.CPermission == PermissionStates.Accepted || c.CPermission == PermissionStates.AlwaysAccept)
                            {
                                MirrorsConnected = true;
                                DM.notifactionBar.Mirror.IsChecked = true;
                            }
                            else if (c.CPermission == PermissionStates.Pending)
                            {
                                MirrorsPending = true;
                            }
                            else if (c.CPermission == PermissionStates.AlwaysReject)
                            {
                                DM.notifactionBar.Mirror.IsEnabled = true;
                                DM.notifactionBar.Mirror.IsChecked = false;
                            }

                            break;
                    }
                }

                // A type with no client left in the list is hidden the same way as for an empty list.
                if (!((ItemsControl)ClientList).Items.Cast<Client>().Any(c => c.CType == "IPAD"))
                {
                    DM.notifactionBar.RemoteButton.Visibility = Visibility.Hidden;
                    DM.notifactionBar.RemoteButton.IsHitTestVisible = false;
                    DM.notifactionBar.GalritraRemote.Visibility = Visibility.Hidden;
                }

                if (!((ItemsControl)ClientList).Items.Cast<Client>().Any(c => c.CType == "SAM"))
                {
                    DM.notifactionBar.SAMButton.Visibility = Visibility.Hidden;
                    DM.notifactionBar.SAMButton.IsHitTestVisible = false;
                    DM.notifactionBar.SAM.Visibility = Visibility.Hidden;
                }

                if (!((ItemsControl)ClientList).Items.Cast<Client>().Any(c => c.CType == "CDC8-MIRROR"))
                {
                    DM.notifactionBar.MirrorButton.Visibility = Visibility.Hidden;
                    DM.notifactionBar.MirrorButton.IsHitTestVisible = false;
                    DM.notifactionBar.Mirror.Visibility = Visibility.Hidden;
                }

                // Blinking runs only while Permission is List and at least one SAM is pending. If
                // a SAM is also connected, the loop has just set IsChecked to true (unless a later
                // AlwaysReject SAM cleared it), so in practice IsEnabled drives the flip. A
                // disabled toggle becomes enabled and checked, and an enabled one becomes disabled
                // and unchecked, so the state alternates on every tick.
                if (SAMsPending && Permission == PermissionStates.List)
                {
                    if (SAMsConnected)
                    {
                        if (DM.notifactionBar.SAM.IsChecked == false || DM.notifactionBar.SAM.IsEnabled == false)
                        {
                            DM.notifactionBar.SAM.IsEnabled = true;
                            DM.notifactionBar.SAM.IsChecked = true;
                        }
                        else
                        {
                            DM.notifactionBar.SAM.IsEnabled = false;
                            DM.notifactionBar.SAM.IsChecked = false;
                        }
                    }
                    else
                    {
                        // With no connected SAM the toggle stays unchecked and only IsEnabled
                        // alternates: enabled on one tick goes to disabled, then back to enabled
                        // on the next.
                        DM.notifactionBar.SAM.IsChecked = false;

                        if (DM.notifactionBar.SAM.IsEnabled == false)
                        {
                            DM.notifactionBar.SAM.IsEnabled = true;
                        }
                        else
                        {
                            DM.notifactionBar.SAM.IsEnabled = false;
                        }
                    }
                }
                else if (SAMsConnected)
                {
                    DM.notifactionBar.SAM.IsEnabled = true;
                }

                // The same blink rules as for SAM, applied to the GalritraRemote toggle with the
                // remote flags.
                if (RemotesPending && Permission == PermissionStates.List)
                {
                    if (RemotesConnected)
                    {
                        if (DM.notifactionBar.GalritraRemote.IsChecked == false || DM.notifactionBar.GalritraRemote.IsEnabled == false)
                        {
                            DM.notifactionBar.GalritraRemote.IsEnabled = true;
                            DM.notifactionBar.GalritraRemote.IsChecked = true;
                        }
                        else
                        {
                            DM.notifactionBar.GalritraRemote.IsEnabled = false;
                            DM.notifactionBar.GalritraRemote.IsChecked = false;
                        }
                    }
                    else
                    {
                        DM.notifactionBar.GalritraRemote.IsChecked = false;

                        if (DM.notifactionBar.GalritraRemote.IsEnabled == false)
                        {
                            DM.notifactionBar.GalritraRemote.IsEnabled = true;
                        }
                        else
                        {
                            DM.notifactionBar.GalritraRemote.IsEnabled = false;
                        }
                    }
                }
                else if (RemotesConnected)
                {
                    DM.notifactionBar.GalritraRemote.IsEnabled = true;
                }

                // The same blink rules again, for the Mirror toggle with the mirror flags.
                if (MirrorsPending && Permission == PermissionStates.List)
                {
                    if (MirrorsConnected)
                    {
                        if (DM.notifactionBar.Mirror.IsChecked == false || DM.notifactionBar.Mirror.IsEnabled == false)
                        {
                            DM.notifactionBar.Mirror.IsEnabled = true;
                            DM.notifactionBar.Mirror.IsChecked = true;
                        }
                        else
                        {
                            DM.notifactionBar.Mirror.IsEnabled = false;
                            DM.notifactionBar.Mirror.IsChecked = false;
                        }
                    }
                    else
                    {
                        DM.notifactionBar.Mirror.IsChecked = false;

                        if (DM.notifactionBar.Mirror.IsEnabled == false)
                        {
                            DM.notifactionBar.Mirror.IsEnabled = true;
                        }
                        else
                        {
                            DM.notifactionBar.Mirror.IsEnabled = false;
                        }
                    }
                }
                else if (MirrorsConnected)
                {
                    DM.notifactionBar.Mirror.IsEnabled = true;
                }
            }
            else
            {
                // With no clients at all, every button and toggle is hidden and the buttons stop
                // taking hits, the same result the per-type hiding above gives for a single absent
                // type.
                DM.notifactionBar.RemoteButton.Visibility = Visibility.Hidden;
                DM.notifactionBar.RemoteButton.IsHitTestVisible = false;

                DM.notifactionBar.MirrorButton.Visibility = Visibility.Hidden;
                DM.notifactionBar.MirrorButton.IsHitTestVisible = false;

                DM.notifactionBar.SAMButton.Visibility = Visibility.Hidden;
                DM.notifactionBar.SAMButton.IsHitTestVisible = false;

                DM.notifactionBar.GalritraRemote.Visibility = Visibility.Hidden;
                DM.notifactionBar.Mirror.Visibility = Visibility.Hidden;
                DM.notifactionBar.SAM.Visibility = Visibility.Hidden;

                // The controls are hidden before StopTimer is called, so the bar is already in its
                // empty state when ticking is told to end; this is the only path in the handler
                // that calls it.
                StopTimer();
            }
        }
    }
}
