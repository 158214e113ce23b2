/*
 * InitMisc wires the centre surface's miscellaneous state variables into two lookups: svMap, which
 * pairs each state-variable ID with its backing field, and svFunctionMap, which pairs an ID with
 * the EventHandler<SvEventArgs> to run for it. Plain svMap.Add calls register a field that already
 * exists. AttachStringSv and AttachSwitchSv instead take an ID, a handler (null in several calls)
 * and a starting value in one call. Many IDs get both a field and a handler, some get only a
 * field, and AudioRackState gets only a handler. Several option IDs share one handler, so that
 * handler runs for a change to any of them.
 */
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Etype_CentreSurface;
using Etype_CentreSurface.EventArgs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Etype_CentreSurface {
    public partial class CentreSurfaceDm
    {
        //Static StateVariable function list Mapping

        /// <summary>
        /// initialise State variables
        /// </summary>
        private void InitMisc()
        {
	//**************************************
	// Attach non _Enable mode specific StateVariables 
	//**************************************
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.AudioRackState] = new EventHandler<SvEventArgs>(AudioRackStatus_Function);

            // The field for an ID and its handler are set in separate statements, often far apart,
            // so adding a new user option means adding an svMap entry here and an svFunctionMap
            // entry in the handler block below.
            this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UpdateProjectSettings, this.UpdateProjectSettingsSv);
            this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_AutoMuteVCA, this.UserOption_AutoMuteVCASv);
            this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_AutoOnVCA, this.UserOption_AutoOnVCASv);
            this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_RecallSafeFaderVCA, this.UserOption_RecallSafeFaderVCASv);
            this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_RecallSafeMuteVCA, this.UserOption_RecallSafeMuteVCASv);
            this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_RecallSafeIO_PatchingIn, this.UserOption_RecallSafeIO_PatchingInSv);
            this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_RecallSafeIO_PatchingOut, this.UserOption_RecallSafeIO_PatchingOutSv);
            this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_RecallSafeOutputs, this.UserOption_RecallSafeOutputsSv);
            this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_RecallSafeChannelModes, this.UserOption_RecallSafeChannelModesSv);
            this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_RecallSafeBusModes, this.UserOption_RecallSafeBusModesSv);
            this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_RecallSafeHeadAmp, this.UserOption_RecallSafeHeadAmpSv);
            this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_RecallSafeBrightness, this.UserOption_RecallSafeBrightnessSv);
            this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_BusHightLights, this.UserOption_BusHightLightsSv);
            this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_FocusHightLights, this.UserOption_FocusHightLightsSv);
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_BusFocus_On_and_Up, this.UserOption_BusFocus_On_and_UpSv);
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_Global_B_Input, this.UserOption_Global_B_InputSv);
            this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_MonitorFollow, this.UserOption_MonitorFollowSv);
            this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_SurfaceLink, this.UserOption_SurfaceLinkSv);
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_VcaPopOut_RightOnScreen, this.UserOption_VcaPopOut_RightOnScreenSv);
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_AutoSave, this.UserOption_AutoSaveSv);
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_Monitor_Solo_select, this.UserOption_Monitor_Solo_selectSv);
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_OSC_Freq, this.UserOption_OSC_FreqSv); 
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_VCAColours, this.UserOption_VCAColoursSv);
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_FaderDisplay, this.UserOption_FaderDisplaySv); 

			// The eight footer mute-group strings and the eight MG strings below share the handler
			// UserOption_UpdateMuteGroupOptions. Each numbered pair starts from the same name
			// returned by GetNameFromSvid; for example, FooterMG3 and MG3 both begin with the name
			// for MuteGroup3_name.
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_FooterMG1_String, this.UserOption_UpdateMuteGroupOptions, UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup1_name));
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_FooterMG2_String, this.UserOption_UpdateMuteGroupOptions, UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup2_name));
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_FooterMG3_String, this.UserOption_UpdateMuteGroupOptions, UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup3_name));
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_FooterMG4_String, this.UserOption_UpdateMuteGroupOptions, UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup4_name));
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_FooterMG5_String, this.UserOption_UpdateMuteGroupOptions, UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup5_name));
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_FooterMG6_String, this.UserOption_UpdateMuteGroupOptions, UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup6_name));
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_FooterMG7_String, this.UserOption_UpdateMuteGroupOptions, UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup7_name));
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_FooterMG8_String, this.UserOption_UpdateMuteGroupOptions, UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup8_name));
			// This set mirrors the footer set line for line. The group numbers must stay aligned,
			// since swapping an index here would seed MGn with another group's name.
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_MG1_String, this.UserOption_UpdateMuteGroupOptions, UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup1_name));
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_MG2_String, this.UserOption_UpdateMuteGroupOptions, UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup2_name));
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_MG3_String, this.UserOption_UpdateMuteGroupOptions, UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup3_name));
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_MG4_String, this.UserOption_UpdateMuteGroupOptions, UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup4_name));
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_MG5_String, this.UserOption_UpdateMuteGroupOptions, UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup5_name));
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_MG6_String, this.UserOption_UpdateMuteGroupOptions, UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup6_name));
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_MG7_String, this.UserOption_UpdateMuteGroupOptions, UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup7_name));
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_MG8_String, this.UserOption_UpdateMuteGroupOptions, UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup8_name));

			// Of the remote user-layer strings only RemoteActivate gets a handler. Deactivate,
			// Swap and Clear, like the three LayerPage strings after them, are attached with null,
			// and all seven start from a one-space string.
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserLayer_RemoteActivate, this.UserLayer_RemoteActivate, " ");
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserLayer_RemoteDeactivate, null, " ");
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserLayer_RemoteSwap, null, " ");
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserLayer_RemoteClear, null, " ");
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.LayerPage_currentLayerName, null, " ");
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.LayerPage_LockState, null, " ");
			// flipState is attached here without a handler; its handler is assigned separately a
			// few lines below.
			this.AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.LayerPage_flipState, null, " ");

			// LayerPage_open is registered by field here, and its handler Open_LayerPageFunction
			// is set just below, next to the flipState handler.
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.LayerPage_open, this.LayerPage_openSv);
			// Of the three switches attached in this method, only the flip button passes 1 as its
			// last argument; LockCentreConsole and UserOptions pass 0.
			this.AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.LayerPage_flipButton, this.FlipButtonsFunction, 1);

			// flipState was attached above with a null handler, so changes to it reach
			// UserLayer_UpdatePage through this direct map entry rather than through the attach
			// call.
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.LayerPage_flipState] = this.UserLayer_UpdatePage;
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.LayerPage_open] = this.Open_LayerPageFunction;

			// The two Waves options are registered apart from the other user options. Their
			// handlers are the last entries of the option handler block below.
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_WavesLarge, this.UserOption_WavesLargeSv);
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_WavesSmall, this.UserOption_WavesSmallSv);

            // The handler block from here covers the fields registered above, in roughly the same
            // order.
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UpdateProjectSettings] = this.UpdateProjectSettingsFunction;

            // AutoMuteVCA and AutoOnVCA use the shared UserOption_UserPageUpdateFunction. So do
            // the highlight, bus-focus, Global B input, monitor-follow, surface-link, OSC
            // frequency, VCA colour and fader-display options, eleven IDs in all.
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_AutoMuteVCA] = this.UserOption_UserPageUpdateFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_AutoOnVCA] = this.UserOption_UserPageUpdateFunction;
            // All nine RecallSafe options share UserOption_UpdateFunction, so a change to any of
            // them runs the same code. This handler is separate from the one the user-page options
            // use.
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_RecallSafeFaderVCA] = this.UserOption_UpdateFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_RecallSafeMuteVCA] = this.UserOption_UpdateFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_RecallSafeIO_PatchingIn] = this.UserOption_UpdateFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_RecallSafeIO_PatchingOut] = this.UserOption_UpdateFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_RecallSafeOutputs] = this.UserOption_UpdateFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_RecallSafeChannelModes] = this.UserOption_UpdateFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_RecallSafeBusModes] = this.UserOption_UpdateFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_RecallSafeHeadAmp] = this.UserOption_UpdateFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_RecallSafeBrightness] = this.UserOption_UpdateFunction;
            // BusHightLights through FaderDisplay go back to the user-page handler. VcaPopOut,
            // AutoSave and Monitor_Solo_select sit between SurfaceLink and OSC_Freq in the svMap
            // block above, but they are not part of this group.
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_BusHightLights] = this.UserOption_UserPageUpdateFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_FocusHightLights] = this.UserOption_UserPageUpdateFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_BusFocus_On_and_Up] = this.UserOption_UserPageUpdateFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_Global_B_Input] = this.UserOption_UserPageUpdateFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_MonitorFollow] = this.UserOption_UserPageUpdateFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_SurfaceLink] = this.UserOption_UserPageUpdateFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_OSC_Freq] = this.UserOption_UserPageUpdateFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_VCAColours] = this.UserOption_UserPageUpdateFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_FaderDisplay] = this.UserOption_UserPageUpdateFunction;
			// VcaPopOut_RightOnScreen, AutoSave and Monitor_Solo_select each get a dedicated
			// handler instead of a shared one.
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_VcaPopOut_RightOnScreen] = this.UserOption_VcaPopOut_RightOnScreenFunction;
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_AutoSave] = this.UserOption_AutoSaveFunction;
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_Monitor_Solo_select] = this.UserOption_Monitor_Solo_selectFunction;
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_WavesLarge] = this.UserOption_WavesLarge;
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UserOption_WavesSmall] = this.UserOption_WavesSmall;
	//**************************************
	//Function-specific StateVariables
	//**************************************

			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Start_Of_AutoMationRecall, this.Start_Of_AutoMationRecallSV);
			// Of the automation-recall pair, only the end marker gets a handler;
			// Start_Of_AutoMationRecall is registered by field alone.
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.End_Of_AutoMationRecall, this.End_Of_AutoMationRecallSV);

			// End_Of_AutoMationRecall is routed to End_Of_AudioRecall_Function. The handler's name
			// does not match the ID, so trace this entry by the ID.
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.End_Of_AutoMationRecall] = this.End_Of_AudioRecall_Function;


			// The bus start and end markers are registered by field only; this method sets no
			// handler for either one.
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.StartOfBuses, this.Start_Of_BusesSV);
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.EndOfBuses, this.End_Of_BusesSV);

			// Console lock is attached as a switch, with its handler and starting value passed in
			// the same call.
			this.AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.LockCentreConsole, this.LockCentreConsole_Function, 0);



			//************ Recall VCA related RSVs ***************************

			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Start_Of_VCA_Recall, this.Start_Of_VCA_Recall_SV);
			// Neither VCA recall marker gets a handler in this method.
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.End_Of_VCA_Recall, this.End_Of_VCA_Recall_SV);


			//************ Recall DG related RSVs ***************************

			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Start_Of_DG_Recall, this.Start_Of_DG_Recall_SV);
			// The DG recall markers are the same: fields only, no handlers.
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.End_Of_DG_Recall, this.End_Of_DG_Recall_SV);


			// ******************* Window Rename related ****************************
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.RenameChannelWndCall, this.RenameChannelWndCall);
			// RenameChannelWndCall above is registered with a field only. WndTopDisplay gets both
			// a field and WndTopDisplayFunction.
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.WndTopDisplay, this.WndTopDisplay);
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.WndTopDisplay] = this.WndTopDisplayFunction;


			// The bus-rename and VCA window calls each put their handler right after their field,
			// unlike the channel-rename call.
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.RenameBusWndCall, this.RenameBusWndCall);
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.RenameBusWndCall] = this.RenameBusWndCallFunction;


			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCAWndCall, this.VCAWndCall);
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.VCAWndCall] = this.VCAWndCallFunction;

			// ************** Cue Remote ***********************************

			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.NextCueRemoteCall, this.NextCueRemoteCall);
			// The cue remote IDs fall into two groups. Next, Rename, Delete, Add, Update, Insert,
			// Last, Up, Down, Load, selection-changed and total-count each get a handler. The Get,
			// list-string and Is IDs are registered by field only.
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.NextCueRemoteCall] = this.NextCueRemoteCallFunction;

			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.CueRenameRemoteCall, this.CueRenameRemoteCall);
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.CueRenameRemoteCall] = this.CueRenameRemoteCallFunction;

			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.CueDeleteRemoteCall, this.CueDeleteRemoteCall);
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.CueDeleteRemoteCall] = this.CueDeleteRemoteCallFunction;

			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.CueAddRemoteCall, this.CueAddRemoteCall);
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.CueAddRemoteCall] = this.CueAddRemoteCallFunction;

			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.CueUpdateRemoteCall, this.CueUpdateRemoteCall);
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.CueUpdateRemoteCall] = this.CueUpdateRemoteCallFunction;

			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.CueInsertRemoteCall, this.CueInsertRemoteCall);
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.CueInsertRemoteCall] = this.CueInsertRemoteCallFunction;

			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.LastCueRemoteCall, this.LastCueRemoteCall);
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.LastCueRemoteCall] = this.LastCueRemoteCallFunction;

			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UpCueRemoteCall, this.UpCueRemoteCall); 
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.UpCueRemoteCall] = this.UpCueRemoteCallFunction;

			// UpCueGet, DownCueGet and CurrentCueIndexGet get fields only; no svFunctionMap entry
			// is made for them.
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UpCueGetRemoteCall, this.UpCueGetRemoteCall);

			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DownCueGetRemoteCall, this.DownCueGetRemoteCall);

			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentCueIndexGetCall, this.CurrentCueIndexGetCall);

			// DownCueRemoteCall is registered away from UpCueRemoteCall, after the Get IDs, but it
			// is wired the same way, with its own handler.
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DownCueRemoteCall, this.DownCueRemoteCall);
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DownCueRemoteCall] = this.DownCueRemoteCallFunction;

			// CueListString and the three Is IDs that follow are field-only entries.
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.CueListStringRemoteCall, this.CueListStringRemoteCall);
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.IsCurrentRemoteCall, this.IsCurrentRemoteCall);

			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.IsNextRemoteCall, this.IsNextRemoteCall);

			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.IsLastRemoteCall, this.IsLastRemoteCall);


			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.LoadCueRemoteCall, this.LoadCueRemoteCall);
			// Loading a cue is routed to LoadCueRemoteCallFunction.
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.LoadCueRemoteCall] = this.LoadCueRemoteCallFunction;


			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.CueSelectionChangedCall, this.CueSelectionChangedCall);
			// A cue selection change has its own handler, separate from the load and navigation
			// handlers.
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.CueSelectionChangedCall] = this.CueSelectionChangedCallFunction;


			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.TotalNumberOfCues, this.TotalNumberOfCues);
			// TotalNumberOfCues is given a handler, unlike CueListStringRemoteCall and the Get
			// IDs.
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.TotalNumberOfCues] = this.TotalNumberOfCuesFunction;


			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.BridgeClientData, this.BridgeClientData);
			// BridgeClientData pairs a field with BridgeClientDataFunction.
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.BridgeClientData] = this.BridgeClientDataFunction;

			// The three reset switches registered here, FactoryReset, SafeReset and
			// UserOptionReset, are fields only; none of them gets a handler in this method.
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.FactoryReset, this.FactoryResetSW);

			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SafeReset, this.SafeResetSW);

			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.UserOptionReset, this.UserOptionResetSW);

			// The left and right scroll-lock fields are registered as a pair, with no handlers.
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.ScrollLockforLeft, this.ScrollLockforLeftSV);
			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.ScrollLockforRight, this.ScrollLockforRightSV);

			this.svMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.ShowCentralWindows, this.ShowCentralWindowsSV);
			// ShowCentralWindows gets both a field and ShowCentralWindowsFunction.
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.ShowCentralWindows] = this.ShowCentralWindowsFunction;

			// UserOptions is the last switch attached. Its handler is OpenUserOptionsdWindow, and
			// it passes 0 as its last argument, like LockCentreConsole.
			this.AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserOptions, this.OpenUserOptionsdWindow, 0);
		}
    }

}
