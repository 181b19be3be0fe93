/*
 * Destroys one target when the chosen signal direction arrives; destroyOnOn selects on or off.
 */
using UnityEngine;

public class DestroyObjectAction : AbstractAction 
{
	public bool destroyOnOn = true;

	public bool destroyMyself = true;
	
	public GameObject objectToDestroy;

	public string childObjectNameToDestroy = string.Empty;

	protected override void DoTriggerOn ()
	{
		if( destroyOnOn )
		{
			PerformDestruction();
		}
	}
	
	protected override void DoTriggerOff ()
	{
		if( !destroyOnOn )
		{
			PerformDestruction();
		}
	}

	private void PerformDestruction()
	{
		// Target priority is this GameObject if destroyMyself is set, then objectToDestroy if
		// assigned, then the named child. That child must exist under this transform.
		if( destroyMyself )
			Destroy( this.gameObject );
		else if( objectToDestroy != null )
			Destroy( objectToDestroy );
		else
		{
			GameObject child = transform.FindChild( childObjectNameToDestroy).gameObject;
			Destroy( child );
		}
	}
}
