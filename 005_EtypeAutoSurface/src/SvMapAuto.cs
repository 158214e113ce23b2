using System;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;

namespace Etype_AutoSurface
{
    /// <summary>
    /// The automation surface's state variables, keyed by their AutoSurfaceDeviceIDs (the member of
    /// the SvMapXxx family for this surface).
    /// </summary>
    public class SvMapAuto : System.Collections.Generic.Dictionary<StateVariableIDs.AutoSurfaceDeviceIDs, StateVars>
    {
        #region constructors
        /// <summary>
        /// Instances come only from Create.
        /// </summary>
        private SvMapAuto() : base() { }
        #endregion

        public static SvMapAuto Create()
        {
            return new SvMapAuto();
        }

        /// <summary>
        /// Hides the base Add rather than overriding it, so a call through a Dictionary reference
        /// skips the null assert. Debug.Assert only runs in debug builds.
        /// </summary>
        public new void Add(StateVariableIDs.AutoSurfaceDeviceIDs key, StateVars value)
        {
            System.Diagnostics.Debug.Assert(value != null, "value is null.");
            base.Add(key, value);
        }

        public string GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs svID)
        {
            string outString = string.Empty;
            StateVars sv = GetSV(svID);
            if (sv != null)
            {
               // Throws InvalidCastException if the entry under svID is not a StateVarsString. A
               // missing entry or null Data both give an empty string.
               outString = ((StateVarsString)sv).Data ?? string.Empty;
            }
            return outString;
        }

        public byte[] GetBlockValue(StateVariableIDs.AutoSurfaceDeviceIDs svID)
        {
            byte[] value = null;
            StateVars StateVar;
            // Unlike the other accessors this uses TryGetValue directly, so a missing ID returns
            // null without a log entry.
            if(TryGetValue(svID, out StateVar)) value = ((StateVarsBlock)StateVar).Data;
            return value;
        }

        public void SetBlockValue(StateVariableIDs.AutoSurfaceDeviceIDs svID, byte[] newDataValue)
        {
            StateVars outSc = this.GetSV(svID);
            if (outSc != null)
            {
                ((StateVarsBlock)outSc).SetAndNotify(newDataValue);
            }
        }

        /// <summary>
        /// A missing ID is logged and returns null. Every getter and setter but GetBlockValue goes
        /// through here and turns that null into a no-op or a default.
        /// </summary>
        public virtual StateVars GetSV(StateVariableIDs.AutoSurfaceDeviceIDs svID)
        {
            StateVars svOut = null;
            base.TryGetValue(svID, out svOut);
            if (svOut == null)
            {
                Logger.Write(string.Format("Can't find SV {0}", svID), ClassSettings.Default.ProcessName);
            }
            return svOut;
        }

        public byte GetSwitchValue(StateVariableIDs.AutoSurfaceDeviceIDs svID)
        {
            // A missing ID reads as 0, the same as a stored 0.
            byte outValue = 0;
            StateVars sv = this.GetSV(svID);
            if (sv != null)
            {
                outValue = ((StateVarsSwitch)sv).Data;
            }
            return outValue;
        }

        public void SetParent(AutoSurfaceDm parent)
        {
            System.Diagnostics.Debug.Assert(parent != null, "parent is null.");
            // Only entries already in the map get the parent; anything added later keeps its own.
            foreach (System.Collections.Generic.KeyValuePair<StateVariableIDs.AutoSurfaceDeviceIDs, StateVars> kvp in this)
            {
                StateVars sv = kvp.Value;
                sv.Parent = parent;
            }
        }

        public void SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs svID, String newDataValue)
        {
            System.Diagnostics.Debug.Assert(newDataValue != null, "newDataValue is null.");
            StateVars sSv = this.GetSV(svID);
            if (sSv != null)
            {
                ((StateVarsString)sSv).SetAndNotify(newDataValue);
            }
        }

        public void SetSwitchValue(StateVariableIDs.AutoSurfaceDeviceIDs svID, byte newDataValue)
        {
            StateVars sSv = this.GetSV(svID);
            if (sSv != null)
            {
                ((StateVarsSwitch)sSv).SetAndNotify(newDataValue);
            }
        }
    }
}
