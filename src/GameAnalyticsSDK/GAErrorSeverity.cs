/*
 * Severity levels from Undefined up to Critical; using Debug raises an obsolete warning.
 */
using System;

namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity
    {
        Undefined,
        [Obsolete("This value can only be used by the GA backend")] Debug,
        Info,
        Warning,
        Error,
        Critical
    }
}
