/*
 * Slides the object in local space with iTween. Show jumps to startPositionShow and tweens to
 * endPositionShow, and Hide does the same with the hide settings, each with its own delay,
 * duration and ease. Start calls Show when showAtStart is set. IsShown reports the last call, not
 * whether its tween has finished.
 */
using UnityEngine;

public class TransitionScript : MonoBehaviour 
{
	public bool showAtStart = true;
	
	private bool shown = false;
	public bool IsShown
	{
		get { return shown;}
	}
	
	public float delayShow = 0;
	public float delayHide = 0;
	
	public Vector3 startPositionShow = new Vector3(0, 0, 0);
	public Vector3 endPositionShow = new Vector3(0, 0, 0);
	
	public Vector3 startPositionHide = new Vector3(0, 0, 0);
	public Vector3 endPositionHide = new Vector3(0, 0, 0);
	
	public float timeShow = 1.0f;
	public float timeHide = 1.0f;
	
	public iTween.EaseType typeShow = iTween.EaseType.linear;
	public iTween.EaseType typeHide = iTween.EaseType.linear;
	
	void Start () 
	{
		if(this.showAtStart)
			this.Show();
	}
	
	public void Show()
	{
		this.shown = true;
		
		this.gameObject.transform.localPosition = this.startPositionShow;
		
		// Stopping the running tween first keeps an earlier Show or Hide from still moving the
		// object.
		iTween.Stop(this.gameObject);
		
		iTween.MoveTo(this.gameObject, iTween.Hash("islocal", true, "position", this.endPositionShow, "delay", this.delayShow, "time", this.timeShow, "easetype", this.typeShow));
	}
	
	public void Hide()
	{
		this.shown = false;
		
		this.gameObject.transform.localPosition = this.startPositionHide;
		
		iTween.Stop(this.gameObject);
		
		iTween.MoveTo(this.gameObject, iTween.Hash("islocal", true, "position", this.endPositionHide, "delay", this.delayHide, "time", this.timeHide, "easetype", this.typeHide));
	}
}
