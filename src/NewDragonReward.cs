/*
 * Item reward that unlocks the dragon type typeToEnabled through both apply paths, and makes the
 * player crack an egg on the board before moving on.
 */
using UnityEngine;

public class NewDragonReward : NewItemReward {
	
	public CHAPTER_DRAGON_ORDER typeToEnabled;
	
	public override GameObject GetRewardDisplay() {
		GameObject display = base.GetRewardDisplay();
		// Until the egg cracks, the first UIButton found is hidden and disabled and the texts
		// under @ItemArrow are hidden, so the board cannot be closed.
		display.GetComponentInChildren<UIButton>().gameObject.GetComponent<MeshRenderer>().enabled = false;
		display.GetComponentInChildren<UIButton>().controlIsEnabled = false;
		foreach (MeshRenderer texts in display.transform.FindChild("@ItemArrow").GetComponentsInChildren<MeshRenderer>()) {
			texts.enabled = false;
		}
		// On cracking, all of that is shown again; the crack hint arrow is destroyed at once and
		// @Egg2 three seconds later.
		display.GetComponentInChildren<EggScript>().EggCracked += delegate(EggScript script) {
			display.GetComponentInChildren<UIButton>().gameObject.GetComponent<MeshRenderer>().enabled = true;
			display.GetComponentInChildren<UIButton>().controlIsEnabled = true;
			Destroy(display.transform.FindChild("@CrackEggArrow").gameObject);
			Destroy(display.transform.FindChild("@Egg2").gameObject, 3f);
			foreach (MeshRenderer texts in display.transform.FindChild("@ItemArrow").GetComponentsInChildren<MeshRenderer>()) {
				texts.enabled = true;
			}
		};
		return display;
	}

	public override void ApplyReward ()
	{
		Managers.Player.SetEnabledDragon(typeToEnabled, true);
	}

	public override void ApplyRewardImmediately ()
	{
		Managers.Player.SetEnabledDragon(typeToEnabled, true);
	}
}
