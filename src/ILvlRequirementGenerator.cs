/// <summary>
/// Produces the requirements for a given PRODUCT_LVL; IArtifactGenerator extends this interface.
/// </summary>
public interface ILvlRequirementGenerator{

	ProductRequirements.LvlRequirements GenerateLevelRequirements(PRODUCT_LVL lvl);
}
