/*
 * Shrinks box colliders to a tiny disabledSize instead of turning them off, and later restores
 * their saved sizes. onDisables chooses whether the on signal shrinks or restores. Original sizes
 * sit in a dictionary keyed by collider: a disable fills it and an enable reads from it.
 * includeChildren chooses between this object alone and its whole hierarchy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoxColliderDisablingAction : AbstractAction
{	
	/// <summary>
	/// Holds only the sizes saved by the latest disable, because each disable clears it first.
	/// </summary>
	private IDictionary<BoxCollider, Vector3> sizes = new Dictionary<BoxCollider, Vector3>();
	
	public bool onDisables = true;

	public bool includeChildren = true;

	public Vector3 disabledSize = new Vector3( 0.01f, 0.01f, 0.01f);
	
	protected override void DoTriggerOn ()
	{
		if( onDisables )
			Disable( includeChildren );
		else
			Enable( includeChildren );
	}

	protected override void DoTriggerOff ()
	{
		if( onDisables )
			Enable( includeChildren );
		else
			Disable( includeChildren );
	}

	private void Enable( bool includeChildren )
	{
		if( includeChildren )
			EnableWithChildren();
		else
			EnableWithoutChildren();
	}
	
	private void Disable( bool includeChildren )
	{
		// Clearing first lets the Add calls below succeed for colliders that were saved by an
		// earlier disable.
		sizes.Clear();
		
		if( includeChildren )
			DisableWithChildren();
		else
			DisableWithoutChildren();
	}

	private void DisableWithChildren()
	{
		// GetComponentsInChildren also returns colliders on this GameObject itself.
		BoxCollider[] bColliders = GetComponentsInChildren<BoxCollider>();
		foreach( BoxCollider bCollider in bColliders )
		{
			Disable( bCollider );
		}
	}

	private void DisableWithoutChildren()
	{
		Disable( GetComponent<BoxCollider>() );
	}

	private void Disable( BoxCollider bCollider )
	{
		Vector3 originalSize = bCollider.size;
		sizes.Add( bCollider, originalSize );
		bCollider.size = disabledSize;
	}
	
	private void EnableWithChildren()
	{
		BoxCollider[] bColliders = GetComponentsInChildren<BoxCollider>();
		foreach( BoxCollider bCollider in bColliders )
		{
			Enable( bCollider );
		}	
	}
	
	private void EnableWithoutChildren()
	{
		Enable( GetComponent<BoxCollider>() );
	}

	private void Enable( BoxCollider bCollider )
	{
		Vector3 originalSize;
		// A collider missing from the dictionary, such as one added after the last disable, keeps
		// its current size and only logs a warning.
		bool succContains = sizes.TryGetValue( bCollider, out originalSize);
	
		if( succContains )
		{
			bCollider.size = originalSize;
		}
		else
		{
			Debug.LogWarning("BoxCollider's size can not be retrieved!");
		}
	}
}
