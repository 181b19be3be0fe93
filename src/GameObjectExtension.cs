/*
 * Shorthands for iTween.MoveTo that build its option hash from plain arguments.
 */
using UnityEngine;

public static class GameObjectExtension {

	public static void MoveTo(this GameObject go, float destinationX, float destinationY, float destinationZ,
			float time, iTween.EaseType easeType, string onCompleteMethodName) {
		// iTween calls the method named by onCompleteMethodName when the move ends; time is in
		// seconds.
		iTween.MoveTo(go, iTween.Hash("x", destinationX, "y", destinationY, "z", destinationZ, "time", time,
				"easetype", easeType, "oncomplete", onCompleteMethodName));
	}

	public static void MoveTo(this GameObject go, Vector3 destination,
			float time, iTween.EaseType easeType, string onCompleteMethodName) {
		// Splits the vector so both overloads share one hash layout.
		go.MoveTo(destination.x, destination.y, destination.z, time, easeType, onCompleteMethodName);
	}

}
