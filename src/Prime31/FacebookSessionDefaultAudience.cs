/*
 * Declares FacebookSessionDefaultAudience in Prime31, valued from None at 0 to Everyone at 3.
 */
namespace Prime31
{
	public enum FacebookSessionDefaultAudience : int
	{
		None = 0,
		OnlyMe = 1,
		Friends = 2,
		Everyone = 3
	}
}
