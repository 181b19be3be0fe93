/// <summary>
/// Creates and destroys Artifact objects on top of level-requirement generation, with settable type
/// and gem restrictions and a SyncGems call.
/// </summary>
public interface IArtifactGenerator:ILvlRequirementGenerator {

	Artifact GenerateArtifact();

	void DestroyArtifact(Artifact artifact);

	bool CanOfferArtifact();

	bool TypeRestricted{
		get;
		set;
	}
	
	PRODUCT_TYPE RestrictedType{
		get;
		set;
	}

	bool GemRestricted{
		get;
		set;
	}
	
	GEM_TYPE RestrictedGem{
		get;
		set;
	}

	void SyncGems();
}
