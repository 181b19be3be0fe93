/// <summary>
/// Builds ProductRequirements from a gem count, either overall or for one PRODUCT_LVL, with a
/// settable gem restriction and SyncGems.
/// </summary>
public interface IArtifactRequirementsStrategy{
	bool GemRestricted{
		get;
		set;
	}
	
	GEM_TYPE RestrictedGem{
		get;
		set;
	}

	ProductRequirements GenerateRequirements(int gemCount);

	ProductRequirements.LvlRequirements GenerateLvlRequirements(PRODUCT_LVL lvl, int gemCount);

	void SyncGems();
}
