/*
 * Progression status values: Undefined as the zero default, then Start, Complete and Fail.
 */
namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }
}
