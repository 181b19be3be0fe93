/// <summary>
/// Supplies the float price terms: initial price, profit addend, profit multiplier and a
/// per-PRODUCT_TYPE addend.
/// </summary>
public interface IArtifactPriceStrategy {

	float GetPriceInit();

	float GetProfitAdd();

	float GetProfitMult();

	float GetArtifactTypePriceAdd(PRODUCT_TYPE type);
}
