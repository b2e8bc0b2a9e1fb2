/*
 * Picks the font and text materials that match the device language, serving them from the fonts
 * and materials assigned to the one registered instance. The static getters all read `instance`,
 * which is set in Awake, so they can only be called once that Awake has run. Chinese, Japanese and
 * Korean map to the MING_LIU set. The eight listed European languages, any other language and
 * every call made in the editor map to the DIMBO set.
 */
using UnityEngine;

public class FontLocalizer : MonoBehaviour {
	
	public static FontLocalizer instance;
	
	public CCFont DIMBO;
	/// <summary>
	/// Each font has a parallel set of four materials, so a new font group needs its own outline,
	/// shadow and smooth entries in every getter.
	/// </summary>
	public CCFont MING_LIU;
	
	public Material DIMBO_OUTLINE_BLACK;
	public Material DIMBO_OUTLINE_WHITE;
	public Material DIMBO_SHADOW_BLACK;
	public Material DIMBO_SMOOTH;
	
	public Material MING_LIU_OUTLINE_BLACK;
	public Material MING_LIU_OUTLINE_WHITE;
	public Material MING_LIU_SHADOW_BLACK;
	public Material MING_LIU_SMOOTH;
	
	void Awake() {
		// A second copy only logs and returns, so `instance` keeps pointing at the first one and
		// the getters never return this copy's fonts.
		if (instance) {
			print("Only one instance of the FontLocalizer script in a scene is allowed");
			return;
		}
		instance = this;
	}
	
	public static CCFont getFont() {
		// In the editor the system language is ignored, so a Japanese machine running in the
		// editor still gets DIMBO.
		if (!Application.isEditor) {
			switch (Application.systemLanguage) {
				case SystemLanguage.English:
				case SystemLanguage.Spanish:
				case SystemLanguage.Italian:
				case SystemLanguage.French:
				case SystemLanguage.German:
				case SystemLanguage.Portuguese:
				case SystemLanguage.Russian:
				case SystemLanguage.Turkish:
					return instance.DIMBO;
				
				case SystemLanguage.Chinese:
				case SystemLanguage.Japanese:
				case SystemLanguage.Korean:
					return instance.MING_LIU;
				
				default:
					return instance.DIMBO;
			}
		}
		return instance.DIMBO;
	}
	
	/// <summary>
	/// Any FontOutlineColor other than Black or White falls back to the black outline material of
	/// the chosen font.
	/// </summary>
	public static Material getOutline(FontOutlineColor outlineColor) {
		if (!Application.isEditor) {
			switch (Application.systemLanguage) {
				case SystemLanguage.English:
				case SystemLanguage.Spanish:
				case SystemLanguage.Italian:
				case SystemLanguage.French:
				case SystemLanguage.German:
				case SystemLanguage.Portuguese:
				case SystemLanguage.Russian:
				case SystemLanguage.Turkish:
					switch (outlineColor) {
						case FontOutlineColor.Black: return instance.DIMBO_OUTLINE_BLACK;
						case FontOutlineColor.White: return instance.DIMBO_OUTLINE_WHITE;
						default: return instance.DIMBO_OUTLINE_BLACK;
					}
				
				case SystemLanguage.Chinese:
				case SystemLanguage.Japanese:
				case SystemLanguage.Korean:
					switch (outlineColor) {
						case FontOutlineColor.Black: return instance.MING_LIU_OUTLINE_BLACK;
						case FontOutlineColor.White: return instance.MING_LIU_OUTLINE_WHITE;
						default: return instance.MING_LIU_OUTLINE_BLACK;
					}
				
				default:
					switch (outlineColor) {
						case FontOutlineColor.Black: return instance.DIMBO_OUTLINE_BLACK;
						case FontOutlineColor.White: return instance.DIMBO_OUTLINE_WHITE;
						default: return instance.DIMBO_OUTLINE_BLACK;
					}
			}
		}
		else {
			switch (outlineColor) {
				case FontOutlineColor.Black: return instance.DIMBO_OUTLINE_BLACK;
				case FontOutlineColor.White: return instance.DIMBO_OUTLINE_WHITE;
				default: return instance.DIMBO_OUTLINE_BLACK;
			}
		}
	}
	
	/// <summary>
	/// Takes no colour argument because each font has only a black shadow material.
	/// </summary>
	public static Material getShadow() {
		if (!Application.isEditor) {
			switch (Application.systemLanguage) {
				case SystemLanguage.English:
				case SystemLanguage.Spanish:
				case SystemLanguage.Italian:
				case SystemLanguage.French:
				case SystemLanguage.German:
				case SystemLanguage.Portuguese:
				case SystemLanguage.Russian:
				case SystemLanguage.Turkish:
					return instance.DIMBO_SHADOW_BLACK;
				
				case SystemLanguage.Chinese:
				case SystemLanguage.Japanese:
				case SystemLanguage.Korean:
					return instance.MING_LIU_SHADOW_BLACK;
				
				default:
					return instance.DIMBO_SHADOW_BLACK;
			}
		}
		return instance.DIMBO_SHADOW_BLACK;
	}
	
	public static Material getSmooth() {
		if (!Application.isEditor) {
			switch (Application.systemLanguage) {
				case SystemLanguage.English:
				case SystemLanguage.Spanish:
				case SystemLanguage.Italian:
				case SystemLanguage.French:
				case SystemLanguage.German:
				case SystemLanguage.Portuguese:
				case SystemLanguage.Russian:
				case SystemLanguage.Turkish:
					return instance.DIMBO_SMOOTH;
				
				case SystemLanguage.Chinese:
				case SystemLanguage.Japanese:
				case SystemLanguage.Korean:
					return instance.MING_LIU_SMOOTH;
				
				default:
					return instance.DIMBO_SMOOTH;
			}
		}
		return instance.DIMBO_SMOOTH;
	}
}
