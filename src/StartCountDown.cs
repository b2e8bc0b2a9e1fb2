using UnityEngine;

/// <summary>
/// The 3-2-1 on the HUD after a continue, driven by an iTween on this object (so pausing its tweens
/// pauses it).
/// </summary>
public class StartCountDown : MonoBehaviour
{
	public CCText countDownText;
	
	public void startCountDown()
	{
		iTween.Stop(gameObject);
		countDownText.Text = "3";
		iTween.ValueTo(gameObject, iTween.Hash("from", 3f, "to", 0f, "time", 3f, "easetype", "linear",
			"onupdate", "onCountDownUpdate", "onupdatetarget", gameObject,
			"oncomplete", "onCountDownComplete", "oncompletetarget", gameObject));
	}
	
	private void onCountDownUpdate(float val)
	{
		countDownText.Text = Mathf.Max(1, Mathf.CeilToInt(val)).ToString();
	}
	
	private void onCountDownComplete()
	{
		countDownText.Text = "";
	}
}
