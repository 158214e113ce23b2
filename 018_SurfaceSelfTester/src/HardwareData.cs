/*
 * Holds a hardware event id, its data type and an optional name, all set by the constructor as
 * public fields.
 */
using Galritra.Objects;

namespace SurfaceSelfTester {
	public class HardwareData
	{
		public BaseObject.HardwareEventIds HardwareEvent;
		public HardwareDataType HardwareType;
		public string HardwareEventName;

		public HardwareData(BaseObject.HardwareEventIds He, HardwareDataType Ht, string Hs="")
		{
			this.HardwareEvent = He;
			this.HardwareType= Ht;
			this.HardwareEventName= Hs;
		}
	}
}
