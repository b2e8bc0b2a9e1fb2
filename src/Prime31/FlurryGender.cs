/*
 * Declares FlurryGender in Prime31, with Male 0, Female 1 and Unknown 2.
 */
namespace Prime31
{
	public enum FlurryGender : int
	{
		Male = 0,
		Female = 1,
		Unknown = 2
	}
}
