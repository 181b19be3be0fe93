/*
 * A click toggles selling mode: it exits when selling is active and otherwise enters it.
 */
using UnityEngine;

public class SellButton : MonoBehaviour 
{
	public void OnClick()
	{
		if( Managers.Objects.SellingManager.Selling )
		{
			Managers.Objects.SellingManager.ExitSellingMode();
		}
		else
		{
			Managers.Objects.SellingManager.EnterSellingMode();
		}
	}
}
