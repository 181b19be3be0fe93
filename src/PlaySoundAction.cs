/*
 * On the on signal, plays either an AudioSource or a one-shot clip at this position.
 */
using UnityEngine;

public class PlaySoundAction : AbstractAction {
	
	public AudioSource sourceToPlay; 
	public string sourceName = string.Empty;
	public AudioClip clipToPlay;
	
	public bool playFromSource = true;
	
	protected override void DoTriggerOn ()
	{
		if(playFromSource)
		{
			// A missing source is looked up once by GameObject name and kept for later plays.
			if(sourceToPlay == null)
			{
				sourceToPlay = GameObject.Find(sourceName).audio;
			}
			sourceToPlay.Play();		
		}else{
			AudioSource.PlayClipAtPoint(clipToPlay,this.transform.position);
		}
	}
	
	protected override void DoTriggerOff ()
	{
	}
}
