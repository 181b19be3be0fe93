/*
 * Turns a SubjectMatter value into a fresh instance of the prefab assigned to it in the inspector,
 * which School places as a lecture slot. Every B, C and cave-population value has its own prefab
 * field, but MAMA_CURSOR has only a B variant. NONE and any value without a case both return null.
 * School treats null as an empty slot, and shows its no-lectures notice when both slots are empty.
 */
using UnityEngine;

public class SchoolPrefabs : MonoBehaviour {

	/// <summary>
	/// Field names follow the B and C suffixes of the enum values they are paired with in
	/// CreateSubjectMatter. Instantiate throws if the field for a requested matter is left
	/// unassigned.
	/// </summary>
	public GameObject foodRackB_Prefab;
	
	public GameObject foodRackC_Prefab;

	public GameObject frogB_Prefab;
	
	public GameObject frogC_Prefab;

	public GameObject impB_Prefab;
	
	public GameObject impC_Prefab;

	public GameObject trollB_Prefab;
	
	public GameObject trollC_Prefab;
	
	public GameObject whispB_Prefab;
	
	public GameObject whispC_Prefab;
	
	public GameObject chefB_Prefab;
	
	public GameObject chefC_Prefab;	
	
	public GameObject chestB_Prefab;
	
	public GameObject chestC_Prefab;

	public GameObject gnomeB_Prefab;
	
	public GameObject gnomeC_Prefab;

	public GameObject foodB_Prefab;
	
	public GameObject foodC_Prefab;

	public GameObject mamaCursorB_Prefab;
	
	public GameObject freezeTimeB_Prefab;
	
	public GameObject freezeTimeC_Prefab;

	public GameObject partyTimeB_Prefab;
	
	public GameObject partyTimeC_Prefab;
	
	public GameObject cavePopulationA_Prefab;
	
	public GameObject cavePopulationB_Prefab;	

	/// <summary>
	/// Each call instantiates a new object, so the caller owns it; School destroys it in
	/// DestroyLectures before making the next pair.
	/// </summary>
	public GameObject CreateSubjectMatter( SubjectMatter.SUBJECT_MATTER matter ) {
		switch( matter ) {
		case SubjectMatter.SUBJECT_MATTER.CHEST_B:          return CreateMatter( chestB_Prefab );
		case SubjectMatter.SUBJECT_MATTER.CHEST_C:          return CreateMatter( chestC_Prefab );
		case SubjectMatter.SUBJECT_MATTER.CHEF_B:           return CreateMatter( chefB_Prefab );
		case SubjectMatter.SUBJECT_MATTER.CHEF_C:           return CreateMatter( chefC_Prefab );
		case SubjectMatter.SUBJECT_MATTER.FOOD_B:           return CreateMatter( foodB_Prefab );
		case SubjectMatter.SUBJECT_MATTER.FOOD_C:           return CreateMatter( foodC_Prefab );
		case SubjectMatter.SUBJECT_MATTER.TROLL_B:          return CreateMatter( trollB_Prefab );
		case SubjectMatter.SUBJECT_MATTER.TROLL_C:          return CreateMatter( trollC_Prefab );
		case SubjectMatter.SUBJECT_MATTER.IMP_B:            return CreateMatter( impB_Prefab );
		case SubjectMatter.SUBJECT_MATTER.IMP_C:            return CreateMatter( impC_Prefab );
		case SubjectMatter.SUBJECT_MATTER.GNOME_B:          return CreateMatter( gnomeB_Prefab );
		case SubjectMatter.SUBJECT_MATTER.GNOME_C:          return CreateMatter( gnomeC_Prefab );
		case SubjectMatter.SUBJECT_MATTER.FROG_B:           return CreateMatter( frogB_Prefab );
		case SubjectMatter.SUBJECT_MATTER.FROG_C:           return CreateMatter( frogC_Prefab );
		case SubjectMatter.SUBJECT_MATTER.WHISP_B:          return CreateMatter( whispB_Prefab );
		case SubjectMatter.SUBJECT_MATTER.WHISP_C:          return CreateMatter( whispC_Prefab );
		case SubjectMatter.SUBJECT_MATTER.FOODRACK_B:       return CreateMatter( foodRackB_Prefab );
		case SubjectMatter.SUBJECT_MATTER.FOODRACK_C:       return CreateMatter( foodRackC_Prefab );
		case SubjectMatter.SUBJECT_MATTER.MAMA_CURSOR_B:    return CreateMatter( mamaCursorB_Prefab );
		case SubjectMatter.SUBJECT_MATTER.FREEZE_TIME_B:    return CreateMatter( freezeTimeB_Prefab );
		case SubjectMatter.SUBJECT_MATTER.FREEZE_TIME_C:    return CreateMatter( freezeTimeC_Prefab );
		case SubjectMatter.SUBJECT_MATTER.PARTY_TIME_B:     return CreateMatter( partyTimeB_Prefab );
		case SubjectMatter.SUBJECT_MATTER.PARTY_TIME_C:     return CreateMatter( partyTimeC_Prefab );
		case SubjectMatter.SUBJECT_MATTER.CAVE_POPULATION_A:return CreateMatter( cavePopulationA_Prefab );
		case SubjectMatter.SUBJECT_MATTER.CAVE_POPULATION_B:return CreateMatter( cavePopulationB_Prefab );
		// NONE returns null silently, unlike the default branch, which also logs a warning.
		case SubjectMatter.SUBJECT_MATTER.NONE:             return null;
		default:											Debug.LogWarning("Unknown SUBJECT_MATTER: " + matter.ToString()); return null;
		}
	}
	
	/// <summary>
	/// Instantiate clones the prefab into the scene with its stored position and rotation; School
	/// then reparents it and zeroes its local position.
	/// </summary>
	private GameObject CreateMatter( GameObject prefab ) {
		return (GameObject) Instantiate( prefab );
	}	
}
