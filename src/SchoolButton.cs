/*
 * Show switches the cave view to the school through the cave-school swap manager.
 */
using UnityEngine;

public class SchoolButton : MonoBehaviour 
{
	public void Show()
	{
		Managers.Objects.CaveSchoolSwapManager.SwapToSchool();
	}
}
