/*
 * Caches the left and right model animations from the sibling DoubleModelController when Unity
 * starts it, then hands over to the subclass's OnStart. Hide and Show forward to that controller.
 */
using UnityEngine;

public abstract class AbstractHeroAnimator : MonoBehaviour
{
	protected DoubleModelController modelController;
	
	protected Animation leftAnimation;
	protected Animation rightAnimation;
	
	private void Start()
	{
		modelController = gameObject.GetComponent<DoubleModelController>();
				
		leftAnimation = modelController.leftModel.animation;
		rightAnimation = modelController.rightModel.animation;
		
		OnStart();
	}
	
	public void Hide()
	{
		modelController.Hide();
	}
	
	public void Show()
	{
		modelController.Show();
	}
	
	protected abstract void OnStart();
}
