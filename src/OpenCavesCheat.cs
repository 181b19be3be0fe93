/*
 * While activated, pressing F1 marks caves 1 to 4 as reached and finished, then enables the map
 * GUI again.
 */
using UnityEngine;

public class OpenCavesCheat : AbstractCheat {
	
	public OpenCavesCheat() {
	}
	
	private void Update() {
		if (Activated) {
			if (Input.GetKeyDown("f1")) {
				EnableCave(1);
				EnableCave(2);
				EnableCave(3);
				EnableCave(4);
				
				GUIMapManager.Instance.EnableGUI();
			}
		}
	}
	
	/// <summary>
	/// LastCave only ever grows. A cave that is already finished keeps its day count, while any
	/// other cave gets 1 day. The change event fires for every cave either way.
	/// </summary>
	private void EnableCave(int caveIndex) {
		if (caveIndex > SaveDataContainer.Instance.LastCave) {
			SaveDataContainer.Instance.LastCave = caveIndex;
		}
		if (!SaveDataContainer.Instance.CaveFinished(caveIndex)) {
			SaveDataContainer.Instance.SetCaveFinished(caveIndex, true);
			SaveDataContainer.Instance.SetDaysToFinishCave(caveIndex, 1);
		}
		MapManager.Instance.TriggerCaveChanged(caveIndex);	
	
	}
}
