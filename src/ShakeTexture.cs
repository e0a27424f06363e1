/*
 * Draws a texture in the bottom-left corner that jumps between two horizontal positions for
 * duracio seconds after Start, then stops drawing it. Parpadeig and WaitTenthSecond call each
 * other in a loop: each pass flips parp and waits 0.1 s, until elapsed wall-clock time reaches
 * duracio.
 */
using UnityEngine;
using System.Collections;

public class ShakeTexture : MonoBehaviour {
	private System.DateTime start;
	
	public Texture2D textura;
	public float duracio;
	
	//Per a la mostra de la textura i el efecte parpadeig
	private bool parp;
	private bool showShake;
	// Use this for initialization
	void Start () 
	{
		this.start = System.DateTime.Now;
		showShake = true;
		Parpadeig();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void OnGUI()
	{
		// Both sizes come from screen height: on a 1080-pixel-tall screen the texture is 180 wide
		// and 360 tall, drawn from y 720.
		float screenHeight = Screen.height / 3;
		float screenWidth = Screen.height / 6;
		
		Vector2 inicial = new Vector2(0, Screen.height - screenHeight);
		if (showShake)
		{
			if (parp)
				GUI.DrawTexture(new Rect(inicial.x, inicial.y, screenWidth, screenHeight), textura);
			else
				GUI.DrawTexture(new Rect(inicial.x + 10, inicial.y, screenWidth, screenHeight), textura);
		}
	}
	
	System.Collections.IEnumerator WaitTenthSecond()
	{
		yield return new WaitForSeconds(0.1f);
		Parpadeig();
	}
	
	
	public void Parpadeig()
	{
		System.TimeSpan diferencia = System.DateTime.Now.Subtract(this.start);
		double transcorregut = diferencia.TotalSeconds;
		if (transcorregut < duracio)
		{
			parp = !parp;
			StartCoroutine("WaitTenthSecond");
		}
		else
			showShake = false;
	}
}
