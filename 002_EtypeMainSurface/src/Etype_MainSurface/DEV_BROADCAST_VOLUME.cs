/*
 * Sequential layout of a Windows volume device-broadcast record; dbcv_unitmask holds one bit per
 * drive letter, with bit 0 for A.
 */
using System.Runtime.InteropServices;

namespace Etype_MainSurface
{
    [StructLayout(LayoutKind.Sequential)]
    public struct DEV_BROADCAST_VOLUME
    {
        public int dbcv_size;
        public int dbcv_devicetype;
        public int dbcv_reserved;
        public int dbcv_unitmask;
    }
}
