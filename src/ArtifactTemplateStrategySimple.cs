/*
 * Chooses an artifact template. It picks a random type from the player's available artifacts,
 * rerolling while the pick equals the restricted type, then picks a random template registered for
 * that type.
 */
using UnityEngine;

public class ArtifactTemplateStrategySimple : AbstractArtifactTemplateStrategy {
	
	public Templates[] templates;
	
	public override Transform GetArtifactTemplate(){
		PRODUCT_TYPE type = ChooseArtifact();
		Templates t = GetTemplates(type);
		return t.templates[UnityEngine.Random.Range(0, t.templates.Length)];
	}
	
	private PRODUCT_TYPE ChooseArtifact(){
		if(TypeRestricted){
			PRODUCT_TYPE type = PRODUCT_TYPE.BOTTLE;
			do{
				type = Managers.Player.AvailableArtifacts[UnityEngine.Random.Range(0, Managers.Player.AvailableArtifacts.Length)];
			}while(type == RestrictedType && Managers.Player.AvailableArtifacts.Length > 1);
			return type;
		}
		else
			return Managers.Player.AvailableArtifacts[UnityEngine.Random.Range(0, Managers.Player.AvailableArtifacts.Length)];
	}
	
	private Templates GetTemplates(PRODUCT_TYPE type){
		foreach(Templates t in templates){
			if(t.type == type)
				return t;
		}
		Debug.LogError("No templates for given PRODUCT_TYPE: " + type.ToString());
		return null;
	}
	
	public override bool CanOfferArtifact(){
		if(TypeRestricted){
			// Under a restriction, more than one available type is required, which matches the
			// reroll rule in ChooseArtifact.
			return Managers.Player.AvailableArtifacts.Length > 1;
		}
		else{
			return Managers.Player.AvailableArtifacts.Length > 0;
		}
	}
}

[System.Serializable]
public class Templates
{
		public PRODUCT_TYPE type;
		public Transform[] templates;
}
