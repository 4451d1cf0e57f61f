/*
 * Same platforms as GAPlatform but numbered from zero, without None, so casts between them
 * misalign.
 */
namespace GameAnalyticsSDK
{
    public enum GAPlatformSignUp
    {
		iOS     = 0,
		Android = 1,
    }
}
