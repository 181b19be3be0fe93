/*
 * Clamps the lecture index into prices, then lets difficulty scale that price.
 */
using UnityEngine;

public class SchoolPrice : MonoBehaviour {
	
	public int[] prices;

	public int GetLecturePrice( int lectureIndex ) {
		return Managers.Objects.Difficulty.GetSchoolPrice( prices[ Mathf.Clamp( lectureIndex, 0, prices.Length-1 ) ] );
	}
}
