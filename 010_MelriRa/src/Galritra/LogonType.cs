namespace Galritra
{
    /// <summary>
    /// Logon types of advapi32 LogonUser.
    /// </summary>
    internal enum LogonType
    {
        LOGON32_LOGON_NEW_CREDENTIALS = 9,
    }
}
