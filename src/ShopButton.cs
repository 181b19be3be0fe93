/*
 * Lets a button open or close the assigned Shop through its Show and Hide.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour
{
	public Shop shop;
	
	public void Show()
	{
		shop.Show();
	}
	
	
	public void Hide()
	{
		shop.Hide();
	}
}
