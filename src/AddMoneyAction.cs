/*
 * Adds money to the player on the on signal. It can also play the cash sound and spawn a floating
 * "+amount" label from the Misc pool; the off signal does nothing.
 */
using UnityEngine;

public class AddMoneyAction : AbstractAction {
	
	public enum MONEY_TYPE{
		MAX,
		RANDOM
	}
	
	public MONEY_TYPE type;
	public int amountToAddMin = 100;
	public int amountToAddMax = 100;
	public bool showInfo = true;
	public bool playCashSound = true;
	
	protected override void DoTriggerOn ()
	{
		int amount = GetAmount();
		Managers.Player.Money += amount;
		if(playCashSound)
		{
			Managers.Audio.Cash.Play();
		}
		if(showInfo)
		{
			// The label sits one unit above this object and one unit toward negative z, and is
			// tilted 30 degrees about X at spawn.
			Vector3 infoPosition = transform.position + new Vector3(0f, 1f, -1f);
			Transform info = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.goldInfoIcon, infoPosition, Quaternion.Euler(30f, 0f, 0f));
			info.GetComponent<GraphicalInfoText>().SetText("+" + amount);
		}
	}
	protected override void DoTriggerOff ()
	{
	}
	
	private int GetAmount()
	{
		if(type == MONEY_TYPE.MAX)
		{
			return amountToAddMax;
		}
		// Integer Random.Range excludes its upper bound, so min 100 and max 150 yields 100 to 149.
		return Random.Range(amountToAddMin, amountToAddMax);
	}
}
