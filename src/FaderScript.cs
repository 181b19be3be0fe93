/*
 * Fades a renderer's material to or from black over duration seconds once StartFade is called.
 * Alpha is interpolated between 0 and maxAlpha from the elapsed time: FADE_OUT darkens toward
 * maxAlpha, and FADE_IN clears toward 0.
 */
using UnityEngine;

public class FaderScript : MonoBehaviour {
	public enum MODE {
		FADE_IN,
		FADE_OUT
	}
	
	private bool isActive;
	
	public float maxAlpha = 0.5f;
	
	public float duration = 1f;
	public MODE mode = MODE.FADE_OUT;
	
	private void Update() 
	{
		if (isActive) {
			elapsedTime += Time.deltaTime;
			
			renderer.material.color = new Color(0, 0, 0, GetAlpha());
			
			if (elapsedTime >= duration) {
				isActive = false;
				FadeDone();
			}
		}
	}
	
	private float GetAlpha()
	{
		if (mode == MODE.FADE_IN) {
			return Mathf.Lerp(maxAlpha, 0, elapsedTime / duration);
		}
		else {
			return Mathf.Lerp(0, maxAlpha, elapsedTime/duration);
		}
	}
	
	private float elapsedTime = 0;
	public void StartFade() 
	{
		elapsedTime  = 0;
		isActive = true;
	}
	
	private void FadeDone()
	{
		
	}
}
