/*
 * Shows a click prompt object once an egg has waited delayBeforeClick seconds, and hides it when
 * the egg cracks. The prompt starts hidden. The delay timer advances only in Update, and it pauses
 * at night when dayOnly is set.
 */
using UnityEngine;

[RequireComponent(typeof(EggScript))]
public class EggClickClick : MonoBehaviour {
	
	private Timer timer;
	public GameObject clickObject;
	public float delayBeforeClick = 30;
	public bool dayOnly = true;
	
	private void Start() {
		HideClickClick(null);
		GetComponent<EggScript>().EggCracked += HideClickClick;
		
		timer = new Timer();
		timer.Time = delayBeforeClick;
		timer.AutoOff = true;
		timer.TimeIsUpEvent += ShowClickClick;
		timer.Active = true;
	}
	
	private void Update() {	
		if (dayOnly && Managers.Objects.CaveGameManager.IsNight)
			return;
		
		timer.Update(Time.deltaTime);
	}
	
	private void ShowClickClick() {
		clickObject.SetActiveRecursively(true);
	}
	
	private void HideClickClick(EggScript egg) {
		clickObject.SetActiveRecursively(false);
	}
}
