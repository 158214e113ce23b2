/*
 * Sequential, 4-byte-packed layout of an overlapped I/O record passed to native calls, so that
 * field order and sizes follow the native structure.
 */
using System;
using System.Runtime.InteropServices;

namespace winusbdotnet
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 4)]
    public struct NativeOverlapped
    {
        public IntPtr Internal;
        public IntPtr InternalHigh;
        public Int64 Pointer;
        public IntPtr Event;
    }
}
