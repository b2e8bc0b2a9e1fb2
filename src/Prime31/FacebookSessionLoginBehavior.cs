/*
 * Declares FacebookSessionLoginBehavior in Prime31, with three options valued 0 to 2.
 */
namespace Prime31
{
	public enum FacebookSessionLoginBehavior : int
	{
		SSO_ONLY = 0,
		SSO_WITH_FALLBACK = 1,
		SUPPRESS_SSO = 2
	}
}
