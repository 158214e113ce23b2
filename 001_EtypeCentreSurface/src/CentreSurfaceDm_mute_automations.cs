/*
 * Reacts to state-variable changes on the centre surface. It reports the second rack's type to the
 * notification bar, publishes a connected USB key and its export folder, opens and closes the mute
 * group and delay group setup windows, and turns remote cue commands into hardware events or show
 * model edits. Mute setup runs in two steps: the state-variable handler records whether to open or
 * close the window, then queues MyMuteFunction on the dispatcher, which does the window work on
 * the UI thread. Opening the mute, delay group or VCA setup window closes the other two, and it
 * resets the assigned master attribute view to bus master edit.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Ionic.Zip;
using Etype_CentreSurface;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;

using ITouch = System.Windows.Forms;
using System.Collections.Generic;

using Galritra;
using Galritra.Data;
using System.Windows.Resources;
using EcoIndependentWindows;
using Etype_CentreSurface.ViewModel;
using System.Windows.Controls.Primitives;
using Etype_CentreSurface.Properties;
using MelriRa.Properties;
using Etype_CentreSurface.EventArgs;
using System.Linq;
using Galritra.Objects;

using Galritra.Objects.StateVariablesIds;
using NetModule = Galritra.Objects.BaseObject;
using CentreStateVarIds = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;
using CentreHardwareEventIds = Galritra.Objects.BaseObject.HardwareEventIds;
using CentreSurfaceObject = Galritra.Objects.SurfaceObject;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {
	#region UI Functions
		/// <summary>
		/// Compares the rack 2 state variable with the cached value and only updates the
		/// notification bar when it differs. Each known rack type maps to a code: 32x16 to 1, MADI
		/// to 2, 64x48 to 3, AES to 4 and Dante to 5. Any other value maps to 0, reported as not
		/// present. While notifactionBar is null nothing happens and the cache is left as it was,
		/// so the change is still reported once the bar exists.
		/// </summary>
		private void Rack2Present_Function(object sender, SvEventArgs e)
		{
			if (notifactionBar != null)
			{
				if (Rack2Present != (Rack2PresentSv.Data))
				{
					switch ((eMegCommsRackTypes)Rack2PresentSv.Data)
					{
						case eMegCommsRackTypes.kDalrivik_32x16:
							{
								Console.WriteLine("Rack 2 DALRIVIK 32x16");
								notifactionBar.UpdateConnections(Rack: 1, RackType: 1);
								break;
							}
						case eMegCommsRackTypes.kMadi:
							{
								Console.WriteLine("Rack 2 DALRIVIK MADI");
								notifactionBar.UpdateConnections(Rack: 1, RackType: 2);
								break;
							}
						case eMegCommsRackTypes.kDalrivik_64x48:
							{
								Console.WriteLine("Rack 2 DALRIVIK 64x48");
								notifactionBar.UpdateConnections(Rack: 1, RackType: 3);
								break;
							}
						case eMegCommsRackTypes.kDalrivik_Aes:
							{
								Console.WriteLine("Rack 2 DALRIVIK AES");
								notifactionBar.UpdateConnections(Rack: 1, RackType: 4);
								break;
							}
						case eMegCommsRackTypes.Dalrivik_Dante:
							{
								Console.WriteLine("Rack 2 DALRIVIK Dante");
								notifactionBar.UpdateConnections(Rack: 1, RackType: 5);
								break;
							}
						default:
							{
								Console.WriteLine("Rack 2 NOT Present");
								notifactionBar.UpdateConnections(Rack: 1, RackType: 0);
								break;
							}

					}
					// The cache is updated only after the bar has been told, so a repeated event
					// with the same type triggers no further update.
					Rack2Present = Rack2PresentSv.Data;
				}
			}
		}

		/// <summary>
		/// Publishes the USB key name as the volume label, or as the drive letter plus a colon when
		/// the label is empty (for example "E" becomes "E:"). It then looks for the export folder
		/// at the drive root. An empty letter or a drive that is not ready changes nothing. Any
		/// exception is logged with the method name and line instead of being thrown.
		/// </summary>
		private void MonitorUsbKey(string usbDriveLetter)
		{
            try {
                if (usbDriveLetter != string.Empty)
                {
                    var usbConnectedDrive = new DriveInfo(usbDriveLetter);
                    if (usbConnectedDrive.IsReady)
                    {
                        string driveName;
                        if (usbConnectedDrive.VolumeLabel == string.Empty)
                            driveName = usbDriveLetter + ":";
                        else driveName = usbConnectedDrive.VolumeLabel;
                        SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.UsbKeyConnected, driveName, true);


                        // The folder is kept in a field. When it exists, observers receive it and
                        // it is watched for changes; otherwise the with-folder variable is
                        // cleared.
                        usbGalritraExportsFolder = new DirectoryInfo(Path.Combine(usbConnectedDrive.RootDirectory.FullName, UsbImportExport.GalritraExportFolderName));

                        if (usbGalritraExportsFolder.Exists)
                        {
                            UpdateUsbKeyObservers(usbGalritraExportsFolder);
                            WatchForFolderChanges(usbGalritraExportsFolder);
                        }
                        else
                        {
                            // An empty string marks a key that has no export folder.
                            SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.UsbKeyConnectedWithGalritraFolder, string.Empty, true);
                        }
                    }
                }
            }
            catch(Exception ex) {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", 
                    MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }
		}

		/// <summary>
		/// Acts only while audio is running. When mute is enabled, a switch value of 1 means open,
		/// and the large and small screen mute setup switches are first reset to 0. When mute is
		/// disabled, only the group setup off switch is cleared.
		/// </summary>
		private void MuteSetup_Function(object sender, SvEventArgs e)
		{
			if (AudioRunningFlag)
			{
				if (DM.CentreScreenStatus.MuteEnabled)
				{
					// This field is read later by MyMuteFunction when the queued call runs, so a
					// second event arriving before then overwrites the decision.
					muteWndCreate = GetSwitchValue(e.SvId) == 1;
					if (muteWndCreate)
					{
						if (GetSwitchValue(CentreStateVarIds.MuteSetupLargeScreen) == 1)
						{
							SetSwitchValue(CentreStateVarIds.MuteSetupLargeScreen, 0);
						}
						if (GetSwitchValue(CentreStateVarIds.MuteSetupSmallScreen) == 1)
						{
							SetSwitchValue(CentreStateVarIds.MuteSetupSmallScreen, 0);
						}
					}

					Logger.Write(muteWndCreate ? "MuteSetup_Function In " : "MuteSetup_Function Out",
					MelriRa.Properties.ClassSettings.Default.ProcessName);
					Dispatcher.BeginInvoke(new MuteFunctionCaller(MyMuteFunction));// this is for UI access (UI has to be in main thread)
				}
				else
				{
					if (GetSwitchValue(CentreStateVarIds.MuteGroupSetupOff) == 1)
					{
						SetSwitchValue(CentreStateVarIds.MuteGroupSetupOff, 0);
					}
				}
			}
		}

		/// <summary>
		/// On open, the window is built once and reused, with the AssignVCA control wired in mute
		/// group mode. Every open shows it topmost on the left screen, tags it and closes the VCA
		/// and delay group windows along with their test child. On close, the test child is closed,
		/// the tag is cleared, both assignment sets are deactivated and the field is nulled.
		/// </summary>
		private void MyMuteFunction()
			{
				if (muteWndCreate)
				{
					if (muteSetupWindow == null)
					{
						muteSetupWindow = VcaSetupWindowIW.Create(
							VcaSetupWindowIW.VCAMuteType.MuteGroup,
							MyDeviceManager.AssignVCA,
							this,
							CentreHardwareEventIds.ClearAllMuteGroups,
                            Strings.MuteGroupsSetup,
							INT_MuteSetupLeftMargin);
						// Setting -1 clears the VCA controller selection before the state-variable
						// ids are mapped to the window.
						MyDeviceManager.AssignVCA.SelectedVCAControllerIndex = -1;
						MyDeviceManager.AssignVCA.MapSVIdsToWndObjMap(muteSetupWindow, AssignVCAObjIW.WindowsModes.MuteGroupSetup);

						MyDeviceManager.AssignVCA.CreateAssignementSetForVCAObj(MyDeviceManager.AssignVCA.Name);

						muteSetupWindow.SetupControl = MyDeviceManager.AssignVCA;
						MyDeviceManager.busesSetupWnd.ResetCurrentControl();

						muteSetupWindow.PropertyChanged += MUTE_STATE_LISTEN;
					}
					muteSetupWindow.Show();
					muteSetupWindow.Topmost = true;
					muteSetupWindow.IsOnLeftScreen = true;
					muteSetupWindow.Activate();
					string r;
					// TryGetValue leaves r null when the map has no entry, so the tag then becomes
					// null.
					HardwareEventMap.TryGetValue(CentreHardwareEventIds.ProVideoMute,out r);
					muteSetupWindow.Tag = r;

					// Close VCA Setup Window
					if (vcaSetupWindow != null)
					{
						if (vcaSetupWindow.test != null)
						{
							vcaSetupWindow.test.Close();
						}
						vcaSetupWindow.Close();
						vcaSetupWindow = null;
					}
					// Close Delay Group Setup Window
					if (DelayGroupSetupWindow != null)
					{
						if (DelayGroupSetupWindow.test != null)
						{
							DelayGroupSetupWindow.test.Close();
						}
						DelayGroupSetupWindow.Close();
						DelayGroupSetupWindow = null;
					}

					// resets current onscreen mixerpot for both mute and main_mix windows
					StateVars u;
					SvMap.TryGetValue(CentreStateVarIds.AssignedDynamicMasterAttributeView, out u);
					((StateVarsSwitch)u).Data = ((byte)MixingCentreController.BelowMasterSelect.BusMasterEdit);
					// Subscribers are notified only after Data is written, so they read the bus
					// master edit view.
					u.NotifySubscriber();
				}
				else
				{
					if (muteSetupWindow != null)
					{

						if (muteSetupWindow.test != null)
						{
							muteSetupWindow.test.Close();
						}

						muteSetupWindow.Tag = null;
                        if (MyDeviceManager.AssignVCA.AssChannelIpVCAObj != null)
                            MyDeviceManager.AssignVCA.AssChannelIpVCAObj.DeActivateSet();
                        if (MyDeviceManager.AssignVCA.AssChannelIpMuteObj != null)
                            MyDeviceManager.AssignVCA.AssChannelIpMuteObj.DeActivateSet();
                        muteSetupWindow.Close();
						// Nulling the field makes the next open build and wire a new window
						// instead of showing a closed one.
						muteSetupWindow = null;
					}
				}
			}

		/// <summary>
		/// Works like MyMuteFunction for delay groups, driven by DelayGroupWndCreate. It uses delay
		/// group mode, a left margin of 40 and the tag mapped to the delay group hardware event.
		/// Opening it closes the VCA and mute setup windows.
		/// </summary>
		private void MyDelayGroupFunction()
		{
			if (DelayGroupWndCreate)
			{
				if (DelayGroupSetupWindow == null)
				{
                    DelayGroupSetupWindow = VcaSetupWindowIW.Create(
							VcaSetupWindowIW.VCAMuteType.DelayGroup,
							MyDeviceManager.AssignVCA,
							this,
                            CentreHardwareEventIds.ClearAllMuteGroups,
                            Strings.DelayGroupsSetup,
							40);
					MyDeviceManager.AssignVCA.SelectedVCAControllerIndex = -1;
                    MyDeviceManager.AssignVCA.MapSVIdsToWndObjMap(DelayGroupSetupWindow, AssignVCAObjIW.WindowsModes.DelayGroupSetup);

					MyDeviceManager.AssignVCA.CreateAssignementSetForVCAObj(MyDeviceManager.AssignVCA.Name);

					DelayGroupSetupWindow.SetupControl = MyDeviceManager.AssignVCA;
                    MyDeviceManager.busesSetupWnd.ResetCurrentControl();

                    DelayGroupSetupWindow.PropertyChanged += DELAYGROUP_STATE_LISTEN;
                }
                    DelayGroupSetupWindow.Show();
					DelayGroupSetupWindow.Topmost = true;
					DelayGroupSetupWindow.IsOnLeftScreen = true;
					DelayGroupSetupWindow.Activate();
				string r;
				HardwareEventMap.TryGetValue(CentreHardwareEventIds.DelayGroup, out r);
				DelayGroupSetupWindow.Tag = r;

				// Close VCA Setup Window
				if (vcaSetupWindow != null)
				{
					if (vcaSetupWindow.test != null)
					{
						vcaSetupWindow.test.Close();
					}
					vcaSetupWindow.Close();
					vcaSetupWindow = null;
				}
				// Close Mute Setup Window
				if (muteSetupWindow != null)
				{
					if (muteSetupWindow.test != null)
					{
						muteSetupWindow.test.Close();
					}
					muteSetupWindow.Close();
					muteSetupWindow = null;
				}

				// resets current onscreen mixerpot for both mute and main_mix windows
				StateVars u;
				SvMap.TryGetValue(CentreStateVarIds.AssignedDynamicMasterAttributeView, out u);
				((StateVarsSwitch)u).Data = ((byte)MixingCentreController.BelowMasterSelect.BusMasterEdit);
				u.NotifySubscriber();
			}
			else
			{
				if (DelayGroupSetupWindow != null)
				{

					if (DelayGroupSetupWindow.test != null)
					{
						DelayGroupSetupWindow.test.Close();
					}

					DelayGroupSetupWindow.Tag = null;
                    if (MyDeviceManager.AssignVCA.AssChannelIpVCAObj != null)
                        MyDeviceManager.AssignVCA.AssChannelIpVCAObj.DeActivateSet();
                    if (MyDeviceManager.AssignVCA.AssChannelIpMuteObj != null)
                        MyDeviceManager.AssignVCA.AssChannelIpMuteObj.DeActivateSet();
                    DelayGroupSetupWindow.Close();
					DelayGroupSetupWindow = null;
				}
			}
		}
		//Cue
		private void NextCueRemoteCallFunction(object sender, SvEventArgs e)
		{
			// A one-byte payload of 1 is sent through the base hardware event path. This handler
			// does not check the state variable value, so every change fires it.
			byte[] cueregister = new byte[1] { 1 };
			base.HardwareEventFunction(cueregister, CentreHardwareEventIds.NextCueRegister);
		}

		private void LastCueRemoteCallFunction(object sender, SvEventArgs e)
		{
			byte[] cueregister = new byte[1] { 1 };
			base.HardwareEventFunction(cueregister, CentreHardwareEventIds.LastCueRegister);
		}

		private void UpCueRemoteCallFunction(object sender, SvEventArgs e)
		{
			// Fires only when the value is positive, so resetting the variable to 0 sends no
			// second event.
			if (UpCueRemoteCall.Data > 0)
			{
				byte[] cueregister = new byte[1] { 1 };
				base.HardwareEventFunction(cueregister, CentreHardwareEventIds.UpCueRegister);
			}
		}

		/// <summary>
		/// The message holds a cue list index, the ␟ separator and the new name; for example
		/// "3␟Intro" renames the cue at position 3 to "Intro". The ␀ value means there is no
		/// request. The old name is read from the active show cue window, so the index follows that
		/// list's order.
		/// </summary>
		private void CueRenameRemoteCallFunction(object sender, SvEventArgs e)
		{
			StateVars message;
			SvMap.TryGetValue(CentreStateVarIds.CueRenameRemoteCall, out message);

			if (((StateVarsString)message).Data != "␀")
			{
				// A message without the separator, or with a non-numeric prefix, throws here
				// because nothing catches the exception.
				int currentcue = int.Parse(((StateVarsString)message).Data.Remove(((StateVarsString)message).Data.IndexOf("␟")));

				string name = ((StateVarsString)message).Data.Substring(((StateVarsString)message).Data.IndexOf("␟") + 1);

				int currentcueindex = currentcue;
				string oldname = ((CueVM)DM.GetActiveShowCueWindow().CueList.Items.GetItemAt(currentcue)).Name;
				string newname = name;

				CueMaster.RenameCue(oldname, newname);

				// select the renamed cue, then return to the previous selection to notify the change
				int currentIndex = DM.GetActiveShowCueWindow().CueList.SelectedIndex;
				DM.GetActiveShowCueWindow().CueList.SelectedIndex = currentcueindex;
				DM.GetActiveShowCueWindow().CueList.SelectedIndex = currentIndex;
            }
		}

		/// <summary>
		/// Before deleting the selected cue, picks the cue to select next: the following cue, or
		/// the previous one when the deleted cue is last. With only one cue, nothing is picked. For
		/// example, with cues 1, 2 and 3 and cue 3 selected, cue 2 is chosen.
		/// </summary>
		private void CueDeleteRemoteCallFunction(object sender, SvEventArgs e)
		{
			if (CueDeleteRemoteCall.Data > 0)
			{
				string newSelectedCueNumber = string.Empty;
				bool mixOnOff;
				if (CueController.ShowModel.cueVMList.Count > 1)
				{
					for (int i = 0; i < CueController.ShowModel.CueVMList.Count; i++)
					{
						var cueVM = CueController.ShowModel.CueVMList[i];
						if (cueVM.Number == CueController.ShowModel.SelectedCue.Number)
						{
							if (i < CueController.ShowModel.CueVMList.Count - 1)
							{
								newSelectedCueNumber = CueController.ShowModel.CueVMList[i + 1].Number;
							}
							else
							{
								if (i > 0)
								{
									newSelectedCueNumber = CueController.ShowModel.CueVMList[i - 1].Number;
								}
							}
							break;
						}
					}
				}

				// The selected cue is deleted by number. The replacement is remembered by number
				// because the list is reloaded afterwards.
				CueMaster.DeleteCue(CueController.ShowModel.SelectedCue.Number, out mixOnOff);

				CueController.ShowModel.Load();
				if (newSelectedCueNumber != string.Empty)
				{
					// Only the first cue with a matching number is selected; the break stops any
					// further matches.
					foreach (var selCue in CueController.ShowModel.CueVMList.Where(c => c.Number == newSelectedCueNumber))
					{
						CueController.ShowModel.SelectedCue = selCue;
						break;
					}
				}



				// Stored cue list states are refreshed after the new selection is set, and
				// subscribers are then notified of the change.
				CueController.ShowModel.UpDateStoredCueListStates();
				DM.NotifyCueUpdateToSubscribers();
            }
		}

		/// <summary>
		/// Like the update and insert handlers below, this acts only on a positive value and
		/// delegates to the show model.
		/// </summary>
		private void CueAddRemoteCallFunction(object sender, SvEventArgs e)
		{
         if (CueAddRemoteCall.Data > 0)
         {
             CueController.ShowModel.AddtoEndCue();
         }
      }

		private void CueUpdateRemoteCallFunction(object sender, SvEventArgs e)
		{
			if (CueUpdateRemoteCall.Data > 0)
			{
				CueController.ShowModel.UpdateCue();
            }
		}

		private void CueInsertRemoteCallFunction(object sender, SvEventArgs e)
		{
			if (CueInsertRemoteCall.Data > 0)
			{
				CueController.ShowModel.InsertBeforeCue();
            }
		}

		private void CurrentCueIndexGetCallFunction(object sender, SvEventArgs e)
		{
		}

		/// <summary>
		/// Sends the down cue register event with the same one-byte payload, but only on a positive
		/// value.
		/// </summary>
		private void DownCueRemoteCallFunction(object sender, SvEventArgs e)
		{
			if (DownCueRemoteCall.Data > 0)
			{
				byte[] cueregister = new byte[1] { 1 };
				base.HardwareEventFunction(cueregister, CentreHardwareEventIds.DownCueRegister);
			}
		}
		/// <summary>
		/// A zero value returns at once. Any other value only notifies cue subscribers and does not
		/// change the cues themselves.
		/// </summary>
		private void LoadCueRemoteCallFunction(object sender, SvEventArgs e)
		{
			if (LoadCueRemoteCall.Data == 0) return;

			NotifyCueUpdateToSubscribers();
		}
	#endregion
	}
}
