/*
 * Maps centre-surface state variable IDs to their StateVars objects. Typed getters and setters
 * look an ID up, cast the entry to the expected StateVars subtype, and read Data or set it with
 * notification. Instances come only from Create, since every constructor is private. Lookups
 * through GetSV log a message and return null for a missing ID, so the typed accessors then return
 * a default or do nothing. An entry of the wrong subtype throws InvalidCastException at the cast.
 */
using System;
using System.Net.Sockets;
using System.Runtime.Serialization;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;
using Galritra;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;

namespace Etype_CentreSurface
{
    public class SvMapCentre : System.Collections.Generic.Dictionary<StateVariableIDs.CentreSurfaceDeviceIDs, StateVars> 
    {
        private const string STR_CentreSurface = "CentreSurface";

        #region constructors
        private SvMapCentre() : base() { }
        private SvMapCentre(int capacity) : base(capacity) { }
        private SvMapCentre(System.Collections.Generic.IEqualityComparer<StateVariableIDs.CentreSurfaceDeviceIDs> comparer) : base(comparer) { }
        private SvMapCentre(int capacity, System.Collections.Generic.IEqualityComparer<StateVariableIDs.CentreSurfaceDeviceIDs> comparer) : base(capacity, comparer) { }
        private SvMapCentre(System.Collections.Generic.IDictionary<StateVariableIDs.CentreSurfaceDeviceIDs, StateVars> dictionary) : base(dictionary) { }
        private SvMapCentre(System.Collections.Generic.IDictionary<StateVariableIDs.CentreSurfaceDeviceIDs, StateVars> dictionary, System.Collections.Generic.IEqualityComparer<StateVariableIDs.CentreSurfaceDeviceIDs> comparer) : base(dictionary, comparer) { }
        private SvMapCentre(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion

        public static SvMapCentre Create()
        {
            return new SvMapCentre();
        }

        /// <summary>
        /// Hides Dictionary.Add, so only string and switch variables can be added through an
        /// SvMapCentre reference. The null check is a Debug.Assert and is compiled out of release
        /// builds. Duplicate keys still throw ArgumentException from the base Add.
        /// </summary>
        public new void Add(StateVariableIDs.CentreSurfaceDeviceIDs key, StateVarsString value)
        {
            System.Diagnostics.Debug.Assert(value != null, "value is null.");
            base.Add(key, value);
        }

        public new void Add(StateVariableIDs.CentreSurfaceDeviceIDs key, StateVarsSwitch value)
        {
            System.Diagnostics.Debug.Assert(value != null, "value is null.");
            base.Add(key, value);
        }


        /// <summary>
        /// Returns an empty string both for a missing ID and for a string variable whose Data is
        /// null.
        /// </summary>
        public string GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs svID)
        {
            string outString = string.Empty;
            // Using the StateVars implicit cast operator to convert to string.
            StateVars sv = GetSV(svID);
            if (sv != null)
            { 
               outString = ((StateVarsString)sv).Data ?? string.Empty;               
            }
            return outString;
        }

        /// <summary>
        /// Uses TryGetValue directly, so a missing ID returns null without the log entry that GetSV
        /// writes.
        /// </summary>
        public byte[] GetBlockValue(StateVariableIDs.CentreSurfaceDeviceIDs svID)
        {
            byte[] value = null;
            StateVars StateVar;
            if(TryGetValue(svID, out StateVar)) value = ((StateVarsBlock)StateVar).Data;
            return value;
        }

        public void SetBlockValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, byte[] newDataValue)
        {
            StateVars outSc = this.GetSV(svID);
            if (outSc != null)
            {
                ((StateVarsBlock)outSc).SetAndNotify(newDataValue);
            }
        }

        /// <summary>
        /// This is the central lookup for every typed accessor except GetBlockValue. It is virtual,
        /// so a subclass can change how IDs resolve. The log text does not include the ID.
        /// </summary>
        public virtual StateVars GetSV(StateVariableIDs.CentreSurfaceDeviceIDs svID)
        {
            StateVars svOut = null;
            base.TryGetValue(svID, out svOut);
            if (svOut == null)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Can't find SV "), ClassSettings.Default.ProcessName);
            }
            return svOut;
        }

        /// <summary>
        /// Returns 0 for a missing ID, which cannot be told apart from a stored switch value of 0.
        /// </summary>
        public byte GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs svID)
        {
            byte outFloat = 0;
            // Using the StateVars implicit cast operator to convert to string.
            StateVars sv = this.GetSV(svID);
            if (sv != null)
            {
                outFloat = ((StateVarsSwitch)sv).Data;
            }
            return outFloat;
        }

        /// <summary>
        /// Sets the same parent on every entry already in the map; entries added afterwards keep
        /// whatever Parent they had.
        /// </summary>
        public void SetParent(CentreSurfaceDm parent)
        {
            System.Diagnostics.Debug.Assert(parent != null, "parent is null.");
            foreach (System.Collections.Generic.KeyValuePair<StateVariableIDs.CentreSurfaceDeviceIDs, StateVars> kvp in this)
            {
                StateVars sv = kvp.Value;
                sv.Parent = parent;
            }
        }

        public void SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, String newDataValue)
        {
            System.Diagnostics.Debug.Assert(newDataValue != null, "newDataValue is null.");
            StateVars sSv = this.GetSV(svID);
            if (sSv != null)
            {
                ((StateVarsString)sSv).SetAndNotify(newDataValue);
            }
        }

        public void SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, byte newDataValue)
        {
            StateVars sSv = this.GetSV(svID);
            if (sSv != null)
            {
                ((StateVarsSwitch)sSv).SetAndNotify(newDataValue);
            }
        }

        /// <summary>
        /// Casting a null reference yields null, so the subscriber warning is skipped for a missing
        /// ID. When there are no subscribers, the warning is logged but the value is still set.
        /// </summary>
        public void SetPercentageValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, float newDataValue)
        {
            StateVars pSv = this.GetSV(svID);
            StateVarsPercentage temp = (StateVarsPercentage)pSv;
            if (temp != null && temp.SubscriberList.Count == 0)
            {
                Logger.Write("SetPercentageValue: warning - no subscribers!");
            }

            if (pSv != null)
            {
                ((StateVarsPercentage)pSv).SetAndNotify(newDataValue);
            }
        }

        /// <summary>
        /// Unlike the other setters, this assigns Data and calls NotifySubscriber() itself instead
        /// of using SetAndNotify. A missing ID only produces GetSV's log entry.
        /// </summary>
        public void SetGainValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, float newDataValue)
        {
            StateVars svOut = this.GetSV(svID);
            StateVarsGain temp = (StateVarsGain) svOut;

            if (temp != null && temp.SubscriberList.Count == 0)
            {
                Logger.Write("SetGainValue: warning - no subscribers!");
            }

            if (temp != null)
            {
                temp.Data = newDataValue;
                temp.NotifySubscriber();
            }
        }
    }
}
