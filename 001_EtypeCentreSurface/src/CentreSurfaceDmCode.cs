/*
 * Registers the centre surface device's VCA and delay-group state variables by id, so other code
 * in the class can find each value object from the id it belongs to. All the work happens in
 * InitVCAs, which fills two shared tables. SvMap gets 167 pairs of id and state-variable field:
 * ten banks of sixteen, one per VCA slot 1 to 16 or delay group A to P, plus seven single mode and
 * clear-all values. svFunctionMap then gets 20 entries that tie four mode ids and the sixteen
 * delay-group block ids to handler methods. Any lookup in either table for these ids finds nothing
 * until InitVCAs has run.
 */
using Galritra.Objects.StateVariablesIds;
using CDC_Globals;
using Etype_CentreSurface.EventArgs;
using Etype_CentreSurface.ViewModel;


namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : Galritra.SurfaceDevice
    {

        /// <summary>
        /// Builds both tables in one pass, with no branching. SvMap gets 167 pairs and
        /// svFunctionMap gets 20 entries, so most registered ids have a value object but no
        /// handler. Among the block ids, only the delay-group ones get a handler here; the VCA ones
        /// do not. Each line pairs one id constant with one field, so adding a new slot means
        /// adding its id and field on the same line, in each bank where the slot should appear.
        /// </summary>
        private void InitVCAs()
        {
            // Assigned-VCA bank: ids AssignedVca1 to AssignedVca16 map one-to-one onto the fields
            // AssignedVcaSetupSv1 to AssignedVcaSetupSv16, and the number in each id matches the
            // number in its field.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AssignedVca1, AssignedVcaSetupSv1);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AssignedVca2, AssignedVcaSetupSv2);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AssignedVca3, AssignedVcaSetupSv3);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AssignedVca4, AssignedVcaSetupSv4);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AssignedVca5, AssignedVcaSetupSv5);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AssignedVca6, AssignedVcaSetupSv6);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AssignedVca7, AssignedVcaSetupSv7);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AssignedVca8, AssignedVcaSetupSv8);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AssignedVca9, AssignedVcaSetupSv9);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AssignedVca10, AssignedVcaSetupSv10);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AssignedVca11, AssignedVcaSetupSv11);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AssignedVca12, AssignedVcaSetupSv12);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AssignedVca13, AssignedVcaSetupSv13);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AssignedVca14, AssignedVcaSetupSv14);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AssignedVca15, AssignedVcaSetupSv15);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AssignedVca16, AssignedVcaSetupSv16);

            // VCA reset bank: the id VcaNResetFlag goes with the field VcaResetSvN for N from 1 to
            // 16, so slot 3's flag is read or written through VcaResetSv3. This pairing is the
            // only link between an id and its value object, so a mistyped number here would send
            // slot 3's flag to another slot's object.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Vca1ResetFlag, VcaResetSv1);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Vca2ResetFlag, VcaResetSv2);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Vca3ResetFlag, VcaResetSv3);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Vca4ResetFlag, VcaResetSv4);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Vca5ResetFlag, VcaResetSv5);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Vca6ResetFlag, VcaResetSv6);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Vca7ResetFlag, VcaResetSv7);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Vca8ResetFlag, VcaResetSv8);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Vca9ResetFlag, VcaResetSv9);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Vca10ResetFlag, VcaResetSv10);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Vca11ResetFlag, VcaResetSv11);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Vca12ResetFlag, VcaResetSv12);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Vca13ResetFlag, VcaResetSv13);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Vca14ResetFlag, VcaResetSv14);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Vca15ResetFlag, VcaResetSv15);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Vca16ResetFlag, VcaResetSv16);

            // Delay-group assignment bank, lettered rather than numbered: DgAssignA to DgAssignP
            // go to Assigned_DG_SetupSvA to Assigned_DG_SetupSvP. That is sixteen groups, the same
            // count as the VCA banks, with the letter in each id matching the letter in its field.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgAssignA, Assigned_DG_SetupSvA);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgAssignB, Assigned_DG_SetupSvB);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgAssignC, Assigned_DG_SetupSvC);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgAssignD, Assigned_DG_SetupSvD);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgAssignE, Assigned_DG_SetupSvE);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgAssignF, Assigned_DG_SetupSvF);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgAssignG, Assigned_DG_SetupSvG);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgAssignH, Assigned_DG_SetupSvH);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgAssignI, Assigned_DG_SetupSvI);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgAssignJ, Assigned_DG_SetupSvJ);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgAssignK, Assigned_DG_SetupSvK);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgAssignL, Assigned_DG_SetupSvL);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgAssignM, Assigned_DG_SetupSvM);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgAssignN, Assigned_DG_SetupSvN);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgAssignO, Assigned_DG_SetupSvO);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgAssignP, Assigned_DG_SetupSvP);

            // Set-all bank for the delay groups: SetAllDgA to SetAllDgP go to DG_SetAllSvA to
            // DG_SetAllSvP. The id puts the letter at the end after SetAllDg, while the field puts
            // it after DG_SetAllSv, so search for both spellings when renaming.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SetAllDgA, DG_SetAllSvA);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SetAllDgB, DG_SetAllSvB);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SetAllDgC, DG_SetAllSvC);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SetAllDgD, DG_SetAllSvD);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SetAllDgE, DG_SetAllSvE);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SetAllDgF, DG_SetAllSvF);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SetAllDgG, DG_SetAllSvG);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SetAllDgH, DG_SetAllSvH);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SetAllDgI, DG_SetAllSvI);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SetAllDgJ, DG_SetAllSvJ);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SetAllDgK, DG_SetAllSvK);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SetAllDgL, DG_SetAllSvL);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SetAllDgM, DG_SetAllSvM);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SetAllDgN, DG_SetAllSvN);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SetAllDgO, DG_SetAllSvO);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SetAllDgP, DG_SetAllSvP);

            // Delay-group reset bank mixes the two naming schemes: the ids are numbered but the
            // fields are lettered. DgReset1 goes to DG_ResetSvA, DgReset10 to DG_ResetSvJ and
            // DgReset16 to DG_ResetSvP, so number N matches the Nth letter. Keep that order if
            // lines are added or moved.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgReset1, DG_ResetSvA);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgReset2, DG_ResetSvB);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgReset3, DG_ResetSvC);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgReset4, DG_ResetSvD);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgReset5, DG_ResetSvE);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgReset6, DG_ResetSvF);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgReset7, DG_ResetSvG);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgReset8, DG_ResetSvH);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgReset9, DG_ResetSvI);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgReset10, DG_ResetSvJ);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgReset11, DG_ResetSvK);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgReset12, DG_ResetSvL);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgReset13, DG_ResetSvM);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgReset14, DG_ResetSvN);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgReset15, DG_ResetSvO);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DgReset16, DG_ResetSvP);

            // VCA set-all bank: VCASetAll1 to VCASetAll16 map onto VcaSetAllSv1 to VcaSetAllSv16,
            // with matching numbers.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetAll1, VcaSetAllSv1);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetAll2, VcaSetAllSv2);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetAll3, VcaSetAllSv3);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetAll4, VcaSetAllSv4);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetAll5, VcaSetAllSv5);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetAll6, VcaSetAllSv6);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetAll7, VcaSetAllSv7);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetAll8, VcaSetAllSv8);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetAll9, VcaSetAllSv9);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetAll10, VcaSetAllSv10);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetAll11, VcaSetAllSv11);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetAll12, VcaSetAllSv12);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetAll13, VcaSetAllSv13);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetAll14, VcaSetAllSv14);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetAll15, VcaSetAllSv15);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetAll16, VcaSetAllSv16);
            // Clear-all values for VCAs and mutes are single entries, not banks of sixteen. Their
            // fields keep a trailing 1 even though only one of each is registered here.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCACLEAR_ALL, VcaCLEAR_AllSv1);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.MuteCLEAR_ALL, MuteCLEAR_AllSv1);
            // Setup-mode value for VCAs. The same id also gets VcaSetup_Function in svFunctionMap
            // further down, so this id has both a stored value and a handler.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VcaSetupMode, VcaSetupMode);
            // Delay-group clear-all and setup-mode values. Here each field has the same name as
            // its id constant. DelayGroupSetupMode is one of the four mode ids that also get a
            // handler further down; DelayGroupCLEAR_ALL gets none in this method.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DelayGroupCLEAR_ALL, DelayGroupCLEAR_ALL);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DelayGroupSetupMode, DelayGroupSetupMode);
            // Automation preview and default mode values. Both ids are also given their own
            // handlers further down, AutoMationPreviewMode_Function and
            // AutoMationDefaultMode_Function.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AutoMationPreviewMode, AutoMationPreviewModeSv);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AutoMationDefaultMode, AutoMationDefaultModeSv);


            // VCA block bank: VCABlock1 to VCABlock16 map onto VcaBlockSv1 to VcaBlockSv16. Unlike
            // the delay-group block ids registered next, none of these ids is added to
            // svFunctionMap in this method.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCABlock1, VcaBlockSv1);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCABlock2, VcaBlockSv2);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCABlock3, VcaBlockSv3);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCABlock4, VcaBlockSv4);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCABlock5, VcaBlockSv5);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCABlock6, VcaBlockSv6);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCABlock7, VcaBlockSv7);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCABlock8, VcaBlockSv8);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCABlock9, VcaBlockSv9);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCABlock10, VcaBlockSv10);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCABlock11, VcaBlockSv11);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCABlock12, VcaBlockSv12);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCABlock13, VcaBlockSv13);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCABlock14, VcaBlockSv14);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCABlock15, VcaBlockSv15);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCABlock16, VcaBlockSv16);

            // Delay-group block bank: DG_BlockA to DG_BlockP map onto DG_BlockSvA to DG_BlockSvP.
            // These same sixteen ids are the ones wired to DelayGroupBlockFunction at the end of
            // the method.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockA, DG_BlockSvA);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockB, DG_BlockSvB);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockC, DG_BlockSvC);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockD, DG_BlockSvD);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockE, DG_BlockSvE);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockF, DG_BlockSvF);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockG, DG_BlockSvG);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockH, DG_BlockSvH);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockI, DG_BlockSvI);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockJ, DG_BlockSvJ);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockK, DG_BlockSvK);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockL, DG_BlockSvL);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockM, DG_BlockSvM);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockN, DG_BlockSvN);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockO, DG_BlockSvO);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockP, DG_BlockSvP);

            // VCA name values for slots 1 to 16, under the ids the engine sends the VCA names on.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetupName1, VcaSetupNameSv1);
            // Names for VCA slots 2 to 16 continue the pattern started by slot 1 above:
            // VCASetupNameN goes with VcaSetupNameSvN.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetupName2, VcaSetupNameSv2);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetupName3, VcaSetupNameSv3);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetupName4, VcaSetupNameSv4);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetupName5, VcaSetupNameSv5);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetupName6, VcaSetupNameSv6);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetupName7, VcaSetupNameSv7);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetupName8, VcaSetupNameSv8);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetupName9, VcaSetupNameSv9);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetupName10, VcaSetupNameSv10);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetupName11, VcaSetupNameSv11);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetupName12, VcaSetupNameSv12);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetupName13, VcaSetupNameSv13);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetupName14, VcaSetupNameSv14);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetupName15, VcaSetupNameSv15);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.VCASetupName16, VcaSetupNameSv16);

            // Delay-group name values A to P, under the ids the engine sends the group names on.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_SetupNameA, DG_SetupNameSvA);
            // Names for delay groups B to P continue the pattern started by group A above:
            // DG_SetupNameX goes with DG_SetupNameSvX, where X is the group letter.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_SetupNameB, DG_SetupNameSvB);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_SetupNameC, DG_SetupNameSvC);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_SetupNameD, DG_SetupNameSvD);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_SetupNameE, DG_SetupNameSvE);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_SetupNameF, DG_SetupNameSvF);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_SetupNameG, DG_SetupNameSvG);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_SetupNameH, DG_SetupNameSvH);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_SetupNameI, DG_SetupNameSvI);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_SetupNameJ, DG_SetupNameSvJ);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_SetupNameK, DG_SetupNameSvK);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_SetupNameL, DG_SetupNameSvL);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_SetupNameM, DG_SetupNameSvM);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_SetupNameN, DG_SetupNameSvN);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_SetupNameO, DG_SetupNameSvO);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DG_SetupNameP, DG_SetupNameSvP);

            // Handler table: each of the four mode ids gets its own method. The table is keyed by
            // the same id constants used in SvMap, so an id and its handler are found through one
            // key. Each id is written exactly once in this method, so no entry here replaces
            // another.
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.VcaSetupMode] = VcaSetup_Function;
            // The two automation modes get separate handlers, so preview and default can be
            // handled differently even though both are single values registered the same way in
            // SvMap.
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.AutoMationPreviewMode] = AutoMationPreviewMode_Function;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.AutoMationDefaultMode] = AutoMationDefaultMode_Function;
            // Delay-group setup mode gets its own handler, paired with VcaSetup_Function for the
            // VCA setup mode two lines above.
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DelayGroupSetupMode] = DelayGroupSetup_Function;

            // All sixteen delay-group block ids, A to P, share one handler method. Choosing the
            // delegate from the table therefore does not tell one group from another. Whatever
            // tells block C from block K has to come from what DelayGroupBlockFunction is given
            // when it is called.
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockA] = DelayGroupBlockFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockB] = DelayGroupBlockFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockC] = DelayGroupBlockFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockD] = DelayGroupBlockFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockE] = DelayGroupBlockFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockF] = DelayGroupBlockFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockG] = DelayGroupBlockFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockH] = DelayGroupBlockFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockI] = DelayGroupBlockFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockJ] = DelayGroupBlockFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockK] = DelayGroupBlockFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockL] = DelayGroupBlockFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockM] = DelayGroupBlockFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockN] = DelayGroupBlockFunction;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockO] = DelayGroupBlockFunction;
            // Last of the sixteen block entries. Adding a seventeenth delay group would need an
            // id, a value field and an SvMap pair in each lettered bank above, and another line
            // here to wire it to DelayGroupBlockFunction.
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DG_BlockP] = DelayGroupBlockFunction;
        }

    }
}
