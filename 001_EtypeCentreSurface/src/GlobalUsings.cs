// The centre surface files name the ID tables by the last part of their namespace, e.g.
// StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds or StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs,
// from namespace Etype_CentreSurface; these two aliases let those names resolve.
global using StateVariablesIds = Galritra.Objects.StateVariablesIds;
global using StateVariableAuto = Galritra.Objects.StateVariableAuto;
