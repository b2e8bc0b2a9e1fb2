/*
 * On start, gives the loading label the localized font, shadow and black outline materials and the
 * localized "loading" string. FontLocalizer and Localizer must already be loaded.
 */
using UnityEngine;

public class MiniLoading : MonoBehaviour {
	
	public CCText loadingText;
	
	void Start () {
		
		// set font material
		loadingText.Font = FontLocalizer.getFont();
		// The shadow material comes first and the outline second in the material array.
		loadingText.renderer.materials = new Material[]{FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		
		// set loading text
		loadingText.Text = Localizer.getString("loading");
	}
}
