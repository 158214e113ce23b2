namespace SharedResources
{
	/// <summary>
	/// Field order and 4-byte sizes match the start of the Win32 volume broadcast header,
	/// because Marshal.PtrToStructure copies it straight from lParam. The device type sits at
	/// byte offset 4, which WndProc reads before marshalling.
	/// </summary>
	public struct DevbroadcastVolume
	{
		public int dbcv_size;
		public int dbcv_devicetype;
		public int dbcv_reserved;
		public int dbcv_unitmask;
	}
}
