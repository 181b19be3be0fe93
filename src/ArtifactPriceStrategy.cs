/*
 * Derives artifact prices from the current quest index by passing it to three assignable
 * functions. A flat per-type addition is looked up in a list.
 */
using UnityEngine;

public class ArtifactPriceStrategyQuestDriven : AbstractArtifactPriceStrategy {

	public AbstractFunction priceInitFunction;
	public AbstractFunction profitAddFunction;
	public AbstractFunction profitMultFunction;

	public ArtifactTypePriceModifier[] typePriceModifiers;
	
	public override float GetPriceInit(){
		return priceInitFunction.GetValue(GetQuestIndex());
	}
	public override float GetProfitAdd(){
		return profitAddFunction.GetValue(GetQuestIndex());
	}
	public override float GetProfitMult(){
		return profitMultFunction.GetValue(GetQuestIndex());
	}
	
	private int GetQuestIndex(){
		return Managers.Objects.QuestManager.ActualQuestIndex;
	}

	/// <summary>
	/// Returns the first modifier whose type matches, so any later duplicates are ignored. Types
	/// that are not listed add 0.
	/// </summary>
	public override float GetArtifactTypePriceAdd(PRODUCT_TYPE type){
		foreach(ArtifactTypePriceModifier tpm in typePriceModifiers){
			if(tpm.type == type)
				return tpm.priceAdd;
		}
		return 0f;
	}
	
}

[System.Serializable]
public class ArtifactTypePriceModifier
{
	public PRODUCT_TYPE type;
	public float priceAdd;
}
