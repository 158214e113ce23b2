/*
 * Dictionary of state variables keyed by centre-surface device ID, with typed getters and setters
 * that look up an entry and cast it to the expected state-variable type. A missing key is
 * tolerated: getters return a default and setters do nothing. A key that holds a different type
 * throws InvalidCastException at the cast. SetParent reaches only the entries present when it is
 * called.
 */
using System;
using System.Collections.Generic;
using Galritra.Objects;
using System.Runtime.Serialization;
using Galritra.Objects.StateVars;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;

namespace Etype_CentreSurface
{
    public class SvMapCentre : Dictionary<CentreSurfaceDeviceIDs, StateVars>
    {
        private const String STR_CentreSurface = "CentreSurface";

        //HACK
        //see: http://stackoverflow.com/questions/1739735/why-cant-you-create-an-anonymously-typed-collection-inline-using-the-collection
        public static SvMapCentre Create()
        {
            return new SvMapCentre();
        }
        /// <summary>
        /// All constructors are private, so instances come only from Create.
        /// </summary>
        private SvMapCentre() { }
        private SvMapCentre(int capacity) : base(capacity) { }
        private SvMapCentre(IEqualityComparer<CentreSurfaceDeviceIDs> comparer) : base(comparer) { }
        private SvMapCentre(int capacity, IEqualityComparer<CentreSurfaceDeviceIDs> comparer) : base(capacity, comparer) { }
        private SvMapCentre(IDictionary<CentreSurfaceDeviceIDs, StateVars> dictionary) : base(dictionary) { }
        private SvMapCentre(IDictionary<CentreSurfaceDeviceIDs, StateVars> dictionary, IEqualityComparer<CentreSurfaceDeviceIDs> comparer) : base(dictionary, comparer) { }
        private SvMapCentre(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// These overloads forward to the base Add, which is still available for any StateVars.
        /// </summary>
        public void Add(CentreSurfaceDeviceIDs key, StateVarsString value)
        {
            base.Add(key, value);
        }

        public void Add(CentreSurfaceDeviceIDs key, StateVarsSwitch value)
        {
            base.Add(key, value);
        }

        public String GetStringValue(CentreSurfaceDeviceIDs svID)
        {
            String value = String.Empty;

            StateVars sv = GetSV(svID);

            if (sv != null)
            {
                // A null string comes back as empty, so callers get "" both for a missing key and
                // for a null value.
                value = ((StateVarsString)sv).Data;
                if (value == null)
                    value = "";
            }

            return value;
        }

        public Byte[] GetBlockValue(CentreSurfaceDeviceIDs svID)
        {
            Byte[] value = null;

            StateVars sv;
            // Uses TryGetValue directly instead of the virtual GetSV, so an override of GetSV does
            // not change this lookup; a missing key yields null.
            if (TryGetValue(svID, out sv))
            {
                value = ((StateVarsBlock)sv).Data;
            }

            return value;
        }

        public void SetBlockValue(CentreSurfaceDeviceIDs svID, Byte[] newDataValue)
        {
            StateVars sv = GetSV(svID);
            if (sv != null)
            {
                ((StateVarsBlock)sv).SetAndNotify(newDataValue);
            }
        }

        /// <summary>
        /// Returns null for a missing key instead of throwing. Every other accessor except
        /// GetBlockValue goes through this method.
        /// </summary>
        public virtual StateVars GetSV(CentreSurfaceDeviceIDs svID)
        {
            StateVars v = null;
            TryGetValue(svID, out v);
            return v;
        }

        public byte GetSwitchValue(CentreSurfaceDeviceIDs svID)
        {
            // A missing key returns 0, which cannot be told apart from a stored 0.
            byte value = 0;

            StateVars sv = GetSV(svID);

            if (sv != null)
            {
                value = ((StateVarsSwitch)sv).Data;
            }

            return value;
        }
		/// <summary>
		/// Only entries present at this moment get the parent; entries added later are not touched.
		/// </summary>
		public void SetParent(CentreSurfaceDm parent)
		{
			foreach (KeyValuePair<CentreSurfaceDeviceIDs, StateVars> kvp in this)
			{
				kvp.Value.Parent = parent;
			}
			
		}
        public void SetStringValue(CentreSurfaceDeviceIDs svID, String newDataValue)
        {
            StateVars sv = GetSV(svID);
            if (sv != null)
            {
                ((StateVarsString)sv).SetAndNotify(newDataValue);
            }
        }

        public void SetSwitchValue(CentreSurfaceDeviceIDs svID, byte newDataValue)
        {
            StateVars sv = GetSV(svID);
            if (sv != null)
            {
                ((StateVarsSwitch)sv).SetAndNotify(newDataValue);
            }
        }

        public void SetPercentageValue(CentreSurfaceDeviceIDs svID, float newDataValue)
        {
            StateVars sv = GetSV(svID);

            // A set with no subscribers is logged as a warning but still applied.
            if (sv != null && ((StateVarsPercentage)sv).SubscriberList.Count == 0)
            {
                Logger.Write("SetPercentageValue: warning - no subscribers!");
            }

            if (sv != null)
            {
                ((StateVarsPercentage)sv).SetAndNotify(newDataValue);
            }
        }

        public void SetGainValue(CentreSurfaceDeviceIDs svID, float newDataValue)
        {
            // The cast runs before the null check: a null result casts without error, while a
            // different type throws.
            StateVarsGain sv = (StateVarsGain)GetSV(svID);

            if (sv != null && sv.SubscriberList.Count == 0)
            {
                Logger.Write("SetGainValue: warning - no subscribers!");
            }

            if (sv != null)
            {
                // Assigns Data and notifies in two separate steps, where the other setters use
                // SetAndNotify.
                sv.Data = newDataValue;
                sv.NotifySubscriber();
            }
        }
    }
}
