/*
 * Applies one of three upgrade tiers to a gremlin: a material on every skinned mesh below it,
 * walking and running speeds on the walking script, and animation speeds on the animator.
 * RefreshLevel picks the tier from the player's upgrade flags. Awake caches the two components so
 * the call from the coordinator's Start can use them.
 */
using UnityEngine;

public class GremlinLevelScript : MonoBehaviour 
{
	public Material level1Material;
	public Material level2Material;
	public Material level3Material;
	
	//level 1
	public float walkSpeedLvl1 = 0.6f;
	/// <summary>
	/// The level 1 animation speeds equal the animator's own defaults.
	/// </summary>
	public float walkAnimSpeedLvl1 = 0.7f;
	public float runSpeedLvl1 = 1.3f;
	public float runAnimSpeedLvl1 = 1.5f;
	
	//level 2
	public float walkSpeedLvl2 = 0.8f;
	public float walkAnimSpeedLvl2 = 0.9f;
	public float runSpeedLvl2 = 1.5f;
	public float runAnimSpeedLvl2 = 1.7f;
	
	//level 3
	public float walkSpeedLvl3 = 1.0f;
	public float walkAnimSpeedLvl3 = 1.1f;
	public float runSpeedLvl3 = 1.7f;
	public float runAnimSpeedLvl3 = 1.9f;
	
	private CreatureWalkingScript walk;
	private GremlinAnimator animator;
	
	private void Awake()
	{
		walk = GetComponent<CreatureWalkingScript>();
		animator = GetComponent<GremlinAnimator>();
	}
	
	public void RefreshLevel()
	{
		// Checked from the top down, so with both upgrade flags set level 3 wins.
		if (Managers.Player.Gremlin3Upgrade)
		{
			SetLevel3();
		} 
		else if (Managers.Player.Gremlin2Upgrade)
		{
			SetLevel2();
		} 
		else 
		{
			SetLevel1();
		}
	}
	
	private void SetLevel1()
	{
		SetLevel(level1Material, walkSpeedLvl1, walkAnimSpeedLvl1, 
			runSpeedLvl1, runAnimSpeedLvl1);
	}
	
	private void SetLevel2()
	{
		SetLevel(level2Material, walkSpeedLvl2, walkAnimSpeedLvl2, 
			runSpeedLvl2, runAnimSpeedLvl2);
	}
	
	private void SetLevel3()
	{
		SetLevel(level3Material, walkSpeedLvl3, walkAnimSpeedLvl3, 
			runSpeedLvl3, runAnimSpeedLvl3);
	}
	
	private void SetLevel(Material material, float walkSpeed, float walkAnimSpeed,
		float runSpeed, float runAnimSpeed)
	{
		// Reaches the renderers of both models, since it searches every child.
		foreach (SkinnedMeshRenderer renderer in GetComponentsInChildren<SkinnedMeshRenderer>())
		{
			renderer.material = material;
		}
		
		walk.WalkSpeed = walkSpeed;
		walk.RunSpeed = runSpeed;
		// The animator only stores these, so running clips change speed on their next start.
		animator.WalkAnimSpeed = walkAnimSpeed;
		animator.RunAnimSpeed = runAnimSpeed;
	}
}
