/*
 * Scrolls the sky material sideways as the main camera turns, to fake a panorama.
 */
using UnityEngine;

public class SkyCamera : MonoBehaviour {
    public Transform mainCamTransform;
    
    public Material skymat;
    private float oldYrot;

void Awake()
{
    oldYrot = mainCamTransform.eulerAngles.y;
}

    float yAngle;
    void Update()
    {
     yAngle = mainCamTransform.eulerAngles.y - oldYrot;
    // Wraps the change into -180 to 180, so turning from 359 to 1 gives +2 and an offset step of
    // 0.02 instead of a jump.
    if( yAngle > 180f ) yAngle -= 360f;
    if( yAngle < -180f ) yAngle += 360f;
	
    skymat.SetTextureOffset ("_MainTex", new Vector2(skymat.mainTextureOffset.x + (yAngle/100f), 0));
    oldYrot = mainCamTransform.eulerAngles.y;
    }
	void OnDestroy()
	{
		// Puts the shared material's offset back to zero.
		skymat.SetTextureOffset ("_MainTex", new Vector2(0, 0));
	}
}
