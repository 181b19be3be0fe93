/*
 * Sends an on signal whenever a ModelClicked message reaches this object.
 */
using UnityEngine;

public class ModelClickedTrigger : AbstractTrigger {
	
	void ModelClicked()
	{
		SendTriggerOn();
	}
}
