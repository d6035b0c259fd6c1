/*
 * Gender values, with Undefined as the zero default before male and female.
 */
namespace GameAnalyticsSDK
{
    public enum GAGender
    {
        Undefined,
        male,
        female
    }
}
