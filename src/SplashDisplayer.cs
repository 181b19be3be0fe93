/*
 * Shows splash textures on a mesh one after another and moves to the next texture on each timer
 * tick. Textures arrive through AddSplash while loading is still running, and
 * StartDisplayingSplashes shows the first texture and starts the timer. Once the list is used up
 * and AllSplashesLoaded is true, the display stops the timer and fires allDisplayedTrigger; until
 * then a tick with no new texture leaves the current one on screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SplashDisplayer : MonoBehaviour {

	public MeshRenderer meshRenderer;
	private Timer timer;
	public ManualTrigger allDisplayedTrigger;
	private bool allSplashesLoaded;
	private float timeForEachSplash = 3;
	private IList<Texture2D> splashes = new List<Texture2D>();
	/// <summary>
	/// Index of the texture on screen; -1 means none has been shown yet, so the first GetNextSplash
	/// returns index 0.
	/// </summary>
	private int currentSplash = -1;

	public bool AllSplashesLoaded{
		get{
			return allSplashesLoaded;
		}
		set{
			allSplashesLoaded = value;
		}
	}

	// Use this for initialization
	void Start () {
		timeForEachSplash = float.Parse(MiscLoader.Instance.GetLocalizedValue("splashTime"));
		timer = new Timer();
		timer.Time = timeForEachSplash;
		timer.AutoOff = false;
		timer.TimeIsUpEvent+=NextSplash;
		timer.Active = false;
	}
	
	// Update is called once per frame
	void Update () {
		timer.Update(Time.deltaTime);
	}

	void NextSplash(){
		if(HasMoreSplashes()){
			meshRenderer.material.mainTexture = GetNextSplash();
		} else if(AllSplashesLoaded){
			timer.Active=false;
			allDisplayedTrigger.SendTriggerOnManually();
		} else {

		}
	}

	public void AddSplash(Texture2D splash){
		splashes.Add(splash);
	}

	private bool HasMoreSplashes(){
		return currentSplash < splashes.Count-1;
	}

	private Texture2D GetNextSplash(){
		currentSplash++;
		return splashes[currentSplash];
	}

	public void StartDisplayingSplashes(){
		NextSplash();
		timer.Active = true;
	}
}
