/*
 * Sends an on or off signal, chosen by sendOn, whenever the configured key is pressed.
 */
using UnityEngine;

public class KeyPressedTrigger : AbstractTrigger {
	
	public bool sendOn = true;
	public string key = "f1";
	void Update () {
		if(Input.GetKeyDown(key))
		{
			if(sendOn)
			{
				SendTriggerOn();
			}else{
				SendTriggerOff();
			}
		}
	}
}
