/*
 * A popup listing three offer providers with a localized title, descriptions and close label.
 * Start routes each button to a handler on this object by name. Closing plays a sound, sends
 * closedCallback to callbackTarget and removes the popup, and OnDestroy unregisters all four
 * buttons. The opener must set callbackTarget and closedCallback before the close button is
 * pressed.
 */
using UnityEngine;

public class FreePopup : MonoBehaviour
{
	/// <summary>
	/// The method name sent with SendMessage to callbackTarget on close; by default Unity logs an
	/// error when no component receives it.
	/// </summary>
	public string closedCallback;
	public GameObject callbackTarget;
	
	public GameObject closeButton;
	public CCText closeText;
	public CCText titleText;

	public CCText nativeXDesc;
	public CCText tapJoyDesc;
	public CCText vungleDesc;
	
	public GameObject nativeXButton;
	public GameObject tapjoyButton;
	public GameObject vungleButton;
	
	
	private void Start()
	{		
		// Records this popup as the last screen shown.
		Configuration.lastScreen(FlurryEvents.SCREEN_FREE);
		
		titleText.Font = FontLocalizer.getFont();
		titleText.renderer.materials = new Material[] {FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		titleText.Text = Localizer.getString("freePopup_title");
		
		closeText.Font = FontLocalizer.getFont();
		closeText.renderer.materials = new Material[] {FontLocalizer.getOutline(FontOutlineColor.Black)};
		closeText.Text = Localizer.getString("popup_close");
		
		nativeXDesc.Font = FontLocalizer.getFont();
		nativeXDesc.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		nativeXDesc.Text = Localizer.getString("freePopup_natveXDesc");	
		
		tapJoyDesc.Font = FontLocalizer.getFont();
		tapJoyDesc.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		tapJoyDesc.Text = Localizer.getString("freePopup_tapjoyDesc");	
		
		vungleDesc.Font = FontLocalizer.getFont();
		vungleDesc.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		vungleDesc.Text = Localizer.getString("freePopup_VungleDesc");
		
		InteractionUtils.addObject(nativeXButton, "onNativeXPressed",
			gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(tapjoyButton, "onTapjoyPressed",
			gameObject, Utils.getCamera("HudCam"));	
		InteractionUtils.addObject(vungleButton, "onVunglePressed",
			gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(closeButton, "onClosePressed",
			gameObject, Utils.getCamera("HudCam"));
	}
	
	
	public void onNativeXPressed()
	{
	}
	
	public void onTapjoyPressed()
	{
	}
	
	public void onVunglePressed()
	{
	}
	
	public void onClosePressed()
	{
		SoundManager.playButton();
		// The opener's callback runs before the popup is removed.
		callbackTarget.SendMessage(closedCallback);
		
		PopupManager.instance.removePopup(gameObject);
	}
	
	private void OnDestroy()
	{
		InteractionUtils.removeObject(nativeXButton);
		InteractionUtils.removeObject(tapjoyButton);
		InteractionUtils.removeObject(vungleButton);
		InteractionUtils.removeObject(closeButton);
	}
}
