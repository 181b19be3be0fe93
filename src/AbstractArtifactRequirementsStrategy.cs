/*
 * Abstract Unity component that builds gem requirements per product level. Callers set
 * GemRestricted and RestrictedGem before generating, so subclasses can leave that gem out.
 */
using UnityEngine;

public abstract class AbstractArtifactRequirementsStrategy : MonoBehaviour, IArtifactRequirementsStrategy {

	private bool gemRestricted;
	private GEM_TYPE restrictedGem;

	public abstract ProductRequirements GenerateRequirements(int gemCount);
	public abstract ProductRequirements.LvlRequirements GenerateLvlRequirements(PRODUCT_LVL lvl, int gemCount);
	public abstract void SyncGems();

	public bool GemRestricted{
		get{ return gemRestricted; }
		set{ gemRestricted = value; }
	}

	public GEM_TYPE RestrictedGem{
		get{ return restrictedGem; }
		set{ restrictedGem = value; }
	}
}
