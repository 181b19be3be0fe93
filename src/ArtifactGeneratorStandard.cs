/*
 * Builds artifacts by running an ArtifactBuilder through pluggable strategies in a fixed order:
 * template choice first, then prices. Level requirements are generated later, on demand. Before
 * each use, the generator's own type and gem restrictions are copied onto the template and
 * requirement strategies, because those strategies hold the restrictions as mutable properties.
 */
using UnityEngine;

public class ArtifactGeneratorStandard : AbstractArtifactGenerator {
	
	ArtifactBuilder builder;

	public AbstractArtifactTemplateStrategy templateStrategy;
	public AbstractArtifactGemCountStrategy gemCountStrategy;
	public AbstractArtifactRequirementsStrategy requirementStrategy;
	public AbstractArtifactPriceStrategy priceStrategy;
	
	/// <summary>
	/// The builder is created in Start, so generation only works after this component has started.
	/// </summary>
	void Start(){
		builder = ArtifactBuilder.Create();
	}

	public override void SyncGems(){
		requirementStrategy.SyncGems();
	}

	public override void DestroyArtifact(Artifact artifact){
		builder.DestroyArtifact(artifact);
	}
	
	public override Artifact GenerateArtifact(){
		builder.StartNewArtifact();
		
		templateStrategy.TypeRestricted = this.TypeRestricted;
		templateStrategy.RestrictedType = this.RestrictedType;
		builder.BuildArtifact(templateStrategy.GetArtifactTemplate());
		
		float priceInit = priceStrategy.GetPriceInit();
		float profitAdd = priceStrategy.GetProfitAdd();
		float profitMult = priceStrategy.GetProfitMult();
		// The per-type price addition is read after BuildArtifact, because the artifact's type
		// comes from the template just chosen.
		float typePriceAdd = priceStrategy.GetArtifactTypePriceAdd(builder.GetArtifactType());
		builder.SetPrices(priceInit, profitAdd, profitMult, typePriceAdd);

		Artifact art = builder.GetFinalArtifact();
		// The artifact keeps this generator so it can request level requirements later through
		// GenerateLevelRequirements.
		art.LvlRequirementGenerator = this;
		return art;
	}
	
	public override bool CanOfferArtifact(){
		templateStrategy.TypeRestricted = this.TypeRestricted;
		templateStrategy.RestrictedType = this.RestrictedType;
		return templateStrategy.CanOfferArtifact();
	}
	
	public override ProductRequirements.LvlRequirements GenerateLevelRequirements(PRODUCT_LVL lvl){
		int gemCount = gemCountStrategy.GetGemCount();
		
		requirementStrategy.GemRestricted = this.GemRestricted;
		requirementStrategy.RestrictedGem = this.RestrictedGem;
		ProductRequirements.LvlRequirements lvlReq = requirementStrategy.GenerateLvlRequirements(lvl, gemCount);
		
		// Init and then Reset run on every new requirement before it is returned.
		lvlReq.Init();
		lvlReq.Reset();
		
		return lvlReq;
	}
	
}
