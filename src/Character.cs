/*
 * Drives the runner's look. Update spins the model about x while rotating is set, or sways it
 * about y while idle. jump lifts the body with two chained iTween moves whose completion messages
 * come back to this object. playDieAnim cancels any jump in flight and puts the body back at the
 * rest height read in Awake, so Awake must run before any jump. restoreEyes and the lightning and
 * engine calls switch the child looks back on afterwards.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The runner: rolls while running, jumps by lifting its body (the "Player" collider); other looks
/// are placeholder children switched on and off.
/// </summary>
public class Character : MonoBehaviour
{
	/// <summary>
	/// Public flags that nothing in this class sets; the tests read them.
	/// </summary>
	public bool dead;
	public bool gotMagnet;
	public bool gotLightning;
	
	public GameObject body;
	public GameObject model;
	public GameObject eyes;
	public GameObject aura;
	public GameObject engine;
	
	private const float JUMP_HEIGHT = 0.8f;
	private const float JUMP_TIME = 0.35f;
	private const float ROLL_SPEED = 720f;
	
	private float bodyY;
	private bool jumping;
	private bool rotating;
	private bool idle;
	
	void Awake()
	{
		bodyY = body.transform.localPosition.y;
	}
	
	public void jump()
	{
		// Only one jump runs at a time: jumping stays set through both halves, 0.35 s up and 0.35
		// s down, and a dead runner never jumps.
		if(jumping || dead)
			return;
		jumping = true;
		iTween.MoveTo(body, iTween.Hash("y", bodyY + JUMP_HEIGHT, "islocal", true, "time", JUMP_TIME, "easetype", "easeOutQuad", "oncomplete", "onJumpTop", "oncompletetarget", gameObject));
	}
	
	private void onJumpTop()
	{
		// The fall goes back to the bodyY captured in Awake, not to wherever the body was when the
		// jump began.
		iTween.MoveTo(body, iTween.Hash("y", bodyY, "islocal", true, "time", JUMP_TIME, "easetype", "easeInQuad", "oncomplete", "onJumpEnd", "oncompletetarget", gameObject));
	}
	
	private void onJumpEnd()
	{
		jumping = false;
	}
	
	public void startRotating()
	{
		rotating = true;
	}
	
	public void stopRotating()
	{
		rotating = false;
	}
	
	public void playStartAnim()
	{
		jump();
	}
	
	/// <summary>
	/// Lands the body, closes the eyes (squashed on a collision) and waits a moment.
	/// </summary>
	public IEnumerator playDieAnim(DeathType dt)
	{
		// Stopping the tween means onJumpEnd never arrives, which is why jumping is cleared here
		// by hand.
		iTween.Stop(body);
		body.transform.localPosition = new Vector3(0, bodyY, 0);
		jumping = false;
		eyes.SetActive(false);
		aura.SetActive(false);
		engine.SetActive(false);
		if(dt == DeathType.Collide)
			model.transform.localScale = new Vector3(1.2f, 0.6f, 1.2f);
		yield return new WaitForSeconds(0.5f);
	}
	
	public void restoreEyes()
	{
		eyes.SetActive(true);
		model.transform.localScale = Vector3.one;
	}
	
	public void enableIdleAnim(bool status)
	{
		idle = status;
		// Clearing the rotation keeps a leftover roll angle from tilting the idle sway.
		model.transform.localRotation = Quaternion.identity;
	}
	
	public void playLightningBeginAnim()
	{
		aura.SetActive(true);
	}
	
	public void playLightningEndAnim()
	{
		aura.SetActive(false);
	}
	
	public void setupEngine(bool status)
	{
		engine.SetActive(status);
	}
	
	void Update()
	{
		// Rolling wins over idle; at 720 degrees per second the model makes two turns a second.
		// Idle sways up to 15 degrees each way, with a period of about 2.1 s (2π/3).
		if(rotating)
			model.transform.Rotate(ROLL_SPEED * Time.deltaTime, 0, 0);
		else if(idle)
			model.transform.localRotation = Quaternion.Euler(0, Mathf.Sin(Time.time * 3f) * 15f, 0);
	}
}
