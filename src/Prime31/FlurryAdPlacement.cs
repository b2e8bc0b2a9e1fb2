/*
 * Declares FlurryAdPlacement in Prime31, with two banner positions and FullScreen, valued 0 to 2.
 */
namespace Prime31
{
	public enum FlurryAdPlacement : int
	{
		BannerBottom = 0,
		BannerTop = 1,
		FullScreen = 2
	}
}
