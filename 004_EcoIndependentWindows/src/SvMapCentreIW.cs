/*
 * Holds the centre-surface state variables keyed by device ID and gives typed read and write
 * access to them. Instances come only from Create, because every constructor is private. All
 * getters and setters go through GetSV, which logs a miss and returns null, so a missing ID reads
 * as a default and a write to it does nothing. Setters cast the entry to the subtype they expect
 * and push the new value to its subscribers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;

namespace EcoIndependentWindows
{
	public class SvMapCentreIW : Dictionary<StateVariableIDs.CentreSurfaceDeviceIDs, StateVars>
	{
		private const string STR_CentreSurface = "CentreSurface";

		#region Constructors

		/// <summary>
		/// The constructors are private so callers must use Create; the serialization one lets the
		/// serializer rebuild the map.
		/// </summary>
		private SvMapCentreIW() { }
		private SvMapCentreIW(int capacity) : base(capacity) { }
		private SvMapCentreIW(IEqualityComparer<StateVariableIDs.CentreSurfaceDeviceIDs> comparer) : base(comparer) { }
		private SvMapCentreIW(int capacity, IEqualityComparer<StateVariableIDs.CentreSurfaceDeviceIDs> comparer) : base(capacity, comparer) { }
		private SvMapCentreIW(IDictionary<StateVariableIDs.CentreSurfaceDeviceIDs, StateVars> dictionary) : base(dictionary) { }
		private SvMapCentreIW(IDictionary<StateVariableIDs.CentreSurfaceDeviceIDs, StateVars> dictionary, IEqualityComparer<StateVariableIDs.CentreSurfaceDeviceIDs> comparer) : base(dictionary, comparer) { }

		private SvMapCentreIW(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
			: base(info, context) { }

		#endregion

		/// <summary>
		/// Logs under the CentreSurface category and returns an empty map with the default key
		/// comparer.
		/// </summary>
		public static SvMapCentreIW Create()
		{
			Logger.Write("SvMapCentre:Create", STR_CentreSurface);
			return new SvMapCentreIW();
		}

		/// <summary>
		/// As with the base Add, a key already present throws ArgumentException; the assert only
		/// fires in debug builds.
		/// </summary>
		public void Add(StateVariableIDs.CentreSurfaceDeviceIDs key, StateVarsString value)
		{
			Debug.Assert(value != null, "value is null.");
			Logger.Write(string.Format("SvMapCentre:Add '{0}' '{1}'", key, value), STR_CentreSurface);
			base.Add(key, value);
		}

		public void Add(StateVariableIDs.CentreSurfaceDeviceIDs key, StateVarsSwitch value)
		{
			Debug.Assert(value != null, "value is null.");
			Logger.Write(string.Format("SvMapCentre:Add '{0}' '{1}'", key, value), STR_CentreSurface);
			base.Add(key, value);
		}

		/// <summary>
		/// Returns String.Empty when the ID is absent; an entry that is not a StateVarsString makes
		/// the cast throw.
		/// </summary>
		public string GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs svID)
		{
			string result = String.Empty;
			StateVars stateVar;
			if ((stateVar = GetSV(svID)) != null)
			{
				result = ((StateVarsString)stateVar).Data;
			}
			return result;
		}

		/// <summary>
		/// Wraps TryGetValue so a missing ID is logged and yields null instead of throwing; the
		/// other members rely on this null to skip their work.
		/// </summary>
		public virtual StateVars GetSV(StateVariableIDs.CentreSurfaceDeviceIDs svID)
		{
			StateVars sv = null;

			if ( !TryGetValue(svID, out sv) )
			{
				Logger.Write(string.Format("SV NOT FOUND: {0}", svID));
			}
			return sv;
		}

		/// <summary>
		/// Returns 0 for a missing ID, which a caller cannot tell apart from a stored switch value
		/// of 0.
		/// </summary>
		public byte GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs svID)
		{
			byte result = 0;
			StateVars stateVar;
			if ((stateVar = GetSV(svID)) != null)
			{
				Logger.Write(string.Format("GetSwitchValue: '{0}' '{1}'", svID, ((StateVarsSwitch)stateVar).Data), STR_CentreSurface);
				result = ((StateVarsSwitch)stateVar).Data;
			}			
			return result;
		}

		public void SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, string newDataValue)
		{
			Debug.Assert(newDataValue != null, "newDataValue is null.");
			Logger.Write(string.Format("SvMapCentre:SetStringValue: '{0}' '{1}'", svID, newDataValue), STR_CentreSurface);
			
			StateVars sv = GetSV(svID);
			if (sv != null)
				((StateVarsString)sv).SetAndNotify(newDataValue);
		}

		public void SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, byte newDataValue)
		{
			Logger.Write(string.Format("SvMapCentre:SetSwitchValue: '{0}' '{1}'", svID, newDataValue), STR_CentreSurface);
			
			StateVars sv = GetSV(svID);
			if (sv != null)
				((StateVarsSwitch)sv).SetAndNotify(newDataValue);
		}

		/// <summary>
		/// A percentage with no subscribers is still set; the warning only records that nothing
		/// will react to the change.
		/// </summary>
		public void SetPercentageValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, float newDataValue)
		{
			Logger.Write(string.Format("SvMapCentre:SetPercentageValue: '{0}' '{1}'", svID, newDataValue), STR_CentreSurface);

			StateVars sv = GetSV(svID);
			StateVarsPercentage stateVar = (StateVarsPercentage)sv;
			if (stateVar != null && stateVar.SubscriberList.Count == 0)
				Logger.Write("SetPercentageValue: warning - no subscribers!");
			
			if (sv != null)
				((StateVarsPercentage)sv).SetAndNotify(newDataValue);
		}

        /// <summary>
        /// Stores Data and calls NotifySubscriber as two steps; casting a null entry gives null, so
        /// a missing ID only logs.
        /// </summary>
        public void SetGainValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, float newDataValue)
        {
            Logger.Write(string.Format("SvMapCentre:SetGainValue: '{0}' '{1}'", svID, newDataValue), STR_CentreSurface);

            StateVars sv = GetSV(svID);
            StateVarsGain stateVar;

            stateVar = (StateVarsGain)sv;
            if (stateVar != null && stateVar.SubscriberList.Count == 0)
                Logger.Write("SetGainValue: warning - no subscribers!");

            if (sv != null)
            {
                stateVar.Data = newDataValue;
                stateVar.NotifySubscriber();
            }
        }
    }
}
