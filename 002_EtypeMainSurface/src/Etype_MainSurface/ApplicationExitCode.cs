/*
 * Numeric process exit codes: zero for success, with distinct nonzero values for specific failure
 * causes.
 */
namespace Etype_MainSurface
{
    public enum ApplicationExitCode
    {
        Success = 0,
        Failure = 1,
        CantWriteToApplicationLog = 2,
        CantPersistApplicationState = 3
    }
}
