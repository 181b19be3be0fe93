/*
 * Abstract Unity component that supplies the price values a generator reads when it sets an
 * artifact's prices.
 */
using UnityEngine;

public abstract class AbstractArtifactPriceStrategy : MonoBehaviour, IArtifactPriceStrategy {

	public abstract float GetPriceInit();
	public abstract float GetProfitAdd();
	public abstract float GetProfitMult();
	public abstract float GetArtifactTypePriceAdd(PRODUCT_TYPE type);
	
}
