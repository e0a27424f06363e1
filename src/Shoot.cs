/*
 * Throws a ball whose speed grows with how long an on-screen button is held. While the button is
 * held, OnGUI measures time since the press began, capped at 1 s, and draws a progress texture
 * scaled by it. Releasing the mouse clears the press in Update and calls MakeBall, which replaces
 * any earlier ball with one thrown using that hold time.
 */
using UnityEngine;

public class Shoot : MonoBehaviour {
	
	// Ball Object
	private GameObject ball;
	// Ignoring Objects
	public GameObject[] ignoringObjects;
	private GameObject ballClone = null;
	public GameObject ballPrefab = null;
	public Texture2D ballGUI = null;
	public Texture2D ballGUIProgress = null;
	
	private float startTime;
	private bool pressed;
	private float time;
	
	//throwSpeed
	private Vector3 throwSpeed = new Vector3(0.0f, 3.0f, 20.0f);
	void Update () {
		if (Input.GetMouseButtonUp(0)) {
			pressed = false;
			MakeBall();
		}
		
		
	}
	
	private void OnGUI()
	{
		GUI.DrawTexture(new Rect(Screen.width/2 - Screen.width/6f, Screen.height - Screen.width/6, Screen.width / 3, Screen.width / 6), ballGUI);
		if (GUI.RepeatButton (new Rect(Screen.width/2 - Screen.width/6f, Screen.height - Screen.width/6, Screen.width/3, Screen.width/6), string.Empty, new GUIStyle()))
		{
			if (!pressed)
			{
				this.startTime = Time.time;
				pressed = true;
			}
			this.time = Time.time - startTime;
			if (time > 1)
				time = 1;
			Debug.Log(time);
			
			float w = Screen.width / 3 * time;
			float h = Screen.width / 6 * time;
			
			GUI.DrawTexture(new Rect(Screen.width / 2 - w/2, Screen.height - h, w, h), ballGUIProgress);
		}
	}
	
	private void MakeBall()
	{
		// Reset to the base speed on each throw so the hold-time boost does not pile up across
		// throws.
		throwSpeed = new Vector3(0.0f, 3.0f, 20.0f);
		if(ball)
			Destroy(ball);
		
		ball = Instantiate(ballPrefab, new Vector3(transform.position.x, (transform.position.y - 1.0f), transform.position.z), transform.rotation) as GameObject;
	
		//Ball is ignoring this colliders
		foreach (GameObject ignoringObject in ignoringObjects)
		{
			Physics.IgnoreCollision(ignoringObject.transform.GetComponent<Collider>(), ball.transform.GetComponent<Collider>());
		}
		// A 0.5 s hold gives (0, 8, 26); the 1 s cap gives at most (0, 13, 32).
		throwSpeed.y += time * 10;
		throwSpeed.z += time * 12;
		
		// TransformDirection turns the local speed into world space, so the throw follows this
		// object's facing.
		ball.GetComponent<Rigidbody>().velocity = transform.TransformDirection(throwSpeed);
	}
}
