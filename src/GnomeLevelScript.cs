/*
 * Applies a gnome's upgrade level. The third upgrade flag wins, then the second, and otherwise
 * level 1 applies. Each level sets the material on the skinned mesh renderers, the walk and run
 * speeds on the walking script, the matching animation speeds on the animator, and the working
 * strength on the working script. GnomeCoordinator calls RefreshLevel in Start and again on each
 * upgrade event.
 */
using UnityEngine;

public class GnomeLevelScript : MonoBehaviour {
		
	public Material level1Material;
	public Material level2Material;
	public Material level3Material;
	
	public float walkSpeedLvl1 = 0.6f;
	public float walkAnimSpeedLvl1 = 0.7f;
	public float runSpeedLvl1 = 1.3f;
	public float runAnimSpeedLvl1 = 1.5f;
	
	public float walkSpeedLvl2 = 0.8f;
	public float walkAnimSpeedLvl2 = 0.9f;
	public float runSpeedLvl2 = 1.5f;
	public float runAnimSpeedLvl2 = 1.7f;
	
	public float walkSpeedLvl3 = 1.0f;
	public float walkAnimSpeedLvl3 = 1.1f;
	public float runSpeedLvl3 = 1.7f;
	public float runAnimSpeedLvl3 = 1.9f;
	
	public float workingStrengthLvl1 = 1f;
	public float workingStrengthLvl2 = 1.4f;
	public float workingStrengthLvl3 = 2.0f;
	
	CreatureWalkingScript walk;
	GnomeAnimator animator;
	GnomeWorkingScript work;
	
	/// <summary>
	/// Caches the sibling scripts in Awake, so they are ready when GnomeCoordinator.Start calls
	/// RefreshLevel.
	/// </summary>
	void Awake()
	{
		walk = GetComponent<CreatureWalkingScript>();
		animator = GetComponent<GnomeAnimator>();
		work = GetComponent<GnomeWorkingScript>();
	}
	
	public void RefreshLevel()
	{
		if( Managers.Player.Gnome3Upgrade )
		{
			SetLevel3();
		}
		else if( Managers.Player.Gnome2Upgrade )
		{
			SetLevel2();
		}
		else
		{
			SetLevel1();
		}
	}//RefreshLevel

	private void SetLevel1()
	{
		SetLevel( level1Material, walkSpeedLvl1, walkAnimSpeedLvl1, runSpeedLvl1, runAnimSpeedLvl1, workingStrengthLvl1 );
	}
	
	private void SetLevel2()
	{
		SetLevel( level2Material, walkSpeedLvl2, walkAnimSpeedLvl2, runSpeedLvl2, runAnimSpeedLvl2, workingStrengthLvl2 );
	}
	
	private void SetLevel3()
	{
		SetLevel( level3Material, walkSpeedLvl3, walkAnimSpeedLvl3, runSpeedLvl3, runAnimSpeedLvl3, workingStrengthLvl3 );
	}
	
	private void SetLevel( Material material, float walkSpeed, float walkAnimSpeed, float runSpeed, float runAnimSpeed, float workingStrength )
	{		
		// This overload skips inactive children, so their renderers keep their old material.
		SkinnedMeshRenderer[] renderers = GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach( SkinnedMeshRenderer r  in renderers )
		{
			r.material = material;
		}
		
		walk.WalkSpeed = walkSpeed;
		walk.RunSpeed = runSpeed;
		
		animator.WalkAnimSpeed = walkAnimSpeed;
		animator.RunAnimSpeed = runAnimSpeed;
		
		// StartWork passes this value to Debris.WorkStarted, so a job that is already running
		// keeps the strength it started with.
		work.WorkingStrength = workingStrength;
	}//SetLevel
}//GnomeLevelScript
