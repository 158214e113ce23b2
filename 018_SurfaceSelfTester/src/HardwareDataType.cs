namespace SurfaceSelfTester
{
	/// <summary>
	/// The kind of a surface control. Each name is also the root element of the message that the
	/// surface's test server takes for that kind of control.
	/// </summary>
	public enum HardwareDataType
	{
		SwitchDatatype,
		FaderDatatype,
		EncoderDatatype,
		EncoderSwitchDatatype
	}
}
