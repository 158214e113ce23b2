/*
 * Builds the mute part of the centre surface's state-variable registry: InitMutes adds each mute
 * state variable to SvMap under its device ID, then maps some of those IDs to functions in
 * svFunctionMap. Each of eight devices gets five entries (assigned mute setup, mute name, reset,
 * set all and mute block), and one shared mute-group setup-mode entry is added after them. Only
 * the setup-mode entry and the eight name entries get functions here. The method reads
 * state-variable fields declared elsewhere in the partial class CentreSurfaceDm.
 */
using System.Collections.Generic;

using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm
    {
        /// <summary>
        /// Takes no arguments and returns nothing; all of its effect is on SvMap and svFunctionMap.
        /// </summary>
        void InitMutes()
        {
            // Every group of eight uses the same device order, Mossi, Solovev, Madupu, M183,
            // Kremenchug, Berezina, Mster, Dukhovshchina, numbered 1 to 8. So Madupu, third, takes
            // AssignedMuteSetupSv3 and Dukhovshchina, eighth, takes AssignedMuteSetupSv8. Keeping
            // a device at the same position in every group keeps the suffixes aligned.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.MossiId, AssignedMuteSetupSv1);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SolovevId, AssignedMuteSetupSv2);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.MadupuId, AssignedMuteSetupSv3);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.M183Id, AssignedMuteSetupSv4);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.KremenchugId, AssignedMuteSetupSv5);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.BerezinaId, AssignedMuteSetupSv6);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.MsterId, AssignedMuteSetupSv7);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DukhovshchinaId, AssignedMuteSetupSv8);
            // These eight name-setup keys are the ones mapped to UpdateUserButtonMutenames further
            // down. Renaming or adding a key here means changing the matching svFunctionMap line
            // as well.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.MossiMuteNameSetup, MuteSetupNameSv1);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SolovevMuteNameSetup, MuteSetupNameSv2);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.MadupuMuteNameSetup, MuteSetupNameSv3);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.M183MuteNameSetup, MuteSetupNameSv4);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.KremenchugMuteNameSetup, MuteSetupNameSv5);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.BerezinaMuteNameSetup, MuteSetupNameSv6);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.MsterMuteNameSetup, MuteSetupNameSv7);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DukhovshchinaMuteNameSetup, MuteSetupNameSv8);
            // Reset entries follow the same 1-to-8 numbering. No svFunctionMap entry is set for
            // them in this method.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.MossiMuteReset, MuteResetSv1);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SolovevMuteReset, MuteResetSv2);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.MadupuMuteReset, MuteResetSv3);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.M183MuteReset, MuteResetSv4);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.KremenchugMuteReset, MuteResetSv5);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.BerezinaMuteReset, MuteResetSv6);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.MsterMuteReset, MuteResetSv7);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DukhovshchinaMuteReset, MuteResetSv8);
            // Set-all entries follow the same order. Like the reset and assigned-setup entries,
            // they get no function here.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.MossiMuteSetAll, MuteSetAllSv1);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SolovevMuteSetAll, MuteSetAllSv2);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.MadupuMuteSetAll, MuteSetAllSv3);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.M183MuteSetAll, MuteSetAllSv4);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.KremenchugMuteSetAll, MuteSetAllSv5);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.BerezinaMuteSetAll, MuteSetAllSv6);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.MsterMuteSetAll, MuteSetAllSv7);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.DukhovshchinaMuteSetAll, MuteSetAllSv8);
            ((Dictionary<StateVariableIDs.CentreSurfaceDeviceIDs, StateVars>)SvMap).Add(StateVariableIDs.CentreSurfaceDeviceIDs.MossiMuteblockId, (StateVars)MuteBlockSv1);
            ((Dictionary<StateVariableIDs.CentreSurfaceDeviceIDs, StateVars>)SvMap).Add(StateVariableIDs.CentreSurfaceDeviceIDs.SolovevMuteblockId, (StateVars)MuteBlockSv2);
            ((Dictionary<StateVariableIDs.CentreSurfaceDeviceIDs, StateVars>)SvMap).Add(StateVariableIDs.CentreSurfaceDeviceIDs.MadupuMuteblockId, (StateVars)MuteBlockSv3);
            ((Dictionary<StateVariableIDs.CentreSurfaceDeviceIDs, StateVars>)SvMap).Add(StateVariableIDs.CentreSurfaceDeviceIDs.M183MuteblockId, (StateVars)MuteBlockSv4);
            ((Dictionary<StateVariableIDs.CentreSurfaceDeviceIDs, StateVars>)SvMap).Add(StateVariableIDs.CentreSurfaceDeviceIDs.KremenchugMuteblockId, (StateVars)MuteBlockSv5);
            ((Dictionary<StateVariableIDs.CentreSurfaceDeviceIDs, StateVars>)SvMap).Add(StateVariableIDs.CentreSurfaceDeviceIDs.BerezinaMuteblockId, (StateVars)MuteBlockSv6);
            ((Dictionary<StateVariableIDs.CentreSurfaceDeviceIDs, StateVars>)SvMap).Add(StateVariableIDs.CentreSurfaceDeviceIDs.MsterMuteblockId, (StateVars)MuteBlockSv7);
            ((Dictionary<StateVariableIDs.CentreSurfaceDeviceIDs, StateVars>)SvMap).Add(StateVariableIDs.CentreSurfaceDeviceIDs.DukhovshchinaMuteblockId, (StateVars)MuteBlockSv8);
            // The eight mute-block entries just above go in through a cast of SvMap to
            // Dictionary<StateVariableIDs.CentreSurfaceDeviceIDs, StateVars>, with each value cast
            // to StateVars. That cast throws InvalidCastException if SvMap is not that dictionary
            // type at run time. The setup-mode entry here is a single shared one, not one per
            // device.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.MutegrpSetupMode, MutegrpSetupMode);

            // Functions are set with indexer assignment rather than Add. MutegrpSetupMode is the
            // only key mapped to MuteSetup_Function.
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.MutegrpSetupMode] = MuteSetup_Function;
            // All eight name-setup keys share UpdateUserButtonMutenames, so the mapping itself
            // carries no device number.
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.MossiMuteNameSetup] = UpdateUserButtonMutenames;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.SolovevMuteNameSetup] = UpdateUserButtonMutenames;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.MadupuMuteNameSetup] = UpdateUserButtonMutenames;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.M183MuteNameSetup] = UpdateUserButtonMutenames;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.KremenchugMuteNameSetup] = UpdateUserButtonMutenames;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.BerezinaMuteNameSetup] = UpdateUserButtonMutenames;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.MsterMuteNameSetup] = UpdateUserButtonMutenames;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.DukhovshchinaMuteNameSetup] = UpdateUserButtonMutenames;
        }

    }
}
